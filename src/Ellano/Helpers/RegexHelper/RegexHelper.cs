/*
 * Tests strings against simple character rules. Each method builds a new Regex on every call and
 * reports whether it matches anywhere in the input, so it checks what the string contains, not its
 * whole form. All except HasNumber are extension methods.
 */
using System.Text.RegularExpressions;

namespace Ellano.Helpers.RegexHelper
{
    public static class RegexHelper
    {
        public static bool HasMinimumChars(this string InputStr, int NoofChar)
        {
            // The dot skips newlines, so with NoofChar 3 the pattern .{3,} needs three non-newline
            // characters in a row: "ab\ncd" fails though it is five characters long.
            var item = new Regex(".{" + NoofChar.ToString() + ",}");

            var Output = item.IsMatch(InputStr);

            return Output;
        }
        /// <summary>
        /// Not declared with this, so it is called as RegexHelper.HasNumber(s) rather than as an
        /// extension method.
        /// </summary>
        public static bool HasNumber(string InputStr)
        {
            string Pattern = "[0-9]+";
            var item = new Regex(Pattern);

            var Output = item.IsMatch(InputStr);

            return Output;
        }

        public static bool HasSpecialChar(this string InputStr)
        {
            // Matches if any single character other than a letter or digit appears, so "a!!" passes.
            string Pattern = "[^a-zA-Z0-9]";
            var item = new Regex(Pattern);

            var Output = item.IsMatch(InputStr);

            return Output;
        }

        public static bool HasUpperCase(this string InputStr)
        {
            // These are ASCII ranges only, so "É" counts as neither upper nor lower case.
            string Pattern = "[A-Z]+";
            var item = new Regex(Pattern);

            var Output = item.IsMatch(InputStr);

            return Output;
        }

        public static bool HasLowerCase(this string InputStr)
        {
            string Pattern = "[a-z]+";
            var item = new Regex(Pattern);

            var Output = item.IsMatch(InputStr);

            return Output;
        }

        public static bool HasAlphanumeric(this string InputStr)
        {
            // True if at least one ASCII letter or digit appears, so "!!" returns false.
            string Pattern = "[a-zA-Z0-9]+";
            var item = new Regex(Pattern);

            var Output = item.IsMatch(InputStr);

            return Output;
        }
    }
}
