/*
 * Declares the order-signing contract and a base implementation that signs through a Signer
 * supplied by subclasses, next to a plain inventory record. DefaultDigSgnCreater.Sign first asks
 * GetPreDigsgn for a signature from the pool that PreloadDigSgn fills. It signs the given text
 * itself only when no pool exists or the pooled entry is empty. Subclasses supply Signer and
 * CreateSigner, and can use ParseSubjectValue to split a subject string into names to search for.
 */
using EvbeLia.SecuritySupport;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;

namespace Core.BaseBroker
{
    public class RpInventory
    {

        public string Exchange = "";
        public AccRec Account;
        public MarketType Market;
        public CommodityCategory Cate;
        public Symbol Symbol;
        public BuySell BuySell;
        public double Price;
        public int Quantity;
        public double Amount;
        public string Currency;
        public InventoryKind Kind;
        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}",
               Account.AccKey, Exchange, Symbol, Kind, BuySell, Quantity, Amount, Price, Currency
                );
        }
    }

    /// <summary>
    /// 數位簽章
    /// </summary>
    public interface IOrderDigSgnCreater
    {
        string Sign(string original);

        string LastErr { get; }

        void PreloadDigSgn(int count);

        string SignerSubject { get; }

        string SignerSerialNumber { get; }

        bool CreateSigner(string subjectName, string userid, AccRec accRec, out string msg);
    }


    /// <summary>
    /// 數位簽章
    /// </summary>
    public abstract class DefaultDigSgnCreater : IOrderDigSgnCreater
    {
        /// <summary>
        /// Pre-made signatures; null until PreloadDigSgn runs with a positive count, and while null
        /// every Sign call signs the real text.
        /// </summary>
        private List<string> PreDigsgn_ = null;
        private int PreDigsgnIdx_ = 0;


        /// <summary>
        /// When the pool holds a non-empty entry, that entry is returned and original is not signed
        /// at all; an empty entry, left by a failed preload signature, falls through to real
        /// signing.
        /// </summary>
        public virtual string Sign(string original)
        {
            string pre = GetPreDigsgn();
            if (!string.IsNullOrEmpty(pre))
                return pre;

            return Signer.SignAndEncrypt(original);
        }

        public abstract Signer Signer { get; }
        public virtual string LastErr
        {
            get { return Signer.LastErr; }
        }
        public virtual string SignerSubject
        {
            get
            {
                if (Signer != null) return Signer.Certificate.Subject;
                return string.Empty;
            }
        }
        public virtual string SignerSerialNumber
        {
            get
            {
                if (Signer != null) return Signer.Certificate.SerialNumber;
                return string.Empty;
            }
        }

        public string GetPreDigsgn()
        {
            if (PreDigsgn_ == null)
                return null;
            // The index is advanced before the read and wrapped by the count: after a preload of 3
            // (index -1), calls return entries 0, 1, 2, 0, and so on.
            return PreDigsgn_[PreDigsgnIdx_ = (PreDigsgnIdx_ + 1) % PreDigsgn_.Count];
        }

        public virtual void PreloadDigSgn(int count)
        {
            // A zero or negative count leaves any existing pool and index untouched.
            if (count <= 0) return;

            PreDigsgn_ = new List<string>(count);
            // i is incremented inside the Add call, so the entries sign the strings "1" through
            // count.
            for (int i = 0; i < count;)
                PreDigsgn_.Add(Signer.SignAndEncrypt((++i).ToString()));
            // Starting at -1 makes the first GetPreDigsgn call return entry 0.
            PreDigsgnIdx_ = -1;
        }

        public abstract bool CreateSigner(string subjectName, string userid, AccRec accRec, out string msg);

        #region 暫時解決憑證有特殊字元的問題
        /// <summary>
        /// Reads an identity, then '/', then names separated by '|': "A/B|C" with userid "u" gives
        /// A, B and C. Without a '/' after the first character, userid is the identity and the
        /// whole string is split. An empty userid or an empty subjectName gives an empty array, and
        /// the HashSet drops duplicate names.
        /// </summary>
        protected string[] ParseSubjectValue(string subjectName, string userid)
        {
            HashSet<string> ss = new HashSet<string>();
            if (!string.IsNullOrEmpty(subjectName))
            {
                string identify = string.Empty;
                int splitidx = subjectName.IndexOf('/');
                if (splitidx > 0)
                    identify = subjectName.Substring(0, splitidx);
                else if (!string.IsNullOrEmpty(userid))
                    identify = userid;

                if (string.IsNullOrEmpty(userid))
                    return new string[0];

                ss.Add(identify);
                subjectName = subjectName.Substring(splitidx + 1);

                foreach (var v in subjectName.Split('|'))
                    ss.Add(v);
            }
            return ss.ToArray();
        }
        #endregion

    }
}
