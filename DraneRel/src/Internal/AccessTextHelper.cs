/*
 * Hands a string to WPF's non-public static AccessText.RemoveAccessKeyMarker through reflection.
 * The method is looked up once, when the class is first used.
 */
using System.Reflection;
using System.Windows.Controls;

namespace DraneRel.Internal
{
    internal static class AccessTextHelper
    {
        private static readonly MethodInfo removeAccessKeyMarkerMethodInfo = typeof(AccessText)
            .GetMethod(
            "RemoveAccessKeyMarker",
            BindingFlags.NonPublic | BindingFlags.Static);

        public static string RemoveAccessKeyMarker(string input)
        {
            // Null goes back as null without calling the reflected method.
            if (input == null)
            {
                return null;
            }

            // The reflected method is static, so it is invoked with a null target.
            return (string)removeAccessKeyMarkerMethodInfo.Invoke(null, new object[] { input });
        }
    }
}
