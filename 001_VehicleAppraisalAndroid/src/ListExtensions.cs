using System.Collections.Generic;

namespace VehicleAppraisal.Android
{
    public static class ListExtensions
    {
        /// <summary>
        /// Appends the items in the order given, so menus can be listed inline.
        /// </summary>
        public static void AddRange<T>(this List<T> list, params T[] items)
        {
            list.AddRange((IEnumerable<T>)items);
        }
    }
}
