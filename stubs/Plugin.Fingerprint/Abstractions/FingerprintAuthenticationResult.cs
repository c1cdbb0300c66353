// Stand-in for Plugin.Fingerprint's FingerprintAuthenticationResult: the answer to a fingerprint
// prompt.
namespace Plugin.Fingerprint.Abstractions
{
    public class FingerprintAuthenticationResult
    {
        public FingerprintAuthenticationResultStatus Status { get; set; }

        public bool Authenticated
        {
            get { return Status == FingerprintAuthenticationResultStatus.Succeeded; }
        }
    }
}
