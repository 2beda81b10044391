/*
 * Holds one brokerage's data-feed connection settings and stores them. ToString writes the fields
 * as comma-separated Name=Value pairs; SaveToStorage encrypts that text with Key(brok) into a file
 * in the brokerage's folder. LoadFromStorage reverses this: it applies Preset defaults first and
 * then lets FromString overwrite them with the saved values. The international server address is
 * kept apart, in a .cfg file named by the international ID and read and written through
 * LoadInterAddress and SaveInterAddress. Brokerages other than EB_FENVIVIA take account and
 * password from encrypted registry values. Two static counters, shared by every caller, limit the
 * retry recursion on IOException.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace libOrderVerifyApi
{
    /// <summary>API 連線物件</summary>
    [Serializable]
    public class ConnectionParams
    {
        /// <summary>Storeage File Name</summary>
        private const string StoredDataFileName = "kwayv2.cfg";
        /// <summary>
        /// Name of an older settings file; only SettingsOldFileName uses it.
        /// </summary>
        private const string OldStoreDataFileName = "kwayv2_setting.cfg";
        private const string FutureFileName = "Dictionary.ucs3.csv";
        /// <summary>預設加解密 key</summary>
        private const string pws_key = "<DEFAULT_SETTINGS_KEY>";

        /// <summary>
        /// The public fields are written by ToString in this order. No value may contain ','
        /// because FromString splits entries on it, and an entry whose value contains '=' is
        /// skipped on reload.
        /// </summary>
        public string Account;
        public string Pws;
        /// <summary>
        /// Preset sets this to 250, and SaveToStorage also copies it into the registry as
        /// "RefreshPeriod".
        /// </summary>
        public short Refresh;
        public bool IsTWMinute;
        public bool FindLimit;
        /// <summary>
        /// Preset fills this with two host:port entries separated by ';'. OrderVerifyApi passes it
        /// unchanged to LogonArk.FunLoadDomainName.
        /// </summary>
        public string ArkIP;
        /// <summary>
        /// LoadFromStorage overwrites this from the separate international-address file, so the
        /// value stored in the main settings file is not the one returned.
        /// </summary>
        public string ArkAddress_Inter;
        public bool TWConnect;
        public bool INTERConnect;
        /// <summary>
        /// SerID comes from APILib.ToSerID. SerID_Inter, through ToInterBrokerage, decides which
        /// .cfg file supplies the international address.
        /// </summary>
        public string SerID;
        public string SerID_Inter;

        #region public static string Key(EnBrokerage brok)
        /// <summary>
        /// 取得 加解密 key
        /// </summary>
        /// <param name="brok"></param>
        /// <returns></returns>
        public static string Key(EnBrokerage brok)
        {
            // The brokerage must be the same when saving and loading, or Decrypt fails on the
            // file. GetAccountInfoFromReg uses only the part before the first comma as its
            // password, and an unlisted brokerage gets "".
            switch (brok)
            {
                case EnBrokerage.EB_FENVIVIA:
                    return pws_key;
                case EnBrokerage.EB_CONCORD:
                    return "<BROKER_KEY_1>";
                case EnBrokerage.EB_OBBERA:
                    return "<BROKER_KEY_2>";
                case EnBrokerage.EB_CAPITAL:
                    return "<BROKER_KEY_3>";
                case EnBrokerage.EB_TALLALIO:
                    return "<BROKER_KEY_4>";
                case EnBrokerage.EB_PRESIDENT:
                    return "<DATAFEED_AES_KEY>";
                case EnBrokerage.EB_EVTAVIK:
                    return "<BROKER_KEY_6>";
                default:
                    return "";
            }            
        }
        #endregion
        #region public static void GetAccountInfoFromReg(string path,string key,out string account, out string password)
        /// <summary>
        /// 從Reg取得 Account與Pwd
        /// </summary>
        /// <param name="path"></param>
        /// <param name="key"></param>
        /// <param name="account"></param>
        /// <param name="password"></param>
        public static void GetAccountInfoFromReg(string path, string key, out string account, out string password)
        {
            // Only keys[0] is used. A key with no comma becomes a one-element array and is used
            // whole.
            string[] keys = key.Split(',');
            var root = Registry.CurrentUser.OpenSubKey("SOFTWARE", true);
            // CreateSubKey creates the path if it is missing, so on a first run childKey is an
            // empty key rather than null.
            RegistryKey childKey = root.CreateSubKey(path, RegistryKeyPermissionCheck.ReadWriteSubTree);
            // The fallback "" is a string, so both a missing value and a non-binary value turn
            // into null under the cast and give "No Data".
            byte[] temp = childKey.GetValue("Account", "", RegistryValueOptions.None) as byte[];
            if (temp == null)
            {
                account = "No Data";                
            }
            else
            {
                byte[] decry = decrypt(temp, keys[0]);
                // The decrypted bytes are decoded with Encoding.Default, so the stored plaintext
                // must have been encoded the same way to read back correctly.
                account = System.Text.Encoding.Default.GetString(decry, 0, decry.Length);
            }

            temp = childKey.GetValue("Password", "", RegistryValueOptions.None) as byte[];
            if (temp == null)
            {
                password = "No Data";
            }
            else
            {
                byte[] decry = decrypt(temp, keys[0]);
                password = System.Text.Encoding.Default.GetString(decry, 0, decry.Length);
            }
        }
        #endregion
        #region private static byte[] decrypt(byte[] byte_ciphertext, string _pwd)
        /// <summary>
        /// decrypt
        /// </summary>
        /// <param name="byte_ciphertext"></param>
        /// <param name="_pwd"></param>
        /// <returns></returns>
        private static byte[] decrypt(byte[] byte_ciphertext, string _pwd)
        {
            // Uses the same MD5-derived key-and-IV scheme as APILib.Decrypt, so bytes produced by
            // APILib.Encrypt with the same password decrypt here.
            byte[] pwd = Encoding.UTF8.GetBytes(_pwd);
            System.Security.Cryptography.MD5CryptoServiceProvider md5 =
                new System.Security.Cryptography.MD5CryptoServiceProvider();
            var byte_key = md5.ComputeHash(pwd);
            var decryptor = new System.Security.Cryptography.RijndaelManaged().
                CreateDecryptor(byte_key, byte_key);
            return decryptor.TransformFinalBlock(byte_ciphertext, 0, byte_ciphertext.Length);
        }
        #endregion

        /// <summary>ctor</summary>
        public ConnectionParams()
        {
            // Account and Pws start empty; Preset then fills in the other fields with EB_FENVIVIA
            // defaults.
            Account = string.Empty;
            Pws = string.Empty;
            // 交易資訊
            Preset();
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="account"></param>
        /// <param name="pws"></param>
        /// <param name="refresh"></param>
        /// <param name="isTWMinute"></param>
        /// <param name="findLimit"></param>
        /// <param name="arkIP"></param>
        /// <param name="interAddr"></param>
        /// <param name="twConnect"></param>
        /// <param name="interRConnect"></param>
        /// <param name="serID"></param>
        /// <param name="InterSerID"></param>
        public ConnectionParams(string account, string pws, short refresh, bool isTWMinute, bool findLimit, string arkIP,
            string interAddr, bool twConnect, bool interRConnect, string serID, string InterSerID)
        {
            // Account is upper-cased here but not in FromString. A null account throws
            // NullReferenceException.
            Account = account.ToUpper();
            Pws = pws;
            Refresh = refresh;
            IsTWMinute = isTWMinute;
            FindLimit = findLimit;
            ArkIP = arkIP;            
            ArkAddress_Inter = interAddr;
            TWConnect = twConnect;
            INTERConnect = interRConnect;
            SerID = serID;
            SerID_Inter = InterSerID;
            // 如果都是KWAY,指定固定的交易主機的時候
            if (APILib.ToBrokerage(serID) == EnBrokerage.EB_FENVIVIA &&
                APILib.ToInterBrokerage(InterSerID) == EnBrokerage.EB_FENVIVIA)
            {
                // When both IDs resolve to the default brokerage, the interAddr argument is
                // replaced by the fixed address that LoadInterAddress returns for EB_FENVIVIA.
                ArkAddress_Inter = LoadInterAddress(EnBrokerage.EB_FENVIVIA, EnBrokerage.EB_FENVIVIA, false);
            }
        }

        /// <summary>Reset to the default settings of the brokerage.</summary>
        public void Preset(EnBrokerage brok = EnBrokerage.EB_FENVIVIA)
        {
            // Restores every setting except Account and Pws. Callers such as LoadFromStorage run
            // it before FromString so that fields missing from a file keep these defaults.
            Refresh = (short)250;
            IsTWMinute = true;
            FindLimit = true;
            ArkAddress_Inter = string.Empty;
            TWConnect = true;

            // Only EB_OBBERA and EB_CAPITAL enable the international connection by default.
            if (brok == EnBrokerage.EB_OBBERA || brok == EnBrokerage.EB_CAPITAL)
                INTERConnect = true;
            else
                INTERConnect = false;

            SerID = APILib.ToSerID(brok);
            // For EB_FENVIVIA, SerID_Inter is reset only when it equals string.Empty. A non-empty
            // value is kept, and a null value (as in a fresh instance) also stays null;
            // ToInterBrokerage(null) below still gives EB_FENVIVIA.
            if (SerID_Inter == string.Empty || brok != EnBrokerage.EB_FENVIVIA)
                SerID_Inter = APILib.ToInterSerID(brok);
            
            // Every brokerage gets the same two default domestic hosts.
            ArkIP= "quote1.feed.example:21490;quote2.feed.example:21490";
            // reset=true skips any saved .cfg file and uses the built-in address for SerID_Inter's
            // brokerage. For example, EB_CAPITAL sets SerID_Inter to "MKF", which maps back to
            // EB_CAPITAL and its built-in host.
            ArkAddress_Inter = LoadInterAddress(brok, APILib.ToInterBrokerage(SerID_Inter), true);
        }

        /// <summary>Save connection params</summary>
        public static void SaveToStorage(ConnectionParams connectionParams, EnBrokerage brok)
        {
            try
            {
                string sParams = connectionParams.ToString();
                // ASCII encoding turns every non-ASCII character into '?', so such characters in
                // Account or Pws do not survive a reload.
                byte[] content = System.Text.Encoding.ASCII.GetBytes(sParams);
                lock (content)
                {
                    try
                    {
                        // The whole file is replaced with ciphertext encrypted under Key(brok);
                        // LoadFromStorage must be called with the same brokerage to read it.
                        File.WriteAllBytes(ConnectionParams.SettingsFileName(brok), APILib.Encrypt(content, Key(brok)));
                    }
                    catch (IOException)
                    {
                        // On IOException, for example when another process holds the file, the
                        // method waits 100 ms and calls itself again. The shared counter stops
                        // this after 10 retries, and the rethrown exception then reaches the outer
                        // catch.
                        if (_saveTryNum < 10)
                        {
                            _saveTryNum++;
                            System.Threading.Thread.Sleep(100);
                            ConnectionParams.SaveToStorage(connectionParams, brok);
                            return;
                        }
                        else
                        {
                            throw;
                        }
                    }

                    try
                    {
                        // The international address goes to its own .cfg file. Failures here are
                        // ignored, so the main settings file stays written even if this step
                        // fails.
                        SaveInterAddress(brok, APILib.ToInterBrokerage(connectionParams.SerID_Inter), connectionParams.ArkAddress_Inter);
                    }
                    catch (Exception )
                    {                                 
                    }                    
                }
                // Refresh is also copied into the registry path for brok. The bool result is
                // ignored.
                APILib.SaveToRegString(RegPath(brok), "RefreshPeriod", connectionParams.Refresh.ToString());
            }
            catch (Exception e)
            {
                // Any remaining failure is shown in a message box and not rethrown, so
                // SaveToStorage returns normally.
                MessageBox.Show(e.ToString());
            }
            // Resetting the counter gives the next save a fresh 10 retries.
            _saveTryNum = 0;
        }

        private static int _saveTryNum = 0;
        private static int _readTryNum = 0;
        /// <summary>Load connection params</summary>
        public static ConnectionParams LoadFromStorage(EnBrokerage brok)
        {
            ConnectionParams sp = null;
            // reset.txt works as a one-time flag. If it exists during a load, the settings revert
            // to Preset defaults and are saved, and the file is deleted before returning.
            string sResetPath = APILib.GetAppDataPath(brok) + "\\reset.txt";
            try
            {
                if (File.Exists(ConnectionParams.SettingsFileName(brok)))
                {
                    byte[] bContentC = File.ReadAllBytes(ConnectionParams.SettingsFileName(brok));
                    byte[] bContent = APILib.Decrypt(bContentC, Key(brok));
                    string strContent = System.Text.Encoding.ASCII.GetString(bContent);
                    
                    sp = new ConnectionParams();
                    // Preset runs before FromString, so any field that is missing or empty in the
                    // file keeps the brokerage default.
                    sp.Preset(brok);
                    sp.FromString(strContent);
                    // 檢查是否有 RESET.TXT,有則清所有連線設定檔狀態
                    if (File.Exists(sResetPath))
                    {                        
                        sp.Preset(brok);
                        ConnectionParams.SaveToStorage(sp, brok);
                    }
                }
            }
            catch (IOException e)
            {
                // Reads retry the same way saves do: every 100 ms, up to 10 times, counted by a
                // shared static counter.
                if (_readTryNum < 10)
                {
                    System.Threading.Thread.Sleep(100);
                    _readTryNum++;
                    return ConnectionParams.LoadFromStorage(brok);
                }
                else
                {
                    // After the last retry the error is shown and execution continues with sp
                    // still null, which leads into the first-run branch below.
                    MessageBox.Show(e.ToString());
                }
            }

            // 如果沒有以前存的紀錄(第一次登入的人)
            if (sp == null)
            {
                // When there is no file, or it could not be read, defaults are created and written
                // at once, so the next load finds a file.
                sp = new ConnectionParams();
                sp.Preset(brok);
                ConnectionParams.SaveToStorage(sp, brok);
            }

            if (brok != EnBrokerage.EB_FENVIVIA)
            {
                // Brokerages other than EB_FENVIVIA replace Account and Pws with registry values
                // decrypted using Key(brok). Values missing from the registry come back as "No
                // Data".
                GetAccountInfoFromReg(ConnectionParams.RegPath(brok), ConnectionParams.Key(brok), out sp.Account, out sp.Pws);
            }

            if (brok == EnBrokerage.EB_FENVIVIA)
            {
                // The returned address is always reloaded here. For EB_FENVIVIA with SerID_Inter
                // "MKF" it reads MKF.cfg from the default folder; for other brokerages it reads
                // the brokerage's own file in its own folder.
                sp.ArkAddress_Inter = LoadInterAddress(brok, APILib.ToInterBrokerage(sp.SerID_Inter));
            }
            else
            {
                sp.ArkAddress_Inter = LoadInterAddress(brok, brok);
            }

            // The counter is reset only when the method reaches this point.
            _readTryNum = 0;
            //清除reset.txt
            if (File.Exists(sResetPath))
                File.Delete(sResetPath);

            return sp;
        }

        /// <summary>
        /// EB_FENVIVIA always gets a fixed address. For other brokerages, a non-empty saved file
        /// wins unless reset is true; after that comes the built-in per-brokerage address, and
        /// unlisted brokerages such as EB_EVTAVIK get "".
        /// </summary>
        public static string LoadInterAddress(EnBrokerage filebrok, EnBrokerage brok, bool reset = false)
        {
            string sAddr = "";
            if (brok == EnBrokerage.EB_FENVIVIA)
            {
                return "intl1.feed.example:21490";
            }

            if (!reset && File.Exists(ConnectionParams.InterAddressFileName(filebrok,brok)))
            {                
                // The file is looked up in filebrok's folder under brok's international ID. Its
                // full text is returned as-is, including any trailing newline.
                string sServer = File.ReadAllText(ConnectionParams.InterAddressFileName(filebrok, brok));
                if (sServer.Length > 0)
                {
                    return sServer;
                }
            }            
            switch (brok)
            {
                case EnBrokerage.EB_FENVIVIA:
                case EnBrokerage.EB_CONCORD:
                case EnBrokerage.EB_TALLALIO:
                case EnBrokerage.EB_PRESIDENT:
                    sAddr = "intl1.feed.example:21490";
                    break;
                case EnBrokerage.EB_OBBERA:
                    sAddr = "ark2.broker-one.example:21490";
                    break;
                case EnBrokerage.EB_CAPITAL:
                    sAddr = "srvark01.broker-two.example:21490";
                    break;
                default:
                    sAddr = "";
                    break;
            }
            return sAddr;
        }

        public static void SaveInterAddress(EnBrokerage pathBrok, EnBrokerage brok, string address)
        {
            // WriteAllText creates or overwrites the file, but the brokerage folder must already
            // exist, or DirectoryNotFoundException is thrown.
            File.WriteAllText(ConnectionParams.InterAddressFileName(pathBrok,brok), address);
        }

        /// <summary>Translate contents to string readable information</summary>
        public string ToInfoString()
        {
            // Leaves out Pws and all server fields.
            return
                String.Format("Account={0} Refresh={1} TWMinute={2}",
                Account, Refresh, IsTWMinute);
        }

        /// <summary>Translate contents to string knowable information</summary>
        public override string ToString()
        {
            // Every pair ends with a comma, so FromString sees one empty last entry and skips it.
            // Bools appear as "True" or "False", the exact strings FromString compares against.
            // Pws is written as plain text before SaveToStorage encrypts the result.
            return
                "" +
                String.Format("Account={0},", Account) +
                String.Format("Pws={0},", Pws) +
                String.Format("Refresh={0},", Refresh.ToString()) +
                String.Format("IsTWMinute={0},", IsTWMinute.ToString()) +
                String.Format("FindLimit={0},", FindLimit.ToString()) +
                String.Format("ArkIP={0},", ArkIP) +
                String.Format("ArkAddress_Inter={0},", ArkAddress_Inter) +
                String.Format("TWConnect={0},", TWConnect) +
                String.Format("INTERConnect={0},", INTERConnect) +
                String.Format("SerID={0},", SerID) +
                String.Format("SerID_Inter={0},", SerID_Inter);
        }
        
        /// <summary>Recover contents from string</summary>
        public void FromString(string txt)
        {
            string[] line = txt.Split(',');
            foreach (var row in line)
            {
                string[] val = row.Split('=');
                // Entries that do not split into exactly two parts, or that have an empty value,
                // keep the field's previous value. For example, "Pws=a=b" splits into three parts
                // and is ignored, and "SerID=" keeps the old SerID.
                if (val.Length != 2 || val[1] == "")
                    continue;
                switch (val[0])
                {
                    case "Account":
                        Account = val[1];                        
                        break;
                    case "Pws":
                        Pws = val[1];
                        break;
                    case "Refresh":
                        // Non-numeric text or values outside -32768..32767 throw FormatException
                        // or OverflowException, leaving the fields parsed before this one already
                        // set.
                        Refresh = Convert.ToInt16(val[1]);
                        break;
                    case "IsTWMinute":
                        // Anything other than the exact "True", including "true", reads as false.
                        // Unknown names are ignored.
                        IsTWMinute = val[1] == "True" ? true : false;
                        break;
                    case "FindLimit":
                        FindLimit = val[1] == "True" ? true : false;
                        break;
                    case "ArkIP":
                        ArkIP = val[1];
                        break;
                    case "ArkAddress_Inter":
                        ArkAddress_Inter = val[1];
                        break;
                    case "TWConnect":
                        TWConnect = val[1] == "True"? true : false;
                        break;
                    case "INTERConnect":
                        INTERConnect = val[1] == "True" ? true : false;
                        break;
                    case "SerID":
                        SerID = val[1];
                        break;
                    case "SerID_Inter":
                        SerID_Inter = val[1];
                        break;
                }
            }
            // 如果有空值情況，補空字元
            if (SerID_Inter == null)
                SerID_Inter = "";
        }

        /// <summary>Code book protection data file to reading file name</summary>
        public static string SettingsFileName(EnBrokerage brok)
        {
            // Save cfg in common users path.
            return APILib.GetAppDataPath(brok) + "\\" + StoredDataFileName;
        }
        /// <summary>Old setting format file name</summary>
        public static string SettingsOldFileName(EnBrokerage bork)
        {
            // Builds the path the same way as SettingsFileName, only with the older file name.
            return string.Format("{0}\\{1}", APILib.GetAppDataPath(bork), OldStoreDataFileName);
        }
        
        /// <summary>
        /// 此份交易主機固定位置檔非給外部軟體使用
        /// </summary>
        /// <param name="pathbrok"></param>
        /// <param name="brok"></param>
        /// <returns></returns>
        public static string InterAddressFileName(EnBrokerage pathbrok, EnBrokerage brok)
        {
            // For example, EB_OBBERA with EB_OBBERA gives the EB_OBBERA folder plus "\\MYF.cfg".
            return APILib.GetAppDataPath(pathbrok) + "\\" + APILib.ToInterSerID(brok) + ".cfg";
        }

        /// <summary>
        /// 取得 Reg 路徑, for Read
        /// </summary>
        /// <param name="brok"></param>
        /// <returns></returns>
        public static string RegPath(EnBrokerage brok)
        {
            // Returns a path relative to HKEY_CURRENT_USER\SOFTWARE that uses the same folder
            // names as GetAppDataPath, followed by a fixed DataFeeds subpath. Unlike
            // GetAppDataPath, every unlisted brokerage, not only EB_FENVIVIA, gets the plain
            // folder.
            if (brok == EnBrokerage.EB_CONCORD)
            {
                if (APILib.IsWin64())
                    return "TS Support\\Concord MultiCharts64\\DataFeeds\\FENVIVIA\\";
                else
                    return "TS Support\\Concord MultiCharts\\DataFeeds\\FENVIVIA\\";
            }
            else if (brok == EnBrokerage.EB_OBBERA)
            {
                if (APILib.IsWin64())
                    return "TS Support\\Obbera MultiCharts64\\DataFeeds\\FENVIVIA\\";
                else
                    return "TS Support\\Obbera MultiCharts\\DataFeeds\\FENVIVIA\\";
            }
            else if (brok == EnBrokerage.EB_TALLALIO)
            {
                if (APILib.IsWin64())
                    return "TS Support\\TallaLio MultiCharts64\\DataFeeds\\FENVIVIA\\";
                else
                    return "TS Support\\TallaLio MultiCharts\\DataFeeds\\FENVIVIA\\";
            }
            else if (brok == EnBrokerage.EB_PRESIDENT)
            {
                if (APILib.IsWin64())
                    return "TS Support\\President MultiCharts64\\DataFeeds\\FENVIVIA\\";
                else
                    return "TS Support\\President MultiCharts\\DataFeeds\\FENVIVIA\\";
            }
            else if (brok == EnBrokerage.EB_CAPITAL)
            {
                if (APILib.IsWin64())
                    return "TS Support\\Capital MultiCharts64\\DataFeeds\\FENVIVIA\\";
                else
                    return "TS Support\\Capital MultiCharts\\DataFeeds\\FENVIVIA\\";
            }
            else if (brok == EnBrokerage.EB_EVTAVIK)
            {
                if (APILib.IsWin64())
                    return "TS Support\\EVTAVIK MultiCharts64\\DataFeeds\\FENVIVIA\\";
                else
                    return "TS Support\\EVTAVIK MultiCharts\\DataFeeds\\FENVIVIA\\";
            }
            else
            {            
                if (APILib.IsWin64())
                    return "TS Support\\MultiCharts64\\DataFeeds\\FENVIVIA\\";
                else
                    return "TS Support\\MultiCharts\\DataFeeds\\FENVIVIA\\";
            }
        }
    }
}
