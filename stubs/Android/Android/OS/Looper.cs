// Stand-in for Mono.Android's Android.OS.Looper and Handler: the main thread's message loop. The
// launcher prepares it and runs Loop(); activities, Xamarin.Forms and timers post to it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        private static Looper s_main;

        [ThreadStatic]
        private static Looper t_current;

        private readonly object _lock = new object();
        private readonly List<(long Due, long Seq, Action Action)> _queue = new List<(long, long, Action)>();
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private long _seq;
        private bool _quitting;

        private Looper()
        {
        }

        public static Looper MainLooper => s_main;

        public static Looper MyLooper()
        {
            return t_current;
        }

        public static void Prepare()
        {
            // Android throws whenever the thread already has a Looper, but here a looper that has
            // quit may be replaced.
            if (t_current != null && !t_current._quitting)
            {
                throw new InvalidOperationException("Only one Looper may be created per thread");
            }

            t_current = new Looper();
        }

        /// <summary>
        /// Makes this thread the app's main thread. A new process may prepare it again once the
        /// previous main looper has quit.
        /// </summary>
        public static void PrepareMainLooper()
        {
            if (s_main != null && !s_main._quitting)
            {
                throw new InvalidOperationException("The main Looper has already been prepared.");
            }

            Prepare();
            s_main = t_current;
        }

        /// <summary>
        /// Runs the messages of this thread's looper, each when it is due, until Quit. An exception
        /// from a message ends the loop and comes out of here, as it ends an Android app.
        /// </summary>
        public static void Loop()
        {
            Looper me = t_current ?? throw new InvalidOperationException("No Looper; Looper.prepare() wasn't called on this thread.");
            SynchronizationContext previous = SynchronizationContext.Current;
            // The context is set only while Loop runs, and the earlier one is restored when it
            // returns or throws.
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(me));
            try
            {
                while (me.Next(out Action action))
                {
                    action();
                }
            }
            catch
            {
                me.Quit();
                throw;
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        public void Quit()
        {
            lock (_lock)
            {
                _quitting = true;
                _queue.Clear();
                Monitor.PulseAll(_lock);
            }
        }

        internal bool IsCurrentThread => t_current == this;

        internal bool Enqueue(Action action, long delayMillis)
        {
            lock (_lock)
            {
                if (_quitting)
                {
                    return false;
                }

                var message = (Due: _clock.ElapsedMilliseconds + Math.Max(0, delayMillis), Seq: _seq++, Action: action);
                int index = _queue.FindIndex(m => m.Due > message.Due);
                _queue.Insert(index < 0 ? _queue.Count : index, message);
                Monitor.PulseAll(_lock);
                return true;
            }
        }

        private bool Next(out Action action)
        {
            lock (_lock)
            {
                while (true)
                {
                    if (_quitting)
                    {
                        action = null;
                        return false;
                    }

                    if (_queue.Count == 0)
                    {
                        Monitor.Wait(_lock);
                        continue;
                    }

                    long wait = _queue[0].Due - _clock.ElapsedMilliseconds;
                    if (wait > 0)
                    {
                        Monitor.Wait(_lock, TimeSpan.FromMilliseconds(wait));
                        continue;
                    }

                    action = _queue[0].Action;
                    _queue.RemoveAt(0);
                    return true;
                }
            }
        }

        /// <summary>
        /// Continuations of awaits on the main thread come back to the main thread, as on Android.
        /// </summary>
        private sealed class LooperSynchronizationContext : SynchronizationContext
        {
            private readonly Looper _looper;

            public LooperSynchronizationContext(Looper looper)
            {
                _looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                _looper.Enqueue(() => d(state), 0);
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (_looper.IsCurrentThread)
                {
                    d(state);
                    return;
                }

                using (var done = new ManualResetEventSlim())
                {
                    _looper.Enqueue(() =>
                    {
                        try
                        {
                            d(state);
                        }
                        finally
                        {
                            done.Set();
                        }
                    }, 0);
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }

    public class Handler : Java.Lang.Object
    {
        private readonly Looper _looper;

        public Handler(Looper looper)
        {
            _looper = looper;
        }

        public bool Post(Action action)
        {
            return _looper.Enqueue(action, 0);
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            return _looper.Enqueue(action, delayMillis);
        }
    }
}
