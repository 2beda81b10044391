/*
 * Rules for stock symbols, read from RuleTws.txt, with keys from the stock converter.
 */
namespace Core.BusinessLogic.Concession
{
    internal class StockModule : RuleFileModule
    {
        public override string RuleFileName { get; } = "RuleTws.txt";
        public override RuleKeyConverter KeyConverter { get; } = RuleKeyConverter.TwStock;
    }
}
