/*
 * Lets the user pick up to three sort keys, each with a descending check box, and passes the
 * resulting EventSorter to the parent MainForm. The three row pairs live in the controls array,
 * which is filled after InitializeComponent. Reading EventSorter builds a new sorter from the rows
 * in order. Setting it resets every row and fills them from the given keys. A key chosen in one
 * row unlocks the next row.
 */
using System;
using System.Windows.Forms;

namespace LogViewer
{
	/// <summary>
	/// Dialog which allows sorting by various
	/// members.
	/// </summary>
	public partial class SortForm : Form
	{
		private readonly MainForm mainForm;
		
		private readonly SorterControl[] controls = new SorterControl[3];
		
		public SortForm(MainForm parent)
		{
			InitializeComponent();

			// Can't do this in the .Designer.cs file.
			controls[0].dropDown = drpSort1;
			controls[0].orderCheckBox = cbSort1;
			controls[1].dropDown = drpSort2;
			controls[1].orderCheckBox = cbSort2;
			controls[2].dropDown = drpSort3;
			controls[2].orderCheckBox = cbSort3;
			
			mainForm = parent;
			// ClearAll runs last because it walks the filled array; it leaves only the first
			// drop-down enabled.
			ClearAll();
		}
		
		/// <summary>
		/// Passes the main form as owner, so the dialog stays above it.
		/// </summary>
		public new void Show()
		{
			base.Show(mainForm);
		}
	
		private void ClearAll()
		{
			foreach (SorterControl control in controls)
			{
				control.dropDown.SelectedIndex = 0;
				control.dropDown.Enabled = false;
				control.orderCheckBox.Checked = false;
				control.orderCheckBox.Enabled = false;
			}
			
			drpSort1.Enabled = true;
		}
		
		private static void AddSorter(EventSorter sorter, SorterControl control)
		{
			// Index 0 is "(None)" and -1 means nothing is selected; neither adds a key.
			if (control.dropDown.SelectedIndex <= 0)
			{
				return;
			}
			
			// Indexes follow the item order in the drop-down: 1 Timestamp, 2 Level, 3 Message.
			switch (control.dropDown.SelectedIndex)
			{
				case 1:
					sorter.AddSorter(new DateSorter(control.orderCheckBox.Checked));
					break;
				case 2:
					sorter.AddSorter(new LevelSorter(control.orderCheckBox.Checked));
					break;
				case 3:
					sorter.AddSorter(new MessageSorter(control.orderCheckBox.Checked, true));
					break;
			}
		}
		
		private static void SetSorter(ISingleEventSorter sorter, SorterControl control)
		{
			if (sorter == null)
			{
				control.dropDown.SelectedIndex = 0;
				control.orderCheckBox.Checked = false;
				return;
			}
			
			// Maps the sorter's type back to the indexes AddSorter reads; an unrecognised type
			// shows as (None) and leaves the check box as it was.
			if (sorter is DateSorter)
			{
				control.dropDown.SelectedIndex = 1;
			}
			else if (sorter is LevelSorter)
			{
				control.dropDown.SelectedIndex = 2;
			}
			else if (sorter is MessageSorter)
			{
				control.dropDown.SelectedIndex = 3;
			}
			else
			{
				control.dropDown.SelectedIndex = 0;
			}
			
			if (control.dropDown.SelectedIndex > 0)
			{
				control.orderCheckBox.Checked = sorter.Descending;
			}
		}
		
		public EventSorter EventSorter
		{
			get {
				EventSorter result = new EventSorter();
				foreach (SorterControl control in controls)
				{
					AddSorter(result, control);
				}
				return result;
			}
			set {
				// Every row is reset first; null leaves it so.
				ClearAll();
				if (value == null)
				{
					return;
				}
				
				int count = 0;
				// The first key fills row one, and so on. Keys after the third are dropped.
				foreach (ISingleEventSorter sorter in value)
				{
					// Setting SelectedIndex fires the SelectedIndexChanged handlers, which enable
					// the check box and the next row just as a user choice would.
					SetSorter(sorter, controls[count]);
					
					// We've only got three controls...
					// so skip anything after that.
					if (count == 2)
					{
						break;
					}
					count++;
				}
			}
		}
		
		void BtnApplyClick(object sender, EventArgs e)
		{
			mainForm.Sort(EventSorter, ApplyToAll);
		}
		
		void DrpSort1SelectedIndexChanged(object sender, EventArgs e)
		{
			if (drpSort1.SelectedIndex > 0)
			{
				cbSort1.Enabled = true;
				drpSort2.Enabled = true;
			}
			else
			{
				cbSort1.Enabled = false;
				drpSort2.Enabled = false;
			}
		}
		
		void DrpSort2SelectedIndexChanged(object sender, EventArgs e)
		{
			if (drpSort2.SelectedIndex > 0)
			{
				cbSort2.Enabled = true;
				drpSort3.Enabled = true;
			}
			else
			{
				cbSort2.Enabled = false;
				drpSort3.Enabled = false;
			}
		}
		
		void DrpSort3SelectedIndexChanged(object sender, EventArgs e)
		{
			// Row three has no next row to unlock.
			cbSort3.Enabled = drpSort3.SelectedIndex > 0;
		}
		
		void BtnCloseClick(object sender, EventArgs e)
		{
			// Hiding rather than closing keeps the form and its choices for the next Show.
			this.Hide();
		}
		
		/// <value>
		/// Is this sorter applied to all files?
		/// </value>
		bool ApplyToAll { get { return chkAllFiles.Checked; } }
		
		/// <summary>
		/// Pairs a sort field drop-down with its order check box.
		/// </summary>
		private struct SorterControl
		{
			public ComboBox dropDown;
			public CheckBox orderCheckBox;
		}
	}
}
