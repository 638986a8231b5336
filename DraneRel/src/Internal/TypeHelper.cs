using System;

namespace DraneRel.Internal
{
    internal static class TypeHelper
    {
        /// <summary>
        /// Walks from the type itself up its base types, comparing only the simple name without the
        /// namespace.
        /// </summary>
        public static bool InheritsFrom(this Type type, string typeName)
        {
            var current = type;
            do
            {
                if (current.Name == typeName)
                {
                    return true;
                }

                current = current.BaseType;
            }
            while (current != null && current != typeof(object));
            return false;
        }
    }
}
