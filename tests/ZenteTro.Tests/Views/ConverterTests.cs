/*
 * Calls the value converters behind several screens directly and checks each rule against the
 * app's localized resources. The push type, date header and station count converters need no app.
 * The colour converter reads the running application's resources, so it runs inside a started
 * Android run.
 */
using System;
using System.Globalization;
using Xunit;
using ZenteTro.Tests.Android;
using ZenteTro.Converters;
using ZenteTro.I18n;
using ZenteTro.ViewModels.Notification;
using FormsApplication = Xamarin.Forms.Application;

namespace ZenteTro.Tests.Views
{
    /// <summary>
    /// The converters whose rule the screens show: the delivery of an alarm or fault push on the
    /// notification settings, the day headers of the activity log and the station count of the
    /// station list.
    /// </summary>
    public class ConverterTests
    {
        [Fact]
        public void PushTypeShowsItsDeliveryTextAndAnythingElseShowsNone()
        {
            var converter = new PushTypeToTextConverter();

            Assert.Equal(AppResources.Push_Push, converter.Convert(EPushType.Push, typeof(string), null, CultureInfo.CurrentCulture));
            Assert.Equal(AppResources.Push_Call, converter.Convert(EPushType.Call, typeof(string), null, CultureInfo.CurrentCulture));
            Assert.Equal(AppResources.Push_None, converter.Convert(EPushType.None, typeof(string), null, CultureInfo.CurrentCulture));
            // The string "Push" is not an EPushType value, so it falls to the None text.
            Assert.Equal(AppResources.Push_None, converter.Convert("Push", typeof(string), null, CultureInfo.CurrentCulture));
            // The texts must differ, or the first two assertions could not tell Push from Call.
            Assert.NotEqual(AppResources.Push_Push, AppResources.Push_Call);
        }

        [Fact]
        public void DayHeaderIsTodayForTodaysGroupAndTheShortDateOtherwise()
        {
            var converter = new StringToPrettyDateConverter();

            // The input is formatted as yyyy-MM-dd to match the group keys the converter parses.
            Assert.Equal(AppResources.Today, converter.Convert(DateTime.Now.ToString("yyyy-MM-dd"), typeof(string), null, CultureInfo.CurrentCulture));
            // The expected short date uses CurrentUICulture, not the culture passed to Convert.
            Assert.Equal(new DateTime(2020, 2, 17).ToString("d", CultureInfo.CurrentUICulture), converter.Convert("2020-02-17", typeof(string), null, CultureInfo.CurrentCulture));
            // Input that does not parse as a date is returned unchanged.
            Assert.Equal("no date", converter.Convert("no date", typeof(string), null, CultureInfo.CurrentCulture));
        }

        [Fact]
        public void StationCountHasItsOwnTextForNoneAndOneAndCountsTheRest()
        {
            var converter = new StationCounterToTextConverter();

            Assert.Equal(AppResources.StationCounter0, converter.Convert(0, typeof(string), null, CultureInfo.CurrentCulture));
            Assert.Equal(AppResources.StationCounter1, converter.Convert(1, typeof(string), null, CultureInfo.CurrentCulture));
            // Only the number is checked, so the test holds in any language whose text contains
            // it.
            Assert.Contains("12", (string)converter.Convert(12, typeof(string), null, CultureInfo.CurrentCulture));
            Assert.Equal(string.Empty, converter.Convert(null, typeof(string), null, CultureInfo.CurrentCulture));
        }

        [Fact]
        public void MessageTypeTakesItsColourFromTheAppAndAnUnknownTypeThePrimaryBlue()
        {
            using (var run = AndroidRun.Start())
            {
                // Waiting until the app has shown its first page ensures Application.Current
                // exists and its resource dictionary is loaded.
                run.WaitForOutput("I/Forms: shows ZenteTro.Views.Phone.AppDeprecationPage");
                var converter = new MessageTypeToColorConverter();
                var resources = FormsApplication.Current.Resources;

                // For "message" the parameter chooses the colour; "Alarm" maps to the alarm
                // colour.
                Assert.Equal(resources["LanlalorColorMessageTypeMessageAlarm"], converter.Convert("message", typeof(object), "Alarm", CultureInfo.CurrentCulture));
                Assert.Equal(resources["LanlalorColorMessageTypeInfo"], converter.Convert("info", typeof(object), null, CultureInfo.CurrentCulture));
                // "Revision" is not a known message kind, so the primary blue is the fallback.
                Assert.Equal(resources["LanlalorColorBluePrimary"], converter.Convert("message", typeof(object), "Revision", CultureInfo.CurrentCulture));
            }
        }
    }
}
