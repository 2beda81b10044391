/*
 * Returns the symbol unchanged, so the symbol itself is the key.
 */
namespace Core.BusinessLogic.Concession
{
    public class DefaultRuleKeyConverter : RuleKeyConverter
    {
        public override string Convert(string origin)
        {
            return origin;
        }
    }
}
