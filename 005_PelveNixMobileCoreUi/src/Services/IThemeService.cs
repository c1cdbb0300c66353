/*
 * Supplies two resource dictionaries, one from GetLightTheme and one from GetDarkTheme.
 */
using Xamarin.Forms;

namespace PelveNix.Mobile.Core.Ui.Services
{
    public interface IThemeService
    {
        ResourceDictionary GetLightTheme();
        ResourceDictionary GetDarkTheme();
    }
}
