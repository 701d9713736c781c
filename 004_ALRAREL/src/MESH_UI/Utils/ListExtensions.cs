/*
 * AreEqual ignores order and exact duplicate counts, so [a,a,b] and [a,b,b] count as equal.
 */
using System.Collections.Generic;
using System.Linq;

namespace ALRAREL
{
    internal static class ListExtensions
    {
        public static bool AreEqual<T>(this List<T> siteList1, List<T> siteList2)
        {
            return siteList1.All(siteList2.Contains) && siteList1.Count == siteList2.Count;
        }
    }
}
