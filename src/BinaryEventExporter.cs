/*
 * Abstract base for exporters that write log events to a byte stream, with subclasses supplying
 * the header, per-event and footer writers. Export and ExportToObject both go through
 * ExportToStream. The object path asks the subclass for a stream, fills it, and has the subclass
 * turn that same stream into a result before the stream is disposed.
 */
namespace LogViewer
{
	using System.IO;
	
	public abstract class BinaryEventExporter : IEventExporter
	{
		#region Public interface methods

		public void Export(string filename, EventList events, ColumnDetails columns)
		{
			// FileMode.Create replaces any existing file of this name.
			using (Stream stream = new FileStream(filename, FileMode.Create)) {
				ExportToStream(stream, events, columns);
			}
		}
		
		public abstract void ExportToClipboard(EventList events, ColumnDetails columns);

		#endregion
		
		#region Abstract interface methods
		
		public abstract string Description { get; }
		
		public abstract string Filter  { get; }

		protected abstract Stream GetObjectStream();

		protected abstract object GetObjectFromStream(Stream s);

		#endregion

		#region Protected template and abstract methods
		
		protected abstract void StartExport(Stream stream, EventList events);
		
		protected abstract void EndExport(Stream stream, EventList events);
		
		protected abstract void ExportEvent(Stream stream, LogEvent evt, ColumnDetails columns);

		protected void ExportToStream(Stream stream, EventList events, ColumnDetails columns)
		{
			// EndExport runs in finally, so the footer is written even if an event throws; the
			// exception still propagates.
			try {
				StartExport(stream, events);
				foreach (LogEvent evt in events) {
					ExportEvent(stream, evt, columns);
				}
			} finally {
				EndExport(stream, events);
			}
		}

		public object ExportToObject(EventList events, ColumnDetails columns)
		{
			using (Stream stream = GetObjectStream()) {
				ExportToStream(stream, events, columns);
				return GetObjectFromStream(stream);
			}
		}
		
		#endregion
	}
}
