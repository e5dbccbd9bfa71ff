/*
 * Writes each log event as one tab-separated line, keeping only the selected columns in a fixed
 * order: timestamp, level, message, source, stack trace, thread, ndc. The start and end overrides
 * write nothing, so these add no header or footer. Message and stack trace are quoted with inner
 * quotes doubled. Source, thread and ndc are written raw.
 */
using System;
using System.IO;
using System.Text;

namespace LogViewer
{
	/// <summary>
	/// IEventExporter which uses text files as the format. The columns are tab-separated.
	/// </summary>
	public class TabbedTextExporter : TextEventExporter
	{
		protected override void StartExport(TextWriter writer, EventList events, ColumnDetails columns)
		{
		}
		
		protected override void EndExport(TextWriter writer, EventList events)
		{
		}
		
		/// <summary>
		/// Doubles every double quote so a quoted field stays intact; for example, a"b"c becomes
		/// a""b""c, and null becomes empty.
		/// </summary>
		static String EscapeString(string value)
		{
			if (value == null)
			{
				return "";
			}
			
			int lastFound = value.IndexOf('"');
			if (lastFound < 0)
			{
				return value;
			}
			
			StringBuilder result = new StringBuilder(value.Substring(0, lastFound));
			int startOfChunk;
			do
			{
				result.Append("\"\"");
				startOfChunk = lastFound + 1;
				lastFound = value.IndexOf('"', startOfChunk);
				// Equal positions mean two adjacent quotes, so there is no text between them to
				// copy.
				if (lastFound > startOfChunk)
				{
					result.Append(value.Substring(startOfChunk, lastFound-startOfChunk));
				}
			} while (lastFound > 0);
			
			// Copies any text after the last quote; a trailing quote leaves nothing.
			if (startOfChunk < value.Length)
			{
				result.Append(value.Substring(startOfChunk));
			}
			
			return result.ToString();
		}
		
		protected override void ExportEvent(TextWriter writer, LogEvent evt, ColumnDetails columns)
		{
			// Counts written columns so a tab goes before every column but the first.
			int exportCount = 0;
			
			// Either timestamp flag produces the same formatted text; TimestampAsLong is not
			// written as a number.
			if (columns.IncludesColumn(Columns.Timestamp) || columns.IncludesColumn(Columns.TimestampAsLong))
			{
				writer.Write(evt.Timestamp.ToString("dd/MM/yyyy HH:mm:ss.fff"));
				exportCount++;
			}
			
			if (columns.IncludesColumn(Columns.Level))
			{
				if (exportCount > 0)
				{
					writer.Write("\t");
				}
				writer.Write(evt.Level.ToString().ToUpper());
				exportCount++;
			}
			
			if (columns.IncludesColumn(Columns.Message))
			{
				if (exportCount > 0)
				{
					writer.Write("\t");
				}
				
				// We'll surround the message in quotes in case it contains tabs
				writer.Write("\"");
				writer.Write(EscapeString(evt.Message));
				writer.Write("\"");
				exportCount++;
			}
			
			if (columns.IncludesColumn(Columns.Source))
			{
				if (exportCount > 0)
				{
					writer.Write("\t");
				}
				writer.Write(evt.Source);
				exportCount++;
			}
			
			if (columns.IncludesColumn(Columns.StackTrace))
			{
				if (exportCount > 0)
				{
					writer.Write("\t");
				}
				
				// We'll surround the stack trace in quotes in case it contains tabs
				writer.Write("\"");
				writer.Write(EscapeString(evt.StackTrace));
				writer.Write("\"");
				exportCount++;
			}
			
			if (columns.IncludesColumn(Columns.Thread))
			{
				if (exportCount > 0)
				{
					writer.Write("\t");
				}
				writer.Write(evt.Thread);
				exportCount++;
			}
			
			if (columns.IncludesColumn(Columns.Ndc))
			{
				if (exportCount > 0)
				{
					writer.Write("\t");
				}
				// This is the last column, so the count is not increased.
				writer.Write(evt.Ndc);
			}
			
			writer.WriteLine();
		}
		
		public override string Description
		{
			get { return "Tab-separated text"; }
		}
		
		public override string Filter
		{
			get { return "*.txt";  }
		}
	}
}
