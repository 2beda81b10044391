/*
 * Holds one section's items in file order, lets the reader append to it and lets callers read from
 * it. Items live in a linked list that only this assembly can modify. Items returns a read-only
 * copy made on each access, and GetValue scans from the front, returning the first matching key's
 * value or null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace IniTool
{
    /// <summary>
    /// 設定檔中一個集合類別(ex [spider]之類的)
    /// </summary>
    public class IniSection
    {
        internal LinkedList<IniItem> _Items = new LinkedList<IniItem>();

        public string Name { get; internal set; }

        /// <summary>
        /// Item 集合
        /// </summary>
        public ReadOnlyCollection<IniItem> Items
        {
            get
            {
                return new ReadOnlyCollection<IniItem>(_Items.ToList());
            }
        }

        internal void Add(string key, string value)
        {
            IniItem item = new IniItem()
            {
                Section = this,
                Key = key,
                Value = value
            };

            _Items.AddLast(item);
        }

        public string GetValue(string key)
        {
            foreach (IniItem i in _Items)
            {
                if (i.Key == key)
                {
                    return i.Value;
                }
            }

            return null;
        }
    }
}
