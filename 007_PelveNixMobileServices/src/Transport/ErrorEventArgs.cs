/*
 * Carries an Exception as the payload for Error event handlers.
 */
using System;

namespace PelveNix.Mobile.Services.Transport
{
    public class ErrorEventArgs : EventArgs
    {
        public Exception Error { get; set; }
    }
}
