/*
 * Date arithmetic for ages and month ends: day, month and year differences in whole units, a
 * month-end timestamp, and two age strings. One age string is built locally from DateTime.Now; the
 * other comes from a database function at the database's current time, through SystemInfo.DbData.
 */
using System;
using ObviNix.Common.DBBase;
namespace ObviNix.Common.Base
{
    public static class Times
    {
        /// <summary>
        /// 取得$day相对于$end_day所相差的日
        /// </summary>
        public static int GetBetweenDays(this DateTime day, DateTime end_day)
        {
            // Whole days of the TimeSpan, truncated toward zero, so 1 Jan 10:00 to 2 Jan 09:00
            // gives 0; an earlier end_day gives a negative count.
            return (end_day - day).Days;
        }
        /// <summary>
        /// 取得$day相对于$end_day所相差的月数
        /// </summary>
        public static int GetBetweenMonths(this DateTime day, DateTime end_day)
        {
            int Months = 0;
            // Both branches return the largest M with day.AddMonths(M) <= end_day, stepping one
            // month at a time. Jan 31 to Feb 28 gives 1, Mar 15 back to Feb 20 gives -1, and Feb
            // 20 forward to Mar 15 gives 0.
            if (day < end_day)
            {
                for (; day.AddMonths(Months + 1) <= end_day; Months++)
                { }
            }
            else
            {
                while (day.AddMonths(Months) > end_day)
                    Months--;
                return Months;
            }
            return Months;
        }
        /// <summary>
        /// 取得$day相对于$end_day所相差的年数
        /// </summary>
        public static int GetBetweenYears(this DateTime day, DateTime end_day)
        {
            int Years = 0;
            if (day < end_day)
            {
                // Same rule by year, so 29 Feb 2020 to 28 Feb 2021 counts as 1 year, because
                // AddYears(1) lands on 28 Feb.
                for (; day.AddYears(Years + 1) <= end_day; Years++) 
                { }
            }
            else
            {
                while (day.AddYears(Years) > end_day)
                    Years--;
                return Years;
            }
            return Years;
        }
        /// <summary>
        /// 返回day月的最后一天
        /// </summary>
        public static DateTime GetLastDateForMonth(this DateTime day)
        {
            DateTime daytime;
            int year = day.Year;
            int mon = day.Month;
            int days = DateTime.DaysInMonth(year, mon);
            // The date text is parsed with Convert.ToDateTime under the current culture. Adding a
            // day and subtracting a millisecond gives 23:59:59.999 on the last day, so 10 Feb 2024
            // gives 29 Feb 2024 23:59:59.999.
            daytime = Convert.ToDateTime(year.ToString() + "-" + mon.ToString() + "-" + days);
            daytime = daytime.AddDays(1).AddMilliseconds(-1);
            return daytime;
        }

        /// <summary>
        /// 取当前时间的天数,月数还是年数
        /// </summary>
        public static string GetAge(this DateTime day)
        {
            int age = GetBetweenDays(day, DateTime.Now);
            // Up to 31 days shows days, then up to 12 months shows months, and beyond that years,
            // all against the local clock. 40 days gives 1月 and 13 months gives 1岁; these suffixes
            // are the ones Character.GetAgeInfo parses back.
            if (age <= 31)
                return age + "天";
            age = GetBetweenMonths(day, DateTime.Now);
            if (age <= 12)
                return age + "月";
            age = GetBetweenYears(day, DateTime.Now);
            return age + "岁";
        }
        /// <summary>
        /// 取得某一日期与当前日期的差的年龄段信息
        /// </summary>
        public static string GetAgeInfo(DateTime birthday)
        {
            // Uses the database server's time rather than the local clock.
            DateTime today = SystemInfo.DbData.GetDBTime();
            return GetAgeInfo(birthday, today);
        }
        /// <summary>
        /// 求某个时间与当前时间差的年龄段信息
        /// </summary>
        /// <param name="birthday">某个特定的时间</param>
        /// <param name="today">当前的时间</param>
        public static string GetAgeInfo(DateTime birthday, DateTime today)
        {
            // DateTime.MinValue returns an empty string without a database call.
            if (birthday == DateTime.MinValue)
                return "";

            DataParamCol paramValues = new DataParamCol(
               new InputDataParam("birthday", birthday), new InputDataParam("cal_date", today));
            object rtnValue = new object();

            // The age text comes from F_GET_AGE_INFO selected from DUAL; when ExecuteScalar
            // reports failure, the result is empty.
            if (SystemInfo.DbData.ExecuteScalar("SELECT F_GET_AGE_INFO(:birthday ,:cal_date) FROM DUAL", paramValues, ref rtnValue))
                return rtnValue.ToString();
            return "";
        }
    }
}
