/*
 * Models a traded contract, which may be a stock, a future, an option or a two-leg spread, and
 * converts between its text codes and typed fields. Constructors fill the fields from text in one
 * of three ways. Dotted "ID.YYMM" strings go through ParseSymbolString and TryParseSymbol. Compact
 * exchange codes go through the regex patterns in ParseNonMonthSymbolString. Other text goes
 * through CodeToYM with an explicit MonthFormat. Each leg ends up as a root ID, a YYYYMM month, a
 * strike and an option type, and Side2 records how the two legs combine. Output properties rebuild
 * codes from those fields: SymbolCode and SymbolCodeWithNoExchange give the dotted form, while
 * M_Code and O_Code go through YMtoCode, with the O_ side first mapping IDs and exchange through
 * CodeChgList and ExchChgList.
 */
using System;
using System.Text.RegularExpressions;
using System.ComponentModel.Design;
using System.Globalization;

namespace Core.BaseBroker
{
	//Symbol是一個描述商品的類別，具有下列功能：
	//1. 儲存兩個打包標的公司表示的資訊，當辨別為單一標的時第二隻腳的資料為空。
	//2. 商品的交易狀態，商品交易所，成交，五檔報價等等。(這個不在這邊處理)
	//3. 輔助函式，可以進行格式轉換等等。
	//4 .強型別，所有的資訊都可以以欄位名稱取得，方便存取。
	//5. 交易所的字串轉換判斷，直接根據本地端的轉換表格對應輸出字串。
	public class Symbol
	{
		#region int GetFutureDeliveryMonthCode(char sign)
		/// <summary>
		/// A letter's position in this table is the month minus one:
		/// GetFutureDeliveryMonthCode('h') upper-cases to 'H', finds index 2 and returns 3, and
		/// YMtoCode indexes with m - 1 to go the other way.
		/// </summary>
		internal static readonly string _FUTURES_DELIVERY_MONTH = "FGHJKMNQUVXZ";
		internal static readonly string _FUTURES_DELIVERY_MONTH_TAIWAN = "ABCDEFGHIJKL";
		internal static readonly string _OPTION_CALL_DELIVERY_MONTH = "ABCDEFGHIJKL";
		/// <summary>
		/// Calls use A–L and puts use M–X for January to December, so 'M' is a January put;
		/// ParseOptionYYYYMM and YMtoCode use the same offsets.
		/// </summary>
		internal static readonly string _OPTION_PUT_DELIVERY_MONTH = "MNOPQRSTUVWX";
		//Enum期貨交割代碼
		internal static int GetFutureDeliveryMonthCode(char sign)
		{
			int pos = _FUTURES_DELIVERY_MONTH.IndexOf(char.ToUpperInvariant(sign));
			if (pos >= 0)
				return pos + 1;
			// Any letter not found in the table gives month 0, which CodeToYM then places straight
			// into the result.
			return 0;
		}
		#endregion

        #region int GetTaiwanFuturesDeliveryMonthCode(char sign)
        //Enum臺灣期貨交割代碼
        internal static int GetTaiwanFuturesDeliveryMonthCode(char sign)
        {
            // Plain arithmetic from 'A' with no case folding: 'C' gives 3, while a lowercase
            // letter or anything outside A–L gives 0.
            int pos = sign - 'A' + 1;
            if (pos < 1 || pos > 12)
            {
                return 0;
            }
            return pos;
        }
        #endregion

		#region  string GenerateSymbolName(string symbolID, int yyyymm, double strikePrice, CommodityCategory cate, OptionType type)
		//生成 Symbol 名稱
		//產生合約名稱
		private static string GenerateSymbolName(string symbolID, int yyyymm, double strikePrice, CommodityCategory cate, OptionType type)
		{
			// With an empty ID no dot is written, so a second leg sharing the first leg's root
			// prints only its month: ("TXF", 202409, Future) gives "TXF.2409", and ("", 202410,
			// Future) gives "2410".
			string spliter = ".";
			if (string.IsNullOrEmpty(symbolID))
			{
				spliter = "";
			}
			int mon = yyyymm % 10000;
			switch (cate)
			{
				case CommodityCategory.Future:
					return string.Format("{0}{1}{2:D4}", symbolID, spliter, mon);
				case CommodityCategory.Option:
					string ot = "";
					if (type == OptionType.Call)
					{
						ot = "C";
					}
					else if (type == OptionType.Put)
					{
						ot = "P";
					}
					// Options add the type letter and the strike in default double formatting,
					// e.g. "TXO.2409 C 5400".
					return string.Format("{0}{1}{2:D4} {3} {4}", symbolID, spliter, mon, ot, strikePrice);
				default:
					return symbolID;
			}
		}
		#endregion

		#region MarketType market {get; set;}
		//市場
		public MarketType Market { get; set; }
		#endregion
		
		#region CommodityCategory cate {get; set;}
		//類別
		public CommodityCategory Cate { get; set; }
		#endregion

        #region static bool IsTWStock(string symbolName)
        //判斷是否為台灣股票
        //2014.9.4 修改支援權證編號
        private static string _STOCK_SYMBOL_PATTERN = @"^[0-9]{4}.*$";
        /// <summary>
        /// Any text that starts with four digits matches, whatever follows, so both "2330" and
        /// "2330X" count as stocks.
        /// </summary>
        private static Regex _REG = new Regex(_STOCK_SYMBOL_PATTERN);

        public static bool IsTWStock(string symbolName)
        {
            if (symbolName == null)
                return false;
            return _REG.IsMatch(symbolName);
        }
        #endregion

