/*
 * Writes each event as a log4j:event element with the selected columns as attributes and CDATA
 * children, adding no header or footer, so the output is an element fragment. The parser reads
 * text that lacks an XML declaration in fragment mode with the log4j prefix predeclared.
 */
using System.IO;

namespace LogViewer
{
    public class NativeEventExporter : TextEventExporter
    {
        protected override void StartExport(TextWriter writer, EventList events, ColumnDetails columns)
        {
        }

        protected override void EndExport(TextWriter writer, EventList events)
        {
        }

        protected override void ExportEvent(TextWriter writer, LogEvent evt, ColumnDetails columns)
        {
            writer.Write("<log4j:event ");
            if (columns.IncludesColumn(Columns.Source) && evt.Source != null)
            {
                writer.Write("logger=\"");
                writer.Write(evt.Source);
                writer.Write("\" ");
            }
            // Either timestamp column writes epoch milliseconds, the same form LogEvent parses
            // back.
            if (columns.IncludesColumn(Columns.Timestamp) || columns.IncludesColumn(Columns.TimestampAsLong))
            {
                writer.Write("timestamp=\"");
                writer.Write(evt.TimestampAsLong);
                writer.Write("\" ");
            }
            if (columns.IncludesColumn(Columns.Level))
            {
                writer.Write("level=\"");
                // Upper-casing is harmless for reloading because level parsing ignores case.
                writer.Write(evt.Level.ToString().ToUpper());
                writer.Write("\" ");
            }
            if (columns.IncludesColumn(Columns.Thread) && evt.Thread != null)
            {
                writer.Write("thread=\"");
                writer.Write(evt.Thread);
                // No trailing space here, because the closing '>' follows directly.
                writer.Write("\"");
            }
            writer.WriteLine(">");
            // The message is written even when null; TextWriter writes nothing for a null string,
            // so the result is an empty CDATA section.
            if (columns.IncludesColumn(Columns.Message))
            {
                writer.Write("<log4j:message><![CDATA[");
                writer.Write(evt.Message);
                writer.WriteLine("]]></log4j:message>");
            }
            if (columns.IncludesColumn(Columns.Ndc) && evt.Ndc != null)
            {
                writer.Write("<log4j:NDC><![CDATA[");
                writer.Write(evt.Ndc);
                writer.WriteLine("]]></log4j:NDC>");
            }
            if (columns.IncludesColumn(Columns.StackTrace) && evt.StackTrace != null)
            {
                writer.Write("<log4j:throwable><![CDATA[");
                writer.Write(evt.StackTrace);
                writer.WriteLine("]]></log4j:throwable>");
            }
            writer.Write("</log4j:event>");
        }

        public override string Description
        {
            get { return "PINsafe log"; }
        }

        public override string Filter
        {
            get { return "pinsafe.log.*"; }
        }
    }
}
