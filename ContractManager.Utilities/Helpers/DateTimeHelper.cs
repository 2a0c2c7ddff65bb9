using System;
using System.Globalization;

namespace ContractManager.Utilities.Helpers
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// How the exporters write a date into a cell.
        /// </summary>
        public enum DateStringType
        {
            /// <summary>Short numeric date, such as 03/15/2020.</summary>
            Date,
            /// <summary>Month name, day and year, such as Mar 15, 2020.</summary>
            Medium
        }

        /// <summary>
        /// The date in the given format (US month-first order); no date gives null.
        /// </summary>
        public static string ToString(DateTime? date, DateStringType type)
        {
            return date?.ToString(type == DateStringType.Medium ? "MMM dd, yyyy" : "MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Beginning of the day: midnight of the given date.
        /// </summary>
        public static DateTime GetBOD(DateTime date)
        {
            return date.Date;
        }

        /// <summary>
        /// End of the day: the last tick before the next midnight.
        /// </summary>
        public static DateTime GetEOD(DateTime date)
        {
            return date.Date.AddDays(1).AddTicks(-1);
        }
    }
}
