/*
 * Holds account data as plain settable properties: password and gesture changes that carry the new
 * value twice, a sensor id, and a station's service-connection permission with an optional UTC end
 * time, plus whatever its ResultContract base holds.
 */
using System;
using PelveNix.Mobile.Cloud.Api.Contracts.Base;

namespace PelveNix.Mobile.Cloud.Api.Models
{
    public class ChangePasswordModel
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmPassword { get; set; }
    }

    public class ChangeGestureModel
    {
        public string Password { get; set; }
        public string Gesture { get; set; }
        public string ConfirmGesture { get; set; }
    }

    public class SensorData
    {
        public int SensorId { get; set; }
    }

    public class UserStationServiceConnectionSettingsDto : ResultContract
    {
        public bool IsServiceConnectionAllowed { get; set; }
        public DateTime? ServiceConnectionAllowedUntilUtc { get; set; }
    }
}
