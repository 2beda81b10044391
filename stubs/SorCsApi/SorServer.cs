// Stand-in for the broker's order-routing (SOR) server, which cannot be reached here: a plain
// in-process server behind the SorClient stand-in that computes every answer from its input.
// - Sign-on checks user and password against SorAccounts.txt in the application folder (one
//   account a line: user,password,branch,account,sub-account,markets,certificate; markets are
//   SorMktFlags names joined by '|') and answers with the accounts and the request, order and
//   report tables.
// - 0x81 new-order and cancel requests are parsed by the request table's field list and answered
//   with the ack ("key" \x01 SOR request id, empty id + reason on refusal) and then ORD/RPT report
//   pairs. A market order fills at once at the symbol's last price; a limit order fills when the
//   last price reaches it, otherwise it rests until cancelled. Orders are signed: the signature
//   must verify, come from the user's certificate and cover the account, quantity or order keys.
// - 0x80 task queries QINV (domestic futures) and QINVF (foreign futures) answer a "records" table
//   of the account's net positions from the fills made here.
// - 0x83 order recovery answers one ORD row per order held.
// SetLastPrice is the stand-in's own call for tests and tries to set a symbol's last price.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Pkcs;
using System.Text;

namespace Core.BaseBroker.BaseSorBroker.SorCsApi
{
    public static class SorServer
    {
        public const string AccountsFile = "SorAccounts.txt";
        private const char S = (char)1;

        private class Account
        {
            public string User, Password, Branch, AccNo, SubNo, Cert;
            public SorMktFlags Mkt;
            public string Key { get { return AccRec.GenerateAccKey(Branch, AccNo, SubNo); } }
        }

        private class Ord
        {
            public SorClient Owner;
            public Account Acc;
            public string Pfx, SorRID, OrdNo, ClOrdID, Symbol, Exchange, Side, TIF, PriType, PosEff, LastDeal = "";
            public double Price, CumAmt;
            public int Qty, CumQty;
            public TSorOrderSt St;
            public bool Working { get { return (St == TSorOrderSt.Accepted || St == TSorOrderSt.PartFilled) && Qty > CumQty; } }
        }

        private static readonly string[] TwNewFields = { "ClOrdID", "UsrDef", "BrkNo", "IvacNo", "SubacNo", "Side", "Symbol", "TIF", "PriType", "Price", "Qty", "PosEff", "SegMkt", "DigSgn" };
        private static readonly string[] FrNewFields = { "ClOrdID", "UsrDef", "BrkNo", "IvacNo", "SubacNo", "Side", "Symbol", "TIF", "PriType", "Price", "Price2", "Qty", "PosEff", "SalesNo", "SegMkt", "ExchgMkt", "ExchgID", "GTDateYYYYMMDD", "DigSgn" };
        private static readonly string[] ChgQtyFields = { "Qty", "OrdID", "DigSgn" };
        private static readonly (string Name, string ID, string[] Fields)[] ReqTables =
        {
            ("TwfNew", "11", TwNewFields), ("TwsNew", "12", TwNewFields), ("FrfNew", "13", FrNewFields), ("FrsNew", "14", FrNewFields),
            ("TwfChgQty", "21", ChgQtyFields), ("TwsChgQty", "22", ChgQtyFields), ("FrfChgQty", "23", ChgQtyFields), ("FrsChgQty", "24", ChgQtyFields),
        };
        private static readonly (string Pfx, SorMktFlags Mkt)[] Markets =
        {
            ("Twf", SorMktFlags.TwFut), ("Tws", SorMktFlags.TwStk), ("Frf", SorMktFlags.FrFut), ("Frs", SorMktFlags.FrStk),
        };
        private static readonly string[] OrdFields = { "BrkNo", "IvacNo", "SubacNo", "Symbol", "OrgSorRID", "OrdNo", "OrgClOrdID", "Side", "OrgTIF", "OrgPriType", "OrgPri", "OrgQty", "OrgPosEff", "LastDealHHMMSSsss", "CumQty", "CumAmt", "OrderSt" };
        private static readonly string[] NewFields = { "OrgSorRID", "OrdNo", "LastMessage", "OrderSt", "Pri" };
        private static readonly string[] ChgFields = { "ReqSorRID", "OrgSorRID", "ReqStep", "LastMessage", "ReqQty", "Pri" };
        private static readonly string[] DealFields = { "OrgSorRID", "AckKey", "OrdNo", "LastMessage", "LastDealHHMMSSsss", "DealPri", "DealQty", "OrderSt" };

