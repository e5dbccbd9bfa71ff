using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LogViewer.Tests
{
	/// <summary>
	/// Answers the modal dialogs that an action opens, from a timer that ticks inside their loops:
	/// each dialog is handed once to answer, which sets its controls and DialogResult.
	/// </summary>
	public static class Dialogs
	{
		public static List<string> Answer(Action run, Action<Form> answer)
		{
			var answered = new List<Form>();
			var timer = new Timer { Interval = 50 };
			timer.Tick += (sender, e) =>
			{
				foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).Except(answered).ToList())
				{
					answered.Add(dialog);
					// Posted, so that the tick ends and the timer can answer a dialog this one opens.
					dialog.BeginInvoke(new Action(() => answer(dialog)));
				}
			};
			timer.Start();
			try
			{
				run();
			}
			finally
			{
				timer.Dispose();
			}
			return answered.Select(dialog => dialog.Text).ToList();
		}

		/// <summary>
		/// Closes each dialog with the given result, as its button would.
		/// </summary>
		public static List<string> Answer(Action run, DialogResult result)
		{
			return Answer(run, dialog => dialog.DialogResult = result);
		}

		public static T Control<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		public static ToolStripMenuItem Menu(Form main, string name)
		{
			return main.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
				.SelectMany(menu => menu.DropDownItems.OfType<ToolStripMenuItem>()).Single(item => item.Name == name);
		}

		public static string[] Messages(EventListForm list)
		{
			return Control<DataGridView>(list, "lstEvents").Rows.Cast<DataGridViewRow>()
				.Select(row => ((LogEvent)row.DataBoundItem).Message).ToArray();
		}
	}
}
