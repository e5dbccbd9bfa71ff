/*
 * Tests LogFileParser and the event types directly, without windows: bare event files with stray
 * nulls, whole documents, folders, zip archives, already-loaded XML, and the fallbacks for odd
 * attribute values. AddParsedEvents returns false on failure and adds a message to the parser's
 * Errors list, and ErrorLine and ErrorPosition locate a parse error.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using Xunit;

namespace LogViewer.Tests
{
	public class ParserTests
	{
		[Fact]
		public void BareEventsWithStrayNullCharactersAreRead()
		{
			using (var logs = new Logs())
			{
				// Nulls sit between the events and after the last one; level strings come back as
				// Level names in title case, so INFO reads Info.
				string path = logs.Write("pinsafe.log", Logs.Event("INFO", "one") + "\0" + Logs.Event("ERROR", "two") + "\0\0");
				EventList events = new LogFileParser().ParseFile(path);
				Assert.Equal(new[] { "one", "two" }, events.Select(e => e.Message));
				Assert.Equal(new[] { "Info", "Error" }, events.Select(e => e.Level.ToString()));
			}
		}

		[Fact]
		public void AWholeDocumentGivesEachOfItsEvents()
		{
			var events = new EventList();
			string text = Logs.Document(Logs.Event("WARN", "first", 1000) + Logs.Event("FATAL", "second", 2000));
			Assert.True(new LogFileParser().AddParsedEvents(events, text, "b.xml", null));
			Assert.Equal(new[] { "first", "second" }, events.Select(e => e.Message));
			Assert.Equal(new[] { "Warn", "Fatal" }, events.Select(e => e.Level.ToString()));
			// Timestamps count milliseconds from the Unix epoch, so 1000 gives one second past it,
			// and TimestampAsLong returns the raw 2000.
			Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 1), events[0].Timestamp);
			Assert.Equal(2000, events[1].TimestampAsLong);
		}

		[Fact]
		public void MalformedTextFailsWithFileLineAndPosition()
		{
			var parser = new LogFileParser();
			var events = new EventList();
			string text = Logs.Event("INFO", "kept") + "<log4j:event level=\"WARN\">\n<log4j:message>broken</log4j:mess>";
			Assert.False(parser.AddParsedEvents(events, text, "bad.log", null));
			string error = Assert.Single(parser.Errors);
			Assert.Contains("\"bad.log\"", error);
			Assert.Contains("line 3", error);
			Assert.Equal(3, parser.ErrorLine);
			Assert.True(parser.ErrorPosition > 0);
			// Events read before the failure stay in the list even though the call returns false.
			Assert.Equal("kept", Assert.Single(events).Message);
		}

		[Fact]
		public void TextWithoutEventsFails()
		{
			var parser = new LogFileParser();
			// A document with header and footer but no events gives 'No Events found', an empty
			// string gives 'No XML content found', and both messages collect on the same parser in
			// call order.
			Assert.False(parser.AddParsedEvents(new EventList(), Logs.Document(""), "empty.xml", null));
			Assert.False(parser.AddParsedEvents(new EventList(), "", "blank.log", null));
			Assert.Equal(new[] { "No Events found", "No XML content found" }, parser.Errors);
		}

		[Fact]
		public void AFolderGivesOnlyItsPinsafeFilesInRollingOrder()
		{
			using (var logs = new Logs())
			{
				// Only pinsafe files are read, sorted by numeric suffix, so 2 comes before 10,
				// whereas plain string order would put 10 first.
				logs.Write("pinsafe.log.10", Logs.Event("INFO", "ten"));
				logs.Write("pinsafe.log.2", Logs.Event("INFO", "two"));
				logs.Write("other.log", Logs.Event("INFO", "other"));
				EventList events = new LogFileParser().ParseAllFiles(logs.Folder);
				Assert.Equal(new[] { "two", "ten" }, events.Select(e => e.Message));
			}
		}

		[Fact]
		public void AZipGivesOnlyItsPinsafeEntries()
		{
			using (var logs = new Logs())
			{
				string zip = Path.Combine(logs.Folder, "logs.zip");
				using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
				{
					// readme.log lacks the pinsafe prefix and is skipped.
					foreach (string name in new[] { "pinsafe.log.1", "readme.log" })
						using (var writer = new StreamWriter(archive.CreateEntry(name).Open()))
							writer.Write(Logs.Event("INFO", name));
				}
				var events = new EventList();
				new LogFileParser().AddParsedEventsFromZip(events, new FileInfo(zip));
				Assert.Equal("pinsafe.log.1", Assert.Single(events).Message);
			}
		}

		[Fact]
		public void UnknownLevelsTimestampsAndEmptyElementsFallBack()
		{
			var events = new EventList();
			// A non-numeric timestamp and the unmapped level TRACE do not stop parsing, lowercase
			// warn still maps to Warn, and a null file name is accepted.
			Assert.True(new LogFileParser().AddParsedEvents(events,
				"<log4j:event timestamp=\"soon\" level=\"TRACE\"><log4j:message>m</log4j:message></log4j:event>" +
				"<log4j:event level=\"warn\"><log4j:message/><log4j:NDC>n</log4j:NDC></log4j:event>", null, null));
			Assert.Equal(new[] { "Unknown", "Warn" }, events.Select(e => e.Level.ToString()));
			// An empty message element gives an empty string rather than null.
			Assert.Equal(new[] { "", "n" }, new[] { events[1].Message, events[1].Ndc });
			// Neither event has a numeric timestamp, so each falls back to DateTime.MinValue.
			Assert.All(events, e => Assert.Equal(DateTime.MinValue, e.Timestamp));
		}

		[Fact]
		public void ElementsOfALoadedDocumentBecomeEvents()
		{
			var doc = new XmlDocument();
			doc.LoadXml(Logs.Document(
				"<log4j:event logger=\"db\" timestamp=\"1000\" level=\"ERROR\" thread=\"t\">" +
				"<log4j:message>failed</log4j:message><log4j:NDC>user=1</log4j:NDC><log4j:throwable>trace</log4j:throwable></log4j:event>" +
				"<log4j:event><log4j:message>bare</log4j:message></log4j:event>"));
			// EventList can also be built from loaded nodes plus the log4j namespace, mapping
			// attributes and child elements onto Source, Level, Thread, Message, Ndc, StackTrace
			// and the timestamp.
			var events = new EventList(doc.DocumentElement.ChildNodes, LogFileParser.LOG4J_NAMESPACE);
			LogEvent full = events[0];
			Assert.Equal(new object[] { "db", Level.Error, "t", "failed", "user=1", "trace", 1000L },
				new object[] { full.Source, full.Level, full.Thread, full.Message, full.Ndc, full.StackTrace, full.TimestampAsLong });
			// An element without logger, level or throwable gives null Source and StackTrace and
			// Level.Unknown.
			LogEvent bare = new LogEvent((XmlElement)doc.DocumentElement.ChildNodes[1]);
			Assert.Equal("bare", bare.Message);
			Assert.Null(bare.Source);
			Assert.Null(bare.StackTrace);
			Assert.Equal(Level.Unknown, bare.Level);
		}
	}
}
