/*
 * Event data that tells subscribers which user-settings context changed.
 */
using System;

namespace ZenteTro.ViewModels
{
    public class UserSettingsChangedEventArgs : EventArgs
    {
        public UserSettingsChangedContext Context { get; set; }

        public UserSettingsChangedEventArgs(UserSettingsChangedContext context)
        {
            Context = context;
        }
    }
}
