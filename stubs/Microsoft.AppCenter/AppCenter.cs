// Stand-in for App Center's start call: it writes what it gets to the console.
using System;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
            Console.WriteLine($"AppCenter.Start {appSecret}: {string.Join(", ", services.Select(s => s.FullName))}");
        }
    }
}
