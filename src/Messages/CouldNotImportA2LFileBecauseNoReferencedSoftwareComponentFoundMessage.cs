/*
 * Builds the parameterless error message with code 2002, for an A2L file import that found no
 * referenced software component.
 */
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
  internal class CouldNotImportA2LFileBecauseNoReferencedSoftwareComponentFoundMessage : torneTec.SystemDesk.Core.Messages.ErrorMessage
  {
    internal CouldNotImportA2LFileBecauseNoReferencedSoftwareComponentFoundMessage()
    {
      // The module name and both module numbers come from the container-management component, so
      // the message is tagged with that origin.
      ModuleName = Resources.SystemDeskComponentName;
      MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
      SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
      MessageCode = 2002;
    }
  }
}
