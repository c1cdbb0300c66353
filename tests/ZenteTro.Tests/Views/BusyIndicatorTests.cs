/*
 * Drives the busy overlay through a bound DevicesViewModel and checks three things: its
 * visibility, hiding and restoring the page toolbar, and that a page is not kept alive afterwards.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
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
            // A one-way binding, as the devices page uses, so the view model is the only source of
            // IsBusy.
            indicator.SetBinding(BusyIndicator.IsBusyProperty, new Binding(nameof(viewModel.IsBusy), BindingMode.OneWay));

            Assert.False(indicator.IsVisible);
            viewModel.IsBusy = true;
            Assert.True(indicator.IsVisible);
            viewModel.IsBusy = false;
            Assert.False(indicator.IsVisible);
        }

        [Fact]
        public void ToolbarComesBackAfterTwoIndicatorsOnOnePageWereBusy()
        {
            TestPlatform.Init();
            var viewModel = new DevicesViewModel();
            var first = new BusyIndicator();
            var second = new BusyIndicator();
            // Both indicators inherit the page's binding context, so one IsBusy change sets both
            // at once.
            var page = new ContentPage { BindingContext = viewModel, Content = new StackLayout { Children = { first, second } } };
            page.ToolbarItems.Add(new ToolbarItem { Text = "Menu" });
            first.SetBinding(BusyIndicator.IsBusyProperty, new Binding(nameof(viewModel.IsBusy), BindingMode.OneWay));
            second.SetBinding(BusyIndicator.IsBusyProperty, new Binding(nameof(viewModel.IsBusy), BindingMode.OneWay));

            viewModel.IsBusy = true;
            Assert.Empty(page.ToolbarItems);
            viewModel.IsBusy = false;
            // Exactly one "Menu" is expected, so the toolbar may be restored neither twice nor
            // empty when two indicators on the page go idle.
            Assert.Equal(new[] { "Menu" }, page.ToolbarItems.Select(i => i.Text));
        }

        [Fact]
        public void PageIsNotKeptOnceItsIndicatorWasBusy()
        {
            TestPlatform.Init();
            var page = ShowBusyOnce();
            // Collect, wait for finalizers and collect again, so objects kept only by finalizable
            // ones are also reclaimed before the weak reference is checked.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            Assert.False(page.IsAlive);
        }

        /// <summary>
        /// NoInlining keeps the page and indicator locals out of the test method's frame; otherwise
        /// the JIT could keep the page rooted and the test would fail for the wrong reason.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static WeakReference ShowBusyOnce()
        {
            var indicator = new BusyIndicator();
            var page = new ContentPage { Content = indicator };
            page.ToolbarItems.Add(new ToolbarItem { Text = "Menu" });
            // Toggling busy on and off goes through the toolbar hide and restore path, which is
            // what must not leave a reference to the page.
            indicator.IsBusy = true;
            indicator.IsBusy = false;
            return new WeakReference(page);
        }
    }
}
