namespace Core.BaseBroker.BaseSorBroker
{
    /// <summary>
    /// The values have gaps and each one is the status code itself, so every member must keep its
    /// explicit number.
    /// </summary>
    public enum TSorOrderSt
    {
        /// <summary>
        /// None sits outside the code range, so default(TSorOrderSt) is Pending, not None.
        /// </summary>
        None = -1,
        Pending = 0,           // 不傳送
        Checking = 2,
        BackConfirm = 3,        //receive report from server but not known 
        BfQueuing = 4,          // before normal priority of queuing
        Queuing = 5,
        Sending = 6,
        Sent = 7,
        AckMessage = 40,
        PartReject = 88,        // high priority
        PartFinish = 89,
        Finished = 90,         // high priority
        DupFinished = 91,        // 早收到了
        NewUnknownFail = 95,      // Send Fail...
        NewReject = 99,

        RptSuggestNew = 100,
        Accepted = 101,

        PartFilled = 110,
        FullFilled = 111,

        ExchgKilled = 120,
        ExchgKilled2 = 121,
        ExchgKilled3 = 122,

        ADFinished = 125,

        Restated = 126,
    }
}
