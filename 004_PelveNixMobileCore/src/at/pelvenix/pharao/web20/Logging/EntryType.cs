/*
 * Error is set to 0, so Info, Warning and StationEvent implicitly take 1, 2 and 3.
 */
namespace at.pelvenix.pharao.web20.Logging
{
    public enum EntryType
    {
        Error = 0,
        Info,
        Warning,
        StationEvent
    }
}
