using System;
using System.ComponentModel;

namespace Core.BaseBroker
{
	public enum ReplyType
	{
        /// <summary>傳送回應者 </summary>
        Send = 0,
        /// <summary>委託回應者 </summary>
        Order,
        /// <summary>成交回應者 </summary>
        Deal,
        /// <summary>取消回應者 </summary>
        Cancel
	}

	/// <summary>
	/// Tells how a broker symbol's side relates to the order side: the same side, or taken from the
	/// first or second leg.
	/// </summary>
	public enum BrokerSymbolSide2
	{
        None,
        SameSide,
		SideIsLeg1,
		SideIsLeg2
	}
    /// <summary>
    /// 下單的類型
    /// </summary>
    public enum OrderPType
    {
        Market,
        Stop,
        Limit,
        StopLimit,
        MIT
    }

    /// <summary>
    /// 買賣別
    /// </summary>
    public enum BuySell
    {
        /// <summary>
        /// Void is zero, so a default BuySell value means no side has been set.
        /// </summary>
        Void = 0,
        Buy = 1,
        Sell = 2
    }

    public enum Condition
    {
        None,
        Dividend,
        Continuous
    }

    public enum DealReplyFlag
    {
        None,
        PartDeal,
        DealOK,
        DealFail,
        Timeout
    }

	/// <summary>
	/// 經紀商代碼
	/// </summary>
	public enum EBroker
	{
		/// <summary>無</summary>
		None						= 0,

		/// <summary>凱基稳定版</summary>
		Capital						= 1,

		/// <summary>凱基極速版</summary>
		CapitalSpeedy				= 2,

        /// <summary>康和</summary>
        Concord                     = 3,

        /// <summary>嘉實</summary>
        JihSun                      = 4,

        /// <summary>新世界</summary>
        Sors                        = 5,

        /// <summary>元大稳定版</summary>
        Yuanta                      = 6,

        /// <summary>元大極速版</summary>
        YuantaSpeedy                = 7,


        /// <summary>
        /// These numeric codes may be stored or sent to other parts of the program. Changing an
        /// existing value breaks values that were already saved.
        /// </summary>
        CapitalSGX                  = 8,
        Cathay                      = 9,
        HuaNan                      = 10,
        KGI                         = 11,
        ML                          = 12,
        President                   = 13,

        Fenvivia                        = 14,

        /// <summary>乙豐</summary>
        SelviNia                        = 15
	}

	/// <summary>
	/// The kinds of request carried by TWorkOrder.
	/// </summary>
	internal enum EWorK
	{
        Send = 0,
		Cancel,
        CancelAll,
        ChangeValue,
        ChangePrice,
        QueryOrder,
        QueryInventory
	}

	/// <summary>
	/// Pairs a request kind with the order and the account it applies to.
	/// </summary>
	internal struct TWorkOrder
	{
		public EWorK		work;
		public Order		order;
		public AccRec		acc;
	}

    public enum StateFlag
    {
        /// <summary>
        /// 連線中
        /// </summary>
		Connecting        = 0,

        /// <summary>
        /// 連線失敗
        /// </summary>
		ConnectFail       = 1,

        /// <summary>
        /// 登入數位簽章失敗
        /// </summary>
		LoginFail         = 2,

        /// <summary>
        /// 登入數位簽章成功
        /// </summary>
		LoginOK           = 3,

        /// <summary>
        /// 連線成功
        /// </summary>
		ConnectOK         = 4,

        /// <summary>
        /// 連線失敗，%1
        /// </summary>
		ConnectError      = 5,

        /// <summary>
        /// 逾時%1秒，正在處理中
        /// </summary>
		NoResponse        = 6,

        /// <summary>
        /// 連線已關閉
        /// </summary>
		Disconnect        = 7,

        /// <summary>
        /// 尚未連線 (the state before the first connect)
        /// </summary>
		NIL               = 8 
    }

    /// <summary>
    /// 市場類型
    /// </summary>
    public enum MarketType
    {
        /// <summary>
        /// 未決定
        /// </summary>
        None = 0,

        /// <summary>
        /// 台灣股市
        /// </summary>
        [Description("台灣股票")]
        TwStk,

        /// <summary>
        /// 台灣期貨
        /// </summary>
        [Description("台灣期貨")]
        TwFut,

        /// <summary>
        /// 國外股市
        /// </summary>
        [Description("國外股票")]
        FrStk,

        /// <summary>
        /// 國外期貨
        /// </summary>
        [Description("國外期貨")]
        FrFut
    }

    /// <summary>
    /// 券商帳號市場
    /// </summary>
    public enum AccMarket
    {
        None = 0,
        /// <summary>
        /// The values are powers of two so several markets can be combined with bitwise OR, for
        /// example TwStk | TwFut = 3.
        /// </summary>
        TwStk = 1,
		TwFut = 2,
        FrStk = 4,
        FrFut = 8,
		
