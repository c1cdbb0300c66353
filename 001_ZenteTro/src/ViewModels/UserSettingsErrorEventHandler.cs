/*
 * Event delegate that hands listeners a UserSettingsErrorEventArgs from the sender.
 */
namespace ZenteTro.ViewModels
{
    public delegate void UserSettingsErrorEventHandler(object sender, UserSettingsErrorEventArgs e);
}
