/*
 * Compares log events for sorting; Reverse flips the Descending direction.
 */
using System.Collections.Generic;

namespace LogViewer
{
	public interface ISingleEventSorter : IComparer<LogEvent>
	{
		bool Descending { get; }

		void Reverse();
	}
}