		#region  string SymbolCodeWithNoExchange {get;}
		//商品代號
		public string SymbolCodeWithNoExchange
		{
			get
			{
				// A month of zero or less means there is no contract month, as with a stock, so
				// the bare ID is the whole code.
				if (YYYYMM <= 0)
					return SymbolID;
				string code = GenerateSymbolName(SymbolID, YYYYMM, OptStrikPrice, Cate, OptType);
				string sign = "";
				// SameSide joins the legs with ":", SideIsLeg1 with "-" and SideIsLeg2 with "/",
				// which are the same separators ParseSymbolString reads back; any other Side2
				// gives the single-leg code.
				switch (Side2)
				{
					case BrokerSymbolSide2.SameSide:
						sign = ":";
						break;
					case BrokerSymbolSide2.SideIsLeg1:
						sign = "-";
						break;
					case BrokerSymbolSide2.SideIsLeg2:
						sign = "/";
						break;
					default:
						return string.Format("{0}", code);
				}

				string id2;

				// When both legs share a root, the second leg's ID is dropped: TXF 202409 and
				// 202410 with SideIsLeg2 give "TXF.2409/2410", which ParseSymbolString parses back
				// to the same root.
				if (!String.IsNullOrEmpty(SymbolID2) && SymbolID != SymbolID2)
					id2 = SymbolID2;
				else
					id2 = "";
				// Leg two is formatted with leg one's Cate, not Cate2.
				string code2 = GenerateSymbolName(id2, YYYYMM2, OptStrikPrice2, Cate, OptType2);

				return string.Format("{0}{1}{2}", code, sign, code2);
			}
		}
		#endregion
		
		#region  string SymbolCode {get;}
		//此標的的唯一代號
		public string SymbolCode
		{
			get
			{
				if (YYYYMM <= 0)
					return SymbolID;
				string symbCode = GenerateSymbolName(this.SymbolID, this.YYYYMM, this.OptStrikPrice, this.Cate, this.OptType);
				string sign = "";
				switch (Side2)
				{
					case (BrokerSymbolSide2.SameSide):
						sign = ":";
						break;
					case (BrokerSymbolSide2.SideIsLeg1):
						sign = "-";
						break;
					case (BrokerSymbolSide2.SideIsLeg2):
						sign = "/";
						break;
					default:
						// An exchange suffix is added only when O_Exchange is non-empty and is not
						// TAIFEX, TAISE or TWSE, e.g. "ABC.2412.XYZ".
						if (!string.IsNullOrEmpty(O_Exchange) && O_Exchange != "TAIFEX" && O_Exchange != "TAISE" && O_Exchange != "TWSE")
						{
							return string.Format("{0}.{1}", symbCode, O_Exchange);
						}
						return string.Format("{0}", symbCode);
				}
				string id2;
				if (!String.IsNullOrEmpty(SymbolID2) && SymbolID != SymbolID2)
					id2 = SymbolID2;
				else
					id2 = "";
				string symbCode2 = GenerateSymbolName(id2, this.YYYYMM2, this.OptStrikPrice2, this.Cate, this.OptType2);
				// For spreads the suffix follows the whole spread, not each leg.
				if (!string.IsNullOrEmpty(O_Exchange) && O_Exchange != "TAIFEX" && O_Exchange != "TAISE" && O_Exchange != "TWSE")
				{
					return string.Format("{0}{1}{2}.{3}", symbCode,sign,symbCode2,O_Exchange);
				}
				return string.Format("{0}{1}{2}", symbCode, sign, symbCode2);
			}
		}
		#endregion

		#region string SymbolID{get; set;}
		//商品根源代號
		public string SymbolID { get; set; }
		#endregion

		#region MonthFormat M_MonthFormat{get;}
		/// <summary>
		/// There is no setter, so M_Code and M_Code2 always use the dotted "ID.YYMM" form.
		/// </summary>
		public MonthFormat M_MonthFormat { get; } = MonthFormat.YYMM;
		#endregion

		#region  string M_Code{get;}
		//根據YYYMM以及M_MonthFormat回傳本市場的代碼
		public string M_Code
		{
			// Unlike O_Code, this uses the raw SymbolID with no CodeChgList mapping.
			get { return this.YMtoCode(this.SymbolID, this.YYYYMM, this.M_MonthFormat, this.OptType, this.OptStrikPrice); }
		}
		#endregion

		#region  string M_Exchange{get; set;}
		//市場交易所代號
		public string M_Exchange { get; set; } = "";
		#endregion

		#region   string SymbolID2{get; set;}
		//隔月物的第二個ID。
		public string SymbolID2 { get; set; }
		#endregion

		#region CommodityCategory Cate2{get; set;}
		//大類別判斷
		public CommodityCategory Cate2 { get; set; }
		#endregion

		#region BrokerSymbolSide2 Side2{get; set;}
		//交易方向判斷
		public BrokerSymbolSide2 Side2 { get; set; }
		#endregion

		#region int YYYYMM2{get; set;}
		//到期月份
		public int YYYYMM2 { get; set; }
		#endregion

		#region  string M_Code2{get;}
		//根據YYYMM以及M_MonthFormat回傳本市場的代碼
		public string M_Code2
		{
			get { return this.YMtoCode(this.SymbolID2, this.YYYYMM2, this.M_MonthFormat, this.OptType2, this.OptStrikPrice2); }
		}
		#endregion

		#region double OptStrikPrice2{get; set;}
		//選擇權履約價格，不適用期貨設為NaN
		public double OptStrikPrice2 { get; set; }
		#endregion

		#region OptionType OptType2{get; set;}
		//選擇權類型，可以為選擇權之賣方或是買方
		public OptionType OptType2 { get; set; }
		#endregion

		#region  string O_Code2{get;}
		//根據YYYYMM2以及O_MonthFormat回傳大盤第二隻腳的代碼
		public string O_Code2
		{
			get
			{
				// The second leg's root is mapped through CodeChgList just as O_Code maps the
				// first.
				string id2 = Cover(this.SymbolID2, this.CodeChgList);
				return this.YMtoCode(id2, this.YYYYMM2, this.O_MonthFormat, this.OptType2, this.OptStrikPrice2);
			}
		}
		#endregion

