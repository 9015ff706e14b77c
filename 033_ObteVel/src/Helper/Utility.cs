using System;
using System.ComponentModel;

namespace ObteVel.Helper
{
    public static class Utility
    {
        /// <summary>
        /// The text of an enum value's Description attribute; empty when it has none.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attributes = field == null ? new DescriptionAttribute[0] : (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? attributes[0].Description : string.Empty;
        }

        public static double ToRadians(this double degrees)
        {
            return degrees * Math.PI / 180.0;
        }
    }
}
