/*
 * Starts the application as a single instance using a mutex named after the product name. The
 * first instance runs the main form, and any later one shows a message and exits. Startup
 * exceptions are written directly to the log file.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace GarnoNex
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                Boolean blfirstInstance;
                Mutex mutex1 = new Mutex(true, Application.ProductName, out blfirstInstance);

                if (blfirstInstance)
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    //Start Main form
                    Application.Run(new fBMain());
                }
                else
                {
                    MessageBox.Show(Application.ProductName + " is running. Only one instance possible.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                // Keeps the mutex reachable until Application.Run returns, so it cannot be
                // collected while the form is open.
                GC.KeepAlive(mutex1);
            }
            catch (Exception error)
            {
                new Binder.LogFile.BLogFile().LogEventsDirect2File(error);
            }
        }
    }
}
