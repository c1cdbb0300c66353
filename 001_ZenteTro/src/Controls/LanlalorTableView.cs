/*
 * Plain TableView subtype that adds nothing beyond an empty constructor.
 */
using Xamarin.Forms;

namespace ZenteTro.Controls
{
    public class LanlalorTableView : TableView
    {
        public LanlalorTableView()
        {

        }
    }
}
