// Stand-in for XLabs.Forms' RelayGesture: a gesture handler with the condition under which it
// runs, as the app creates it.
using System;

namespace XLabs.Forms.Behaviors
{
    public class RelayGesture
    {
        private readonly Action<object, object> _handler;
        private readonly Func<object, object, bool> _canExecute;

        public RelayGesture(Action<object, object> handler, Func<object, object, bool> canExecute)
        {
            _handler = handler;
            _canExecute = canExecute;
        }
    }
}
