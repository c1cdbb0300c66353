namespace ZenteTro.ViewModels
{
    /// <summary>
    /// Which user setting a change or an error is about.
    /// </summary>
    public enum UserSettingsChangedContext
    {
        Password,
        Gesture
    }
}
