using System;

namespace LogViewer
{
	/// <summary>
	/// Columns which can be displayed and exported. Each value is its own bit, so a set of visible
	/// columns is one value combined with bitwise or.
	/// </summary>
	[Flags]
	public enum Columns : int
	{
		Timestamp = 1,
		Level = 2,
		Message = 4,
		Source = 8,
		StackTrace = 16,
		Thread = 32,
		Ndc = 64,
		TimestampAsLong = 128
	}
}
