/*
 * Extension methods that return (start, end) pairs of whole days at midnight. They cover the week
 * or calendar month containing a date, or the one before or after it. The week methods share one
 * offset calculation, which the last and next versions shift by seven days. The month methods
 * build the first day and use DaysInMonth for the last day.
 */
using System;

namespace RallaRex.Infrastructure
{
    public static class DateTimeExtensionMethods
    {
        public static Tuple<DateTime, DateTime> GetWeekDates(this DateTime date, DayOfWeek startOfWeek)
        {
            // DayOfWeek values subtract as ints, Sunday 0 to Saturday 6. Adding 7 when the result
            // is negative gives the days since the last startOfWeek: a Sunday with a Monday start
            // gives -1, then 6.
            var diff = date.DayOfWeek - startOfWeek;
            if (diff < 0)
            {
                diff += 7;
            }
            var startDate = date.AddDays(-1 * diff).Date;
            
            // The end is the week's last day at midnight, not its final moment.
            var endDate = startDate.AddDays(6);

            return new Tuple<DateTime, DateTime>(startDate, endDate);;
        }

        public static Tuple<DateTime, DateTime> GetLastWeekDates(this DateTime date, DayOfWeek startOfWeek)
        {
            var diff = date.DayOfWeek - startOfWeek;
            if (diff < 0)
            {
                diff += 7;
            }

            var startDate = (date.AddDays(-1 * diff).Date).AddDays(-7);
            var endDate = startDate.AddDays(6);

            return new Tuple<DateTime, DateTime>(startDate, endDate); ;
        }

        public static Tuple<DateTime, DateTime> GetNextWeekDates(this DateTime date, DayOfWeek startOfWeek)
        {
            var diff = date.DayOfWeek - startOfWeek;
            if (diff < 0)
            {
                diff += 7;
            }

            var startDate = (date.AddDays(-1 * diff).Date).AddDays(7);
            var endDate = startDate.AddDays(6);

            return new Tuple<DateTime, DateTime>(startDate, endDate); ;
        }

        public static Tuple<DateTime, DateTime> GetMonthDates(this DateTime date)
        {
            var startDate = new DateTime(date.Year, date.Month, 1);
            var endDate = new DateTime(date.Year, date.Month, DateTime.DaysInMonth(startDate.Year, startDate.Month));

            return new Tuple<DateTime, DateTime>(startDate, endDate);
        }

        public static Tuple<DateTime, DateTime> GetLastMonthDates(this DateTime date)
        {
            // AddMonths rolls January back to December of the previous year. The end comes from
            // startDate's year and month, so a leap-year February ends on day 29.
            var startDate = new DateTime(date.Year, date.Month, 1).AddMonths(-1);
            var endDate = new DateTime(startDate.Year, startDate.Month, DateTime.DaysInMonth(startDate.Year, startDate.Month));

            return new Tuple<DateTime, DateTime>(startDate, endDate);
        }

        public static Tuple<DateTime, DateTime> GetNextMonthDates(this DateTime date)
        {
            var startDate = new DateTime(date.Year, date.Month, 1).AddMonths(1);
            var endDate = new DateTime(startDate.Year, startDate.Month, DateTime.DaysInMonth(startDate.Year, startDate.Month));

            return new Tuple<DateTime, DateTime>(startDate, endDate);
        }
    }
}
