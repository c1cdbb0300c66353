/*
 * Supplies light and dark theme resource dictionaries by calling the factories given at
 * construction on every request, so whether a call returns a new or a shared dictionary depends on
 * the factory.
 */
using System;
using Xamarin.Forms;

namespace PelveNix.Mobile.Core.Ui.Services
{
    public class DefaultThemeService : IThemeService
    {
        readonly Func<ResourceDictionary> _lightThemefactory;
        readonly Func<ResourceDictionary> _darkThemeFactory;
        public DefaultThemeService(Func<ResourceDictionary> lightThemefactory, Func<ResourceDictionary> darkThemeFactory)
        {
            _lightThemefactory = lightThemefactory;
            _darkThemeFactory = darkThemeFactory;
        }
        public ResourceDictionary GetDarkTheme() => _darkThemeFactory();

        public ResourceDictionary GetLightTheme() => _lightThemefactory();

    }
}
