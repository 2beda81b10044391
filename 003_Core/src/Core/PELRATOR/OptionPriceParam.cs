/*
 * Static helpers for option pricing. They approximate the standard normal distribution and its
 * inverse, and compute call and put prices for three models: spot, spot with a continuous yield q,
 * and futures. They also count the trading days left to an option expiry taken from the symbol
 * text. All the pricing functions first handle degenerate inputs, returning intrinsic value, the
 * underlying or 0, and only then apply the z1/z2 formula.
 */
using System;
using System.Linq;

namespace Core.PELRATOR
{
    public class OptionPriceParam
    {
        public const double IV_Minimum = 0.0001;
        // Infinte 值
        public const double NROMINV_Positive_Infinite = 10e10;
        /// <summary>
        /// Sentinels returned by NormSINV: ±10e10 for p in the tails, and -20e10 when the iteration
        /// does not converge.
        /// </summary>
        public const double NROMINV_Negative_Infinite = -10e10;
        public const double NROMINV_Overflow = -20e10;
        // BS Price Model
        public const int PriceModel_BS = 0;
        public const int PriceModel_BSQ = 1;
        public const int PriceModel_BSFut = 2;


        /// <summary>
        /// 取得常態分配函數值
        /// </summary>
        /// <param name="z"></param>
        /// <returns></returns>
        public static double NormSCDF(double z)
        {
            // Multiplies the density by a five-term polynomial in t = 1/(1 + p|z|), then mirrors
            // the result as 1 - result for negative z. Example: z = 0 gives t = 1, and the density
            // times the coefficient sum is about 0.5.
            const double p = 0.2316419;
            const double b1 = 0.31938153;
            const double b2 = -0.356563782;
            const double b3 = 1.781477937;
            const double b4 = -1.821255978;
            const double b5 = 1.330274429;

            double t;
            if (z >= 0)
                t = 1.0 / (1.0 + p * z);
            else
                t = 1.0 / (1.0 - p * z);

            double f;
            f = 1.0 / Math.Sqrt(2 * Math.PI) * Math.Exp(-z * z / 2);
            double result;
            result = 1.0 - f * (b1 * t + b2 * t * t + b3 * t * t * t
                + b4 * t * t * t * t + b5 * t * t * t * t * t);
            if (z >= 0)
                return result;
            else return 1.0 - result;
        }

        /// <summary>
        /// 求得常態分配函數的PDF函數
        /// </summary>
        /// <param name="z"></param>
        /// <returns></returns>
        public static double NormPDF(double z)
        {
            return Math.Exp(-z * z / 2) / Math.Sqrt(2 * Math.PI);
        }

        /// <summary>
        /// 已知p值，求分配函數z值
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static double NormSINV(double p)
        {
            // The tails are clamped to the sentinels before iterating, since the density there is
            // near zero and the Newton step would become very large.
            if (p >= 0.9999999)
                return NROMINV_Positive_Infinite;
            else if (p <= 0.0000001)
                return NROMINV_Negative_Infinite;

            int count = 0;
            double diff = 0.5;
            double x = 0.5;
            // Newton steps x -= (CDF(x) - p) / PDF(x), starting from x = 0.5, until CDF(x) is
            // within 1e-7 of p. After 100 steps the overflow sentinel is returned.
            while (Math.Abs(diff) > 0.0000001)
            {
                double cdf = NormSCDF(x);
                double pdf = NormPDF(x);
                x = x - (cdf - p) / pdf;

                diff = p - NormSCDF(x);

                count++;
                if (count >= 100)
                    return NROMINV_Overflow;
            }
            return x;
        }

        /// <summary>
        /// Black-Scholes call. A ttm or sigma of 0 gives the intrinsic value, since the discount
        /// factor is 1 when ttm is 0, and ex &lt;= 0 returns the spot. Example: sp = ex = 100, rf =
        /// 0, ttm = 1, sigma = 0.2 give z1 = 0.1, z2 = -0.1 and 100 × (0.5398 - 0.4602) ≈ 7.97.
        /// </summary>
        public static double BS_CPrice(double sp, double ex, double rf, double ttm, double sigma)
        {
            if (sp <= 0 || ttm < 0)
                return 0;
            else if (ttm == 0 || sigma == 0)
            {
                if (sp > ex)
                    return (sp - ex) * Math.Exp(-ttm * rf);
                else
                    return 0;
            }
            else if (ex <= 0)
            {
                return sp;
            }

            double z1 = (Math.Log(sp / ex) + (rf + 0.5 * sigma * sigma) * ttm) / Math.Sqrt(ttm) / sigma;
            double z2 = z1 - sigma * Math.Sqrt(ttm);
            double cdf1 = NormSCDF(z1);
            double cdf2 = NormSCDF(z2);

            return sp * cdf1 - Math.Exp(-rf * ttm) * ex * cdf2;
        }

