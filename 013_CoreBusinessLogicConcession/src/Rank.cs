/*
 * One price band of a rule: a half-open interval and the tick size used for moves inside it.
 */
namespace Core.BusinessLogic.Concession
{
    public class Rank
    {
        /// <summary>
        /// 區間下限
        /// </summary>
        public double Under { get; internal set; } = Rule.MIN_VALUE;

        /// <summary>
        /// 區間上限
        /// </summary>
        public double Top { get; internal set; } = Rule.MAX_VALUE;

        /// <summary>
        /// 該區間讓價單位
        /// </summary>
        public double UnitPrice { get; internal set; } = 1.0;

        internal Rank(double under, double top, double unit)
        {
            this.Under = under;
            this.Top = top;
            this.UnitPrice = unit;
        }

        /// <summary>
        /// Under is inclusive and Top exclusive, so a price equal to one band's Top falls in the
        /// next band.
        /// </summary>
        public bool InRange(double position)
        {
            return (position >= Under && position < Top);
        }
    }
}
