/*
 * Extension method that forces a string to exactly width characters, by cutting the tail or
 * padding with spaces on the right. For example, "abc" at width 5 becomes "abc  ". Null or empty
 * input yields an empty string, not width spaces.
 */
using System;

namespace Bentley.Engagement.UpdateService.V1.Models
{
    public static class StringHelper
    {
        public static string ToFixedLength(this string s, int width)
        {
            if (String.IsNullOrEmpty(s))
                return String.Empty;

            string ret = s;
            if (s.Length > width)
            {
                ret = s.Remove(width);
            }
            else
            {
                int diff = width - s.Length;
                ret = s + new string(char.Parse(" "), diff);
            }

            return ret;
        }
    }

}
