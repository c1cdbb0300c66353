using PelveNix.Mobile.Core.Ui.Controls;
using Xamarin.Forms;
using Xunit;
using ZenteTro.Tests.Support;
using ZenteTro.ViewModels.Device;

namespace ZenteTro.Tests.Views
{
    /// <summary>
    /// The busy overlay that covers a page while its view model works, as the devices page binds it
    /// (one way).
    /// </summary>
    public class BusyIndicatorTests
    {
        [Fact]
        public void OverlayShowsOnlyWhileTheViewModelIsBusy()
        {
            TestPlatform.Init();
            var viewModel = new DevicesViewModel();
            var indicator = new BusyIndicator { BindingContext = viewModel };
            indicator.SetBinding(BusyIndicator.IsBusyProperty, new Binding(nameof(viewModel.IsBusy), BindingMode.OneWay));

            Assert.False(indicator.IsVisible);
            viewModel.IsBusy = true;
            Assert.True(indicator.IsVisible);
            viewModel.IsBusy = false;
            Assert.False(indicator.IsVisible);
        }
    }
}
