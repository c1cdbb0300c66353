/*
 * Turns a XAML resource key into a localized string. The constructor reads the culture once from
 * the localization service registered in SimpleIoc. ProvideValue then looks Text up in the
 * subclass's resource manager under that culture, falls back to the key itself when no entry
 * exists, and passes the result through Converter if one is set.
 */
using System;
using System.Globalization;
using System.Resources;
using GalaSoft.MvvmLight.Ioc;
using PelveNix.Mobile.Services.I18n;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelveNix.Mobile.I18n
{
    [ContentProperty(nameof(Text))]
    public abstract class TranslateExtensionBase : IMarkupExtension
    {
        readonly CultureInfo _ci;

        public TranslateExtensionBase()
        {
            // Construction throws when no ILocalizationService is registered, so the service must
            // be registered before any XAML that uses this extension is loaded.
            if (!SimpleIoc.Default.IsRegistered<ILocalizationService>())
            {
                _ci = CultureInfo.CurrentUICulture;
                throw new Exception("Missing localization service.");
            }

            var localizationService = SimpleIoc.Default.GetInstance<ILocalizationService>();
            _ci = localizationService.GetCurrentCultureInfo();
        }

        protected virtual CultureInfo GetCulture()
        {
            return _ci;
        }

        protected abstract ResourceManager GetResourceManager();

        public string Text { get; set; }

        public IValueConverter Converter { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null key gives an empty string and never reaches the resource manager.
            if (Text == null)
            {
                return "";
            }

            var resmgr = GetResourceManager();
            
            // The base culture is fixed when the extension is built; a subclass may give its own.
            var culture = GetCulture();
            var translation = resmgr.GetString(Text, culture);

            // A missing key shows as the key text, so Text "Foo" with no entry displays "Foo".
            if (translation == null)
            {
                translation = Text;
            }

            if (Converter != null)
            {
                return Converter.Convert(translation, typeof(string), null, culture);
            }

            return translation;
        }
    }
}
