// The start of the app on this machine, standing in for what Android does to start it, and no more:
// it starts the app's process (MainApplication and its OnCreate), starts the launcher activity,
// SplashActivity, with an intent built from the arguments, and runs the main thread's loop until it
// is told to quit: a "quit" line on standard input, or the end of input. The other lines of input
// are commands to the device's screen (Screen.cs: tap N, type N text, back, ...).
//
//   dotnet run --project stubs/AndroidLauncher -- [ACTION] [KEY=VALUE ...]
//
// KEY=VALUE puts a string extra on the intent (StationId=..., PdfData=...); an argument without "="
// is the intent's action (PdfAction). The settings of the Android stand-in (data folder, API level,
// display, push token) are environment variables: see stubs/Android/Android/HostSettings.cs.
using System;
using System.IO;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Runtime;
using ZenteTro.Droid;

namespace AndroidLauncher
{
    public static class Launcher
    {
        public static int Main(string[] args)
        {
            try
            {
                Run(args, Console.In);
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"E/AndroidRuntime: FATAL EXCEPTION: main{Environment.NewLine}{e}");
                return 1;
            }
        }

        /// <summary>
        /// Runs the app with the calling thread as its main thread, until input says quit or ends.
        /// An exception on the main thread ends the app and comes out of here.
        /// </summary>
        public static void Run(string[] args, TextReader input)
        {
            Looper.PrepareMainLooper();
            var main = new Handler(Looper.MainLooper);
            main.Post(() =>
            {
                var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                application.OnCreate();
                application.StartActivity(BuildIntent(application, args));
            });

            var screen = new Screen(main);
            screen.Start();
            new Thread(() => ReadCommands(input, main, screen)) { IsBackground = true, Name = "input" }.Start();
            Looper.Loop();
        }

        public static Intent BuildIntent(Context context, string[] args)
        {
            var intent = new Intent(context, typeof(SplashActivity));
            foreach (string arg in args)
            {
                int split = arg.IndexOf('=');
                if (split < 0)
                {
                    intent.SetAction(arg);
                }
                else
                {
                    intent.PutExtra(arg.Substring(0, split), arg.Substring(split + 1));
                }
            }

            return intent;
        }

        /// <summary>
        /// Reads commands line by line; each runs on the main thread, on the screen.
        /// </summary>
        private static void ReadCommands(TextReader input, Handler main, Screen screen)
        {
            string line;
            while ((line = input.ReadLine()) != null && line.Trim() != "quit")
            {
                string command = line.Trim();
                if (command.Length > 0)
                {
                    main.Post(() => screen.Run(command));
                }
            }

            main.Post(() => Looper.MyLooper().Quit());
        }
    }
}
