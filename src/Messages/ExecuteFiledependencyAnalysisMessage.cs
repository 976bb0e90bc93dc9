/*
 * Builds the parameterless info message with code 2008, about running a file dependency analysis,
 * assigning origin and severity in the constructor.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
  internal class ExecuteFiledependencyAnalysisMessage : torneTec.SystemDesk.Core.RawMessage
  {
    internal ExecuteFiledependencyAnalysisMessage()
    {
      ModuleName = Resources.SystemDeskComponentName;
      MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
      SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
      MessageCode = 2008;
      Severity = Severity.Info;
    }
  }
}
