/*
 * Joins list or array items with a separator, "|" by default, and adds no trailing separator. For
 * example, {"a","b","c"} gives "a|b|c", and an empty collection gives an empty string.
 */
using System;
using System.Collections.Generic;

namespace ExtLib.String
{
    public static class StringExtension
    {
        public static string DisplayString(this List<string> strs, string split = "|")
        {
            string result = string.Empty;
            for (int i = 0; i < strs.Count; i++)
            {
                // Concatenating a null item adds nothing, so {"a", null} gives "a|".
                result += strs[i];
                if (i < strs.Count - 1)
                {
                    result += split;
                }
            }

            return result;
        }

        public static string DisplayString(this string[] strs, string split = "|")
        {
            string result = string.Empty;
            for (int i = 0; i < strs.Length; i++)
            {
                result += strs[i];
                if (i < strs.Length - 1)
                {
                    result += split;
                }
            }

            return result;
        }
    }
}
