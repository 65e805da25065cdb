using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

[assembly: Dependency(typeof(Nornetix.EventTracker))]
namespace Nornetix
{
    /// <summary>
    /// Logs each event as one line with its parameters. On a phone the events would go to an
    /// analytics service, which is not part of this code.
    /// </summary>
    public class EventTracker : IEventTracker
    {
        public void SendEvent(string eventId) => SendEvent(eventId, new Dictionary<string, string>());

        public void SendEvent(string eventId, string paramName, string value) =>
            SendEvent(eventId, new Dictionary<string, string> { { paramName, value } });

        public void SendEvent(string eventId, IDictionary<string, string> parameters)
        {
            Console.WriteLine(string.Join(" ", new[] { "[event] " + eventId }.Concat(parameters.Select(p => p.Key + "=" + p.Value))));
        }
    }
}
