/*
 * Info message under code 2010 with no parameters; VEcuValidation.Validate uses it as the parent
 * that gathers the module check findings as child messages.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core.Messages;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
    internal class VEcuContainerExportBswModuleValidation : InfoMessage
    {
        internal VEcuContainerExportBswModuleValidation()
        {
            ModuleName = Resources.SystemDeskComponentName;
            MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
            SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
            MessageCode = 2010;
        }
    }
}
