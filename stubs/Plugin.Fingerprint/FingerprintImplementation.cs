// Stand-in for Plugin.Fingerprint's sensor of the device. The sensor is there; a prompt is written
// to the console and waits for its answer (recognised, not recognised, cancelled), which is given
// from outside while the program runs, through Answer.
using System;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public class FingerprintImplementation : IFingerprint
    {
        private readonly object _lock = new object();
        private TaskCompletionSource<FingerprintAuthenticationResult> _prompt;

        public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Opens a prompt; a prompt still open from before is cancelled.
        /// </summary>
        public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig)
        {
            var prompt = new TaskCompletionSource<FingerprintAuthenticationResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            TaskCompletionSource<FingerprintAuthenticationResult> previous;
            lock (_lock)
            {
                previous = _prompt;
                _prompt = prompt;
            }

            previous?.TrySetResult(new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.Canceled });
            Console.WriteLine($"Fingerprint prompt: {authRequestConfig.Title}: {authRequestConfig.Reason}");
            return prompt.Task;
        }

        /// <summary>
        /// The way in: answers the open prompt. Returns false when no prompt is open.
        /// </summary>
        public bool Answer(FingerprintAuthenticationResultStatus status)
        {
            TaskCompletionSource<FingerprintAuthenticationResult> prompt;
            lock (_lock)
            {
                prompt = _prompt;
                _prompt = null;
            }

            return prompt != null && prompt.TrySetResult(new FingerprintAuthenticationResult { Status = status });
        }
    }
}
