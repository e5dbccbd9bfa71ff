/*
 * Writes log events as an HTML table: a header row naming each selected column, one row per event,
 * then the closing tag. Header and row cells follow the same fixed column order, so each cell
 * lines up under its heading. Free text is HTML-encoded with line breaks kept as <br/>, while
 * other values are only encoded.
 */
namespace LogViewer
{
	using System;
	using System.Text;
	using System.IO;
	using System.Net;
	
	/// <summary>
	/// Exports a list of log events as an HTML table.
	/// </summary>
	public class HtmlTableExporter : TextEventExporter
	{
		public override string Description
		{
			get { return "HTML Table"; }
		}
		
		public override string Filter
		{
			get { return "*.html"; }
		}
		
		protected override void StartExport(TextWriter writer, EventList events, ColumnDetails columns)
		{
			writer.WriteLine("<table>");
			writer.WriteLine("<tr>");
			// Either timestamp column gives one shared heading, matching the single formatted cell
			// written per row.
			if (columns.IncludesColumn(Columns.Timestamp) ||
			    columns.IncludesColumn(Columns.TimestampAsLong)) {
				writer.WriteLine("<th>Timestamp</th>");
			}
			if (columns.IncludesColumn(Columns.Level)) {
				writer.WriteLine("<th>Level</th>");
			}
			if (columns.IncludesColumn(Columns.Message)) {
				writer.WriteLine("<th>Message</th>");
			}
			if (columns.IncludesColumn(Columns.Source)) {
				writer.WriteLine("<th>Source</th>");
			}
			if (columns.IncludesColumn(Columns.StackTrace)) {
				writer.WriteLine("<th>StackTrace</th>");
			}
			if (columns.IncludesColumn(Columns.Thread)) {
				writer.WriteLine("<th>Thread</th>");
			}
			if (columns.IncludesColumn(Columns.Ndc)) {
				writer.WriteLine("<th>NDC</th>");
			}
			writer.WriteLine("</tr>");
		}
		
		protected override void EndExport(TextWriter writer, EventList events)
		{
			writer.WriteLine("</table>");
		}

		/// <summary>
		/// Encodes the text and then turns each newline into &lt;br/&gt;; encoding first keeps the
		/// tags from being escaped. Null or empty text becomes &amp;nbsp; so the cell keeps its
		/// shape. For "a\n\nb" the first segment is "a". The second newline sits at lineStart, so
		/// nothing is added between the two breaks. The tail "b" is added after the loop, giving
		/// "a&lt;br/&gt;&lt;br/&gt;b".
		/// </summary>
		private static string EncodeString(string text)
		{
			if (text == null || "".Equals(text)) {
				return "&nbsp;";
			}
			text = WebUtility.HtmlEncode(text);
			int lineBreak = text.IndexOf("\n");
			if (lineBreak < 0) {
				return text;
			}
			StringBuilder builder = new StringBuilder(text.Substring(0, lineBreak));
			int lineStart;
			do {
				builder.Append("<br/>");
				lineStart = lineBreak + 1;
				lineBreak = text.IndexOf("\n", lineStart);
				if (lineBreak > lineStart) {
					builder.Append(text.Substring(lineStart, lineBreak - lineStart));
				}
			} while (lineBreak > 0);
			if (lineStart < text.Length) {
				builder.Append(text.Substring(lineStart));
			}
			return builder.ToString();
		}

		private static string EncodeValue(object value)
		{
			// A null value yields null, which TextWriter.Write prints as nothing, leaving an empty
			// cell.
			return value == null ? null : WebUtility.HtmlEncode(value.ToString());
		}
		
		protected override void ExportEvent(TextWriter writer, LogEvent evt, ColumnDetails columns)
		{
			writer.WriteLine("<tr>");
			if (columns.IncludesColumn(Columns.Timestamp) ||
			    columns.IncludesColumn(Columns.TimestampAsLong)) {
			    writer.Write("<td>");
			    // Uses a fixed day-first format whichever timestamp column was selected.
			    writer.Write(evt.Timestamp.ToString("dd/MM/yyyy HH:mm:ss.fff"));
			    writer.WriteLine("</td>");
			}
			if (columns.IncludesColumn(Columns.Level)) {
			    writer.Write("<td>");
			    // The level is upper-cased but not HTML-encoded.
			    writer.Write(evt.Level.ToString().ToUpper());
			    writer.WriteLine("</td>");
			}
			if (columns.IncludesColumn(Columns.Message)) {
			    writer.Write("<td>");
			    writer.Write(EncodeString(evt.Message));
			    writer.WriteLine("</td>");
			}
			if (columns.IncludesColumn(Columns.Source)) {
			    writer.Write("<td>");
			    writer.Write(EncodeValue(evt.Source));
			    writer.WriteLine("</td>");
			}
			if (columns.IncludesColumn(Columns.StackTrace)) {
			    writer.Write("<td>");
			    writer.Write(EncodeString(evt.StackTrace));
			    writer.WriteLine("</td>");
			}
			if (columns.IncludesColumn(Columns.Thread)) {
			    writer.Write("<td>");
			    writer.Write(EncodeValue(evt.Thread));
			    writer.WriteLine("</td>");
			}
			if (columns.IncludesColumn(Columns.Ndc)) {
			    writer.Write("<td>");
			    writer.Write(EncodeValue(evt.Ndc));
			    writer.WriteLine("</td>");
			}
			writer.WriteLine("</tr>");
		}
	}
}
