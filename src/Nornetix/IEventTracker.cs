/*
 * Contract for sending an event by its id, either alone, with one name and value pair, or with a
 * dictionary of string parameters.
 */
using System.Collections.Generic;

namespace Nornetix
{
    public interface IEventTracker
    {
        void SendEvent(string eventId);

        void SendEvent(string eventId, string paramName, string value);

        void SendEvent(string eventId, IDictionary<string, string> parameters);
    }
}