		#region  string O_Exchange{get; set;}
		//要輸出的市場交易所代號
		private string _o_Exchange = "";
		public string O_Exchange
		{
			get
			{
				// With no explicit value the exchange is derived from M_Exchange through
				// ExchChgList on every read, and setting an empty string brings the derived value
				// back.
				if (string.IsNullOrEmpty(_o_Exchange))
					return Cover(this.M_Exchange, this.ExchChgList);
				else
					return _o_Exchange;
			}
			set { _o_Exchange = value; }
		}
		#endregion
		
		#region  MonthFormat O_MonthFormat{get;set;}
		/// <summary>
		/// The default, mY, writes one month letter and one year digit, e.g. "TXFI4".
		/// </summary>
		public MonthFormat O_MonthFormat { get; set; } = MonthFormat.mY;
		#endregion

		#region  string O_Code{get;}
		//根據YYYMM以及O_MonthFormat回傳大盤的代碼
		public string O_Code
		{
			get 
			{
				// The root is mapped through CodeChgList first, and the mapped root is then given
				// the month in O_MonthFormat.
				string id = Cover(this.SymbolID, this.CodeChgList);
				return this.YMtoCode(id, this.YYYYMM, this.O_MonthFormat, this.OptType, this.OptStrikPrice); 
			}
		}
		#endregion		

		#region  string O_SymbolCode{get;}
		//回傳衣龍照ExchChgList ， Symbol轉換要輸出的O_SymbolCode ， (大盤端)
		public string O_SymbolCode
		{
			get
			{
				// A single leg, with no SymbolID2 and no YYYYMM2, makes O_Code2 null or empty, so
				// only leg one is returned.
				if (string.IsNullOrEmpty(O_Code2))
					return O_Code;

				string sign = "";
				switch (this.Side2)
				{
					case (BrokerSymbolSide2.SameSide):
						sign = ":";
						break;
					case (BrokerSymbolSide2.SideIsLeg1):
						sign = "-";
						break;
					case (BrokerSymbolSide2.SideIsLeg2):
						sign = "/";
						break;
					default:
						return O_Code;
				}
				string O_Code2Ref = O_Code2;
				// For a same-root spread every occurrence of SymbolID is removed from leg two, so
				// "TXFI4" and "TXFJ4" with SideIsLeg2 become "TXFI4/J4".
				if (!String.IsNullOrEmpty(this.SymbolID2) && this.SymbolID == this.SymbolID2)
				{
					O_Code2Ref = O_Code2Ref.Replace(SymbolID, "");
				}
				return string.Format("{0}{1}{2}", this.O_Code, sign, O_Code2Ref);
			}
		}
		#endregion

		#region int YYYYMM{get; set;}
		//到期月份
		public int YYYYMM { get; set; }
		#endregion

		#region OptionType OptType{get; set;}
		//選擇權類型，可以為選擇權之賣方或是買方
		public OptionType OptType { get; set; }
		#endregion

		#region double OptStrikPrice {get; set;}
		//選擇權履約價格，不適用期貨設為NaN SDK裡面的價格需要*1000
		public double OptStrikPrice { get; set; }
		#endregion

		#region  bool IsOption{get;}
		//是否是選擇權
		public bool IsOption
		{
			// Any value other than Call or Put, including Unknow, is not an option.
			get { return OptType == OptionType.Call || OptType == OptionType.Put; }
		}
		#endregion
		
		#region Condition MdcCondition {get; set;}
		//條件單狀態
		public Condition MdcCondition { get; set; }
		#endregion

		#region Constructor
		/// <summary>
		/// Market is set before parsing because isLegalYYYYMM reads it. exch fills M_Exchange only
		/// if the text carried no exchange of its own, and market and cate override parsed values
		/// only when they are not None or Unknow. A month outside the allowed range makes parsing
		/// throw ArgumentException.
		/// </summary>
		public Symbol(string code, string exch = null, MarketType market = MarketType.None, CommodityCategory cate = CommodityCategory.Unknow)
		{
			Market = market;
			ParseSymbolString(code);
			if (String.IsNullOrEmpty(M_Exchange) && !String.IsNullOrEmpty(exch))
			{
				M_Exchange = exch;
			}
			if (market != MarketType.None)
			{
				Market = market;
			}
			if (cate != CommodityCategory.Unknow)
			{
				Cate = cate;
			}
		}

		/// <summary>
		/// Market and Cate are left at their defaults; format is stored as O_MonthFormat, so O_Code
		/// rebuilds the code in the same form it was read in.
		/// </summary>
		public Symbol(String code, MonthFormat format)
		{
			string root;
			YYYYMM = CodeToYM(code, format, out root);
			SymbolID = root;
			O_MonthFormat = format;
		}
		//開啟一個新的Symbol。
		public Symbol(MarketType market, string exch, CommodityCategory cate, string code,
			MonthFormat format = MonthFormat.mY, string code2 = "")
		{
			this.Market = market;
			this.M_Exchange = exch;
			this.Cate = cate;

			string id;
			YYYYMM = CodeToYM(code, format, out id);
			SymbolID = id;
			// The second leg is parsed only when code2 differs from the empty default.
			if (code2 != "")
			{
				string id2;
				YYYYMM2 = CodeToYM(code2, format, out id2);
				SymbolID2 = id2;
			}
		}

		public Symbol(Symbol sb)
		{
			this.CopyFromSymbol(sb);
		}
		#endregion

		/// <summary>
		/// Both default tables hold a single empty-to-empty pair, so Cover leaves every non-empty
		/// text unchanged.
		/// </summary>
		public Conversion[] ExchChgList = new Conversion[] { new Conversion("", "") };
		//要輸出的商品代號，用來做交易所解碼
		public Conversion[] CodeChgList = new Conversion[] { new Conversion("", "") };

