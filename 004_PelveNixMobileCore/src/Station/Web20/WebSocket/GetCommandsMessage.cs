/*
 * Command message that adds nothing to the shared base fields.
 */
namespace PelveNix.Mobile.Core.Station.Web20.WebSocket
{
	public class GetCommandsMessage : CommandMessageBase
	{
	}
}