        private static readonly object lock_ = new object();
        private static readonly Dictionary<string, double> lastPrices_ = new Dictionary<string, double>();
        private static readonly List<Ord> orders_ = new List<Ord>();
        private static List<Account> accounts_;
        private static int seq_;

        /// <summary>
        /// Sets the last price of a symbol, written as the order request sends it (domestic
        /// futures: Symbol.O_SymbolCode, e.g. "TXFA7"; foreign futures: Symbol.M_Code, e.g.
        /// "CL.2701"), and fills the resting limit orders it reaches.
        /// </summary>
        public static void SetLastPrice(string symbol, double price)
        {
            lock (lock_)
            {
                lastPrices_[symbol] = price;
                foreach (var o in orders_.Where(x => x.Symbol == symbol && x.Working).ToList())
                    Fill(o);
            }
        }

        private static List<Account> Accounts()
        {
            if (accounts_ != null)
                return accounts_;
            var list = new List<Account>();
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AccountsFile);
            if (File.Exists(path))
            {
                foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    string[] p = line.Split(',');
                    if (line.StartsWith("#") || p.Length < 7)
                        continue;
                    var acc = new Account { User = p[0].Trim(), Password = p[1].Trim(), Branch = p[2].Trim(), AccNo = p[3].Trim(), SubNo = p[4].Trim(), Cert = p[6].Trim() };
                    foreach (var m in p[5].Split('|'))
                        acc.Mkt |= (SorMktFlags)Enum.Parse(typeof(SorMktFlags), m.Trim());
                    list.Add(acc);
                }
            }
            return accounts_ = list;
        }

        internal static void Connect(SorClient c, string user, string pass)
        {
            List<Account> accs;
            string error = null;
            lock (lock_)
            {
                accs = Accounts().Where(a => a.User == user && a.Password == pass).ToList();
                if (accs.Count == 0)
                    error = Accounts().Any(a => a.User == user) ? "密碼錯誤" : "使用者不存在";
            }
            if (error != null)
            {
                c.Post(() => c.OnSorConnectEvent?.Invoke(c, error));
                return;
            }

            var sb = new StringBuilder();
            AppendTable(sb, "Accs", new[] { "bkno", "ivac", "subac", "mkt", "cert" },
                accs.Select(a => new[] { a.Branch, a.AccNo, a.SubNo, ((uint)a.Mkt).ToString(), a.Cert }));
            foreach (var t in ReqTables)
                AppendTable(sb, "REQ:" + t.Name + S + "id=" + t.ID, t.Fields, new string[0][]);
            foreach (var m in Markets)
            {
                AppendTable(sb, "ORD:" + m.Pfx + "Ord", OrdFields, new string[0][]);
                AppendTable(sb, "RPT:" + m.Pfx + "New", NewFields, new string[0][]);
                AppendTable(sb, "RPT:" + m.Pfx + "Chg", ChgFields, new string[0][]);
                AppendTable(sb, "RPT:" + m.Pfx + "Deal", DealFields, new string[0][]);
            }
            c.SgnResult = new SorTaskResult(sb.ToString());
            c.User = user;
            c.Post(() => c.OnSorConnectEvent?.Invoke(c, string.Empty));
            c.Post(() => c.OnSorApReadyEvent?.Invoke(c));
        }

        private static void AppendTable(StringBuilder sb, string head, string[] fields, IEnumerable<string[]> rows)
        {
            sb.Append('\n').Append(SorTaskResult.TableMark).Append(head).Append('\n').Append(string.Join(S.ToString(), fields));
            foreach (var r in rows)
                sb.Append('\n').Append(string.Join(S.ToString(), r));
        }

        internal static void Request(SorClient c, uint msgCode, string reqCtx)
        {
            // The first 5 characters are reserved.
            string body = reqCtx.Length > 5 ? reqCtx.Substring(5) : string.Empty;
            lock (lock_)
            {
                switch (msgCode)
                {
                    case 0x80: Task(c, body); break;
                    case 0x81: OrderRequests(c, body); break;
                    case 0x83: Recover(c, body); break;
                }
            }
        }

        private static Account FindAccount(SorClient c, string branch, string accNo, string subNo)
        {
            return Accounts().FirstOrDefault(a => a.User == c.User && a.Branch == branch && a.AccNo == accNo && a.SubNo == (subNo ?? string.Empty));
        }

        private static void Ack(SorClient c, string key, string sorRID, string reason = "")
        {
            string line = sorRID.Length > 0 ? key + S + sorRID : key + S + S + reason;
            c.Post(() => c.OnSorRequestAckEvent?.Invoke(c, 0x81, line));
        }

        private static void Report(SorClient c, string names, params object[] values)
        {
            string text = names + "\n" + string.Join(S.ToString(), values);
            c.Post(() => c.OnSorReportEvent?.Invoke(c, text));
        }

        private static string NextID(string prefix)
        {
            return prefix + (++seq_).ToString("D7");
        }

        // Request lines come in pairs: "key \x01 request table ID", then the values.
        private static void OrderRequests(SorClient c, string body)
        {
            string[] lines = body.Split('\n');
            for (int i = 0; i < lines.Length; i += 2)
            {
                string[] head = lines[i].Split(S);
                string key = head[0];
                string tableID = head.Length > 1 ? head[1] : string.Empty;
                var table = ReqTables.FirstOrDefault(t => t.ID == tableID);
                if (table.Name == null)
                {
                    Ack(c, key, string.Empty, "無此請求表格:" + tableID);
                    continue;
                }
                string[] vals = (i + 1 < lines.Length ? lines[i + 1] : string.Empty).Split(S);
                var v = new Dictionary<string, string>();
                for (int f = 0; f < table.Fields.Length; f++)
                    v[table.Fields[f]] = f < vals.Length ? vals[f] : string.Empty;
                string pfx = table.Name.Substring(0, 3);
                if (table.Name.EndsWith("New"))
                    NewOrder(c, pfx, key, v);
                else
                    ChangeQty(c, key, v);
            }
        }

        private static string CheckSign(Dictionary<string, string> v, Account acc, string prefix, string suffix)
        {
            string sig = v["DigSgn"];
            if (string.IsNullOrEmpty(sig))
                return "未簽章";
            try
            {
                var cms = new SignedCms();
                cms.Decode(Convert.FromBase64String(sig));
                cms.CheckSignature(true);
                if (!cms.SignerInfos[0].Certificate.Subject.Contains(acc.User))
                    return "簽章憑證不符";
                string text = Encoding.Unicode.GetString(cms.ContentInfo.Content);
                if (!text.StartsWith(prefix) || !text.EndsWith(suffix))
                    return "簽章內容不符";
            }
            catch (Exception ex)
            {
                return "簽章錯誤:" + ex.Message;
            }
            return null;
        }

        private static void NewOrder(SorClient c, string pfx, string key, Dictionary<string, string> v)
        {
            Account acc = FindAccount(c, v["BrkNo"], v["IvacNo"], v["SubacNo"]);
            int qty;
            string error = null;
            if (acc == null)
                error = "帳號錯誤";
            else if ((acc.Mkt & Markets.First(m => m.Pfx == pfx).Mkt) == 0)
                error = "帳號無此市場權限";
            else if (v["Side"] != "B" && v["Side"] != "S")
                error = "買賣別錯誤";
            else if (!int.TryParse(v["Qty"], out qty) || qty <= 0)
                error = "數量錯誤";
            else
                error = CheckSign(v, acc, acc.Key + ",", "x" + v["Qty"]);
            if (error != null)
            {
                Ack(c, key, string.Empty, error);
                return;
            }

            double price;
            bool hasPrice = double.TryParse(v["Price"], out price);
            var o = new Ord
            {
                Owner = c, Acc = acc, Pfx = pfx, SorRID = NextID("R"), OrdNo = NextID("").Substring(2), ClOrdID = v["ClOrdID"],
                Symbol = v["Symbol"], Exchange = v.ContainsKey("ExchgID") ? v["ExchgID"] : string.Empty, Side = v["Side"], TIF = v["TIF"],
                PriType = v["PriType"], PosEff = v["PosEff"], Price = price, Qty = int.Parse(v["Qty"]), St = TSorOrderSt.Accepted,
            };
            orders_.Add(o);
            Ack(c, key, o.SorRID);

            string message = string.Empty;
            if (o.PriType != "M" && o.PriType != "L")
                message = "不支援的價格類型:" + o.PriType;
            else if (o.PriType == "L" && !hasPrice)
                message = "價格錯誤";
            else if (o.PriType == "M" && !lastPrices_.ContainsKey(o.Symbol))
                message = "無成交價:" + o.Symbol;
            if (message.Length > 0)
                o.St = TSorOrderSt.NewReject;
            Report(c, pfx + "Ord" + S + pfx + "New", o.SorRID, o.OrdNo, message, (int)o.St, o.Price);
            if (o.St != TSorOrderSt.Accepted)
                return;

            Fill(o);
            // IOC and FOK orders that did not fill are killed at once.
            if (o.Working && (o.TIF == "I" || o.TIF == "F"))
            {
                o.Qty = o.CumQty;
                o.St = TSorOrderSt.ExchgKilled;
                Report(c, pfx + "Ord" + S + pfx + "New", o.SorRID, o.OrdNo, "未成交刪單", (int)o.St, o.Price);
            }
        }

        /// <summary>
        /// Fills what is left of a working order when the symbol's last price reaches it (at once
        /// for a market order), at the last price.
        /// </summary>
        private static void Fill(Ord o)
        {
            double last;
            if (!o.Working || !lastPrices_.TryGetValue(o.Symbol, out last))
                return;
            if (o.PriType == "L" && (o.Side == "B" ? last > o.Price : last < o.Price))
                return;
            int qty = o.Qty - o.CumQty;
            o.CumQty += qty;
            o.CumAmt += qty * last;
            o.LastDeal = DateTime.Now.ToString("HHmmssfff");
            o.St = o.CumQty >= o.Qty ? TSorOrderSt.FullFilled : TSorOrderSt.PartFilled;
            Report(o.Owner, o.Pfx + "Ord" + S + o.Pfx + "Deal", o.SorRID, o.ClOrdID, o.OrdNo, string.Empty, o.LastDeal, last, qty, (int)o.St);
        }

        // OrdID is "branch-orderNo-SorRID"; Qty is the order quantity wanted after the change (0
        // cancels what is left).
        private static void ChangeQty(SorClient c, string key, Dictionary<string, string> v)
        {
            string[] id = v["OrdID"].Split('-');
            Ord o = orders_.FirstOrDefault(x => x.SorRID == id[id.Length - 1] && x.Acc.User == c.User);
            string error = o == null ? "查無委託:" + v["OrdID"] : CheckSign(v, o.Acc, "Del,", string.Format(",{0},{1},{2}", o.Acc.Key, o.OrdNo, o.SorRID));
            if (error != null)
            {
                Ack(c, key, string.Empty, error);
                return;
            }
            string reqRID = NextID("R");
            Ack(c, key, reqRID);
            o.Owner = c;

            int reqQty;
            string names = o.Pfx + "Ord" + S + o.Pfx + "Chg";
            if (!o.Working)
                Report(c, names, reqRID, o.SorRID, (int)TSorOrderSt.NewReject, "委託已無剩餘數量", v["Qty"], o.Price);
            else if (!int.TryParse(v["Qty"], out reqQty) || reqQty < 0)
                Report(c, names, reqRID, o.SorRID, (int)TSorOrderSt.NewReject, "數量錯誤", v["Qty"], o.Price);
            else
            {
                o.Qty = reqQty == 0 ? o.CumQty : Math.Max(o.CumQty, Math.Min(reqQty, o.Qty));
                Report(c, names, reqRID, o.SorRID, (int)TSorOrderSt.Finished, string.Empty, v["Qty"], o.Price);
            }
        }

        // "WorkID \x01 TaskID \x01 bkno=.. \x01 ivac=.. [\x01 subac=..]"
        private static void Task(SorClient c, string body)
        {
            string[] p = body.Split(S);
            string workID = p[0];
            string taskID = p.Length > 1 ? p[1] : string.Empty;
            var kv = p.Skip(2).Where(x => x.IndexOf('=') > 0).ToDictionary(x => x.Substring(0, x.IndexOf('=')), x => x.Substring(x.IndexOf('=') + 1));
            string bkno, ivac, subac;
            kv.TryGetValue("bkno", out bkno);
            kv.TryGetValue("ivac", out ivac);
            kv.TryGetValue("subac", out subac);
            Account acc = FindAccount(c, bkno, ivac, subac);

            var sb = new StringBuilder(workID);
            if (acc == null)
                AppendTable(sb, "records", new[] { "ErrMsg" }, new[] { new[] { "查無帳號" } });
            else if (taskID == "QINV")
                AppendTable(sb, "records", new[] { "ProductId", "NowOTQtyB", "NowOTQtyS" },
                    Positions(acc, "Twf").Select(x => new[] { x.Symbol, Math.Max(x.Net, 0).ToString(), Math.Max(-x.Net, 0).ToString() }));
            else if (taskID == "QINVF")
                AppendTable(sb, "records", new[] { "COMNO", "COMYM", "CALLPUT", "STKPRC", "EXG", "BCOPTQTY", "SCOPTQTY" },
                    Positions(acc, "Frf").Select(x =>
                    {
                        // Symbol is "root.YYMM" (Symbol.M_Code); the month goes out as YYYYMM.
                        int dot = x.Symbol.IndexOf('.');
                        string ym = dot < 0 ? string.Empty : x.Symbol.Substring(dot + 1);
                        return new[] { dot < 0 ? x.Symbol : x.Symbol.Substring(0, dot), ym.Length == 4 ? "20" + ym : ym, "", "", x.Exchange,
                            Math.Max(x.Net, 0).ToString(), Math.Max(-x.Net, 0).ToString() };
                    }));
            else
                AppendTable(sb, "records", new[] { "ErrMsg" }, new[] { new[] { "未知的查詢:" + taskID } });

            var result = new SorTaskResult(sb.ToString());
            c.Post(() => c.OnSorTaskResultEvent?.Invoke(c, result));
        }

        private static IEnumerable<(string Symbol, string Exchange, int Net)> Positions(Account acc, string pfx)
        {
            return orders_.Where(o => o.Acc == acc && o.Pfx == pfx && o.CumQty > 0)
                .GroupBy(o => new { o.Symbol, o.Exchange })
                .Select(g => (g.Key.Symbol, g.Key.Exchange, g.Sum(o => o.Side == "B" ? o.CumQty : -o.CumQty)))
                .Where(x => x.Item3 != 0)
                .ToList();
        }

        private static void Recover(SorClient c, string body)
        {
            c.Post(() => c.OnSorRequestAckEvent?.Invoke(c, 0x83, body));
            var pairs = new List<string>();
            foreach (var o in orders_.Where(x => x.Acc.User == c.User))
            {
                o.Owner = c;
                pairs.Add(o.Pfx + "Ord\n" + string.Join(S.ToString(), new object[] { o.Acc.Branch, o.Acc.AccNo, o.Acc.SubNo, o.Symbol, o.SorRID, o.OrdNo,
                    o.ClOrdID, o.Side, o.TIF, o.PriType, o.Price, o.Qty, o.PosEff, o.LastDeal, o.CumQty, o.CumAmt, (int)o.St }));
            }
            if (pairs.Count > 0)
            {
                string text = string.Join("\n", pairs);
                c.Post(() => c.OnSorReportEvent?.Invoke(c, text));
            }
        }
    }
}
