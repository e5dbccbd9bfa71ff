/*
 * Abstract base for text exporters: subclasses write a header, each event and a footer to a
 * TextWriter. Export sends this output to a file. ExportToObject builds it in memory as a string,
 * which ExportToClipboard then places on the clipboard.
 */
namespace LogViewer
{
	using System;
	using System.IO;
	using System.Windows.Forms;
	
	public abstract class TextEventExporter : IEventExporter
	{
	    #region Public methods
		
		public void Export(string filename, EventList events, ColumnDetails columns)
		{
			using (StreamWriter writer = new StreamWriter(filename)) {
				ExportToWriter(writer, events, columns);
			}
		}
		
		public void ExportToClipboard(EventList events, ColumnDetails columns)
		{
		    object data = ExportToObject(events, columns);
		    // An empty result leaves the clipboard unchanged, since Clipboard.SetText rejects
		    // empty text.
		    if (data != null && !"".Equals(data.ToString())) {
		    	Clipboard.SetText(data.ToString());
		    }
		}
		
		#endregion
		
	    #region Templated methods

	    private void ExportToWriter(TextWriter writer, EventList events, ColumnDetails columns) 
	    {
			try {
				StartExport(writer, events, columns);
				foreach (LogEvent evt in events) {
					ExportEvent(writer, evt, columns);
				}
			} finally {
				// The footer is written in finally, so closing markup still follows partial output
				// when an event throws.
				EndExport(writer, events);
			}
	    }
	    
		public object ExportToObject(EventList events, ColumnDetails columns) 
		{
			using (StringWriter writer = new StringWriter()) {
				ExportToWriter(writer, events, columns);
				return writer.GetStringBuilder().ToString();
			}
	    }
	    
	    #endregion
	    
	    #region Abstract methods, specified by subclasses.
	    
		protected abstract void StartExport(TextWriter writer, EventList events, ColumnDetails columns);
		
		protected abstract void EndExport(TextWriter writer, EventList events);
		
		protected abstract void ExportEvent(TextWriter writer, LogEvent evt, ColumnDetails columns);
		
		public abstract string Description { get; }
		
		public abstract string Filter { get; }
		
		#endregion
	}
}
