/*
 * Builds error message 2003, for a failed read of a workflow definition file, with three
 * parameters: the workflow file, the exception text and a log file.
 */
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
  internal class ReadingWorkflowDefinitionFileFailedMessage : torneTec.SystemDesk.Core.Messages.ErrorMessage
  {
    internal ReadingWorkflowDefinitionFileFailedMessage(string workflowFilePath, string exceptionText, string logfile)
    {
      ModuleName = Resources.SystemDeskComponentName;
      MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
      SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
      MessageCode = 2003;

      string link = MessageForwarder.EncodeParameterLinkInfo(LinkType.File, workflowFilePath);
      string logLink = MessageForwarder.EncodeParameterLinkInfo(LinkType.File, logfile);

      // The parameter order is workflow file, exception text, then log file; both files display
      // only their file name, while their links carry the full paths.
      AddParameter(System.IO.Path.GetFileName(workflowFilePath), link);
      AddParameter(exceptionText);
      AddParameter(System.IO.Path.GetFileName(logfile), logLink);

    }
  }
}
