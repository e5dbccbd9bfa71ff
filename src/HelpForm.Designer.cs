namespace LogViewer
{
	partial class HelpForm
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.RichTextBox helpText;
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpForm));
			this.helpText = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// helpText
			// 
			this.helpText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.helpText.Location = new System.Drawing.Point(0, 0);
			this.helpText.Name = "helpText";
			this.helpText.ReadOnly = true;
			this.helpText.Size = new System.Drawing.Size(845, 748);
			this.helpText.TabIndex = 0;
			this.helpText.Text = "";
			// 
			// HelpForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(845, 748);
			this.Controls.Add(this.helpText);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "HelpForm";
			this.Text = "RenreTra log viewer help";
			this.Load += new System.EventHandler(this.HelpFormLoad);
			this.ResumeLayout(false);
		}
	}
}
