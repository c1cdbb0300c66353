namespace ZenteTro.ViewModels.Login
{
    /// <summary>
    /// A login provider with a username, which is carried over when the provider changes.
    /// </summary>
    public interface IUsernameLoginProvider
    {
        string Username { get; set; }
    }
}
