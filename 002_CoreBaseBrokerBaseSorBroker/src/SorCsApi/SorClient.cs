/*
 * Declares the SOR client's shared types: market bit flags, connection states, certificate error
 * codes and two sets of callback signatures. Internal delegates take a ref TImpl sender and an
 * IntPtr userdata. Each public event delegate takes a SorClient sender instead, with no userdata.
 */
using System;

namespace Core.BaseBroker.BaseSorBroker.SorCsApi {
    /// <summary>
    /// Each market is its own bit, so markets can be OR-ed together; for example TwStk | TwFut
    /// gives 0x03, and None (0) selects none.
    /// </summary>
    public enum SorMktFlags {
        None = 0,
        TwStk = 0x01,
        TwFut = 0x02,
        FrStk = 0x04,
        FrFut = 0x08,
        TwfQuot = 0x10,
        CnFuo = 0x20
    };
    /// <summary>
    /// Negative values are failure or disconnect states, zero is idle, and positive values rise as
    /// the link moves toward ApReady.
    /// </summary>
    public enum SorClientState {
        SorClientState_Disconnected = -1,
        SorClientState_LinkFail = -2,
        SorClientState_LinkBroken = -3,
        SorClientState_UnknownServer = -4,
        SorClientState_SignonError = -5,
        SorClientState_ConnectError = -6,
        SorClientState_HeartbeatTimeout = -7,
        SorClientState_Idle = 0,
        SorClientState_Linking = 1,
        SorClientState_Connected = 2,
        SorClientState_ApReady = 3
    };
    /// <summary>
    /// Negative codes mean the DLL is missing or unknown; positive codes are certificate
    /// configuration, store or availability errors.
    /// </summary>
    public enum CAErrCode {
        ERR_DLLNotFound = -2,
        ERR_DLLUnknown = -1,
        ERR_Success = 0,
        ERR_CertConfigFormat = 1,
        ERR_CertStore = 2,
        ERR_NoAvailCert = 3
    };
    delegate void OnSorConnectCallbackDelegate(ref TImpl sender, IntPtr userdata, string errmsg);
    delegate void OnSorChgPassResultCallbackDelegate(ref TImpl sender, IntPtr userdata, string user, string result);
    delegate void OnSorClientDeleteCallbackDelegate(ref TImpl sender, IntPtr userdata);
    delegate void OnSorRequestAckCallbackDelegate(ref TImpl sender, IntPtr userdata, uint msgCode, string result);
    delegate void OnSorReportCallbackDelegate(ref TImpl sender, IntPtr userdata, string result);
    delegate void OnSorApReadyCallbackDelegate(ref TImpl sender, IntPtr userdata);
    delegate void OnSorTaskResultCallbackDelegate(ref TImpl sender, IntPtr userdata, ref TImpl taskResult);
    delegate void OnSorUnknownMsgCodeCallbackDelegate(ref TImpl sender, IntPtr userdata, uint msgCode, IntPtr pkptr, uint pksz);

    public delegate void OnSorConnectEvent(SorClient sender, string errmsg);
    public delegate void OnSorChgPassResultEvent(SorClient sender, string user, string result);
    public delegate void OnSorClientDeleteEvent(SorClient sender);
    public delegate void OnSorRequestAckEvent(SorClient sender, uint msgCode, string result);
    public delegate void OnSorReportEvent(SorClient sender, string result);
    public delegate void OnSorApReadyEvent(SorClient sender);
    public delegate void OnSorTaskResultEvent(SorClient sender, SorTaskResult taskResult);
    public delegate void OnSorUnknownMsgCodeEvent(SorClient sender, uint msgCode, IntPtr pkptr, uint pksz);
}
