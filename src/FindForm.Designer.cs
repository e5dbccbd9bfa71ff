using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LogViewer
{
	public partial class FindForm : Form
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtFind;
		private System.Windows.Forms.Button btnFind;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.CheckBox chkSearchDirectory;
		private System.Windows.Forms.LinkLabel lnkSearchDirectory;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		private System.ComponentModel.IContainer components;
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindForm));
			this.label1 = new System.Windows.Forms.Label();
			this.txtFind = new System.Windows.Forms.TextBox();
			this.btnFind = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.chkSearchDirectory = new System.Windows.Forms.CheckBox();
			this.lnkSearchDirectory = new System.Windows.Forms.LinkLabel();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(30, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Find:";
			// 
			// txtFind
			// 
			this.txtFind.Location = new System.Drawing.Point(50, 13);
			this.txtFind.Name = "txtFind";
			this.txtFind.Size = new System.Drawing.Size(430, 20);
			this.txtFind.TabIndex = 1;
			// 
			// btnFind
			// 
			this.btnFind.Location = new System.Drawing.Point(51, 68);
			this.btnFind.Name = "btnFind";
			this.btnFind.Size = new System.Drawing.Size(75, 23);
			this.btnFind.TabIndex = 2;
			this.btnFind.Text = "Find";
			this.btnFind.UseVisualStyleBackColor = true;
			this.btnFind.Click += new System.EventHandler(this.BtnFindClick);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(405, 68);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.BtnCloseClick);
			// 
			// chkSearchDirectory
			// 
			this.chkSearchDirectory.AutoSize = true;
			this.chkSearchDirectory.Location = new System.Drawing.Point(50, 40);
			this.chkSearchDirectory.Name = "chkSearchDirectory";
			this.chkSearchDirectory.Size = new System.Drawing.Size(114, 17);
			this.chkSearchDirectory.TabIndex = 4;
			this.chkSearchDirectory.Text = "Search Directory...";
			this.chkSearchDirectory.UseVisualStyleBackColor = true;
			this.chkSearchDirectory.CheckedChanged += new System.EventHandler(this.ChkSearchDirectoryCheckedChanged);
			// 
			// lnkSearchDirectory
			// 
			this.lnkSearchDirectory.AutoSize = true;
			this.lnkSearchDirectory.Location = new System.Drawing.Point(171, 40);
			this.lnkSearchDirectory.Name = "lnkSearchDirectory";
			this.lnkSearchDirectory.Size = new System.Drawing.Size(37, 13);
			this.lnkSearchDirectory.TabIndex = 5;
			this.lnkSearchDirectory.TabStop = true;
			this.lnkSearchDirectory.Text = "[none]";
			this.lnkSearchDirectory.Enabled = false;
			this.lnkSearchDirectory.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkSearchDirectory_LinkClicked);
			// 
			// folderBrowserDialog
			// 
			this.folderBrowserDialog.ShowNewFolderButton = false;
			// 
			// FindForm
			// 
			this.AcceptButton = this.btnFind;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(500, 113);
			this.ControlBox = false;
			this.Controls.Add(this.lnkSearchDirectory);
			this.Controls.Add(this.chkSearchDirectory);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnFind);
			this.Controls.Add(this.txtFind);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FindForm";
			this.Text = "Find (in message)";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
