/*
 * Finds the start of the week that contains a date, as a date at midnight.
 */
using System;

namespace ZenteTro.Helpers
{
    public static class DateTimeExtensions
    {
        public static DateTime StartOfWeek(this DateTime dt, DayOfWeek startOfWeek)
        {
            // Adding 7 keeps diff non-negative; for example, Sunday (0) with a Monday (1) start
            // gives 6 days back.
            int diff = (7 + (dt.DayOfWeek - startOfWeek)) % 7;
            return dt.AddDays(-1*diff).Date;
        }
    }
}
