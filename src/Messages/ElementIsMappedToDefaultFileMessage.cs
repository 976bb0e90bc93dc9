/*
 * Builds error message 2007, for an element mapped to the default file, showing the caller's name
 * text linked to the entity object itself.
 */
using System;
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Core.Enumerations;
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
  internal class ElementIsMappedToDefaultFileMessage : torneTec.SystemDesk.Core.RawMessage
  {
    internal ElementIsMappedToDefaultFileMessage(object entity, string name)
    {
      ModuleName = Resources.SystemDeskComponentName;
      MainModuleNumber = ContainerManagementComponent.MainModuleNumber;
      SubModuleNumber = ContainerManagementComponent.SubModuleNumber;
      MessageCode = 2007;
      // The base here is RawMessage, so severity is assigned in the constructor rather than
      // implied by an ErrorMessage base.
      Severity = Severity.Error;

      // The link encodes the entity, not the name, so the displayed text and the link target are
      // supplied separately by the caller.
      string objectLink = MessageForwarder.EncodeParameterLinkInfo(torneTec.SystemDesk.Core.Enumerations.LinkType.Object, entity);
      AddParameter(name, objectLink);
    }
  }
}
