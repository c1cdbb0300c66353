/*
 * Wraps one activity log record for display. Most properties read and write the wrapped Model and
 * raise a change notice only when the value differs; the rest are computed from those values.
 * SortOrderDate gives the day key that ActivityLogsViewModel groups by, and PrettyDate, PrettyTime
 * and MessageTypeColor format the entry for the list.
 */
using ZenteTro.I18n;
using PelveNix.Mobile.Core.ViewModel;
using PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZenteTro.ViewModels.ActivityLog
{
    public class ActivityLogViewModel : ViewModelBase<ActivityLogServiceModel>
    {

       
        /// <summary>
        /// Like the other Model-backed properties, this writes to the Model and notifies only on a
        /// real change. The computed outputs below raise no notice of their own when their sources
        /// change.
        /// </summary>
        public int LogId
        {
            get
            {
                return Model.LogId;
            }
            set
            {
                if (Model.LogId != value)
                {
                    Model.LogId = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Message
        {
            get
            {
                return Model.Message;
            }
            set
            {
                if (Model.Message != value)
                {
                    Model.Message = value;
                    OnPropertyChanged();
                }
            }
        }

        public string MessageType
        {
            get
            {
                return Model.MessageType;
            }
            set
            {
                if (Model.MessageType != value)
                {
                    Model.MessageType = value;
                    OnPropertyChanged();
                }
            }
        }

        public Guid? SessionId
        {
            get
            {
                return Model.SessionId;
            }
            set
            {
                if (Model.SessionId != value)
                {
                    Model.SessionId = value;
                    OnPropertyChanged();
                }
            }
        }

        public string StationName
        {
            get
            {
                return Model.StationName;
            }
            set
            {
                if (Model.StationName != value)
                {
                    Model.StationName = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Status
        {
            get
            {
                return Model.Status;
            }
            set
            {
                if (Model.Status != value)
                {
                    Model.Status = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Username
        {
            get
            {
                return Model.Username;
            }
            set
            {
                if (Model.Username != value)
                {
                    Model.Username = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// An empty StationName gives an empty string; otherwise the localized Station label is
        /// prefixed, e.g. a name X gives "&lt;label&gt;: X".
        /// </summary>
        public string StationNameOutput {
            get
            {
                if (StationName.Length > 0) {
                    return $"{AppResources.Station}: {StationName}";
                }
                return string.Empty;
            }
        }

        public string UserNameOutput
        {
            get
            {
                if (Username.Length > 0)
                {
                    return $"{AppResources.User}: {Username}";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// True when either name has at least one character, which matches the two outputs above
        /// being non-empty.
        /// </summary>
        public bool ExistAnyName => (StationName.Length > 0 || Username.Length > 0);

        public DateTime Timestamp
        {
            get
            {
                return Model.Timestamp;
            }
            set
            {
                if (Model.Timestamp != value)
                {
                    Model.Timestamp = value;
                    OnPropertyChanged();
                }
            }
        }

        public string PrettyTime
        {
            get{
                // Uses the 24-hour clock, e.g. 14:05 for five past two in the afternoon.
                return Timestamp.ToString("HH:mm");
            }

        }

        public string PrettyDate
        {
            get
            {
                // Compares calendar dates only, so any time on the current day shows the localized
                // Today text instead of a date.
                if (DateTime.Now.Date == Timestamp.Date)
                {
                    return AppResources.Today;
                }
                return Timestamp.ToString("d", System.Globalization.CultureInfo.CurrentUICulture); // '17.02.2020'
            }

        }

        public string SortOrderDate
        {
            get
            {
                // The year-month-day format has fixed width, so ordering these strings orders the
                // days. ActivityLogsViewModel sorts groups by this value, and ActivityLogGroup.Add
                // checks it against the group key.
                return Timestamp.ToString("yyyy-MM-dd"); 
            }
        }

        public Color MessageTypeColor
        {
            get {
                // Status = Alarm,Fault, Revision, Misc
                // MessageType = Message, Info, Warning, Error, Fatal
                // Alarm = red
                // Fault =  orange
                // Info = darkblue
                // Misc =  green
                // Others messge type = grayish
                var messageTypeLower = MessageType?.ToLower();
                // Both values are lowercased so the checks ignore case. A null MessageType or
                // Status stays null, matches no branch and gives black.
                var statusLower = Status?.ToLower();

                // For plain messages the colour follows Status: alarm, fault and misc each have
                // their own. Any other status, revision included, falls through to black. E.g.
                // MessageType "Message" with Status "FAULT" gives #FFA800.
                if (messageTypeLower == "message") {
                    if (statusLower == "alarm") {
                        return Color.FromHex("#FF1700");
                    }
                    if (statusLower == "fault")
                    {
                        return Color.FromHex("#FFA800");
                    }
                    if (statusLower == "misc")
                    {
                        return Color.FromHex("#329900");
                    }
                }
                else
                {
                    // Other message types are coloured by type alone, and Status is ignored.
                    if (messageTypeLower == "info") {
                        return Color.FromHex("#005EAC");
                    }
                    if (messageTypeLower == "warning" || messageTypeLower == "error" || messageTypeLower == "fatal")
                    {
                        return Color.FromHex("#6E6E6E");
                    }
                }

                // Fallback for every combination not matched above.
                return Color.FromRgb(0,0,0);
            }
        }

        public string Payload
        {
            get
            {
                return Model.Payload;
            }
            set
            {
                if (Model.Payload != value)
                {
                    Model.Payload = value;
                    OnPropertyChanged();
                }
            }
        }

        public ActivityLogViewModel(ActivityLogServiceModel model) : base(model)
        {
        }
    }
}
