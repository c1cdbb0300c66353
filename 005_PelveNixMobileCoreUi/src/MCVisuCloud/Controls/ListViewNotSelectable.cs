/*
 * ListView subclass with an empty constructor and no added members or behaviour.
 */
using Xamarin.Forms;

namespace MCVisuCloud.Controls
{
    public class ListViewNotSelectable : ListView
    {
        #region Constructors

        public ListViewNotSelectable()
        {

        }

        #endregion
    }
}
