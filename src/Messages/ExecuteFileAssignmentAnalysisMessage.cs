/*
 * Builds the parameterless info message with code 2010, about running a file assignment analysis,
 * assigning origin and severity in the constructor.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
  internal class ExecuteFileAssignmentAnalysisMessage : torneTec.SystemDesk.Core.RawMessage
  {
    internal ExecuteFileAssignmentAnalysisMessage()
    {
      ModuleName = Resources.SystemDeskComponentName;
      MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
      SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
      MessageCode = 2010;
      Severity = Severity.Info;
    }
  }
}
