// Stand-in for Xamarin.Essentials DeviceDisplay, DeviceInfo and VersionTracking: fixed values of an Android phone.
using System;

namespace Xamarin.Essentials
{
    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }

        public double Height { get; }

        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// Fixed values, whatever screen the host has; Essentials reads the device's display.
        /// </summary>
        public static DisplayInfo MainDisplayInfo { get; } = new DisplayInfo(1080, 2340, 3);
    }

    public static class DeviceInfo
    {
        public static Version Version { get; } = new Version(11, 0);
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => "1.0.0";

        public static string CurrentBuild => "1";
    }
}
