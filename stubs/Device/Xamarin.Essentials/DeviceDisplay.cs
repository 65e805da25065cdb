// Stand-in for Xamarin.Essentials.DeviceDisplay: the screen of a 750x1334 phone at density 2.
namespace Xamarin.Essentials
{
    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo { get; } = new DisplayInfo { Height = 1334, Density = 2 };
    }

    public class DisplayInfo
    {
        public double Height { get; set; }

        public double Density { get; set; }
    }
}
