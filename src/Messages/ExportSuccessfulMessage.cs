/*
 * Builds the parameterless info message with code 2012, for a successful export, tagged with the
 * container-management module name and numbers.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
  internal class ExportSuccessfulMessage : torneTec.SystemDesk.Core.RawMessage
  {
    internal ExportSuccessfulMessage()
    {
      ModuleName = Resources.SystemDeskComponentName;
      MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
      SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
      MessageCode = 2012;
      Severity = Severity.Info;
    }
  }
}
