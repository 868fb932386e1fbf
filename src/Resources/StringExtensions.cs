/*
 * Null-tolerant string extension methods: a Replace that takes a StringComparison, a
 * null-to-default helper, and a left truncation.
 */
using System;
using System.Text;

namespace OutlookAddin2.Resources
{
    public static class StringExtensions
    {
        public static string Replace(this string s, string oldValue, string newValue, StringComparison comparisonType)
        {
            // A null string gives null. An empty oldValue returns s unchanged, since IndexOf would
            // keep matching it at startIndex and the loop would never end.
            if (s == null) return null;
            else
                if (string.IsNullOrEmpty(oldValue)) return s;
            else
            {
                StringBuilder buffer = new StringBuilder(Math.Min(4096, s.Length));
                int startIndex = 0;
                while (true)
                {
                    // Each match copies the text before it and then newValue. For example, "aXbxc"
                    // with "x" to "-" under OrdinalIgnoreCase gives "a-b-c".
                    int oldValueIndex = s.IndexOf(oldValue, startIndex, comparisonType);
                    if (oldValueIndex < 0)
                        break;

                    buffer.Append(s, startIndex, (oldValueIndex - startIndex));
                    buffer.Append(newValue);
                    startIndex = oldValueIndex + oldValue.Length;
                }
                // Copies whatever follows the last match, or all of s when nothing matched.
                buffer.Append(s, startIndex, s.Length - startIndex);
                return buffer.ToString();
            }
        }

        /// <summary>
        /// If string is null, returns nullValue else returns itself.
        /// </summary>
        public static string CNull(this string s, string nullValue)
        {
            try
            {
                if (s == null) return nullValue;
                return s;
            }
            catch (Exception)
            {
                return s;
            }
        }

        /// <summary>
        /// A length of s.Length or more returns s unchanged. A negative length on a longer string
        /// makes Substring throw, and the catch then returns the original s.
        /// </summary>
        public static string Left(this string s, int length)
        {
            try
            {
                if (s != null)
                {
                    if (s.Length > length) s = s.Substring(0, length);
                }
                return s;
            }
            catch (Exception)
            {
                return s;
            }
        }
    }
}
