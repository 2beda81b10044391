/*
 * Finds the rule the module holds for a symbol and moves a price by a number of ticks under that
 * rule. Symbols without a rule use Rule.Default.
 */
namespace Core.BusinessLogic.Concession
{
    public class ConcessionCalculator
    {
        public Module Module
        {
            get;
            private set;
        }

        public ConcessionCalculator(Module module)
        {
            Module = module;
        }

        public virtual double GetConcessionPrice(string symbolName, double origPrice, int step, bool isPositive = true)
        {
            Rule rule;
            if (!Module.TryGetRule(symbolName, out rule))
            {
                rule = Rule.Default;
            }
            return rule.GetVariablePrice(origPrice, step, isPositive);
        }
    }
}
