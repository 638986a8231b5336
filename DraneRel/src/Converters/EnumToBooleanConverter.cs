using System;
using System.Globalization;
using System.Windows.Data;

namespace DraneRel.Converters
{
    /// <summary>
    /// The ribbon's one converter for enum-valued state: true when the bound value is the enum
    /// member given as ConverterParameter, or, for a [Flags] enum, when it holds all of that
    /// member's bits. One-way: the controls change the state through their commands.
    /// </summary>
    public class EnumToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null || value.GetType() != parameter.GetType())
            {
                return false;
            }

            if (value.GetType().IsDefined(typeof(FlagsAttribute), false))
            {
                long bits = System.Convert.ToInt64(parameter);
                return bits != 0 && (System.Convert.ToInt64(value) & bits) == bits;
            }

            return value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