		#region void CopyFromSymbol(Symbol sb)
		//從另外一個Symbol複製
		public void CopyFromSymbol(Symbol sb)
		{
			// O_Exchange is read through its getter, so an exchange derived from M_Exchange
			// becomes an explicit value in the copy. Cate2 and the two conversion tables are not
			// copied, so the copy keeps its own.
			this.M_Exchange = sb.M_Exchange;
			this.SymbolID = sb.SymbolID;
			this.Market = sb.Market;
			this.Cate = sb.Cate;
			this.YYYYMM = sb.YYYYMM;
			this.OptType = sb.OptType;
			this.OptStrikPrice = sb.OptStrikPrice;
			this.MdcCondition = sb.MdcCondition;
			this.O_Exchange = sb.O_Exchange;
			this.O_MonthFormat = sb.O_MonthFormat;
			this.SymbolID2 = sb.SymbolID2;
			this.Side2 = sb.Side2;
			this.YYYYMM2 = sb.YYYYMM2;
			this.OptStrikPrice2 = sb.OptStrikPrice2;
			this.OptType2 = sb.OptType2;
		}
		#endregion

		#region void ParseSymbolString(string str)
		//用來處理台灣符號
		//v6.0.0.0微調台灣期權商品表示法，字串表示上更精確！
		//v6.1.0.0移到底層Symbol Class。

		//使用範例：
		//    TXF1 ==> TXF, 201001 ==> 近月商品
		//    TXO05400I1 ==> 201109 Call 5400
		//    TXO05400X1 ==> 201109 Put  5400
		//    支援漲跌幅表示法 TXO05400I0*2 ... 201109 Call 5400
		//    C/BF DELTA MANAGEMENT ... DT005Y2040:PEP(1)
		//    CB/BF ... DT005Y2040-PEP(-1) 是正確的，因為支援內盤撮合。
		private void ParseSymbolString(string str)
		{
			// Null or empty input leaves every field at its default.
			if (string.IsNullOrEmpty(str))
			{
				return;
			}
			//加入外盤品項支援
			int symbIdx = str.IndexOf('.');
			// Text with no dot is tried as a compact exchange code, then as a stock, and is
			// otherwise kept as a plain name.
			if (symbIdx < 0)
			{
				ParseNonMonthSymbolString(str);
				return;
			}
			string symb = str.Substring(0, symbIdx);
			this.SymbolID = symb;
			//2. 打包商品重新取得原物料正規表示
			char[] spliter = { ':', '/', '-' };
			int idx = str.IndexOfAny(spliter);
			//找出年月份和商品代號+契約主代號
			string[] tmpids = str.Split(spliter);
			// More than two legs stops parsing, leaving only SymbolID set.
			if (tmpids.Length == 0 || tmpids.Length > 2)
			{
				return;
			}
			int deliveryDate;
			double strikePrice;
			int strikePriceMulti;
			OptionType oType;
			string id1Full = tmpids[0];
			this.SymbolID = id1Full.Substring(0, symbIdx);
			string str2 = id1Full.Substring(symbIdx + 1);
			string[] summ = str2.Split('.');
			// A second dot in leg one carries the exchange: "ABC.2412.XYZ" gives M_Exchange "XYZ"
			// and Market FrFut.
			if (summ.Length == 2)
			{
				str2 = summ[0];
				this.M_Exchange = summ[1];
				Market = MarketType.FrFut;
			}
			// "2409" parses as a Future for 202409, and "2409 C 5400" as a Call option at strike
			// 5400.
			Cate = TryParseSymbol(str2, out oType, out deliveryDate, out strikePrice, out strikePriceMulti);
			if (Cate == CommodityCategory.Future || Cate == CommodityCategory.Option)
			{
				if (Market != MarketType.FrFut) Market = MarketType.TwFut;
			}
			//判斷年月份是否正規
			if (!isLegalYYYYMM(str2.Split(' ')[0]))
			{
				throw new ArgumentException(String.Format("Symbol格式無法解析或不合規定。\nInput = {0}", str), "symbolID");
			}
			//將解析結果給予財產
			YYYYMM = deliveryDate;
			OptStrikPrice = strikePrice;
			OptType = oType;

			//假如是打包合約就需要解析兩隻腳！
			if (tmpids.Length == 2)
			{
				//依照OTC以及UAT使用的分隔字元編譯成BrokerSymbolSide2
				char splitChar = str[idx];
				switch (splitChar)
				{
					case '-':
						this.Side2 = BrokerSymbolSide2.SideIsLeg1;
						break;
					case '/':
						this.Side2 = BrokerSymbolSide2.SideIsLeg2;
						break;
					case ':':
						this.Side2 = BrokerSymbolSide2.SameSide;
						break;
					default:
						return;
				}

				id1Full = tmpids[1];
				symbIdx = id1Full.IndexOf('.');
				// If leg two has no dot, or starts with one, it reuses leg one's root, as in
				// "TXF.2409/2410".
				if (symbIdx <= 0)
				{
					this.SymbolID2 = this.SymbolID;
					str2 = id1Full;
				}
				else
				{
					this.SymbolID2 = id1Full.Substring(0, symbIdx);
					str2 = id1Full.Substring(symbIdx + 1);
				}

				// Leg two's category goes to Cate2 and Market is left unchanged, so its month
				// check uses leg one's market.
				Cate2 = TryParseSymbol(str2, out oType, out deliveryDate, out strikePrice, out strikePriceMulti);
				//判斷年月份是否正規
				if (!isLegalYYYYMM(str2.Split(' ')[0]))
				{
					throw new ArgumentException(String.Format("Symbol第二隻腳格式無法解析或不合規定。\nInput = {0}", str), "symbolID");
				}

				//將解析結果給予財產
				YYYYMM2 = deliveryDate;
				OptStrikPrice2 = strikePrice;
				OptType2 = oType;
			}
		}
		#endregion

