/*
 * Formats dates in the Taiwan (Minguo) calendar, parses such dates, computes week numbers within a
 * year or month, and parses compact time strings. The extension methods pass Taiwan formatting to
 * DateTimeHelper. The helper builds a new zh-TW culture with its calendar set to TaiwanCalendar on
 * every call, so no state is shared between calls.
 */
using System;
using System.Globalization;

namespace ExtLib.DateTime
{
    public static class DateTimeExtension
    {
        /// <summary>
        /// 民國長日期 => 民國 yyy 年 MM 月 dd 日
        /// </summary>
        public static string ToTaiwanLongDateString(this System.DateTime dt)
        {
            return DateTimeHelper.ToTaiwanDateString(dt, "民國 yyy 年 MM 月 dd 日");
        }

        /// <summary>
        /// 民國短日期 => yyy/MM/dd
        /// </summary>
        public static string ToTaiwanShortDateString(this System.DateTime dt)
        {
            return DateTimeHelper.ToTaiwanDateString(dt, "yyy/MM/dd");
        }

        /// <summary>
        /// 指定格式民國日期
        /// format = null =>預設採用ToTaiwanShortDateString
        /// TaiwanFormat Sample
        ///  ToTaiwanString(null) =>108/07/25 
        /// </summary>
        public static string ToTaiwanString(this System.DateTime dt, string format = null)
        {
            // A null or empty format falls back to the short form "yyy/MM/dd", so 2019-07-25 gives
            // "108/07/25".
            if (string.IsNullOrEmpty(format))
                return ToTaiwanShortDateString(dt);
            return DateTimeHelper.ToTaiwanDateString(dt, format);
        }


        /// <param name="firstDayOfWeek">一周的第一天的定义</param>
        public static int GetWeekOfYear(this System.DateTime dt,
                    DayOfWeek firstDayOfWeek = DayOfWeek.Sunday)
        {
            // A new GregorianCalendar is used, so the result does not depend on the current
            // culture. With CalendarWeekRule.FirstDay, week 1 is the possibly partial week that
            // contains January 1.
            return new GregorianCalendar()
                                        .GetWeekOfYear(dt,
                                                       CalendarWeekRule.FirstDay,
                                                       firstDayOfWeek);
        }

        /// <param name="firstDayOfWeek">一周的第一天的定义</param>
        public static int GetWeekOfMonth(this System.DateTime dt,
                    DayOfWeek firstDayOfWeek = DayOfWeek.Sunday)
        {
            // Adding 7 before the modulo keeps the offset of day 1 from the chosen first weekday
            // in 0..6. For example, July 2019 starts on a Monday, so with a Sunday start the
            // offset is 1, and July 25 gives ceil((1+25)/7) = 4.
            System.DateTime fisrtDayOfMonth = new System.DateTime(dt.Year, dt.Month, 1);
            //当月第一天为星期几
            int firstDayWeek = ((int)fisrtDayOfMonth.DayOfWeek + 7 - (int)firstDayOfWeek) % 7;

            //此DateTime是当月的第几周   
            return (int)Math.Ceiling((double)(firstDayWeek + dt.Day) / 7);
        }

        /// <summary>
        /// 取得該日期所在月的週次
        /// </summary>
        /// <param name="weekCountInMonth">該月總週數</param>
        /// <param name="firstDayOfWeek">一周的第一天的定义</param>
        public static int GetWeekOfMonth(this System.DateTime dt, out int weekCountInMonth,
            DayOfWeek firstDayOfWeek = DayOfWeek.Sunday)
        {
            //当月第一天日期
            System.DateTime fisrtDayOfMonth = new System.DateTime(dt.Year, dt.Month, 1);
            //求出当月第一天为星期几
            int firstDayWeek = ((int)fisrtDayOfMonth.DayOfWeek + 7 - (int)firstDayOfWeek) % 7;
            //取得当月的日期总数
            int monthDays = System.DateTime.DaysInMonth(dt.Year, dt.Month);
            //除以7可求得当中有几周
            weekCountInMonth = (int)Math.Ceiling((double)(firstDayWeek + monthDays) / 7);
            //此日期是当月的第几周
            return (int)Math.Ceiling((double)(firstDayWeek + dt.Day) / 7);
        }


        /// <summary>
        /// 如果無法轉換時間 回復nule,可能原因時間格式不符
        /// </summary>
        public static System.DateTime? GetDateTimeFromBrokerString(this string time)
        {
            // A time-only pattern with a null provider uses the current culture and fills in
            // today's date. For example, "093015123" gives 09:30:15.123 today.
            if (System.DateTime.TryParseExact(time, "HHmmssfff", null, DateTimeStyles.None, out System.DateTime datetime))
                return datetime;
            // Fallback pattern with a hour of one or two digits, tried only when the nine-digit
            // pattern fails.
            if (System.DateTime.TryParseExact(time, "Hmmssfff", null, DateTimeStyles.None, out datetime))
                return datetime;
            // Reached when neither pattern matches; a null input also ends here, because
            // TryParseExact returns false for it.
            return null;
        }
    }


    public static class DateTimeHelper
    {
        /// <summary>
        /// 西元年轉台灣民國年
        /// datetime is 2008/7/20
        ///  "yyy 年 M 月 d 日" --> return 97 年 7 月 20 日
        /// </summary>
        public static string ToTaiwanDateString(System.DateTime dt, string format)
        {
            // A TaiwanCalendar year is the Gregorian year minus 1911, so 2008 formats as 97. The
            // culture is freshly built, so its calendar can be replaced.
            var tw = new System.Globalization.CultureInfo("zh-TW");
            tw.DateTimeFormat.Calendar = new System.Globalization.TaiwanCalendar();
            return dt.ToString(format, tw);
        }

        public static bool TryParseTaiwan(string dateString, string format, out System.DateTime date)
        {
            var tw = new System.Globalization.CultureInfo("zh-TW");
            tw.DateTimeFormat.Calendar = new System.Globalization.TaiwanCalendar();
            // Uses the same Taiwan calendar culture, so "yyy" is read as a Minguo year.
            // AssumeLocal marks the result as local time, and the method returns false if the
            // string does not fit the format.
            return System.DateTime.TryParseExact(dateString, format, tw,DateTimeStyles.AssumeLocal, out date);
        }
    }
}
