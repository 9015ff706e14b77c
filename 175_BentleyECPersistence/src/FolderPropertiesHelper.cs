/*
 * Keeps an obsolete helper that exposes the folder-properties custom attribute name and forwards
 * class lookups to FolderPropertiesDescriptor.
 */
using System;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// This class is DEPRECATED.  Use StandardPropertiesHelper Methods instead.
    /// </summary>
    [Obsolete ("Deprecated: Use the StandardPropertiesHelper class instead.")]
    public class FolderPropertiesHelper
        {
        /// <summary>
        /// DEPRECATED.
        /// </summary>
        [Obsolete ("Deprecated: Use StandardPropertiesHelper.CUSTOM_ATTRIBUTE_FOLDER_PROPERTIES instead.")]
        public const string CUSTOM_ATTRIBUTE_FOLDER_PROPERTIES = "FolderDependentProperties";

        /// <summary>
        /// DEPRECATED. call StandardPropertiesHelper.GetStandardFolderProperties instead
        /// </summary>
        public static FolderPropertiesDescriptor GetStandardProperties (IECClass ecClass)
            {
            // Passes the class through unchanged, so the result and any null handling are those of
            // FolderPropertiesDescriptor.GetStandardProperties.
            return FolderPropertiesDescriptor.GetStandardProperties (ecClass);
            }
        }
    }
