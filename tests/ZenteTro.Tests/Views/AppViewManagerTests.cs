/*
 * Checks the error messages of the view manager for a repeated registration and an unregistered
 * screen name, on both phone and tablet idioms. The idiom is switched for the test and restored
 * afterwards.
 */
using System;
using PelveNix.Mobile.Core.Ui.ViewManager;
using Xamarin.Forms;
using Xunit;
using ZenteTro.Tests.Support;

namespace ZenteTro.Tests.Views
{
    /// <summary>
    /// The screen names that the view manager maps to a phone or tablet page.
    /// </summary>
    public class AppViewManagerTests
    {
        [Theory]
        [InlineData(TargetIdiom.Phone)]
        [InlineData(TargetIdiom.Tablet)]
        public void SecondRegistrationAndUnknownNameThrowTheirMessages(TargetIdiom idiom)
        {
            TestPlatform.Init();
            // Device.Idiom is process-wide state, so the previous value is saved and put back in
            // finally for the other tests.
            TargetIdiom before = Device.Idiom;
            Device.SetIdiom(idiom);
            try
            {
                var manager = new AppViewManager().Register(new AppViewContainer("Login", typeof(ContentPage), typeof(ContentPage)));

                Assert.Equal("Duplicate registration of AppViewContainer Login",
                    Assert.Throws<Exception>(() => manager.Register(new AppViewContainer("Login", typeof(ContentPage), typeof(ContentPage)))).Message);
                // "Hints" was never registered, so asking for its view fails with this message.
                Assert.Equal("must inherit from Page and implement Hints", Assert.Throws<Exception>(() => manager.GetView("Hints")).Message);
            }
            finally
            {
                Device.SetIdiom(before);
            }
        }
    }
}
