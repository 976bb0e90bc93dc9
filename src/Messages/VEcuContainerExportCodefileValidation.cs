/*
 * Info message under code 2011 with no parameters, carrying only the component's module name and
 * the main and sub module numbers.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core.Messages;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
    internal class VEcuContainerExportCodefileValidation : InfoMessage
    {
        internal VEcuContainerExportCodefileValidation()
        {
            ModuleName = Resources.SystemDeskComponentName;
            MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
            SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
            MessageCode = 2011;
        }
    }
}
