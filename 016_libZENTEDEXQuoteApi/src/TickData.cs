using System;
using System.Globalization;

namespace libZENTEDEXQuoteApi
{
    /// <summary>
    /// One tick line of the quote pipe: T|exch|symb|yyyyMMddHHmmss|last|bid|ask|$.
    /// </summary>
    class TickData
    {
        public bool IsVerified { get; private set; }
        public string Exch { get; private set; }
        public string Symb { get; private set; }
        public DateTime TickTime { get; private set; }
        public double LastPrice { get; private set; }
        public double BidPrice { get; private set; }
        public double AskPrice { get; private set; }

        public static TickData Parse(string[] fields)
        {
            TickData tick = new TickData();
            if (fields.Length != 8 || fields[0] != "T")
                return tick;

            tick.Exch = fields[1];
            tick.Symb = fields[2];
            DateTime dt;
            double last, bid, ask;
            tick.IsVerified = DateTime.TryParseExact(fields[3], "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)
                & double.TryParse(fields[4], NumberStyles.Float, CultureInfo.InvariantCulture, out last)
                & double.TryParse(fields[5], NumberStyles.Float, CultureInfo.InvariantCulture, out bid)
                & double.TryParse(fields[6], NumberStyles.Float, CultureInfo.InvariantCulture, out ask);
            tick.TickTime = dt;
            tick.LastPrice = last;
            tick.BidPrice = bid;
            tick.AskPrice = ask;
            return tick;
        }
    }
}
