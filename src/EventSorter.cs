/*
 * Comparers for log events: each single sorter compares one field in a direction that Reverse
 * toggles, and every one orders a null event before a non-null one. EventSorter chains single
 * sorters so that the first one returning a nonzero result decides and later ones only break ties.
 * SetMainSorter moves a sorter type to the front, or flips its direction if that type is already
 * first, which gives click-again-to-reverse behaviour.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LogViewer
{
	public abstract class SingleEventSorter : ISingleEventSorter, IComparer<LogEvent>
	{
		#region Inspectors

		public bool Descending { get; private set; }

		#endregion


		protected SingleEventSorter(bool desc)
		{
			Descending = desc;
		}

		public void Reverse()
		{
			Descending = ! Descending;
		}

		public abstract int Compare(LogEvent x, LogEvent y);

	}

	public class DateSorter : SingleEventSorter
	{
		#region Constructor(s)

		public DateSorter()
			: this(false)
		{
		}

		public DateSorter(bool desc)
			: base(desc)
		{
		}
		#endregion


		public override int Compare(LogEvent x, LogEvent y)
		{
			if (x == null)
			{
				if (y == null)
				{
					return 0;
				}
				return -1;
			}

			if (y == null)
			{
				return 1;
			}

			return Descending
				? System.DateTime.Compare(y.Timestamp, x.Timestamp)
				: System.DateTime.Compare(x.Timestamp, y.Timestamp);
		}
	}

	public class LevelSorter : SingleEventSorter
	{
		public LevelSorter()
			: this(false)
		{
		}

		public LevelSorter(bool desc)
			: base(desc)
		{
		}


		public override int Compare(LogEvent x, LogEvent y)
		{
			if (x == null)
			{
				if (y == null)
				{
					return 0;
				}
				return -1;
			}

			if (y == null)
			{
				return 1;
			}

			// Compares the enum's integer values, so levels order by their numeric values.
			return Descending
				? (int)y.Level - (int)x.Level
				: (int)x.Level - (int)y.Level;
		}
	}

	public class MessageSorter : SingleEventSorter
	{

		/// <summary>
		/// The default sorts ascending and ignores case.
		/// </summary>
		public MessageSorter()
			: this(false, true)
		{
		}

		private readonly bool ignoreCase = true;
		public MessageSorter(bool desc, bool ic)
			: base(desc)
		{
			ignoreCase = ic;
		}

		public override int Compare(LogEvent x, LogEvent y)
		{
			if (x == null)
			{
				if (y == null)
				{
					return 0;
				}
				return -1;
			}

			if (y == null)
			{
				return 1;
			}

			return Descending
				? string.Compare(y.Message, x.Message, ignoreCase)
				: string.Compare(x.Message, y.Message, ignoreCase);
		}
	}

	public class EventSorter : IComparer<LogEvent>, IEnumerable<ISingleEventSorter>
	{
		private readonly List<ISingleEventSorter> sorters;

		public EventSorter()
		{
			sorters = new List<ISingleEventSorter>();
		}

		public void AddSorter(ISingleEventSorter sorter)
		{
			sorters.Add(sorter);
		}

		/// <summary>
		/// Example: chain [Date, Level]; setting a new LevelSorter gives [Level, Date, Level], then
		/// the later Level is removed, leaving [Level, Date] with the new instance's direction.
		/// </summary>
		public void SetMainSorter(ISingleEventSorter sorter)
		{
			if (sorters.Count == 0)
			{
				sorters.Add(sorter);
				return;
			}

			if (sorter.GetType() == sorters[0].GetType())
			{
				// Just reverse
				sorters[0].Reverse();
				return;
			}
			// Add the main sorter, which will be reversed on a second hit.
			sorters.Insert(0, sorter);
			// Remove any other instances of this sorter.
			ISingleEventSorter found = null;
			for (int i = 1; i < sorters.Count; i++)
			{
				if (sorters[i].GetType() == sorter.GetType())
				{
					found = sorters[i];
					break;
				}
			}
			if (found != null)
			{
				sorters.Remove(found);
			}
		}


		#region IComparer<LogEvent> Members

		public int Compare(LogEvent x, LogEvent y)
		{
			if (sorters == null || sorters.Count == 0)
			{
				return 0;
			}

			// FirstOrDefault yields 0 when every sorter finds the two events equal.
			return sorters.Select(eventSorter => eventSorter.Compare(x, y)).FirstOrDefault(result => result != 0);
		}

		#endregion


		#region IEnumerable<ISingleEventSorter> Members

		public IEnumerator<ISingleEventSorter> GetEnumerator()
		{
			return sorters.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion
	}
}
