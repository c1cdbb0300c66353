/*
 * Event argument types for three device events: a connection with its type and LED text, received
 * data, and an error with a fatal flag.
 */
using System;

namespace PelveNix.Mobile.Core.Station.Smart
{
    public class DeviceConnectedEventArgs : EventArgs
	{
		public BCType BcType { get; set; }
		public string[] LedText { get; set; }
	}

	public class DataReceivedEventArgs : EventArgs
	{
		public BCxxData Data { get; set; }
	}

	public class DeviceErrorEventArgs : EventArgs
	{
		public string Message { get; set; }
		public bool IsFatal { get; set; }
	}
}
