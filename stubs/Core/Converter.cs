// Stand-in for the maker's Welririx.Core.Converter: lenient casts of loosely typed values.
using System;
using System.Globalization;

namespace Welririx.Core
{
    public static class Converter
    {
        public static int CastToInt(object value)
        {
            if (value == null || value is DBNull) return 0;
            if (value is int) return (int)value;
            int i;
            if (int.TryParse(value.ToString().Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out i)) return i;
            return (int)CastToDouble(value);
        }

        public static double CastToDouble(object value)
        {
            if (value == null || value is DBNull) return 0;
            if (value is IConvertible && !(value is string))
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            double d;
            return double.TryParse(value.ToString().Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        public static string CastToString(object value)
        {
            return value == null || value is DBNull ? "" : value.ToString();
        }
    }
}
