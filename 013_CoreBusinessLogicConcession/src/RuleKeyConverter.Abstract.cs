/*
 * Maps a symbol name to the key its rule is stored under, and provides shared instances for
 * futures and stocks.
 */
namespace Core.BusinessLogic.Concession
{
    public abstract class RuleKeyConverter
    {
        public abstract string Convert(string origin);
        public static RuleKeyConverter TwFuture { get; } = new TwFutureRuleKeyConverter();
        public static RuleKeyConverter TwStock { get; } = new TwStockRuleKeyConverter();
    }
}
