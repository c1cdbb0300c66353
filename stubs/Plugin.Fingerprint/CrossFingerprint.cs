// Stand-in for Plugin.Fingerprint's CrossFingerprint: the one fingerprint sensor of the device, and
// the resolver of the current Android activity that the plugin's Android dialog is shown over.
using System;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        private static readonly FingerprintImplementation _current = new FingerprintImplementation();

        /// <summary>
        /// A FingerprintImplementation, whose Answer answers the open prompt.
        /// </summary>
        public static IFingerprint Current
        {
            get { return _current; }
        }

        internal static Func<object> CurrentActivityResolver { get; private set; }

        public static void SetCurrentActivityResolver(Func<object> resolver)
        {
            CurrentActivityResolver = resolver;
        }
    }
}