        /// <summary>
        /// Put counterpart using N(-z1) and N(-z2). Here ex &lt;= 0 returns 0, and with ttm or
        /// sigma at 0 an in-the-money put returns ex - sp.
        /// </summary>
        public static double BS_PPrice(double sp, double ex, double rf, double ttm, double sigma)
        {
            if (sp <= 0 || ttm < 0 || ex <= 0)
                return 0;
            else if (ttm == 0 || sigma == 0)
            {
                if (sp < ex)
                    return (ex - sp) * Math.Exp(-ttm * rf);
                else
                    return 0;
            }

            double z1 = (Math.Log(sp / ex) + (rf + 0.5 * sigma * sigma) * ttm) / Math.Sqrt(ttm) / sigma;
            double z2 = z1 - sigma * Math.Sqrt(ttm);
            double cdf1 = NormSCDF(-z1);
            double cdf2 = NormSCDF(-z2);

            return ex * Math.Exp(-rf * ttm) * cdf2 - sp * cdf1;
        }

        /// <summary>
        /// Adds a continuous yield q: the spot is discounted by exp(-q·ttm) and the drift becomes
        /// rf - q. The zero-time or zero-volatility test runs before the spot and negative-time
        /// checks.
        /// </summary>
        public static double BSQ_CPrice(double sp, double ex, double rf, double ttm, double sigma, double q)
        {
            if (ttm == 0 || sigma == 0)
            {
                if (sp > ex)
                    return (sp - ex) * Math.Exp(-ttm * (rf - q));
                else
                    return 0;
            }
            else if (sp <= 0 || ttm < 0)
                return 0;
            else if (ex <= 0)
                return sp;

            double z1 = (Math.Log(sp / ex) + (rf - q + 0.5 * sigma * sigma) * ttm) / Math.Sqrt(ttm) / sigma;

            double z2 = z1 - sigma * Math.Sqrt(ttm);
            double cdf1 = NormSCDF(z1);
            double cdf2 = NormSCDF(z2);

            return sp * Math.Exp(-q * ttm) * cdf1 - Math.Exp(-rf * ttm) * ex * cdf2;
        }

        /// <summary>
        /// Put with yield q, the mirror of the call using N(-z1) and N(-z2).
        /// </summary>
        public static double BSQ_PPrice(double sp, double ex, double rf, double ttm, double sigma, double q)
        {
            if (sp <= 0 || ttm < 0)
                return 0;
            else if (ttm == 0 || sigma == 0)
            {
                if (sp < ex)
                    return (ex - sp) * Math.Exp(-ttm * (rf - q));
                else
                    return 0;
            }
            else if (ex <= 0)
                return 0;

            double z1 = (Math.Log(sp / ex) + (rf - q + 0.5 * sigma * sigma) * ttm) / Math.Sqrt(ttm) / sigma;
            double z2 = z1 - sigma * Math.Sqrt(ttm);
            double cdf1 = NormSCDF(-z1);
            double cdf2 = NormSCDF(-z2);

            return ex * Math.Exp(-rf * ttm) * cdf2 - sp * Math.Exp(-q * ttm) * cdf1;
        }

        /// <summary>
        /// Call on a futures price. The drift term drops out of z1, and the whole fp·N(z1) -
        /// ex·N(z2) is discounted by exp(-rf·ttm).
        /// </summary>
        public static double BSFut_CPrice(double fp, double ex, double rf, double ttm, double sigma)
        {
            if (fp <= 0 || ttm < 0)
                return 0;
            else if (ttm == 0 || sigma == 0)
            {
                if (fp > ex)
                    return (fp - ex) * Math.Exp(-ttm * rf);
                else
                    return 0;
            }
            else if (ex <= 0)
                return fp;

            double z1 = (Math.Log(fp / ex) + 0.5 * sigma * sigma * ttm) / Math.Sqrt(ttm) / sigma;         
            double z2 = z1 - sigma * Math.Sqrt(ttm);
            double cdf1 = NormSCDF(z1);
            double cdf2 = NormSCDF(z2);

            return Math.Exp(-rf * ttm) * (fp * cdf1 - ex * cdf2);
        }

