// Stand-in for Xamarin.Essentials' Launcher. There is no other app here to open an address, so
// the address is written to the console.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            Console.WriteLine($"Launcher.OpenAsync: {uri}");
            return Task.CompletedTask;
        }
    }
}