		#region boolean isLegalYYYYMM(String input)
		//判斷年月份是否正規
		//2016.08.18 邏輯反相
		private bool isLegalYYYYMM(String input)
		{
            // Only YYMM or YYYYMM text is accepted.
            if (input.Length != 4 && input.Length != 6)
            {//範圍
                return false;
            }

            //如果是4碼，要先用年月份隻前兩碼組合成6碼
            if (input.Length == 4)
            {
                DateTime dateTime;
                // Four digits get the current century's two digits in front, so "2409" is checked
                // as "20" + "2409".
                if (!DateTime.TryParseExact(
                        DateTime.Now.Year.ToString().Substring(0, 2) + input,
                        "yyyyMM", 
                        null,
                        DateTimeStyles.None, 
                        out dateTime))
                {//如果轉換失敗，傳出 false                    
                    return false;
                }
                // The parsed date is the first of its month, and both bounds are strict, so a
                // month exactly one year back is normally rejected.
                if (Market == MarketType.TwFut)
                {
                    DateTime maxRecentDate = DateTime.Now.AddYears(10);
                    DateTime minRecentDate = DateTime.Now.AddYears(-1);
                    if (!(dateTime > minRecentDate && dateTime < maxRecentDate))
                    {
                        return false;
                    }
                }
            }
            else
            {
                DateTime dateTime;
                if (!DateTime.TryParseExact(
                        input, 
                        "yyyyMM", 
                        null,
                        DateTimeStyles.None,
                        out dateTime))
                {
                    return false;
                }
                if (Market == MarketType.TwFut)
                {
                    DateTime maxRecentDate = DateTime.Now.AddYears(10);
                    DateTime minRecentDate = DateTime.Now.AddYears(-1);
                    if (!(dateTime > minRecentDate && dateTime < maxRecentDate))
                    {
                        return false;
                    }
                }
            }
			return true;
        }
        #endregion


        #region CommodityCategory TryParseSymbol(string value, out OptionType oType, out int deliveryYYYYMM, out double strikePrice, out int strikePriceMul)
        //FUTURE : 1M
        //OPTION : 1MC05400 或 1MC05400*2 為買權履約價，1m 為賣權履約價
        //這個函式必須要處理外盤的部分
        private static CommodityCategory TryParseSymbol(string value, out OptionType oType, out int deliveryYYYYMM, out double strikePrice, out int strikePriceMul)
        {
            // Leading dots are removed, which allows leg text such as ".2409".
            value = value.TrimStart('.');

            oType = OptionType.Unknow;

            CommodityCategory cate;

            char[] optMask = { 'C', 'P', ' ', '.' };
            // The first C, P, space or dot ends the month number; if none is present, the whole
            // value must be an integer month.
            int pos = value.IndexOfAny(optMask);
            strikePrice = 0;
            strikePriceMul = 0;
            if (pos < 0)
            {
                if (!int.TryParse(value, out deliveryYYYYMM))
                {
                    return CommodityCategory.Unknow;
                }
                cate = CommodityCategory.Future;
            }
            else
            {
                if (!int.TryParse(value.Substring(0, pos).Trim(), out deliveryYYYYMM))
                {
                    return CommodityCategory.Unknow;
                }
                char[] cpMask = { 'C', 'P' };
                // The search for C or P starts at that delimiter, and if none is found the value
                // is a Future.
                pos = value.IndexOfAny(cpMask, pos);
                if (pos < 0)
                {
                    cate = CommodityCategory.Future;
                }
                else
                {
                    cate = CommodityCategory.Option;
                    oType = (value[pos] == 'C') ? OptionType.Call : OptionType.Put;
                    // The strike is the text after the type letter. An optional "*n" suffix goes
                    // to strikePriceMul, and a strike that fails to parse stays 0.
                    string priceStr = value.Substring(pos + 1).Trim().TrimStart('.');
                    int operatorPos;
                    //看看是,多少還是 / 少多少
                    operatorPos = priceStr.IndexOf('*');
                    if (operatorPos >= 0)
                    {
                        int.TryParse(priceStr.Substring(operatorPos + 1), out strikePriceMul);
                        priceStr = priceStr.Substring(0, operatorPos);
                    }
                    double.TryParse(priceStr, out strikePrice);
                }
            }
            // Four-digit YYMM values are widened to YYYYMM: 2409 becomes 202409.
            if (deliveryYYYYMM < 9999)
            {
                deliveryYYYYMM = deliveryYYYYMM + 200000;
            }
            return cate;
        }
        #endregion

		#region int ParseTaiwanFutureYYYYMM(char yCode, char mCode)
		/// <summary>
		/// The month letter counts from 'A' and the year digit goes into the current decade, so
		/// ('4', 'I') gives 202409 during the 2020s.
		/// </summary>
		private int ParseTaiwanFutureYYYYMM(char yCode, char mCode)
		{
			int mon = mCode - 'A' + 1;
			return ParseYearFromCode(yCode) * 100 + mon;
		}
		#endregion

		#region int ParseOptionYYYYMM(char yCode, char mCode)
		private int ParseOptionYYYYMM(char yCode, char mCode, out OptionType type)
		{
			int mon = 0;
			type = OptionType.Unknow;
			// Calls use A–L and puts use M–X, and both map to months 1–12; any other letter leaves
			// month 0 and type Unknow.
			if (mCode >= 'A' && mCode <= 'L')
			{
				mon = mCode - 'A' + 1;
				type = OptionType.Call;
			}
			if (mCode >= 'M' && mCode <= 'X')
			{
				mon = mCode - 'M' + 1;
				type = OptionType.Put;
			}
			return ParseYearFromCode(yCode) * 100 + mon;
		}
		#endregion

		#region int ParseYearFromCode(char yCode)
		private int ParseYearFromCode(char yCode)
		{
			// The digit replaces the last digit of today's year and never moves to another decade:
			// if today were 2029, '0' would give 2020, not 2030.
			int year = yCode - '0';
			int now = DateTime.Today.Year;
			int nowDec = now % 10;
			return now - nowDec + year;
		}
		#endregion

