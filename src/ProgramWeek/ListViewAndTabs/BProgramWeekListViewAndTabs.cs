/*
 * Fills WinForms list views with program lines read from wpg files, and clears list views and tab
 * pages again. Each filled list view ends with an "Add new ..." row after its data rows.
 */
using System;

namespace Binder.ProgramWeek.ListViewAndTabs
{
    public class BProgramWeekListViewAndTabs
    {
        public delegate void MessageEventDelegate(string strMessage);
        public static event MessageEventDelegate EventMessage;
        private void ThrowEventMessage(string strMessage)
        {
            if (EventMessage != null)
            {
                EventMessage(strMessage);
            }
        }

        /// <summary>
        /// Reads the wpg table for the parameter's CAN ID and adds each converted data row. With no
        /// paths or no table, nothing is added, not even the "Add new ..." row. i32ParameterNo == 0
        /// marks the first parameter, the only line GetProgramStepNewLine gives a track array.
        /// </summary>
        public void AddLinesToTabs(ref System.Windows.Forms.ListView lvPara,
                                   Binder.ZALRONORDirect.BBCWDirect.stCANIDInfo stCANIDInfoParameter,
                                   int i32ParameterNo,
                                   String[] strPathWpgFiles)
        {   
            if (strPathWpgFiles == null)
            {
                return;
            }

            string[][] strTable = new Binder.ProgramWeek.FileIO.BProgramWeekFileIO().GetParameterFile(stCANIDInfoParameter.i32CANID, strPathWpgFiles);
            if (strTable == null)
            {
                return; //No file, no table
            }
                        
            for (int iLineNo = 1; iLineNo < strTable.Length; iLineNo++) //First Line is Name and Unit
            {             

                //Convert 4x Fileparameter to uservalue
                String[] strTableSelection = Binder.ProgramWeek.Converter.BProgramWeekConverter.ConvertStringProgLineFileLine2UserLine(strTable[iLineNo], stCANIDInfoParameter, i32ParameterNo == 0); 

                // A row that converts to nothing is skipped, but iLineNo still advances, so each
                // row index follows its file position: file row 1 goes to list row 0.
                if (strTableSelection == null)
                {
                    continue;
                }
                if (strTableSelection.Length == 0)
                {
                    continue;
                }

                //Display in TAB
                Binder.ListViewTools.BListViewTools.TableAddRow(ref lvPara, iLineNo - 1, strTableSelection);
                lvPara.Refresh();
            }

            

            //Add line "Add new ..."
            AddAddNewLine(ref lvPara, strTable.Length - 1);

        }

        /// <summary>
        /// Writes the "Add new ..." text into column 0 of row iRow. A table with a header and three
        /// lines gives row 3, right after rows 0 to 2.
        /// </summary>
        public void AddAddNewLine(ref System.Windows.Forms.ListView lv, int iRow)
        {

            Binder.ListViewTools.BListViewTools.TableAddValue(ref lv, 0, iRow, ProgramWeek.BProgramWeek.GetAddNewLineString, true);
        }

        /// <summary>
        /// Empties, clears and disposes each list view, then nulls the caller's array through ref.
        /// Each stage has its own catch, so a failure with the list views still lets the tab pages
        /// be cleared.
        /// </summary>
        public void ClearTabsAndListViews(ref System.Windows.Forms.ListView[] lvPara, ref System.Windows.Forms.TabControl tbPara)
        {
            try
            {
                if (lvPara != null)
                {
                    for (int i = 0; i < lvPara.Length; i++)
                    {
                        //Now remove
                        lvPara[i].Controls.Clear();
                        lvPara[i].Clear();
                        lvPara[i].Dispose();
                    }

                    lvPara = null; //Array erase
                }
            }
            catch
            {

            }

            try
            {
                tbPara.TabPages.Clear();  //Delete all TABs                               
            }
            catch
            {

            }

        }
    }
}
