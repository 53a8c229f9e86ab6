/*
 * Edits one week-program line in a modal dialog. The constructor turns the caller's string array
 * into a stProgramWeekLine using the device value info. The Shown handler copies that struct into
 * the controls, and the OK handler reads the controls back into the same struct, clamping the set
 * value to the device limits. Cancel closes without touching the struct. Callers read GetOK after
 * the dialog closes and then GetProgWeekLine, which turns the struct back into a string array. The
 * weekday, time and track lists are filled on Shown, so their item order must keep matching the
 * enum and number order that OK relies on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Binder.fProgWeekEditLine
{
    /// <summary>
    /// Zum editieren einer Zeile
    /// </summary>
    public partial class BfProgWeekEditLine : Form
    {   //
        #region Add On form definitions                               ##############
        /***************************************************************************-*/
        private const string strFormTitle = "Edit Line";
        /***************************************************************************-*/
        #endregion Add On                                               #############

        #region Enums                                                 #############
        /***************************************************************************-*/
        /***************************************************************************-*/
        #endregion Enums                                                ###########

        #region Structs                                               #############
        /***************************************************************************-*/
        private Binder.ProgramWeek.BProgramWeek.stProgramWeekLine stLine;
        /***************************************************************************-*/
        #endregion Structs                                              ###########

        #region Variables                                             #############
        /***************************************************************************-*/
        private bool blOK;

        /// <summary>
        /// Device value info for this line: its current value gates the constructor and is the
        /// parse fallback, and its limits and unit drive ValueValidate.
        /// </summary>
        private Binder.ZALRONORDirect.BBCWDirect.stCANIDInfo stCANIDInfo;

        /// <summary>
        /// Fallback of 25, used both when the entered value is empty and when a limit string cannot
        /// be parsed.
        /// </summary>
        private decimal dcDefault = 25m;
        /***************************************************************************-*/
        #endregion Variables                                            ###########

        #region Get / Set                                             ##############
        public string[] GetProgWeekLine
        {
            // Converts the working struct; after Cancel this is the line as it was loaded, since
            // only OK writes the controls back.
            get { return Binder.ProgramWeek.Converter.BProgramWeekConverter.ConvertStructProgLine2StringProgLine(this.stLine); }
        }

        /// <summary>
        /// True only after OK was clicked; Cancel and closing the window leave it false.
        /// </summary>
        public bool GetOK
        {
            get { return this.blOK; }
        }
        /***************************************************************************-*/
        #endregion Get / Set                                            ###########

        #region Init                                                  ##############
        /// <summary>
        /// Initialisiert die Klasse
        /// </summary>
        /// <param name="strLine"></param>
        /// <param name="stCANID"></param>
        public BfProgWeekEditLine(string[] strLine, Binder.ZALRONORDirect.BBCWDirect.stCANIDInfo stCANID)
        {   // 
            this.InitializeComponent();
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Shown += new EventHandler(this.BfProgWeekEditLine_Shown);

            this.stCANIDInfo = stCANID;
            // A null line, or device info without a current value, makes the dialog close as soon as it is shown.
            if ((strLine == null) || (string.IsNullOrEmpty(this.stCANIDInfo.strValue)))
            {   // Keine oder fehlerhafte Daten
                this.Shown -= new EventHandler(this.BfProgWeekEditLine_Shown);   // no line to show
                this.Load += delegate { this.FormClose(); };
                return;
            }

            // The line is converted with the device's current value; stLine is the working copy
            // that SetValues shows and btOK_Click overwrites.
            this.stLine = Binder.ProgramWeek.Converter.BProgramWeekConverter.ConvertStringProgLineUser2StructProgLine(strLine, this.stCANIDInfo.strValue);
        }
        /***************************************************************************-*/
        #endregion Init                                                 ###########

        #region Form handling                                         ##############
        #region Form Init                                             #############
#pragma warning disable IDE1006 // Naming Styles
        private void BfProgWeekEditLine_Shown(object ob, EventArgs ee)