        /// <summary>
        /// Futures put, the mirror of BSFut_CPrice.
        /// </summary>
        public static double BSFut_PPrice(double fp, double ex, double rf, double ttm, double sigma)
        {
            if (fp <= 0 || ttm < 0)
                return 0;
            else if (ttm == 0 || sigma == 0)
            {
                if (fp < ex)
                    return (ex - fp) * Math.Exp(-ttm * rf);
                else
                    return 0;
            }
            else if (ex <= 0)
                return 0;

            double z1 = (Math.Log(fp / ex) + 0.5 * sigma * sigma * ttm) / Math.Sqrt(ttm) / sigma;
            double z2 = z1 - sigma * Math.Sqrt(ttm);
            double cdf1 = NormSCDF(-z1);
            double cdf2 = NormSCDF(-z2);

            return Math.Exp(-rf * ttm) * (ex * cdf2 - fp * cdf1);
        }

        /// <summary>
        /// Reads the year from the two digits after the first '.' plus 2000, and the month from the
        /// next two digits. The week comes from OptionMaturityWeek.
        /// </summary>
        public static double OptionOverMaturityDayRate(string symbol)
        {
            int mw = OptionMaturityWeek(symbol);
            int point = symbol.IndexOf('.');
            int yyyy = Convert.ToInt32(symbol.Substring(point + 1, 2)) + 2000;
            int mm = Convert.ToInt32(symbol.Substring(point + 3, 2));

            return OptionOverMaturityDayRate(yyyy, mm, mw);
        }

        /// <summary>
        /// Defaults to week 3. The first of TX1, TX2, TX4 or TX5 found anywhere in the text
        /// overrides it.
        /// </summary>
        public static int OptionMaturityWeek(string strSymbol)
        {
            int iMaturityWeek = 3;
            if (strSymbol.Contains("TX1"))
                iMaturityWeek = 1;
            else if (strSymbol.Contains("TX2"))
                iMaturityWeek = 2;
            else if (strSymbol.Contains("TX4"))
                iMaturityWeek = 4;
            else if (strSymbol.Contains("TX5"))
                iMaturityWeek = 5;
            return iMaturityWeek;
        }

        public static double OptionOverMaturityDayRate(int iYYYY, int iMM, int iMaturityWeek)
        {
            // Divides the remaining trading days by 245.0.
            return OptionOverMaturityDay(iYYYY, iMM, iMaturityWeek) / 245.0;
        }

        /// <summary>
        /// The target is the month's first Wednesday plus (week - 1) weeks, and out-of-range inputs
        /// return 0. Counts weekdays from today to the target, adds 1 if the current time is before
        /// 13:45, and never returns less than 0.
        /// </summary>
        public static int OptionOverMaturityDay(int iYYYY, int iMM, int iMaturityWeek)
        {
            //                【{[(taget_date - today_date).days + 1] / 7} * 5 + （target_date – today_date).days % 7】 


            DateTime dtToday = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            if (iYYYY < 2012 || iMM < 0 || iMM > 12 || iMaturityWeek < 0 || iMaturityWeek > 5)
                return 0;

            DateTime dtTemp = new DateTime(iYYYY, iMM, 1, 0, 0, 0);
            while (dtTemp.DayOfWeek != DayOfWeek.Wednesday)
                dtTemp = dtTemp.AddDays(1);
            // monthlyOptionsExpirationDate
            DateTime dtTarget = dtTemp.AddDays(7 * (iMaturityWeek - 1));

            // DayOfWeek formatted with "d" is its number, so this lands on the Monday of the
            // current week, or the next day when today is a Sunday. The week's end is the Sunday
            // six days later.
            DateTime dtStartThisWeek = dtToday.AddDays(1 - Convert.ToInt32(dtToday.DayOfWeek.ToString("d")));
            DateTime dtEndThisWeek = dtStartThisWeek.AddDays(6); 

            int iOverDay = 0;

            // Example: today is a Monday and the target is the Wednesday 16 days later. days1 = 6
            // - 2 = 4, and days2 = 10 gives 5 + 3, so the total is 12, or 13 before 13:45.
            if (dtTarget > dtEndThisWeek)
            {
                TimeSpan t1 = dtEndThisWeek - dtToday;
                int days1 = (int)t1.TotalDays - 2;
                TimeSpan t2 = dtTarget - dtEndThisWeek;
                int days2 = (int)t2.TotalDays; 
                iOverDay = days1 + (days2 / 7) * 5 + days2 % 7;
            }
            else
            {
                // Within the current week the plain calendar-day difference is used. It can be
                // negative before the final clamp.
                iOverDay = (int)(dtTarget - dtToday).TotalDays;
            }

            DateTime dtTimeNow = DateTime.Now;
            TimeSpan tTemp = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 13, 45, 0) - dtTimeNow;
            if (tTemp.Ticks > 00)
                iOverDay += 1;

            if (iOverDay > 0)
                return iOverDay;
            else
                return 0;
        }

        

    }
}
