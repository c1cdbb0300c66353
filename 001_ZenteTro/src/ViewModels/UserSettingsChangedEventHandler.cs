/*
 * Event delegate that hands listeners a UserSettingsChangedEventArgs from the sender.
 */
namespace ZenteTro.ViewModels
{
    public delegate void UserSettingsChangedEventHandler(object sender, UserSettingsChangedEventArgs e);
}
