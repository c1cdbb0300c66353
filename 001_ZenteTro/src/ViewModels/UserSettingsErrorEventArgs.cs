/*
 * Adds the exception that caused a failed user-settings change to the context of the change.
 */
using System;

namespace ZenteTro.ViewModels
{
    public class UserSettingsErrorEventArgs : UserSettingsChangedEventArgs
    {
        public Exception Error { get; set; }

        public UserSettingsErrorEventArgs(UserSettingsChangedContext context, Exception error) : base(context)
        {
            Error = error;
        }
    }
}
