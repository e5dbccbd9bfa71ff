/*
 * Tests each exporter by parsing log text into an EventList, exporting it with chosen columns and
 * checking the output. Byte output is read back through Text and string output through ToString.
 * The native and XML formats are checked by parsing their output again.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace LogViewer.Tests
{
	public class ExportTests
	{
		static EventList Events(string text)
		{
			var events = new EventList();
			new LogFileParser().AddParsedEvents(events, text, null, null);
			return events;
		}

		static readonly ColumnDetails LevelAndMessage = new ColumnDetails(Columns.Level | Columns.Message);

		[Fact]
		public void CsvQuotesEveryFieldAndDoublesQuotes()
		{
			object csv = new CSVTextExporter().ExportToObject(Events(Logs.Event("WARN", "say \"hi\", \"now\"")), LevelAndMessage);
			Assert.Equal("\"WARN\",\"say \"\"hi\"\", \"\"now\"\"\"" + System.Environment.NewLine, Text(csv));
		}

		[Fact]
		public void TabSeparatedTextQuotesOnlyTheMessage()
		{
			var columns = new ColumnDetails(Columns.Timestamp | Columns.Level | Columns.Message | Columns.Thread);
			string text = new TabbedTextExporter().ExportToObject(Events(Logs.Event("INFO", "a\"b", 1000)), columns).ToString();
			// The timestamp 1000 prints as one second after the start of 1970, with milliseconds.
			// Only the message is quoted, and its inner quote is doubled.
			Assert.Equal("01/01/1970 00:00:01.000\tINFO\t\"a\"\"b\"\tmain" + System.Environment.NewLine, text);
		}

		[Fact]
		public void HtmlEncodesTextAndBreaksLines()
		{
			var columns = new ColumnDetails(Columns.Message | Columns.StackTrace);
			string html = new HtmlPageExporter().ExportToObject(Events(Logs.Event("INFO", "a<b\n\nc")), columns).ToString();
			Assert.Contains("<th>Message</th>", html);
			Assert.Contains("<td>a&lt;b<br/><br/>c</td>", html);
			// The empty stack trace cell is written as a non-breaking space.
			Assert.Contains("<td>&nbsp;</td>", html);
			Assert.StartsWith("<html>", html);
			Assert.EndsWith("</body>\n</html>" + System.Environment.NewLine, html);
		}

		[Fact]
		public void NativeAndXmlExportsReadBackAsTheSameEvents()
		{
			EventList events = Events(
				"<log4j:event logger=\"db\" timestamp=\"1234\" level=\"ERROR\" thread=\"t\"><log4j:message>m1</log4j:message>" +
				"<log4j:NDC>n</log4j:NDC><log4j:throwable>trace</log4j:throwable></log4j:event>" + Logs.Event("DEBUG", "m2", 99));
			var all = new ColumnDetails((Columns)255);
			foreach (IEventExporter exporter in new IEventExporter[] { new NativeEventExporter(), new XmlEventExporter() })
			{
				// Each export is parsed back with the same parser, so the output must be text that
				// this parser reads as the same events.
				EventList back = Events(exporter.ExportToObject(events, all).ToString());
				Assert.Equal(events.Select(Fields), back.Select(Fields));
			}
		}

		static string Fields(LogEvent e)
		{
			// The seven fields are joined with "|", so a difference in any one of them changes the
			// string.
			return string.Join("|", e.Source, e.TimestampAsLong, e.Level, e.Thread, e.Message, e.Ndc, e.StackTrace);
		}

		[Fact]
		public void MultiFormatExporterWritesAFileForEachFormat()
		{
			using (var logs = new Logs())
			{
				var exporter = new MultiFormatExporter();
				exporter.AddFormat("csv", new CSVTextExporter());
				exporter.AddFormat("html", new HtmlTableExporter());
				string basePath = Path.Combine(logs.Folder, "events");
				exporter.Export(basePath, Events(Logs.Event("INFO", "x")), LevelAndMessage);
				// Each format's key is appended to the base path as that file's extension.
				Assert.Equal("\"INFO\",\"x\"", File.ReadAllLines(basePath + ".csv").Single());
				Assert.StartsWith("<table>", File.ReadAllText(basePath + ".html"));
			}
		}

		[Fact]
		public void ARemovedTimestampIsLeftOut()
		{
			var columns = new ColumnDetails(Columns.Timestamp | Columns.Level);
			columns.RemoveColumn(Columns.Timestamp);
			Assert.False(columns.IncludesColumn(Columns.Timestamp));
			// Trim drops the line break after the single record.
			Assert.Equal("\"INFO\"", Text(new CSVTextExporter().ExportToObject(Events(Logs.Event("INFO", "x")), columns)).Trim());
		}

		static string Text(object bytes)
		{
			// Each byte becomes one char, which reads single-byte output such as ASCII correctly.
			return new string(((byte[])bytes).Select(b => (char)b).ToArray());
		}
	}
}
