/*
 * Futures symbols are used as rule keys exactly as given.
 */
namespace Core.BusinessLogic.Concession
{
    public class TwFutureRuleKeyConverter : RuleKeyConverter
    {
        public override string Convert(string origin)
        {
            return origin;
        }
    }
}
