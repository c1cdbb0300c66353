/*
 * An Entry whose constructor replaces the default keyboard with one created with no flags, so
 * capitalization, spellcheck and suggestions are all off.
 */
using Xamarin.Forms;

namespace PelveNix.Mobile.Core.Ui.Controls
{
    public class SearchEntry : Entry
    {
        public SearchEntry()
        {
            Keyboard = Keyboard.Create(KeyboardFlags.None);
        }
    }
}
