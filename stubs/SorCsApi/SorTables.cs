// Stand-in for the table helpers of the order-routing (SOR) client library "SorApi" (its C#
// wrapper), which cannot be had here: the report-table base, the order/report tables, the tables
// manager that reads the sign-on result, and the account list. Only the members the broker code
// calls. Sign-on tables are named with a kind prefix that the manager strips: "REQ:" request
// tables (property "id" = request table ID), "ORD:" order tables, "RPT:" report tables.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Core.BaseBroker.BaseSorBroker.SorCsApi
{
    public class RptTableBase
    {
        public SorTable SorTable { get; private set; }

        /// <summary>
        /// cols, when given, gets one grid column per field of the table.
        /// </summary>
        public RptTableBase(SorTable table, DataGridViewColumnCollection cols)
        {
            SorTable = table;
            if (cols != null)
            {
                for (uint i = 0; i < table.Fields.Count; i++)
                {
                    string name = table.Fields.IndexField(i).Properties.Name;
                    cols.Add(name, name);
                }
            }
        }

        /// <summary>
        /// "" for an index past the values (or InvalidIndex).
        /// </summary>
        public static string GetValue(string[] flds, uint idx)
        {
            return idx < flds.Length ? flds[idx] : string.Empty;
        }
    }

    public class OrdTable : KeyedRptTable
    {
        public OrdTable(SorTable table) : base(table, null) { }
    }

    public class RptTable : KeyedRptTable
    {
        public RptTable(SorTable table) : base(table, null) { }
    }

    public class SorTablesManager
    {
        private readonly Dictionary<string, SorTable> reqTables_ = new Dictionary<string, SorTable>();
        private readonly Dictionary<string, OrdTable> ordTables_ = new Dictionary<string, OrdTable>();
        private readonly Dictionary<string, RptTable> rptTables_ = new Dictionary<string, RptTable>();

        public void ParseSgnResult(SorTaskResult result)
        {
            for (uint i = 0; i < result.TablesCount; i++)
            {
                SorTable table = result.IndexTable(i);
                string name = table.Properties.Name;
                if (name.Length <= 4 || name[3] != ':')
                    continue;
                string shortName = name.Substring(4);
                switch (name.Substring(0, 3))
                {
                    case "REQ": reqTables_[shortName] = table; break;
                    case "ORD": ordTables_[shortName] = new OrdTable(table); break;
                    case "RPT": rptTables_[shortName] = new RptTable(table); break;
                }
            }
        }

        /// <summary>
        /// Null for a name the sign-on result did not give.
        /// </summary>
        public OrdTable OrdTable(string name)
        {
            OrdTable table;
            return ordTables_.TryGetValue(name, out table) ? table : null;
        }

        public RptTable RptTable(string name)
        {
            RptTable table;
            return rptTables_.TryGetValue(name, out table) ? table : null;
        }

        /// <summary>
        /// An invalid (empty) table for a name the sign-on result did not give.
        /// </summary>
        public SorTable ReqTable(string name)
        {
            SorTable table;
            return reqTables_.TryGetValue(name, out table) ? table : SorTable.Invalid;
        }

        public bool TryGetReqTableID(string name, out string id)
        {
            SorTable table;
            id = reqTables_.TryGetValue(name, out table) ? table.Properties.Get("id") : string.Empty;
            return !string.IsNullOrEmpty(id);
        }
    }

    public class Acc
    {
        public string Key { get; private set; }
        public SorMktFlags MktFlag { get; private set; }
        public string CaType { get; private set; }
        public string CertDesc { get; private set; }

        internal Acc(string key, SorMktFlags mktFlag, string caType, string certDesc)
        {
            Key = key;
            MktFlag = mktFlag;
            CaType = caType;
            CertDesc = certDesc;
        }

        public override string ToString()
        {
            return string.Format("{0} mkt={1} cert={2}", Key, MktFlag, CertDesc);
        }
    }

    public class Accs
    {
        public List<Acc> Values { get; private set; } = new List<Acc>();

        /// <summary>
        /// Reads the account table (bkno, ivac, subac, mkt, catype, cert); the key has the
        /// AccRec.AccKey form "branch-account-sub". A later list replaces an earlier one.
        /// </summary>
        public void SorTableParser(SorTable table)
        {
            var values = new List<Acc>();
            SorFields f = table.Fields;
            for (uint rec = 0; rec < table.RecordsCount; rec++)
            {
                uint mkt;
                uint.TryParse(table.RecordField(rec, f.NameField("mkt")), out mkt);
                values.Add(new Acc(
                    AccRec.GenerateAccKey(table.RecordField(rec, f.NameField("bkno")), table.RecordField(rec, f.NameField("ivac")), table.RecordField(rec, f.NameField("subac"))),
                    (SorMktFlags)mkt,
                    table.RecordField(rec, f.NameField("catype")),
                    table.RecordField(rec, f.NameField("cert"))));
            }
            Values = values;
        }
    }
}
