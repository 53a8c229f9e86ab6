/*
 * Modal message windows of the library. ShowWindowOKCancelBottom remembers whether OK was pressed;
 * callers read GetOK after the window has closed.
 */
using System;
using System.Windows.Forms;

namespace Binder.MessageWindow
{
    public class BMessageWindow
    {
        private bool blOK;

        public bool GetOK
        {
            get { return blOK; }
        }

        public void ShowWindowOKBottom(string strMessage)
        {
            blOK = MessageBox.Show(strMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information) == DialogResult.OK;
        }

        public void ShowWindowOKCancelBottom(string strMessage)
        {
            blOK = MessageBox.Show(strMessage, Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;
        }

        public void ShowWindowError(string strMessage)
        {
            MessageBox.Show(strMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void ShowWindowError(Exception ex)
        {
            ShowWindowError(ex.Message);
        }
    }
}
