/*
 * Drives MainForm as a user would. Each test gets a fresh main window with two opened logs, a.log
 * with four events and b.log with two, and b.log's window is active. Menu items are clicked
 * through Dialogs.Menu, and modeless dialogs are found among the main window's owned forms and
 * their buttons pressed. Modal dialogs are answered from inside their loops by Dialogs.Answer, and
 * grid rows are checked through their messages.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace LogViewer.Tests
{
	/// <summary>
	/// The View, Export and Help menus, on event list windows opened through MainForm.
	/// </summary>
	public sealed class ListMenuTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so each test has its own log folder and main
		/// window, released in Dispose.
		/// </summary>
		readonly Logs logs = new Logs();
		readonly MainForm main = new MainForm(new string[0]);
		readonly EventListForm first;
		readonly EventListForm second;

		public ListMenuTests()
		{
			main.Show();
			first = Open("a.log", Logs.Event("INFO", "alpha one", 1000) + Logs.Event("ERROR", "beta two", 2000) +
				Logs.Event("WARN", "alpha three", 3000) + Logs.Event("INFO", "aaa", 4000));
			second = Open("b.log", Logs.Event("DEBUG", "gamma", 500) + Logs.Event("FATAL", "alpha four", 600));
		}

		EventListForm Open(string name, string text)
		{
			// DoEvents runs pending window messages before the newly opened window is read back as
			// the active child.
			main.OpenFiles(new[] { logs.Write(name, text) });
			Application.DoEvents();
			return (EventListForm)main.ActiveMdiChild;
		}

		public void Dispose()
		{
			main.Dispose();
			logs.Dispose();
		}

		T Dialog<T>(string menu) where T : Form
		{
			Dialogs.Menu(main, menu).PerformClick();
			// Single fails the test unless the main window owns exactly one dialog of that type.
			return main.OwnedForms.OfType<T>().Single();
		}

		static DataGridView Grid(EventListForm list)
		{
			return Dialogs.Control<DataGridView>(list, "lstEvents");
		}

		[Fact]
		public void FilterByLevelByMessageAndInAllWindows()
		{
			// Nothing is activated, so the second window, opened last, is the one filtered. Only
			// its FATAL event passes Warn with higher levels, and the first window keeps all four
			// events.
			FilterForm form = Dialog<FilterForm>("mnuFilter");
			Dialogs.Control<ComboBox>(form, "drpLevel").SelectedItem = Level.Warn;
			Dialogs.Control<Button>(form, "btnApply").PerformClick();
			Assert.Equal(new[] { "alpha four" }, Dialogs.Messages(second));
			Assert.Equal(4, Dialogs.Messages(first).Length);

			// Debug with higher levels passes every level and "ALPHA" matches without case.
			// Applying to all files drops "beta two" and "aaa" from the first window.
			Dialogs.Control<ComboBox>(form, "drpLevel").SelectedItem = Level.Debug;
			Dialogs.Control<TextBox>(form, "txtSearch").Text = "ALPHA";
			Dialogs.Control<CheckBox>(form, "chkAllFiles").Checked = true;
			Dialogs.Control<Button>(form, "btnApply").PerformClick();
			Assert.Equal(new[] { "alpha one", "alpha three" }, Dialogs.Messages(first));
			Assert.Equal(new[] { "alpha four" }, Dialogs.Messages(second));

			Dialogs.Control<Button>(form, "btnShowAll").PerformClick();
			Assert.Equal(4, Dialogs.Messages(first).Length);
		}

		[Fact]
		public void SortByTwoKeys()
		{
			first.Activate();
			SortForm form = Dialog<SortForm>("mnuSort");
			// The first key, descending, orders ERROR, WARN and then INFO. The second key, index
			// 3, orders the two INFO rows by message, "aaa" before "alpha one". The second window
			// is untouched.
			Dialogs.Control<ComboBox>(form, "drpSort1").SelectedIndex = 2;
			Dialogs.Control<CheckBox>(form, "cbSort1").Checked = true;
			Dialogs.Control<ComboBox>(form, "drpSort2").SelectedIndex = 3;
			Dialogs.Control<Button>(form, "btnApply").PerformClick();
			Assert.Equal(new[] { "beta two", "alpha three", "aaa", "alpha one" }, Dialogs.Messages(first));
			Assert.Equal(new[] { "gamma", "alpha four" }, Dialogs.Messages(second));
		}

		[Fact]
		public void FindMovesToTheNextMatch()
		{
			first.Activate();
			FindForm form = Dialog<FindForm>("mnuFind");
			DataGridView grid = Grid(first);
			Dialogs.Control<TextBox>(form, "txtFind").Text = "ALPHA";
			// Row 2 is the next match after the current row, "alpha one". Empty text leaves the
			// current row where it is.
			Dialogs.Control<Button>(form, "btnFind").PerformClick();
			Assert.Equal(2, grid.CurrentRow.Index);
			Dialogs.Control<TextBox>(form, "txtFind").Text = "";
			Dialogs.Control<Button>(form, "btnFind").PerformClick();
			Assert.Equal(2, grid.CurrentRow.Index);

			var searchDirectory = Dialogs.Control<CheckBox>(form, "chkSearchDirectory");
			var link = Dialogs.Control<LinkLabel>(form, "lnkSearchDirectory");
			// Checking the box opens one modal folder dialog, answered by choosing its first node
			// and pressing OK. Single checks that exactly one dialog was answered.
			Assert.Single(Dialogs.Answer(() => searchDirectory.Checked = true, dialog =>
			{
				var folders = dialog.Controls.OfType<TreeView>().Single();
				folders.SelectedNode = folders.Nodes[0];
				dialog.Controls.OfType<Button>().Single(button => button.Text == "OK").PerformClick();
			}));
			Assert.True(link.Enabled);
			Assert.True(Path.IsPathRooted(link.Text), link.Text);
			searchDirectory.Checked = false;
			// Unchecking sets the link back to "[none]".
			Assert.Equal("[none]", link.Text);
		}

		[Fact]
		public void FilterAndSorterSetOnAWindowApplyToItsRows()
		{
			var filter = new EventFilter();
			filter.AddFilter(new ContainsFilter("alpha"));
			// Setting the property refilters the grid at once, and a later sorter reorders only
			// the rows the filter left.
			first.EventFilter = filter;
			Assert.Equal(new[] { "alpha one", "alpha three" }, Dialogs.Messages(first));
			var sorter = new EventSorter();
			sorter.AddSorter(new DateSorter(true));
			first.Sorter = sorter;
			Assert.Equal(new[] { "alpha three", "alpha one" }, Dialogs.Messages(first));
		}

		[Fact]
		public void AHeaderDoubleClickSortsByItsColumnEvenInAnEmptyWindow()
		{
			var empty = new EventListForm(main);
			empty.Show();
			foreach (EventListForm list in new[] { empty, first })
			{
				// The empty window has no files. The protected handler is called through
				// reflection with column 2 and row -1, the header row. In both windows this sets a
				// single message key, and the first window's rows come out ascending by message.
				typeof(DataGridView).GetMethod("OnColumnHeaderMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Grid(list),
					new object[] { new DataGridViewCellMouseEventArgs(2, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0)) });
			}
			Assert.IsType<MessageSorter>(empty.Sorter.Single());
			Assert.Equal(new[] { "aaa", "alpha one", "alpha three", "beta two" }, Dialogs.Messages(first));
		}

		[Fact]
		public void ColumnsChosenApplyToAllWindows()
		{
			Dialogs.Answer(() => Dialogs.Menu(main, "mnuColumns").PerformClick(), dialog =>
			{
				var list = Dialogs.Control<CheckedListBox>(dialog, "lstColumns");
				list.SetItemChecked(list.Items.IndexOf(Columns.Timestamp), false);
				list.SetItemChecked(list.Items.IndexOf(Columns.Thread), true);
				Dialogs.Control<CheckBox>(dialog, "chkAllFiles").Checked = true;
				Dialogs.Control<Button>(dialog, "btnOK").PerformClick();
			});
			foreach (EventListForm list in new[] { first, second })
			{
				Assert.Equal(Columns.Level | Columns.Message | Columns.Thread, list.ColumnList.Columns);
				Assert.False(Grid(list).Columns["Timestamp"].Visible);
				Assert.True(Grid(list).Columns["Thread"].Visible);
			}
			// Each window holds its own copy of the columns.
			Assert.NotSame(first.ColumnList, second.ColumnList);
		}

		[Fact]
		public void ShowSecondsInEveryWindowAndInLaterOnes()
		{
			Dialogs.Menu(main, "mnuShowSeconds").PerformClick();
			// Show Seconds is already on when the third window opens, so OpenFiles gives that
			// window seconds too.
			EventListForm third = Open("c.log", Logs.Event("INFO", "c"));
			foreach (EventListForm list in new[] { first, second, third })
				Assert.Equal("dd/MM/yyyy HH:mm:ss.fff", Grid(list).Columns["Timestamp"].DefaultCellStyle.Format);
		}

		void Export(int format, bool selected, string button, Action<Form> answerSaveDialog = null)
		{
			// ExportForm is answered with the format, the all-or-selected choice and the button.
			// Any other dialog, such as the save dialog, goes to answerSaveDialog.
			Dialogs.Answer(() => Dialogs.Menu(main, "mnuExport").PerformClick(), dialog =>
			{
				if (dialog is ExportForm)
				{
					Dialogs.Control<ComboBox>(dialog, "drpExportType").SelectedIndex = format;
					Dialogs.Control<RadioButton>(dialog, selected ? "rbExportSelected" : "rbExportAll").Checked = true;
					Dialogs.Control<Button>(dialog, button).PerformClick();
				}
				else
				{
					answerSaveDialog(dialog);
				}
			});
		}

		string ExportToFile(int format, bool selected)
		{
			string path = Path.Combine(logs.Folder, "export" + format + selected);
			Export(format, selected, "btnFile", dialog =>
			{
				// The save dialog's file name box is the empty combo box. Typing the path there
				// and pressing Save writes the file.
				dialog.Controls.OfType<ComboBox>().Single(box => box.Text == "").Text = path;
				dialog.Controls.OfType<Button>().Single(button => button.Text == "Save").PerformClick();
			});
			// The exporter may add an extension, so the file is found by its name prefix.
			return Directory.GetFiles(logs.Folder, Path.GetFileName(path) + "*").Single();
		}

		[Fact]
		public void ExportAllOrSelectedEventsToAFileInEachFormat()
		{
			first.Activate();
			// The expected extensions for format indexes 0 to 5: the first format adds none, and
			// the last two both write .html.
			string[] extensions = { "", ".xml", ".txt", ".csv", ".html", ".html" };
			for (int format = 0; format < extensions.Length; format++)
			{
				string file = ExportToFile(format, false);
				Assert.Equal(extensions[format], Path.GetExtension(file));
				Assert.Contains("alpha three", File.ReadAllText(file));
			}
			Grid(first).ClearSelection();
			Grid(first).Rows[1].Selected = true;
			Grid(first).Rows[3].Selected = true;
			string[] lines = File.ReadAllLines(ExportToFile(3, true));
			// Rows 1 and 3 are "beta two" and "aaa". Substring(26) drops the quoted timestamp and
			// its comma, for example "\"01/01/1970 00:00:02.000\"," is 1 + 23 + 1 + 1 = 26
			// characters. The lines are sorted because their order is not being checked.
			Assert.Equal(new[] { "\"ERROR\",\"beta two\"", "\"INFO\",\"aaa\"" }, lines.Select(line => line.Substring(26)).OrderBy(line => line));
		}

		[Fact]
		public void ExportToTheClipboardWithCsvAsCommaSeparatedValues()
		{
			first.Activate();
			Export(3, false, "btnClip");
			// CSV reaches the clipboard as a stream under the comma-separated format. Format index
			// 2 goes as plain text with tabs.
			var csv = (MemoryStream)Clipboard.GetData(DataFormats.CommaSeparatedValue);
			Assert.Contains("\"ERROR\",\"beta two\"", System.Text.Encoding.ASCII.GetString(csv.ToArray()));
			Export(2, false, "btnClip");
			Assert.Contains("ERROR\t\"beta two\"", Clipboard.GetText());
		}

		[Fact]
		public void HelpShowsTheHelpText()
		{
			HelpForm help = Dialog<HelpForm>("mnuHelpContents");
			Assert.Contains("Show Seconds", Dialogs.Control<RichTextBox>(help, "helpText").Text);
		}
	}
}
