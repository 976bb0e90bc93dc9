/*
 * Error message, code 2005, reporting that an export cannot run without a valid
 * AutosarExportVersion argument. The module name and numbers tie it to this component.
 */
using torneTec.SystemDesk.ContainerManager.ContainerApi.Internal;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;
using torneTec.SystemDesk.Components.ContainerManagement.Properties;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
	/// <summary>
	/// SystemDesk message class
	/// </summary>
	internal class AutosarExportVersionInvalidMessage : RawMessage
	{
        /// <summary>
		/// Constructor
		/// </summary>
		internal AutosarExportVersionInvalidMessage()
			: base(Severity.Error)
		{
			ModuleName = Resources.SystemDeskComponentName;
			MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
			SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
			MessageCode = 2005;
			// Error severity goes to the base constructor, while the text is shown in a modeless
			// warning dialog.
			DialogFormat = DialogFormat.ModelessWarningDialog;
            TlMessageText = string.Format("Without a valid value for the AutosarExportVersion argument this export operation cannot be carried out.");
		}
	}
}
