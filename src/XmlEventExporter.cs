/*
 * Produces a full XML document by wrapping the inherited event elements in the parser's shared
 * header and footer, and the leading XML declaration makes the parser read the result in document
 * mode.
 */
using System.IO;

namespace LogViewer
{
    public class XmlEventExporter : NativeEventExporter
    {
        protected override void StartExport(TextWriter writer, EventList events, ColumnDetails columns)
        {
            writer.Write(LogFileParser.FILE_HEADER);
        }

        protected override void EndExport(TextWriter writer, EventList events)
        {
            writer.Write(LogFileParser.FILE_FOOTER);
        }

        public override string Description
        {
            get { return "XML file"; }
        }

        public override string Filter
        {
            get { return "*.xml"; }
        }
    }
}
