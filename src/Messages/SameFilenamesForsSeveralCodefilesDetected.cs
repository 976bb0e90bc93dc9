/*
 * Builds the error for two code file paths that share a file name under message code 2016, with
 * three plain parameters and no link.
 */
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Messages;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
    internal class SameFilenamesForsSeveralCodefilesDetected : ErrorMessage
    {
        internal SameFilenamesForsSeveralCodefilesDetected(string filename, string elementA, string elementB)
        {
            ModuleName = Resources.SystemDeskComponentName;
            MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
            SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
            MessageCode = 2016;

            // VEcuGeneralFileValidation passes the later path's owning group as elementA and the
            // first owner as elementB, so the parameter order follows that.
            AddParameter(filename);
            AddParameter(elementA);
            AddParameter(elementB);
        }
    }
}
