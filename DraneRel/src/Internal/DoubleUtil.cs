/*
 * Compares doubles with a tolerance that grows with their size, so tiny rounding differences count
 * as equal.
 */
using System;

namespace DraneRel.Internal
{
    internal static class DoubleUtil
    {
        private const double DBL_EPSILON = 2.220446049250313E-16;

        public static bool AreClose(double value1, double value2)
        {
            // Exact equality is checked first so that equal infinities count as close, because
            // infinity minus infinity is NaN and would fail the range test.
            if (value1 == value2)
            {
                return true;
            }
            // With 1 and 1 + 1e-15, the tolerance is (1 + 1 + 10) * 2.22e-16 ≈ 2.66e-15, so the
            // values count as close.
            double tolerance = (Math.Abs(value1) + Math.Abs(value2) + 10.0) * DBL_EPSILON;
            double delta = value1 - value2;
            return (-tolerance < delta)
                && (tolerance > delta);
        }

        public static bool GreaterThan(double value1, double value2)
        {
            return (value1 > value2)
                && (!AreClose(value1, value2));
        }
    }
}
