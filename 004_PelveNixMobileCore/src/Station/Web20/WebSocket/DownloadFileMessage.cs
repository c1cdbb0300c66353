/*
 * Message that names a file to download by its id.
 */
namespace PelveNix.Mobile.Core.Station.Web20.WebSocket
{
	public class DownloadFileMessage
	{
		public string FileId { get; set; }
	}
}
