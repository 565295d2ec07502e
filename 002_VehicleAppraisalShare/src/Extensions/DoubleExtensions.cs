/*
 * The same layout for double: 2500.4 with "£" gives £2,500; separators follow the current culture.
 */
using System;

namespace VehicleAppraisal.Share.Extensions
{
    public static class DoubleExtensions
    {
        public static string ToCurrency(this double currencyValue, string currencySymbol)
        {
            return $"{(currencyValue < 0 ? "-" : "")}{currencySymbol}{Math.Abs(currencyValue):N0}";
        }
    }
}
