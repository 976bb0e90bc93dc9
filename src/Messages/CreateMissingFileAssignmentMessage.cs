/*
 * Builds info message 2017, which carries a single file path parameter together with file-type
 * link information.
 */
using torneTec.SystemDesk.Core.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Components.ContainerManagement.Properties;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
  internal class CreateMissingFileAssignmentMessage : InfoMessage
  {
    internal CreateMissingFileAssignmentMessage(string filePath)
    {
      ModuleName = Resources.SystemDeskComponentName;
      MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
      SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
      MessageCode = 2017;

      // The full path is used both as the displayed text and as the link target, unlike the
      // workflow messages, which display only the file name.
      string link = MessageForwarder.EncodeParameterLinkInfo(LinkType.File, filePath);
      AddParameter(filePath, link);
    }
  }
}
