/*
 * List of LogEvent objects built from XML nodes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace LogViewer
{
    public class EventList : List<LogEvent>
    {
        public EventList()
        { }

        public EventList(XmlNodeList events, string nameSpace)
        {
            AddEvents(events, nameSpace);
        }

		public void AddEvents(XmlNodeList events, string nameSpace)
        {
            // Skips non-element nodes such as text or comments; each element becomes one LogEvent
            // parsed with the given namespace.
            foreach (var e in events.OfType<XmlElement>())
                Add(new LogEvent(e, nameSpace));
        }
    }
}
