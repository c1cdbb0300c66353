/*
 * Gives the shared XAML translation extension a resource manager built from the AppResources type,
 * so that keys are looked up in that class's resource strings.
 */
using System.Resources;
using GalaSoft.MvvmLight.Ioc;
using PelveNix.Mobile.Services.I18n;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelveNix.Mobile.I18n
{
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : TranslateExtensionBase
    {
        protected override ResourceManager GetResourceManager()
        {
            return new ResourceManager(typeof(AppResources));
        }
    }
}
