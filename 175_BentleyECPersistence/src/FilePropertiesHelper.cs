using System;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;

using Bentley.EC.Persistence;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// This class is DEPRECATED.  Use StandardPropertiesHelper methods instead.
    /// </summary>
    [Obsolete ("Deprecated: Use the StandardPropertiesHelper class instead.")]
    public class FilePropertiesHelper
        {
        /// <summary>
        /// DEPRECATED.  Use StandardPropertiesHelper.CUSTOM_ATTRIBUTE_FILE_PROPERTIES instead.
        /// </summary>
        [Obsolete ("Deprecated: Use StandardPropertiesHelper.CUSTOM_ATTRIBUTE_FILE_PROPERTIES instead.")]
        public const string CUSTOM_ATTRIBUTE_FILE_PROPERTIES = "FileDependentProperties";
        /// <summary>
        /// DEPRECATED.  Use StandardPropertiesHelper.GetStandardFileProperties instead.
        /// </summary>
        public static FilePropertiesDescriptor GetStandardProperties (IECClass ecClass)
            {
            // Kept only for existing callers. It passes straight through to
            // FilePropertiesDescriptor, so the result matches the replacement API.
            return FilePropertiesDescriptor.GetStandardProperties (ecClass);
            }
        }
    }
