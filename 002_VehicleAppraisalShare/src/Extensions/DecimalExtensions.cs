/*
 * Formats a decimal as sign, symbol, then whole amount: -1234.6m with "$" gives -$1,235 under
 * en-US.
 */
using System;

namespace VehicleAppraisal.Share.Extensions
{
    public static class DecimalExtensions
    {
        public static string ToCurrency(this decimal currencyValue, string currencySymbol)
        {
            return $"{(currencyValue < 0 ? "-" : "")}{currencySymbol}{Math.Abs(currencyValue):N0}";
        }
    }
}
