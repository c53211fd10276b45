/*
 * Sorts a DataGridView by a clicked header: the grid's rows are copied into a new DataTable,
 * sorted through its DataView, and the sorted copy is set as the grid's DataSource, after which
 * the header glyph is flipped so the next click reverses the order.
 */
using System.Windows.Forms;
using System.Data;

namespace Common
{
    /**
     * 自定义排序的dgv类(DataGridView)
     */
   public class DataGridViewSort
    {
        //单元格点击
        public static void dgv_Users_ColumnHeaderMouseClick(DataGridView dgv, DataGridViewCellMouseEventArgs e) {
            // Only columns set to programmatic sorting are handled; other columns are left alone.
            if (dgv.Columns[e.ColumnIndex].SortMode ==DataGridViewColumnSortMode.Programmatic) {
                // The sort key is the DataPropertyName, while dgvtodt names its columns from Tag
                // or HeaderText, so the sort finds the column only when these names agree.
                string ColumnName = dgv.Columns[e.ColumnIndex].DataPropertyName;
                switch (dgv.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection)
                {
                    case SortOrder.Ascending://如果当前是升序，则进行降序排序   
                        CustomSort(dgv,ColumnName, "desc");
                        dgv.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                        break;
                    case SortOrder.None:
                    case SortOrder.Descending://如果当前是乱序或降序，则进行升序排序
                        CustomSort(dgv,ColumnName, "asc");
                        dgv.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                        break;

                    default: break;
                }
            }
        }

        /**
         * 自己的排序方法 
         */
        private static void CustomSort(DataGridView dgv, string columnBindingName, string sortMode) {
            DataView dv = dgvtodt(dgv).DefaultView;
            dv.Sort = columnBindingName + " " + sortMode;
            // The grid is rebound to a fresh table from ToTable, so whatever DataSource it had
            // before is replaced by this copy.
            dgv.DataSource = dv.ToTable();
            dgv.Refresh();
        }

        /**排序过渡方法 */
        private static DataTable dgvtodt(DataGridView dgv) {
            DataTable tb = new DataTable();

            for (int i = 0; i < dgv.Columns.Count; i++)
            {
                DataColumn dc = new DataColumn();
                string colName = "";
                // A column's Tag, when set, names the table column in place of its header text.
                if (dgv.Columns[i].Tag == null)
                {
                    colName = dgv.Columns[i].HeaderText;
                }
                else
                {
                    colName = dgv.Columns[i].Tag.ToString();
                }
                
                dc.ColumnName = colName;
                // The grid column's value type is kept, so numbers and dates sort by value.
                if (dgv.Columns[i].ValueType != null)
                {
                    // DataColumn does not accept Nullable types, so a column typed int? becomes
                    // int.
                    dc.DataType = System.Nullable.GetUnderlyingType(dgv.Columns[i].ValueType) ?? dgv.Columns[i].ValueType;
                }
                tb.Columns.Add(dc);
            }

            for (int i = 0; i < dgv.Rows.Count; i++)
            {
                if (dgv.Rows[i].IsNewRow) { continue; } //新行占位不是数据
                DataRow dr = tb.NewRow();
                for (int j = 0; j < dgv.Columns.Count; j++)
                {
                    dr[j] = dgv.Rows[i].Cells[j].Value;//填充值
                }
                tb.Rows.Add(dr);
            }
            return tb;
        }

    }
}
