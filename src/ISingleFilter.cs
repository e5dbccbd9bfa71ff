namespace LogViewer
{
	/// <summary>
	/// Interface which determines which log events are relevant.
	/// </summary>
	public interface ISingleFilter
	{
		/// <summary>
		/// Returns true when the event should be kept.
		/// </summary>
		bool Matches(LogEvent evt);
	}
}
