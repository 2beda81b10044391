/*
 * Abstract broker that lets subclasses register query modules keyed by their custom code, then
 * sends one inventory request per registered module whose market matches the account. Replies are
 * routed back by splitting the work ID into a module key and an account key, then handed to that
 * module's parse delegate. RegisterQueryModule runs inside the base constructor, so overrides
 * execute before the subclass constructor body.
 */
using Core.BaseBroker.BaseSorBroker.SorCsApi;
using ExtLib.Enum;
using System.Collections.Generic;

namespace Core.BaseBroker.BaseSorBroker
{
    public abstract class AExtendSorBroker : BaseSorBroker
    {
        protected Dictionary<string, QueryModule> _queryModules = new Dictionary<string, QueryModule>();

        public AExtendSorBroker() : base()
        {
            RegisterQueryModule();
        }

        /// <summary>
        /// 定義Broker需要的查詢模式。
        /// </summary>
        protected abstract void RegisterQueryModule();
        /// <summary>
        /// Dictionary.Add throws if two modules share the same CustomQueryCode.
        /// </summary>
        protected void EnableQueryMachine(QueryModule queryModule) => _queryModules.Add(queryModule.CustomQueryCode, queryModule);

        protected virtual int _QueryDelay { get { return 0; } }

        protected class QueryModule
        {
            public string ServerQueryCode = string.Empty;
            public string CustomQueryCode = string.Empty;
            public AccMarket targetMarket;
            public QueryModule(AccMarket market, string serverQueryCode, string customQueryCode, ParseQueryFunction parseQueryFunction)
            {
                this.targetMarket = market;
                this.ServerQueryCode = serverQueryCode;
                this.CustomQueryCode = customQueryCode;
                this.ParseQueryResult = parseQueryFunction;
            }

            /// <summary>
            /// When the account's market fails IsContain against this module's market, nothing is
            /// sent.
            /// </summary>
            public void SendQuery(SorClient client, AccRec acc, string cmd, int QueryDelay = 0)
            {
                if (acc.AccMarket.IsContain(targetMarket))
                {
                    client.SendSorRequest(128, cmd, QueryDelay);
                }
            }

            public delegate void ParseQueryFunction(SorTaskResult result, AccRec acc);
            public ParseQueryFunction ParseQueryResult;
        }

        protected override void doQueryInventory(SorClient client, AccRec acc)
        {
            foreach (KeyValuePair<string, QueryModule> queryModule in _queryModules)
            {
                // Each module builds its own command from its custom and server codes, all using
                // the same delay.
                queryModule.Value.SendQuery(client, acc, BuildQueryInventoryString(acc, queryModule.Value.CustomQueryCode, queryModule.Value.ServerQueryCode), _QueryDelay);
            }
        }

        protected override void OnQueryInventoryResult(SorTaskResult result)
        {
            string workID = result.WorkID;
            // The split is at the first colon, so "A:123" yields module key "A" and account key
            // "123".
            int splitIndex = workID.IndexOf(":");
            string moduleKey = workID.Substring(0, splitIndex);
            string accKey = workID.Substring(splitIndex + 1);
            AccRec acc = ((AccRecsBase<AccRec>)AccRecs).GetAccRec(accKey);
            // Results for an unknown account or unregistered module are dropped without parsing.
            if (acc == null || !_queryModules.ContainsKey(moduleKey))
            {
                return;
            }
            _queryModules[moduleKey].ParseQueryResult(result, acc);
        }
    }
}
