/*
 * Builds error message 2004, for when no workflow file is selected, carrying the given file path
 * as a single linked parameter.
 */
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
  internal class NoWorkflowFileSelectedMessage : torneTec.SystemDesk.Core.Messages.ErrorMessage
  {
    internal NoWorkflowFileSelectedMessage(string filePath)
    {
      ModuleName = Resources.SystemDeskComponentName;
      MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
      SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
      MessageCode = 2004;

      string link = MessageForwarder.EncodeParameterLinkInfo(torneTec.SystemDesk.Core.Enumerations.LinkType.File, filePath);
      // Only the file name is displayed while the link keeps the full path, so "C:\wf\Flow.ctw" is
      // shown as "Flow.ctw".
      AddParameter(System.IO.Path.GetFileName(filePath), link);
    }
  }
}
