/*
 * Drives MainForm through real WinForms windows: each test shows the form, feeds it files, zip
 * archives, clipboard text or menu clicks, and inspects the single MDI child EventListForm that
 * results. Modal dialogs are handled by Dialogs.Answer, which runs an action and answers every
 * dialog it raises, either with a fixed result or through a callback, returning strings that the
 * tests compare with expected texts. The tests share the system clipboard and the saved Settings,
 * which is one reason test parallelization is turned off for the assembly.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using LogViewer.Properties;
using Xunit;

namespace LogViewer.Tests
{
	public class MainFormTests
	{
		/// <summary>
		/// Showing the form and pumping pending messages once lets its startup work, including any
		/// argument files, run before the test inspects it.
		/// </summary>
		static MainForm Start(params string[] args)
		{
			var main = new MainForm(args);
			main.Show();
			Application.DoEvents();
			return main;
		}

		/// <summary>
		/// Each entry holds one event whose message is the entry's own name, so the messages listed
		/// later show exactly which entries were opened.
		/// </summary>
		static string Zip(Logs logs, params string[] entries)
		{
			string zip = Path.Combine(logs.Folder, "logs.zip");
			using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
			{
				foreach (string name in entries)
					using (var writer = new StreamWriter(archive.CreateEntry(name).Open()))
						writer.Write(Logs.Event("INFO", name));
			}
			return zip;
		}

		[Fact]
		public void StartsWithTheCommandLineFilesInOneWindow()
		{
			using (var logs = new Logs())
			{
				// A null character separates the two bare events, while b.xml is a complete
				// document, so a single window has to merge both kinds of input.
				string a = logs.Write("a.log", Logs.Event("INFO", "one") + "\0" + Logs.Event("ERROR", "two"));
				string b = logs.Write("b.xml", Logs.Document(Logs.Event("WARN", "first") + Logs.Event("FATAL", "second")));
				using (MainForm main = Start(a, b))
				{
					EventListForm list = Assert.Single(main.MdiChildren.OfType<EventListForm>());
					Assert.Equal("a.log, b.xml", list.Text);
					Assert.Equal(new[] { "one", "two", "first", "second" }, Dialogs.Messages(list));
					// Events keep argument order and then file order, and row headers number rows
					// from 1, so the fourth row reads 4.
					Assert.Equal("4", Dialogs.Control<DataGridView>(list, "lstEvents").Rows[3].HeaderCell.Value);
				}
			}
		}

		[Fact]
		public void AMissingPathIsToldAndOpensNoWindowOfItsOwn()
		{
			using (var logs = new Logs())
			using (MainForm main = Start())
			{
				string a = logs.Write("a.log", Logs.Event("INFO", "one"));
				string missing = Path.Combine(logs.Folder, "missing.log");
				// The missing path raises one dialog while the existing file still opens; asking
				// again for only the missing path raises the dialog but adds no second window.
				Assert.Equal(new[] { "Open" }, Dialogs.Answer(() => main.OpenFiles(new[] { missing, a }), DialogResult.OK));
				Assert.Equal(new[] { "Open" }, Dialogs.Answer(() => main.OpenFiles(new[] { missing }), DialogResult.OK));
				EventListForm list = Assert.Single(main.MdiChildren.OfType<EventListForm>());
				Assert.Equal(new[] { "one" }, Dialogs.Messages(list));
			}
		}

		[Fact]
		public void AZipOpensTheChosenEntriesIntoOneWindow()
		{
			using (var logs = new Logs())
			using (MainForm main = Start())
			{
				string zip = Zip(logs, "pinsafe.log.1", "pinsafe.log.2", "pinsafe.log.3");
				Dialogs.Answer(() => main.OpenFiles(new[] { zip }), dialog =>
				{
					// Deselecting index 1 leaves pinsafe.log.1 and pinsafe.log.3, which is what
					// the assertions below expect to be loaded.
					Dialogs.Control<ListBox>(dialog, "lstFiles").SetSelected(1, false);
					Dialogs.Control<Button>(dialog, "btnOpen").PerformClick();
				});
				EventListForm list = Assert.Single(main.MdiChildren.OfType<EventListForm>());
				Assert.Equal(new[] { "pinsafe.log.1", "pinsafe.log.3" }, Dialogs.Messages(list));
				// Zip entries are titled as archive name, then '#', then entry name.
				Assert.Equal("logs.zip#pinsafe.log.1, logs.zip#pinsafe.log.3", list.Text);

				// Cancelling the entry dialog must leave the window count at one.
				Dialogs.Answer(() => main.OpenFiles(new[] { zip }), DialogResult.Cancel);
				Assert.Single(main.MdiChildren);
			}
		}

		[Fact]
		public void AMalformedFileIsShownAtTheError()
		{
			using (var logs = new Logs())
			using (MainForm main = Start())
			{
				string bad = logs.Write("bad.log", Logs.Event("INFO", "ok") + "<log4j:event>\n<log4j:message>x</log4j:mess>\n</log4j:event>");
				Assert.Equal(new[] { "Error parsing log file" }, Dialogs.Answer(() => main.OpenFiles(new[] { bad }), DialogResult.OK));
				EventListForm list = Assert.Single(main.MdiChildren.OfType<EventListForm>());
				TabControl tabs = Dialogs.Control<TabControl>(list, "formTabs");
				Assert.Equal("bad.log", tabs.SelectedTab.Name);
				var text = (RichTextBox)tabs.SelectedTab.Controls[0];
				Assert.Equal(2, text.GetLineFromCharIndex(text.SelectionStart));
			}
		}

		[Fact]
		public void PasteOpensTheClipboardEvents()
		{
			using (MainForm main = Start())
			{
				// The clipboard holds bare events with no document header or footer.
				Clipboard.SetText(Logs.Event("INFO", "pasted") + Logs.Event("WARN", "too"));
				Dialogs.Menu(main, "mnuPaste").PerformClick();
				EventListForm list = Assert.Single(main.MdiChildren.OfType<EventListForm>());
				Assert.Equal("Clipboard", list.Text);
				Assert.Equal(new[] { "pasted", "too" }, Dialogs.Messages(list));
			}
		}

		[Fact]
		public void RecentFilesAreKeptReopenedAndEdited()
		{
			// An empty list first, so entries left over from earlier runs cannot change the
			// expected order.
			Settings.Default.RecentFiles = new StringCollection();
			using (var logs = new Logs())
			{
				string a = logs.Write("a.log", Logs.Event("INFO", "one"));
				string zip = Zip(logs, "pinsafe.log.1", "pinsafe.log.2");
				using (MainForm main = Start(a, zip + "#pinsafe.log.2"))
				{
					// Reopening a moves it to the end of the stored list, after the zip entry; the
					// recent-files menu later lists the same entries newest first.
					main.OpenFiles(new[] { a });
				}
				// Reload rereads the persisted settings, so the assertion checks what was saved
				// when the form closed.
				Settings.Default.Reload();
				Assert.Equal(new[] { zip + "#pinsafe.log.2", a }, Settings.Default.RecentFiles.Cast<string>());

				using (MainForm main = Start())
				{
					ToolStripMenuItem recent = Dialogs.Menu(main, "mnuRecentFiles");
					Assert.Equal(new[] { a, zip + "#pinsafe.log.2" }, recent.DropDownItems.Cast<ToolStripItem>().Select(item => item.Text));
					// Item 1 is the zip path with '#pinsafe.log.2', which reopens only that entry
					// without showing the entry dialog.
					recent.DropDownItems[1].PerformClick();
					Assert.Equal(new[] { "pinsafe.log.2" }, Dialogs.Messages(Assert.Single(main.MdiChildren.OfType<EventListForm>())));

					// The RecentForm removes the checked item, which the result shows to be a, and
					// saves; any other dialog raised along the way is answered Yes.
					Dialogs.Answer(() => Dialogs.Menu(main, "mnuEditRecent").PerformClick(), dialog =>
					{
						if (dialog is RecentForm)
						{
							Dialogs.Control<CheckedListBox>(dialog, "recentItems").SetItemChecked(1, true);
							Dialogs.Control<Button>(dialog, "btnRemove").PerformClick();
							Dialogs.Control<Button>(dialog, "Save").PerformClick();
						}
						else
						{
							dialog.DialogResult = DialogResult.Yes;
						}
					});
					Assert.Equal(new[] { zip + "#pinsafe.log.2" }, Settings.Default.RecentFiles.Cast<string>());
					// The menu is rebuilt from the edited list and now holds one item.
					Assert.Single(recent.DropDownItems);
				}
			}
		}

		[Fact]
		public void ListItemsDoNothingWithNoWindowOpen()
		{
			using (MainForm main = Start())
			{
				// With no MDI child these list commands should show no dialog and own no form;
				// Cancel only answers any that would still appear.
				string[] items = { "mnuFilter", "mnuSort", "mnuFind", "mnuColumns", "mnuExport" };
				Assert.Empty(Dialogs.Answer(() => Array.ForEach(items, item => Dialogs.Menu(main, item).PerformClick()), DialogResult.Cancel));
				Assert.Empty(main.OwnedForms);
			}
		}
	}
}
