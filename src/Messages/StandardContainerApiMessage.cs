/*
 * A public error message with code 214 and the title dialog format, which sets no module name or
 * numbers.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.ContainerManagement.Messages
{
	public class StandardContainerApiMessage : torneTec.SystemDesk.Core.RawMessage
	{
		public StandardContainerApiMessage() : base(torneTec.SystemDesk.Core.Severity.Error)
		{
			MessageCode = 214;
			DialogFormat = Core.DialogFormat.Title;
		}
	}
}
