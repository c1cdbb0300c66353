/*
 * Locks the given activity's screen to landscape or portrait by setting its requested orientation;
 * the activity must be supplied at construction.
 */
using System;
using Android.Content.PM;

namespace PelveNix.Mobile.Plt.Android.Service.Common
{
    using global::Android.App;
    using global::Android.Media;
    using PelveNix.Mobile.Services.Common;

    public class OrientationService : IOrientationService
    {
        private readonly Activity _activity;

        public OrientationService(Activity activity)
        {
            // A null activity throws a NullReferenceException here, so later calls never need a
            // null check.
            _activity = activity ?? throw new NullReferenceException("Activity shall not be null");
        }

        public void SetLandscape()
        {
            _activity.RequestedOrientation = ScreenOrientation.Landscape;
        }

        public void SetPortrait()
        {
            _activity.RequestedOrientation = ScreenOrientation.Portrait;
        }
    }
}
