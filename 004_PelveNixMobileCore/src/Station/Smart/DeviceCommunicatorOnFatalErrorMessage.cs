/*
 * Message object carrying only the text of a fatal device-communication error.
 */
namespace PelveNix.Mobile.Core.Station.Smart
{
	public class DeviceCommunicatorOnFatalErrorMessage
	{
		public string Message { get; set; }
	}
}
