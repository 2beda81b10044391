/*
 * Connects a broker layer to a SorClient session and turns orders and replies into the text
 * messages that session exchanges. Connect and disconnect run on background threads. When the
 * session reports ready, the sign-in result is parsed into request, report and order table
 * definitions and into account records, with digital signers loaded when EnableDigSgn is set. New
 * and cancel orders become "-----"-headed requests whose bodies follow the field order of the
 * matching request table, and the order is registered with the order pool before the request is
 * sent. Incoming acks and reports are split on newlines and the (char)1 separator and turned into
 * ReplyWork items for the pool. The Process*Reply overrides then receive each ReplyWork with its
 * matched Order, update the pool and raise OnOrderReply or OnDealReply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using Core.BaseBroker.BaseSorBroker.SorCsApi;
using String = ExtLib.String;
using Logger;

namespace Core.BaseBroker.BaseSorBroker
{
    /// <summary>
    /// Subclasses supply whether signing is on, the signer factory, the four per-market request
    /// maps, the inventory query and the handling of its result; everything else about the session
    /// is handled here.
    /// </summary>
    public abstract class BaseSorBroker : BaseBroker
    {
        /// <summary>
        /// Separate logger used only by APReadyEncryptLogging to store the sign-in result in
        /// encrypted form, kept apart from the normal Info and Warn logs.
        /// </summary>
        private Logger.MCLogger _selfLogger;

        protected abstract bool EnableDigSgn { get; }
        /// <summary>
        /// Key passed to the AES encryption in APReadyEncryptLogging. It is static and protected,
        /// so every instance shares one value and a subclass can reassign it.
        /// </summary>
        protected static string _USER_DEF = "YOUR_LOG_ENCRYPTION_KEY";

        protected abstract DefaultDigSgnCreater CreateDigSgnCreater();

        /// <summary>
        /// The one SorClient of this broker; every connection, sign-in, task, ack and report
        /// callback comes from it, and it is bound to the private handlers in the constructor.
        /// </summary>
        private SorClient _client;
        /// <summary>
        /// Wraps the same client; order and cancel requests pass through it, and its flow control
        /// is set only after a successful sign-in.
        /// </summary>
        private SorFlowCtrlSender _sorFlowSender;

        /// <summary>
        /// Account list parsed from the sign-in result's "Accs" table, or its "records" table if
        /// "Accs" is missing.
        /// </summary>
        private Accs _sorAccounts = new Accs();

        /// <summary>
        /// Set while OnSorConnect handles an unexpected error, so another error callback that
        /// arrives while its own Disconnect call is running is skipped instead of being handled
        /// twice.
        /// </summary>
        private bool _outExpectDisconnting = false;

        private string _title = "";

        /// <summary>
        /// Holds the request, report and order table definitions from the sign-in result; it maps
        /// table names to table IDs and field layouts for building requests and reading reports.
        /// </summary>
        private SorTablesManager _tablesManager = new SorTablesManager();

        /// <summary>
        /// Field separator (char)1, used both in outgoing requests and when splitting incoming acks
        /// and reports.
        /// </summary>
        protected const char _SPLIT = (char)1;
        /// <summary>
        /// Last sign-in result, kept here for subclasses.
        /// </summary>
        protected SorTaskResult _sgnResult = null;

        /// <summary>
        /// Counter behind GenerateRegID; it is pre-incremented, so the first id handed out is 1.
        /// </summary>
        private int _regid = 0;

        private AccRec _qiAcc;

        //override
        public override bool HasReconnect { get { return false; } }

        public BaseSorBroker()
            : base()
        {
            _client = new SorClient(false);
            // Each client event is bound to a handler in this class before any connect can start,
            // so no early callback is missed.
            _client.OnSorConnectEvent = new OnSorConnectEvent(OnSorConnect);
            _client.OnSorApReadyEvent = new OnSorApReadyEvent(OnSorApReady);
            _client.OnSorTaskResultEvent = new OnSorTaskResultEvent(OnSorTaskResult);
            _client.OnSorRequestAckEvent = new OnSorRequestAckEvent(OnSorRequestAck);
            _client.OnSorReportEvent = new OnSorReportEvent(OnSorReport);
            _sorFlowSender = new SorFlowCtrlSender(_client);

            // BrokerID is read during construction, before any subclass constructor body has run.
            // The logger name is "BrokerLogin_" + BrokerID + "_x64".
            _selfLogger = MCLogger.GetInstance("BrokerLogin_" + BrokerID + "_x64", Core.GlobalData.GetInstance().LogDefaultPath, 500);
            // The SorApi log file name carries the construction day as yyyyMMdd and is set only
            // once, here.
            _client.LogPath(Core.GlobalData.GetInstance().LogDefaultPath + string.Format("\\SorApi_x64_{0}.log", DateTime.Now.ToString("yyyyMMdd")));

        }
       

        public override void Init(string title)
        {
            // The base Init runs first; the title is stored only afterwards.
            base.Init(title);
            _title = title;
        }

        public override Order CreateOrder(AccRec acc, Symbol symb, double pri, int qty
            , OrderPType ptype, OrderEType etype, TimeInForce tif, string log = "")
        {
            // Returning SorOrder matters later: ProcessOrderReply and ProcessDealReply cast the
            // order to SorOrder to store the SOR state.
            return new SorOrder(acc, symb, pri, qty, ptype, etype, tif, log);
        }
        //override end

        private void OnSorTaskResult(SorClient sender, SorTaskResult taskResult)
        {
            // The raw result is logged before any filtering, so results that are dropped below
            // still show in the log.
            InfoLog(string.Format("[OnSorTaskResult] {0}", taskResult.OrigResult));

            var records = taskResult.NameTable("records");
            // Results with a missing records table or zero records end here, so the subclass
            // handler only sees results that have at least one record.
            if (records.IsInvalid) return;
            if (records.RecordsCount <= 0) return;


            // Any exception from the subclass handler is logged as a warning and not rethrown, so
            // it never reaches the SorClient callback.
            try
            {
                OnQueryInventoryResult(taskResult);
            }
            catch (Exception ex)
            {
                WarnLog(string.Format("[OnSorTaskResult] 庫存查詢回報發生錯誤: {0}\n{1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Called only from OnSorTaskResult, and only when the result holds a records table with at
        /// least one record.
        /// </summary>
        protected abstract void OnQueryInventoryResult(SorTaskResult result);


        /// <summary>
        /// Picks the symbol kind from the report table name. A name starting with "TWF" in any
        /// case, such as "TwfOrd", gives a TAIFEX future; every other name gives a plain code
        /// symbol. Substring(0, 3) throws if the name is shorter than three characters.
        /// </summary>
        private Symbol GetSymbol(string tname, string code)
        {
            if (tname.Substring(0, 3).ToUpper() == "TWF")
                return new Symbol(MarketType.TwFut, "TAIFEX", CommodityCategory.Future, code); //期 
            else
                return new Symbol(code); //上市股 
        }

        /// <summary>
        /// Returns true as soon as the connect thread starts, not when the login succeeds. The real
        /// outcome comes later through OnSorConnect (failure) or OnSorApReady (success). An empty
        /// host returns false without changing the connection state.
        /// </summary>
        protected override bool doConnect(IBrokerConnectParam cParam)
        {
            string host = cParam.ConnectHost;
            string param = cParam.ConnectParam_1;
            string id = cParam.ConnectID;
            string pwd = cParam.ConnectPwd;

            if (host != "")
            {
                doConnectionState(StateFlag.Connecting, "連線中");
                // Connect runs on its own thread so the caller is not blocked; an exception there
                // is only logged, and no state change follows from it.
                var t = new Thread(() =>
                {
                    try
                    {
                        _client.Connect(host, param, id, pwd);
                    }
                    catch (Exception ex)
                    {
                        WarnLog("Broker連線發生錯誤 原因:" + ex.Message);
                    }
                });
                // Background thread, so a connect that is still pending does not keep the process
                // alive.
                t.IsBackground = true;
                t.Start();
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Disconnect state is reported right away, without waiting for the background Disconnect
        /// call to finish; errors from that call are only logged.
        /// </summary>
        protected override void doDisconnect()
        {

            var t = new Thread(() =>
            {
                try
                {
                    _client.Disconnect();
                }
                catch (Exception ex)
                {
                    WarnLog("Broker斷線發生錯誤 原因:" + ex.Message);
                }
            });
            t.IsBackground = true;
            t.Start();

            doConnectionState(StateFlag.Disconnect, "中斷連線");
        }

        /// <summary>
        /// An empty errmsg does nothing here; on success, sign-in continues in OnSorApReady. A
        /// non-empty errmsg drops the session if it is still marked connected and then reports
        /// ConnectFail with that message.
        /// </summary>
        private void OnSorConnect(SorClient sender, string errmsg)
        {
            if (errmsg != string.Empty && !_outExpectDisconnting)
            {
                //連線不明斷線
                _outExpectDisconnting = true;
                try
                {
                    // Disconnect is called and IsConnected cleared only when the broker still
                    // counts as connected; if Disconnect throws, IsConnected stays true, but
                    // ConnectFail is still reported.
                    if (IsConnected)
                    {
                        _client.Disconnect();
                        IsConnected = false;
                    }
                }
                catch (Exception ex)
                {
                    WarnLog(string.Format("SORBroker連線發生錯誤:{0}|{1}", ex.Message, ex.StackTrace));
                }
                // The guard is cleared before ConnectFail is reported, so a later error can be
                // handled again.
                _outExpectDisconnting = false;
                doConnectionState(StateFlag.ConnectFail, errmsg);
            }
        }

        /// <summary>
        /// Sign-in steps run in a fixed order: store and log the result, build the ID tables, read
        /// sgnact, load accounts and signers, then either fail with no accounts or finish with
        /// PreSign, the account list, flow control and ConnectOK.
        /// </summary>
        private void OnSorApReady(SorClient sender)
        {
            doConnectionState(StateFlag.LoginOK, "SorApReady");

            _sgnResult = sender.SgnResult;
            SorTaskResult result = sender.SgnResult;
            // The raw sign-in result goes only to the separate logger and only in encrypted form.
            APReadyEncryptLogging(result);

            //解析連線結果 維護ID Table (Req - Request ID , Rpt - Report ID)
            _tablesManager.ParseSgnResult(result);

            // Row 0 of "head", or of "mod" when "head" is missing, holds sgnact. TryParse leaves 0
            // when the text does not parse; for example, "3" gives actionState 3, and PreSign
            // runs.
            var modTable = result.NameTable("head");
            if (modTable.IsInvalid)
                modTable = result.NameTable("mod");
            var actionState = 0;
            int.TryParse(modTable.RecordField(0, modTable.Fields.NameField("sgnact")), out actionState);

            // Account rows come from "Accs", with "records" as the fallback.
            SorTable accsTable = result.NameTable("Accs");
            if (accsTable.IsInvalid)
                accsTable = result.NameTable("records");

            doConnectionState(StateFlag.LoginOK, "Load signer");
            _sorAccounts.SorTableParser(accsTable);

            doConnectionState(StateFlag.LoginOK, "Loaded signer");
            string failed = string.Empty;
            // Each parsed account is matched to an AccRec by its Key and gets its CA type, the
            // login ID and the markets it is allowed to trade.
            foreach (var _account in _sorAccounts.Values)
            {
                InfoLog(string.Format("載入帳號 : {0}", _account));
                var acc = AccRecs.Fetch(_account.Key);
                acc.CaType = _account.CaType;
                acc.ID = ConnectID;

                //有權限才會設定市場面，在下單用
                if ((_account.MktFlag & SorMktFlags.TwStk) == SorMktFlags.TwStk)
                    acc.AccMarket |= AccMarket.TwStk;
                // Each market flag is tested on its own and ORed into AccMarket, so an account
                // with stock and futures rights gets both. Nothing here clears AccMarket, so
                // markets already on a fetched record stay set.
                if ((_account.MktFlag & SorMktFlags.TwFut) == SorMktFlags.TwFut)
                    acc.AccMarket |= AccMarket.TwFut;
                if ((_account.MktFlag & SorMktFlags.FrStk) == SorMktFlags.FrStk)
                    acc.AccMarket |= AccMarket.FrStk;
                if ((_account.MktFlag & SorMktFlags.FrFut) == SorMktFlags.FrFut)
                    acc.AccMarket |= AccMarket.FrFut;

                //使用CA
                if (EnableDigSgn)
                {
                    // A signer is loaded only when the account has none or its signer has no
                    // certificate, so an already loaded signer is reused on the next sign-in.
                    if (acc.DigSgnCreater == null || acc.DigSgnCreater.Signer.Certificate == null)
                    {
                        var signer = CreateDigSgnCreater();
                        string cert = _account.CertDesc;
                        if (string.IsNullOrEmpty(cert))
                            InfoLog("cert欄位為空");
                        // If loading fails, the account is removed from AccRecs and the reason is
                        // added to failed; the loop goes on with the next account.
                        if (!acc.LoadDigSgnCreater(signer, cert, ConnectID))
                        {
                            // When no signer object was created, a generic "failed to load
                            // signature" text is added; otherwise the signer's LastErr is used.
                            failed += acc.DigSgnCreater == null ? string.Format("{0}: 載入簽章失敗. ", acc.AccKey) : string.Format("{0}: {1}. ", acc.AccKey, acc.DigSgnCreater.LastErr);
                            this.AccRecs.Remove(acc);
                            continue;
                        }
                    }
                }
            }


            // If no account is left, for example because every signer failed, the account list
            // callback and ConnectFail both get the collected reasons. The method returns before
            // flow control is set and before ConnectOK.
            if (AccRecs.Count == 0)
            {
                if (OnCanTradeAccList != null)
                    OnCanTradeAccList(this.AccRecs, string.Format("無下單帳號可用 錯誤訊息:{0}",failed));

                doConnectionState(StateFlag.ConnectFail, string.Format("無下單帳號可用 錯誤訊息:{0}", failed));
                return;
            }

            // Only sgnact 3 triggers the PreSign hook, and it runs before the account list is
            // published.
            if (actionState == 3)
                PreSign();

            if (OnCanTradeAccList != null)
                OnCanTradeAccList(this.AccRecs, "");

            // Flow control is set only after a successful sign-in with at least one account, just
            // before ConnectOK.
            _sorFlowSender.SetFlowCtrl(0, 0);

            doConnectionState(StateFlag.ConnectOK, "連線完成");

        }

        //來自SorApp
        //3 : preSign (版本,是否檢測,客端IP )
        protected virtual void PreSign() { }

        //Send Sor Request Message
        protected bool SendSorRequest(string msg)
        {
            // The full request text, including any signature, is written to the info log.
            InfoLog(string.Format("送出請求至SorAPI\n{0}", msg));
            try
            {
                // The sender's result is returned; an exception is logged at info level and turned
                // into false. doSendOrder and doCancelOrder do not look at this return value.
                return _sorFlowSender.SendSorRequest(msg);
            }
            catch (Exception ex)
            {
                InfoLog(string.Format("SendSorRequest Error :{0}|{1}", ex.Message, ex.StackTrace));
                return false;
            }
        }

        /// <summary>
        /// Only message code 129 is parsed. Its result holds one line per order, made of the order
        /// key and the SOR request id joined by the separator. For example, "7␁R12" gives a SendOK
        /// for key 7, and "7␁" gives a SendFailed. Lines with fewer than two fields, such as an
        /// empty trailing line, are skipped.
        /// </summary>
        private void OnSorRequestAck(SorClient sender, uint msgCode, string result)
        {
            InfoLog(string.Format("[解析Sor訊息] 訊息=[ 0x{0:x}, {1} ]", msgCode, result));
            if (msgCode == 129)
            {
                string[] results = result.Split('\n');
                foreach (var res in results)
                {
                    string[] fields = res.Split(_SPLIT);
                    if (fields.Length >= 2)
                    {
                        string orderKey = fields[0];
                        string sorRID = fields[1];
                        ReplyWork work = null;
                        if (!string.IsNullOrEmpty(sorRID))
                            work = ReplyWork.BuildSendOKReply(orderKey, sorRID, "", result);
                        else
                            work = ReplyWork.BuildSendFailedReply(orderKey, sorRID, res, result);
                        _orderPool.SendWork(work);
                    }
                }
            }
        }

        /// <summary>
        /// A success is applied only while the order is still Sending, so a repeated ack for an
        /// order past that state changes nothing. A failure on a Sending order is a send failure
        /// that returns the whole O_Quantity; a failure in any other state is treated as a cancel
        /// failure.
        /// </summary>
        protected override void ProcessSendReply(ReplyWork reply, Order order)
        {
            string statusText = reply.RequestSuccess ? "成功" : "失敗";
            InfoLog(string.Format("[處理Sor回報] 狀態={0}{1}, OrderID={2}, RegID={3}, SearchKeys={4}, ReportKey={5}, 訊息=[{6}]",
                                    reply.TypeString, statusText, order.OrderID, order.RegID, String.StringExtension.DisplayString(reply.SearchKeys, "|"), reply.ReportKey, reply.Message));

            if (reply.RequestSuccess)
            {
                if (order.State == OrderState.Sending)
                {
                    _orderPool.OnSendOk(reply, order);
                    // The SOR request id becomes OrigOrderKey; BuildCancelOrderStringBody later
                    // puts it into cancel requests.
                    order.OrigOrderKey = reply.ReportKey;
                    if (OnOrderReply != null) OnOrderReply(OrderReplyFlag.SendOK, order, reply.Message, 0);
                }
            }
            else
            {
                if (order.State == OrderState.Sending)
                {
                    _orderPool.OnSendFailed(reply, order);
                    if (OnOrderReply != null) OnOrderReply(OrderReplyFlag.SendFail, order, reply.Message, order.O_Quantity);
                }
                else
                {
                    _orderPool.OnCancelFailed(reply, order);
                    if (OnOrderReply != null) OnOrderReply(OrderReplyFlag.CancelFail, order, reply.Message, 0);
                }
            }
        }

        /// <summary>
        /// Lines come in pairs: a header line of table names, then a line of values. The loop reads
        /// two lines each pass, so the text must have an even number of lines. Order rows gathered
        /// here are passed on once, after the loop.
        /// </summary>
        private void OnSorReport(SorClient sender, string result)
        {
            InfoLog(string.Format("[接收Sor回報] :  {0} ", result));

            string[] datas = result.Split('\n');
            int len = datas.Length;
            List<Order> replyOrderLst = new List<Order>();
            SorOrder sorOrder = null;
            int i = 0;
            while (i < len)
            {
                string[] flds = datas[i++].Split(_SPLIT);
                string[] values = datas[i++].Split(_SPLIT);

                // The first header name is looked up as an order table. If it is not found, an
                // empty name means a deal detail line for the SorOrder built just before; any
                // other name is not authorised, and sorOrder is reset so later detail lines are
                // not attached to the wrong order.
                OrdTable ordTable = _tablesManager.OrdTable(flds[0]);
                if (ordTable == null)
                {
                    if (flds[0].Length == 0) // 成交回報
                    {
                        if (sorOrder != null)
                            sorOrder.AddDealDetail(values);
                    }
                    else //未經授權
                    {
                        InfoLog(string.Format("[OnSorReport] 未經授權的委託回報(找不到OrdTable): {0}", result));
                        sorOrder = null;
                    }
                    continue;
                }

                SorFields ordFields = ordTable.SorTable.Fields;
                // A header with only an order table name is an order row from a query. It is
                // turned into a SorOrder, with the account found from BrkNo, IvacNo and SubacNo,
                // and added to the batch.
                if (flds.Length <= 1) //委託回報
                {  //送出的委託結果
                    string brkNo = values[ordFields["BrkNo"].Index]; //第一欄位 券商 
                    string ivacNo = values[ordFields["IvacNo"].Index];//第二欄位 帳號
                    string sacNo = values[ordFields["SubacNo"].Index];
                    string accKey = AccRec.GenerateAccKey(brkNo, ivacNo, sacNo);
                    AccRec acc = _AccRecs.Fetch(accKey);

                    string symbStr = values[ordFields["Symbol"].Index];

                    sorOrder = new SorOrder(GetSymbol(flds[0], symbStr), values, ordFields, acc);
                    replyOrderLst.Add(sorOrder);   //由Driver呼叫 回報
                    continue;
                }
                else
                {

                    // The second header name is a report table; unknown names are skipped. The
                    // text after its first three characters picks the handler, for example
                    // "TwfChg" gives CHG (cancel), "TwsNew" gives NEW (order) and "TwfDeal" gives
                    // DEAL (fill); any other suffix is ignored.
                    RptTable rptTable = _tablesManager.RptTable(flds[1]);
                    if (rptTable == null)
                        continue;

                    SorFields rptFields = rptTable.SorTable.Fields;
                    if (flds[1].Substring(3, flds[1].Length - 3).ToUpper() == "CHG")
                    {
                        //刪單結果
                        OnCancelReplyImpl(values, rptFields);
                        continue;
                    }
                    else if (flds[1].Substring(3, flds[1].Length - 3).ToUpper() == "NEW")
                    {
                        //委託回報
                        OnOrderReplyImpl(values, rptFields);
                        continue;
                    }
                    else if (flds[1].Substring(3, flds[1].Length - 3).ToUpper() == "DEAL")
                    {
                        OnDealReplyImpl(values, rptFields);
                        continue;
                    }

                }
            }//whileend

            // Query order rows are handed over in one call, and only if there is at least one.
            if (replyOrderLst.Count > 0)
            {
                onQueryOrderReply(replyOrderLst.ToArray());
            }
        }

        /// <summary>
        /// Cancel results are found by both the cancel request id (ReqSorRID) and the original
        /// order id (OrgSorRID). ReqStep picks the outcome: Finished or any exchange kill gives
        /// CancelOK with ReqQty and Pri, NewReject gives CancelFailed, and every other step is
        /// ignored. TryParse replaces the -1 start values with 0 when the text does not parse.
        /// </summary>
        private void OnCancelReplyImpl(string[] flds, SorFields fields)
        {
            // The raw values and their layout travel as OriginalData, so the Process*Reply methods
            // can read OrderSt again later.
            var args = new object[] { flds, fields };

            string sorRIDForReq = flds[fields["ReqSorRID"].Index];
            string sorRIDForCancel = flds[fields["OrgSorRID"].Index];
            int state = -1;
            int.TryParse(flds[fields["ReqStep"].Index], out state);
            string message = flds[fields["LastMessage"].Index];
            int qty = -1;
            int.TryParse(flds[fields["ReqQty"].Index], out qty);

            TSorOrderSt sorState = (TSorOrderSt)state;
            double price = -1;
            double.TryParse(flds[fields["Pri"].Index], out price);
            switch (sorState)
            {
                case TSorOrderSt.Finished:
                case TSorOrderSt.ExchgKilled:
                case TSorOrderSt.ExchgKilled2:
                case TSorOrderSt.ExchgKilled3:
                    {   //刪單成功
                        _orderPool.SendWork(ReplyWork.BuildCancelOKReply(new string[] { sorRIDForReq, sorRIDForCancel }, qty, price, message, args));
                        break;
                    }
                case TSorOrderSt.NewReject:
                    {   //刪單失敗
                        _orderPool.SendWork(ReplyWork.BuildCancelFailedReply(new string[] { sorRIDForReq, sorRIDForCancel }, message, args));
                        break;
                    }
            }
        }

        /// <summary>
        /// The cancelled quantity reported is the change made by OnCancelOk; for example,
        /// CanceledQuantity going from 2 to 5 reports 3.
        /// </summary>
        protected override void ProcessCancelReply(ReplyWork reply, Order order)
        {
            string statusText = reply.RequestSuccess ? "成功" : "失敗";
            InfoLog(string.Format("[處理Sor回報] 狀態={0}{1}, OrderID={2}, RegID={3}, SearchKeys={4}, 訊息=[{5}]",
                                    reply.TypeString, statusText, order.OrderID, order.RegID, String.StringExtension.DisplayString(reply.SearchKeys, "|"), reply.Message));
            if (reply.RequestSuccess)
            {
                int cachceQty = order.CanceledQuantity;
                _orderPool.OnCancelOk(reply, order);
                if (OnOrderReply != null)
                    OnOrderReply(OrderReplyFlag.CancelOK, order, reply.Message, order.CanceledQuantity - cachceQty);
            }
            else
            {
                _orderPool.OnCancelFailed(reply, order);
                if (OnOrderReply != null) OnOrderReply(OrderReplyFlag.CancelFail, order, reply.Message, 0);
            }
        }

        /// <summary>
        /// OrgSorRID is both the search key and the reported SOR id. Sending and Sent are only
        /// logged. NewReject gives OrderFailed; Accepted, PartFilled and FullFilled give OrderOK;
        /// an exchange kill gives CancelOK with quantity 0, keyed twice by the same id. Any other
        /// state is logged with all its values.
        /// </summary>
        private void OnOrderReplyImpl(string[] flds, SorFields fields)
        {
            var args = new object[] { flds, fields };

            string sorRIDForReq = flds[fields["OrgSorRID"].Index];
            string sorRID = sorRIDForReq;
            string ordNo = flds[fields["OrdNo"].Index];
            string message = flds[fields["LastMessage"].Index];
            int state = -1;
            int.TryParse(flds[fields["OrderSt"].Index], out state);
            TSorOrderSt sorState = (TSorOrderSt)state;
            double price = -1;
            double.TryParse(flds[fields["Pri"].Index], out price);
            switch (sorState)
            {
                case TSorOrderSt.Sending:
                    {   //傳送中
                        InfoLog(string.Format("[處理Sor回報] 狀態=傳送中, 訊息=[{0}]", message));
                        break;
                    }

                case TSorOrderSt.Sent:
                    {   //傳送完成
                        InfoLog(string.Format("[處理Sor回報] 狀態=傳送完成"));
                        break;
                    }

                case TSorOrderSt.NewReject:
                    {   //委託失敗
                        ReplyWork replyw = ReplyWork.BuildOrderFailedReply(new[] { sorRIDForReq }, sorRID, ordNo, message, args);
                        _orderPool.SendWork(replyw);
                        break;
                    }

                case TSorOrderSt.Accepted:
                    {   //委託成功
                        ReplyWork replyw = ReplyWork.BuildOrderOKReply(new[] { sorRIDForReq }, sorRID, ordNo, message, args);
                        _orderPool.SendWork(replyw);
                        break;
                    }

                case TSorOrderSt.PartFilled:
                case TSorOrderSt.FullFilled:
                    {
                        ReplyWork replyw = ReplyWork.BuildOrderOKReply(new[] { sorRIDForReq }, sorRID, ordNo, message, args);
                        _orderPool.SendWork(replyw);
                        break;
                    }

                case TSorOrderSt.ExchgKilled:
                case TSorOrderSt.ExchgKilled2:
                case TSorOrderSt.ExchgKilled3:
                    {   //交易所刪單
                        _orderPool.SendWork(ReplyWork.BuildCancelOKReply(new[] { sorRIDForReq, sorRIDForReq }, 0, price, message, args));
                        break;
                    }

                default:
                    {
                        // For an unhandled state, the message is rebuilt as every value joined by
                        // ", ", so the log shows the full row.
                        message = "";
                        string comma = "";
                        foreach (string xx in flds)
                        {
                            message += string.Format("{0}{1}", comma, xx);
                            comma = ", ";
                        }
                        InfoLog(string.Format("委託回報 未處理的委託回報: State={0}, Data={1}", (TSorOrderSt)state, message));
                        break;
                    }
            }
        }

        /// <summary>
        /// OriginalData must be the object array { values, fields } built by the *Impl methods, and
        /// the order must be a SorOrder, because the SOR state is written through the cast. The
        /// state is stored before the pool is updated.
        /// </summary>
        protected override void ProcessOrderReply(ReplyWork reply, Order order)
        {
            string statusText = reply.RequestSuccess ? "成功" : "失敗";
            InfoLog(string.Format("[處理Sor回報] 狀態={0}{1}, OrderID={2}, RegID={3}, SearchKeys={4}, ReportKey={5}, 訊息=[{6}]",
                                    reply.TypeString, statusText, order.OrderID, order.RegID,
                                    String.StringExtension.DisplayString(reply.SearchKeys, "|"), reply.ReportKey, reply.Message));
            var sorOrder = order as SorOrder;
            string[] flds = (string[])((object[])reply.OriginalData)[0];
            SorFields fields = (SorFields)((object[])reply.OriginalData)[1];


            int state = -1;
            int.TryParse(flds[fields["OrderSt"].Index], out state);
            sorOrder.SorOrderState = (TSorOrderSt)state;
            if (reply.RequestSuccess)
            {
                _orderPool.OnOrderOk(reply, order);
                if (OnOrderReply != null) OnOrderReply(OrderReplyFlag.OrderOK, order, reply.Message, 0);
            }
            else
            {
                _orderPool.OnOrderFailed(reply, order);
                // An order failure returns the whole O_Quantity to the listener.
                if (OnOrderReply != null) OnOrderReply(OrderReplyFlag.OrderFail, order, reply.Message, order.O_Quantity);
            }
        }

        /// <summary>
        /// The id, ack key, order number, message and deal time are read through TryGetFieldValue
        /// and become "" when missing, but DealPri, DealQty and OrderSt must be present in the
        /// layout. Part or full fill gives a DealReply; NewReject gives OrderFailed keyed by
        /// AckKey; an exchange kill gives CancelOK keyed by AckKey and OrgSorRID with quantity and
        /// price 0. Other states are ignored.
        /// </summary>
        private void OnDealReplyImpl(string[] flds, SorFields fields)
        {
            var args = new object[] { flds, fields };

            string sorRID;
            TryGetFieldValue("OrgSorRID", flds, fields, out sorRID);
            string sorAckKey;
            TryGetFieldValue("AckKey", flds, fields, out sorAckKey);
            string ordNo;
            TryGetFieldValue("OrdNo", flds, fields, out ordNo);
            string message;
            TryGetFieldValue("LastMessage", flds, fields, out message);
            string hhmmssfff;
            TryGetFieldValue("LastDealHHMMSSsss", flds, fields, out hhmmssfff);
            double chrprice = 0;
            double.TryParse(flds[fields["DealPri"].Index], out chrprice);
            int qty = 0;
            int.TryParse(flds[fields["DealQty"].Index], out qty);
            int state = 0;
            int.TryParse(flds[fields["OrderSt"].Index], out state);
            TSorOrderSt sorState = (TSorOrderSt)state;

            switch (sorState)
            {
                case TSorOrderSt.PartFilled:
                case TSorOrderSt.FullFilled:
                    {   //送回報
                        ReplyWork replyw = ReplyWork.BuildDealReply(new[] { sorRID }, qty, chrprice, hhmmssfff, message, args);
                        _orderPool.SendWork(replyw);
                        break;
                    }

                case TSorOrderSt.NewReject:
                    {  //委託失敗
                        ReplyWork replyw = ReplyWork.BuildOrderFailedReply(new[] { sorAckKey }, sorRID, ordNo, message, args);
                        _orderPool.SendWork(replyw);
                        break;
                    }

                case TSorOrderSt.ExchgKilled:
                case TSorOrderSt.ExchgKilled2:
                case TSorOrderSt.ExchgKilled3:
                    {   //交易所刪單
                        _orderPool.SendWork(ReplyWork.BuildCancelOKReply(new[] { sorAckKey, sorRID }, 0, 0, message, args));
                        break;
                    }
            }
        }

        /// <summary>
        /// OnDeal runs before the flag is chosen, so the order state the pool has just updated
        /// decides it: DealAll gives DealOK, any other state gives PartDeal.
        /// </summary>
        protected override void ProcessDealReply(ReplyWork reply, Order order)
        {
            InfoLog(string.Format("[處理Sor回報] 狀態={0}, OrderID={1}, RegID={2}, SearchKeys={3}, 訊息=[{4}]",
                                    reply.TypeString, order.OrderID, order.RegID, String.StringExtension.DisplayString(reply.SearchKeys, "|"),
                                    reply.Message));
            var sorOrder = order as SorOrder;
            string[] flds = (string[])((object[])reply.OriginalData)[0];
            SorFields fields = (SorFields)((object[])reply.OriginalData)[1];
            int state = 0;
            int.TryParse(flds[fields["OrderSt"].Index], out state);
            sorOrder.SorOrderState = (TSorOrderSt)state;
            DealReplyData dealdata = DealReplyData.BuildDealbySingle(reply.DealTime, reply.DealPrice, reply.DealQty);
            _orderPool.OnDeal(dealdata, reply, order);
            DealReplyFlag flag = order.State == OrderState.DealAll
                               ? DealReplyFlag.DealOK
                               : DealReplyFlag.PartDeal;

            if (OnDealReply != null)
                OnDealReply(flag, order, dealdata, "");
        }

        /// <summary>
        /// The order is registered in the pool under its RegID before the request is sent. True is
        /// returned whatever SendSorRequest reports.
        /// </summary>
        protected override bool doSendOrder(Order order)
        {
            string request = BuildNewOrderString(order);
            InfoLog(string.Format("委託單加入監管: {0}", order.ToString()));
            _orderPool.OnOrderSend(order.RegID, order);
            SendSorRequest(request);
            InfoLog("Sor 送單流程結束");
            return true;
        }

        protected override bool doCancelOrder(Order order)
        {
            // Each cancel gets a new number from the same counter as GenerateRegID; it is both the
            // id in the cancel header and the key the pool tracks the cancel by. If
            // BuildCancelOrderString throws, the key is already set but the order has not been
            // registered for the cancel.
            order.CancelKey = GenerateRegID().ToString();
            string request = BuildCancelOrderString(order);
            InfoLog(string.Format("委託單加入刪單監管: {0}", order.ToString()));
            _orderPool.OnOrderCancel(order.CancelKey, order);
            SendSorRequest(request);
            InfoLog("Sor 送單流程結束");
            return true;
        }

        /// <summary>
        /// The body is built with sign false. With true, BuildNewOrderStringBody would call this
        /// method again and keep recursing.
        /// </summary>
        protected override string GetSignNewOrderString(Order order)
        {
            string origString = BuildNewOrderStringBody(order, GetNewOrderMethodNameByOrder(order), false);
            return order.AccRec.DigSgnCreater.Sign(origString);
        }

        /// <summary>
        /// BuildCancelOrderString calls this for every cancel, whether or not EnableDigSgn is set,
        /// so the account needs a DigSgnCreater to cancel.
        /// </summary>
        protected override string GetSignCancelOrderString(Order order)
        {
            string origString = BuildCancelOrderStringBody(order);
            return order.AccRec.DigSgnCreater.Sign(origString);
        }

        /// <summary>
        /// The header is "-----", the RegID, the separator and the request table ID, then a
        /// newline. For example, RegID 7 and table "12" give "-----7␁12\n", followed by the body.
        /// </summary>
        protected string BuildNewOrderString(Order order)
        {
            string method = "";
            string reqTableID = "";
            method = this.GetNewOrderMethodNameByOrder(order);
            this.TryGetReqTableID(method, out reqTableID);
            string header = string.Format("-----{0}{1}{2}{3}", order.RegID, _SPLIT, reqTableID, "\n");
            return string.Format("{0}{1}", header, BuildNewOrderStringBody(order, method));
        }

        /// <summary>
        /// The method name is also the request table name; a market not listed gives "".
        /// </summary>
        protected string GetNewOrderMethodNameByOrder(Order order)
        {
            switch (order.Symbol.Market)
            {
                case MarketType.TwFut: return "TwfNew";
                case MarketType.TwStk: return "TwsNew";
                case MarketType.FrFut: return "FrfNew";
                case MarketType.FrStk: return "FrsNew";
                default: return "";
            }
        }

        /// <summary>
        /// On any exception, an OrderFail reply is raised with the order's details and "" is
        /// returned. A method name not in the switch leaves the request map empty.
        /// </summary>
        protected string BuildNewOrderStringBody(Order order, string method, bool sign = true)
        {
            try
            {
                AccRec acc = order.AccRec;   //帳號
                DefaultDigSgnCreater signer = acc.DigSgnCreater;  //驗證工具

                Dictionary<string, string> requestMap = new Dictionary<string, string>();

                switch (method)
                {
                    case "TwfNew": requestMap = this.BuildTwFutureNewOrderRequestMap(order); break;
                    case "TwsNew": requestMap = this.BuildTwStockNewOrderRequestMap(order); break;
                    case "FrfNew": requestMap = this.BuildFrFutureNewOrderRequestMap(order); break;
                    case "FrsNew": requestMap = this.BuildFrStockNewOrderRequestMap(order); break;
                }
                string result;
                // When signing, the signature is stored under "DigSgn" and that field is let into
                // the string; otherwise BuildRequestString skips the DigSgn field.
                if (this.EnableDigSgn & sign)
                {
                    requestMap["DigSgn"] = this.GetSignNewOrderString(order);
                    result = this.BuildRequestString(method, requestMap, true);
                }
                else
                {
                    result = this.BuildRequestString(method, requestMap);
                }
                return result;
            }
            catch (Exception ex)
            {
                if (OnOrderReply != null)
                    OnOrderReply(OrderReplyFlag.OrderFail, order, string.Format("組合電文失敗: TradeID={0}, OrderID={1}, RegID={2}, Symbol={3}, Qty={4}, Price={5} |原因:{6}|{7}", order.TradeID, order.OrderID, order.RegID, order.Symbol.SymbolCode, order.O_Quantity, order.O_Price, ex.Message, ex.StackTrace), 0);
                return "";
            }
        }

        /// <summary>
        /// Each map's keys must match field names of the request table; a field with no key becomes
        /// an empty slot in the request.
        /// </summary>
        protected abstract Dictionary<string, string> BuildTwFutureNewOrderRequestMap(Order order);
        protected abstract Dictionary<string, string> BuildFrFutureNewOrderRequestMap(Order order);
        protected abstract Dictionary<string, string> BuildTwStockNewOrderRequestMap(Order order);
        protected abstract Dictionary<string, string> BuildFrStockNewOrderRequestMap(Order order);


        /// <summary>
        /// Each market uses its ChgQty request table. A missing table or an unknown market throws
        /// ArgumentException, and doCancelOrder does not catch it.
        /// </summary>
        protected virtual string BuildCancelOrderString(Order order)
        {
            string tableID = null;
            switch (order.Symbol.Market)
            {
                case MarketType.TwStk:
                    {
                        if (!TryGetReqTableID("TwsChgQty", out tableID))
                            throw new ArgumentException(string.Format("無可用刪單管道[{0}]", order.Symbol.Market));
                        break;
                    }
                case MarketType.TwFut:
                    {
                        if (!TryGetReqTableID("TwfChgQty", out tableID))
                            throw new ArgumentException(string.Format("無可用刪單管道[{0}]", order.Symbol.Market));
                        break;
                    }

                case MarketType.FrStk:
                    {
                        if (!TryGetReqTableID("FrsChgQty", out tableID))
                            throw new ArgumentException(string.Format("無可用刪單管道[{0}]", order.Symbol.Market));
                        break;
                    }

                case MarketType.FrFut:
                    {
                        if (!TryGetReqTableID("FrfChgQty", out tableID))
                            throw new ArgumentException(string.Format("無可用刪單管道[{0}]", order.Symbol.Market));
                        break;
                    }
                default:
                    throw new ArgumentException(string.Format("無法識別商品市場別[{0}:{1}]", order.Symbol.M_Code, order.Symbol.Market));
            }

            string header = string.Format("-----{0}{1}{2}{3}", order.CancelKey, _SPLIT, tableID, "\n");
            // The cancel body is followed by the separator and the signature.
            string body = this.BuildCancelOrderStringBody(order) + string.Format("{0}{1}", _SPLIT, this.GetSignCancelOrderString(order));
            return string.Format("{0}{1}", header, body);
        }

        protected virtual string BuildCancelOrderStringBody(Order order)
        {
            // The body is "0", the separator, then branch, order number and OrigOrderKey joined by
            // "-". For example, branch "B1", order "X01" and key "R5" give "0␁B1-X01-R5".
            return string.Format("{0}{1}{2}-{3}-{4}", 0, _SPLIT, order.AccRec.BranchNo, order.OrderNo, order.OrigOrderKey);
        }


        protected string TransToSorSideString(OrderSide side)
        {
            switch (side)
            {
                case OrderSide.Buy: return "B";
                case OrderSide.Sell: return "S";
                default: return "";
            }
        }

        //委託單類型功能 ROD,IOC,FOK
        protected string TransToFutureSorETypeString(OrderEType type)
        {
            // Maps only the four OrderEType values shown for futures; the existing comment covers
            // every other value.
            switch (type)
            {
                case OrderEType.DayTrade: return "D";
                case OrderEType.Entry: return "O";
                case OrderEType.Exit: return "C";
                // Any value other than DayTrade, Entry or Exit is sent as "A".
                default: return "A";
            }
        }

        //委託單類型功能 Cash,Margin,ShortSell
        protected string TransToStockSorEtypeString(OrderEType type)
        {
            // Any stock type other than StockGn or StockCr is sent as "G".
            switch (type)
            {
                case OrderEType.StockGn: return "C"; //現股：在成交時完成款券交割作業
                case OrderEType.StockCr: return "D";//融資：可依規定向券商融得委託金額之資金
                default: return "G";
            }
        }

        protected string TransToSorPTypeString(OrderPType type)
        {
            // Stop and StopLimit differ only by letter case, "S" and "s", so this code must be
            // kept case-sensitive. Types not listed become "".
            switch (type)
            {
                case OrderPType.Market: return "M";
                case OrderPType.Limit: return "L";
                case OrderPType.Stop: return "S"; //停損單
                case OrderPType.StopLimit: return "s"; //停損限價
                default: return "";
            }
        }

        protected string TransToSorTIFString(TimeInForce tif)
        {
            // Time-in-force values not listed become "".
            switch (tif)
            {
                case TimeInForce.ROD: return "R";
                case TimeInForce.IOC: return "I";
                case TimeInForce.FOK: return "F";
                default: return "";
            }
        }

        protected override void doQueryInventory(AccRec acc)
        {
            // Passes the broker's single client to the subclass overload.
            doQueryInventory(_client, acc);
        }

        protected override void doQueryOrder(AccRec acc)
        {
            // Passes the broker's single client to the overload, which a subclass may override.
            doQueryOrder(_client, acc);
        }

        /// <summary>
        /// The request is "-----" + idTitle + ":" + AccKey, then task, bkno and ivac, separated by
        /// (char)1. For example, "Inv", "K", "T", "B", "A" give "-----Inv:K␁T␁bkno=B␁ivac=A", with
        /// "␁subac=…" added only when SubNo is not empty.
        /// </summary>
        protected virtual string BuildQueryInventoryString(AccRec acc, string idTitle, string tskName)
        {
            string req = string.Format("-----{0}:{1}{2}{3}{4}bkno={5}{6}ivac={7}",
                                        idTitle, acc.AccKey, _SPLIT, tskName, _SPLIT, acc.BranchNo, _SPLIT, acc.AccNo);
            if (!string.IsNullOrEmpty(acc.SubNo))
                req += string.Format("{0}subac={1}", _SPLIT, acc.SubNo);

            return req;
        }

        protected abstract void doQueryInventory(SorClient client, AccRec acc);

        /// <summary>
        /// Sends "-----1" with message code 131 straight on the client, not through the
        /// flow-control sender.
        /// </summary>
        protected virtual void doQueryOrder(SorClient client, AccRec acc)
        {
            string reqmsg = "-----1";
            client.SendSorRequest(131, reqmsg);
        }

        /// <summary>
        /// The first Encrypt call only sets errorMessage. With no error, the ciphertext from the
        /// second call is written at info level; otherwise only the error is written, and the plain
        /// result never reaches this logger.
        /// </summary>
        private void APReadyEncryptLogging(SorTaskResult result)
        {
            //修改明碼為密文
            string errorMessage;
            EvriVo.AESCryptography.Encrypt(Encoding.UTF8, result.OrigResult, _USER_DEF, out errorMessage);
            if (string.IsNullOrEmpty(errorMessage))
            {
                _selfLogger.WriteLog(ELogType.Info, string.Format("[OnSorAPReady]:{0}\n", EvriVo.AESCryptography.Encrypt(Encoding.UTF8, result.OrigResult, _USER_DEF, out errorMessage)));
            }
            else
            {
                _selfLogger.WriteLog(ELogType.Error, string.Format("[OnSorAPReady]Error:{0}\n", errorMessage));
            }
        }

        /// <summary>
        /// Gives "" and false unless the layout has OrgSorRID and the values array is longer than
        /// OrgSorRID's index. The length check uses OrgSorRID's index, not the named field's, so a
        /// named field past the end throws inside the try, which logs a warning and returns "" and
        /// false.
        /// </summary>
        private bool TryGetFieldValue(string name, string[] flds, SorFields fields, out string outString)
        {
            try
            {
                if (fields["OrgSorRID"] == null)
                {
                    outString = "";
                    return false;
                }

                if (flds.Length > fields["OrgSorRID"].Index && fields.NameField(name) != null)
                {
                    outString = flds[fields.NameField(name).Index];
                    return true;
                }
                outString = "";
                return false;
            }
            catch (Exception ex)
            {
                WarnLog(string.Format("解析Sor欄位資訊發生錯誤: fields={0} 原因:{1}|{2}", name, ex.Message, ex.StackTrace));
                outString = "";
                return false;
            }
        }

        private DateTime? GetSorNullableDateTime(string time)
        {
            //9碼轉換
            DateTime dct;
            DateTime? dt;
            if (!DateTime.TryParseExact(time, "HHmmssfff", null, System.Globalization.DateTimeStyles.None, out dct))
            {
                if (!DateTime.TryParseExact(time, "Hmmssfff", null, System.Globalization.DateTimeStyles.None, out dct))
                    dt = null;
                else
                    dt = dct;
            }
            else
                dt = dct;
            return dt;
        }

        /// <summary>
        /// Walks the request table fields in index order; each kept field adds one slot. The
        /// separator goes before every slot after the first, a field with no value leaves an empty
        /// slot, and null or skipped DigSgn fields add no slot. For example, fields [Acc, Sym,
        /// DigSgn] with only Acc = "A1" and no signing give "A1␁".
        /// </summary>
        private string BuildRequestString(string requestName, Dictionary<string, string> dataMap, bool inputSignValue = false)
        {
            string devider = "";
            string result = "";
            SorFields fieldCollection = _tablesManager.ReqTable(requestName).Fields;
            for (uint index = 0; index < fieldCollection.Count; ++index)
            {
                //非正常情況下，不會編列在電文表格中的Header
                //正常情況下，電文格式只需按照順對 的指派替代值
                SorField field = fieldCollection.IndexField(index);
                if (field == null) continue;
                if (field.Properties.Name == "DigSgn" && !inputSignValue) continue;

                if (dataMap.ContainsKey(field.Properties.Name))
                    result += devider + dataMap[field.Properties.Name];
                else
                    result += devider;

                devider = _SPLIT.ToString();
            }
            return result;
        }

        /// <summary>
        /// Pre-increment, so ids start at 1 and each call returns a new one.
        /// </summary>
        protected int GenerateRegID()
        {
            return ++_regid;
        }

        /// <summary>
        /// Gives the table ID for a request table name taken from the sign-in result; it returns
        /// false when the name is not in that result.
        /// </summary>
        protected bool TryGetReqTableID(string tableName, out string tableID)
        {
            return _tablesManager.TryGetReqTableID(tableName, out tableID);
        }
    }
}
