/*
 * Shows a list of strings sorted alphabetically and returns the one the user picks. The
 * constructor copies the caller's array and remembers the preselected string, using an index that
 * refers to the unsorted order. On Shown the copy is sorted, the remembered string is looked up
 * again, and the list box is filled from that same sorted array, so list indices and array indices
 * stay equal. OK stores the selected string and sets the OK flag; Cancel only closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Binder.fListSelect
{
    /// <summary>
    /// Für die Auswahl in einer Liste 
    /// </summary>
    public partial class BfListSelect : Form
    {   //

        #region Structs and Enums                                     #############
        /***************************************************************************-*/
        private struct stListSelect
        {
            /// <summary>
            /// State shared by the constructor, Shown and OK: blOK is true only after OK,
            /// i32SelectedNo is an index into strList, and strSelectedString is the current choice,
            /// preset from the caller's index.
            /// </summary>
            public bool blOK;
            public int i32SelectedNo;
            public string strSelectedString;

            /// <summary>
            /// A private copy, so sorting never reorders the caller's array.
            /// </summary>
            public string[] strList;

        }
        /***************************************************************************-*/
        #endregion Structs and Enums                                    ###########

        #region Variables                                             #############
        /***************************************************************************-*/

        private stListSelect st;
        /***************************************************************************-*/
        #endregion Variables                                            ###########

        #region Get / Set                                             #############
        /// <summary>
        /// gibt das Ausgewählte Element zurueck
        /// </summary>
        public string GetSelectedString
        {
            get { return this.st.strSelectedString; }
        }

        public bool GetOK
        {
            get { return this.st.blOK; }
        }
        /***************************************************************************-*/
        #endregion Get / Set                                            ###########

        #region Init                                                  ##############
        /// <summary>
        /// Initialisiert das Formular
        /// </summary>
        /// <param name="strPathIcon">{null = kein Icon}</param>
        public BfListSelect(string strTitle, string strPathIcon, string[] strList, int i32Seleted)
        {
            // A null or empty list closes the dialog as soon as it is shown, so GetOK stays false and
            // GetSelectedString stays null.
            if (strList == null)
            {
                this.Load += delegate { this.CloseThis(); };
                return;
            }
            if(strList.Length == 0)
            {
                this.Load += delegate { this.CloseThis(); };
                return;
            }


            this.InitializeComponent();

            this.lbList.Items.Clear();

            if (strTitle == null)
            {
                strTitle = string.Empty;
            }
            this.Name = strTitle;
            this.Text = strTitle;

            // A null path means no icon, and a path to a missing file also leaves the icon
            // unchanged.
            if (strPathIcon == null)
            {
                strPathIcon = string.Empty;
            }
            else if (System.IO.File.Exists(strPathIcon))
            {
                Icon = new System.Drawing.Icon(strPathIcon);
            }

            this.st = new stListSelect();
            this.st.blOK = false;
            this.st.i32SelectedNo = 0;
            // The index is clamped into the list: with three items, -1 gives 0 and 7 gives 2.
            if (i32Seleted > 0)
            {
                this.st.i32SelectedNo = i32Seleted;
            }

            this.st.strList = new string[strList.Length];

            Array.Copy(strList, this.st.strList, strList.Length);

            if(this.st.i32SelectedNo >= this.st.strList.Length)
            {
                this.st.i32SelectedNo = this.st.strList.Length - 1;
            }

            // Stored as a string because the index refers to the unsorted order and no longer fits
            // after sorting in Shown.
            this.st.strSelectedString = this.st.strList[this.st.i32SelectedNo];


            this.Shown += new EventHandler(this.BfListSelect_Shown);
        }
        #endregion Init                                                 ###########

        #region Form Handling                                         ##############
        #region Form Events                                           #############
#pragma warning disable IDE1006 // Naming Styles
        private void BfListSelect_Shown(Object ob, EventArgs ea)
#pragma warning restore IDE1006 // Naming Styles
        {   // Wenn das Formular nach dem starten sichtbar geworden ist

            // Example: {"c","a","b"} with index 0 presets "c"; after sorting to {"a","b","c"}, the
            // lookup yields 2.
            Array.Sort(this.st.strList);
            this.st.i32SelectedNo = Binder.Arrays.BArrays.FindExactStringInArray(this.st.strSelectedString, this.st.strList);

            this.lbList.Items.AddRange(this.st.strList);
            this.lbList.Refresh();

            this.lbList.SelectedIndex = this.st.i32SelectedNo;
            // Double-click is wired only here, after the list is filled, and acts as OK.
            this.lbList.DoubleClick += new EventHandler(this.btOK_Click);
        }

        /***************************************************************************-*/

#pragma warning disable IDE1006 // Naming Styles
        private void btOK_Click(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
        {
            this.st.blOK = true;
            // Without a valid selection, OK keeps the preset string but still reports OK.
            if ((this.lbList.SelectedIndex >= 0) && (this.lbList.SelectedIndex < this.st.strList.Length))
            {
                this.st.i32SelectedNo = this.lbList.SelectedIndex;
                this.st.strSelectedString = this.st.strList[this.st.i32SelectedNo];
            }
            this.CloseThis();
        }

#pragma warning disable IDE1006 // Naming Styles
        private void btCancel_Click(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
        {
            // Cancel leaves blOK false, yet GetSelectedString still returns the preset, so callers
            // must check GetOK first.
            this.CloseThis();
        }

        private void CloseThis()
        {
            this.Close();
        }
        /***************************************************************************-*/
        #endregion Form Events                                          ###########

        #endregion Form Handling                                            #######
    }// END
}
