#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;
using Core.BaseBroker;
using Core.BaseImplMCTP.Tools;
using OrderSide = Core.BaseImplMCTP.Tools.OrderSide;

namespace ATPluginInterface
{
    /// <summary>
    /// How the host hands orders to the plug-in.
    /// </summary>
    public enum MTPA_OrdrsProcessingBasis
    {
        eMTPA_OPB_PerPositionBasis
    }

    /// <summary>
    /// The host's description of a chart symbol, one field per MTPA_SymbolFields bit.
    /// </summary>
    [ComVisible(true)]
    public class MTPA_MCSymbolInfo
    {
        public string Root;
        public string Exchange;
        public string Description;
        public int Category;
        public DateTime Expiry;
        public int PutOrCall;
        public double StrikePrice;
        public double Multiplier;
        public string Currency;
    }

    [ComVisible(true)]
    public class MTPA_MCSymbolInfo2 : MTPA_MCSymbolInfo
    {
    }

    /// <summary>
    /// The host's order: the fields the plug-in reads when the host places it.
    /// </summary>
    [ComVisible(true)]
    public struct MTPA_SOrder3
    {
        public int OrderID;
        public OrderSide Side;
        public OrderEntryType EntryType;
        public OrderPType Category;
        public double LimitPrice;
        public double StopPrice;
        public int Quantity;
    }

    /// <summary>
    /// What the host calls on the trading plug-in.
    /// </summary>
    [ComVisible(true)]
    public interface MTPA_ITradingPlugin
    {
        void SetHost(MTPA_HOST_ITradingPlugin Host);

        bool IsConnected { get; }
        void Connect(object connectionParams);
        void Disconnect();

        string[] GetAccountList();

        bool PlaceOrder(MTPA_SOrder3 Order, MTPA_MCSymbolInfo2 SymbolInfo);
        int ModifyOrder(int OrderID, double LimitPrice, double StopPrice, int Quantity);
        void CancelOrder(int OrderID);
        void CancelAllOrder();

        /// <summary>
        /// Asks for the positions; the host is told through Update(eMTPA_UI_Positions) and then reads
        /// them with GetPosition, looping from 0 until false.
        /// </summary>
        void QueryInventory();
        bool GetPosition(int Index, ref string Account, ref string Symbol, ref int Quantity, ref double AvgPrice);
    }

    /// <summary>
    /// What the host hands in: its plug-in, the chart's trader parameters, and the callbacks the
    /// plug-in reports through.
    /// </summary>
    [ComVisible(true)]
    public interface MTPA_HOST_ITradingPlugin
    {
        object Plugin { get; }
        object TraderAdditionalParams { get; set; }

        void OnOrderReply(int OrderID, string OrderNo, string State, double LimitPrice, double StopPrice, string Message);
        void OnOrderFilled(int OrderID, int FilledQuantity, double AvgPrice, double LastPrice);
        void OnModifyFailed(int OrderID, double LimitPrice, double StopPrice, int Quantity);
        void Message(MessageLevel Level, string Text);
        void Update(MTPA_UpdatableItems Items);
    }

    [ComVisible(true)]
    public interface MTPA_ITradingPluginPropertiesWindow
    {
        bool SetDefaultProperties(MTPA_HOST_ITradingPlugin Host, MTPA_MCSymbolInfo MCSymbolInfo);
        bool ShowProperties(ulong ParentHWND, MTPA_HOST_ITradingPlugin Host, MTPA_MCSymbolInfo MCSymbolInfo);
    }

    [ComVisible(true)]
    public interface MTPA_ITradingPluginPropertiesWindow2
    {
        bool SetDefaultProperties(MTPA_HOST_ITradingPlugin Host, MTPA_MCSymbolInfo2 MCSymbolInfo);
        bool ShowProperties(ulong ParentHWND, MTPA_HOST_ITradingPlugin Host, MTPA_MCSymbolInfo2 MCSymbolInfo);
    }

    [ComVisible(true)]
    public interface MTPA_ITradingPluginInfo
    {
        MTPA_OrdrsProcessingBasis OrdresProcessingBasis { get; }
        string PropertyWindowCLSID { get; }
    }
}
