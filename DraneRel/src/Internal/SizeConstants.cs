using System.Windows;

namespace DraneRel.Internal
{
    /// <summary>
    /// Holds a shared Size with both width and height set to positive infinity.
    /// </summary>
    internal static class SizeConstants
    {
        public static readonly Size Infinite = new Size(double.PositiveInfinity, double.PositiveInfinity);
    }
}
