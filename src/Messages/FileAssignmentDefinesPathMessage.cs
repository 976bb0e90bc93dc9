/*
 * Builds warning message 2018, about a file assignment that defines a path, showing the full path
 * as its only parameter with file link information.
 */
using torneTec.SystemDesk.Core.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Components.ContainerManagement.Properties;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
  internal class FileAssignmentDefinesPathMessage : WarningMessage
  {
    internal FileAssignmentDefinesPathMessage(string filePath)
    {
      ModuleName = Resources.SystemDeskComponentName;
      MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
      SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
      MessageCode = 2018;

      // The File link type marks the parameter as a file reference rather than an object
      // reference.
      string link = MessageForwarder.EncodeParameterLinkInfo(LinkType.File, filePath);
      AddParameter(filePath, link);
    }
  }
}
