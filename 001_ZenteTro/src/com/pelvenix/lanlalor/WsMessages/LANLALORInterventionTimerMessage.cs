/*
 * Holds whether a timer is active, its type and its remaining time, as plain settable properties.
 */
using System;

namespace com.pelvenix.lanlalor.WsMessages
{
    public class LANLALORInterventionTimerMessage
    {
        public bool IsActive { get; set; }

        public LANLALORInterventionTimerType TimerType { get; set; }

        public TimeSpan Remaining { get; set; }
    }
}