		#region void ParseNonMonthSymbolString(string str)
		private void ParseNonMonthSymbolString(string str)
		{
			// Input is upper-cased before matching, so every ID stored from this path is upper
			// case.
			str = str.ToUpper();

			//正則化表達式
			Regex regTwFuture = new Regex(@"^[A-Z]{3,5}[A-L][0-9]$");
			// Three to five root letters, a month letter A–L and a year digit: "TXFI4" gives
			// SymbolID "TXF" and month 9.
			if (regTwFuture.IsMatch(str))
			{//若通過正則化表達式比對
				int pos = str.Length - 2;
				string id = str.Substring(0, pos);
				int yyyymm = ParseTaiwanFutureYYYYMM(str[pos + 1], str[pos]);
				this.SymbolID = id;
				Market = MarketType.TwFut;
				Cate = CommodityCategory.Future;
				YYYYMM = yyyymm;
				return;
			}

			Regex regTwFutureSpread = new Regex(@"^[A-Z]{3,5}[A-L][0-9]/[A-L][0-9]$");
			// A same-root futures spread such as "TXFI4/J4"; Side2 is not set here and keeps its
			// current value.
			if (regTwFutureSpread.IsMatch(str))
			{
				int pos = str.Length - 5;
				string id = str.Substring(0, pos);
				int yyyymm = ParseTaiwanFutureYYYYMM(str[pos + 1], str[pos]);
				int yyyymm2 = ParseTaiwanFutureYYYYMM(str[pos + 4], str[pos + 3]);
				this.SymbolID = id;
				Market = MarketType.TwFut;
				Cate = CommodityCategory.Future;
				YYYYMM = yyyymm;
				SymbolID2 = id;
				YYYYMM2 = yyyymm2;
				return;
			}

			Regex regTwOption = new Regex(@"^[A-Z]{2}[A-Z1-5][0-9]{5}[A-X][0-9]$");
			// A three-character root, a five-digit strike, a month letter A–X and a year digit:
			// "TXO05400I1" gives a Call at strike 5400 in month 9.
			if (regTwOption.IsMatch(str))
			{
				string id = str.Substring(0, 3);
				double strikePrice;
				double.TryParse(str.Substring(3, 5), out strikePrice);
				OptionType oType;
				int yyyymm = ParseOptionYYYYMM(str[9], str[8], out oType);
				this.SymbolID = id;
				Market = MarketType.TwFut;
				Cate = CommodityCategory.Option;
				YYYYMM = yyyymm;
				OptType = oType;
				OptStrikPrice = strikePrice;
				return;
			}

			Regex regTwFutOptSpread = new Regex(@"^[A-Z]{2}[A-Z1-5][A-L][0-9]/[A-Z]{2}[A-Z1-5][A-Z0-9][A-L][0-9]$");
			// A futures spread with a different root on each leg, recorded as SideIsLeg2.
			if (regTwFutOptSpread.IsMatch(str))
			{
				string id1 = str.Substring(0, 3);
				string id2 = str.Substring(6, 3);
				int yyyymm = ParseTaiwanFutureYYYYMM(str[4], str[3]);
				int yyyymm2 = ParseTaiwanFutureYYYYMM(str[10], str[9]);
				SymbolID = id1;
				Market = MarketType.TwFut;
				Cate = CommodityCategory.Future;
				YYYYMM = yyyymm;
				SymbolID2 = id2;
				YYYYMM2 = yyyymm2;
				Side2 = BrokerSymbolSide2.SideIsLeg2;
				return;
			}
			
			Regex regTwOptionSpread = new Regex(@"^[A-Z]{2}[A-Z1-5][0-9]{5}[A-X][0-9][/:-][A-X][0-9]$");
			// A single option whose second leg gives only a month letter and year after "/", ":"
			// or "-", e.g. "TXO05400I1/J1"; both legs share the strike.
			if (regTwOptionSpread.IsMatch(str))
			{
				string id = str.Substring(0, 3);
				double strikePrice;
				double.TryParse(str.Substring(3, 5), out strikePrice);
				OptionType oType;
				int yyyymm = ParseOptionYYYYMM(str[9], str[8], out oType);
				OptionType oType2;
				int yyyymm2 = ParseOptionYYYYMM(str[12], str[11], out oType2);
				
				BrokerSymbolSide2 side2 = BrokerSymbolSide2.None;
				switch (str[10])
				{
					case '/':
						side2 = BrokerSymbolSide2.SideIsLeg2;
						break;
					case ':':
						side2 = BrokerSymbolSide2.SameSide;
						break;
					case '-':
						side2 = BrokerSymbolSide2.SideIsLeg1;
						break;
				}

				SymbolID = id;
				Market = MarketType.TwFut;
				Cate = CommodityCategory.Option;
				YYYYMM = yyyymm;
				OptType = oType;
				OptStrikPrice = strikePrice;
								
				SymbolID2 = id;
				YYYYMM2 = yyyymm2;
				Side2 = side2;
				OptStrikPrice2 = strikePrice;
				OptType2 = oType2;
				return;
			}
			
			Regex regTwOptionSpreadPrice = new Regex(@"^[A-Z]{2}[A-Z1-5][0-9]{5}/[0-9]{5}[A-X][0-9]$");
			// Two strikes in one month, e.g. "TXO05400/05500I1"; YYYYMM2 and OptType2 are not set
			// by this branch.
			if (regTwOptionSpreadPrice.IsMatch(str))
			{
				string id = str.Substring(0, 3);
				double strikePrice1, strikePrice2;
				double.TryParse(str.Substring(3, 5), out strikePrice1);
				double.TryParse(str.Substring(9, 5), out strikePrice2);
				OptionType oType;
				int yyyymm = ParseOptionYYYYMM(str[15], str[14], out oType);
				SymbolID = id;
				Market = MarketType.TwFut;
				Cate = CommodityCategory.Option;
				YYYYMM = yyyymm;
				OptType = oType;
				OptStrikPrice = strikePrice1;
				SymbolID2 = id;
				Side2 = BrokerSymbolSide2.SideIsLeg2;
				OptStrikPrice2 = strikePrice2;
				return;
			}
			
			Regex regTwOptionMarketSpreadSheetOption = new Regex(@"^[A-Z]{2}[A-Z1-5][0-9]{5}[A-X][0-9]/[A-Z]{2}[A-Z1-5][A-X][0-5]$");
			// An option whose second leg has its own root but no strike; leg two takes leg one's
			// strike.
			if (regTwOptionMarketSpreadSheetOption.IsMatch(str)) //DT3 TXO09600G5/TM1JX9
			{
				string id1 = str.Substring(0, 3);
				string id2 = str.Substring(11, 3);
				double strikePrice;
				double.TryParse(str.Substring(3, 5), out strikePrice);
				OptionType oType;
				int yyyymm = ParseOptionYYYYMM(str[9], str[8], out oType);
				OptionType oType2;
				int yyyymm2 = ParseOptionYYYYMM(str[15], str[14], out oType2);
				SymbolID = id1;
				Market = MarketType.TwFut;
				Cate = CommodityCategory.Option;
				YYYYMM = yyyymm;
				OptType = oType;
				OptStrikPrice = strikePrice;
				SymbolID2 = id2;
				YYYYMM2 = yyyymm2;
				Side2 = BrokerSymbolSide2.SideIsLeg2;
				OptStrikPrice2 = strikePrice;
				OptType2 = oType2;
				return;
			}
			
			Regex regTwOptionMarketSpreadOptionPrice = new Regex(@"^[A-Z]{2}[A-Z1-5][0-9]{5}[A-X][0-9]:[0-9]{5}[A-X][0-9]$");
			// Two full strike-and-month legs on one root, e.g. "TXO05400I1:05500J1", joined as
			// SameSide.
			if (regTwOptionMarketSpreadOptionPrice.IsMatch(str))
			{
				string id = str.Substring(0, 3);
				double strikePrice1;
				double.TryParse(str.Substring(3, 5), out strikePrice1);
				double strikePrice2;
				double.TryParse(str.Substring(11, 5), out strikePrice2);
				OptionType oType;
				int yyyymm = ParseOptionYYYYMM(str[9], str[8], out oType);
				OptionType oType2;
				int yyyymm2 = ParseOptionYYYYMM(str[17], str[16], out oType2);
				SymbolID = id;
				Market = MarketType.TwFut;
				Cate = CommodityCategory.Option;
				YYYYMM = yyyymm;
				OptType = oType;
				OptStrikPrice = strikePrice1;
				SymbolID2 = id;
				YYYYMM2 = yyyymm2;
				Side2 = BrokerSymbolSide2.SameSide;
				OptStrikPrice2 = strikePrice2;
				OptType2 = oType2;
				return;
			}
			
			//判斷是不是股票
			//2014.8.28 修改判斷為只要輸入數字開頭就命名為股票
			if (IsTWStock(str))
			{
				this.SymbolID = str;
				Market = MarketType.TwStk;
				Cate = CommodityCategory.Stock;
				OptType = OptionType.Unknow;
				return;
			}

			//如果上面的規則都沒有被匹配上
			//接下來不要截,寫原字串
			this.SymbolID = str;
		}
		#endregion

