/*
 * Builds the error for a code file that cannot be found under message code 2012, showing only the
 * file name while the encoded "url" link keeps the full path.
 */
using System.IO;
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Messages;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
    internal class CodeFileNotFound : ErrorMessage
    {
        internal CodeFileNotFound(string codefilepath)
        {
            ModuleName = Resources.SystemDeskComponentName;
            MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
            SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
            MessageCode = 2012;

            var link = MessageForwarder.EncodeParameterLinkInfo("url", codefilepath);
            // Path.GetFileName drops the directory, so a path such as "C:\src\a.c" is shown as
            // "a.c".
            AddParameter(Path.GetFileName(codefilepath), link);
        }
    }
}
