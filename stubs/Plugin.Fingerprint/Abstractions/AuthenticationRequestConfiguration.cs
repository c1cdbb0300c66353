// Stand-in for Plugin.Fingerprint's AuthenticationRequestConfiguration: the title and reason of a
// fingerprint prompt.
namespace Plugin.Fingerprint.Abstractions
{
    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }

        public string Reason { get; }
    }
}
