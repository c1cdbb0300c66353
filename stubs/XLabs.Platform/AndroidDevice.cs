// Stand-in for XLabs.Platform's AndroidDevice, which 002 registers as the app's IDevice. Its
// display is the Android stand-in's; its name and hardware are those of the machine it
// runs on.
using System;
using System.Runtime.InteropServices;
using XLabs.Enums;

namespace XLabs.Platform.Device
{
    public class AndroidDevice : IDevice
    {
        private static AndroidDevice _currentDevice;

        private AndroidDevice()
        {
            Display = new Display(global::Android.App.Application.Context.Resources.DisplayMetrics);
            Name = Environment.MachineName;
            HardwareVersion = RuntimeInformation.OSArchitecture.ToString();
        }

        public static IDevice CurrentDevice
        {
            get
            {
                return _currentDevice ?? (_currentDevice = new AndroidDevice());
            }
        }

        public IDisplay Display { get; }

        /// <summary>
        /// Portrait while the display is at least as high as it is wide.
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return Display.Height >= Display.Width ? Orientation.Portrait : Orientation.Landscape;
            }
        }

        public string Name { get; }

        public string HardwareVersion { get; }
    }
}
