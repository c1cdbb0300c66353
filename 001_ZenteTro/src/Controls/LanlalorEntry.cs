/*
 * Plain Entry subtype that adds nothing beyond an empty constructor.
 */
using Xamarin.Forms;

namespace ZenteTro.Controls
{
    public class LanlalorEntry : Entry
    {
        public LanlalorEntry()
        {
        }
    }
}
