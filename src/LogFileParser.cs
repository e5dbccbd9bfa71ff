using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace LogViewer
{
    /// <summary>
    /// Reads log4j XML events from text, files, folders and zip archives, collecting parse failures
    /// in Errors instead of throwing.
    /// </summary>
    internal class LogFileParser
    {
        public const string LOG4J_NAMESPACE = "http://jakarta.apache.org/log4j/";
        private const string XML_HEADER = "<?xml";
        /// <summary>
        /// Wraps exported fragments so the result is a well-formed document with the log4j prefix
        /// declared.
        /// </summary>
        public const string FILE_HEADER = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                                          "<log4j:eventSet xmlns:log4j=\"" + LOG4J_NAMESPACE + "\">";

        public const string FILE_FOOTER = "</log4j:eventSet>";

        private readonly List<string> errors = new List<string>();

        public EventList ParseFile(string filename)
        {
            return ParseFile(new FileInfo(filename));
        }

        public EventList ParseFile(FileInfo file)
        {
            var events = new EventList();
            AddParsedEvents(events, file);
            return events;
        }

        public EventList ParseAllFiles(string dirName)
        {
            return ParseAllFiles(new DirectoryInfo(dirName));
        }

        /// <summary>
        /// Compare filenames, sorted by date and rolling ver
        /// </summary>
        private static int ComparePINsafeFilenames(FileInfo file1, FileInfo file2)
        {
            // Nulls sort first so the comparison stays total when used by Array.Sort.
            if (file1 == null) return file2 == null ? 0 : -1;
            if (file2 == null) return 1;

            string filename1 = file1.Name;
            string filename2 = file2.Name;

            int dotPos1 = filename1.IndexOf('.');
            int dotPos2 = filename2.IndexOf('.');
            // if they don't both have a structured pinsafe.DATE filename
            // + continue from the left comparison, don't do splits
            if (dotPos1 < 0 || dotPos2 < 0 || dotPos1 != dotPos2)
                return string.Compare(filename1, filename2, StringComparison.OrdinalIgnoreCase);

            // see if the first parts before the '.' are the same first
            int res = string.Compare(filename1, 0, filename2, 0, dotPos1, true);
            if (res != 0)
                return res;

            // if they are the same, try the next level
            filename1 = filename1.Substring(dotPos1+1);
            // dotPos1 is used for both names because the earlier check made the two dot positions
            // equal.
            filename2  = filename2.Substring(dotPos1+1);
            dotPos1 = filename1.IndexOf('.');
            dotPos2 = filename2.IndexOf('.');
            if (dotPos1 < 0 || dotPos2 < 0 || dotPos1 != dotPos2)
                return string.Compare(filename1, filename2, StringComparison.OrdinalIgnoreCase);

            // see if the first parts before the '.' are the same first
            res = string.Compare(filename1, 0, filename2, 0, dotPos1, true);
            if (res != 0)
                return res;

            // put the rolling suffix as int order if possible
            filename1 = filename1.Substring(dotPos1 + 1);
            filename2 = filename2.Substring(dotPos1 + 1);
            // dotPos1 and dotPos2 are reused here to hold the parsed numbers. Numeric order puts
            // "x.y.2" before "x.y.10", which string order would reverse.
            if (! int.TryParse(filename1, out dotPos1) || !int.TryParse(filename2, out dotPos2))
                return string.Compare(filename1, filename2, StringComparison.OrdinalIgnoreCase);

            // Subtraction is fine for file suffixes but would overflow for numbers far apart near
            // the int limits.
            return dotPos1 - dotPos2;
        }

        public EventList ParseAllFiles(DirectoryInfo directory)
        {
            var events = new EventList();
            if (directory != null && directory.Exists)
            {
                // Only files whose name starts with "pinsafe" are read; any other file in the
                // folder is skipped.
                FileInfo[] fileinfos = directory.GetFiles("pinsafe*");
                // try to sort correctly
                if (fileinfos.Length > 1)
                    Array.Sort(fileinfos, ComparePINsafeFilenames);
                foreach (FileInfo fileinfo in fileinfos)
                {
                    AddParsedEvents(events, fileinfo);
                }
            }
            return events;
        }

        /// <summary>
        /// This method attempts to remove any extra/invalid '\0' characters which sometimes get inserted to log files.
        /// The way that these dodgy \0 characters are added means that we see them at the start of a section of text
        /// when we actually what shown at the end.
        /// ie, we see the \0 then the next lines of text, when we should see the text, then the \0
        /// The First \0 added is valid to mark the start of the file, which is why we don't check before hand
        /// </summary>
        public static string Clean(string text)
        {
            // Everything before the first \0 is kept as is; the first \0 itself is dropped along
            // with all later ones.
            int startIdx = text.IndexOf('\0');
            if (startIdx < 0)
                return text;

            // Capacity is the full text length since the result is never longer than the input.
            var sb = new StringBuilder(text, 0, startIdx, text.Length);
            while (startIdx >= 0)
            {
                int nextIdx = startIdx + 1;
                if (nextIdx >= text.Length) // done
                    break;
                startIdx = text.IndexOf('\0', nextIdx);
                // Adjacent \0 characters give startIdx == nextIdx and append nothing. Example:
                // "a\0b\0\0c" becomes "abc".
                if (startIdx > nextIdx) // have text between them
                    sb.Append(text, nextIdx, startIdx - nextIdx);
                else if (startIdx < 0) // last piece
                    sb.Append(text, nextIdx, text.Length - nextIdx);
            }
            return sb.ToString();
        }

        public void AddParsedEvents(EventList events, FileInfo file)
        {
            string xmlText;
            if (file == null || !file.Exists)
                return;
            using (StreamReader r = file.OpenText())
            {
                xmlText = r.ReadToEnd();
            }
            // sometimes PINsafe inserts nonsenses \0 characters
            AddParsedEvents(events, Clean(xmlText), file.FullName, null);
        }

        public void AddParsedEventsFromZip(EventList events, FileInfo file)
        {
            if (file == null || !file.Exists)
                return;
            using (ZipArchive zip = ZipFile.OpenRead(file.FullName))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    AddParsedEventsFromZipEntry(events, file, entry);
                }
            }
        }

        public void AddParsedEventsFromZipEntry(EventList events, FileInfo file, ZipArchiveEntry zipEntry)
        {
            // Entries whose name does not start with "pinsafe", case-insensitively, are skipped.
            if (! zipEntry.Name.ToLower().StartsWith("pinsafe"))
                return;
            string xmlText;
            // The "#" joins archive path and entry name so error messages show which entry failed.
            string path = file.FullName + "#" + zipEntry.Name;
            using (Stream stream = zipEntry.Open())
            {
                using (var r = new StreamReader(stream))
                {
                    xmlText = r.ReadToEnd();
                }
            }
            // sometimes PINsafe inserts nonsenses \0 characters
            AddParsedEvents(events, Clean(xmlText), path, null);
        }

        /// <summary>
        /// Resets ErrorLine and ErrorPosition to 0 on each call, so they only describe the last
        /// failure. With a handler, each event is passed to it instead of being added to the list.
        /// </summary>
        public bool AddParsedEvents(EventList events, string xmlText, string source, LogEventHandler handler)
        {
            ErrorLine = 0;
            ErrorPosition = 0;
            if (xmlText == null)
                return false;
            try
            {
                var settings = new XmlReaderSettings {IgnoreComments = true, IgnoreWhitespace = true};
                var namespaceManager = new XmlNamespaceManager(new NameTable());
                // Text starting with an XML declaration is parsed as a full document; otherwise it
                // is treated as a fragment of bare events, which needs the log4j prefix declared
                // up front to resolve.
                if (string.Compare(xmlText, 0, XML_HEADER, 0, XML_HEADER.Length, true) == 0)
                {
                    settings.ConformanceLevel = ConformanceLevel.Document;
                }
                else
                {
                    namespaceManager.AddNamespace("log4j", LOG4J_NAMESPACE);
                    settings.ConformanceLevel = ConformanceLevel.Fragment;
                }

                var context = new XmlParserContext(null, namespaceManager, null, XmlSpace.None);

                using (TextReader tr = new StringReader(xmlText))
                using (XmlReader reader = XmlReader.Create(tr, settings, context))
                {
                    if (!reader.Read())
                    {
                        errors.Add("No XML content found");
                        return false;
                    }

                    // find the log4j:eventSet element
                    while (reader.NodeType != XmlNodeType.Element)
                    {
                        if (!reader.Read())
                        {
                            errors.Add("No XML content found");
                            return false;
                        }
                    }

                    // check this is a pinsafe file with events
                    if (reader.LocalName.Equals("eventSet") && ! reader.ReadToDescendant("event", LOG4J_NAMESPACE))
                    {
                        errors.Add("No Events found");
                        return false;
                    }

                    // construct log entries from the current element and all following
                    do
                    {
                        // ReadSubtree limits LogEvent to this one event; disposing it leaves the
                        // outer reader at the event's end so the search for the next one continues
                        // from there.
                        using (var eventReader = reader.ReadSubtree())
                        {
                            var evt = new LogEvent(eventReader);
                            if (handler != null)
                                handler(events, evt);
                            else
                                events.Add(evt);
                        }
                    } while (reader.ReadToFollowing("event", LOG4J_NAMESPACE));
                }
                return true;
            }
            catch (XmlException e)
            {
                Console.WriteLine(e.ToString());
                string msg;
                if (string.IsNullOrEmpty(source))
                    msg = string.Format("Failed to parse the text: {0} at line {1} position {2}", e.Message,
                                                  e.LineNumber, e.LinePosition);
                else
                    msg = string.Format("Failed to parse the file \"{0}\": {1} at line {2} position {3}", source, e.Message,
                                                  e.LineNumber, e.LinePosition);
                // Events read before the error stay in the list; only the rest of the text is
                // lost.
                errors.Add(msg);
                ErrorLine = e.LineNumber;
                ErrorPosition = e.LinePosition;
                return false;
            }
        }

        public List<string> Errors
        {
            get { return errors; }
        }

        public int ErrorLine { get; private set; }

        public int ErrorPosition { get; private set; }
    }
}
