namespace com.pelvenix.lanlalor.WsMessages
{
    /// <summary>
    /// A status report of the panel; for SetLanguage the text is the panel's language id.
    /// </summary>
    public class LANLALORStatusMessage
    {
        public LANLALORStatusCodes LANLALORStatusCode { get; set; }

        public string StatusText { get; set; }
    }
}
