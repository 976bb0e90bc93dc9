/*
 * Builds the parameterless error message with code 2014, for an unsupported AUTOSAR version,
 * tagged with the container-management module name and numbers.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
  internal class UnsupportedAutosarVersionMessage : torneTec.SystemDesk.Core.RawMessage
  {
    internal UnsupportedAutosarVersionMessage()
    {
      ModuleName = Resources.SystemDeskComponentName;
      MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
      SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
      MessageCode = 2014;
      Severity = Severity.Error;
    }
  }
}
