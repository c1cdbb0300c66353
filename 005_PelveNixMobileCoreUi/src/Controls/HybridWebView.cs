/*
 * Holds a Uri bindable property and a single string callback. RegisterAction stores the callback
 * and replaces any earlier one, InvokeAction forwards data to it, and Cleanup drops it.
 */
using System;
using Xamarin.Forms;

namespace PelveNix.Mobile.Core.Ui.Controls
{
    public class HybridWebView : View
    {
        Action<string> action;

        public static readonly BindableProperty UriProperty = BindableProperty.Create("Uri", typeof(string), typeof(HybridWebView), default(string), BindingMode.TwoWay);

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        public void RegisterAction(Action<string> callback)
        {
            action = callback;
        }

        public void Cleanup()
        {
            action = null;
        }

        public void InvokeAction(string data)
        {
            // Calls made when no callback is registered, after Cleanup, or with null data are
            // dropped silently.
            if (action == null || data == null)
            {
                return;
            }
            action.Invoke(data);
        }
    }
}
