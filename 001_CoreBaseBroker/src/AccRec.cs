/*
 * Keeps one shared account record per branch, account and sub-account key in a process-wide sorted
 * registry, so every caller that fetches the same key gets the same object. Records are fetched
 * either from a dash-separated persistent string or from explicit fields. A later fetch that
 * carries a market merges that market's flags into the stored record and replaces its name. Each
 * change recomputes the key, persistent string and display string together and raises DataChanged.
 * A record can also load a signer factory by reflection from an assembly, which HasCertificate
 * then checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;

namespace Core.BaseBroker
{
    /// <summary>
    /// Instances are only made by the private constructor through FetchAccRec, which registers them
    /// under their key; the static members manage that registry.
    /// </summary>
    public class AccRec : IAccRec
    {
        /// <summary>
        /// Raised by FetchAccRec when a new record is added to the registry, while the registry
        /// lock is still held, so handlers run inside that lock.
        /// </summary>
        public delegate void AccRecCreatedHandler(AccRec accRec);

        /// <summary>
        /// Holds parsed or supplied fields before they go into a record; only market, branch,
        /// account, sub-account and name are read when one is built.
        /// </summary>
        private struct AccRecParams
        {
            public AccMarket AccMarket { get; set; }
            public string BranchNo { get; set; }
            public string AccNo { get; set; }
            public string SubNo { get; set; }
            public string AccName { get; set; }
            public bool AccOk { get; set; }

            public string CaType { get; set; }
            public static AccRecParams Empty
            {
                get { return new AccRecParams(); }
            }
        }

        /// <summary>
        /// Keyed by GenerateAccKey output such as "001-12345-0"; market and name are not part of
        /// the key, so records that differ only in those collapse into one.
        /// </summary>
        private static SortedList<string, AccRec> _GLOBAL_ACCRECS = new SortedList<string, AccRec>();
        /// <summary>
        /// Guards registry lookup and insertion in FetchAccRec and the prefix building in
        /// GenerateAccPrefix.
        /// </summary>
        private static object _LOCKER = new object();

        public static event AccRecCreatedHandler AccRecCreated;

        private AccMarket _accMarket;
        private string _branchNo;
        private string _accNo;
        private string _subNo;
        private string _accName;
        private string _accKey;
        private string _caType;

        /// <summary>
        /// Cached by OnDataChanged and returned by ToString.
        /// </summary>
        private string _displayStr;
        /// <summary>
        /// Cached by OnDataChanged in the five-part form that the string overload of
        /// GenerateAccParam parses back.
        /// </summary>
        private string _persistentStr;

        private string _agentId;

        public string ID { get; set; }

        public event EventHandler DataChanged;
        public DefaultDigSgnCreater DigSgnCreater { get; set; }

        /// <summary>
        /// Splits on '-' and picks the layout by segment count. With five or more segments the
        /// first is the numeric market, so "3-001-12345-0-Acc" gives market (AccMarket)3, branch
        /// "001", account "12345", sub "0", name "Acc". Segments past the fifth are dropped, so a
        /// name containing '-' keeps only its first piece. Four segments start at the branch and
        /// carry no market, three omit the name, and two give only branch and account. Null, empty
        /// or single-segment input returns all-default fields, whose key becomes "--".
        /// </summary>
        private static AccRecParams GenerateAccParam(string persistentString)
        {
            var param = new AccRecParams();
            if (string.IsNullOrEmpty(persistentString))
                return param;

            var strAry = persistentString.Split('-');
            if (strAry.Length >= 5)
            {
                var intTemp = 0;
                // A non-numeric market segment falls back to AccMarket.None, which FetchAccRec
                // treats as leaving the stored market and name alone.
                param.AccMarket = int.TryParse(strAry[0], out intTemp) ? (AccMarket)intTemp : AccMarket.None;
                param.BranchNo = strAry[1];
                param.AccNo = strAry[2];
                param.SubNo = strAry[3];
                param.AccName = strAry[4];
            }
            else if (strAry.Length == 4)
            {
                param.BranchNo = strAry[0];
                param.AccNo = strAry[1];
                param.SubNo = strAry[2];
                param.AccName = strAry[3];
            }
            else if (strAry.Length == 3)
            {
                param.BranchNo = strAry[0];
                param.AccNo = strAry[1];
                param.SubNo = strAry[2];
            }
            else if (strAry.Length == 2)
            {
                param.BranchNo = strAry[0];
                param.AccNo = strAry[1];
            }
            return param;
        }

        private static AccRecParams GenerateAccParam(AccMarket type, string branchNo, string accNo, string subNo, string accName)
        {
            return new AccRecParams
            {
                AccMarket = type,
                BranchNo = branchNo,
                AccNo = accNo,
                SubNo = subNo,
                AccName = accName
            };
        }

        /// <summary>
        /// Looks up the record by branch, account and sub-account under the lock, and creates,
        /// registers and announces it when absent.
        /// </summary>
        private static AccRec FetchAccRec(AccRecParams param)
        {
            lock (_LOCKER)
            {
                AccRec rec;
                var key = GenerateAccKey(param.BranchNo, param.AccNo, param.SubNo);
                if (!_GLOBAL_ACCRECS.TryGetValue(key, out rec))
                {
                    if (!_GLOBAL_ACCRECS.TryGetValue(key, out rec))
                    {
                        rec = new AccRec(param);

                        _GLOBAL_ACCRECS.Add(key, rec);
                        AccRecCreated?.Invoke(rec);

                        return rec;
                    }
                }

                // An existing record is only updated by a fetch whose market is not None. The
                // market is OR-ed into the stored flags, the name is overwritten and the derived
                // strings are rebuilt. For example, a record stored as TwStk and fetched again
                // with TwFut ends up with both flags. A None fetch returns the record unchanged.
                if (param.AccMarket != AccMarket.None)
                {
                    if (rec.AccMarket != param.AccMarket || rec.AccName != param.AccName)
                    {
                        rec._accMarket |= param.AccMarket;
                        rec._accName = param.AccName;
                        rec.OnDataChanged();
                    }
                }
                return rec;
            }
        }

        /// <summary>
        /// Used by AccRecs to rebuild records from saved text; GenerateAccParam defines the
        /// accepted layouts.
        /// </summary>
        public static AccRec FetchAccRec(string persistentString)
        {
            return FetchAccRec(GenerateAccParam(persistentString));
        }

        public static AccRec FetchAccRec(AccMarket type, string branchNo, string accNo, string subNo, string accName)
        {
            var param = GenerateAccParam(type, branchNo, accNo, subNo, accName);
            FetchAccRec(param);
            return FetchAccRec(param);
        }

        /// <summary>
        /// Joins the three parts with dashes; null parts format as empty, so all-null input gives
        /// "--".
        /// </summary>
        public static string GenerateAccKey(string branchNo, string accNo, string subNo)
        {
            return string.Format("{0}-{1}-{2}", branchNo, accNo, subNo);
        }

        /// <summary>
        /// Maps one market to a one-character label used in display prefixes; any other value maps
        /// to an empty string.
        /// </summary>
        private static string GetShortMarketString(MarketType type)
        {
            switch (type)
            {
                case MarketType.TwStk:
                    return "證";

                case MarketType.TwFut:
                    return "期";

                case MarketType.FrStk:
                    return "複";

                case MarketType.FrFut:
                    return "外";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Exposes the registered records read-only, ordered by account key.
        /// </summary>
        public static ReadOnlyCollection<AccRec> AccList
        {
            get { return new ReadOnlyCollection<AccRec>(_GLOBAL_ACCRECS.Values); }
        }

        public static AccRec FindAccRec(string brokerNo, string accNo, string subNo)
        {
            var key = GenerateAccKey(brokerNo, accNo, subNo);
            return FindAccRec(key);
        }

        /// <summary>
        /// Reads the registry without taking the lock and returns null when the key is absent.
        /// </summary>
        public static AccRec FindAccRec(string accKey)
        {
            AccRec rec;
            _GLOBAL_ACCRECS.TryGetValue(accKey, out rec);
            return rec;
        }

        /// <summary>
        /// Only FetchAccRec calls this. OnDataChanged must run here so the key and strings exist
        /// before the record is registered.
        /// </summary>
        private AccRec(AccRecParams param)
        {
            _accMarket = param.AccMarket;
            _branchNo = param.BranchNo;
            _accNo = param.AccNo;
            _subNo = param.SubNo;
            _accName = param.AccName;
            
            OnDataChanged();
        }

        /// <summary>
        /// Concatenates the labels of every set flag in the fixed order TwStk, TwFut, FrStk, FrFut.
        /// An exact All value yields "All" instead, and None yields an empty prefix.
        /// </summary>
        private string GenerateAccPrefix(AccMarket market)
        {
            lock (_LOCKER)
            {
                if (market == AccMarket.All)
                {
                    return "All";
                }
                string prefix = "";
                if ((market & AccMarket.TwStk) == AccMarket.TwStk)
                {
                    prefix += GetShortMarketString(MarketType.TwStk);
                }
                if ((market & AccMarket.TwFut) == AccMarket.TwFut)
                {
                    prefix += GetShortMarketString(MarketType.TwFut);
                }
                if ((market & AccMarket.FrStk) == AccMarket.FrStk)
                {
                    prefix += GetShortMarketString(MarketType.FrStk);
                }
                if ((market & AccMarket.FrFut) == AccMarket.FrFut)
                {
                    prefix += GetShortMarketString(MarketType.FrFut);
                }
                return prefix;
            }
        }

        /// <summary>
        /// Rebuilds all derived strings from the current fields and notifies subscribers. Take
        /// market flags m, key "001-12345-0" and name "Acc": the persistent string is m's integer
        /// value followed by "-001-12345-0-Acc". The display string puts GenerateAccPrefix's labels
        /// in place of the integer.
        /// </summary>
        private void OnDataChanged()
        {
            _accKey = GenerateAccKey(_branchNo, _accNo, _subNo);
            _persistentStr = string.Format("{0}-{1}-{2}", (int)_accMarket, _accKey, _accName);

            _displayStr = GenerateAccPrefix(_accMarket);
            _displayStr = string.Format("{0}-{1}-{2}", _displayStr, _accKey, _accName);

            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        public override string ToString()
        {
            return _displayStr;
        }

        /// <summary>
        /// Setting AccMarket or AccName rebuilds the derived strings and raises DataChanged.
        /// Branch, account and sub-account have no setters, so the key cannot change after
        /// creation.
        /// </summary>
        public AccMarket AccMarket
        {
            get { return _accMarket; }
            set
            {
                _accMarket = value;
                OnDataChanged();
            }
        }

        public string BranchNo
        {
            get { return _branchNo; }
        }

        public string AccNo
        {
            get { return _accNo; }
        }

        public string SubNo
        {
            get { return _subNo; }
        }

        public string AccName
        {
            get { return _accName; }
            set
            {
                _accName = value;
                OnDataChanged();
            }
        }

        public string AccKey
        {
            get { return _accKey; }
        }

        public string PersistentString
        {
            get { return _persistentStr; }
        }

        public string AgentId
        {
            get { return _agentId; }
            set { _agentId = value; }
        }

        public string CaType
        {
            get { return _caType; }
            set { _caType = value; }
        }

        /// <summary>
        /// True only when a signer factory is loaded, it holds a signer, and that signer has a
        /// certificate.
        /// </summary>
        public bool HasCertificate
        {
            get { return DigSgnCreater?.Signer?.Certificate != null; }
        }

        /// <summary>
        /// Clears any previous factory first, so a failed load leaves DigSgnCreater null. The
        /// reflection helper returns an error string on failure, which the as-cast turns into null
        /// and a false result.
        /// </summary>
        public bool LoadDigSgnCreater(string dllFile, string className,
            string subjectName, string userid)
        {
            DigSgnCreater = null;
            var creater = CreateAssemblyObject(dllFile, className) as DefaultDigSgnCreater;

            if (creater == null)
            {
                return false;
            }

            return LoadDigSgnCreater(creater, subjectName, userid);
        }

        public bool LoadDigSgnCreater(DefaultDigSgnCreater creater, string subjectName, string userid)
        {
            string msg;
            return LoadDigSgnCreater(creater, subjectName, userid, out msg);
        }

        /// <summary>
        /// The factory is stored before the null check, so passing null also clears DigSgnCreater.
        /// The result and msg come from CreateSigner, which receives this record.
        /// </summary>
        public bool LoadDigSgnCreater(DefaultDigSgnCreater creater, string subjectName, string userid, out string msg)
        {
            msg = string.Empty;
            DigSgnCreater = creater;
            if (DigSgnCreater == null)
            {
                return false;
            }

            return DigSgnCreater.CreateSigner(subjectName, userid, this, out msg);
        }

        /// <summary>
        /// Returns the created object, the Assembly itself when className is empty, or a
        /// descriptive string on any failure instead of throwing, so callers must test the returned
        /// type. A path ending in ".dll" in any letter case is loaded from file; anything else is
        /// treated as an assembly name.
        /// </summary>
        public static object CreateAssemblyObject(string dllFile, string className="")
        {
            Assembly asmb;
            try
            {
                if (Path.GetExtension(dllFile).ToLower() == ".dll")
                    asmb = Assembly.LoadFrom(dllFile);
                else
                    asmb = Assembly.Load(new AssemblyName(dllFile));
            }
            catch (Exception excp)
            {
                return "Load assembly fail: " + dllFile + "\n" + excp.Message;
            }

            if (asmb == null)
                return "Load assembly fail: " + dllFile;

            if (className == "")
                return asmb;

            try
            {
                var instc = asmb.CreateInstance(className);

                if (instc != null)
                    return instc;
            }
            catch (Exception excp)
            {
                // Unwraps one level so the message shows the constructor's own exception rather
                // than the reflection wrapper around it.
                if (excp.InnerException != null) excp = excp.InnerException;
                return "asmb->CreateInstance fail: " + className + "\r\nMsg=" +
                       excp.Message + "\r\n" + excp.StackTrace.ToString();
            }
            // Reached when CreateInstance returned null because the type name was not found in the
            // assembly.
            return "Cannot create object: " + className;
        }

        /// <summary>
        /// Also resets the market through the property, so the derived strings are rebuilt and
        /// DataChanged fires. BaseBroker.Disconnect calls this on every account it holds.
        /// </summary>
        public void CleanAccMarket()
        {
            _accMarket = AccMarket.None;
            AccMarket = AccMarket.None;
        }
    }
}
