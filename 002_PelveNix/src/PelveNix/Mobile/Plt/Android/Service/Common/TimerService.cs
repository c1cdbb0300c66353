/*
 * Holds one repeating System.Timers timer: Initialize replaces any earlier one with a new interval
 * and callback, and Start and Stop then control it.
 */
using System;
using System.Timers;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PelveNix.Mobile.Services.Common;

namespace PelveNix.Mobile.Plt.Android.Service.Common
{
    public class TimerService : ITimerService
    {
        private Timer _timer;

        public void Initialize(TimeSpan interval, Action elapsed)
        {
            if (_timer != null)
            {
                // The old timer is stopped and disposed so its callback cannot fire after
                // replacement.
                _timer.Stop();
                _timer.Dispose();
            }

            _timer = new Timer(interval.TotalMilliseconds);
            // Elapsed fires on a thread-pool thread and repeats by default, so the callback must
            // not touch UI directly.
            _timer.Elapsed += (sender, args) =>
            {
                elapsed?.Invoke();
            };
        }

        public void Start()
        {
            // Before Initialize these calls do nothing.
            _timer?.Start();
        }

        public void Stop()
        {
            _timer?.Stop();
        }
    }
}
