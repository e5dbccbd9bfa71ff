/*
 * Dialog that lets the user tick which Columns values to show. The caller fills it with
 * SetColumns, shows it, and on OK reads a fresh ColumnDetails back through GetColumns and
 * ApplyToAll.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LogViewer
{
    public class ColumnsForm : Form
    {
        private IContainer components;
        private CheckedListBox lstColumns;
        private Button btnOK;
        private Button btnClose;
        private CheckBox chkAllFiles;

        public ColumnsForm()
        {
            this.InitializeComponent();
            // Lists every Columns value unchecked until SetColumns replaces the items.
            foreach (Columns c in Enum.GetValues(typeof(Columns)))
                this.lstColumns.Items.Add(c);
        }

        public void SetColumns(ColumnDetails cs)
        {
            this.lstColumns.Items.Clear();
            foreach (Columns c in Enum.GetValues(typeof(Columns)))
                this.lstColumns.Items.Add(c, cs.IncludesColumn(c));
        }

        public ColumnDetails GetColumns()
        {
            ColumnDetails cs = new ColumnDetails();
            // Builds a new mask from checked rows only; widths are not carried over, so the result
            // reports default widths.
            for (int i = 0; i < lstColumns.Items.Count; i++)
            {
                if (lstColumns.GetItemChecked(i))
                    cs.AddColumn((Columns)lstColumns.Items[i]);
            }
            return cs;
        }

        public bool ApplyToAll
        {
            // Read after the dialog closes to tell whether the chosen columns should go to every
            // open file.
            get { return chkAllFiles.Checked; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ColumnsForm));
            this.lstColumns = new CheckedListBox();
            this.btnOK = new Button();
            this.btnClose = new Button();
            this.chkAllFiles = new CheckBox();
            this.SuspendLayout();
            this.lstColumns.CheckOnClick = true;
            this.lstColumns.FormattingEnabled = true;
            this.lstColumns.Location = new Point(49, 12);
            this.lstColumns.Name = "lstColumns";
            this.lstColumns.Size = new Size(120, 124);
            this.lstColumns.TabIndex = 0;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(17, 199);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "Update";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(121, 199);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            this.chkAllFiles.AutoSize = true;
            this.chkAllFiles.Location = new Point(17, 163);
            this.chkAllFiles.Name = "chkAllFiles";
            this.chkAllFiles.Size = new Size(98, 17);
            this.chkAllFiles.TabIndex = 3;
            this.chkAllFiles.Text = "Apply to all files";
            this.chkAllFiles.UseVisualStyleBackColor = true;
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(208, 246);
            this.ControlBox = false;
            this.Controls.Add(this.chkAllFiles);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstColumns);
            this.Icon = (Icon) resources.GetObject("$this.Icon");
            this.Name = "ColumnsForm";
            this.Text = "Select Columns";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
