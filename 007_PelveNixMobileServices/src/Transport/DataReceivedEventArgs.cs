/*
 * Carries the received bytes as the payload for DataReceived event handlers.
 */
using System;

namespace PelveNix.Mobile.Services.Transport
{
    public class DataReceivedEventArgs : EventArgs
    {
        public byte[] Data { get; set; }
    }
}
