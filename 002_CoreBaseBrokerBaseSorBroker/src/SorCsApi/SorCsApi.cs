/*
 * Provides per-culture short labels for the stock, future, complex, foreign and quote categories,
 * and reads two settings from the application config. ResourcesManager builds one label set from a
 * culture name and caches it statically, so callers read ResourcesManager.Current. Config reads
 * its values once, when the type is first touched.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Text;
using System.Threading;

namespace Core.BaseBroker.BaseSorBroker.SorCsApi
{
    class Resources
    {
        public string Stock { get; protected set; }
        public string Future { get; protected set; }
        public string Complex { get; protected set; }
        public string Foreign { get; protected set; }
        public string Quote { get; protected set; }

        public Resources()
        {
            Stock = "Stock";
            Future = "Future";
            Complex = "Complex";
            Foreign = "Foreign";
            Quote = "Quote";
        }
    }

    class Resource_zh_CHT : Resources
    {

        public Resource_zh_CHT()
        {
            Stock = "證";
            Future = "期";
            Complex = "複";
            Foreign = "外";
            Quote = "報";
        }
    }

    class Resource_zh_CHS: Resources
    {
        public Resource_zh_CHS()
        {
            Stock = "证";
            Future = "期";
            Complex = "复";
            Foreign = "外";
            Quote = "报";
        }
    }
    class ResourcesManager
    {
        private static Resources current_;
        /// <summary>
        /// On the first read with nothing set, the current thread's UI culture picks the labels.
        /// Later reads return the cached set until SetCulture replaces it.
        /// </summary>
        public static Resources Current
        {
            get
            {
                if (current_ == null)
                {
                    SetCulture(Thread.CurrentThread.CurrentUICulture);
                }
                return current_;
            }
        }

        public static void SetCulture(System.Globalization.CultureInfo cl)
        {
            // Matching uses the lower-cased name, so "zh-TW" gives the traditional set. Any other
            // name, such as "zh-HK" or "en-US", falls back to the English labels.
            switch (cl.Name.ToLower())
            {
                case "zh-cn":
                case "zh-chs":
                    current_ = new Resource_zh_CHS();
                    break;
                case "zh-tw":
                case "zh-cht":
                    current_ = new Resource_zh_CHT();
                    break;
                default:
                    current_ = new Resources();
                    break;
            }
        }
    }
    struct TImpl
    {
        private IntPtr Impl_;
        public bool IsInvalid
        {
            // A default-constructed TImpl holds IntPtr.Zero and so reports invalid.
            get { return Impl_ == IntPtr.Zero; }
        }
    }
    internal static class Config
    {
        // 是否计算請求上下文大小
        public static readonly bool CalcReqCtxSz = false;

        // 默认编码
        public static readonly Encoding DefEncoding = Encoding.Default;

        /// <summary>
        /// Field initializers run before this constructor, so each value keeps its default unless
        /// the setting is present. A missing or unparsable CalcReqCtxSz makes TryParse write false.
        /// An unknown Encoding name makes Encoding.GetEncoding throw during type initialization.
        /// </summary>
        static Config()
        {
            bool.TryParse(ConfigurationManager.AppSettings["CalcReqCtxSz"], out CalcReqCtxSz);
            var encoding = ConfigurationManager.AppSettings["Encoding"];
            if (!string.IsNullOrEmpty(encoding))
            {
                DefEncoding = Encoding.GetEncoding(encoding);
            }
        }
    }
}
