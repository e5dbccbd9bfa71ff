/*
 * An export dialog that lists the available exporters, lets the user choose all or only selected
 * events, and sends them to a file or the clipboard through the parent form's ExportEvents. The
 * combo box is refilled from the exporters list in the same order, so its selected index picks the
 * matching exporter. Both export buttons set DialogResult to OK only after the export call
 * returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace LogViewer
{

	public class ExportForm : Form
	{
		#region Fields

		private readonly MainForm parentForm;
		private readonly List<IEventExporter> exporters = new List<IEventExporter>();
		private bool allowSelected;

		private IContainer components = null;
		private RadioButton rbExportAll;
		private RadioButton rbExportSelected;
		private ComboBox drpExportType;
		private Button btnFile;
		private Button btnClip;
		private Button btnCancel;
		private SaveFileDialog saveFileDialog;

		#endregion

		public ExportForm(MainForm parent)
		{
			InitializeComponent();
			parentForm = parent;
			exporters.Add(new NativeEventExporter());
			exporters.Add(new XmlEventExporter());
			exporters.Add(new TabbedTextExporter());
			exporters.Add(new CSVTextExporter());
			exporters.Add(new HtmlTableExporter());
			exporters.Add(new HtmlPageExporter());

			// Replaces the placeholder items set in InitializeComponent.
			drpExportType.Items.Clear();
			foreach (IEventExporter exporter in exporters)
			{
				drpExportType.Items.Add(exporter.Description);
			}
			drpExportType.SelectedIndex = 0;
		}

		/// <summary>
		/// Enabling the selected-events option also checks it.
		/// </summary>
		public bool AllowSelected
		{
			get => allowSelected;
			set
			{
				allowSelected = value;
				rbExportSelected.Enabled = allowSelected;
				if (allowSelected)
				{
					rbExportSelected.Checked = true;
				}
			}
		}

		private void BtnFileClick(object sender, EventArgs e)
		{
			var filter = new StringBuilder();
			IEventExporter exporter = exporters[drpExportType.SelectedIndex];
			filter.Append(exporter.Description);
			filter.Append("|");
			// SaveFileDialog expects "description|pattern" pairs, so this gives one entry for the
			// chosen exporter.
			filter.Append(exporter.Filter);

			saveFileDialog.Filter = filter.ToString();

			// Cancelling the file dialog leaves this form open.
			if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
				return;

			try
			{
				Cursor = Cursors.WaitCursor;
				parentForm.ExportEvents(exporter, saveFileDialog.FileName, rbExportSelected.Checked);
				DialogResult = DialogResult.OK;
			}
			finally
			{
				Cursor = Cursors.Default;
			}
			Close();
		}

		private void BtnClipClick(object sender, EventArgs e)
		{
			try
			{
				Cursor = Cursors.WaitCursor;
				// A null file name makes ExportEvents copy to the clipboard.
				parentForm.ExportEvents(exporters[drpExportType.SelectedIndex], null, rbExportSelected.Checked);
				DialogResult = DialogResult.OK;
			}
			finally
			{
				Cursor = Cursors.Default;
			}
			Close();
		}

		private void BtnCancelClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ExportForm));
			rbExportAll = new RadioButton();
			rbExportSelected = new RadioButton();
			drpExportType = new ComboBox();
			btnFile = new Button();
			btnClip = new Button();
			btnCancel = new Button();
			saveFileDialog = new SaveFileDialog();
			SuspendLayout();
			// 
			// rbExportAll
			// 
			rbExportAll.AutoSize = true;
			rbExportAll.Location = new Point(94, 12);
			rbExportAll.Name = "rbExportAll";
			rbExportAll.Size = new Size(72, 17);
			rbExportAll.TabIndex = 0;
			rbExportAll.TabStop = true;
			rbExportAll.Text = "All Events";
			rbExportAll.UseVisualStyleBackColor = true;
			// 
			// rbExportSelected
			// 
			rbExportSelected.AutoSize = true;
			rbExportSelected.Location = new Point(94, 36);
			rbExportSelected.Name = "rbExportSelected";
			rbExportSelected.Size = new Size(103, 17);
			rbExportSelected.TabIndex = 1;
			rbExportSelected.TabStop = true;
			rbExportSelected.Text = "Selected Events";
			rbExportSelected.UseVisualStyleBackColor = true;
			// 
			// drpExportType
			// 
			drpExportType.DropDownStyle = ComboBoxStyle.DropDownList;
			drpExportType.FormattingEnabled = true;
			drpExportType.Items.AddRange(new object[] { "Native", "HTML", "Text" });
			drpExportType.Location = new Point(94, 74);
			drpExportType.Name = "drpExportType";
			drpExportType.Size = new Size(121, 21);
			drpExportType.TabIndex = 2;
			// 
			// btnFile
			// 
			btnFile.Location = new Point(14, 111);
			btnFile.Name = "btnFile";
			btnFile.Size = new Size(75, 23);
			btnFile.TabIndex = 3;
			btnFile.Text = "To File...";
			btnFile.UseVisualStyleBackColor = true;
			btnFile.Click += BtnFileClick;
			// 
			// btnClip
			// 
			btnClip.Location = new Point(117, 111);
			btnClip.Name = "btnClip";
			btnClip.Size = new Size(75, 23);
			btnClip.TabIndex = 4;
			btnClip.Text = "To Clipboard";
			btnClip.UseVisualStyleBackColor = true;
			btnClip.Click += BtnClipClick;
			// 
			// btnCancel
			// 
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(220, 111);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(75, 23);
			btnCancel.TabIndex = 5;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += BtnCancelClick;
			// 
			// ExportForm
			// 
			AcceptButton = btnClip;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btnCancel;
			ClientSize = new Size(309, 149);
			ControlBox = false;
			Controls.Add(btnCancel);
			Controls.Add(btnClip);
			Controls.Add(btnFile);
			Controls.Add(drpExportType);
			Controls.Add(rbExportSelected);
			Controls.Add(rbExportAll);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Icon = (Icon)resources.GetObject("$this.Icon");
			Name = "ExportForm";
			Text = "Export Data";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
