namespace Bentley.Connect.Client.PrefSyncAPI
{
    using Bentley.Connect.Client.Service;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// DBUtilities class which provides utilities for parameter checks
    /// </summary>
    internal static class DBUtilities
    {
        /// <summary>
        /// '%' appears twice; duplicates have no effect. '.', '-', '_', '\' and ':' are allowed, so
        /// versions like "10.0.1" and Windows paths pass.
        /// </summary>
        private const string SPECIAL_CHARS = "%!@#$%^&*()?/><,;'|}]{[~`+=";
        
        /// <summary>
        /// Checks if product id is a positive number
        /// </summary>
        /// <param name="productID">Product Id of application </param>
        /// <returns>True if productID is positive</returns>
        internal static bool IsValidProductID(int productID)
        {
            return productID > 0;
        }

        /// <summary>
        /// Checks if productVersion is valid format
        /// </summary>
        /// <param name="productVersion">Product version, replaced by its normalized form when valid</param>
        /// <returns>True if version is valid format</returns>
        internal static bool IsValidProductVersion(ref string productVersion, int numberOfDigits)
        {
            bool isValidVersion = false;
            // A version containing letters or any special character is rejected before NORLANIAVersion
            // parses it.
            if (string.IsNullOrEmpty(productVersion) || Regex.Matches(productVersion, @"[a-zA-Z]").Count > 0 || HasSpecialCharacters(productVersion))
            {
                return isValidVersion;
            }

            try
            {
                NORLANIAVersion productVersionObject = new NORLANIAVersion(productVersion);

                // Throws if VersionID isn't numeric text; the catch turns that into false.
                long.Parse(productVersionObject.VersionID.ToString());
                // Fewer than 13 digits counts as invalid, and productVersion is left as it was.
                if (productVersionObject.VersionID.ToString().Length >= 13)
                {
                    // Overwrites the caller's string with the normalized form, limited to
                    // numberOfDigits parts.
                    productVersion = productVersionObject.GetVersionString(0, numberOfDigits);
                    isValidVersion = true;
                }
            }
            catch (Exception)
            {
               return false;
            }

            return isValidVersion;
        }

        /// <summary>
        /// Checks for any special characters in input string
        /// </summary>
        /// <param name="input"> input string</param>
        /// <returns>True if special characters exist</returns>
        internal static bool HasSpecialCharacters(string input)
        {
            string specialCharString = SPECIAL_CHARS;
            char[] specialChars = specialCharString.ToCharArray();
            // Throws NullReferenceException for null input; the list overload checks for null
            // first.
            int index = input.IndexOfAny(specialChars);

            if (index == -1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks for any special characters in input string list
        /// </summary>
        /// <param name="input"> input string list</param>
        /// <returns>True if special characters exist</returns>
        internal static bool HasSpecialCharacters(List<object> input)
        {
            // The foreach casts each item to string, so a non-string item throws
            // InvalidCastException instead of returning true.
            foreach (string field in input)
            {
                // A null field counts as invalid, the same as a special character.
                if (field == null || HasSpecialCharacters(field))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns Right Datetime format with 3 decimal precision
        /// </summary>
        /// <returns>Datetime string of right format</returns>
        internal static string GetRightDateTimeFormat(DateTime oldTime)
        {
            // Trim('0') removes zeros from both ends of the text. Example: 10:20:30.500 gives
            // "...30.5". Years starting with 0 or times ending in .000 lose more, but the result
            // is always the same for the same time, so equality matches still work.
            return oldTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture).Trim('0');
        }
    }
}
