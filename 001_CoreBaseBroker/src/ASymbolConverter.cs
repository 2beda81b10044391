using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Logger;

namespace Core.BaseBroker
{
    class SymbolConvertInfo
    {
        public string FenviviaID { get; set; } = "";
        public string BrokerID { get; set; } = "";
    }

    /// <summary>
    /// 商品代號轉換
    /// </summary>
    public abstract class ASymbolConverter
    {
        #region Constructor

        /// <summary>
        /// 商品代號轉換
        /// </summary>
        public ASymbolConverter() { }
        /// <summary>
        /// 商品代號轉換
        /// </summary>
        /// <param name="xmlPath">轉換對應表XML檔路徑</param>
        public ASymbolConverter(string xmlPath)
        {
            // Any load or parse error is rethrown with only the inner message, so the original
            // exception type and stack trace are not kept.
            try
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(xmlPath);
                InitializeOrderSymbolConverter(xdoc);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("讀取商品轉換表失敗:原因={0}", ex.Message));
            }
        }
        #endregion

        #region OrderConvert

        protected abstract void InitializeOrderSymbolConverter(XmlDocument data);

        /// <summary>
        /// 轉換 系統編碼
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public abstract string GetConvertedSymbolID_KWToBK(string original);

        /// <summary>
        /// 轉換 券商編碼
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public abstract string GetConvertedSymbolID_BKToKW(string original);
        #endregion
    }

    /// <summary>
    /// 預設商品代號轉換
    /// </summary>
    public class DefaultSymbolConverter : ASymbolConverter
    {
        private Dictionary<string, SymbolConvertInfo> KWToBKDictionary { get; set; } = new Dictionary<string, SymbolConvertInfo>();
        private Dictionary<string, SymbolConvertInfo> BKToKWDictionary { get; set; } = new Dictionary<string, SymbolConvertInfo>();

        /// <summary>
        /// 預設商品代號轉換
        /// </summary>
        public DefaultSymbolConverter() : base() { }
        /// <summary>
        /// 預設商品代號轉換
        /// </summary>
        /// <param name="xmlPath">轉換對應表XML檔路徑</param>
        public DefaultSymbolConverter(string xmlPath) : base(xmlPath) { }

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void InitializeOrderSymbolConverter(XmlDocument data)
        {
            // Each child of the root element is one mapping entry; an entry lacking FenviviaID or
            // BrokerID keeps the empty-string default and is still added under that empty key.
            foreach (XmlNode node in data.DocumentElement.ChildNodes)
            {
                SymbolConvertInfo convertInfo = new SymbolConvertInfo();

                foreach (XmlNode child in node.ChildNodes)
                {
                    switch(child.Name)
                    {
                        case "FenviviaID":
                            // FirstChild is null for an empty element such as <BrokerID/>, so this
                            // throws and the constructor reports it as a load failure.
                            convertInfo.FenviviaID = child.FirstChild.Value;
                            break;
                        case "BrokerID":
                            convertInfo.BrokerID = child.FirstChild.Value;
                            break;
                    }
                }

                // Dictionary.Add throws on a duplicate key, so a repeated FenviviaID or BrokerID
                // in the table aborts loading rather than silently overwriting.
                KWToBKDictionary.Add(convertInfo.FenviviaID, convertInfo);
                BKToKWDictionary.Add(convertInfo.BrokerID, convertInfo);
            }
        }

        /// <summary>
        /// 轉換 系統編碼
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public override string GetConvertedSymbolID_KWToBK(string original)
        {
            if (KWToBKDictionary.TryGetValue(original, out SymbolConvertInfo convertInfo))
                return convertInfo.BrokerID;

            // An unmapped symbol passes through unchanged, so codes that are identical in both
            // formats need no table entry.
            return original;
        }

        /// <summary>
        /// 轉換 券商編碼
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public override string GetConvertedSymbolID_BKToKW(string original)
        {
            if (BKToKWDictionary.TryGetValue(original, out SymbolConvertInfo convertInfo))
                return convertInfo.FenviviaID;

            // Same pass-through rule as the other direction: unknown broker codes are returned as
            // given.
            return original;
        }
    }
}