		/// <summary>
		/// All sets every low 16 bits, so it covers the four market bits 1, 2, 4 and 8 with room
		/// for more.
		/// </summary>
		All = 0xffff
    }

    /// <summary>
    /// 券商代碼
    /// </summary>
    public enum MCKind
    {
        None,
        /// <summary>
        /// 專業，需提供CA卡
        /// </summary>
        Profession,
        /// <summary>
        /// 元大，需提供登入帳密
        /// </summary>
        Yuanta,
        /// <summary>
        /// 凱基，需提供登入帳密
        /// </summary>
        Capital,
        /// <summary>
        /// 康和，需提供登入帳密
        /// </summary>
        Concord,
        /// <summary>
        /// 華南，需提供登入帳密
        /// </summary>
        Huanan,
        /// <summary>
        /// 總統，需提供登入帳密與憑證代碼
        /// </summary>
        President,
        /// <summary>
        /// 國泰，需提供登入帳密與憑證代碼
        /// </summary>
        KGI,
        /// <summary>
        /// 零售版 (Log上傳寄凱衛資訊)
        /// </summary>
        Retail,
        /// <summary>
        /// 海外自營 (Log上傳寄凱衛資訊)
        /// </summary>
        OverseasSelfServer,
        /// <summary>
        /// 乙豐期貨
        /// </summary>
        Entrust,
        /// <summary>
        /// 【證】甲券商下單機
        /// </summary>
        FenviVia,
        /// <summary>
        /// 【證】丙券商下單機
        /// </summary>
        KOrder,
        /// <summary>
        /// 【證】丁券商下單機
        /// </summary>
        UOrder,
        /// <summary>
        /// 【證】戊券商下單機
        /// </summary>
        ObberaOrder,
        /// <summary>
        /// 【證】己券商下單機
        /// </summary>
        EVTAVIKStockOrder
    }


	public enum LogFlag
	{
		Log,
		Warring,
		Error,
		Detail
	}

	public enum OrderState
	{
		/// <summary>
		/// Failure states are negative and progress states are zero or above. A test like state
		/// &lt; 0 for failure depends on this split.
		/// </summary>
		CancelFail	= -5,
		DealFail	= -4,
		OrderFail	= -3,
		SendFail	= -2,
		None		= -1,
		/// <summary>
		/// The values from Sending to CancelOk rise as an order moves forward, so comparisons by
		/// size rely on this order.
		/// </summary>
		Sending		= 0,
		SendOk		= 1,
		OrderOk		= 2,
		PartDeal	= 3,
		DealAll		= 4,
		Canceling	= 5,
		CancelOk	= 6,
		/// <summary>
		/// 部分刪單,委託仍有效
		/// </summary>
		CancelFailed	= 7,
		/// <summary>
		/// 部分成交後部分刪單,委託仍有效
		/// </summary>
		Deal_CancelFailed	= 8,
		/// <summary>
		/// 部分成交後刪單完成
		/// </summary>
		Deal_CancelOk	= 9
	}

	public enum OrderReplyFlag
	{
		SendOK,
		SendFail,
		OrderOK,
		OrderFail,
		CancelOK,
		CancelFail,
		Timeout,
		/// <summary>
		/// 交易所或系統刪單 (an exchange kill, not a cancel the user asked for)
		/// </summary>
		SystemDelete
	}

    /// <summary>
    /// 買賣方向
    /// </summary>
	public enum OrderSide
	{
		Unknow,
		Buy,
		Sell
	}

    /// <summary>
    /// 委託條件 - ROD/IOC/FOK
    /// </summary>
    public enum TimeInForce
    {
        /// <summary>
        /// 無
        /// </summary>
        None = 0,

        /// <summary>
        /// Rest Of Day (定價)
        /// </summary>
        ROD = 1,

        /// <summary>
        /// Immediate Or Cancel (立即)
        /// </summary>
        IOC = 2,

        /// <summary>
        /// Fill Or Kill (全成)
        /// </summary>
        FOK = 3   
    }

    /// <summary>
    /// 各類主要交易通知訊息以 ReplyFlag 表示
    /// </summary>
    public enum MatchRptType
    {
        /// <summary>
        /// 參考參考 委託書號碼對照表的「MatchRptType」(序號為0000035、0000036)
        /// </summary>
        Summary = 0,
        /// <summary>
        /// 參考參考 委託書號碼對照表的「MatchRptType」(序號為0000033、0000034)
        /// </summary>
        Single = 1
    }

    /// <summary>
    /// 是以多空辨別 型別為 BrokerOrderStatus
    /// </summary>
    public enum BrokerResultType
    {
        /// <summary>
        /// 新委託時
        /// </summary>
        NewOrder = 0,

        /// <summary>
        /// 參考 委託書號碼對照表
        /// </summary>
        NewOrderResult = 1,

        /// <summary>
        /// 參考 委託書號碼對照表
        /// </summary>
        NewOrderReport = 2,

