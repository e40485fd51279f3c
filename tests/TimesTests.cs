/*
 * Pins the DateTime extension results for day, month and year spans, month ends and age text.
 */
using System;
using Xunit;

namespace ObviNix.Common.Base.Tests
{
    public class TimesTests
    {
        [Fact]
        public void DateCountsFromDayToEndDay()
        {
            DateTime day = new DateTime(2010, 1, 31);
            DateTime end = new DateTime(2012, 3, 15);
            // From 31 Jan 2010 to 15 Mar 2012 is 730 days plus 44 (29 to 29 Feb, then 15), giving
            // 774; the month and year counts are not mirror images, since reversed they give -26
            // and -3.
            Assert.Equal(774, day.GetBetweenDays(end));
            Assert.Equal(-774, end.GetBetweenDays(day));
            Assert.Equal(25, day.GetBetweenMonths(end));
            Assert.Equal(-26, end.GetBetweenMonths(day));
            Assert.Equal(2, day.GetBetweenYears(end));
            Assert.Equal(-3, end.GetBetweenYears(day));
            Assert.Equal(0, day.GetBetweenMonths(day));
        }

        [Fact]
        public void LastDateForMonth()
        {
            // The result is the last day of the month at 23:59:59.999, including a leap February
            // and a date already on the last day.
            Assert.Equal(new DateTime(2012, 2, 29, 23, 59, 59, 999), new DateTime(2012, 2, 10).GetLastDateForMonth());
            Assert.Equal(new DateTime(2011, 12, 31, 23, 59, 59, 999), new DateTime(2011, 12, 31).GetLastDateForMonth());
        }

        [Fact]
        public void AgeInDaysMonthsOrYears()
        {
            // Ages relative to now: 10 days stays in days, 100 days becomes 3 whole months, and 5
            // years 2 months becomes 5 years.
            Assert.Equal("10天", DateTime.Now.AddDays(-10).GetAge());
            Assert.Equal("3月", DateTime.Now.AddDays(-100).GetAge());
            Assert.Equal("5岁", DateTime.Now.AddYears(-5).AddMonths(-2).GetAge());
        }
    }
}
