/*
 * Tests the station's event log page against a local cloud server whose data holds 101 extra old
 * alarm entries. A class fixture writes a copy of data.json with those entries put first in the
 * ActivityLog array, starts the server on that copy and deletes the copy when the class is done.
 * Each test starts the app with a fresh connection, logs in and opens the station's Events page
 * through OpenEvents. It then checks which entries the default filter of today shows and which a
 * custom date range and status filter show. The app's stored settings are cleared before and after
 * every test.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CloudServer;
using Xunit;
using ZenteTro.Tests.Android;

namespace ZenteTro.Tests.Jobs
{
    /// <summary>
    /// The cloud stand-in with 101 more alarms of Buerohaus Mitte, 20 days old: more than the
    /// activity log's page of 100.
    /// </summary>
    public sealed class LongActivityLogCloudFixture : IDisposable
    {
        /// <summary>
        /// A GUID in "N" format (32 hex digits) makes the file name unique, so two fixtures never
        /// write the same file.
        /// </summary>
        private readonly string _data = Path.Combine(Path.GetTempPath(), "zentetro-log-" + Guid.NewGuid().ToString("N") + ".json");
        private readonly CloudHost _host;

        public LongActivityLogCloudFixture()
        {
            // MinutesAgo runs from 28800 (20 days of 1440 minutes) for i = 0 to 28900 for i = 100,
            // with LogId 1000 to 1100. Every entry ends in a comma, so the JSON stays valid only
            // while the file's array already holds at least one entry after the inserted ones.
            string entries = string.Concat(Enumerable.Range(0, 101).Select(i => $"{{\"LogId\": {1000 + i}, \"MinutesAgo\": {20 * 24 * 60 + i}, \"MessageType\": \"Message\", "
                + $"\"Username\": \"demo\", \"StationId\": \"a1000000-0000-4000-8000-000000001001\", \"Message\": \"Altalarm {i}\", \"Status\": \"Alarm\"}},"));
            // Replace needs the exact text with one space after the colon; if the text is missing,
            // the copy gets no extra entries and the count of 101 fails.
            File.WriteAllText(_data, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")).Replace("\"ActivityLog\": [", "\"ActivityLog\": [" + entries));
            _host = CloudHost.Start(_data);
        }

        public void Dispose()
        {
            // The server is stopped before its data file is deleted.
            _host.Stop();
            File.Delete(_data);
        }
    }

    /// <summary>
    /// The activity log of a station (station page, Menu, Events), from the program's start
    /// against the cloud stand-in: today's events, then the filter of status and time.
    /// </summary>
    public class ActivityLogJobTests : IClassFixture<LongActivityLogCloudFixture>, IDisposable
    {
        public ActivityLogJobTests()
        {
            // xUnit builds a new instance for each test, so this clears storage before every test.
            ScreenInput.ClearStorage();
        }

        public void Dispose()
        {
            ScreenInput.ClearStorage();
        }

        [Fact]
        public void EventsShowTodaysEntriesOfTheStation()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                OpenEvents(run);

                // 12 minutes old (so this fails in the first 12 minutes of a day); 50 hours old, of
                // another station, 20 days old.
                run.WaitForScreen("Today", "Einbruchalarm Zone A");
                Assert.DoesNotContain(run.Screen(), l => l.Contains("Brandalarm Melder 3") || l.Contains("Netzausfall") || l.Contains("Altalarm"));
            }
        }

        [Fact]
        public void FilterTakesACustomRangeWhoseSecondPageLoadsAtTheEndAndTheStatus()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                OpenEvents(run);

                // A custom start date 21 days back widens the range enough to take in the
                // 20-day-old entries.
                run.Do("tap", "toolbar: Apply");
                run.Do("tap", "row: Custom");
                run.Do("pick", "date:", Day(-21));
                // Waiting until the picker shows the date makes sure going back applies the new
                // start date.
                run.WaitForScreen("date: " + Day(-21));
                run.Send("back");
                run.WaitForScreen("Einbruchalarm Zone A", "Unscharf geschaltet", "Brandalarm Melder 3", "Altalarm 100");
                // 101 old entries are more than one page of 100, so the oldest ("Altalarm 100")
                // can only be on screen if a second page loaded at the end of the list.
                Assert.Equal(101, run.Screen().Count(l => l.Contains("Altalarm")));

                run.Do("tap", "toolbar: Apply");
                run.Do("pick", "picker:", "Alarm");
                run.WaitForScreen("picker: Alarm");
                run.Send("back");
                run.WaitForScreen("== ActivityLogPage", "Einbruchalarm Zone A", "Brandalarm Melder 3");
                Assert.DoesNotContain(run.Screen(), l => l.Contains("Unscharf geschaltet"));

                run.Do("tap", "toolbar: Apply");
                run.Do("pick", "date:", Day(-10));
                // With skip 1 the second date field, the end of the range, is set to the same day,
                // so the range is one day ten days back with no entries.
                run.Do("pick", "date:", Day(-10), 1);
                run.WaitForScreen("date: " + Day(-10), "time: 23:59");
                run.Send("back");
                run.WaitForScreen("== ActivityLogPage");
                // A count of 2 is the title line plus one element, which leaves no entry rows.
                run.Wait(() => run.Screen().Count == 2, "an empty log");

                // The filter is one for the whole app: back to today and all.
                run.Do("tap", "toolbar: Apply");
                run.Do("tap", "row: Today");
                run.Do("pick", "picker:", "All");
                // Waiting for both values makes sure the reset has been applied before the run
                // ends.
                run.WaitForScreen("picker: All", "date: " + Day(0));
            }
        }

        private static void OpenEvents(AndroidRun run)
        {
            run.LogIn("demo", "demo1234");
            run.Do("tap", "Buerohaus Mitte");
            run.WaitForScreen("== StationViewPage", "Anlage unscharf");
            run.Do("tap", "toolbar: Menu");
            run.Do("tap", "Events");
            run.WaitForScreen("== ActivityLogPage");
        }

        /// <summary>
        /// The invariant culture keeps the format fixed; for example, offset 0 gives today's local
        /// date as yyyy-MM-dd, the same text the date pickers show.
        /// </summary>
        private static string Day(int offset)
        {
            return DateTime.Today.AddDays(offset).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
