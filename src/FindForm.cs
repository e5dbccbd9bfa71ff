/*
 * Collects a search text and an optional directory choice, and hands the text to the owning
 * MainForm's Find. The checkbox toggles directory mode through SetSearchDir, which opens the
 * folder dialog when no directory is stored yet, and the link lets the user pick again.
 */
using System;
using System.Windows.Forms;

namespace LogViewer
{
	public partial class FindForm : Form
	{
		private string searchDirectory;
		private readonly MainForm mainForm;
		
		public FindForm(MainForm parent)
		{
			InitializeComponent();
			mainForm = parent;
			searchDirectory = "";
			SetSearchDir(false);
		}
		
		public new void Show()
		{
			base.Show(mainForm);
		}
		
		void BtnCloseClick(object sender, EventArgs e)
		{
			Hide();
		}
		
		void SetSearchDir(bool search)
		{
			lnkSearchDirectory.Enabled = search;
			if(search && string.IsNullOrEmpty(searchDirectory))
				SelectDirectory();
			// If the dialog was cancelled with no directory stored, the link shows empty text.
			lnkSearchDirectory.Text = search ? searchDirectory : "[none]";				
		}
		
		void SelectDirectory()
		{
			if(!String.IsNullOrEmpty(searchDirectory))
				folderBrowserDialog.SelectedPath = searchDirectory;
			if(folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
				searchDirectory = folderBrowserDialog.SelectedPath;
		}
		
		void BtnFindClick(object sender, EventArgs e)
		{
			// Calls Find only for non-empty text when directory mode is off or no directory is
			// stored.
			if(!"".Equals(txtFind.Text))
				if(!chkSearchDirectory.Checked || string.IsNullOrEmpty(searchDirectory))
					mainForm.Find(txtFind.Text);
		}
		
		void ChkSearchDirectoryCheckedChanged(object sender, EventArgs e)
		{
			SetSearchDir(chkSearchDirectory.Checked);
		}
		
		void lnkSearchDirectory_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			SelectDirectory();
			lnkSearchDirectory.Text = searchDirectory;
		}
	}
}
