/*
 * An MDI child form that loads log text into one tab per opened file, parses those tabs into a
 * single event list, and shows the events in a grid on the Events tab. OpenFile, OpenZipEntry and
 * PasteEvents only put text into tabs; ParseEvents turns that text into events and, if any tab
 * parses, installs the list through SetEventList. allEvents holds the full parsed list, while
 * eventList holds what the grid shows after Filter, and Sort reorders eventList. Every change to
 * columns, filter, sort or timestamp format ends in UpdateDisplay, which rebinds the grid and
 * reapplies column settings and row numbers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace LogViewer
{

	public class EventListForm : Form
	{
		private const string LONG_TIMESTAMP_FMT = "dd/MM/yyyy HH:mm:ss.fff";

		private const string SHORT_TIMESTAMP_FMT = "dd/MM/yyyy HH:mm:ss";



		private EventSorter sorter = null;
		/// <summary>
		/// Full parsed list; eventList is the same object as this whenever no filter is set.
		/// </summary>
		private EventList allEvents = null;
		private EventList eventList = null;
		private EventFilter filter = null;

		private IContainer components = null;
		private DataGridView lstEvents;
		private DataGridViewTextBoxColumn Timestamp;
		private DataGridViewTextBoxColumn Level;
		private DataGridViewTextBoxColumn Message;
		private TabControl formTabs;
		private TabPage eventsTab;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel lblStatus;
		private ToolStripStatusLabel lblLocation;
		private Panel pnlEvents;

		/// <summary>
		/// Which columns are visible and their stored widths; a width of 0 means UpdateDisplay
		/// auto-sizes that column.
		/// </summary>
		private ColumnDetails columns = new ColumnDetails();
		private string timestampFormat = SHORT_TIMESTAMP_FMT;

		public ColumnDetails ColumnList
		{
			get { return columns; }
			set
			{
				columns = value;
				UpdateDisplay();
			}
		}

		/// <summary>
		/// The setter goes through Filter, so assigning null restores the full list.
		/// </summary>
		public EventFilter EventFilter
		{
			get { return filter; }
			set
			{
				Filter(value);
			}
		}

		public EventSorter Sorter
		{
			get { return sorter; }
			set
			{
				Sort(value);
			}
		}

		/// <summary>
		/// True selects the format with milliseconds, false the one that stops at seconds.
		/// </summary>
		public void ShowSeconds(bool value)
		{
			timestampFormat = value ? LONG_TIMESTAMP_FMT : SHORT_TIMESTAMP_FMT;
			UpdateDisplay();
		}

		public int SelectedEventCount
		{
			get { return lstEvents.SelectedRows.Count; }
		}


		public EventListForm(MainForm parent)
		{
			MdiParent = parent;
			InitializeComponent();

			lstEvents.MouseWheel += lstEvents_MouseWheel;

			// These three defaults match the three grid columns built in InitializeComponent.
			columns.AddColumn(Columns.Timestamp);
			columns.AddColumn(Columns.Level);
			columns.AddColumn(Columns.Message);

		}

		/// <summary>
		/// Rebinds the grid to eventList and reapplies visibility, format, wrapping and width to
		/// each column from the columns settings.
		/// </summary>
		public void UpdateDisplay()
		{
			lstEvents.DataSource = eventList;
			foreach (var column in lstEvents.Columns.Cast<DataGridViewColumn>())
			{
				// Each grid column's DataPropertyName must be a Columns enum name, or Enum.Parse
				// throws.
				Columns col = (Columns)Enum.Parse(typeof(Columns), column.DataPropertyName);
				column.Visible = columns.IncludesColumn(col);
				if (column.Visible)
				{
					if (col == Columns.Timestamp)
					{
						column.DefaultCellStyle.Format = timestampFormat;
					}
					if (col == Columns.Message || col == Columns.StackTrace)
					{
						column.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
					}
					// A stored width of 0 lets the grid size the column to its displayed cells;
					// any other value, e.g. 120, fixes the width at 120.
					int width = columns.GetColumnWidth(col);
					if (width == 0)
					{
						column.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
					}
					else
					{
						column.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
						column.Width = width;
					}
					column.SortMode = DataGridViewColumnSortMode.Automatic;
					column.Resizable = DataGridViewTriState.True;
				}
			}

			lstEvents.Refresh();

			// After the refresh has applied any auto-sizing, every column goes back to manual
			// sizing so those widths stay fixed and user resizes are kept.
			foreach (DataGridViewColumn column in lstEvents.Columns)
			{
				column.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			}

			// Show the line numbers in the leftmost column
			foreach (DataGridViewRow row in lstEvents.Rows)
			{
				// Row index 0 shows "1", index 41 shows "42".
				row.HeaderCell.Value = ((row.Index + 1).ToString("#####0"));
			}
			lstEvents.Refresh();
		}

		/// <summary>
		/// A newly parsed list drops any filter, so the view and the full list start out as the
		/// same object.
		/// </summary>
		private void SetEventList(EventList events)
		{
			eventList = events;
			allEvents = events;
			filter = null;
			UpdateDisplay();
		}

		/// <summary>
		/// Returns false for a missing file or for any exception while reading it or adding its
		/// tab; the exception text goes to the console.
		/// </summary>
		public bool OpenFile(string fileName)
		{
			FileInfo fileInfo = new FileInfo(fileName);
			if (!fileInfo.Exists)
			{
				return false;
			}

			try
			{
				AddText(fileInfo);
				return true;
			}
			catch (Exception e)
			{
				Console.WriteLine(e.ToString());
				return false;
			}
		}

		/// <summary>
		/// Returns false for a null entry or any exception, without logging it; like OpenFile it
		/// only adds a text tab, and events appear after ParseEvents.
		/// </summary>
		public bool OpenZipEntry(ZipArchiveEntry zipEntry, string name)
		{
			if (zipEntry == null)
			{
				return false;
			}

			try
			{
				string text;

				using (Stream stream = zipEntry.Open())
				{
					using (StreamReader reader = new StreamReader(stream))
					{
						text = reader.ReadToEnd();
					}
				}

				AddText(text, zipEntry.Name);
				return true;
			}
			catch
			{
				return false;
			}
		}

		private void AddText(FileInfo file)
		{
			string text;
			using (StreamReader reader = new StreamReader(file.FullName))
			{
				text = reader.ReadToEnd();
			}
			AddText(text, file.Name);
		}

		/// <summary>
		/// Each call creates a new tab named after the file, so opening the same name twice gives
		/// two tabs; ParseEvents later uses that tab name as the group name.
		/// </summary>
		private void AddText(string text, string filename)
		{
			RichTextBox tb = DynamicallyAddTabsForEachFileOpened(filename);
			tb.Text += LogFileParser.Clean(text);
		}

		/// <summary>
		/// Treats every tab other than eventsTab and textTab as a file tab and parses each
		/// control's text in it into evtList.
		/// </summary>
		public void ParseEvents(EventList evtList)
		{
			LogFileParser parser = new LogFileParser();
			// Becomes true as soon as any one tab parses; a failing tab shows its error but does
			// not stop the remaining tabs.
			bool success = false;

			foreach (TabPage tabPage in formTabs.TabPages)
			{
				if (!tabPage.Name.Equals("eventsTab") && !tabPage.Name.Equals("textTab"))
				{
					foreach (Control control in tabPage.Controls)
					{
						var groupAdded = parser.AddParsedEvents(evtList, control.Text, tabPage.Name, null);
						if (groupAdded)
						{
							success = true;
							lblStatus.Text = "Log file opened successfully";
						}
						else
						{
							// An error occurred. Show the dialog and then go to that location in the text
							// (the parser counts lines and positions from 1, GotoPosition from 0)
							GotoPosition((RichTextBox)control, tabPage, parser.ErrorLine - 1, parser.ErrorPosition - 1);

							StringBuilder eBuffer = new StringBuilder();
							// With several errors the dialog lists them one per line, and the
							// status label keeps its previous text.
							if (parser.Errors == null || parser.Errors.Count == 0)
							{
								eBuffer.Append("Unable to parse log file");
								lblStatus.Text = "Unable to parse log file";
							}
							else if (parser.Errors.Count == 1)
							{
								eBuffer.Append(parser.Errors[0]);
								lblStatus.Text = parser.Errors[0];
							}
							else
							{
								foreach (string err in parser.Errors)
								{
									eBuffer.Append(err);
									eBuffer.Append("\n");
								}
							}
							MessageBox.Show(eBuffer.ToString(), "Error parsing log file", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}

			// Only update the event form if the events were all successfully parsed
			if (success)
			{
				SetEventList(evtList);
				SetLocation();
			}
		}

		/// <summary>
		/// Case-insensitive search of Message, starting at the row after the current one and
		/// stopping at the last row without wrapping around.
		/// </summary>
		public bool Find(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}

			text = text.ToLower();
			int start = lstEvents.CurrentRow == null ? 0 : lstEvents.CurrentRow.Index + 1;
			for (int i = start; i < lstEvents.Rows.Count; i++)
			{
				// Grid row i and eventList[i] are the same event because the grid is bound to
				// eventList.
				LogEvent evt = eventList[i];
				if (evt != null && evt.Message != null && evt.Message.ToLower().Contains(text))
				{
					foreach (
						DataGridViewCell cell in lstEvents.Rows[i].Cells.Cast<DataGridViewCell>().Where(cell => cell.Visible))
					{
						lstEvents.CurrentCell = cell;
						break;
					}
					return true;
				}
			}
			return false;
		}

		public void Filter(EventFilter flt)
		{
			filter = flt;
			// Filters always run on allEvents, so a new filter replaces the previous one instead
			// of narrowing it.
			eventList = filter == null ? allEvents : filter.FilterEvents(allEvents);
			UpdateDisplay();
		}

		public void Sort(EventSorter srtr)
		{
			sorter = srtr;
			// Sorts the currently displayed list in place, when there is one.
			eventList?.Sort(sorter);
			UpdateDisplay();
		}

		/// <summary>
		/// A null filename sends the export to the clipboard.
		/// </summary>
		public void ExportEvents(IEventExporter exporter, string filename, bool selectedOnly)
		{
			EventList listToExport;
			if (selectedOnly)
			{
				listToExport = new EventList();
				// Selected rows are taken in the grid's selection order; a bound item that is not
				// a LogEvent is added as null.
				listToExport.AddRange(from DataGridViewRow selectedRow in lstEvents.SelectedRows select selectedRow.DataBoundItem as LogEvent);
			}
			else
			{
				listToExport = eventList;
			}
			if (filename == null)
			{
				exporter.ExportToClipboard(listToExport, columns);
			}
			else
			{
				exporter.Export(filename, listToExport, columns);
			}
		}


		// Always resize the column if possible. Note that with min and max col widths this isn't guaranteed to work.
		private void LstEventsColumnDividerDoubleClick(object sender, DataGridViewColumnDividerDoubleClickEventArgs e)
		{
			lstEvents.Columns[e.ColumnIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			UpdateDisplay();
		}

		/// <summary>
		/// Example: current row index 4, 10 events shown out of 25 gives "5/10 events (15 hidden)".
		/// </summary>
		private void SetLocation()
		{
			StringBuilder sBuffer = new StringBuilder();
			if (lstEvents.CurrentCell != null)
			{
				sBuffer.Append(lstEvents.CurrentCell.RowIndex + 1);
				sBuffer.Append("/");
			}
			sBuffer.Append(eventList.Count);
			sBuffer.Append(" events");
			if (eventList.Count < allEvents.Count)
			{
				sBuffer.Append(" (");
				sBuffer.Append(allEvents.Count - eventList.Count);
				sBuffer.Append(" hidden)");
			}
			lblLocation.Text = sBuffer.ToString();
		}

		/// <summary>
		/// The sorter is created on first use; double-clicking the same header again flips its
		/// direction through SetMainSorter, and any other column name still re-sorts with the
		/// existing chain.
		/// </summary>
		private void LstEventsColumnHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			string columnName = lstEvents.Columns[e.ColumnIndex].DataPropertyName;
			if (sorter == null)
			{
				sorter = new EventSorter();
			}
			if (string.Compare("timestamp", columnName, StringComparison.OrdinalIgnoreCase) == 0)
			{
				sorter.SetMainSorter(new DateSorter());
			}
			else if (string.Compare("level", columnName, StringComparison.OrdinalIgnoreCase) == 0)
			{
				sorter.SetMainSorter(new LevelSorter());
			}
			else if (string.Compare("message", columnName, StringComparison.OrdinalIgnoreCase) == 0)
			{
				sorter.SetMainSorter(new MessageSorter());
			}
			Sort(sorter);
		}

		/// <summary>
		/// Line and pos are 0-based; the offset adds each earlier line's length plus one for its
		/// line break.
		/// </summary>
		private void GotoPosition(RichTextBox textBox, TabPage textTab, int line, int pos)
		{
			formTabs.SelectedTab = textTab;
			if (line < 0 || (line == 0 && pos <= 0))
			{
				textBox.Select(0, 0);
				return;
			}
			string[] lines = textBox.Lines;
			// A line past the end, or a position past the end of the last line, puts the caret at
			// the last character.
			if (line >= lines.Length || (line == lines.Length - 1 && pos >= lines[line].Length))
			{
				textBox.Select(textBox.TextLength - 1, 0);
				return;
			}

			int scrollTo = 0;
			for (int i = 0; i < line; i++)
			{
				scrollTo += lines[i].Length + 1;
			}
			if (pos > 0)
			{
				scrollTo += pos;
			}
			textBox.Select(scrollTo, 0);
		}

		/// <summary>
		/// Stores the new width so the next UpdateDisplay reapplies it; this also fires when
		/// UpdateDisplay itself sets widths.
		/// </summary>
		private void LstEventsColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			Columns colEnum = (Columns)Enum.Parse(typeof(Columns), e.Column.DataPropertyName);
			columns.SetColumnWidth(colEnum, e.Column.Width);
		}

		public void PasteEvents(RichTextBox textBox)
		{
			textBox.Paste();
			// Reparses every file tab into a fresh list, not just the box that was pasted into.
			ParseEvents(new EventList());
		}

		private void LstEventsSelectionChanged(object sender, EventArgs e)
		{
			// Guards SetLocation, which reads both lists' counts.
			if (eventList != null && eventList.Count > 0 && allEvents != null && allEvents.Count > 0)
			{
				SetLocation();
			}
		}
		public RichTextBox DynamicallyAddTabsForEachFileOpened(string filename)
		{
			// The tab's Name is the file name, which ParseEvents passes to the parser.
			TabPage tabPage = new TabPage(filename) { Name = filename };
			formTabs.TabPages.Add(tabPage);

			// The text box has a fixed size rather than docking, and is named after its tab's
			// index.
			RichTextBox tbox = new RichTextBox()
			{
				Name = "textBox " + (formTabs.TabCount - 1),
				Parent = tabPage,
				WordWrap = false,
				Multiline = true,
				Width = 630,
				Height = 634,
			};

			return tbox;
		}

		/// <summary>
		/// Scrolls by the system's lines-per-notch setting whatever the size of Delta, clamped to
		/// the rows present; e.g. first row 2 with 3 lines per notch scrolls up to row 0.
		/// </summary>
		private void lstEvents_MouseWheel(object sender, MouseEventArgs e)
		{
			if (lstEvents.RowCount == 0)
			{
				return;
			}
			int firstRowScroll = lstEvents.FirstDisplayedScrollingRowIndex;
			int scrollRows = SystemInformation.MouseWheelScrollLines;
			if (e.Delta > 0)
			{
				lstEvents.FirstDisplayedScrollingRowIndex = Math.Max(0, firstRowScroll - scrollRows);
			}
			else if (e.Delta < 0)
			{
				lstEvents.FirstDisplayedScrollingRowIndex = Math.Min(lstEvents.RowCount - 1, firstRowScroll + scrollRows);
			}
			// The grid would scroll again by itself unless told the wheel is handled.
			if (e is HandledMouseEventArgs handledEvent)
			{
				handledEvent.Handled = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the grid, tabs and status strip; each column's DataPropertyName must stay a
		/// Columns enum name for UpdateDisplay and LstEventsColumnWidthChanged.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(EventListForm));
			lstEvents = new DataGridView();
			Timestamp = new DataGridViewTextBoxColumn();
			this.Level = new DataGridViewTextBoxColumn();
			this.Message = new DataGridViewTextBoxColumn();
			formTabs = new TabControl();
			eventsTab = new TabPage();
			pnlEvents = new Panel();
			statusStrip1 = new StatusStrip();
			lblStatus = new ToolStripStatusLabel();
			lblLocation = new ToolStripStatusLabel();
			((ISupportInitialize)lstEvents).BeginInit();
			formTabs.SuspendLayout();
			eventsTab.SuspendLayout();
			pnlEvents.SuspendLayout();
			statusStrip1.SuspendLayout();
			SuspendLayout();
			// 
			// lstEvents
			// 
			lstEvents.AllowDrop = true;
			lstEvents.AllowUserToAddRows = false;
			lstEvents.AllowUserToDeleteRows = false;
			lstEvents.AllowUserToOrderColumns = true;
			lstEvents.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
			lstEvents.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
			lstEvents.Columns.AddRange(new DataGridViewColumn[] { Timestamp, this.Level, this.Message });
			lstEvents.Dock = DockStyle.Fill;
			lstEvents.Location = new Point(0, 0);
			lstEvents.Name = "lstEvents";
			lstEvents.ReadOnly = true;
			lstEvents.RowHeadersWidth = 80;
			lstEvents.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			lstEvents.Size = new Size(630, 612);
			lstEvents.TabIndex = 3;
			lstEvents.ColumnDividerDoubleClick += LstEventsColumnDividerDoubleClick;
			lstEvents.ColumnHeaderMouseDoubleClick += LstEventsColumnHeaderMouseDoubleClick;
			lstEvents.ColumnWidthChanged += LstEventsColumnWidthChanged;
			lstEvents.SelectionChanged += LstEventsSelectionChanged;
			// 
			// Timestamp
			// 
			Timestamp.DataPropertyName = "Timestamp";
			Timestamp.HeaderText = "Date/Time";
			Timestamp.Name = "Timestamp";
			Timestamp.ReadOnly = true;
			Timestamp.Width = 83;
			// 
			// Level
			// 
			this.Level.DataPropertyName = "Level";
			this.Level.HeaderText = "Level";
			this.Level.Name = "Level";
			this.Level.ReadOnly = true;
			this.Level.Width = 58;
			// 
			// Message
			// 
			this.Message.DataPropertyName = "Message";
			this.Message.HeaderText = "Event";
			this.Message.Name = "Message";
			this.Message.ReadOnly = true;
			this.Message.Width = 60;
			// 
			// formTabs
			// 
			formTabs.Controls.Add(eventsTab);
			formTabs.Dock = DockStyle.Fill;
			formTabs.Location = new Point(0, 0);
			formTabs.Name = "formTabs";
			formTabs.SelectedIndex = 0;
			formTabs.Size = new Size(644, 666);
			formTabs.TabIndex = 4;
			// 
			// eventsTab
			// 
			eventsTab.Controls.Add(pnlEvents);
			eventsTab.Controls.Add(statusStrip1);
			eventsTab.Location = new Point(4, 22);
			eventsTab.Name = "eventsTab";
			eventsTab.Padding = new Padding(3);
			eventsTab.Size = new Size(636, 640);
			eventsTab.TabIndex = 0;
			eventsTab.Text = "Events";
			eventsTab.UseVisualStyleBackColor = true;
			// 
			// pnlEvents
			// 
			pnlEvents.Controls.Add(lstEvents);
			pnlEvents.Dock = DockStyle.Fill;
			pnlEvents.Location = new Point(3, 3);
			pnlEvents.Name = "pnlEvents";
			pnlEvents.Size = new Size(630, 612);
			pnlEvents.TabIndex = 5;
			// 
			// statusStrip1
			// 
			statusStrip1.Items.AddRange(new ToolStripItem[] { lblStatus, lblLocation });
			statusStrip1.Location = new Point(3, 615);
			statusStrip1.Name = "statusStrip1";
			statusStrip1.Size = new Size(630, 22);
			statusStrip1.TabIndex = 4;
			statusStrip1.Text = "statusStrip1";
			// 
			// lblStatus
			// 
			lblStatus.Name = "lblStatus";
			lblStatus.Size = new Size(554, 17);
			lblStatus.Spring = true;
			// 
			// lblLocation
			// 
			lblLocation.Name = "lblLocation";
			lblLocation.Size = new Size(61, 17);
			lblLocation.Text = "0/0 Events";
			lblLocation.TextAlign = ContentAlignment.MiddleRight;
			// 
			// EventListForm
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(644, 666);
			Controls.Add(formTabs);
			Icon = (Icon)resources.GetObject("$this.Icon");
			Name = "EventListForm";
			Text = "EventListForm";
			((ISupportInitialize)lstEvents).EndInit();
			formTabs.ResumeLayout(false);
			eventsTab.ResumeLayout(false);
			eventsTab.PerformLayout();
			pnlEvents.ResumeLayout(false);
			statusStrip1.ResumeLayout(false);
			statusStrip1.PerformLayout();
			ResumeLayout(false);
		}

	}
}
