/*
 * Builds the parameterless warning message with code 2011, for when more than one application
 * software component is detected, tagged with the container-management module name and numbers.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
  internal class MultipleApplicationSwComponentsDetectedMessage : torneTec.SystemDesk.Core.RawMessage
  {
    internal MultipleApplicationSwComponentsDetectedMessage()
    {
      ModuleName = Resources.SystemDeskComponentName;
      MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
      SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
      MessageCode = 2011;
      Severity = Severity.Warning;
    }
  }
}
