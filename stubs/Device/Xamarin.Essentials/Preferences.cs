// Stand-in for Xamarin.Essentials.Preferences: the phone's key-value settings, kept in memory.
// Set is the platform's part (the push token and device name it stores at start).
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public static string Get(string key, string defaultValue) =>
            Values.TryGetValue(key, out var value) ? value : defaultValue;

        public static void Set(string key, string value) => Values[key] = value;
    }
}
