/*
 * Helpers that turn possibly-null strings, objects and nullable numbers into display text or plain
 * values, mostly by replacing null with "", "0", 0 or a given default.
 */
namespace MideFen.Library
{
    public static class TextExtensions
    {
        /// <summary>
        /// null becomes "".
        /// </summary>
        public static string CheckStringNull(this string value)
        {
            return value ?? "";
        }

        public static string CheckStringNulltoString(this object value, string defaultValue)
        {
            // The default is used only for null; any other object, even an empty string, gives its
            // own ToString text.
            return value == null ? defaultValue : value.ToString();
        }

        public static string CheckIntToString(this int value)
        {
            return value.ToString();
        }

        /// <summary>
        /// null shows as "0".
        /// </summary>
        public static string CheckIntToString(this int? value)
        {
            return (value ?? 0).ToString();
        }

        /// <summary>
        /// Trimmed text; null shows as "".
        /// </summary>
        public static string TrimAndNullDisplayEmtry(this string value)
        {
            return value == null ? "" : value.Trim();
        }

        public static string FirstCharToUpper(this string value)
        {
            // Null and "" come back unchanged, so the result can still be null; otherwise only the
            // first char changes, e.g. "abc" gives "Abc".
            if (string.IsNullOrEmpty(value))
                return value;

            return char.ToUpper(value[0]) + value.Substring(1);
        }

        public static int ConvertToInt(int? value)
        {
            return value ?? 0;
        }

        public static double ConvertToDouble(double? value)
        {
            return value ?? 0;
        }
    }
}
