/*
 * Gives one static entry point per standard property descriptor kind (file, folder, user and user
 * group). Each method passes the class straight to that descriptor type's static
 * GetStandardProperties and returns its result unchanged.
 */
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;


namespace Bentley.EC.Persistence
    {
    //==========================================================================
    //! Provides the standard property descriptors of a class
    //==========================================================================
    public static class StandardPropertiesHelper
        {
        /// <summary>
        /// Public names for the four descriptor kinds; nothing in this class reads them.
        /// </summary>
        public const string CustomAttributeFileProperties = "FileDependentProperties";
        public const string CustomAttributeFolderProperties = "FolderDependentProperties";
        public const string CustomAttributeUserProperties = "IdentificationOfUserProperties";
        public const string CustomAttributeUserGroupProperties = "IdentificationOfUserGroupProperties";

        /// <summary>
        /// No argument checks happen here, so null handling and the result come entirely from
        /// FilePropertiesDescriptor.
        /// </summary>
        public static FilePropertiesDescriptor GetFilePropertiesDescriptor (IECClass ecClass)
            {
            return FilePropertiesDescriptor.GetStandardProperties(ecClass);
            }

        public static FolderPropertiesDescriptor GetFolderPropertiesDescriptor (IECClass ecClass)
            {
            return FolderPropertiesDescriptor.GetStandardProperties(ecClass);
            }

        public static UserPropertiesDescriptor GetUserPropertiesDescriptor (IECClass ecClass)
            {
            return UserPropertiesDescriptor.GetStandardProperties(ecClass);
            }
    
        /// <summary>
        /// Same pattern for user groups, with no argument checks.
        /// </summary>
        public static UserGroupPropertiesDescriptor GetUserGroupPropertiesDescriptor (IECClass ecClass)
            {
            return UserGroupPropertiesDescriptor.GetStandardProperties(ecClass);
            }
      
        }
    }