#pragma warning restore IDE1006 // Naming Styles
        {   // Wenn das Formular sichtbar ist
            // SetValues clears and refills every list before selecting, so running it again
            // discards edits not yet confirmed.
            this.SetValues(this.stLine);
        }
        /***************************************************************************-*/
        #endregion Form Init                                            ###########

        #region Form Dimensionen                                      #############
        private void SetFormTitle(int iLineNo)
        {
            // The enum member name is used as label text, so line number 7 gives the title "Edit
            // Line Number = 7".
            this.Text = strFormTitle + " " + Binder.ProgramWeek.BProgramWeek.enColumn.Number.ToString() + " = " + iLineNo.ToString();
        }
        /***************************************************************************-*/
        #endregion Form Dimensionen                                     ###########

        #region Form Handling                                         ##############
        #region Werte anzeigen                                        #############
        private void SetValues(Binder.ProgramWeek.BProgramWeek.stProgramWeekLine st)
        {   // 
            this.SetFormTitle(st.i32No);
            this.cbActive.Text = Binder.ProgramWeek.BProgramWeek.enColumn.Active.ToString();
            this.cbActive.Checked = st.blActive;
            this.SetWeekDay(st.enDayOfWeek);
            this.SetTime(st.dtTimeOfDay);
            this.tbValue.Text = st.strValue;
            this.lbValue.Text = Binder.ProgramWeek.BProgramWeek.enColumn.Value.ToString();
            this.SetTracks(st.blTracks);

        }

        private void SetTracks(bool[] blTracks)
        {   // Tracking benoetigt wird
            this.lbTracks.Text = "Tracks";
            // The returned hidden flag is not used here; btOK_Click later checks the visibility of
            // lbTracks instead.
            this.TrackFormControlsHidden(blTracks);
            this.cbT1.Text = Binder.ProgramWeek.BProgramWeek.enTrackNo.T1.ToString();
            this.cbT2.Text = Binder.ProgramWeek.BProgramWeek.enTrackNo.T2.ToString();
            this.cbT3.Text = Binder.ProgramWeek.BProgramWeek.enTrackNo.T3.ToString();
        }

        private void SetWeekDay(Enum enDayOfWeek)
        {   // 
            this.lbWeekday.Text = Binder.ProgramWeek.BProgramWeek.enColumn.Weekday.ToString();
            this.cbWeekday.Items.Clear();
            string[] strWeekdayValues = Enum.GetNames(typeof(Binder.ProgramWeek.BProgramWeek.enDayOfWeek));
            for (int u = 0; u < strWeekdayValues.Length; u++)
            {
                // Underscores in enum names are shown as " - ", so a name "A_B" appears as "A -
                // B". btOK_Click reverses this before parsing, which only round-trips if no name
                // already contains " - ".
                strWeekdayValues[u] = strWeekdayValues[u].Replace("_", " - ");
            }
            // Items follow enum declaration order, so the combo index must equal the position that
            // ValueByName returns for the current day.
            this.cbWeekday.Items.AddRange(strWeekdayValues);
            this.cbWeekday.SelectedIndex = Binder.Enums.BEnums.ValueByName(typeof(Binder.ProgramWeek.BProgramWeek.enDayOfWeek), enDayOfWeek.ToString(), 0, true);
        }

        private void SetTime(DateTime dtTimeOfDay)
        {   // 

            // cbHour
            this.lbHour.Text = "Hour";
            this.cbHour.Items.Clear();

            // Each list starts at 0 and counts up, so an item's index equals its number; the
            // selection by Hour, Minute and Second below relies on this.
            for (int u = 0; u < 24; u++)
            {
                // "D2" pads to two digits, so 7 becomes "07", which TimeComboBox2DateTime parses
                // back to 7.
                this.cbHour.Items.Add(u.ToString("D2"));
            }
            // cbMinutes
            this.lbMinutes.Text = "Minutes";
            this.cbMinutes.Items.Clear();

            for (int u = 0; u < 60; u++)
            {
                this.cbMinutes.Items.Add(u.ToString("D2"));
            }

            // cbSeconds
            this.lbSeconds.Text = "Seconds";
            this.cbSeconds.Items.Clear();

            for (int u = 0; u < 60; u++)
            {
                this.cbSeconds.Items.Add(u.ToString("D2"));
            }

            // Example: a time of 06:05:30 selects the items "06", "05" and "30".
            this.cbHour.SelectedIndex = dtTimeOfDay.Hour;
            this.cbMinutes.SelectedIndex = dtTimeOfDay.Minute;
            this.cbSeconds.SelectedIndex = dtTimeOfDay.Second;
        }



        /// <summary>
        /// Blendet die Tracks ein / aus
        /// </summary>
        /// <returns>true=Bearbeitung entfernt | false=Bearbeitung vorhanden</returns>
        private bool TrackFormControlsHidden(bool[] blTracks)
        {   // Tracks Eigenschaften verfuegnar machen?

            bool blTracksEnable = false;

            if (blTracks != null)
            {
                // Tracks are shown only when the array has exactly one entry per enTrackNo name; a
                // null array or any other length hides all four track controls and leaves the
                // check boxes unchanged.
                if (blTracks.Length == Enum.GetNames(typeof(Binder.ProgramWeek.BProgramWeek.enTrackNo)).Length)
                {   // Track Eigenschaften vorhanden
                    blTracksEnable = true;
                    // The three check boxes map to indices 0 to 2, so this assumes enTrackNo has
                    // three names.
                    this.cbT1.Checked = blTracks[0];
                    this.cbT2.Checked = blTracks[1];
                    this.cbT3.Checked = blTracks[2];
                }
            }

            this.cbT1.Visible = this.cbT2.Visible = this.cbT3.Visible = this.lbTracks.Visible = blTracksEnable;

            // Returns true when the track controls end up hidden.
            return !blTracksEnable;
        }
        /***************************************************************************-*/
        #endregion Werte anzeigen                                       ###########

        #region Events                                                #############
