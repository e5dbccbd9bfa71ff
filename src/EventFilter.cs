/*
 * Predicates that decide whether a LogEvent passes, plus EventFilter, which narrows an EventList
 * with them. Leaf filters test level, timestamp or message text; AndFilter and OrFilter combine
 * two filters, and EventFilter.AddFilter chains each added filter onto the previous one with
 * AndFilter. FilterEvents then runs the combined predicate once per event and keeps the matches in
 * their original order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LogViewer
{
    // Default filters

    public class TrueFilter : ISingleFilter
    {
        public bool Matches(LogEvent evt)
        {
            return true;
        }
    }

    public class FalseFilter : ISingleFilter
    {
        public bool Matches(LogEvent evt)
        {
            return false;
        }
   }

    // Filter operators

    public class AndFilter : ISingleFilter
    {
        private readonly ISingleFilter filter1 = null;
        private readonly ISingleFilter filter2 = null;

        public AndFilter(ISingleFilter f1, ISingleFilter f2)
        {
            this.filter1 = f1;
            this.filter2 = f2;
        }

        public ISingleFilter Filter1
        {
            get { return filter1; }
        }

        public ISingleFilter Filter2
        {
            get { return filter2; }
        }

        /// <summary>
        /// A null event never matches. A null operand is ignored rather than treated as false, so
        /// one null operand reduces to the other filter and two nulls match every non-null event.
        /// </summary>
        public bool Matches(LogEvent evt)
        {
            if (evt == null)
                return false;
            if (filter1 == null)
                return (filter2 == null) ? true : filter2.Matches(evt);
            if (filter2 == null)
                return filter1.Matches(evt);
            // Short-circuits: filter2 runs only when filter1 matches.
            return filter1.Matches(evt) && filter2.Matches(evt);
        }
    }

	public class OrFilter : ISingleFilter
	{
        private readonly ISingleFilter filter1 = null;
        private readonly ISingleFilter filter2 = null;

		public OrFilter(ISingleFilter f1, ISingleFilter f2)
		{
            this.filter1 = f1;
            this.filter2 = f2;
		}

        public ISingleFilter Filter1
        {
            get { return filter1; }
        }

        public ISingleFilter Filter2
        {
            get { return filter2; }
        }

        /// <summary>
        /// Same null rules as AndFilter: a null operand is ignored, not counted as true, so
        /// OrFilter(null, f) behaves exactly like f.
        /// </summary>
        public bool Matches(LogEvent evt)
        {
            if (evt == null)
                return false;
            if (filter1 == null)
                return (filter2 == null) ? true : filter2.Matches(evt);
            if (filter2 == null)
                return filter1.Matches(evt);
            return filter1.Matches(evt) || filter2.Matches(evt);
        }
    }

    // Filters based on event level

    public class LevelFilter : ISingleFilter
    {
        private readonly Level level;
        private readonly bool showHigher = true;

        public LevelFilter(Level lvl) : this(lvl, true)
        {
        }

        public LevelFilter(Level lvl, bool showHigher)
        {
            this.level = lvl;
            this.showHigher = showHigher;
        }

        public Level Level
        {
            get { return level; }
        }

        public bool ShowHigherLevels
        {
            get { return showHigher; }
        }

        public bool Matches(LogEvent evt)
        {
            if (evt == null)
                return false;
            // With showHigher, any level whose number is equal or higher passes; otherwise only an
            // exact match passes.
            return (showHigher) ? (evt.Level >= level) : evt.Level == level;
        }
    }

    // Filters based on event timestamp

    public class DateFilter : ISingleFilter
    {
        private readonly DateTime startDate;
        private readonly DateTime endDate;

        /// <summary>
        /// Open-ended upper bound; since the end is exclusive, an event stamped exactly
        /// DateTime.MaxValue is excluded.
        /// </summary>
        public static DateFilter Starting(DateTime d)
        {
            return new DateFilter(d, DateTime.MaxValue);
        }

        /// <summary>
        /// Events before d pass; an event at exactly d does not.
        /// </summary>
        public static DateFilter Ending(DateTime d)
        {
            return new DateFilter(DateTime.MinValue, d);
        }

        public static DateFilter Between(DateTime d1, DateTime d2)
        {
            // Orders the bounds so the start is the earlier date; with d1 equal to d2 the range is
            // empty and nothing matches.
            return (d1 < d2) ? new DateFilter(d1, d2) : new DateFilter(d2, d1);
        }

        private DateFilter(DateTime d1, DateTime d2)
        {
            this.startDate = d1;
            this.endDate = d2;
        }

        public DateTime StartDate
        {
            get { return startDate; }
        }

        public DateTime EndDate
        {
            get { return endDate; }
        }

        public bool Matches(LogEvent evt)
        {
            // Half-open range: start inclusive, end exclusive, so adjacent Between filters never
            // both match the same event.
            return evt != null && evt.Timestamp >= startDate && evt.Timestamp < endDate;
        }
    }

    // Filters based on event message string

    public abstract class ContentFilter : ISingleFilter
    {
        protected readonly string text = null;
        protected readonly bool caseSensitive = false;

        protected ContentFilter(String txt) : this(txt, false)
        {
        }

        /// <summary>
        /// For case-insensitive filters the search text is lowered once here, so subclasses only
        /// need to lower the message on each call; a null text is stored as is and makes every
        /// subclass reject all events.
        /// </summary>
        protected ContentFilter(String txt, bool sensitive)
        {
            this.caseSensitive = sensitive;
            if (!sensitive && txt != null)
                this.text = txt.ToLower();
            else
                this.text = txt;
        }
        
        public string Text
        {
            get { return text; }
        }

        public bool CaseSensitive
        {
            get { return caseSensitive; }
        }

        public abstract bool Matches(LogEvent evt);
    }

    public class ContainsFilter : ContentFilter
    {
        public ContainsFilter(String txt) : this(txt, false)
        {
        }

        public ContainsFilter(String txt, bool sensitive) : base(txt, sensitive)
        {
        }

        public override bool Matches(LogEvent evt)
        {
            if (evt == null || evt.Message == null || text == null)
                return false;
            // ToLower uses the current culture on both sides, so text and message are folded the
            // same way.
            return caseSensitive ? evt.Message.Contains(text) : evt.Message.ToLower().Contains(text);
        }
    }

    public class StartsWithFilter : ContentFilter
    {
        public StartsWithFilter(String txt) : this(txt, false)
        {
        }

        public StartsWithFilter(String txt, bool sensitive) : base(txt, sensitive)
        {
        }

        public override bool Matches(LogEvent evt)
        {
            if (evt == null || evt.Message == null || text == null)
                return false;
            return caseSensitive ? evt.Message.StartsWith(text) : evt.Message.ToLower().StartsWith(text);
        }
    }

    public class NotContainsFilter : ContentFilter
    {
        public NotContainsFilter(String txt) : this(txt, false)
        {
        }

        public NotContainsFilter(String txt, bool sensitive) : base(txt, sensitive)
        {
        }

        /// <summary>
        /// Null event, message or text returns false, so events without a message are dropped by
        /// this filter as well as by ContainsFilter, not kept.
        /// </summary>
        public override bool Matches(LogEvent evt)
        {
            if (evt == null || evt.Message == null || text == null)
                return false;
            return caseSensitive ? !evt.Message.Contains(text) : !evt.Message.ToLower().Contains(text);
        }
    }

    // The main filter, applied to a whole list of events

    public class EventFilter
    {
        /// <summary>
        /// Null means no filtering; after the first AddFilter it holds either that filter or a
        /// left-nested chain of AndFilters.
        /// </summary>
        private ISingleFilter filter = null;

        public EventFilter()
        {
            filter = null;
        }

        public EventFilter(ISingleFilter filter)
        {
            this.filter = filter;
        }

        public ISingleFilter Filter
        {
            get { return filter; }
        }

        /// <summary>
        /// Null arguments are ignored. Adding A, B, C yields AndFilter(AndFilter(A, B), C),
        /// evaluated left to right.
        /// </summary>
        public void AddFilter(ISingleFilter flt)
        {
			if (flt != null)
				filter = (filter != null) ? new AndFilter(filter, flt) : flt;
        }

        public EventList FilterEvents(EventList eventsIn)
        {
			// Without a filter the input list itself is returned, not a copy, so changes to the
			// result affect the caller's list.
			if (filter == null)
				return eventsIn;
			EventList result = new EventList();
			// Preserves input order; the result is a new list even when every event matches.
			result.AddRange(from evt in eventsIn where filter.Matches(evt) select evt);
			return result;
		}
	}
}
