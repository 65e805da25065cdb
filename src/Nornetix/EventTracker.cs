using System;
using System.Collections.Generic;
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
            var line = "[event] " + eventId;
            foreach (var parameter in parameters)
                line += " " + parameter.Key + "=" + parameter.Value;
            Console.WriteLine(line);
        }
    }
}
