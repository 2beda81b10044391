/*
 * Static helpers that map EnBrokerage values to short server-ID strings and back, hash and encrypt
 * data with keys derived from MD5, move objects to and from XML streams, read and write string
 * values under HKEY_CURRENT_USER\SOFTWARE, and build a per-brokerage folder under the common
 * application data directory. The maps come in pairs: ToSerID with ToBrokerage for the domestic
 * side, and ToInterSerID with ToInterBrokerage for the international side. Any value a map does
 * not list falls back to EB_FENVIVIA or to that brokerage's default ID. Encrypt and Decrypt must
 * be given the same password string, because both derive key and IV from its MD5 hash.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace libOrderVerifyApi
{
    /// <summary>共用工具</summary>
    public class APILib
    {
        /// <summary>依等級取得盤後 SerID</summary>
        public static string ToAfterSerID(string sLV = "")
        {
            // Matching is exact and case-sensitive, so an empty level (the default argument), an
            // unknown level or "lv1" all give the same result as "LV3".
            switch (sLV)
            {
                case "LV1":
                    return "AF1";
                case "LV2":
                    return "AF2";
                case "LV3":
                    return "AF3";
                default:
                    return "AF3";
            }
        }

        /// <summary>取得國內 SerID</summary>
        public static string ToSerID(EnBrokerage brok)
        {
            // EB_FENVIVIA and any brokerage not listed here, such as EB_EVTAVIK, get the default
            // ID. ToBrokerage maps each of the five listed IDs back to the same brokerage and maps
            // everything else to EB_FENVIVIA.
            switch (brok)
            {
                case EnBrokerage.EB_CONCORD:
                    return "MO";
                case EnBrokerage.EB_OBBERA:
                    return "MY";
                case EnBrokerage.EB_CAPITAL:
                    return "MK";
                case EnBrokerage.EB_TALLALIO:
                    return "MH";
                case EnBrokerage.EB_PRESIDENT:
                    return "MP";
                default:
                    return "QUOTE_DS_KW";
            }
        }

        /// <summary>取得國外 SerID</summary>
        public static string ToInterSerID(EnBrokerage brok)
        {
            // Each international ID is the matching domestic ID with "F" appended. EB_FENVIVIA is
            // listed but gets the same value as the default, and ToInterBrokerage reverses this
            // mapping.
            switch (brok)
            {
                case EnBrokerage.EB_FENVIVIA:
                    return "QUOTE_FF_KW";
                case EnBrokerage.EB_CONCORD:
                    return "MOF";
                case EnBrokerage.EB_OBBERA:
                    return "MYF";
                case EnBrokerage.EB_CAPITAL:
                    return "MKF";
                case EnBrokerage.EB_TALLALIO:
                    return "MHF";
                case EnBrokerage.EB_PRESIDENT:
                    return "MPF";
                default:
                    return "QUOTE_FF_KW";
            }
        }

        /// <summary>取得版本顯示名稱</summary>
        public static string ToAnnGrades(EnBrokerage brok)
        {
            // EB_FENVIVIA and every unlisted brokerage share the default display name.
            switch (brok)
            {
                case EnBrokerage.EB_FENVIVIA:
                    return "專業版";
                case EnBrokerage.EB_CONCORD:
                    return "甲券商";
                case EnBrokerage.EB_OBBERA:
                    return "乙券商";
                case EnBrokerage.EB_CAPITAL:
                    return "丙券商";
                case EnBrokerage.EB_TALLALIO:
                    return "丁券商";
                case EnBrokerage.EB_PRESIDENT:
                    return "戊券商";
                default:
                    return "專業版";
            }
        }

        /// <summary>依代號取得國外 SerID</summary>
        public static string ToInterSerID(int ibrok)
        {
            // The integer is matched directly and is not cast to EnBrokerage. 1, 2 and 3 give the
            // same IDs as EB_OBBERA, EB_CAPITAL and EB_PRESIDENT in the enum overload; every other
            // number, including 0 and negatives, gives the default ID.
            switch (ibrok)
            {
                case 1:
                    return "MYF";
                case 2:
                    return "MKF";
                case 3:
                    return "MPF";
                default:
                    return "QUOTE_FF_KW";
            }
        }

        /// <summary>由國內 SerID 取得券商</summary>
        public static EnBrokerage ToBrokerage(string serID)
        {
            // A switch on a null string goes to the default branch, so null, empty or unknown IDs
            // all return EB_FENVIVIA.
            switch (serID)
            {
                case "MO":
                    return EnBrokerage.EB_CONCORD;
                case "MY":
                    return EnBrokerage.EB_OBBERA;
                case "MK":
                    return EnBrokerage.EB_CAPITAL;
                case "MH":
                    return EnBrokerage.EB_TALLALIO;
                case "MP":
                    return EnBrokerage.EB_PRESIDENT;
                default:
                    return EnBrokerage.EB_FENVIVIA;
            }
        }

        /// <summary>由國外 SerID 取得券商</summary>
        public static EnBrokerage ToInterBrokerage(string serID)
        {
            // The default international ID, null and any unknown ID all resolve to EB_FENVIVIA.
            // ConnectionParams compares this result with EB_FENVIVIA to detect that the default
            // international feed is in use.
            switch (serID)
            {
                case "MYF":
                    return EnBrokerage.EB_OBBERA;
                case "MKF":
                    return EnBrokerage.EB_CAPITAL;
                case "MPF":
                    return EnBrokerage.EB_PRESIDENT;
                case "MHF":
                    return EnBrokerage.EB_TALLALIO;
                case "MOF":
                    return EnBrokerage.EB_CONCORD;
                default:
                    return EnBrokerage.EB_FENVIVIA;
            }
        }

        #region Crypto
        /// <summary>encrypt</summary>
        public static byte[] Encrypt(byte[] _secretContent, string _pwd)
        {
            byte[] content = _secretContent;
            // The password's UTF-8 bytes are hashed with MD5 into 16 bytes, which serve as both
            // the 128-bit key and the IV. Rijndael runs with its defaults: 128-bit blocks, CBC
            // mode and PKCS7 padding.
            byte[] pwd = Encoding.UTF8.GetBytes(_pwd);
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] byte_key = md5.ComputeHash(pwd);
            var encryptor = new RijndaelManaged().CreateEncryptor(byte_key, byte_key);
            // With PKCS7 padding the output is the input rounded up to the next multiple of 16
            // bytes, and at least one byte is always added: 20 bytes become 32, and 32 bytes
            // become 48.
            return encryptor.TransformFinalBlock(content, 0, content.Length);
        }

        /// <summary>UTF8 字串的 MD5 十六進位字串</summary>
        public static string EncryptUTF8(string value_)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] data = Encoding.UTF8.GetBytes(value_);
            byte[] hash = md5.ComputeHash(data);
            // result starts as null, but concatenation treats null as empty, so the first hex pair
            // starts the string normally.
            string result = null;
            for (int i = 0; i < hash.Length; i++)
            {
                // Each of the 16 hash bytes becomes two uppercase hex digits, so the result is
                // always 32 characters long; for example, byte 0x0A becomes "0A".
                result += hash[i].ToString("X2");
            }
            return result;
        }

        /// <summary>BIG5 字串的 MD5 十六進位字串</summary>
        public static string EncryptBIG5(string value_)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // Code page 950 keeps ASCII characters as single bytes, so pure ASCII text gives the
            // same digest as EncryptUTF8, while Chinese characters give different bytes and a
            // different digest.
            byte[] data = Encoding.GetEncoding(950).GetBytes(value_);
            byte[] hash = md5.ComputeHash(data);
            string result = null;
            for (int i = 0; i < hash.Length; i++)
            {
                result += hash[i].ToString("X2");
            }
            return result;
        }

        /// <summary>decrypt</summary>
        public static byte[] Decrypt(byte[] byte_ciphertext, string _pwd)
        {
            byte[] pwd = Encoding.UTF8.GetBytes(_pwd);
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] byte_key = md5.ComputeHash(pwd);
            var decryptor = new RijndaelManaged().CreateDecryptor(byte_key, byte_key);
            // If the password is wrong or the ciphertext is truncated, the padding check normally
            // fails and TransformFinalBlock throws CryptographicException instead of returning
            // data.
            return decryptor.TransformFinalBlock(byte_ciphertext, 0, byte_ciphertext.Length);
        }
        #endregion

        #region Xml
        /// <summary>由 XML 串流還原物件</summary>
        public static TObj DeSerialize<TObj>(Stream _stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(TObj));
            XmlTextReader reader = new XmlTextReader(_stream);
            // DTDs are prohibited and the resolver is cleared, so the reader neither expands a
            // document type definition nor fetches external resources while parsing.
            reader.DtdProcessing = DtdProcessing.Prohibit;
            reader.XmlResolver = null;
            // If the root element does not match what XmlSerializer expects for TObj, Deserialize
            // throws InvalidOperationException. The reader is not closed, so the stream stays open
            // for the caller.
            return (TObj)serializer.Deserialize(reader);
        }

        /// <summary>將物件寫成 XML 串流</summary>
        public static void Serialize<TObj>(TObj Val, Stream _stream)
        {
            // With a null encoding, XmlTextWriter writes UTF-8 and leaves the encoding attribute
            // out of the XML declaration.
            XmlTextWriter writer = new XmlTextWriter(_stream, null);
            new XmlSerializer(typeof(TObj)).Serialize(writer, Val);
            // Flush pushes buffered output into the stream. The writer is not closed, so the
            // caller still owns the stream, and the stream position ends just after the written
            // XML.
            writer.Flush();
        }
        #endregion

        #region Registry
        /// <summary>寫入 Reg 字串</summary>
        public static bool SaveToRegString(string path, string key, string value)
        {
            try
            {
                // SOFTWARE is opened writable under HKEY_CURRENT_USER. CreateSubKey opens the path
                // if it exists and creates every missing level otherwise, so a nested path works
                // on the first save.
                var root = Registry.CurrentUser.OpenSubKey("SOFTWARE", true);
                RegistryKey childKey = root.CreateSubKey(path, RegistryKeyPermissionCheck.ReadWriteSubTree);
                childKey.SetValue(key, value);
                return true;
            }
            catch
            {
                // Every failure, such as denied access or a null argument, comes back only as
                // false, and the exception is discarded.
                return false;
            }
        }

        /// <summary>讀取 Reg 字串</summary>
        public static bool LoadFromRegString(string path, string key, out string value)
        {
            // value is set to "" first, so callers always get an empty string when the method
            // returns false.
            value = "";
            try
            {
                var root = Registry.CurrentUser.OpenSubKey("SOFTWARE", true);
                // OpenSubKey returns null when the path does not exist. The next line then throws
                // NullReferenceException, and the catch turns that into false.
                RegistryKey childKey = root.OpenSubKey(path, RegistryKeyPermissionCheck.ReadWriteSubTree);
                // A missing value returns false. Any value that exists is turned into text with
                // ToString, whatever its registry type.
                if (childKey.GetValue(key) != null)
                {
                    value = childKey.GetValue(key).ToString();
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        /// <summary>是否為 64 位元程序</summary>
        public static bool IsWin64()
        {
            // IntPtr.Size is the pointer size of the running process, so a 32-bit process on
            // 64-bit Windows returns false.
            if (IntPtr.Size == 8)
                return true;
            return false;
        }

        /// <summary>取得共用資料目錄</summary>
        public static string GetAppDataPath(EnBrokerage brok = EnBrokerage.EB_FENVIVIA)
        {
            // EB_FENVIVIA (the default argument) gets the plain folder and each listed brokerage
            // gets its own named folder. IsWin64 decides whether the folder name ends in the 64
            // form. Every listed path ends with a backslash, so callers that add "\\name" produce
            // a doubled separator, which Windows path APIs accept.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            if (brok == EnBrokerage.EB_FENVIVIA)
            {
                if (IsWin64())
                    path += "\\TS Support\\MultiCharts64\\";
                else
                    path += "\\TS Support\\MultiCharts\\";
            }
            else if (brok == EnBrokerage.EB_CONCORD)
            {
                if (IsWin64())
                    path += "\\TS Support\\Concord MultiCharts64\\";
                else
                    path += "\\TS Support\\Concord MultiCharts\\";
            }
            else if (brok == EnBrokerage.EB_OBBERA)
            {
                if (IsWin64())
                    path += "\\TS Support\\Obbera MultiCharts64\\";
                else
                    path += "\\TS Support\\Obbera MultiCharts\\";
            }
            else if (brok == EnBrokerage.EB_TALLALIO)
            {
                if (IsWin64())
                    path += "\\TS Support\\TallaLio MultiCharts64\\";
                else
                    path += "\\TS Support\\TallaLio MultiCharts\\";
            }
            else if (brok == EnBrokerage.EB_PRESIDENT)
            {
                if (IsWin64())
                    path += "\\TS Support\\President MultiCharts64\\";
                else
                    path += "\\TS Support\\President MultiCharts\\";
            }
            else if (brok == EnBrokerage.EB_CAPITAL)
            {
                if (IsWin64())
                    path += "\\TS Support\\Capital MultiCharts64\\";
                else
                    path += "\\TS Support\\Capital MultiCharts\\";
            }
            else if (brok == EnBrokerage.EB_EVTAVIK)
            {
                if (IsWin64())
                    path += "\\TS Support\\EVTAVIK MultiCharts64\\";
                else
                    path += "\\TS Support\\EVTAVIK MultiCharts\\";
            }
            // A brokerage not in the chain gets the bare common data folder, with no trailing
            // backslash.
            return path;
        }
    }
}
