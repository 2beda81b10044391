// Stand-in for the result part of the order-routing (SOR) client library "SorApi" (its C# wrapper
// over the native x64 library), which cannot be had here: the sign-on and task results, their
// tables, fields and properties. Only the members the broker code calls. A result is parsed from
// its text, as SorServer.cs (the stand-in of the broker's SOR server) writes it:
//   line 0            WorkID
//   "\x02" name [\x01 key=value]...   starts a table (name and properties)
//   next line         field names, split by \x01
//   following lines   records, values split by \x01, up to the next table line
using System.Collections.Generic;
using System.Linq;

namespace Core.BaseBroker.BaseSorBroker.SorCsApi
{
    public class SorProperties
    {
        private readonly Dictionary<string, string> values_ = new Dictionary<string, string>();

        public string Name { get; private set; }

        internal SorProperties(string name)
        {
            Name = name;
        }

        internal void Set(string key, string value)
        {
            values_[key] = value;
        }

        /// <summary>
        /// An absent property gives "".
        /// </summary>
        public string Get(string key)
        {
            string value;
            return values_.TryGetValue(key, out value) ? value : string.Empty;
        }
    }

    public class SorField
    {
        public const uint InvalidIndex = 0xffffffff;

        public uint Index { get; private set; }
        public SorProperties Properties { get; private set; }

        internal SorField(uint index, string name)
        {
            Index = index;
            Properties = new SorProperties(name);
        }
    }

    public class SorFields
    {
        private readonly List<SorField> fields_ = new List<SorField>();

        internal SorFields(IEnumerable<string> names)
        {
            foreach (var name in names)
                fields_.Add(new SorField((uint)fields_.Count, name));
        }

        public uint Count { get { return (uint)fields_.Count; } }

        public SorField IndexField(uint index)
        {
            return index < fields_.Count ? fields_[(int)index] : null;
        }

        /// <summary>
        /// Null when the table has no such field.
        /// </summary>
        public SorField NameField(string name)
        {
            return fields_.FirstOrDefault(f => f.Properties.Name == name);
        }

        public uint NameFieldIndex(string name)
        {
            var field = NameField(name);
            return field == null ? SorField.InvalidIndex : field.Index;
        }

        public SorField this[string name] { get { return NameField(name); } }
    }

    public class SorTable
    {
        internal static readonly SorTable Invalid = new SorTable(null, new string[0]);

        private readonly List<string[]> records_ = new List<string[]>();

        public SorProperties Properties { get; private set; }
        public SorFields Fields { get; private set; }

        internal SorTable(SorProperties properties, IEnumerable<string> fieldNames)
        {
            Properties = properties;
            Fields = new SorFields(fieldNames);
        }

        internal void AddRecord(string[] values)
        {
            records_.Add(values);
        }

        /// <summary>
        /// A table asked for by a name or index the result does not hold.
        /// </summary>
        public bool IsInvalid { get { return Properties == null; } }

        public uint RecordsCount { get { return (uint)records_.Count; } }

        /// <summary>
        /// "" for a record or field out of range.
        /// </summary>
        public string RecordIndexField(uint rec, uint fld)
        {
            if (rec >= records_.Count || fld >= records_[(int)rec].Length)
                return string.Empty;
            return records_[(int)rec][fld];
        }

        public string RecordField(uint rec, SorField field)
        {
            return field == null ? string.Empty : RecordIndexField(rec, field.Index);
        }
    }

    public class SorTaskResult
    {
        internal const char TableMark = (char)2;
        internal const char Split = (char)1;

        private readonly List<SorTable> tables_ = new List<SorTable>();

        public string WorkID { get; private set; }
        public string OrigResult { get; private set; }

        internal SorTaskResult(string origResult)
        {
            OrigResult = origResult;
            string[] lines = origResult.Split('\n');
            WorkID = lines[0];
            SorTable table = null;
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length > 0 && lines[i][0] == TableMark)
                {
                    // The table line, then its field line.
                    string[] head = lines[i].Substring(1).Split(Split);
                    var props = new SorProperties(head[0]);
                    foreach (var kv in head.Skip(1))
                    {
                        int eq = kv.IndexOf('=');
                        if (eq > 0) props.Set(kv.Substring(0, eq), kv.Substring(eq + 1));
                    }
                    string fieldLine = ++i < lines.Length ? lines[i] : string.Empty;
                    table = new SorTable(props, fieldLine.Length == 0 ? new string[0] : fieldLine.Split(Split));
                    tables_.Add(table);
                }
                else if (table != null && lines[i].Length > 0)
                {
                    table.AddRecord(lines[i].Split(Split));
                }
            }
        }

        public uint TablesCount { get { return (uint)tables_.Count; } }

        public SorTable IndexTable(uint index)
        {
            return index < tables_.Count ? tables_[(int)index] : SorTable.Invalid;
        }

        public SorTable NameTable(string name)
        {
            return tables_.FirstOrDefault(t => t.Properties.Name == name) ?? SorTable.Invalid;
        }
    }
}
