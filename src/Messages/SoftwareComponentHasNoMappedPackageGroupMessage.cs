/*
 * Builds an error-severity message for an element with no package group mapped, under message code
 * 2001. It derives from the container API's RawMessage rather than a severity-specific base class.
 * It sets the HTML dialog format and its English text directly, with the element name used both as
 * a parameter and inside the text.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
    internal class SoftwareComponentHasNoMappedPackageGroupMessage : RawMessage
    {
        internal SoftwareComponentHasNoMappedPackageGroupMessage(string entityName) : base(Severity.Error)
        {
            ModuleName = Resources.SystemDeskComponentName;
            MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
            SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
            MessageCode = 2001;

            DialogFormat = DialogFormat.Html;
            AddParameter(entityName);
            TlMessageText = string.Format("The selected element {0} has no package group mapped. You have to map a package group to export a container.", entityName);
        }
    }
}
