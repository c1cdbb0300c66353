using System;
using System.Linq;
using CloudServer;
using Xunit;
using ZenteTro.Tests.Android;
using ZenteTro.Tests.Cloud;
using AppResources = ZenteTro.I18n.AppResources;

namespace ZenteTro.Tests.Jobs
{
    /// <summary>
    /// The station list after the login, from the program's start against the cloud stand-in: its
    /// pages, the search and the stations that do not open.
    /// </summary>
    public class StationListJobTests : IClassFixture<CloudServerFixture>, IDisposable
    {
        public StationListJobTests()
        {
            // Without stored settings the login opens the connection settings, which
            // StartWithConnection expects.
            ScreenInput.ClearStorage();
        }

        public void Dispose()
        {
            ScreenInput.ClearStorage();
        }

        [Fact]
        public void ListShowsTheUsersStationsOnlineOrOfflineAndLoadsTheSecondPageAtTheEnd()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                run.LogIn("demo", "demo1234");

                // 22 of demo's stations are of a listed type: 20 on the first page, 2 on the second.
                run.WaitForScreen("22 stations", "row: image: online.png | Buerohaus Mitte | 1001", "row: image: offline.png | Filiale Sued | 1003",
                    "row: image: offline.png | Objekt 1023 | 1023");
                // 22 rows on the last screen means the second page's 2 rows were added below the
                // first page's 20, not shown in place of them.
                Assert.Equal(22, run.Screen().Count(l => l.Contains("] row: ")));
                Assert.DoesNotContain(run.Screen(), l => l.Contains("Wetterstation Dach"));
            }
        }

        [Fact]
        public void SearchNarrowsTheListAndAnOfflineStationDoesNotOpen()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                run.LogIn("demo", "demo1234");
                run.WaitForScreen("22 stations");

                run.Do("type", "search:", "Mitte");
                run.WaitForScreen("1 station", "Buerohaus Mitte");
                Assert.Single(run.Screen(), l => l.Contains("] row: "));
                run.Do("type", "search:", "Nirgendwo");
                run.WaitForScreen("0 stations");
                Assert.DoesNotContain(run.Screen(), l => l.Contains("] row: "));
                // With no value the command is just "type N", which empties the search and brings
                // all 22 stations back.
                run.Do("type", "search:");
                run.WaitForScreen("22 stations", "Objekt 1023");

                run.Do("tap", "Filiale Sued");
                run.Do("tap", "Buerohaus Mitte");
                run.WaitForScreen("== StationViewPage \"Buerohaus Mitte\"");
                // PagePresenter prints one such line each time a page appears, so a single line
                // shows that tapping Filiale Sued opened no station page before Buerohaus Mitte
                // did.
                Assert.Single(run.Output.Split('\n'), l => l.StartsWith("I/Forms: shows ZenteTro.Views.Phone.StationViewPage", StringComparison.Ordinal));
            }
        }
    }

    /// <summary>
    /// A station load that fails while the cloud is gone, cancelled by the user: a cloud of its
    /// own, stopped after the login.
    /// </summary>
    public class StationListCancelJobTests : IDisposable
    {
        public StationListCancelJobTests()
        {
            ScreenInput.ClearStorage();
        }

        public void Dispose()
        {
            ScreenInput.ClearStorage();
        }

        [Fact]
        public void CancelEndsTheRetriesOfAFailingLoad()
        {
            CloudHost cloud = CloudHost.Start();
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                run.LogIn("demo", "demo1234");
                run.WaitForScreen("22 stations");
                // The cloud is stopped only after the list has loaded, so the login succeeds and
                // the load started by the search is the one that fails.
                cloud.Stop();

                run.Do("type", "search:", "Mitte");
                run.WaitForScreen("(busy)", AppResources.StationListLoadingText);
                run.Do("tap", "tap: " + AppResources.CancelLoadingText);

                run.Wait(() => !run.Screen().Any(l => l.Contains("(busy)")), "the load cancelled");
                // After the cancel, the screen shows no rows and no alert about the failed load.
                Assert.DoesNotContain(run.Screen(), l => l.Contains("row: ") || l.Contains("== alert"));
            }
        }
    }
}
