/*
 * Offers a list of file paths for the user to choose from: a caller assigns Files, which fills the
 * multi-select list and selects every entry, then reads Files back to get only the entries still
 * selected. The Select All and Deselect All boxes each reset the whole selection and uncheck the
 * other box, so at most one of them is checked after either handler runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LogViewer
{
	public class FileListForm : Form
	{
		public FileListForm()
		{
			InitializeComponent();
		}
		
		public List<string> Files
		{
			// Yields an empty list when nothing is selected.
			get{return lstFiles.SelectedItems.Cast<string>().ToList();}
			set{
				lstFiles.Items.Clear();
				foreach(string file in value)
					lstFiles.Items.Add(file);
				SelectAll();
			}
		}
		
		void ChkAllCheckedChanged(object sender, EventArgs e)
		{
			if(chkAll.Checked)
			{
				SelectAll();
				chkNone.Checked = false;
			}
		}
		
		void SelectAll()
		{
			for(int i=0; i<lstFiles.Items.Count; i++)
				lstFiles.SetSelected(i, true);
		}
		
		void SelectNone()
		{
			for(int i=0; i<lstFiles.Items.Count; i++)
				lstFiles.SetSelected(i, false);
		}
		
		void ChkNoneCheckedChanged(object sender, EventArgs e)
		{
			if(chkNone.Checked)
			{
				SelectNone();
				chkAll.Checked = false;
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}

		private System.Windows.Forms.ListBox lstFiles;
		private System.Windows.Forms.CheckBox chkAll;
		private System.Windows.Forms.CheckBox chkNone;
		private System.Windows.Forms.Button btnOpen;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.IContainer components;
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileListForm));
			this.lstFiles = new System.Windows.Forms.ListBox();
			this.chkAll = new System.Windows.Forms.CheckBox();
			this.chkNone = new System.Windows.Forms.CheckBox();
			this.btnOpen = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstFiles
			// 
			this.lstFiles.Dock = System.Windows.Forms.DockStyle.Top;
			this.lstFiles.FormattingEnabled = true;
			this.lstFiles.Location = new System.Drawing.Point(0, 0);
			this.lstFiles.Name = "lstFiles";
			this.lstFiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lstFiles.Size = new System.Drawing.Size(284, 173);
			this.lstFiles.TabIndex = 0;
			// 
			// chkAll
			// 
			this.chkAll.AutoSize = true;
			this.chkAll.Location = new System.Drawing.Point(12, 179);
			this.chkAll.Name = "chkAll";
			this.chkAll.Size = new System.Drawing.Size(70, 17);
			this.chkAll.TabIndex = 1;
			this.chkAll.Text = "Select All";
			this.chkAll.ThreeState = true;
			this.chkAll.UseVisualStyleBackColor = true;
			this.chkAll.CheckedChanged += new System.EventHandler(ChkAllCheckedChanged);
			// 
			// chkNone
			// 
			this.chkNone.AutoSize = true;
			this.chkNone.Location = new System.Drawing.Point(106, 180);
			this.chkNone.Name = "chkNone";
			this.chkNone.Size = new System.Drawing.Size(82, 17);
			this.chkNone.TabIndex = 2;
			this.chkNone.Text = "Deselect All";
			this.chkNone.ThreeState = true;
			this.chkNone.UseVisualStyleBackColor = true;
			this.chkNone.CheckedChanged += new System.EventHandler(ChkNoneCheckedChanged);
			// 
			// btnOpen
			// 
			this.btnOpen.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOpen.Location = new System.Drawing.Point(40, 213);
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.Size = new System.Drawing.Size(75, 23);
			this.btnOpen.TabIndex = 3;
			this.btnOpen.Text = "Open";
			this.btnOpen.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(149, 212);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// FileListForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(284, 262);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOpen);
			this.Controls.Add(this.chkNone);
			this.Controls.Add(this.chkAll);
			this.Controls.Add(this.lstFiles);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FileListForm";
			this.Text = "Files";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
