// ReSharper disable InconsistentNaming
namespace PelveNix.Mobile.Core.Station.Web20.WebSocket
{
    public enum FilterOperator
    {
        /// <summary>
        /// Operators numbered 0 to 9 without gaps: six ordering comparisons, then StartsWith,
        /// EndsWith, Contains and IsContainedIn.
        /// </summary>
        IsLessThan = 0,
        IsLessThanOrEqualTo = 1,
        IsEqualTo = 2,
        IsNotEqualTo = 3,
        IsGreaterThanOrEqualTo = 4,
        IsGreaterThan = 5,
        StartsWith = 6,
        EndsWith = 7,
        Contains = 8,
        IsContainedIn = 9
    }
}
