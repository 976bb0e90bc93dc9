/*
 * Builds the parameterless error message with code 2013, for an aborted export; the successful
 * case is ExportSuccessfulMessage with code 2012.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
  internal class ExportAbortMessage : torneTec.SystemDesk.Core.RawMessage
  {
    internal ExportAbortMessage()
    {
      ModuleName = Resources.SystemDeskComponentName;
      MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
      SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
      MessageCode = 2013;
      Severity = Severity.Error;
    }
  }
}
