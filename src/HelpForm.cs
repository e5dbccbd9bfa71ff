/*
 * Shows read-only help, loading the RTF resource into the text box on form load.
 */
namespace LogViewer
{
	using System;
	using System.Windows.Forms;
	
	public partial class HelpForm : Form
	{
		public HelpForm()
		{
			InitializeComponent();
		}
		
		void HelpFormLoad(object sender, EventArgs e)
		{
			helpText.Rtf = Properties.Resources.HelpText;
		}
	}
}
