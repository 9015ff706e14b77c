namespace TALLENEX.StruCam
{
    using System;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// Defines the <see cref="EnumUtility" />.
    /// </summary>
    public static class EnumUtility
    {
        #region Methods

        /// <summary>
        /// The TryParse.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value<see cref="string"/>.</param>
        /// <param name="result">The result<see cref="T"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public static bool TryParse<T>(string value, out T result) where T : struct
        {
            // Names are matched case-sensitively.
            return TryParse<T>(value, out result, false);
        }

        /// <summary>
        /// The TryParse.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">The value<see cref="string"/>.</param>
        /// <param name="result">The result<see cref="T"/>.</param>
        /// <param name="ignoreCase">The ignoreCase<see cref="bool"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public static bool TryParse<T>(string value, out T result, bool ignoreCase) where T : struct
        {
            // On any failure, including a null or empty value, result stays default(T) and false
            // is returned.
            result = default(T);

            try
            {
                // Enum.Parse also accepts numeric strings and comma-separated names, so "5"
                // succeeds even when no member has that value.
                result = (T)Enum.Parse(typeof(T), value, ignoreCase);
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Gets the enumeration description.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="outputString">The output string.</param>
        /// <returns>bool.</returns>
        public static bool GetEnumDescription(Enum value, out string outputString)
        {
            //// get the description attribute from the enumerated value, if not found returns an empty string
            bool returnValue = true;

            // Looks up the field named by value.ToString(), so value must be a single defined
            // member; a combined flags value or an undefined number has no such field.
            DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes.Length != 0)
            {
                // Only the first Description attribute is used.
                outputString = attributes[0].Description;
            }
            else
            {
                returnValue = false;
                outputString = string.Empty;
            }

            return returnValue;
        }
        #endregion
    }
}
