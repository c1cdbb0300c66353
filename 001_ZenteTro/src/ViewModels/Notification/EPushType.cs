namespace ZenteTro.ViewModels.Notification
{
    /// <summary>
    /// How a category is notified: not at all, by push, or by push and phone call.
    /// </summary>
    public enum EPushType
    {
        None,
        Push,
        Call
    }
}
