namespace LogViewer
{
	/// <summary>
	/// Classes implementing this interface will export events
	/// to a file, or to the clipboard.
	/// </summary>
	public interface IEventExporter
	{
		/// <summary>
		/// Writes the events to the named file, one line per event, with only the chosen columns.
		/// </summary>
		void Export(string filename, EventList events, ColumnDetails columns);

		/// <summary>
		/// Returns the export in memory instead of writing a file.
		/// </summary>
		object ExportToObject(EventList events, ColumnDetails columns);

		void ExportToClipboard(EventList events, ColumnDetails columns);
		
		/// <summary>
		/// Description and Filter describe the format, e.g. "*.csv".
		/// </summary>
		string Description { get; }
		string Filter { get; }
	}
}
