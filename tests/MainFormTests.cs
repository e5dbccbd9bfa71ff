using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LogViewer.Tests
{
	public class MainFormTests
	{
		[Fact]
		public void StartsWithTheCommandLineFilesInOneWindow()
		{
			using (var logs = new Logs())
			{
				string a = logs.Write("a.log", Logs.Event("INFO", "one") + "\0" + Logs.Event("ERROR", "two"));
				string b = logs.Write("b.xml", Logs.Document(Logs.Event("WARN", "first") + Logs.Event("FATAL", "second")));
				using (var main = new MainForm(new[] { a, b }))
				{
					main.Show();
					Application.DoEvents();
					EventListForm list = Assert.Single(main.MdiChildren.OfType<EventListForm>());
					Assert.Equal("a.log, b.xml", list.Text);
					var grid = (DataGridView)list.Controls.Find("lstEvents", true)[0];
					Assert.Equal(new[] { "one", "two", "first", "second" },
						grid.Rows.Cast<DataGridViewRow>().Select(row => ((LogEvent)row.DataBoundItem).Message));
					Assert.Equal("4", grid.Rows[3].HeaderCell.Value);
				}
			}
		}
	}
}
