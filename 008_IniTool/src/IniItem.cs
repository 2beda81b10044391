namespace IniTool
{
    /// <summary>
    /// 設定檔中一個 ini item
    /// </summary>
    public class IniItem
    {
        /// <summary>
        /// 此 item 所屬的 section
        /// </summary>
        public IniSection Section { get; internal set; }

        /// <summary>
        /// item 的鍵
        /// </summary>
        public string Key { get; internal set; }

        /// <summary>
        /// item 的字串
        /// </summary>
        public string Value { get; internal set; }
    }
}
