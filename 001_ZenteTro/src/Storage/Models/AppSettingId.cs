namespace ZenteTro.Storage.Models
{
    /// <summary>
    /// Keys of the AppSettings rows (stored as the name).
    /// </summary>
    public enum AppSettingId
    {
        SavedLoginUsername,
        SavedLoginPassword,
        LastLoginUsername,
        LastLoginPassword
    }
}
