using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenteTro.Helpers
{
    public static class NavigationHelper
    {
        //Pop pages till we found the target page
        public static async Task PopToPageAsync(this INavigation nav, Type targetType)
        {
            // If there's nowhere to go back to, bail out of here.
            if (!nav.NavigationStack.Any(p => p.GetType() == targetType)) return;

            // Pops from the top until the target type is uppermost. The Any check above guarantees
            // the loop ends.
            while (nav.NavigationStack.Last().GetType() != targetType)
            {
                await nav.PopAsync();
            }
        }
    }
}