		#region  string Cover(string txt, Core.BrokerCore.Conversion[] covers)
		//商品資料轉換，可以套用中英文表達式。
		public static string Cover(string txt, Conversion[] covers)
		{
			// The first pair whose Before matches wins, and with no match the text is returned
			// unchanged; Recover does the same with After.
			foreach (Conversion cov in covers)
				if (txt == cov.Before)
					return cov.After;
			return txt;
		}
		#endregion

		#region  string Recover(string txt, Core.BrokerCore.Conversion[] covers)
		//商品資料反轉換，也可以套用中英文表達式。
		public string Recover(string txt, Conversion[] covers)
		{
			foreach (Conversion cov in covers)
				if (txt == cov.After)
					return cov.Before;
			return txt;
		}
		#endregion

		#region  string YMtoCode(string root, int ym, MonthFormat format, OptionType otype, double stkprice)
		//YYYYMM Format 應用函式
		//年月份顯示，我目前只看過這幾種。擴增就請再自行添加。
		public string YMtoCode(
			string root, int ym, MonthFormat format,
			OptionType otype = OptionType.Unknow, double stkprice = 0.0
			)
		{
			// A month of zero or less returns the root unchanged, which also keeps a null root
			// null.
			if (ym <= 0)/*什麼都不是，直接回傳名稱*/
				return root;

			// 202409 splits into y = 24 and m = 9.
			int y = (ym / 100) % 100;
			int m = ym % 100;

			if (otype == OptionType.Unknow)
			{
				switch (format)
				{
					case MonthFormat.YYMM:
						// With 202409, YYMM gives "TXF.2409", YMM gives "TXF409" and mm gives
						// "TXF09".
						return string.Format("{0}.{1:D2}{2:D2}", root, y, m);
					case MonthFormat.YMM:
						return string.Format("{0}{1}{2:D2}", root, y % 10, m);
					case MonthFormat.mYY:
						// FrFut takes its month letter from the futures table and all other
						// markets from A–L. With 202409, mYY gives "TXFI24" and mY gives "TXFI4",
						// while FrFut gives a U instead of the I. The letter formats need a month
						// from 1 to 12, or the table lookup throws.
						if (this.Market == MarketType.FrFut)
						{
							return string.Format("{0}{1}{2:D2}", root, _FUTURES_DELIVERY_MONTH[m - 1], y);
						}
                        else
                        {
                            return string.Format("{0}{1}{2:D2}", root, _FUTURES_DELIVERY_MONTH_TAIWAN[m - 1], y);
                        }
					case MonthFormat.mY:
						if (this.Market == MarketType.FrFut)
						{
							return string.Format("{0}{1}{2}", root, _FUTURES_DELIVERY_MONTH[m - 1], y % 10);
						}
						else
						{
							return string.Format("{0}{1}{2}", root, _FUTURES_DELIVERY_MONTH_TAIWAN[m - 1], y % 10);
						}
					case MonthFormat.mm:
						return string.Format("{0}{1:D2}", root, m);
				}
			}
			else
			{
				switch (format)
				{
					// Under YYMM an option gets the dotted form, e.g. "TXO.2409 C 5400".
					case MonthFormat.YYMM:
						//選擇權，屬於stock類別，回傳臺灣的選擇權格式，以stock P CALL或PUT
						if (otype == OptionType.Call)
						{
							return string.Format("{0}.{1:D2}{2:D2} C {3}", root, y, m, stkprice);
						}
						else if (otype == OptionType.Put)
						{
							return string.Format("{0}.{1:D2}{2:D2} P {3}", root, y, m, stkprice);
						}
						break;
					case MonthFormat.mY:
					default:
						// Every other format uses the compact form: the strike is truncated to an
						// int and padded to five digits, and the month letter counts from A for
						// calls or from M for puts. 202409 at 5400 gives "TXO05400I4" as a Call
						// and "TXO05400U4" as a Put.
						int ref_stkp = (int)stkprice;
						if (otype == OptionType.Call)
						{
							return string.Format("{0}{1:D5}{2}{3}", root, ref_stkp, (char)(m + 'A' - 1), y % 10);
						}
						else if (otype == OptionType.Put)
						{
							return string.Format("{0}{1:D5}{2}{3}", root, ref_stkp, (char)(m + 'M' - 1), y % 10);
						}
						break;
				}
			}
			return root;
		}
		#endregion

