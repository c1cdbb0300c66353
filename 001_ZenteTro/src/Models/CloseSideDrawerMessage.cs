namespace ZenteTro.Models
{
    /// <summary>
    /// Messenger message asking the open side drawer to close.
    /// </summary>
    public class CloseSideDrawerMessage
    {
    }
}
