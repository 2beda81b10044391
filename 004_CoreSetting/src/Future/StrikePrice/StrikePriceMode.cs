/*
 * Keeps a list of strike prices and turns a price into a five-digit text code. It also finds the
 * listed strike nearest a price, then moves a given number of steps along the list. The text form
 * holds only the prices, so a mode rebuilt from text has Multiple 0.
 */
using System;
using System.Collections.Generic;

namespace Core.Setting.Future.StrikePrice
{
    public class StrikePriceMode : List<double>
    {
        public int Multiple;

        public StrikePriceMode()
        {
        }

        public StrikePriceMode(string txt)
        {
            this.FromString(txt);
        }

        public string ToTwNormal(double strikePrice)
        {
            if (Multiple > 1)
            {
                // Example: 95.5 with Multiple 10 becomes 955, and truncation with D5 padding gives
                // "00955". A Multiple of 0 or 1 leaves the price unscaled.
                strikePrice *= Multiple;
            }
            return ((int)strikePrice).ToString("D5");
        }

        public bool Find(ref double strikePrice, int step)
        {
            if (Count <= 0)
            {
                return false;
            }
            // BinarySearch needs the list in ascending order. FromString keeps the order of the
            // text and does not sort it.
            int index = this.BinarySearch(strikePrice);
            if (index < 0)
            {
                index = ~index;
                if (index >= Count)    //cost index = Count
                {
                    index = Count - 1;
                }
                else if (index > 0)  //cost index = 0
                {
                    //判斷索引Index左右哪一個較接近cost
                    if ((strikePrice - this[index - 1] <= this[index] - strikePrice))
                        index--;    //比較靠近index-1的位置，將index移到較接近cost的位置
                }
            }
            // With prices 100,105,110 and input 103, the insertion point is 1 and 105 is closer,
            // so the index stays 1. A tie such as 102.5 goes to the lower price. A step of +1 then
            // gives 110, and steps past either end are clamped.
            index += step;
            if (index < 0)
            {
                index = 0;
            }
            else if (index >= Count)
            {
                index = Count - 1;
            }
            strikePrice = this[index];
            return true;
        }
        public override string ToString()
        {
            string txt = "";
            foreach (double val in this)
            {
                txt += string.Format("{0},", val);
            }
            return txt;
        }

        public void FromString(string txt)
        {
            this.Clear();
            string[] strAry = txt.Split(',');
            foreach (string paramStr in strAry)
            {
                double price = 0;
                if (double.TryParse(paramStr, out price))
                {
                    this.Add(price);
                }
            }
        }
    }
}
