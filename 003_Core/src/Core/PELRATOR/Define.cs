/*
 * Declares the shared vocabulary of this layer: a notice callback, the two trade modules,
 * verification states and order states at two levels. Each MasterOrderState member carries a
 * ConvertState attribute naming the AppOrderState it reports as, so several internal states
 * collapse into one app-facing state. AppOrderState is marked for data-contract serialization,
 * with a wire name on each member, while AppOrderStateEnum lists the same states without
 * attributes.
 */
using System.Runtime.Serialization;

namespace Core.PELRATOR
{
    public delegate void AppMsgNoticeEvent(string notice);

    public enum ETradeModule
    {
        Future = 0,
        Stock = 1,
    }

    public enum VerifyStateFlag
    {
        None = 0,
        Verifying,
        Verifyed,
        NoPermission,
        TickOut,
        Disconnect,
        Timeout,
        ServiceError,
    }

    /// <summary>
    /// Serialized by each member's EnumMember value rather than its name; the numeric values run
    /// from 0 in declaration order.
    /// </summary>
    [DataContract]
    public enum AppOrderState
    {
        [EnumMember(Value = "DisableSend")]
        DisableSend = 0,    //禁止傳送
        [EnumMember(Value = "DisableModify")]
        DisableModify,      //禁止改價
        [EnumMember(Value = "DisableDelete")]
        DisableDelete,      //禁止刪除
        [EnumMember(Value = "DisableMerge")]
        Sending,            //送單處理中
        [EnumMember(Value = "PreSubmitted")]
        PreSubmitted,       //已送單
        [EnumMember(Value = "Submitted")]
        Submitted,          //委託成功
        [EnumMember(Value = "PartFilled")]
        PartFilled,         //部分成交
        [EnumMember(Value = "Cancelled")]
        Canceled,           //已刪除
        [EnumMember(Value = "Filled")]
        FullFilled,         //完全成交
        [EnumMember(Value = "Inactive")]
        Rejected            //委託失敗
    }
    /// <summary>
    /// Same ten members in the same order as AppOrderState, so casting a value between the two
    /// enums keeps the state, e.g. 5 is Submitted in both.
    /// </summary>
    public enum AppOrderStateEnum
    {        
        DisableSend = 0,    //禁止傳送        
        DisableModify,      //禁止改價        
        DisableDelete,      //禁止刪除        
        Sending,            //送單處理中        
        PreSubmitted,       //已送單        
        Submitted,          //委託成功        
        PartFilled,         //部分成交        
        Canceled,           //已刪除        
        FullFilled,         //完全成交        
        Rejected            //委託失敗
    }

    /// <summary>
    /// Mapping is many-to-one: Null, PreOrder and Washing all convert to DisableSend, Sending and
    /// AutoSwitching both to Sending, and DealAll to FullFilled.
    /// </summary>
    public enum MasterOrderState
    {
        [ConvertState(AppOrderState.DisableSend)]
        Null = 0,
        [ConvertState(AppOrderState.DisableSend)]
        PreOrder,
        [ConvertState(AppOrderState.DisableSend)]
        Washing,
        [ConvertState(AppOrderState.Sending)]
        Sending,
        [ConvertState(AppOrderState.PreSubmitted)]
        SendOK,
        [ConvertState(AppOrderState.Submitted)]
        OrderOK,
        [ConvertState(AppOrderState.Submitted)]
        Cancelling,
        [ConvertState(AppOrderState.Canceled)]
        Modify_Cancelling,
        [ConvertState(AppOrderState.Canceled)]
        Modify_Ordering,
        [ConvertState(AppOrderState.Canceled)]
        Canceled,
        [ConvertState(AppOrderState.Rejected)]
        Rejected,
        [ConvertState(AppOrderState.PartFilled)]
        PartDeal,
        [ConvertState(AppOrderState.FullFilled)]
        DealAll,
        [ConvertState(AppOrderState.Sending)]
        AutoSwitching
    }

    internal enum AppSendingInventoryType
    {
        order,
        inventory
    }
}
