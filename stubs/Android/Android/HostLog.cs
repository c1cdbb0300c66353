// Part of the Android stand-in: how the "device" writes what it does to the console, logcat-style.
using System;

namespace Android
{
    internal static class HostLog
    {
        private static readonly object s_lock = new object();

        internal static void Write(string tag, string message)
        {
            Write('I', tag, message);
        }

        internal static void Write(char level, string tag, string message)
        {
            lock (s_lock)
            {
                Console.WriteLine($"{level}/{tag}: {message}");
            }
        }
    }
}
