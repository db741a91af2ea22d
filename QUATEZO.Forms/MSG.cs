/*
 * Message value holding an event name, a string map and a list of string maps, with a clone that
 * copies each collection.
 */
using System.Collections.Generic;

namespace QUATEZO.Forms
{
    public struct MSG
    {
        public string Event { get; set; }
        public Dictionary<string, string> Data { get; set; }
        public List<Dictionary<string, string>> List { get; set; }

        public MSG DeepClone()
        {
            MSG o = new MSG();
            o.Event = Event;
            // A null Data or List makes the clone throw.
            o.Data = new Dictionary<string, string>(Data);
            o.List = new List<Dictionary<string, string>>();
            foreach (var l in List)
            {
                o.List.Add(new Dictionary<string, string>(l));
            }

            return o;
        }
    }
}
