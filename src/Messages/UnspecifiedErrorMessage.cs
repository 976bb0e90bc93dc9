/*
 * Message types of this component: a free-text error (code 2021), an error for a file name shared
 * by several project files (2020), and an info container (2019). The container gathers one child
 * message per file entry created, or name duplicated, during import.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core.Messages;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
	internal class UnspecifiedErrorMessage : torneTec.SystemDesk.Core.RawMessage
	{
		internal UnspecifiedErrorMessage(string message) : base()
		{
			ModuleName = Resources.SystemDeskComponentName;
			MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
			SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
			MessageCode = 2021;
			Severity = torneTec.SystemDesk.Core.Severity.Error;

            // The caller's text is the message's only parameter.
            AddParameter(message);

		}
	}

    internal class MultipleFilenameDefinitionMessage : ErrorMessage
    {
        internal MultipleFilenameDefinitionMessage(string filePath)
		{
			ModuleName = Resources.SystemDeskComponentName;
			MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
			SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
			MessageCode = 2020;
            string link = MessageForwarder.EncodeParameterLinkInfo(LinkType.Clickable, filePath);
            // The same string serves as both visible text and link target. Callers pass bare file
            // names such as "Comp.arxml" rather than full paths.
            AddParameter(filePath, link);
		}


	}


    /// <summary>
	/// SystemDesk message class
	/// </summary>
	internal class CreateMissingFileAssignmentsMessage : torneTec.SystemDesk.Core.Messages.InfoMessage
	{
        /// <summary>
		/// Constructor
		/// </summary>
		internal CreateMissingFileAssignmentsMessage()
		{
			ModuleName = Resources.SystemDeskComponentName;
			MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
			SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
			// Has no text of its own. The import side adds children and submits it only when at
			// least one exists.
			MessageCode = 2019;
		}
	}
	;
}
