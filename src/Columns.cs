using System;

namespace LogViewer
{
	/// <summary>
	/// Columns which can be displayed and exported
	/// </summary>
	[Flags]
	public enum Columns : int
	{
		/// <summary>
		/// Timestamp is zero, so it has no bit of its own and a flag test cannot tell it apart from
		/// no column at all.
		/// </summary>
		Timestamp = 0,
		Level = 1,
		Message = 2,
		Source = 4,
		StackTrace = 8,
		Thread = 16,
		Ndc = 32,
		TimestampAsLong = 64
	}
}
