using System;

namespace TurnUp.Exceptions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The day of the week as the business hours number it: Monday = 1 ... Sunday = 7.
        /// </summary>
        public static int GetDayOfWeekAsInt(this DateTime date)
        {
            return date.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)date.DayOfWeek;
        }
    }
}
