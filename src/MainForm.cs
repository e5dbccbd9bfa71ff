using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace LogViewer
{
	/// <summary>
	/// The main window: an MDI container holding one EventListForm for each opened set of logs.
	/// The dialogs act on the active one through it.
	/// </summary>
	public class MainForm : Form
	{
		private readonly string[] args;

		public MainForm(string[] args)
		{
			InitializeComponent();
			this.Text = Properties.Resources.RenreTra_log;
			this.args = args;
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
			return this.MdiChildren.OfType<EventListForm>().Where(list => list == ActiveList);
		}

		/// <summary>
		/// Opens all the paths into one new event list window and parses them together.
		/// </summary>
		public void OpenFiles(IEnumerable<string> paths)
		{
			EventListForm child = new EventListForm(this);
			// Shown before parsing, so the grid makes its rows and numbers them.
			child.Show();
			List<string> opened = new List<string>();
			foreach (string path in paths)
			{
				if (child.OpenFile(path))
				{
					opened.Add(Path.GetFileName(path));
				}
			}
			child.Text = string.Join(", ", opened);
			child.ParseEvents(new EventList());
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

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(700, 740);
			this.IsMdiContainer = true;
			this.Name = "MainForm";
			this.Text = "MainForm";
			this.Load += new System.EventHandler(this.MainFormLoad);
			this.ResumeLayout(false);
		}
	}
}
