using System.Collections.Generic;

namespace Core.Setting.OrderGroupList
{
    /// <summary>
    /// Order modules by name, serialized as "name[group]name2[group2]" (registry value
    /// OrderGroup). A module name must not contain '[' or ']'.
    /// </summary>
    public class OrderGroupList : Dictionary<string, OrderGroup>, IMode, ISettingItemSerializable
    {
        public OrderGroupList() : base() { }

        /// <summary>
        /// Clear runs first, so loading or importing replaces the modules.
        /// </summary>
        public void FromString(string txt)
        {
            Clear();
            foreach (string mode in txt.Split(']'))
            {
                string[] modeSet = mode.Split('[');
                if (modeSet.Length == 2)
                {
                    this[modeSet[0]] = new OrderGroup(modeSet[1]);
                }
            }
        }

        public string ToSerialize()
        {
            string strModes = "";
            foreach (KeyValuePair<string, OrderGroup> mod in this)
            {
                strModes += string.Format("{0}[{1}]", mod.Key, mod.Value.ToString());
            }
            return strModes;
        }

        /// <summary>
        /// Adds an empty module; a name that already exists is kept as it is.
        /// </summary>
        public void Add(string modeName)
        {
            if (!ContainsKey(modeName))
                Add(modeName, new OrderGroup());
        }

        public void Delete(string modeName)
        {
            Remove(modeName);
        }

        public override string ToString()
        {
            return ToSerialize();
        }
    }
}
