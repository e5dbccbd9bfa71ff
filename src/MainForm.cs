/*
 * Hosts each set of opened logs in its own EventListForm MDI child and routes the menus to those
 * windows. Paths from the command line, the open dialog and the recent-files menu all go through
 * OpenFiles. OpenFiles turns zip archives into "archive.zip#entry" paths, opens each path into one
 * new window, records the path as recent and then parses once. The recent list lives in
 * application settings, oldest first, and is saved and redrawn into the menu after each change.
 * Filter and Sort act on the active window or on every window; ExportEvents and Find act on the
 * active window only.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using LogViewer.Properties;

namespace LogViewer
{
	/// <summary>
	/// The main window: an MDI container holding one EventListForm for each opened set of logs.
	/// The dialogs act on the active one through it.
	/// </summary>
	public class MainForm : Form
	{
		/// <summary>
		/// Created on first use and kept, so each later menu click shows the same modeless dialog
		/// again instead of a new one.
		/// </summary>
		private FilterForm filterForm;
		private SortForm sortForm;
		private FindForm findForm;

		private readonly string[] args;

		public MainForm(string[] args)
		{
			InitializeComponent();
			this.Text = Properties.Resources.RenreTra_log;
			this.args = args;
			// Fills the Recent Files menu from the saved settings before the window first shows.
			ShowRecentFiles();
		}

		/// <summary>
		/// The paths given on the command line open once the window is there, so that their event
		/// list window is laid out before its grid is filled.
		/// </summary>
		void MainFormLoad(object sender, EventArgs e)
		{
			if (args.Length > 0)
			{
				OpenFiles(args);
			}
		}

		/// <summary>
		/// Null when no child is open or the active child is not an EventListForm, and every
		/// handler that needs a window returns early on null.
		/// </summary>
		private EventListForm ActiveList
		{
			get { return this.ActiveMdiChild as EventListForm; }
		}

		/// <summary>
		/// The active event list window, or with applyToAll every open one.
		/// </summary>
		private IEnumerable<EventListForm> Lists(bool applyToAll)
		{
			if (applyToAll)
			{
				return this.MdiChildren.OfType<EventListForm>();
			}
			// Yields zero or one window, so when no list is active callers loop over nothing
			// instead of checking for null.
			return this.MdiChildren.OfType<EventListForm>().Where(list => list == ActiveList);
		}

		/// <summary>
		/// Opens all the paths into one new event list window and parses them together. A zip
		/// archive's entries are chosen in FileListForm, and "archive.zip#entry" opens that entry.
		/// </summary>
		public void OpenFiles(IEnumerable<string> paths)
		{
			EventListForm child = new EventListForm(this);
			// Shown before parsing, so the grid makes its rows and numbers them.
			child.Show();
			List<string> opened = new List<string>();
			// SelectMany calls ChooseEntries lazily, one path at a time, so a zip's chooser
			// appears only after the paths before it have been opened.
			foreach (string path in paths.SelectMany(ChooseEntries))
			{
				if (Open(child, path))
				{
					opened.Add(Path.GetFileName(path));
					// Stored as a full path. A recent "archive.zip#entry" item does not end in
					// ".zip", so reopening it skips the chooser and goes straight to Open.
					AddRecentFile(Path.GetFullPath(path));
				}
				else
				{
					MessageBox.Show(this, "Unable to open " + path, "Open", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			// When nothing opened, for example every path failed or every chooser was cancelled,
			// the empty window already shown is closed and the settings are not saved.
			if (opened.Count == 0)
			{
				child.Close();
				return;
			}
			SaveRecentFiles();
			child.Text = string.Join(", ", opened);
			child.ParseEvents(new EventList());
			ApplyShowSeconds(child);
		}

		/// <summary>
		/// A zip archive gives the entries chosen from it, as "archive.zip#entry"; any other path
		/// is itself.
		/// </summary>
		private IEnumerable<string> ChooseEntries(string path)
		{
			// A path not ending in ".zip", or a zip that does not exist, passes through unchanged,
			// and Open then treats it as a plain file.
			if (!path.EndsWith(".zip", StringComparison.OrdinalIgnoreCase) || !File.Exists(path))
			{
				return new[] { path };
			}
			using (ZipArchive zip = ZipFile.OpenRead(path))
			using (FileListForm chooser = new FileListForm())
			{
				chooser.Files = zip.Entries.Select(entry => entry.FullName).ToList();
				if (chooser.ShowDialog(this) != DialogResult.OK)
				{
					// Cancelling yields no paths for this archive, so nothing from it opens and no
					// error is shown.
					return new string[0];
				}
				// ToList builds the paths before the using blocks dispose the chooser and the
				// archive, so nothing is read from them afterwards.
				return chooser.Files.Select(entry => path + "#" + entry).ToList();
			}
		}

		private static bool Open(EventListForm child, string path)
		{
			// Example: for "logs.zip#app.log", zipEnd is 4, where ".zip#" starts. The archive is
			// then the first 8 characters, "logs.zip", and the entry is everything after the "#",
			// "app.log". The match ignores case and takes the first ".zip#".
			int zipEnd = path.IndexOf(".zip#", StringComparison.OrdinalIgnoreCase);
			if (zipEnd < 0)
			{
				return child.OpenFile(path);
			}
			string archive = path.Substring(0, zipEnd + 4);
			string entry = path.Substring(zipEnd + 5);
			if (!File.Exists(archive))
			{
				return false;
			}
			using (ZipArchive zip = ZipFile.OpenRead(archive))
			{
				// The archive is disposed as soon as OpenZipEntry returns, so the entry can be
				// read only within that call.
				return child.OpenZipEntry(zip.GetEntry(entry), entry);
			}
		}

		/// <summary>
		/// The recent files, oldest first, as RecentForm takes them.
		/// </summary>
		private static StringCollection RecentFiles
		{
			get
			{
				// The setting is null until first assigned, and creating it here lets the callers
				// use it without checks. Nothing is saved until SaveRecentFiles runs.
				if (Settings.Default.RecentFiles == null)
				{
					Settings.Default.RecentFiles = new StringCollection();
				}
				return Settings.Default.RecentFiles;
			}
		}

		/// <summary>
		/// A path already in the list moves to the newest place.
		/// </summary>
		private void AddRecentFile(string path)
		{
			// Remove drops the first equal string and Add appends it last, so for [a, b, c] adding
			// a gives [b, c, a]. The list is never trimmed here.
			RecentFiles.Remove(path);
			RecentFiles.Add(path);
		}

		private void SaveRecentFiles()
		{
			Settings.Default.Save();
			ShowRecentFiles();
		}

		private void ShowRecentFiles()
		{
			mnuRecentFiles.DropDownItems.Clear();
			// Reversed so the newest path is the top item. The menu is cleared first so that
			// repeated calls do not duplicate items.
			foreach (string path in RecentFiles.Cast<string>().Reverse())
			{
				mnuRecentFiles.DropDownItems.Add(path, null, (sender, e) => OpenFiles(new[] { path }));
			}
		}

		void MnuOpenClick(object sender, EventArgs e)
		{
			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				OpenFiles(openFileDialog.FileNames);
			}
		}

		void MnuPasteClick(object sender, EventArgs e)
		{
			EventListForm child = new EventListForm(this);
			child.Text = "Clipboard";
			child.Show();
			child.PasteEvents(child.DynamicallyAddTabsForEachFileOpened("Clipboard"));
			ApplyShowSeconds(child);
		}

		void MnuEditRecentClick(object sender, EventArgs e)
		{
			using (RecentForm form = new RecentForm())
			{
				// The dialog edits a copy. Only OK replaces the setting with a new collection in
				// the order the dialog returns, and Cancel leaves the saved list untouched.
				form.RecentItems = RecentFiles.Cast<string>().ToList();
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					Settings.Default.RecentFiles = new StringCollection();
					Settings.Default.RecentFiles.AddRange(form.RecentItems.ToArray());
					SaveRecentFiles();
				}
			}
		}

		void MnuExitClick(object sender, EventArgs e)
		{
			Close();
		}

		void MnuExportClick(object sender, EventArgs e)
		{
			if (ActiveList == null)
			{
				return;
			}
			using (ExportForm form = new ExportForm(this))
			{
				// The selected-only choice is offered only when the active window has at least one
				// selected event.
				form.AllowSelected = ActiveList.SelectedEventCount > 0;
				form.ShowDialog(this);
			}
		}

		void MnuFilterClick(object sender, EventArgs e)
		{
			if (ActiveList == null)
			{
				return;
			}
			if (filterForm == null)
			{
				filterForm = new FilterForm(this);
			}
			// Reloaded on every click, so the reused dialog starts from whichever window is active
			// at that moment.
			filterForm.Filter = ActiveList.EventFilter;
			filterForm.Show();
		}

		void MnuSortClick(object sender, EventArgs e)
		{
			if (ActiveList == null)
			{
				return;
			}
			if (sortForm == null)
			{
				sortForm = new SortForm(this);
			}
			sortForm.EventSorter = ActiveList.Sorter;
			sortForm.Show();
		}

		void MnuFindClick(object sender, EventArgs e)
		{
			if (ActiveList == null)
			{
				return;
			}
			if (findForm == null)
			{
				findForm = new FindForm(this);
			}
			findForm.Show();
		}

		/// <summary>
		/// The columns chosen go to the active window, or a copy of them to each open one.
		/// </summary>
		void MnuColumnsClick(object sender, EventArgs e)
		{
			EventListForm active = ActiveList;
			if (active == null)
			{
				return;
			}
			using (ColumnsForm form = new ColumnsForm())
			{
				form.SetColumns(active.ColumnList);
				if (form.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				ColumnDetails chosen = form.GetColumns();
				if (!form.ApplyToAll)
				{
					active.ColumnList = chosen;
					return;
				}
				foreach (EventListForm list in Lists(true))
				{
					// Each window gets its own copy, so a later change to one window's columns
					// does not show in another.
					list.ColumnList = new ColumnDetails(chosen);
				}
			}
		}

		/// <summary>
		/// A new window already shows timestamps without seconds, so it is redrawn only when they
		/// are on.
		/// </summary>
		private void ApplyShowSeconds(EventListForm child)
		{
			if (mnuShowSeconds.Checked)
			{
				child.ShowSeconds(true);
			}
		}

		void MnuShowSecondsClick(object sender, EventArgs e)
		{
			// With CheckOnClick, Checked has already flipped when Click runs, so every window gets
			// the new setting.
			foreach (EventListForm list in Lists(true))
			{
				list.ShowSeconds(mnuShowSeconds.Checked);
			}
		}

		void MnuHelpClick(object sender, EventArgs e)
		{
			new HelpForm().Show(this);
		}

		public void ExportEvents(IEventExporter exporter, string filename, bool selectedOnly)
		{
			foreach (EventListForm list in Lists(false))
			{
				list.ExportEvents(exporter, filename, selectedOnly);
			}
		}

		public void Filter(EventFilter filter, bool applyToAll)
		{
			foreach (EventListForm list in Lists(applyToAll))
			{
				list.Filter(filter);
			}
		}

		public void Sort(EventSorter sorter, bool applyToAll)
		{
			foreach (EventListForm list in Lists(applyToAll))
			{
				list.Sort(sorter);
			}
		}

		public void Find(string text)
		{
			foreach (EventListForm list in Lists(false))
			{
				list.Find(text);
			}
		}

		private System.Windows.Forms.MenuStrip menuStrip;
		private System.Windows.Forms.ToolStripMenuItem mnuFile;
		private System.Windows.Forms.ToolStripMenuItem mnuOpen;
		private System.Windows.Forms.ToolStripMenuItem mnuPaste;
		private System.Windows.Forms.ToolStripMenuItem mnuRecentFiles;
		private System.Windows.Forms.ToolStripMenuItem mnuEditRecent;
		private System.Windows.Forms.ToolStripSeparator mnuFileSeparator;
		private System.Windows.Forms.ToolStripMenuItem mnuExport;
		private System.Windows.Forms.ToolStripSeparator mnuExportSeparator;
		private System.Windows.Forms.ToolStripMenuItem mnuExit;
		private System.Windows.Forms.ToolStripMenuItem mnuView;
		private System.Windows.Forms.ToolStripMenuItem mnuFilter;
		private System.Windows.Forms.ToolStripMenuItem mnuSort;
		private System.Windows.Forms.ToolStripMenuItem mnuFind;
		private System.Windows.Forms.ToolStripMenuItem mnuColumns;
		private System.Windows.Forms.ToolStripMenuItem mnuShowSeconds;
		private System.Windows.Forms.ToolStripMenuItem mnuHelp;
		private System.Windows.Forms.ToolStripMenuItem mnuHelpContents;
		/// <summary>
		/// Multiselect lets one dialog return several files, and OpenFiles puts them all into one
		/// window.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private void InitializeComponent()
		{
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRecentFiles = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuEditRecent = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFileSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.mnuExport = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuExportSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFilter = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSort = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFind = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuColumns = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuShowSeconds = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHelpContents = new System.Windows.Forms.ToolStripMenuItem();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.menuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip
			// 
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuFile,
			this.mnuView,
			this.mnuHelp});
			this.menuStrip.Location = new System.Drawing.Point(0, 0);
			this.menuStrip.Name = "menuStrip";
			this.menuStrip.Size = new System.Drawing.Size(700, 24);
			this.menuStrip.TabIndex = 0;
			// 
			// mnuFile
			// 
			this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuOpen,
			this.mnuPaste,
			this.mnuRecentFiles,
			this.mnuEditRecent,
			this.mnuFileSeparator,
			this.mnuExport,
			this.mnuExportSeparator,
			this.mnuExit});
			this.mnuFile.Name = "mnuFile";
			this.mnuFile.Text = "&File";
			// 
			// mnuOpen
			// 
			this.mnuOpen.Name = "mnuOpen";
			this.mnuOpen.Text = "&Open...";
			this.mnuOpen.Click += new System.EventHandler(this.MnuOpenClick);
			// 
			// mnuPaste
			// 
			this.mnuPaste.Name = "mnuPaste";
			this.mnuPaste.Text = "&Paste";
			this.mnuPaste.Click += new System.EventHandler(this.MnuPasteClick);
			// 
			// mnuRecentFiles
			// 
			this.mnuRecentFiles.Name = "mnuRecentFiles";
			this.mnuRecentFiles.Text = "&Recent Files";
			// 
			// mnuEditRecent
			// 
			this.mnuEditRecent.Name = "mnuEditRecent";
			this.mnuEditRecent.Text = "&Edit Recent Files...";
			this.mnuEditRecent.Click += new System.EventHandler(this.MnuEditRecentClick);
			// 
			// mnuFileSeparator
			// 
			this.mnuFileSeparator.Name = "mnuFileSeparator";
			// 
			// mnuExport
			// 
			this.mnuExport.Name = "mnuExport";
			this.mnuExport.Text = "Ex&port...";
			this.mnuExport.Click += new System.EventHandler(this.MnuExportClick);
			// 
			// mnuExportSeparator
			// 
			this.mnuExportSeparator.Name = "mnuExportSeparator";
			// 
			// mnuExit
			// 
			this.mnuExit.Name = "mnuExit";
			this.mnuExit.Text = "E&xit";
			this.mnuExit.Click += new System.EventHandler(this.MnuExitClick);
			// 
			// mnuView
			// 
			this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuFilter,
			this.mnuSort,
			this.mnuFind,
			this.mnuColumns,
			this.mnuShowSeconds});
			this.mnuView.Name = "mnuView";
			this.mnuView.Text = "&View";
			// 
			// mnuFilter
			// 
			this.mnuFilter.Name = "mnuFilter";
			this.mnuFilter.Text = "F&ilter...";
			this.mnuFilter.Click += new System.EventHandler(this.MnuFilterClick);
			// 
			// mnuSort
			// 
			this.mnuSort.Name = "mnuSort";
			this.mnuSort.Text = "&Sort...";
			this.mnuSort.Click += new System.EventHandler(this.MnuSortClick);
			// 
			// mnuFind
			// 
			this.mnuFind.Name = "mnuFind";
			this.mnuFind.Text = "&Find...";
			this.mnuFind.Click += new System.EventHandler(this.MnuFindClick);
			// 
			// mnuColumns
			// 
			this.mnuColumns.Name = "mnuColumns";
			this.mnuColumns.Text = "&Columns...";
			this.mnuColumns.Click += new System.EventHandler(this.MnuColumnsClick);
			// 
			// mnuShowSeconds
			// 
			this.mnuShowSeconds.CheckOnClick = true;
			this.mnuShowSeconds.Name = "mnuShowSeconds";
			this.mnuShowSeconds.Text = "Show S&econds";
			this.mnuShowSeconds.Click += new System.EventHandler(this.MnuShowSecondsClick);
			// 
			// mnuHelp
			// 
			this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuHelpContents});
			this.mnuHelp.Name = "mnuHelp";
			this.mnuHelp.Text = "&Help";
			// 
			// mnuHelpContents
			// 
			this.mnuHelpContents.Name = "mnuHelpContents";
			this.mnuHelpContents.Text = "&Help...";
			this.mnuHelpContents.Click += new System.EventHandler(this.MnuHelpClick);
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "Log files|*.log*;*.xml|Zip archives|*.zip|All files|*.*";
			this.openFileDialog.Multiselect = true;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(700, 764);
			this.Controls.Add(this.menuStrip);
			this.IsMdiContainer = true;
			this.MainMenuStrip = this.menuStrip;
			this.Name = "MainForm";
			this.Text = "MainForm";
			this.Load += new System.EventHandler(this.MainFormLoad);
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
