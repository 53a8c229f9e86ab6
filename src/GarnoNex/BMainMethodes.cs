/*
 * Turns list views into jagged string arrays and manages the program-week list views: builds a
 * default table, sets up and sizes its columns, edits the selected row in a dialog and inserts a
 * new row after it. The two static converters give one outer entry per list view, so the outputs
 * line up with the input array. TableStartUp rebuilds columns from the program-week column enum
 * and then calls TableResized, which sizes each column through GetColumnWidth. Column positions in
 * the list view must follow the enum order, since sizing indexes columns by enum position.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace GarnoNex
{
    class BMainMethodes
    {
        /// <summary>
        /// Methode from EventHandler.
        /// </summary>
        /// <param name="strMessage">The string message.</param>
        public delegate void MessageEventDelegate(string strMessage);
        /// <summary>
        /// Subscribers get string messages through ThrowEventMessage, which raises the event only
        /// when at least one handler is attached.
        /// </summary>
        public static event MessageEventDelegate EventMessage;
        
        /// <summary>
        /// Throw Event for inform anybody about a String message.
        /// </summary>
        /// <param name="strMessage">The String message.</param>
        private static void ThrowEventMessage(String strMessage)
        {
            // With no handlers the event field is null, and calling it would throw a
            // NullReferenceException.
            if (EventMessage != null)
            {
                EventMessage(strMessage);
            }
        }
        /// <summary>
        /// Convert list view items to string array.
        /// </summary>
        /// <param name="lvPara">List view array</param>
        /// <returns>Items of each list view without the last line.</returns>
        public static String[][][] ConvertListViewItems2StringArray(ListView[] lvPara)
        {
            String[][][] strItems = new String[lvPara.Length][][];
            for (int j = 0; j < strItems.Length; j++)
            {
                // The last row of each list view is left out, so three items give two rows. A list
                // view with no items gives a length of -1, which throws.
                strItems[j] = new String[lvPara[j].Items.Count - 1][];
                for (int i = 0; i < strItems[j].Length; i++)
                {
                    strItems[j][i] = new String[lvPara[j].Items[i].SubItems.Count];
                    // Rows with zero or one subitem keep their allocated array but get no texts,
                    // so a single-column row comes back as a one-element array holding null.
                    if (strItems[j][i].Length <= 1)
                    {
                        continue;
                    }
                    for (int k = 0; k < strItems[j][i].Length; k++)
                    {
                        strItems[j][i][k] = lvPara[j].Items[i].SubItems[k].Text;
                    }
                }
            }
            return strItems;
        }
        /// <summary>
        /// Convert list view headers to string array.
        /// </summary>
        /// <param name="lvPara">List view array</param>
        /// <returns>Column texts of each list view.</returns>
        public static String[][] ConvertListViewsHeader2StringArray(ListView[] lvPara)
        {
            // Column texts are copied in display order, one array per list view.
            String[][] strHeader = new String[lvPara.Length][];
            for (int j = 0; j < strHeader.Length; j++)
            {
                strHeader[j] = new String[lvPara[j].Columns.Count];
                for (int i = 0; i < strHeader[j].Length; i++)
                {
                    strHeader[j][i] = lvPara[j].Columns[i].Text;
                }
            }
            return strHeader;
        }

        /// <summary>
        /// Sets one width for each name in the column enum, so the list view needs at least that
        /// many columns or the index throws. Each width is a share of the list view's current
        /// width.
        /// </summary>
        public void TableResized(ref ListView lv)
        {
            String[] strItems = Enum.GetNames(typeof(Binder.ProgramWeek.BProgramWeek.enColumn));
            for (int i = 0; i < strItems.Length; i++)
            {
                lv.Columns[i].Width = GetColumnWidth(lv.Size, i);
            }
        }

        /// <summary>
        /// Builds an unbound details view with three untitled columns (160, 139 and 254 pixels
        /// wide) and three placeholder rows. The view is named "lvTable" and placed at (3,3) with
        /// size 770 by 284.
        /// </summary>
        public ListView GetListViewTableNewDefault()
        {
            ColumnHeader chName = new ColumnHeader();
            ColumnHeader chValue = new ColumnHeader();
            ColumnHeader chComment = new ColumnHeader();

            chName.Width = 160;
            chValue.Width = 139;
            chComment.Width = 254;

            ListViewItem item1 = new ListViewItem("ListViewItem0");
            ListViewItem item2 = new ListViewItem("ListViewItem1");
            ListViewItem item3 = new ListViewItem("ListViewItem2");

            ListView lvNew = new ListView();
            lvNew.BackColor = System.Drawing.SystemColors.Window;
            lvNew.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { chName, chValue, chComment });
            lvNew.FullRowSelect = true;
            lvNew.GridLines = true;
            lvNew.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvNew.HideSelection = false;
            lvNew.Items.AddRange(new ListViewItem[] { item1, item2, item3 });
            lvNew.Location = new System.Drawing.Point(3, 3);
            lvNew.MultiSelect = false;
            lvNew.Name = "lvTable";
            lvNew.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lvNew.Size = new System.Drawing.Size(770, 284);
            lvNew.TabIndex = 3;
            lvNew.UseCompatibleStateImageBehavior = false;
            lvNew.View = System.Windows.Forms.View.Details;

            return lvNew;
        }

        public void LineEdit(ref ListView lv, Binder.ZALRONORDirect.BBCWDirect.stCANIDInfo stCANIDInfo)
        {
            if (lv.Items.Count < 1)
            {
                return;
            }
            // The first row sets the expected column count, and the selected row must have at
            // least that many subitems to be edited.
            int iMax = lv.Items[0].SubItems.Count;

            if (iMax <= 0)
            {
                return;
            }

            if (lv.SelectedItems == null || lv.SelectedItems.Count < 1)
            {
                return;
            }

            if (lv.SelectedItems[0] == null)
            {
                return;
            }

            if (lv.SelectedItems[0].SubItems == null)
            {
                return;
            }

            if (lv.SelectedItems[0].SubItems[0] == null)
            {
                return;
            }

            if (lv.SelectedItems[0].SubItems.Count < iMax)
            {
                return;
            }

            String[] strList = new String[iMax];
            for (int i = 0; i < strList.Length; i++)
            {
                strList[i] = lv.SelectedItems[0].SubItems[i].Text;
                // Null texts become empty strings, so the dialog always gets a value for each
                // column.
                if (String.IsNullOrEmpty(strList[i]))
                {
                    strList[i] = String.Empty;
                }
            }
            Binder.fProgWeekEditLine.BfProgWeekEditLine fProgWeekEditLine = new Binder.fProgWeekEditLine.BfProgWeekEditLine(strList, stCANIDInfo);
            // The dialog is modal, so the code below runs only after it closes. When GetOK is
            // false, the row stays unchanged.
            fProgWeekEditLine.ShowDialog();

            if (!fProgWeekEditLine.GetOK)
            {
                return;
            }

            strList = fProgWeekEditLine.GetProgWeekLine;
            for (int i = 0; i < strList.Length; i++)
            {
                // An empty returned value does not overwrite the cell, so its old text remains.
                if (!String.IsNullOrEmpty(strList[i]))
                {
                    lv.SelectedItems[0].SubItems[i].Text = strList[i];
                }
            }
        }

        /// <summary>
        /// The list view's name is parsed as an index into stProgWeekLines, and -1 is the fallback
        /// when parsing fails. The new row is built from the first selected index, its column 1
        /// value is converted from the internal unit to the user's view, and the row is written
        /// into the selected item before a new add-line goes below it.
        /// </summary>
        public void LineAddNew(ref ListView lv, Binder.ProgramWeek.BProgramWeek.stProgramWeekLine[] stProgWeekLines, Binder.ZALRONORDirect.BBCWDirect.stCANIDInfo stCANID)
        {
            try
            {
                Int32 iCANID = Binder.Converter.BConverter.ConvertString2Int32(lv.Name, -1);
                if (iCANID < 0)
                {
                    return;
                }

                String[] szNewRow = Binder.ProgramWeek.BProgramWeek.GetProgramNewLine(lv.SelectedIndices[0], stProgWeekLines[iCANID]);
                if (szNewRow == null)
                {
                    return;
                }

                // Column 1 is converted using the float precision from the options. A true result
                // stops the insertion.
                if (Binder.Converter.Units.BConverterUnits.UnitCheckAndChangeInternal2UserView(ref szNewRow[1], stCANID.enUnit, new Binder.XML.Option.BXMLOption().GetValue<Int32>(Binder.XML.Option.BXMLOption.enValue.i32FloatPrecision)))
                {
                    return;
                }

                Binder.ListViewTools.BListViewTools.TableAddNewRow2SelectedItem(lv.SelectedItems[0], szNewRow);
                // The add-line goes one position below the selected row.
                new Binder.ProgramWeek.ListViewAndTabs.BProgramWeekListViewAndTabs().AddAddNewLine(ref lv, lv.SelectedIndices[0] + 1);
            }
            catch (Exception err)
            {
                // Any failure, such as having no selected row or an index out of range, is logged
                // here and not rethrown.
                new Binder.LogFile.BLogFile().LogEvents(err);
            }
        }
        
        /// <summary>
        /// Columns are cleared and rebuilt with each enum name as both key and header text. With
        /// blIncludeTracks false, the T1, T2 and T3 substrings are then removed from every header.
        /// </summary>
        public void TableStartUp(ref ListView lv, Boolean blIncludeTracks)
        {
            //Create muster table from enum
            String[] strColumns = Enum.GetNames(typeof(Binder.ProgramWeek.BProgramWeek.enColumn));
            Int32 iColumns = strColumns.Length;

            //Clear the columns of the list view
            lv.Columns.Clear();

            //Add Columns from string array
            for (Int32 i = 0; i < iColumns; i++)
            {
                lv.Columns.Add(strColumns[i], strColumns[i]);
            }
            //Set column width
            TableResized(ref lv);
            // Redraws the list view so the new widths show before the headers are renamed.
            lv.Refresh();

            //Exclude Tracks
            if (blIncludeTracks == false)
            {
                for (Int32 i = 0; i < iColumns; i++)
                {
                    lv.Columns[i].Text = lv.Columns[i].Text.Replace(Binder.ProgramWeek.BProgramWeek.enColumn.T1.ToString(), String.Empty);
                    // Name is read from Text after the T1 removal, and each later pair repeats
                    // this, so Name ends equal to Text with T1, T2 and T3 all removed.
                    lv.Columns[i].Name = lv.Columns[i].Text.Replace(Binder.ProgramWeek.BProgramWeek.enColumn.T1.ToString(), String.Empty);
                    lv.Columns[i].Text = lv.Columns[i].Text.Replace(Binder.ProgramWeek.BProgramWeek.enColumn.T2.ToString(), String.Empty);
                    lv.Columns[i].Name = lv.Columns[i].Text.Replace(Binder.ProgramWeek.BProgramWeek.enColumn.T2.ToString(), String.Empty);
                    lv.Columns[i].Text = lv.Columns[i].Text.Replace(Binder.ProgramWeek.BProgramWeek.enColumn.T3.ToString(), String.Empty);
                    lv.Columns[i].Name = lv.Columns[i].Text.Replace(Binder.ProgramWeek.BProgramWeek.enColumn.T3.ToString(), String.Empty);
                }
            }
        }

        /// <summary>
        /// Get the with of the column.
        /// </summary>
        /// <param name="szListViewSize">Size of List view.</param>
        /// <param name="iNoColumn">Of number.</param>
        /// <returns>Width as Int32.</returns>
        private Int32 GetColumnWidth(Size szListViewSize, Int32 iNoColumn)
        {
            // The percentage for the column is scaled to the list view width and rounded. For
            // example, 770 pixels at 25 percent gives 192.5, which Math.Round rounds to the even
            // value 192. The percentage array needs one entry for each enum column.
            return (Int32)Math.Round(szListViewSize.Width * (Binder.ProgramWeek.BProgramWeek.iColumnProportinalWide[iNoColumn] / 100f));
        }
    }
}
