/*
 * Builds the warning for a module configuration whose definition reference does not end with its
 * name, carrying its qualified name and entity link under message code 2015.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core.Messages;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
    internal class NonStandardBswModuleName : WarningMessage
    {
        internal NonStandardBswModuleName(string qualifiedname, string entity)
        {
            ModuleName = Resources.SystemDeskComponentName;
            MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
            SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
            MessageCode = 2015;

            AddParameter(qualifiedname, entity);
        }
    }
}
