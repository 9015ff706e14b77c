using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;
using Properties = Renbevia.DotNetDSI.Properties.Resources;

namespace Renbevia.DotNetDSI
{
    public static class Utilities
    {
        #region Public Methods

        /// <summary>
        /// The message ends with the caller's type and method name, found one frame up the stack.
        /// </summary>
        public static void NullCheck(object value)
        {
            if (null == value)
            {
                KeyValuePair<int, string> codeMessagePair = ExceptionBuilder.ExtractMessage(Properties.Resources.INVALID_NULL_ARGUMENT);
                string sErrMsg = codeMessagePair.Value;

                StackTrace st = new StackTrace();
                // Frame 1 is the direct caller, so this must be called straight from the method
                // being checked and not through another helper.
                MethodBase currMethod = st.GetFrame(1).GetMethod();
                sErrMsg += currMethod.DeclaringType + "." + currMethod.Name;

                throw new ArgumentNullException("unknown", sErrMsg);
            }
        }

        public static void NullCheck(string paramName, object value)
        {
            if (null == value)
            {
                KeyValuePair<int, string> codeMessagePair = ExceptionBuilder.ExtractMessage(Properties.Resources.INVALID_NULL_ARGUMENT);
                string sErrMsg = codeMessagePair.Value;

                StackTrace st = new StackTrace();
                MethodBase currMethod = st.GetFrame(1).GetMethod();
                sErrMsg += currMethod.DeclaringType + "." + currMethod.Name;
                throw new ArgumentNullException(paramName, sErrMsg);
            }
        }

        /// <summary>
        /// Reads the value from the branded key first, then from the Wow6432Node key if the first
        /// gives no value. Returns null when neither key holds it.
        /// </summary>
        public static Object GetRenbeviaRegistryValue(string keyName)
        {
            NullCheck("keyName", keyName);

            var key = Registry.LocalMachine.OpenSubKey(s_brandedRegistryKey);
            object result = null;

            if (key != null)
            {
                result = key.GetValue(keyName);
            }

            // Some applications are 32-bit only, while some are 64-bit. We have to alter based on the architecture
            // of the driver due to this.
            if (result == null)
            {
                key = Registry.LocalMachine.OpenSubKey(s_brandedRegistryKey32);

                if (key != null)
                {
                    result = key.GetValue(keyName);
                }
            }

            return result;
        }

        /// <summary>
        /// Set the branding string being used.
        /// </summary>
        /// <param name="branding">The desired branding string</param>
        public static void SetConfigurationBranding(string branding)
        {
            NullCheck("branding", branding);
            // Both paths are rebuilt together so that the native and 32-bit lookups always refer
            // to the same brand.
            s_brandedRegistryKey32 = "Software\\Wow6432Node\\" + branding + "\\Driver";
            s_brandedRegistryKey = "Software\\" + branding + "\\Driver";
        }

        /// <summary>
        /// Parses a string value to a bool.
        ///
        /// The following stirngs can be interpreted as true:
        ///
        /// - t / true
        /// - 1
        /// - y / yes
        ///
        /// All other strings representing boolean types are interpereted as false.
        /// </summary>
        /// <param name="value">The string to parse.</param>
        /// <returns>True or false</returns>
        public static bool ParseBool(string value)
        {
            // Null throws; any text outside the listed forms gives false and never throws, and
            // leading or trailing spaces are ignored.
            NullCheck("value", value);

            string valueLower = value.Trim().ToLowerInvariant();
            switch (valueLower)
            {
                case "t":
                case "true":
                case "1":
                case "yes":
                case "y":
                    return true;
                default:
                    return false;
            }
        }

        #endregion // Public Methods

        #region Members

        /// <summary>
        /// Starts with the resource default until SetConfigurationBranding changes it. The value is
        /// static and shared by every caller in the process.
        /// </summary>
        private static string s_brandedRegistryKey = Properties.Resources.REGISTRY_RENBEVIA_KEY;
        private static string s_brandedRegistryKey32 = Properties.Resources.REGISTRY_RENBEVIA_KEY32;

        #endregion // Members
    }
}
