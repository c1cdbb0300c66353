/*
 * Plain Button subtype that adds nothing beyond an empty constructor.
 */
using Xamarin.Forms;

namespace ZenteTro.Controls
{
    public class InvisibleButton : Button
    {
        public InvisibleButton()
        {
        }
    }
}
