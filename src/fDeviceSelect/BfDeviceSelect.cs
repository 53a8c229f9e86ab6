/*
 * Lets the user pick a device found on the network and hands back its address. Once the form is
 * shown, a one-shot timer starts the first search. The search fills the list box from the TCP/IP
 * helper and preselects the entry that matches the address given through SetIPBevor. OK, or a
 * double-click in the list, cuts the address out of the chosen entry into strIPServer and sets
 * blOK before closing. Cancel closes with blOK false.
 */
using System;
using System.Windows.Forms;

namespace Binder.fDeviceSelect
{
    public partial class BfDeviceSelect : Form
    {
        #region Variables                                             #############
        private bool blOK;

        /// <summary>
        /// Holds the preset address until OK replaces it with the chosen one, so after Cancel
        /// GetIPOnly still returns the preset.
        /// </summary>
        private string strIPServer; // Ergebnis

        /// <summary>
        /// Exists only between Shown and the first tick.
        /// </summary>
        private Timer ftTimerInit;

        #region Get / Set                                             ##############
        public bool GetOK
        {
            get { return blOK; }
        }

        /// <summary>
        /// gibt ausschließlich die IP-Adresse des Servers zurück
        /// </summary>
        public string GetIPOnly
        {
            get { return this.strIPServer; }
        }

