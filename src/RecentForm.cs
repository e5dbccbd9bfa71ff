/*
 * Dialog for editing a list of recent files. The RecentItems setter inserts each entry at the top
 * and the getter reverses them again, so a set-then-get round trip keeps the caller's order. The
 * changed flag is set by Remove and Tidy, cleared by the setter, and consulted only by Cancel.
 * Save closes the dialog with OK through its designer-set DialogResult, while Cancel runs its own
 * confirmation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace LogViewer
{
    public class RecentForm : Form
    {
        /// <summary>
        /// True after Remove or Tidy; the setter resets it.
        /// </summary>
        private bool changed;

        private IContainer components;
        private CheckedListBox recentItems;
        private Panel cmdPanel;
        private Button btnCancel;
        private Button Save;
        private Panel topPanel;
        private Button btnSelInvert;
        private Button btnSelNone;
        private Button btnSelAll;
        private Panel listPanel;
        private Button btnRemove;
        private Button btnCheck;

        public RecentForm()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
        }

        public List<string> RecentItems
        {
            get
            {
                // Example: setting a, b, c displays c, b, a; getting walks c, b, a and inserts
                // each at index 0, giving a, b, c again.
                var recentList = new List<string>(recentItems.Items.Count);
                foreach (Object item in recentItems.Items)
                    recentList.Insert(0, item.ToString());
                return recentList;
            }
            set
            {
                recentItems.Items.Clear();
                foreach (string recentFile in value)
                    recentItems.Items.Insert(0, recentFile);
                changed = false;
            }
        }

        void BtnCancelClick(object sender, EventArgs e)
        {
            // Asks for confirmation only when the list was edited; any answer other than Yes
            // leaves the dialog open.
            if (changed && (MessageBox.Show("Recent file list has been changed. Are you sure you want to cancel?",
                    "Cancel Changes", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)) return;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        void BtnSelAllClick(object sender, EventArgs e)
        {
            for (int i = 0; i < recentItems.Items.Count; i++)
                recentItems.SetItemChecked(i, true);
        }

        void BtnSelNoneClick(object sender, EventArgs e)
        {
            for (int i = 0; i < recentItems.Items.Count; i++)
                recentItems.SetItemChecked(i, false);
        }

        void BtnSelInvertClick(object sender, EventArgs e)
        {
            for (int i = 0; i < recentItems.Items.Count; i++)
                recentItems.SetItemChecked(i, !recentItems.GetItemChecked(i));
        }
        void BtnRemoveClick(object sender, EventArgs e)
        {
            if (MessageBox.Show("Remove all checked files from list?", "Remove Files", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // The checked indices are copied first because removing items alters CheckedIndices
            // while it is being read.
            var toDelete = new int[recentItems.CheckedIndices.Count];
            int pos = 0;
            foreach (int i in recentItems.CheckedIndices)
                toDelete[pos++] = i;
            // Removing from the highest index down keeps the lower indices valid. Example: with
            // indices 1 and 3 checked, index 3 goes first, then index 1.
            for (pos = toDelete.Length-1; pos >= 0; pos--)
                recentItems.Items.RemoveAt(toDelete[pos]);
            changed = true;
            Refresh();
        }

        void BtnCheckClick(object sender, EventArgs e)
        {
            if (MessageBox.Show("Remove all missing files from list", "Check Files Exist", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            var toDelete = new List<int>();
            // Collects indices in ascending order, so the loop below removes them in reverse for
            // the same reason as in Remove.
            for (int i = 0; i < recentItems.Items.Count; i++)
            {
                var info = new FileInfo(recentItems.Items[i].ToString());
                if (!info.Exists)
                    toDelete.Add(i);
            }
            for (int i = toDelete.Count-1; i >= 0; i--)
            {
                recentItems.Items.RemoveAt(toDelete[i]);
            }
            // Set even when no file was missing, so a later Cancel will still prompt.
            changed = true;
            Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(RecentForm));
            this.recentItems = new System.Windows.Forms.CheckedListBox();
            this.cmdPanel = new System.Windows.Forms.Panel();
            this.btnRemove = new System.Windows.Forms.Button();
            this.Save = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.topPanel = new System.Windows.Forms.Panel();
            this.btnCheck = new System.Windows.Forms.Button();
            this.btnSelInvert = new System.Windows.Forms.Button();
            this.btnSelNone = new System.Windows.Forms.Button();
            this.btnSelAll = new System.Windows.Forms.Button();
            this.listPanel = new System.Windows.Forms.Panel();
            this.cmdPanel.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.listPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // recentItems
            // 
            this.recentItems.CheckOnClick = true;
            this.recentItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recentItems.FormattingEnabled = true;
            this.recentItems.Location = new System.Drawing.Point(0, 0);
            this.recentItems.Name = "recentItems";
            this.recentItems.Size = new System.Drawing.Size(466, 373);
            this.recentItems.TabIndex = 1;
            // 
            // cmdPanel
            // 
            this.cmdPanel.Controls.Add(this.btnRemove);
            this.cmdPanel.Controls.Add(this.Save);
            this.cmdPanel.Controls.Add(this.btnCancel);
            this.cmdPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.cmdPanel.Location = new System.Drawing.Point(0, 419);
            this.cmdPanel.Name = "cmdPanel";
            this.cmdPanel.Size = new System.Drawing.Size(466, 48);
            this.cmdPanel.TabIndex = 2;
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(13, 13);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(75, 23);
            this.btnRemove.TabIndex = 2;
            this.btnRemove.Text = "&Remove...";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.BtnRemoveClick);
            // 
            // Save
            // 
            this.Save.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Save.Location = new System.Drawing.Point(287, 13);
            this.Save.Name = "Save";
            this.Save.Size = new System.Drawing.Size(75, 23);
            this.Save.TabIndex = 1;
            this.Save.Text = "&Save";
            this.Save.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(368, 13);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.btnCheck);
            this.topPanel.Controls.Add(this.btnSelInvert);
            this.topPanel.Controls.Add(this.btnSelNone);
            this.topPanel.Controls.Add(this.btnSelAll);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(466, 46);
            this.topPanel.TabIndex = 3;
            // 
            // btnCheck
            // 
            this.btnCheck.Location = new System.Drawing.Point(368, 13);
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.Size = new System.Drawing.Size(75, 23);
            this.btnCheck.TabIndex = 3;
            this.btnCheck.Text = "&Tidy";
            this.btnCheck.UseVisualStyleBackColor = true;
            this.btnCheck.Click += new System.EventHandler(this.BtnCheckClick);
            // 
            // btnSelInvert
            // 
            this.btnSelInvert.Location = new System.Drawing.Point(175, 12);
            this.btnSelInvert.Name = "btnSelInvert";
            this.btnSelInvert.Size = new System.Drawing.Size(75, 23);
            this.btnSelInvert.TabIndex = 2;
            this.btnSelInvert.Text = "&Invert";
            this.btnSelInvert.UseVisualStyleBackColor = true;
            this.btnSelInvert.Click += new System.EventHandler(this.BtnSelInvertClick);
            // 
            // btnSelNone
            // 
            this.btnSelNone.Location = new System.Drawing.Point(94, 12);
            this.btnSelNone.Name = "btnSelNone";
            this.btnSelNone.Size = new System.Drawing.Size(75, 23);
            this.btnSelNone.TabIndex = 1;
            this.btnSelNone.Text = "&Deselect All";
            this.btnSelNone.UseVisualStyleBackColor = true;
            this.btnSelNone.Click += new System.EventHandler(this.BtnSelNoneClick);
            // 
            // btnSelAll
            // 
            this.btnSelAll.Location = new System.Drawing.Point(13, 13);
            this.btnSelAll.Name = "btnSelAll";
            this.btnSelAll.Size = new System.Drawing.Size(75, 23);
            this.btnSelAll.TabIndex = 0;
            this.btnSelAll.Text = "Select &All";
            this.btnSelAll.UseVisualStyleBackColor = true;
            this.btnSelAll.Click += new System.EventHandler(this.BtnSelAllClick);
            // 
            // listPanel
            // 
            this.listPanel.Controls.Add(this.recentItems);
            this.listPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listPanel.Location = new System.Drawing.Point(0, 46);
            this.listPanel.Name = "listPanel";
            this.listPanel.Size = new System.Drawing.Size(466, 373);
            this.listPanel.TabIndex = 4;
            // 
            // RecentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(466, 467);
            this.Controls.Add(this.listPanel);
            this.Controls.Add(this.topPanel);
            this.Controls.Add(this.cmdPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RecentForm";
            this.ShowIcon = false;
            this.Text = "Recent Log Files";
            this.cmdPanel.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            this.listPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
