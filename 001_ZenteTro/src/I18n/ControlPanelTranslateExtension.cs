/*
 * A XAML translate markup extension that looks up strings in ControlPanelResources using the
 * current UI culture. The content property is Text.
 */
using System.Globalization;
using System.Resources;
using PelveNix.Mobile.I18n;
using Xamarin.Forms;

namespace ZenteTro.I18n
{
    [ContentProperty("Text")]
    public class ControlPanelTranslateExtension : TranslateExtensionBase
    {
        protected override CultureInfo GetCulture()
        {
            return CultureInfo.CurrentUICulture;
        }

        protected override ResourceManager GetResourceManager()
        {
            // Builds a new ResourceManager on every call.
            return new ResourceManager(typeof (ControlPanelResources));
        }
    }
}
