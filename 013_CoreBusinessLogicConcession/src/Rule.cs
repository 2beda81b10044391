/*
 * Holds one concession rule: a key plus an ordered chain of price bands parsed from a line shaped
 * like key=under,top,unit;under,top,unit. A price is moved by starting at the band that contains
 * it and walking forward or backward through the linked list, spending ticks at each band's unit
 * until none are left. The walk expects bands listed in ascending order with touching bounds,
 * because lookup takes the first band that contains the price and moves go only to list
 * neighbours.
 */
using System;
using System.Collections.Generic;

namespace Core.BusinessLogic.Concession
{
    public class Rule
    {
        public const double MIN_VALUE = double.MinValue;
        public const double MAX_VALUE = double.MaxValue;

        public string Key { get; private set; } = Guid.NewGuid().ToString();
        public LinkedList<Rank> Ranks { get; } = new LinkedList<Rank>();

        /// <summary>
        /// Default rule: one band covering every double with a unit of 1.0, so a price moves by
        /// exactly step.
        /// </summary>
        private Rule()
        {
            Ranks.AddLast(new Rank(MIN_VALUE, MAX_VALUE, 1.0));
        }

        internal Rule(string format)
        {
            this.Load(format);
        }

        public double GetVariablePrice(double price, int step, bool isPositive)
        {
            var node = FindRankNode(price);
            if (isPositive)
            {
                return GetPositivePrice(node, price, step);
            }
            else
            {
                return GetReversePrice(node, price, step);
            }
        }

        private void Load(string format)
        {
            // Spaces anywhere are dropped and exactly one '=' is required; each band needs three
            // comma fields, and an asterisk leaves that bound at MIN_VALUE or MAX_VALUE.
            format = format.Replace(" ", "");
            string[] arrFullFormat = format.Split('=');
            if (arrFullFormat.Length != 2)
            {
                throw new ArgumentException($"讓價設定格式錯誤: {format}");
            }
            this.Key = arrFullFormat[0];
            var arrRange = arrFullFormat[1].Split(';');

            foreach (var itemFormat in arrRange)
            {
                var arrItemFormat = itemFormat.Split(',');
                if (arrItemFormat.Length != 3)
                {
                    throw new ArgumentException($"讓價格式設定錯誤: {format}");
                }

                double under = MIN_VALUE;
                double top = MAX_VALUE;
                double unitPrice = 1.0;

                if (arrItemFormat[0] != "*" && !double.TryParse(arrItemFormat[0], out under))
                {
                    throw new ArgumentException($"讓價格式設定錯誤: {format}");
                }

                if (arrItemFormat[1] != "*" && !double.TryParse(arrItemFormat[1], out top))
                {
                    throw new ArgumentException($"讓價格式設定錯誤: {format}");
                }

                if (!double.TryParse(arrItemFormat[2], out unitPrice))
                {
                    throw new ArgumentException($"讓價格式設定錯誤: {format}");
                }

                Ranks.AddLast(new Rank(under, top, unitPrice));
            }
        }

        /// <summary>
        /// Example with bands *,10,0.01 and 10,50,0.05: price 9.98, step 5 gives about 10.03, which
        /// is above Top 10. It is clamped to 10 after ceil(2)=2 ticks, and the next band spends the
        /// other 3 ticks to reach 10.15. Rounding to 9 places first keeps float noise such as
        /// 2.0000000001 from becoming 3. A null node, reached past the last band or when no band
        /// contains the price, moves the price by whole units.
        /// </summary>
        private double GetPositivePrice(LinkedListNode<Rank> node, double price, int step)
        {
            if (step == 0 || node == null)
            {
                return price + step;
            }

            var rank = node.Value;
            double newPrice = price + (step * rank.UnitPrice);
            int newStep = step;
            if (newPrice > rank.Top)
            {
                newPrice = rank.Top;
                // 跑過價格間的未跳動價
                newStep = (int) Math.Ceiling(Math.Round((rank.Top - price) / rank.UnitPrice, 9));
            }
            return GetPositivePrice(node.Next, newPrice, step - newStep);
        }

        /// <summary>
        /// This is the mirror of the upward walk. Price 10 going down 1 tick finds band 10-50,
        /// clamps at its Under after 0 ticks, then spends the tick in the band below to give 9.99.
        /// </summary>
        private double GetReversePrice(LinkedListNode<Rank> node, double price, int step)
        {
            if (step == 0 || node == null)
            {
                return price - step;
            }

            var rank = node.Value;
            double newPrice = price - (step * rank.UnitPrice);
            int newStep = step;
            if (newPrice < rank.Under)
            {
                newPrice = rank.Under;
                // 跑過價格間的未跳動價
                newStep = (int)Math.Ceiling(Math.Round((price - rank.Under) / rank.UnitPrice, 9));
            }
            return GetReversePrice(node.Previous, newPrice, step - newStep);
        }

        private LinkedListNode<Rank> FindRankNode(double position)
        {
            for (var node = this.Ranks.First; node != null; node = node.Next)
            {
                if (node.Value.InRange(position))
                {
                    return node;
                }
            }
            return null;
        }

        public static Rule Default = new Rule();
    }
}
