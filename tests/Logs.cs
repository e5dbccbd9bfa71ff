/*
 * Builds log4j event text for tests, wraps it in the parser's own header and footer when a whole
 * document is needed, and writes it into a temporary folder unique to each Logs instance;
 * disposing the instance deletes that folder and everything written there.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LogViewer.Tests
{
	/// <summary>
	/// Builds log4j events and writes them to files in a folder of their own.
	/// </summary>
	public sealed class Logs : IDisposable
	{
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "logviewer-tests-" + Guid.NewGuid().ToString("N"));

		public Logs()
		{
			Directory.CreateDirectory(Folder);
		}

		public static string Event(string level, string message, long timestamp = 1700000000000)
		{
			// The message sits in a CDATA section, so it is inserted without escaping; the
			// trailing newline keeps one event per line, which the line numbers in parse errors
			// depend on.
			return "<log4j:event logger=\"app\" timestamp=\"" + timestamp + "\" level=\"" + level + "\" thread=\"main\">" +
			       "<log4j:message><![CDATA[" + message + "]]></log4j:message></log4j:event>\n";
		}

		public static string Document(string events)
		{
			return LogFileParser.FILE_HEADER + events + LogFileParser.FILE_FOOTER;
		}

		public string Write(string name, string text)
		{
			string path = Path.Combine(Folder, name);
			File.WriteAllText(path, text);
			return path;
		}

		public void Dispose()
		{
			Directory.Delete(Folder, true);
		}
	}
}
