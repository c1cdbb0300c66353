/*
 * Label subclass that adds nothing; its constructor only calls the base constructor.
 */
using Xamarin.Forms;

namespace PelveNix.Mobile.Core.Ui.Controls
{
    public class CustomLabel : Label
    {
        public CustomLabel():base()
        {
            
        }
    }
}
