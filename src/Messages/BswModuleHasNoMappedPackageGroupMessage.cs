/*
 * Builds the warning for a module configuration with no package group, carrying the module's
 * qualified name and the entity link encoded by the caller under message code 2014.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core.Messages;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
    internal class BswModuleHasNoMappedPackageGroupMessage : WarningMessage
    {
        internal BswModuleHasNoMappedPackageGroupMessage(string qualifiedname, string entity)
        {
            ModuleName = Resources.SystemDeskComponentName;
            MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
            SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
            MessageCode = 2014;

            AddParameter(qualifiedname, entity);
        }
    }
}
