namespace com.pelvenix.lanlalor.WsMessages
{
    /// <summary>
    /// Kind of intervention timer; the app reads no value of it.
    /// </summary>
    public enum LANLALORInterventionTimerType
    {
    }
}
