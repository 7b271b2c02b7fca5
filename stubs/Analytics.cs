// Stand-in for the phone's analytics service, reached only through the game's NativeInterface:
// records each event with its values and prints it as one line.
using System.Collections.Generic;
using UnityEngine;

namespace PhoneServices
{
    public static class Analytics
    {
        public class Event
        {
            public string name;
            public Dictionary<string, string> values;
        }

        // Every event tracked so far, in order.
        public static List<Event> events = new List<Event>();

        public static void Track(string name, Dictionary<string, string> values)
        {
            events.Add(new Event { name = name, values = values });
            string line = "[analytics] " + name;
            foreach (KeyValuePair<string, string> v in values) line += " " + v.Key + "=" + v.Value;
            Engine.Log(line);
        }
    }
}
