/*
 * Progress states 0 to 3 in order, with Failed set apart at 9.
 */
namespace PelveNix.Mobile.Core.Station.Web20
{
    public enum DeepZoomStatus
    {
        NotStarted = 0,

        Initializing = 1,

        InProgress = 2,

        Finished = 3,

        Failed = 9
    }
}
