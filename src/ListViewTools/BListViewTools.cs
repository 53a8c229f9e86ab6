/*
 * Row and cell helpers for the detail list views that show the week program tables. Rows are
 * addressed by index; a null cell text becomes an empty cell.
 */
using System.Windows.Forms;

namespace Binder.ListViewTools
{
    public static class BListViewTools
    {
        /// <summary>
        /// Sets the cells of row i32Row, adding the row where the table has none there.
        /// </summary>
        public static void TableAddRow(ref ListView lv, int i32Row, string[] strCells)
        {
            if (i32Row < lv.Items.Count)
                TableAddNewRow2SelectedItem(lv.Items[i32Row], strCells);
            else
                lv.Items.Add(NewItem(strCells));
        }

        /// <summary>
        /// Puts the text into one cell; with blAddRowIfMissing, missing rows are added first.
        /// </summary>
        public static void TableAddValue(ref ListView lv, int i32Column, int i32Row, string strText, bool blAddRowIfMissing)
        {
            while (blAddRowIfMissing && lv.Items.Count <= i32Row)
                lv.Items.Add(new ListViewItem());
            if (i32Row < 0 || i32Row >= lv.Items.Count)
                return;

            ListViewItem item = lv.Items[i32Row];
            while (item.SubItems.Count <= i32Column)
                item.SubItems.Add(string.Empty);
            item.SubItems[i32Column].Text = strText;
        }

        /// <summary>
        /// The cell texts of a row, or null where the row is missing.
        /// </summary>
        public static string[] RowGetAll(ListView lv, int i32Row)
        {
            if (i32Row < 0 || i32Row >= lv.Items.Count)
                return null;

            ListViewItem item = lv.Items[i32Row];
            string[] strCells = new string[item.SubItems.Count];
            for (int i = 0; i < strCells.Length; i++)
                strCells[i] = item.SubItems[i].Text;
            return strCells;
        }

        public static void RowDeleteByNo(ref ListView lv, int i32Row)
        {
            if (i32Row >= 0 && i32Row < lv.Items.Count)
                lv.Items.RemoveAt(i32Row);
        }

        public static void RowInsertByNo(ref ListView lv, int i32Row, string[] strCells)
        {
            if (strCells != null && i32Row >= 0 && i32Row <= lv.Items.Count)
                lv.Items.Insert(i32Row, NewItem(strCells));
        }

        public static void RowDeleteAll(ref ListView lv)
        {
            lv.Items.Clear();
        }

        /// <summary>
        /// Writes the cells into the item, adding the sub items it lacks.
        /// </summary>
        public static void TableAddNewRow2SelectedItem(ListViewItem item, string[] strCells)
        {
            for (int i = 0; i < strCells.Length; i++)
            {
                if (i < item.SubItems.Count)
                    item.SubItems[i].Text = strCells[i] ?? string.Empty;
                else
                    item.SubItems.Add(strCells[i] ?? string.Empty);
            }
        }

        private static ListViewItem NewItem(string[] strCells)
        {
            ListViewItem item = new ListViewItem();
            TableAddNewRow2SelectedItem(item, strCells);
            return item;
        }
    }
}
