using System.Collections.Generic;
using Bentley.Collections;

namespace Bentley.Serialization
    {
    /// <summary>
    ///  class containing a named bool value.
    /// </summary>
    public class SecureSerialization : NamedValueAccessor<SecureSerialization, bool>
        {
        /// <summary>
        /// Returns True if a specified named bool value is set to True.
        /// </summary>
        /// <param name="parameters">A Dictionary which may contain the specified key and value pair.</param>
        /// <returns>True if a specified named bool value is set to True.</returns>
        public static bool IsSetAndTrue (IExtendedParameters parameters)
            {
            // A null collection counts as not set, so callers need not check for null first.
            if (null == parameters)
                return false;

            bool value;

            // A missing key also gives false, and the out value is not used when the lookup fails.
            if (!TryGetFrom(parameters, out value))
                return false;

            // Only a setting that is present and true returns true.
            return value;
            }
        }
}
