/*
 * Tests filters and sorters on events built from single log lines. Two fixed events, an INFO "Disk
 * Full" and an ERROR "disk error" a second later, cover level, date and text matching. They also
 * cover the null rules of And and Or, and how EventSorter orders its keys and breaks ties.
 */
using System;
using System.Linq;
using Xunit;

namespace LogViewer.Tests
{
	public class FilterSortTests
	{
		static LogEvent Event(string level, string message, long timestamp = 0)
		{
			var events = new EventList();
			new LogFileParser().AddParsedEvents(events, Logs.Event(level, message, timestamp), null, null);
			// Each event is parsed from its own line, so events[0] is the only one.
			return events[0];
		}

		static readonly LogEvent Info = Event("INFO", "Disk Full", 1000);
		static readonly LogEvent Error = Event("ERROR", "disk error", 2000);

		[Fact]
		public void LevelFilterTakesTheLevelAloneOrWithHigherOnes()
		{
			// Warn takes higher levels by default, so it rejects INFO and takes ERROR. With false,
			// only INFO itself matches.
			Assert.Equal(new[] { false, true }, new[] { Info, Error }.Select(new LevelFilter(Level.Warn).Matches));
			Assert.Equal(new[] { true, false }, new[] { Info, Error }.Select(new LevelFilter(Level.Info, false).Matches));
		}

		[Fact]
		public void DateFilterStartsInclusivelyAndEndsExclusivelyInEitherOrder()
		{
			// The later time is passed first, yet the earlier one becomes StartDate. Info, at the
			// start, is included and Error, at the end, is left out.
			DateFilter between = DateFilter.Between(Error.Timestamp, Info.Timestamp);
			Assert.Equal(Info.Timestamp, between.StartDate);
			Assert.True(between.Matches(Info));
			Assert.False(between.Matches(Error));
			Assert.True(DateFilter.Starting(Error.Timestamp).Matches(Error));
			Assert.False(DateFilter.Ending(Info.Timestamp).Matches(Info));
		}

		[Fact]
		public void ContentFiltersFollowTheirCaseSetting()
		{
			// Text filters ignore case unless told otherwise, so "DISK" finds "disk error" only
			// when the case flag is off.
			Assert.True(new ContainsFilter("DISK").Matches(Error));
			Assert.False(new ContainsFilter("DISK", true).Matches(Error));
			Assert.True(new StartsWithFilter("Disk", true).Matches(Info));
			Assert.False(new StartsWithFilter("full").Matches(Info));
			Assert.True(new NotContainsFilter("full").Matches(Error));
			Assert.False(new NotContainsFilter("FULL").Matches(Info));
		}

		[Fact]
		public void AndAndOrLetOneSideDecideWhenTheOtherIsMissing()
		{
			ISingleFilter warn = new LevelFilter(Level.Warn);
			// A null side leaves the decision to the other side, and two nulls match everything.
			// So And(null, Warn) rejects INFO, and so does Or(Warn, null).
			Assert.False(new AndFilter(null, warn).Matches(Info));
			Assert.True(new AndFilter(warn, null).Matches(Error));
			Assert.True(new AndFilter(null, null).Matches(Info));
			Assert.False(new AndFilter(warn, new ContainsFilter("full")).Matches(Error));
			Assert.False(new OrFilter(warn, null).Matches(Info));
			Assert.True(new OrFilter(null, null).Matches(Info));
			Assert.True(new OrFilter(warn, new ContainsFilter("full")).Matches(Info));
		}

		[Fact]
		public void EventFilterJoinsItsFiltersAndKeepsTheOrder()
		{
			var all = new EventList { Error, Info, Event("FATAL", "disk gone") };
			var filter = new EventFilter();
			Assert.Same(all, filter.FilterEvents(all));
			filter.AddFilter(new ContainsFilter("disk"));
			filter.AddFilter(null);
			filter.AddFilter(new LevelFilter(Level.Error));
			// The null filter is skipped, so the two real filters still join into one AndFilter.
			Assert.IsType<AndFilter>(filter.Filter);
			Assert.Equal(new[] { "disk error", "disk gone" }, filter.FilterEvents(all).Select(e => e.Message));
		}

		[Fact]
		public void SetMainSorterReversesPutsInFrontAndDropsTheOlderKey()
		{
			var sorter = new EventSorter();
			// Date and then Level makes Level the main key with Date behind it. Level again
			// reverses it to descending. Date again moves Date to the front, ascending, and leaves
			// only one Level key behind it.
			sorter.SetMainSorter(new DateSorter());
			sorter.SetMainSorter(new LevelSorter());
			Assert.Equal(new[] { typeof(LevelSorter), typeof(DateSorter) }, sorter.Select(s => s.GetType()));
			sorter.SetMainSorter(new LevelSorter());
			Assert.True(sorter.First().Descending);
			sorter.SetMainSorter(new DateSorter());
			Assert.Equal(new[] { typeof(DateSorter), typeof(LevelSorter) }, sorter.Select(s => s.GetType()));
			Assert.False(sorter.First().Descending);
		}

		[Fact]
		public void LaterKeysBreakTies()
		{
			var events = new EventList { Event("INFO", "b", 5), Event("ERROR", "a", 5), Event("INFO", "a", 1) };
			var sorter = new EventSorter();
			sorter.AddSorter(new LevelSorter(true));
			sorter.AddSorter(new MessageSorter(false, true));
			// Level descending puts ERROR first. The two INFO events tie on level, and the message
			// key puts "a" before "b"; timestamps play no part because there is no date key.
			events.Sort(sorter);
			Assert.Equal(new[] { "ERROR a", "INFO a", "INFO b" }, events.Select(e => e.Level.ToString().ToUpper() + " " + e.Message));
			// An empty sorter compares any two events as equal.
			Assert.Equal(0, new EventSorter().Compare(events[0], events[1]));
		}
	}
}
