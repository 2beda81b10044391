namespace Core.BaseBroker
{
    /// <summary>
    /// Identifies a broker account by a unique key and a string form used for storage.
    /// </summary>
    public interface IAccRec
    {
        /// <summary>
        /// 取得持久化存儲的字串值
        /// </summary>
        string PersistentString { get;}
        /// <summary>
        /// 取得券商帳號的代表必須唯一的值
        /// </summary>
        string AccKey { get;}
    }
}
