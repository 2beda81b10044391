/*
 * Adapts a futures broker to the BaseSorBroker framework. It queries positions and turns the
 * returned tables into RpInventory records, and it builds the signed order strings and request
 * field maps for new orders. doQueryInventory sends one request per futures market the account
 * holds, tagging each work ID with a four-character type. OnQueryInventoryResult reads that tag
 * back to pick the domestic or foreign parser. Each parser raises OnQueryInventoryReply once with
 * everything it collected. The signing methods take the creator from the order's account and sign
 * a comma-joined string whose field order is part of what gets signed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Core.BaseBroker;
using Core.BaseBroker.Attributes;
using Core.BaseBroker.BaseSorBroker;
using Core.BaseBroker.BaseSorBroker.SorCsApi;
using ExtLib.Enum;
using PresidentDigSgn;

namespace TelmeTro
{
    /// <summary>
    /// Both attributes carry the same text as BROKER_NAME.
    /// </summary>
    [Description("統一期貨"), DefaultBrokerConnectFile("統一期貨")]
    public class TelmeTro : BaseSorBroker
    {
        public override string BrokerID { get; } = "PS";
        public override string ArkOrdID { get; } = "ORDER_PS";
        protected override bool EnableDigSgn { get; } = true;

        public const string BROKER_NAME = "統一期貨";

        /// <summary>
        /// Returns the signer type to use, alongside EnableDigSgn being true; the signing methods
        /// below read the creator from order.AccRec.DigSgnCreater.
        /// </summary>
        protected override DefaultDigSgnCreater CreateDigSgnCreater() => new PresidentDigSgnCreater();

        protected override void doQueryInventory(SorClient client, AccRec acc)
        {
            // The two checks are independent, so an account in both markets sends two requests,
            // and their replies arrive as separate results.
            if(acc.AccMarket.IsContain(AccMarket.TwFut))
            {
                // The "qinv" and "finv" tags must stay four characters long, because
                // OnQueryInventoryResult takes the type from the first four characters of the work
                // ID.
                string workID = BuildQueryInventoryString(acc, "qinv", "QINV");
                client.SendSorRequest((uint) ReqType.SendRequest, workID);
            }
            if (acc.AccMarket.IsContain(AccMarket.FrFut))
            {
                string workID = BuildQueryInventoryString(acc, "finv", "QINVF");
                client.SendSorRequest((uint)ReqType.SendRequest, workID);
            }
        }

        protected override void OnQueryInventoryResult(SorTaskResult result)
        {
            string workID = result.WorkID;
            // This assumes the work ID is the type tag, one separator character at index 4, then
            // the account key; an ID shorter than five characters makes Substring throw.
            string type = workID.Substring(0, 4);
            string accKey = workID.Substring(5);
            var acc = AccRecs.GetAccRec(accKey);
            // A result for an unknown account is dropped without a log.
            if (acc == null) return;

            // Any tag other than the two handled here is ignored.
            if (type.CompareTo("qinv") == 0)
            {
                ParseFutInventory(result, acc);
                return;
            }
            else if (type.CompareTo("finv") == 0)
            {
                ParseFrFutInventory(result, acc);
                return;
            }
        }

        /// <summary>
        /// Each table is either a one-column failure message or a position table. Each record's net
        /// quantity is buy minus sell, and flat records are skipped. For example, NowOTQtyB 5 and
        /// NowOTQtyS 2 give size 3, so the record is a Buy of 3. NowOTQtyB 1 and NowOTQtyS 4 give
        /// size -3, a Sell of 3.
        /// </summary>
        private void ParseFutInventory(SorTaskResult result, AccRec acc)
        {
            List<RpInventory> list = new List<RpInventory>();

            uint iTableCount = result.TablesCount;

            //每一筆表
            for (uint tableIndex = 0; tableIndex < iTableCount; tableIndex++)
            {
                SorTable table = result.IndexTable(tableIndex);

                SorFields fields = table.Fields;

                // A single-column table is taken as an error reply, and its first cell is logged
                // as the reason.
                if (fields.Count == 1)
                {
                    InfoLog(string.Format("內期庫存查詢失敗: 帳號={0}, {1}", acc.AccKey, table.RecordIndexField(0, 0)));
                    // Fail here
                    continue;
                }

                SorField f_code = fields.NameField("ProductId");
                SorField f_qty_b = fields.NameField("NowOTQtyB");
                SorField f_qty_s = fields.NameField("NowOTQtyS");

                // A table lacking any of the three columns is skipped as a whole rather than
                // failing the query.
                if (f_code == null || f_qty_b== null || f_qty_s == null) continue;

                uint recCount = table.RecordsCount;
                for (uint recIndex = 0; recIndex < recCount; recIndex++)
                {
                    try
                    {
                        string code = table.RecordField(recIndex, f_code);
                        if(string.IsNullOrEmpty(code))
                        {
                            continue;
                        }
                        string f_qty_b_str = table.RecordField(recIndex, f_qty_b);
                        string f_qty_s_str = table.RecordField(recIndex, f_qty_s);
                        // A failed TryParse leaves the value at 0, so a blank or non-numeric count
                        // counts as no contracts on that side.
                        int.TryParse(f_qty_b_str, out int f_qty_b_value);
                        int.TryParse(f_qty_s_str, out int f_qty_s_value);

                        int size = f_qty_b_value - f_qty_s_value;
                        if (size == 0)
                        {
                            continue;
                        }

                        RpInventory rpInventory = new RpInventory();
                        rpInventory.Account = acc;
                        rpInventory.Symbol = new Symbol(code, null,MarketType.TwFut);
                        // Size 0 was already skipped, so Buy here means strictly long.
                        rpInventory.BuySell = size >= 0 ? BuySell.Buy : BuySell.Sell;
                        rpInventory.Market = MarketType.TwFut;
                        rpInventory.Quantity = Math.Abs(size);
                        list.Add(rpInventory);
                    }
                    catch (Exception e)
                    {
                        // An exception only loses its own record; the loop goes on with the next
                        // one.
                        WarnLog(string.Format("載入庫存發生異常: {0}, {1}", e.Message, acc.AccKey));
                    }
                }
            }

            // No event is raised when nothing was collected, so an account with no open positions
            // or a failed query gets no reply at all.
            if (list.Count > 0)
            {
                OnQueryInventoryReply?.Invoke(list.ToArray());
            }
        }

        /// <summary>
        /// Works like ParseFutInventory but builds the symbol from several columns. With COMNO "A",
        /// COMYM "B", CALLPUT "C", STKPRC "100" and EXG "E", the code becomes "A.B C 100.E". A
        /// futures row with an empty CALLPUT becomes "A.B.E".
        /// </summary>
        private void ParseFrFutInventory(SorTaskResult result, AccRec acc)
        {
            List<RpInventory> list = new List<RpInventory>();
            uint iTableCount = result.TablesCount;
            //每一筆表
            for (uint tableIndex = 0; tableIndex < iTableCount; tableIndex++)
            {
                SorTable table = result.IndexTable(tableIndex);

                SorFields fields = table.Fields;

                if (fields.Count == 1)
                {
                    InfoLog(string.Format("外期庫存查詢失敗: 帳號={0}, {1}", acc.AccKey, table.RecordIndexField(0, 0)));
                    // Fail here
                    continue;
                }

                SorField f_comno = fields.NameField("COMNO");
                SorField f_commym = fields.NameField("COMYM");
                SorField f_callput = fields.NameField("CALLPUT");
                SorField f_stkprc = fields.NameField("STKPRC");
                SorField f_exg = fields.NameField("EXG");
                SorField f_qty_b = fields.NameField("BCOPTQTY");
                SorField f_qty_s = fields.NameField("SCOPTQTY");

                if (f_comno == null 
                    || f_commym == null
                    || f_callput == null
                    || f_stkprc == null
                    || f_exg == null
                    || f_qty_b == null 
                    || f_qty_s == null)
                {
                    continue;
                }

                uint recCount = table.RecordsCount;
                for (uint recIndex = 0; recIndex < recCount; recIndex++)
                {
                    try
                    {
                        string commodityCode = string.Format("{0}.{1}",
                            table.RecordField(recIndex, f_comno),
                            table.RecordField(recIndex, f_commym));

                        var callput = table.RecordField(recIndex, f_callput);
                        if (!string.IsNullOrEmpty(callput))
                        {
                            // Only "C" or "P" adds the option suffix. If the strike does not
                            // parse, the code keeps no call/put part at all.
                            if (callput == "C" || callput == "P")
                            {
                                var isValidPrice = double.TryParse(table.RecordField(recIndex, f_stkprc), out var price);
                                if (isValidPrice)
                                {
                                    // double.ToString() formats with the current culture, so the
                                    // strike text depends on the process culture.
                                    commodityCode += " " + callput + " " + price.ToString();
                                }
                            }
                        }

                        var exchange = table.RecordField(recIndex, f_exg);
                        if (!string.IsNullOrEmpty(exchange))
                        {
                            commodityCode += string.Format(".{0}", exchange);
                        }


                        string f_qty_b_str = table.RecordField(recIndex, f_qty_b);
                        string f_qty_s_str = table.RecordField(recIndex, f_qty_s);
                        int.TryParse(f_qty_b_str, out int f_qty_b_value);
                        int.TryParse(f_qty_s_str, out int f_qty_s_value);

                        int size = f_qty_b_value - f_qty_s_value;
                        if (size == 0)
                        {
                            continue;
                        }
                        RpInventory rpInventory = new RpInventory();
                        rpInventory.Account = acc;
                        rpInventory.Symbol = new Symbol(commodityCode, null,MarketType.FrFut);
                        rpInventory.BuySell = size >= 0 ? BuySell.Buy : BuySell.Sell;
                        rpInventory.Quantity = Math.Abs(size);

                        // Exchange is the raw EXG text and may be empty; the symbol then carries
                        // no exchange suffix.
                        rpInventory.Exchange = exchange;
                        rpInventory.Market = MarketType.FrFut;

                        list.Add(rpInventory);
                    }
                    catch (Exception e)
                    {
                        WarnLog(string.Format("載入庫存發生異常: {0}, {1}", e.Message, acc.AccKey));
                    }
                }
            }

            if (list.Count > 0)
            {
                OnQueryInventoryReply?.Invoke(list.ToArray());
            }
        }

        /// <summary>
        /// Builds "account,symbol,TypeTifSide$PricexQty" and signs it. For a ROD-type order with
        /// IOC, side code "B", a limit price of 100 and a quantity of 2, the result is
        /// "K,S,DIB$100x2", where K and S are the account and symbol.
        /// </summary>
        protected override string GetSignNewOrderString(Order order)
        {
            var creator = order.AccRec.DigSgnCreater;

            // 'A' remains for order types not listed here; DayTrade shares 'C' with Exit and ROI
            // shares 'D' with ROD.
            char chOrdType = 'A';
            // The type letters are not unique: two pairs of order types map to the same letter, so
            // the signed string cannot tell them apart.
            switch (order.O_EType)
            {
                case OrderEType.ROD: chOrdType = 'D'; break;
                case OrderEType.Entry: chOrdType = 'O'; break;
                case OrderEType.Exit: chOrdType = 'C'; break;
                case OrderEType.FOK: chOrdType = 'G'; break;
                case OrderEType.DayTrade: chOrdType = 'C'; break;
                case OrderEType.ROI: chOrdType = 'D'; break;
            }
            // When TIF is none of the three handled values, a space fills the TIF position.
            char chTIF = ' ';
            switch (order.O_TIF)
            {
                case TimeInForce.FOK: chTIF = 'F'; break;
                case TimeInForce.IOC: chTIF = 'I'; break;
                case TimeInForce.ROD: chTIF = 'R'; break;
            }

            string sSymbol = order.Symbol.O_SymbolCode;

            string sPrice;
            switch (order.O_PType)
            {
                // Market orders sign "M" instead of a number. Price types other than Market and
                // Limit sign the enum name joined directly to the price.
                case OrderPType.Market: sPrice = "M"; break;
                case OrderPType.Limit: sPrice = order.O_Price.ToString(); break;
                default: sPrice = order.O_PType.ToString() + order.O_Price.ToString(); break;
            }

            string side2;
            // For a symbol flagged as a second-leg side, the side code comes from leg 2.
            // BuildTwFutureNewOrderRequestMap makes the same choice, so the signed side matches
            // the request.
            switch (order.Symbol.Side2)
            {
                case BrokerSymbolSide2.SideIsLeg2:
                    side2 = order.O_BSCode2; break;
                default:
                    side2 = order.O_BSCode1; break;
            }

            string s = string.Format("{0},{1},{2}{3}{4}${5}x{6}",
                order.AccRec.AccKey,
                sSymbol,
                chOrdType,
                chTIF == 0 ? ' ' : chTIF,
                side2,
                sPrice,
                order.O_Quantity
            );
            return creator.Sign(s);
        }

        /// <summary>
        /// The cancel string is "Del,code,account,orderNo,origOrderKey"; field order must stay fixed
        /// since it is what gets signed.
        /// </summary>
        protected override string GetSignCancelOrderString(Order order)
        {
            var creator = order.AccRec.DigSgnCreater;

            string s = string.Format("{0},{1},{2},{3},{4}",
                "Del",
                order.Symbol.O_Code,
                order.AccRec.AccKey,
                order.OrderNo,
                order.OrigOrderKey
            );
            return creator.Sign(s);
        }

        /// <summary>
        /// Fills the SOR request fields for a domestic futures order. Price is always sent, even
        /// for market orders. SegMkt carries the order number.
        /// </summary>
        protected override Dictionary<string,string> BuildTwFutureNewOrderRequestMap(Order order)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();

            OrderSide side;
            switch (order.Symbol.Side2)
            {
                case BrokerSymbolSide2.SideIsLeg2:
                    side = order.O_Side2;
                    break;
                default:
                    side = order.O_Side1;
                    break;
            }

            map["ClOrdID"] = order.RegID; //完整委託編號
            map["UsrDef"] = BaseSorBroker._USER_DEF; //客戶委託單號用途
            map["BrkNo"] = order.AccRec.BranchNo;
            map["IvacNo"] = order.AccRec.AccNo;
            map["SubacNo"] = order.AccRec.SubNo;
            map["Side"] = TransToSorSideString(side);
            map["Symbol"] = order.Symbol.O_SymbolCode;
            map["TIF"] = TransToSorTIFString(order.O_TIF);
            map["PriType"] = TransToSorPTypeString(order.O_PType);
            map["Price"] = order.O_Price.ToString();
            map["Qty"] = order.O_Quantity.ToString();
            map["PosEff"] = TransToFutureSorETypeString(order.O_EType);
            map["SegMkt"] = order.OrderNo;
            return map;
        }

        protected override Dictionary<string, string> BuildTwStockNewOrderRequestMap(Order order)
        {
            // Stock channels are not supported, so routing a stock order here throws.
            throw new NotImplementedException("統一期貨沒有不支援股票管道");
        }
        protected override Dictionary<string, string> BuildFrStockNewOrderRequestMap(Order order)
        {
            throw new NotImplementedException("統一期貨沒有不支援股票管道");
        }

        /// <summary>
        /// Fills the SOR request fields for a foreign futures order. Unlike the domestic map, the
        /// side always comes from O_Side1 and the symbol from M_Code.
        /// </summary>
        protected override Dictionary<string, string> BuildFrFutureNewOrderRequestMap(Order order)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();

            double price;
            double trigger_price;
            switch (order.O_PType)
            {
                // For MIT and StopLimit the two prices swap fields. A StopLimit order with O_Price
                // 100 and O_TriggerPrice 98 sends Price "98" and Price2 "100". Other types send
                // O_Price as Price and O_TriggerPrice as Price2.
                case OrderPType.MIT:
                case OrderPType.StopLimit:
                    price = order.O_TriggerPrice; //委託價
                    trigger_price = order.O_Price; //觸發價
                    break;

                default:
                    price = order.O_Price; //委託價
                    trigger_price = order.O_TriggerPrice; //觸發價
                    break;
            }

            map["ClOrdID"] = order.RegID; //完整委託編號
            map["UsrDef"] = BaseSorBroker._USER_DEF; //客戶委託單號用途
            map["BrkNo"] = order.AccRec.BranchNo;
            map["IvacNo"] = order.AccRec.AccNo;
            map["SubacNo"] = order.AccRec.SubNo;
            map["Side"] = TransToSorSideString(order.O_Side1);
            map["Symbol"] = order.Symbol.M_Code;
            map["TIF"] = TransToSorTIFString(order.O_TIF);
            map["PriType"] = TransToSorPTypeString(order.O_PType);
            map["Price"] = price.ToString(); //委託價
            map["Price2"] = trigger_price.ToString(); //觸發價
            map["Qty"] = order.O_Quantity.ToString();
            map["PosEff"] = TransToFutureSorETypeString(order.O_EType);
            // The optional fields are sent as empty strings rather than being left out of the map.
            map["SalesNo"] = ""; // 營業員 可不填
            map["SegMkt"] = ""; // 國內期貨時可不填
            map["ExchgMkt"] = ""; // 國外期貨盤別 0-日盤, 1-夜盤
            map["ExchgID"] = order.Symbol.O_Exchange; // 國外期貨市場別
            map["GTDateYYYYMMDD"] = ""; //國外期貨有效日 YYYYMMDD
            return map;
        }
    }
}
