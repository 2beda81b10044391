/*
 * Holds one setting, a log sync path. Its serialized form is the path text itself, so FromString
 * and ToSerialize round-trip it unchanged.
 */
using Core.Setting.BrokerConnect;
using Core.Setting.SymbolGroup;
using Microsoft.Win32;

namespace Core.Setting
{
    public class LogSetting : ISettingItemSerializable
    {
        public string SyncPath { get; set; } = "";

        public LogSetting() : base() { }
        /// <summary>
        /// Builds the setting from stored text by passing it to FromString.
        /// </summary>
        public LogSetting(string txt) : this() { FromString(txt); }

        public override string ToString()
        {
            return ToSerialize();
        }
        public void FromString(string str)
        {
            SyncPath = str;
        }

        public string ToSerialize()
        {
            return SyncPath;
        }
    }
}
