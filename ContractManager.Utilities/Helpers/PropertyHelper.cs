using System;
using System.Globalization;

namespace ContractManager.Utilities.Helpers
{
    public static class PropertyHelper
    {
        private static readonly CultureInfo CurrencyCulture = CultureInfo.GetCultureInfo("en-US");

        /// <summary>
        /// Cuts (does not round) to the given number of decimals: 1.239 gives 1.23. Null stays
        /// null.
        /// </summary>
        public static decimal? TruncateDecimal(this decimal? value, int decimals)
        {
            if (!value.HasValue)
            {
                return null;
            }
            var factor = (decimal)Math.Pow(10, decimals);
            return Math.Truncate(value.Value * factor) / factor;
        }

        /// <summary>
        /// Dollar amount with two decimals, such as $1,234.50; null gives an empty string.
        /// </summary>
        public static string FormatCurrency(decimal? value)
        {
            return value.HasValue ? value.Value.ToString("C2", CurrencyCulture) : string.Empty;
        }
    }
}
