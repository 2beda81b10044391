namespace libZENTEDEXQuoteApi
{
    /// <summary>
    /// One subscribe (bSub) or unsubscribe request, queued by FunSubscribeCommodity for Run_Quote;
    /// bWM marks a strategy (wash) subscriber, otherwise an order-entry display subscriber.
    /// </summary>
    struct sSubCommQuote
    {
        public string cExch;
        public string cComm;
        public bool bWM;
        public bool bSub;
    }
}
