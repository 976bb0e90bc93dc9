/*
 * Builds an info message under code 2013 that names an element by its qualified name, attaching
 * the encoded entity link passed in by the caller.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core.Messages;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
    internal class ExportCodefiles : InfoMessage
    {
        internal ExportCodefiles(string qualifiedname, string entity)
        {
            ModuleName = Resources.SystemDeskComponentName;
            MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
            SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
            MessageCode = 2013;

            AddParameter(qualifiedname, entity);
        }
    }
}
