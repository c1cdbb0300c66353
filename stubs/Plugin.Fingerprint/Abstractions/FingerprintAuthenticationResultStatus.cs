// Stand-in for Plugin.Fingerprint's result status: how a fingerprint prompt was answered. A result
// that no prompt gave is Unknown.
namespace Plugin.Fingerprint.Abstractions
{
    public enum FingerprintAuthenticationResultStatus
    {
        Unknown,
        Succeeded,
        Failed,
        Canceled
    }
}
