namespace at.pelvenix.pharao.web20
{
    /// <summary>
    /// Kind of a station connected to a daemon.
    /// </summary>
    public enum DaemonStationType
    {
        Unknown
    }
}
