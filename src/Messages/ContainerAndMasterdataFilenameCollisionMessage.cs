/*
 * Error message, code 2009, raised by the export file-name check when a target file is already
 * loaded in the project. Each colliding file gets its own message as a child of the analysis
 * message.
 */
using System.IO;

using torneTec.SystemDesk.ContainerManager.ContainerApi.Internal;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core.Messages;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Enumerations;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
	/// <summary>
	/// SystemDesk message class
	/// </summary>
	internal class ContainerAndMasterdataFilenameCollisionMessage : ErrorMessage
	{
        /// <summary>
		/// Constructor
		/// </summary>
		internal ContainerAndMasterdataFilenameCollisionMessage(string filePath)
		{
			ModuleName = Resources.SystemDeskComponentName;
			MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
			SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
			MessageCode = 2009;
            // The visible parameter is only the file name, while the clickable link carries the
            // full path passed in.
            string link = MessageForwarder.EncodeParameterLinkInfo(LinkType.Clickable, filePath);
			AddParameter(Path.GetFileName(filePath), link);
		}
	}
}
