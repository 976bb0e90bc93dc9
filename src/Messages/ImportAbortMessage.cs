/*
 * Builds the parameterless error message with code 2016, for an aborted import; the successful
 * case uses code 2015.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
  internal class ImportAbortMessage : torneTec.SystemDesk.Core.RawMessage
  {
    internal ImportAbortMessage()
    {
      ModuleName = Resources.SystemDeskComponentName;
      MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
      SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
      MessageCode = 2016;
      Severity = Severity.Error;
    }
  }
}
