// Stand-in for Xamarin.Essentials.Preferences: this phone holds no stored settings (the platform
// project that saves the push token is not here), so each read gets its default.
namespace Xamarin.Essentials
{
    public static class Preferences
    {
        public static string Get(string key, string defaultValue) => defaultValue;
    }
}
