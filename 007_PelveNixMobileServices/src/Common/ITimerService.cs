using System;

namespace PelveNix.Mobile.Services.Common
{
    /// <summary>
    /// A repeating interval callback; Initialize supplies the interval and the action, which Start
    /// and Stop then control.
    /// </summary>
    public interface ITimerService
    {
        /// <summary>Inits the service with interval and action to call on elapsed</summary>
        /// <returns>void</returns>
        void Initialize(TimeSpan interval, Action elapsed);

        /// <summary>Starts the stopwatch</summary>
        /// <returns>void</returns>
        void Start();

        /// <summary>Stops the stopwatch</summary>
        /// <returns>void</returns>
        void Stop();
    }
}
