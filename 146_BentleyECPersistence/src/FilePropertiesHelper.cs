/*
 * Keeps an obsolete entry point for reading a class's standard file properties:
 * GetStandardProperties passes the ECClass straight to
 * FilePropertiesDescriptor.GetStandardProperties and returns its descriptor unchanged.
 */
using System;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Persistence
    {
    /// @bsiclass
    [Obsolete ("Deprecated: Use the StandardPropertiesHelper class instead.", false)]
    public class FilePropertiesHelper
        {
        /// @bsiclass
        [Obsolete ("Deprecated: Use StandardPropertiesHelper.CUSTOM_ATTRIBUTE_FILE_PROPERTIES instead.", false)]
        public const string CUSTOM_ATTRIBUTE_FILE_PROPERTIES = "FileDependentProperties";

        /// @bsimethod
        public static FilePropertiesDescriptor GetStandardProperties (IECClass ecClass)
            {
            return FilePropertiesDescriptor.GetStandardProperties(ecClass);
            }
        }
    }
