/*
 * Holds one logging event read from XML, built either from a DOM element or by streaming an
 * XmlReader that sits on an event element. Attributes supply the logger, timestamp, level and
 * thread, and child elements supply the message, NDC and throwable text. Both XML constructors
 * share GetTimestampFromValue and GetLevelFromValue, which fall back to DateTime.MinValue and
 * Level.Unknown on absent or unparsable input. Timestamps are stored as DateTime but enter and
 * leave as milliseconds since 1970 through ZeroOffset.
 */
using System;
using System.Xml;

namespace LogViewer
{
    public class LogEvent
    {
        /// <summary>
        /// Tick count of 1970-01-01, used to convert between epoch milliseconds and DateTime ticks
        /// in both directions.
        /// </summary>
        private static readonly long ZeroOffset = new DateTime(1970, 1, 1, 0, 0, 0).Ticks;
        private readonly string message;
        private readonly string ndc;
        private readonly string source;
        private readonly string stackTrace;
        private readonly string thread;

        /// <summary>
        /// The reader constructor chains here, so any attribute or element missing from the stream
        /// keeps these empty-string defaults and a null stack trace.
        /// </summary>
        public LogEvent()
        {
            source = "";
            Timestamp = DateTime.MinValue;
            Level = Level.Unknown;
            thread = "";
            message = "";
            stackTrace = null;
            ndc = "";
        }

        public LogEvent(XmlElement eventElem) : this(eventElem, LogFileParser.LOG4J_NAMESPACE)
        {
        }

        /// <summary>
        /// Unlike the reader path, a missing attribute or child element here yields null rather
        /// than an empty string. The namespace applies only to child elements, because attributes
        /// are looked up by plain name.
        /// </summary>
        public LogEvent(XmlElement eventElem, string nameSpace)
        {
            source = GetAttribute(eventElem, "logger");
            GetTimestampFromValue(GetAttribute(eventElem, "timestamp"));
            GetLevelFromValue(GetAttribute(eventElem, "level"));
            thread = GetAttribute(eventElem, "thread");

            message = GetElement(eventElem, "message", nameSpace);
            // let's read stack trace and NDC, too
            stackTrace = GetElement(eventElem, "throwable", nameSpace);
            ndc = GetElement(eventElem, "NDC", nameSpace);
        }

        private void GetLevelFromValue(string sLevel)
        {
            if (sLevel == null)
                Level = Level.Unknown;
            else
            {
                try
                {
                    // Matching ignores case, so "INFO" and "info" give the same member; a name
                    // that matches nothing throws ArgumentException and becomes Unknown.
                    Level = (Level) Enum.Parse(typeof (Level), sLevel, true);
                }
                catch (ArgumentException)
                {
                    Level = Level.Unknown;
                }
            }
        }

        private void GetTimestampFromValue(string sTimestamp)
        {
            if (sTimestamp == null)
            {
                Timestamp = DateTime.MinValue;
                return;
            }

            long stamp;
            if (long.TryParse(sTimestamp, out stamp))
            {
                // Example: "1000" gives 1000 * 10000 = 10,000,000 ticks after ZeroOffset, which is
                // 1970-01-01 00:00:01. A value beyond DateTime's range makes the constructor throw
                // ArgumentOutOfRangeException, and that exception is not caught here.
                Timestamp = new DateTime(stamp*TimeSpan.TicksPerMillisecond + ZeroOffset);
            }
            else
            {
                Timestamp = DateTime.MinValue;
            }
        }

        public LogEvent(XmlReader reader)
            : this()
        {
            // Skips any leading non-content nodes so that the attribute loop reads the event
            // element itself.
            reader.MoveToContent();

            // read the attributes of the event element
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    if (reader.LocalName.Equals("logger"))
                    {
                        source = reader.Value;
                    }
                    else if (reader.LocalName.Equals("timestamp"))
                    {
                        GetTimestampFromValue(reader.Value);
                    }
                    else if (reader.LocalName.Equals("level"))
                    {
                        GetLevelFromValue(reader.Value);
                    }
                    else if (reader.LocalName.Equals("thread"))
                    {
                        thread = reader.Value;
                    }
                }
                // Returns from the last attribute to the element, so the following Read walks into
                // the children instead of continuing from an attribute.
                reader.MoveToElement();
            }

            // read all elements within the event until we reach an error or the end
            while (reader.Read())
            {
                // An empty element has no content to read, so it keeps its default.
                if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                {
                    if (reader.LocalName.Equals("message"))
                    {
                        // Steps from the start tag onto its text or CDATA node;
                        // ReadContentAsString then gathers text up to the end tag.
                        reader.Read(); // CDATA
                        message = reader.ReadContentAsString();
                    }
                    else if (reader.LocalName.Equals("NDC"))
                    {
                        reader.Read(); // CDATA
                        ndc = reader.ReadContentAsString();
                    }
                    else if (reader.LocalName.Equals("throwable"))
                    {
                        reader.Read(); // CDATA
                        stackTrace = reader.ReadContentAsString();
                    }
                }
            }
        }

        public string Source
        {
            get { return source; }
        }

        public DateTime Timestamp { get; private set; }

        public long TimestampAsLong
        {
            // Inverse of the parse. Example: 1970-01-01 00:00:01 gives 1000. Integer division
            // drops any sub-millisecond ticks.
            get { return (Timestamp.Ticks - ZeroOffset)/TimeSpan.TicksPerMillisecond; }
        }

        public Level Level { get; private set; }

        public string Thread
        {
            get { return thread; }
        }

        public string Message
        {
            get { return message; }
        }

        public string StackTrace
        {
            get { return stackTrace; }
        }

        public string Ndc
        {
            get { return ndc; }
        }

        private static string GetAttribute(XmlElement elem, string attrName)
        {
            XmlAttribute attr = elem.Attributes[attrName];
            if (attr != null)
            {
                return attr.Value;
            }
            return null;
        }

        private static string GetElement(XmlElement elem, string name, string nameSpace)
        {
            // Finds the first child with this local name and namespace; InnerText joins all of its
            // descendant text.
            XmlElement child = elem[name, nameSpace];
            if (child != null)
            {
                return child.InnerText;
            }
            return null;
        }
    }
}
