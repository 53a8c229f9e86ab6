/*
 * Shows a fixed-size dialog with a label and a text box that may be prefilled. OK sets a flag and
 * then closes the dialog, while Cancel only closes it. After the dialog closes, callers read GetOk
 * to learn which button was pressed and GetString for the typed text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Binder;

namespace Binder.fAskString
{
	public partial class BfAskString : Form
	{
		private bool blOk = false;
		public BfAskString(string strTitle, string strPathIcon, string strLableText, string strDefaultText)
		{
			Init(strTitle, strPathIcon, strLableText, strDefaultText);
		}
		public BfAskString(string strTitle, string strPathIcon, string strLableText)
		{
			Init(strTitle, strPathIcon, strLableText, null);
		}
		private void Init(string strTitle, string strPathIcon, string strLableText, string strDefaultText)
		{
			InitializeComponent();

			this.Name = strTitle;
			this.Text = strTitle;
			this.lbText.Text = strLableText;
			// The icon is loaded from a file path, so strPathIcon must name a readable icon file
			// when the dialog is built.
			this.Icon = new Icon(strPathIcon);
			this.tbText.Text = string.Empty;
			if (!string.IsNullOrEmpty(strDefaultText)) { tbText.Text = strDefaultText; }
		}
		public bool GetOk { get { return blOk; } }
		public string GetString 
		{ 
			get 
			{
				if (this.tbText.Text == null) { this.tbText.Text = string.Empty; }
				// Surrounding blanks are dropped, so "  Week1 " comes back as "Week1".
				return this.tbText.Text.Trim();
			} 
		}
		private void btOK_Click(object sender, EventArgs e)
		{
			blOk = true;
			ThisClose();
		}

		private void btCancel_Click(object sender, EventArgs e)
		{
			ThisClose();
		}

		private void ThisClose()
		{
			this.Close();
		}
	}
}