#pragma warning disable IDE1006 // Naming Styles
        private void btOK_Click(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
        {
            // Marks the result as accepted; the struct is then overwritten field by field from the
            // controls.
            this.blOK = true;

            // Alle Werte auslesen
            this.stLine.strValue = this.ValueValidate(this.tbValue.Text, this.stCANIDInfo.strValue);

            // The display text is turned back into the enum name; if it matches no name, Monday is
            // used.
            this.stLine.enDayOfWeek = Binder.Enums.BEnums.GetEnumOfEnums(typeof(Binder.ProgramWeek.BProgramWeek.enDayOfWeek), this.cbWeekday.Text.Replace(" - ","_"), Binder.ProgramWeek.BProgramWeek.enDayOfWeek.Monday, true);

            this.stLine.dtTimeOfDay = this.TimeComboBox2DateTime();

            this.stLine.blActive = this.cbActive.Checked;

            // Track flags are written only when the track controls were shown, so a line loaded
            // without a matching track array keeps its original blTracks.
            if (this.lbTracks.Visible == true)
            {
                string[] strTracks = Enum.GetNames(typeof(Binder.ProgramWeek.BProgramWeek.enTrackNo));
                if (this.stLine.blTracks == null)
                {
                    // A null or too short array is replaced by a new all-false array with one
                    // entry per enTrackNo name before indices 0 to 2 are written. A longer array
                    // is kept, and only its first three entries change.
                    this.stLine.blTracks = new bool[strTracks.Length];
                }
                if (stLine.blTracks.Length < strTracks.Length)
                {
                    this.stLine.blTracks = new bool[strTracks.Length];
                }
                this.stLine.blTracks[0] = this.cbT1.Checked;
                this.stLine.blTracks[1] = this.cbT2.Checked;
                this.stLine.blTracks[2] = this.cbT3.Checked;

            }

            // Closing ends the modal loop; the caller reads GetOK and GetProgWeekLine afterwards.
            this.FormClose();
        }

        private string ValueValidate(string strNewValue, string strDefaultValue)
        {
            // The input is first converted from the user's unit, using the float precision from
            // the option file, so the parsing and clamping below work on the converted string.
            Binder.Converter.Units.BConverterUnits.UnitCheckAndChangeUser2Internal(ref strNewValue, this.stCANIDInfo.enUnit, new Binder.XML.Option.BXMLOption().GetValue<int>(Binder.XML.Option.BXMLOption.enValue.i32FloatPrecision));

            // Empty input returns the 25 fallback directly, without clamping and without
            // conversion back to the user's unit.
            if (string.IsNullOrEmpty(strNewValue)) // default wert
            {
                return this.dcDefault.ToString();
            }

            // This local shadows the field: it is the line's current value, used when the new text
            // cannot be parsed.
            decimal dcDefault = Binder.Converter.BConverter.ConvertString<decimal>(strDefaultValue);

            decimal dcNewValue = Binder.Converter.BConverter.ConvertString<decimal>(strNewValue, dcDefault);
            decimal dcLimitLow = Binder.Converter.BConverter.ConvertString<decimal>(this.stCANIDInfo.strLimitLow, this.dcDefault);
            decimal dcLimitHigh = Binder.Converter.BConverter.ConvertString<decimal>(this.stCANIDInfo.strLimitHigh, this.dcDefault);

            // The low limit is checked first and the high limit second, so if low exceeds high the
            // result is the high limit. Example with limits 0 and 100: 150 becomes 100, -5 becomes
            // 0, and 42 stays 42.
            if (dcNewValue < dcLimitLow)
            {
                dcNewValue = dcLimitLow;
            }
            if (dcNewValue > dcLimitHigh)
            {
                dcNewValue = dcLimitHigh;
            }

            string strValue = Binder.Converter.BConverter.Convert2String(dcNewValue);

            // Converts the clamped value back into the user's unit before it is stored in the
            // line.
            Binder.Converter.Units.BConverterUnits.UnitCheckAndChangeInternal2UserView(ref strValue, this.stCANIDInfo.enUnit, new Binder.XML.Option.BXMLOption().GetValue<int>(Binder.XML.Option.BXMLOption.enValue.i32FloatPrecision));

            return strValue;
        }

        private DateTime TimeComboBox2DateTime()
        {
            // Starts from DateTime's default of midnight on 1 January of year 1, so only the time
            // of day carries meaning. For example, "07", "30" and "15" give 07:30:15 on that date.
            DateTime dt = new DateTime();

            // An empty combo text adds nothing, and text that does not parse uses the fallback
            // argument 0.
            if (!string.IsNullOrEmpty(this.cbHour.Text))
            {
                dt = dt.AddHours(Binder.Converter.BConverter.ConvertString<int>(this.cbHour.Text, 0));
            }
            if (!string.IsNullOrEmpty(this.cbMinutes.Text))
            {
                dt = dt.AddMinutes(Binder.Converter.BConverter.ConvertString<int>(this.cbMinutes.Text, 0));
            }
            if (!string.IsNullOrEmpty(this.cbSeconds.Text))
            {
                dt = dt.AddSeconds(Binder.Converter.BConverter.ConvertString<int>(this.cbSeconds.Text, 0));
            }

            return dt;
        }

#pragma warning disable IDE1006 // Naming Styles
        private void btCancel_Click(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
        {
            // Leaves blOK false and stLine as it was loaded.
            this.FormClose();
        }

        private void FormClose()
        {
            this.Close();
        }

#pragma warning disable IDE1006 // Naming Styles
        private void tbValue_TextChanged(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
        {
        }

#pragma warning disable IDE1006 // Naming Styles
        private void cbWeekday_SelectedIndexChanged(object sender, EventArgs e)
#pragma warning restore IDE1006 // Naming Styles
        {

        }
        #endregion Events                                               ###########

        #endregion Form Handling                                            #######
        /***************************************************************************-*/
        #endregion Form handling                                                ###
    }// END
}
