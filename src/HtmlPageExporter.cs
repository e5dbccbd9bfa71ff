/*
 * Wraps the HTML table in a full page. It writes the page head before the table header, and closes
 * the table before the body and html tags.
 */
namespace LogViewer
{
	using System.IO;
	
	public class HtmlPageExporter : HtmlTableExporter
	{
		public override string Description
		{
			get { return "HTML Page"; }
		}
		
		public override string Filter
		{
			get { return "*.html"; }
		}
		
		protected override void StartExport(TextWriter writer, EventList events, ColumnDetails columns)
		{
			writer.WriteLine("<html>\n<head>\n<title>RenreTra Log Events</title>\n</head>\n<body>");
			base.StartExport(writer, events, columns);
		}
		
		protected override void EndExport(TextWriter writer, EventList events)
		{
			base.EndExport(writer, events);
			writer.WriteLine("</body>\n</html>");
		}
	}
}
