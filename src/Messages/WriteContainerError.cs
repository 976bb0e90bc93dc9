/*
 * Builds the error for a container file that could not be written under message code 2017. It
 * shows the file name with an encoded "url" link to the full path, followed by the given message
 * text.
 */
using System.IO;
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Messages;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
    internal class WriteContainerError : ErrorMessage
    {
        internal WriteContainerError(string fullpath, string message)
        {
            ModuleName = Resources.SystemDeskComponentName;
            MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
            SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
            MessageCode = 2017;

            var link = MessageForwarder.EncodeParameterLinkInfo("url", fullpath);
            AddParameter(Path.GetFileName(fullpath), link);
            AddParameter(message);
        }
    }
}
