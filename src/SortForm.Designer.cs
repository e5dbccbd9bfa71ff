namespace LogViewer
{
	partial class SortForm
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SortForm));
			this.drpSort1 = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cbSort1 = new System.Windows.Forms.CheckBox();
			this.cbSort2 = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.drpSort2 = new System.Windows.Forms.ComboBox();
			this.cbSort3 = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.drpSort3 = new System.Windows.Forms.ComboBox();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.chkAllFiles = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// drpSort1
			// 
			this.drpSort1.FormattingEnabled = true;
			this.drpSort1.Items.AddRange(new object[] {
									"(None)",
									"Timestamp",
									"Level",
									"Message"});
			this.drpSort1.Location = new System.Drawing.Point(105, 26);
			this.drpSort1.Name = "drpSort1";
			this.drpSort1.Size = new System.Drawing.Size(121, 21);
			this.drpSort1.TabIndex = 0;
			this.drpSort1.SelectedIndexChanged += new System.EventHandler(this.DrpSort1SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(34, 30);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(43, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Sort by:";
			// 
			// cbSort1
			// 
			this.cbSort1.AutoSize = true;
			this.cbSort1.Location = new System.Drawing.Point(250, 28);
			this.cbSort1.Name = "cbSort1";
			this.cbSort1.Size = new System.Drawing.Size(83, 17);
			this.cbSort1.TabIndex = 2;
			this.cbSort1.Text = "Descending";
			this.cbSort1.UseVisualStyleBackColor = true;
			// 
			// cbSort2
			// 
			this.cbSort2.AutoSize = true;
			this.cbSort2.Location = new System.Drawing.Point(250, 78);
			this.cbSort2.Name = "cbSort2";
			this.cbSort2.Size = new System.Drawing.Size(83, 17);
			this.cbSort2.TabIndex = 5;
			this.cbSort2.Text = "Descending";
			this.cbSort2.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(34, 80);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(49, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "Then by:";
			// 
			// drpSort2
			// 
			this.drpSort2.FormattingEnabled = true;
			this.drpSort2.Items.AddRange(new object[] {
									"(None)",
									"Timestamp",
									"Level",
									"Message"});
			this.drpSort2.Location = new System.Drawing.Point(105, 76);
			this.drpSort2.Name = "drpSort2";
			this.drpSort2.Size = new System.Drawing.Size(121, 21);
			this.drpSort2.TabIndex = 3;
			this.drpSort2.SelectedIndexChanged += new System.EventHandler(this.DrpSort2SelectedIndexChanged);
			// 
			// cbSort3
			// 
			this.cbSort3.AutoSize = true;
			this.cbSort3.Location = new System.Drawing.Point(250, 129);
			this.cbSort3.Name = "cbSort3";
			this.cbSort3.Size = new System.Drawing.Size(83, 17);
			this.cbSort3.TabIndex = 8;
			this.cbSort3.Text = "Descending";
			this.cbSort3.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(34, 131);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(49, 13);
			this.label3.TabIndex = 7;
			this.label3.Text = "Then by:";
			// 
			// drpSort3
			// 
			this.drpSort3.FormattingEnabled = true;
			this.drpSort3.Items.AddRange(new object[] {
									"(None)",
									"Timestamp",
									"Level",
									"Message"});
			this.drpSort3.Location = new System.Drawing.Point(105, 127);
			this.drpSort3.Name = "drpSort3";
			this.drpSort3.Size = new System.Drawing.Size(121, 21);
			this.drpSort3.TabIndex = 6;
			this.drpSort3.SelectedIndexChanged += new System.EventHandler(this.DrpSort3SelectedIndexChanged);
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(71, 205);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(75, 23);
			this.btnApply.TabIndex = 9;
			this.btnApply.Text = "Apply";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new System.EventHandler(this.BtnApplyClick);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(215, 205);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 10;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.BtnCloseClick);
			// 
			// chkAllFiles
			// 
			this.chkAllFiles.AutoSize = true;
			this.chkAllFiles.Location = new System.Drawing.Point(37, 166);
			this.chkAllFiles.Name = "chkAllFiles";
			this.chkAllFiles.Size = new System.Drawing.Size(98, 17);
			this.chkAllFiles.TabIndex = 11;
			this.chkAllFiles.Text = "Apply to all files";
			this.chkAllFiles.UseVisualStyleBackColor = true;
			// 
			// SortForm
			// 
			this.AcceptButton = this.btnApply;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(367, 240);
			this.ControlBox = false;
			this.Controls.Add(this.chkAllFiles);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.cbSort3);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.drpSort3);
			this.Controls.Add(this.cbSort2);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.drpSort2);
			this.Controls.Add(this.cbSort1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.drpSort1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "SortForm";
			this.Text = "Sort Events";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private System.Windows.Forms.CheckBox chkAllFiles;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.CheckBox cbSort3;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox drpSort3;
		private System.Windows.Forms.CheckBox cbSort2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox drpSort2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox cbSort1;
		private System.Windows.Forms.ComboBox drpSort1;
	}
}
