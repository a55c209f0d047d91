// Stand-in for the maker's CommonLib library (not available here): string helpers.
using System.Globalization;

namespace CommonLib
{
    public static class Strings
    {
        public static bool IsNumeric(string value)
        {
            return double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out _);
        }
    }
}