		#region int CodeToYM(string code, MonthFormat format, out string root)
		//YYYYMM Format 應用函式
		//年月份顯示，我目前只看過這幾種。擴增就請再自行添加。
		public int CodeToYM(
			string code, MonthFormat format, out string root
			)
		{
			// root starts as the whole code, so it keeps that value if the tail cannot be cut off.
			root = code;
			int y = 0;
			int m = 0;
			try
			{
				string Code;
				switch (format)
				{
					case MonthFormat.YYMM:
						// The last five characters are taken, so "TXF.2409" gives root "TXF" with
						// y = 24 and m = 9.
						Code = code.Substring(code.Length - 5);
						root = code.Substring(0, code.Length - 5);
						if (Code.Length == 5)
						{
							if (int.TryParse(Code.Substring(1, 2), out y))
							{
								int.TryParse(Code.Substring(3, 2), out m);
							}
						}
						else if (Code.Length == 4)
						{
							if (int.TryParse(Code.Substring(0, 2), out y))
							{
								int.TryParse(Code.Substring(2, 2), out m);
							}
						}
						break;
					case MonthFormat.YMM:
						Code = code.Substring(code.Length - 3);
						root = code.Substring(0, code.Length - 3);
						if (Code.Length == 3)
						{
							if (int.TryParse(Code.Substring(0, 1), out y))
							{
								// A single year digit goes into the current decade, so '4' becomes
								// 24 during the 2020s.
								y = y + ((DateTime.Today.Year / 10) % 10) * 10;
							}
							int.TryParse(Code.Substring(1, 2), out m);
						}
						break;
					case MonthFormat.mYY:
						Code = code.Substring(code.Length - 3);
						root = code.Substring(0, code.Length - 3);
						if (Code.Length == 3)
						{
							if (int.TryParse(Code.Substring(1, 2), out y))
							{
								// One letter from the futures table followed by two year digits:
								// "ABZ24" gives root "AB", m = 12 and y = 24.
								m = GetFutureDeliveryMonthCode(Code[0]);
							}
						}
						break;
					case MonthFormat.mY:
						Code = code.Substring(code.Length - 2);
						root = code.Substring(0, code.Length - 2);
						if (Code.Length == 2)
						{
							if (int.TryParse(Code.Substring(1, 1), out y))
							{
								y = y + ((DateTime.Today.Year / 10) % 10) * 10;
								// One letter A–L followed by one year digit: "TXFI4" gives root
								// "TXF", m = 9 and y = 24 during the 2020s.
								m = GetTaiwanFuturesDeliveryMonthCode(Code[0]);
							}
						}
						break;
					case MonthFormat.mm:
						Code = code.Substring(code.Length - 2);
						root = code.Substring(0, code.Length - 2);
						if (Code.Length == 2)
						{
							if (int.TryParse(Code, out m))
							{
								// Two month digits only, with the year taken from today.
								y = DateTime.Today.Year % 100;
							}
						}
						break;
				}
				// Today's century is added in front, so y = 24 and m = 9 give 202409; any part
				// that failed to parse stays 0 inside the result.
				return ((DateTime.Today.Year / 100) % 100) * 10000 + y * 100 + m;
			}
			catch (Exception)
			{
				// A null code, or a code shorter than its tail, throws inside the switch and
				// returns 0 with root still equal to code.
				return 0;
			}
		}
		#endregion

		#region  virtual void SetOMonthFormat(MonthFormat mon = MonthFormat.mY)
		// Symbol 會有不同的表er示方式，

		// 可以用此成員函數進行更改 SymbolNo 會有不同的display
		public virtual void SetOMonthFormat(MonthFormat mon = MonthFormat.mY)
		{
			// Only the O_ outputs (O_Code, O_Code2 and O_SymbolCode) depend on this format.
			this.O_MonthFormat = mon;
		}
		#endregion
	}

}
