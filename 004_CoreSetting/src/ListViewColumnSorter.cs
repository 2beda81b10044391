using System.Collections;
using System.Windows.Forms;

namespace Core.Setting
{
    /// <summary>
    /// Sorts ListView rows by the text of one column, in the given order. SortOrder.None leaves
    /// the rows as they are.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        public int SortColumn { get; set; }
        public SortOrder Order { get; set; } = SortOrder.None;

        public int Compare(object x, object y)
        {
            string textX = ColumnText(x as ListViewItem);
            string textY = ColumnText(y as ListViewItem);
            int result = string.Compare(textX, textY);
            if (Order == SortOrder.Ascending)
                return result;
            if (Order == SortOrder.Descending)
                return -result;
            return 0;
        }

        private string ColumnText(ListViewItem item)
        {
            if (item == null || SortColumn >= item.SubItems.Count)
                return "";
            return item.SubItems[SortColumn].Text;
        }
    }
}
