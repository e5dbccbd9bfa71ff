using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace LogViewer
{
	/// <summary>
	/// Exports to a comma separated text file
	/// https://tools.ietf.org/html/rfc4180
	///
	/// </summary>
	public class CSVTextExporter : TextEventExporter, IEventExporter
	{
		protected override void StartExport(TextWriter writer, EventList events, ColumnDetails columns)
		{
		}
		
		protected override void EndExport(TextWriter writer, EventList events)
		{
		}
		
		/// <summary>
		/// Doubles every quote, as CSV requires for quoted fields, e.g. say "hi" becomes say
		/// ""hi"". Null becomes an empty string.
		/// </summary>
		static String EscapeString(string value)
		{
			if (value == null)
			{
				return "";
			}

			// Check if the string contains quote characters.
			// If it doesn't, we can just return the string.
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
				if (lastFound > startOfChunk)
				{
					result.Append(value.Substring(startOfChunk, lastFound-startOfChunk));
				}
			} while (lastFound > 0);
			
			if (startOfChunk < value.Length)
			{
				result.Append(value.Substring(startOfChunk));
			}
			
			return result.ToString();
		}
		
		/// <summary>
		/// Every field is quoted, so commas and line breaks inside a value stay in that field.
		/// </summary>
		protected override void ExportEvent(TextWriter writer, LogEvent evt, ColumnDetails columns)
		{
			int exportCount = 0;
			
			if (columns.IncludesColumn(Columns.Timestamp) || columns.IncludesColumn(Columns.TimestampAsLong))
			{
				writer.Write("\"");
				// This format ignores culture, so the day comes before the month in every locale.
				writer.Write(evt.Timestamp.ToString("dd/MM/yyyy HH:mm:ss.fff"));
				writer.Write("\"");
				exportCount++;
			}
			
			if (columns.IncludesColumn(Columns.Level))
			{
				if (exportCount > 0)
				{
					writer.Write(",");
				}
				writer.Write("\"");
				writer.Write(evt.Level.ToString().ToUpper());
				writer.Write("\"");
				exportCount++;
			}
			
			if (columns.IncludesColumn(Columns.Message))
			{
				if (exportCount > 0)
				{
					writer.Write(",");
				}
				
				// We'll surround the message in quotes in case it contains commas
				writer.Write("\"");
				writer.Write(EscapeString(evt.Message));
				writer.Write("\"");
				exportCount++;
			}
			
			if (columns.IncludesColumn(Columns.Source))
			{
				if (exportCount > 0)
				{
					writer.Write(",");
				}
				writer.Write("\"");
				writer.Write(EscapeString(evt.Source));
				writer.Write("\"");
				exportCount++;
			}
			
			if (columns.IncludesColumn(Columns.StackTrace))
			{
				if (exportCount > 0)
				{
					writer.Write(",");
				}
				
				writer.Write("\"");
				writer.Write(EscapeString(evt.StackTrace));
				writer.Write("\"");
				exportCount++;
			}
			
			if (columns.IncludesColumn(Columns.Thread))
			{
				if (exportCount > 0)
				{
					writer.Write(",");
				}
				
				writer.Write("\"");
				writer.Write(EscapeString(evt.Thread));
				writer.Write("\"");
				exportCount++;
			}
			
			if (columns.IncludesColumn(Columns.Ndc))
			{
				if (exportCount > 0)
				{
					writer.Write(",");
				}
				
				writer.Write("\"");
				writer.Write(EscapeString(evt.Ndc));
				writer.Write("\"");
			}
			
			writer.WriteLine();
		}
		
		public override string Description
		{
			get { return "Comma-separated text"; }
		}
		
		public override string Filter
		{
			get { return "*.csv";  }
		}

		/// <summary>
		/// Exports the events as single-byte text, suitable for placing on the Clipboard.
		/// </summary>
		/// <param name="events"></param>
		/// <param name="columns"></param>
		/// <returns></returns>
		public object ExportToObject( EventList events, ColumnDetails columns)
		{
			// The base export is converted to a string here.
			string text = base.ExportToObject(events, columns).ToString();
			// One byte per char. Each byte is the low eight bits of the UTF-16 code unit, so chars
			// above 255 lose their high bits.
			byte[] result = new byte[text.Length];
			int index = 0;
			foreach (char ch in text)
			{
				result[index++] = (byte)ch;
			}
			return result;
		}

		/// <summary>
		/// We convert the export to a Memory Stream and then set the Clipboard
		/// for the Microsoft CommaSeparatedValue data format.
		/// </summary>
		/// <param name="events"></param>
		/// <param name="columns"></param>
		public void ExportToClipboard(EventList events, ColumnDetails columns)
		{
			byte[] exportBytes = this.ExportToObject(events, columns) as byte[];
		    // Nothing is placed on the clipboard when the export is empty.
		    if (exportBytes == null || exportBytes.Length <= 0) return;

		    MemoryStream stream = new MemoryStream(exportBytes);

			// Windows Forms Clipboard
			Clipboard.SetData(DataFormats.CommaSeparatedValue, stream);
		}
	}
}
