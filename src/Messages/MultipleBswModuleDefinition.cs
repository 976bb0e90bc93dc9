/*
 * Builds the error that VEcuValidation adds for each later module configuration sharing a
 * definition reference, carrying its qualified name and entity link under message code 2007.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core.Messages;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
    internal class MultipleBswModuleDefinition : ErrorMessage
    {
        internal MultipleBswModuleDefinition(string qualifiedname, string entity)
        {
            ModuleName = Resources.SystemDeskComponentName;
            MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
            SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
            MessageCode = 2007;

            AddParameter(qualifiedname, entity);
        }
    }
}
