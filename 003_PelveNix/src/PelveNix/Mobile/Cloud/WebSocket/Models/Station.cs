/*
 * Model with a single string station identifier, used as the StationsMessage item.
 */
namespace PelveNix.Mobile.Cloud.WebSocket.Models
{
    public class Station
    {
        public string StationId { get; set; }
    }
}
