/*
 * Rules for futures symbols, read from RuleTwf.txt and keyed by unchanged symbol names.
 */
namespace Core.BusinessLogic.Concession
{
    internal class FutureModule : RuleFileModule
    {
        public override string RuleFileName { get; } = "RuleTwf.txt";
        public override RuleKeyConverter KeyConverter { get; } = RuleKeyConverter.TwFuture;
    }
}
