/*
 * Base for rule sets: each instance fills Rules in its constructor, and lookups map a symbol
 * through KeyConverter before searching.
 */
using System.Collections.Generic;

namespace Core.BusinessLogic.Concession
{
    public abstract class Module
    {
        internal Dictionary<string, Rule> Rules { get; } = new Dictionary<string, Rule>();

        public Module()
        {
            // Derived property initializers run before this constructor, so RuleFileName and
            // KeyConverter are already set here.
            this.LoadRule();
        }

        protected abstract void LoadRule();

        public bool TryGetRule(string key, out Rule rule)
        {
            rule = null;
            key = this.KeyConverter.Convert(key);
            return this.Rules.TryGetValue(key, out rule);
        }
        public static Module Future { get; } = new FutureModule();
        public static Module Stock { get;} = new StockModule();

        public abstract RuleKeyConverter KeyConverter { get; }
    }
}
