/*
 * Fans one export out to every registered exporter, keyed by a string used both as a file
 * extension and as a clipboard format name.
 */
namespace LogViewer
{
	using System;
	using System.Windows.Forms;
	using System.Collections.Generic;
	
	/// <summary>
	/// Holds several IEventExporter instances and can delegate exporting to all of these.
	/// </summary>
	public class MultiFormatExporter : IEventExporter
	{
		private readonly IDictionary<string, IEventExporter> exporters;
		
		public MultiFormatExporter()
		{
			exporters = new Dictionary<string, IEventExporter>();
		}

		#region Interface methods

		public void Export(string filename, EventList events, ColumnDetails columns)
		{
			foreach (KeyValuePair<string, IEventExporter> exporter in exporters) {
				// The key is appended as an extension, so "events" with key "html" writes
				// "events.html". With no registered formats nothing is written.
				exporter.Value.Export(filename + "." + exporter.Key, events, columns);
			}
		}
		
		public void ExportToClipboard(EventList events, ColumnDetails columns)
		{
			DataObject data = new DataObject();
			foreach (KeyValuePair<string, IEventExporter> exporter in exporters) {
				// Each result is stored under its key. If any exporter throws, the clipboard is
				// left untouched, since SetDataObject is reached only after the loop.
				data.SetData(exporter.Key, exporter.Value.ExportToObject(events, columns));
			}
		    Clipboard.SetDataObject(data);
		}
		
		public string Description {
			get { return "Export to multiple formats"; }
		}
		
		public string Filter {
			get { return "*.*"; }
		}
		
		#endregion
		
		public object ExportToObject(EventList events, ColumnDetails columns)
		{
			// Not sensible in this context.
			throw new NotSupportedException("Exporting to a single object is not supported for multiple formats.");
		}
		
		public void AddFormat(string ext, IEventExporter exporter)
		{
			// Indexer assignment replaces an earlier exporter registered under the same key.
			exporters[ext] = exporter;
		}
	}
}
