using KWCommon;

namespace Core.BaseBroker
{
    /// <summary>
    /// 下單時數位憑證簽章器
    /// </summary>
    public interface IOrderDigSgnCreater
    {
        /// <summary>
        /// Returns false on failure, with the reason in msg.
        /// </summary>
        bool CreateSigner(string subjectName, string userid, AccRec accRec, out string msg);
        string LastErr { get; }
    }
}
