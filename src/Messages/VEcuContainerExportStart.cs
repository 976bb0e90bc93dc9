/*
 * Info message under code 2008 with no parameters, set up with only the component's module name
 * and module numbers.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core.Messages;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
    internal class VEcuContainerExportStart : InfoMessage
    {
        internal VEcuContainerExportStart()
        {
            ModuleName = Resources.SystemDeskComponentName;
            MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
            SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
            MessageCode = 2008;
        }
    }
}