        /// <summary>
        /// 參考 委託書號碼對照表
        /// </summary>
        AmendResult = 3
    }

    /// <summary>
    /// 委託態型
    /// </summary>
    public enum BrokerOrderStatus
    {
        /// <summary>
        /// 空值
        /// </summary>
        Idle = 0,

        /// <summary>
        /// 預新單傳送中
        /// </summary>
        PreNewSending = 1,

        /// <summary>
        /// 新單傳送中
        /// </summary>
        CurNewSending = 2,

        /// <summary>
        /// 傳送逾時中-待確認
        /// </summary>
        UnknowNew = 3,

        /// <summary>
        /// 交易所已登錄
        /// </summary>
        PreSubmitted = 4,

        /// <summary>
        /// 交易所已接受
        /// </summary>
        Submitted = 5,

        /// <summary>
        /// 交易所已部分成交
        /// </summary>
        PartFilled = 6,

        /// <summary>
        /// 交易所已刪單成功
        /// </summary>
        Canceled = 7,

        /// <summary>
        /// 交易所已拒絕，委託失敗
        /// </summary>
        Rejected = 8,

        /// <summary>
        /// 交易所全部成交
        /// </summary>
        FullFilled = 9,

        /// <summary>
        /// 換日, 期交所換日後, 或券商登入時未回報該委託
        /// 需啟用委託書號查委功能再回報OdrChg
        /// </summary>
        TDayChanged = 10
    }

    /// <summary>
    /// 刪單態型
    /// </summary>
    [Flags()]
    public enum BrokerCancelState
    {
        /// <summary>
        /// 不可刪單
        /// </summary>
        NoCancel = 0x1,

        /// <summary>
        /// 尚未連線，未連線無法刪單
        /// </summary>
        NoConnection = 0x2,

        /// <summary>
        /// 因為刪單需要先取得委託書號，目前無委託書號無法刪單
        /// </summary>
        WaittingOrderKey = 0x4,

        /// <summary>
        /// 正在傳送刪單
        /// </summary>
        Sending = 0x8,

        /// <summary>
        /// 刪單失敗
        /// </summary>
        CancelFail = 0x10,

        /// <summary>
        /// 刪單成功
        /// </summary>
        Canceled = 0x20,

        /// <summary>
        /// 刪單同時改價
        /// </summary>
        ChgPri = 0x80,

        /// <summary>
        /// Equals 0x120, so it includes the Canceled bit. A test for Canceled with HasFlag is also
        /// true for ChgQty.
        /// </summary>
        ChgQty = 0x100 + Canceled
    }

    /// <summary>
    /// 判斷券商交易發生結果 供CarTransState機器狀態中使用
    /// </summary> 
    public enum BrokerResultCode: long
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0x00000000,

        /// <summary>
        /// 未知,此值請勿使用
        /// </summary>
        UnknowResult = 0xff000000,

        /// <summary>
        /// 前置傳送來的代碼字串無法判讀，此值請勿使用
        /// </summary>
        UnknowStrResultCode = 0xff000001,

        /// <summary>
        /// 找無券商委託輸入書CarOrder物件 ，此值請勿使用
        /// </summary>
        UnknowBrokerOrder = 0xff000002,

        /// <summary>
        /// 連線中異常
        /// </summary>
        NoConnection      = 0xff000003,

        /// <summary> 
        ///  新單異常
        /// </summary> 
        NewOrderError     = 0xff000004,

        /// <summary> 
        ///  修單異常
        /// </summary> 
        AmendOrderError   = 0xff000005

    }

    /// <summary>
    /// 選擇權類型
    /// </summary>
    public enum OptionType
    {
        /// <summary>
        /// 未決定
        /// </summary>
        Unknow,
        /// <summary>
        /// Put = 賣
        /// </summary>
        Put,
        /// <summary>
        /// Call = 買
        /// </summary>
        Call
    }

    /// <summary>
    /// 商品類別
    /// </summary>
    public enum CommodityCategory
    {
        /// <summary>
        /// 未決定
        /// </summary>
        Unknow,
        /// <summary>
        /// 指數
        /// </summary>
        Index,
        /// <summary>
        /// 股票或權證
        /// </summary>
        Stock,  //現股
        /// <summary>
        /// 期貨
        /// </summary>
        Future,
        /// <summary>
        /// 選擇權
        /// </summary>
        Option
    }

    /// <summary>
    /// Describes how a contract month is written. The summaries give the digit layout of each form.
    /// </summary>
    public enum MonthFormat
    {
        unknow,
        /// <summary>4位年,2位月</summary>
        YYMM,
        /// <summary>3-4位罗马年,2位月</summary>
        YMM,
        /// <summary>2位月,2位年</summary>
        mYY,
        /// <summary>2位月,1位年</summary>
        mY,
        /// <summary>2位月份</summary>
        mm
    }
}
