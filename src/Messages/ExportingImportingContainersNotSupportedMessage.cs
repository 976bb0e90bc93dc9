/*
 * Builds error message 2005, saying that exporting or importing containers is not supported for an
 * object type, with the operation word passed in by the caller.
 */
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;
using torneTec.SystemDesk.Components.ContainerManagement.Properties;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
  internal class ExportingImportingContainersNotSupportedMessage : RawMessage
  {
    internal ExportingImportingContainersNotSupportedMessage(string exportingimporting) : base(Severity.Error)
    {
      ModuleName = Resources.SystemDeskComponentName;
      MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
      SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
      MessageCode = 2005;
      DialogFormat = DialogFormat.Title;

      AddParameter(exportingimporting);

      // The caller's word begins the text, so passing "Exporting" gives "Exporting containers for
      // this object type is not supported."
      TlMessageText = string.Format("{0} containers for this object type is not supported.", exportingimporting);
    }
  }
}
