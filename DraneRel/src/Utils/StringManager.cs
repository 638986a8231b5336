/*
 * Removes every "&" from a resource string, so "&Open" becomes "Open"; a null resource throws.
 */
using System;

namespace DraneRel.Utils
{
    internal static class StringManager
    {
        public static string GetResourceWithoutAmp(string resource)
        {
            return resource.Replace("&", "");
        }
    }
}
