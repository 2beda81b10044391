/*
 * Two report tables built on RptTableBase from a SorTable and grid columns. One looks up the
 * OrgSorRID field index once and uses it to read that value from a row's string fields; the other
 * keeps the table's field count.
 */
using System.Windows.Forms;

namespace Core.BaseBroker.BaseSorBroker.SorCsApi
{
    public class KeyedRptTable : RptTableBase
    {
        private uint IOrgSorRID_;

        public KeyedRptTable(SorTable table, DataGridViewColumnCollection cols) :
            base(table, cols)
        {
            IOrgSorRID_ = table.Fields.NameFieldIndex("OrgSorRID");
        }

        public string GetOrgSorRID(string[] flds)
        {
            return GetValue(flds, IOrgSorRID_);
        }
    }

    public class DDSTable : RptTableBase
    {
        private uint FieldsCount_;

        public DDSTable(SorTable table, DataGridViewColumnCollection cols) :
            base(table, cols)
        {
            FieldsCount_ = table.Fields.Count;
        }

        public uint FieldsCount { get { return FieldsCount_; } }
    }
}
