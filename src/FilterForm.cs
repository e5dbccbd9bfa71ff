/*
 * Edits one log event filter and sends it to the owning MainForm. The Filter setter resets every
 * control, then walks the given filter's tree and fills the date, level and content groups from
 * its leaves. The getter builds a fresh EventFilter from the controls and the two date fields each
 * time it is read. Apply and Show All pass that filter, with the all-files flag, to
 * MainForm.Filter, while Close only hides the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;

namespace LogViewer
{
	public class FilterForm : Form
	{
		private readonly MainForm mainForm;
		/// <summary>
		/// DateTime.MinValue and DateTime.MaxValue mark an unset start or end; the getter,
		/// DisplayFilter and the link handlers all test for these exact values.
		/// </summary>
		private DateTime startDate;
		private DateTime endDate;
		
		public FilterForm(MainForm parent)
		{
			InitializeComponent();
			mainForm = parent;
			DisplayEmptyFilter();
		}
		
		/// <summary>
		/// Passing mainForm as owner ties this window to it; being new rather than an override,
		/// this runs only when called through a FilterForm reference.
		/// </summary>
		public new void Show()
		{
			base.Show(mainForm);
		}
		
		void DisplayEmptyFilter()
		{
			drpLevel.Items.Clear();
			// Level.Unknown is never offered as a choice.
			foreach(Level level in Enum.GetValues(typeof(Level)).Cast<Level>().Where(level=>level!=Level.Unknown))
				drpLevel.Items.Add(level);
			// Debug with This level and higher is the combination the getter turns into no level
			// filter at all.
			drpLevel.SelectedItem = Level.Debug;

			cbStartDate.Checked = false;
			lnkStartDate.Enabled = false;
			startDate = DateTime.MinValue;
			
			cbEndDate.Checked = false;
			lnkEndDate.Enabled = false;
			endDate = DateTime.MaxValue;
			
			rbRest.Checked = true;
			
			cbContentType.SelectedIndex = 0;
			txtSearch.Text = "";
		}
		
		void DisplayFilter(ISingleFilter filter)
		{
			if(filter==null)
			{
				DisplayEmptyFilter();
				return;
			}
			
			// An AndFilter is split into both children, so each leaf fills its own group; if two
			// leaves of one kind occur, the later one wins.
			if(filter is AndFilter)
			{
				DisplayFilter(((AndFilter)filter).Filter1);
				DisplayFilter(((AndFilter)filter).Filter2);
			}
			else if(filter is DateFilter)
			{
				DateFilter f = (DateFilter)filter;
				startDate = f.StartDate;
				endDate = f.EndDate;
				// A bound equal to its sentinel shows as unchecked, with the empty-date text on
				// its disabled link.
				cbStartDate.Checked = f.StartDate!=DateTime.MinValue;
				lnkStartDate.Enabled = cbStartDate.Checked;
				lnkStartDate.Text = cbStartDate.Checked ? f.StartDate.ToString("dd MMM yyyy HH:mm") : Properties.Resources.Empty_Date;
				
				cbEndDate.Checked = f.EndDate != DateTime.MaxValue;
				lnkEndDate.Enabled = cbEndDate.Checked;
				lnkEndDate.Text = cbEndDate.Checked ? f.EndDate.ToString("dd MMM yyyy HH:mm") : Properties.Resources.Empty_Date;
			}
			else if(filter is LevelFilter)
			{
				LevelFilter f = (LevelFilter)filter;
				if(f.ShowHigherLevels)
					rbRest.Checked = true;
				else
					rbOnly.Checked = true;
				drpLevel.SelectedItem = f.Level;
			}
			else if(filter is ContentFilter)
			{
				txtSearch.Text = ((ContentFilter)filter).Text;
				cbCaseSensitive.Checked = ((ContentFilter)filter).CaseSensitive;
				// Indexes follow cbContentType's items: 0 Contains, 1 Starts With, 2 Doesn't
				// contain.
				if(filter is StartsWithFilter)
					cbContentType.SelectedIndex = 1;
				else if(filter is NotContainsFilter)
					cbContentType.SelectedIndex = 2;
				else
					cbContentType.SelectedIndex = 0;
			}
		}
		
		public EventFilter Filter
		{
			get
			{
				EventFilter filter = new EventFilter();
				
				// Both dates set gives Between, only a start gives Starting, only an end gives
				// Ending, and neither adds no date part.
				if(startDate!=DateTime.MinValue)
				{
					if(endDate!=DateTime.MaxValue)
						filter.AddFilter(DateFilter.Between(startDate, endDate));
					else
						filter.AddFilter(DateFilter.Starting(startDate));
				}
				else if(endDate!=DateTime.MaxValue)
				{
					filter.AddFilter(DateFilter.Ending(endDate));
				}
				
				if(drpLevel.SelectedItem!=null)
				{
					// Any other level, or This level only, adds a LevelFilter whose second
					// argument is true when This level and higher is selected.
					if( ((Level)drpLevel.SelectedItem) != Level.Debug || rbOnly.Checked)
						filter.AddFilter(new LevelFilter((Level)drpLevel.SelectedItem, rbRest.Checked));
				}
				
				// Empty search text adds no content part, whatever type and case options are set.
				if(txtSearch.Text!=null && !"".Equals(txtSearch.Text))
				{
					switch(cbContentType.SelectedIndex)
					{
						case 0:
							filter.AddFilter(new ContainsFilter(txtSearch.Text, cbCaseSensitive.Checked));
							break;
						case 1:
							filter.AddFilter(new StartsWithFilter(txtSearch.Text, cbCaseSensitive.Checked));
							break;
						case 2:
							filter.AddFilter(new NotContainsFilter(txtSearch.Text, cbCaseSensitive.Checked));
							break;
					}
				}
				
				return filter;
			}
			set
			{
				// Kinds absent from value are shown empty, not left from an earlier filter.
				DisplayEmptyFilter();
				if(value==null)
				{
					return;
				}
				
				DisplayFilter(value.Filter);
			}
		}
		
		void BtnClearClick(object sender, EventArgs e)
		{
			cbContentType.SelectedIndex = 0;
			cbCaseSensitive.Checked = false;
			txtSearch.Text = "";
		}
		
		/// <summary>
		/// Checking only enables the link; the bound stays unset until a date is picked there,
		/// while unchecking restores the sentinel and label.
		/// </summary>
		void CbStartDateCheckedChanged(object sender, EventArgs e)
		{
			lnkStartDate.Enabled = cbStartDate.Checked;
			if(!cbStartDate.Checked)
			{
				startDate = DateTime.MinValue;
				lnkStartDate.Text = Properties.Resources.Empty_Date;
			}
		}

		void CbEndDateCheckedChanged(object sender, EventArgs e)
		{
			lnkEndDate.Enabled = cbEndDate.Checked;
			if(!cbEndDate.Checked)
			{
				endDate = DateTime.MaxValue;
				lnkEndDate.Text = Properties.Resources.Empty_Date;
			}
		}
		
		void LnkStartDateLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			DateTimeForm dtf = new DateTimeForm();
			if(startDate!=DateTime.MinValue)
				dtf.Date = startDate;
			// Cancelling leaves startDate as it was; the dialog is disposed after either outcome.
			if(dtf.ShowDialog(this)==DialogResult.OK)
			{
				startDate = dtf.Date;
				lnkStartDate.Text = startDate.ToString("dd MMM yyyy HH:mm");
			}
			dtf.Dispose();
		}
		
		void LnkEndDateLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			DateTimeForm dtf = new DateTimeForm();
			if(endDate!=DateTime.MaxValue)
				dtf.Date = endDate;
			if(dtf.ShowDialog(this)==DialogResult.OK)
			{
				endDate = dtf.Date;
				lnkEndDate.Text = endDate.ToString("dd MMM yyyy HH:mm");
			}
			dtf.Dispose();
		}
		
		void BtnApplyClick(object sender, EventArgs e)
		{
			mainForm.Filter(Filter, ApplyToAll);
		}
		
		void BtnShowAllClick(object sender, EventArgs e)
		{
			// After the reset the getter returns an EventFilter with no parts, since both dates
			// hold their sentinels, the level is Debug and higher, and the search text is empty.
			DisplayFilter(null);
			mainForm.Filter(Filter, ApplyToAll);
		}
		
		void BtnCancelClick(object sender, EventArgs e)
		{
			// Hiding keeps this instance and its control values for the next Show.
			Hide();
		}
		
		bool ApplyToAll
		{
			get{ return chkAllFiles.Checked; }
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox gbDates;
		private System.Windows.Forms.Panel pnlControls;
		private System.Windows.Forms.GroupBox gbLevel;
		private System.Windows.Forms.RadioButton rbOnly;
		private System.Windows.Forms.ComboBox drpLevel;
		private System.Windows.Forms.LinkLabel lnkEndDate;
		private System.Windows.Forms.CheckBox cbEndDate;
		private System.Windows.Forms.LinkLabel lnkStartDate;
		private System.Windows.Forms.CheckBox cbStartDate;
		private System.Windows.Forms.RadioButton rbRest;
		private System.Windows.Forms.GroupBox gbText;
		private System.Windows.Forms.Button btnClearText;
		private System.Windows.Forms.TextBox txtSearch;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Button btnShowAll;
		private System.Windows.Forms.ComboBox cbContentType;
		private System.Windows.Forms.CheckBox cbCaseSensitive;
		private System.Windows.Forms.CheckBox chkAllFiles;
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterForm));
			this.gbDates = new System.Windows.Forms.GroupBox();
			this.lnkEndDate = new System.Windows.Forms.LinkLabel();
			this.cbEndDate = new System.Windows.Forms.CheckBox();
			this.lnkStartDate = new System.Windows.Forms.LinkLabel();
			this.cbStartDate = new System.Windows.Forms.CheckBox();
			this.pnlControls = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnShowAll = new System.Windows.Forms.Button();
			this.gbLevel = new System.Windows.Forms.GroupBox();
			this.rbRest = new System.Windows.Forms.RadioButton();
			this.rbOnly = new System.Windows.Forms.RadioButton();
			this.drpLevel = new System.Windows.Forms.ComboBox();
			this.gbText = new System.Windows.Forms.GroupBox();
			this.cbCaseSensitive = new System.Windows.Forms.CheckBox();
			this.cbContentType = new System.Windows.Forms.ComboBox();
			this.btnClearText = new System.Windows.Forms.Button();
			this.txtSearch = new System.Windows.Forms.TextBox();
			this.chkAllFiles = new System.Windows.Forms.CheckBox();
			this.gbDates.SuspendLayout();
			this.pnlControls.SuspendLayout();
			this.gbLevel.SuspendLayout();
			this.gbText.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbDates
			// 
			this.gbDates.Controls.Add(this.lnkEndDate);
			this.gbDates.Controls.Add(this.cbEndDate);
			this.gbDates.Controls.Add(this.lnkStartDate);
			this.gbDates.Controls.Add(this.cbStartDate);
			this.gbDates.Dock = System.Windows.Forms.DockStyle.Top;
			this.gbDates.Location = new System.Drawing.Point(0, 0);
			this.gbDates.Name = "gbDates";
			this.gbDates.Size = new System.Drawing.Size(504, 68);
			this.gbDates.TabIndex = 0;
			this.gbDates.TabStop = false;
			this.gbDates.Text = "Dates";
			// 
			// lnkEndDate
			// 
			this.lnkEndDate.AutoSize = true;
			this.lnkEndDate.Enabled = false;
			this.lnkEndDate.Location = new System.Drawing.Point(351, 29);
			this.lnkEndDate.Name = "lnkEndDate";
			this.lnkEndDate.Size = new System.Drawing.Size(36, 13);
			this.lnkEndDate.TabIndex = 3;
			this.lnkEndDate.TabStop = true;
			this.lnkEndDate.Text = "(Date)";
			this.lnkEndDate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(LnkEndDateLinkClicked);
			// 
			// cbEndDate
			// 
			this.cbEndDate.AutoSize = true;
			this.cbEndDate.Location = new System.Drawing.Point(286, 29);
			this.cbEndDate.Name = "cbEndDate";
			this.cbEndDate.Size = new System.Drawing.Size(59, 17);
			this.cbEndDate.TabIndex = 2;
			this.cbEndDate.Text = "Ending";
			this.cbEndDate.UseVisualStyleBackColor = true;
			this.cbEndDate.CheckedChanged += new System.EventHandler(CbEndDateCheckedChanged);
			// 
			// lnkStartDate
			// 
			this.lnkStartDate.AutoSize = true;
			this.lnkStartDate.Location = new System.Drawing.Point(137, 29);
			this.lnkStartDate.Name = "lnkStartDate";
			this.lnkStartDate.Size = new System.Drawing.Size(36, 13);
			this.lnkStartDate.TabIndex = 1;
			this.lnkStartDate.TabStop = true;
			this.lnkStartDate.Text = "(Date)";
			this.lnkStartDate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(LnkStartDateLinkClicked);
			// 
			// cbStartDate
			// 
			this.cbStartDate.AutoSize = true;
			this.cbStartDate.Location = new System.Drawing.Point(68, 29);
			this.cbStartDate.Name = "cbStartDate";
			this.cbStartDate.Size = new System.Drawing.Size(62, 17);
			this.cbStartDate.TabIndex = 0;
			this.cbStartDate.Text = "Starting";
			this.cbStartDate.UseVisualStyleBackColor = true;
			this.cbStartDate.CheckedChanged += new System.EventHandler(CbStartDateCheckedChanged);
			// 
			// pnlControls
			// 
			this.pnlControls.Controls.Add(this.btnCancel);
			this.pnlControls.Controls.Add(this.btnApply);
			this.pnlControls.Controls.Add(this.btnShowAll);
			this.pnlControls.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlControls.Location = new System.Drawing.Point(0, 233);
			this.pnlControls.Name = "pnlControls";
			this.pnlControls.Size = new System.Drawing.Size(504, 53);
			this.pnlControls.TabIndex = 1;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(366, 18);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Close";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(BtnCancelClick);
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(215, 18);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(75, 23);
			this.btnApply.TabIndex = 1;
			this.btnApply.Text = "Apply";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new System.EventHandler(BtnApplyClick);
			// 
			// btnShowAll
			// 
			this.btnShowAll.Location = new System.Drawing.Point(64, 18);
			this.btnShowAll.Name = "btnShowAll";
			this.btnShowAll.Size = new System.Drawing.Size(75, 23);
			this.btnShowAll.TabIndex = 0;
			this.btnShowAll.Text = "Show All";
			this.btnShowAll.UseVisualStyleBackColor = true;
			this.btnShowAll.Click += new System.EventHandler(BtnShowAllClick);
			// 
			// gbLevel
			// 
			this.gbLevel.Controls.Add(this.rbRest);
			this.gbLevel.Controls.Add(this.rbOnly);
			this.gbLevel.Controls.Add(this.drpLevel);
			this.gbLevel.Dock = System.Windows.Forms.DockStyle.Top;
			this.gbLevel.Location = new System.Drawing.Point(0, 68);
			this.gbLevel.Name = "gbLevel";
			this.gbLevel.Size = new System.Drawing.Size(504, 52);
			this.gbLevel.TabIndex = 0;
			this.gbLevel.TabStop = false;
			this.gbLevel.Text = "Level";
			// 
			// rbRest
			// 
			this.rbRest.AutoSize = true;
			this.rbRest.Checked = true;
			this.rbRest.Location = new System.Drawing.Point(305, 19);
			this.rbRest.Name = "rbRest";
			this.rbRest.Size = new System.Drawing.Size(123, 17);
			this.rbRest.TabIndex = 2;
			this.rbRest.TabStop = true;
			this.rbRest.Text = "This level and higher";
			this.rbRest.UseVisualStyleBackColor = true;
			// 
			// rbOnly
			// 
			this.rbOnly.AutoSize = true;
			this.rbOnly.Location = new System.Drawing.Point(173, 19);
			this.rbOnly.Name = "rbOnly";
			this.rbOnly.Size = new System.Drawing.Size(92, 17);
			this.rbOnly.TabIndex = 1;
			this.rbOnly.Text = "This level only";
			this.rbOnly.UseVisualStyleBackColor = true;
			// 
			// drpLevel
			// 
			this.drpLevel.FormattingEnabled = true;
			this.drpLevel.Location = new System.Drawing.Point(12, 17);
			this.drpLevel.Name = "drpLevel";
			this.drpLevel.Size = new System.Drawing.Size(121, 21);
			this.drpLevel.TabIndex = 0;
			// 
			// gbText
			// 
			this.gbText.Controls.Add(this.cbCaseSensitive);
			this.gbText.Controls.Add(this.cbContentType);
			this.gbText.Controls.Add(this.btnClearText);
			this.gbText.Controls.Add(this.txtSearch);
			this.gbText.Dock = System.Windows.Forms.DockStyle.Top;
			this.gbText.Location = new System.Drawing.Point(0, 120);
			this.gbText.Name = "gbText";
			this.gbText.Size = new System.Drawing.Size(504, 83);
			this.gbText.TabIndex = 2;
			this.gbText.TabStop = false;
			this.gbText.Text = "Message Content";
			// 
			// cbCaseSensitive
			// 
			this.cbCaseSensitive.AutoSize = true;
			this.cbCaseSensitive.Location = new System.Drawing.Point(125, 21);
			this.cbCaseSensitive.Name = "cbCaseSensitive";
			this.cbCaseSensitive.Size = new System.Drawing.Size(94, 17);
			this.cbCaseSensitive.TabIndex = 3;
			this.cbCaseSensitive.Text = "Case sensitive";
			this.cbCaseSensitive.UseVisualStyleBackColor = true;
			// 
			// cbContentType
			// 
			this.cbContentType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbContentType.FormattingEnabled = true;
			this.cbContentType.Items.AddRange(new object[] {
			"Contains",
			"Starts With",
			"Doesn't contain"});
			this.cbContentType.Location = new System.Drawing.Point(13, 19);
			this.cbContentType.Name = "cbContentType";
			this.cbContentType.Size = new System.Drawing.Size(106, 21);
			this.cbContentType.TabIndex = 2;
			// 
			// btnClearText
			// 
			this.btnClearText.Location = new System.Drawing.Point(407, 41);
			this.btnClearText.Name = "btnClearText";
			this.btnClearText.Size = new System.Drawing.Size(75, 23);
			this.btnClearText.TabIndex = 1;
			this.btnClearText.Text = "Clear";
			this.btnClearText.UseVisualStyleBackColor = true;
			this.btnClearText.Click += new System.EventHandler(BtnClearClick);
			// 
			// txtSearch
			// 
			this.txtSearch.Location = new System.Drawing.Point(13, 44);
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.Size = new System.Drawing.Size(374, 20);
			this.txtSearch.TabIndex = 0;
			// 
			// chkAllFiles
			// 
			this.chkAllFiles.AutoSize = true;
			this.chkAllFiles.Location = new System.Drawing.Point(13, 210);
			this.chkAllFiles.Name = "chkAllFiles";
			this.chkAllFiles.Size = new System.Drawing.Size(98, 17);
			this.chkAllFiles.TabIndex = 3;
			this.chkAllFiles.Text = "Apply to all files";
			this.chkAllFiles.UseVisualStyleBackColor = true;
			// 
			// FilterForm
			// 
			this.AcceptButton = this.btnApply;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(504, 286);
			this.ControlBox = false;
			this.Controls.Add(this.chkAllFiles);
			this.Controls.Add(this.gbText);
			this.Controls.Add(this.gbLevel);
			this.Controls.Add(this.pnlControls);
			this.Controls.Add(this.gbDates);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FilterForm";
			this.Text = "Filter Events";
			this.gbDates.ResumeLayout(false);
			this.gbDates.PerformLayout();
			this.pnlControls.ResumeLayout(false);
			this.gbLevel.ResumeLayout(false);
			this.gbLevel.PerformLayout();
			this.gbText.ResumeLayout(false);
			this.gbText.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
