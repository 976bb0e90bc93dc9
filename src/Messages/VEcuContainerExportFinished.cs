/*
 * Info message under code 2009 with no parameters, set up with only the component's module name
 * and module numbers.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core.Messages;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
    internal class VEcuContainerExportFinished : InfoMessage
    {
        internal VEcuContainerExportFinished()
        {
            ModuleName = Resources.SystemDeskComponentName;
            MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
            SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
            MessageCode = 2009;
        }
    }
}
