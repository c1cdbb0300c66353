/*
 * Subclasses ListView without adding any members; its constructor does nothing beyond the base
 * constructor.
 */
using Xamarin.Forms;

namespace PelveNix.Mobile.Core.Ui.Controls
{
    public class ListViewNoAnimation : ListView
    {        
        public ListViewNoAnimation()
        {
        }
    }
}
