/*
 * Builds the parameterless info message with code 2015, for a successful import, with origin, code
 * and severity all assigned in the constructor.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
  internal class ImportSuccessfulMessage : torneTec.SystemDesk.Core.RawMessage
  {
    internal ImportSuccessfulMessage()
    {
      ModuleName = Resources.SystemDeskComponentName;
      MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
      SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
      MessageCode = 2015;
      Severity = Severity.Info;
    }
  }
}
