// Stand-in for DebounceThrottle's DebounceDispatcher: Debounce runs the action it was given last
// once no new call has come for the interval. The action runs in the synchronization context of
// that call when there is one, else on a pool thread.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DebounceThrottle
{
    public class DebounceDispatcher
    {
        private readonly int _interval;
        private readonly object _lock = new object();
        private CancellationTokenSource _pending;

        /// <param name="interval">Milliseconds of quiet before the action runs.</param>
        public DebounceDispatcher(int interval)
        {
            _interval = interval;
        }

        public void Debounce(Action action)
        {
            var context = SynchronizationContext.Current;
            var pending = new CancellationTokenSource();
            lock (_lock)
            {
                _pending?.Cancel();
                _pending = pending;
            }

            Task.Delay(_interval, pending.Token).ContinueWith(t =>
            {
                if (context != null)
                {
                    context.Post(_ => action(), null);
                }
                else
                {
                    action();
                }
            }, TaskContinuationOptions.OnlyOnRanToCompletion);
        }
    }
}
