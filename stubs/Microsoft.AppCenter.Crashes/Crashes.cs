// Stand-in for App Center's crash reporting: a tracked error is written to the console.
using System;

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception)
        {
            Console.WriteLine($"Crashes.TrackError: {exception}");
        }
    }
}