        /// <summary>
        /// Must be set before the dialog is shown, since the first search reads it to choose the
        /// preselected entry.
        /// </summary>
        public string SetIPBevor
        {
            set
            {
                this.strIPServer = value;
                if (this.strIPServer != null)
                {
                    // Surrounding blanks are trimmed and a blank result becomes null, so "  " and
                    // "" both mean no preset.
                    this.strIPServer = this.strIPServer.Trim();
                    if (string.IsNullOrEmpty(this.strIPServer))
                    {
                        this.strIPServer = null;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the whole list entry as shown, not just the address that GetIPAddress extracts.
        /// </summary>
        public string GetSelectedDevice
        {
            get 
            { if (this.lbDevices.SelectedItem == null)
                {
                    return null;
                }
            
            return this.lbDevices.SelectedItem.ToString(); }
        }

        #endregion Get / Set                                            ###########
        #endregion Variables                                            ###########

        #region Init                                                  ##############
        /// <summary>
        /// Initialisiert die Form mit der Serverkonfiguration
        /// </summary>
        /// <param name="strFTPServerBevor">{null = vom BfDeviceSelect}</param>
        public BfDeviceSelect(string strFTPServerBevor)
        {
            InitializeComponent();

            // OK stays disabled until the first search has run.
            this.btOK.Enabled = false;

            this.Refresh();



            this.Shown += new EventHandler(this.BfDeviceSelect_Shown);
            // A double-click in the list runs the same handler as OK.
            this.lbDevices.MouseDoubleClick += new MouseEventHandler(this.btOK_Click);
        }

        #endregion Init

        #region Form Handling                                         ##############
        #region Form Events                                           #############

        /// <summary>
        /// Init nach Forminit
        /// </summary>
        private void InitFormTimer()
        {
            // One-shot 100 ms timer: the Shown handler returns first, so the window can finish
            // painting before the search runs on the UI thread.
            ftTimerInit = new Timer();
            ftTimerInit.Interval = 100; // 100ms
            ftTimerInit.Tick += new EventHandler(ftTimerInit_Tick);
            ftTimerInit.Start();
        }
        /***************************************************************************-*/

#pragma warning disable IDE1006 // Naming Styles
        private void ftTimerInit_Tick(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
        {   // 
            // Stopped before the search so the tick fires only once.
            ftTimerInit.Stop();
            this.btDeviceSearch_Click(this, new EventArgs());
            ftTimerInit = null;
        }
        /***************************************************************************-*/

#pragma warning disable IDE1006 // Naming Styles
        private void BfDeviceSelect_Shown(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
        {   // 
            this.InitFormTimer();
        }
        /***************************************************************************-*/


        private bool AddDevices2List()
        {   // Geräte im Netzwerk suchen und in die ListBox schreiben
            lbDevices.Items.Clear();
            // Each Refresh repaints at once, so "Searching devices ..." is visible while the query
            // below runs on the UI thread.
            this.lbDevices.Refresh();
            lbDevices.Items.Add("Searching devices ...");
            this.lbDevices.Refresh();
            Binder.TCPIP.BTCPIP tcpip = new TCPIP.BTCPIP();

            string[] strDevices = tcpip.GetZALRONORDirect;

            lbDevices.Items.Clear();

            // A null result leaves a single "No devices found" entry in the list.
            if (strDevices == null)
            {
                lbDevices.Items.Add("No devices found");
                return true;
            }

            for (int u = 0; u < strDevices.Length; u++)
            {
                // Null and empty entries are skipped.
                if (strDevices[u]!= null)
                {
                    {
                        if (!string.IsNullOrEmpty(strDevices[u]))
                        {
                            {
                                lbDevices.Items.Add(strDevices[u]);
                                this.Refresh();
                            }
                        }
                    }
                }
            }

            int iFoundSelectedIP = 0;
            // The preset address is searched for in the listed entries; when it is null or not
            // found, the first entry is selected.
            string[] strListed = new string[lbDevices.Items.Count];
            lbDevices.Items.CopyTo(strListed, 0);
            iFoundSelectedIP = Binder.Arrays.BArrays.FindFirstStringPartinStringArray(this.strIPServer, strListed);

            if (iFoundSelectedIP < 0)
            {
                iFoundSelectedIP = 0;
            }

            if (lbDevices.Items.Count == 0)
            {
                return true;
            }
            this.lbDevices.SelectedIndex = iFoundSelectedIP; // Voreingestellten Wert anzeigen

            // With no device listed true is returned, so btDeviceSearch_Click leaves OK disabled.
            return false;
        }
        /***************************************************************************-*/

        /// <summary>
        /// Wird benoetigt, um die IP Adresse aus Device Wording zu extrahieren
        /// </summary>
        /// <param name="ob">lbDevices.SelectedItem</param>
        /// <returns></returns>
        private string GetIPAddress(object ob)
        {
            if (ob == null)
            {
                return null;
            }

            string strIPwoNumber = null;
            try
            {
                strIPwoNumber = ob.ToString();

            }
            catch
            {
                return null;
            }
            if (string.IsNullOrEmpty(strIPwoNumber))
            {
                return null;
            }

            // Takes the text before the first space, lowercases it and removes the "ip:" prefix;
            // an entry "IP:abc Unit" gives "abc".
            string[] strIPwithNumber = strIPwoNumber.Split(new char[] { ' ' });
            if (strIPwithNumber == null)
            {
                return null;
            }
            if (strIPwithNumber.Length == 0)
            {
                return null;
            }

            return strIPwithNumber[0].ToLower().Replace("ip:",string.Empty);
        }

#pragma warning disable IDE1006 // Naming Styles
        private void btOK_Click(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
        {
            // Without a selection, OK does nothing and the dialog stays open.
            if(this.lbDevices.SelectedItem == null)
            {
                return;
            }

            this.strIPServer = this.GetIPAddress(this.lbDevices.SelectedItem);

            this.blOK = true;

            this.CloseThis();
        }
        /***************************************************************************-*/

#pragma warning disable IDE1006 // Naming Styles
        private void btCancel_Click(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
        {
            this.blOK = false;
            this.CloseThis();
        }
        /***************************************************************************-*/

        private void CloseThis()
        {
            this.Close();
        }
        /***************************************************************************-*/


#pragma warning disable IDE1006 // Naming Styles
        private void btDeviceSearch_Click(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
        {
            // Also run by the init timer's first tick.
            this.btOK.Enabled = !this.AddDevices2List();
        }
        /***************************************************************************-*/
        #endregion Form Events                                          ###########
        #endregion Form Handling                                            #######
    }// END
}
