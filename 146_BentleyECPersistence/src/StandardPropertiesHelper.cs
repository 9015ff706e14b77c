/*
 * Turns named custom attributes on an ECClass into descriptor objects for users and user groups,
 * and offers a static facade over these and the file and folder descriptors. Each descriptor's
 * GetStandardProperties looks up its attribute on the class and returns null when it is absent.
 * Otherwise it creates a descriptor and passes it, with the class and the attribute instance, to
 * the base class's SetECClassPropertyNamesInDescriptor to fill in. The descriptor members are
 * strings that can be set only within the assembly.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Persistence
    {

    /// <summary>
    /// Ten string members, each null until the base class fills it from the attribute.
    /// </summary>
    public class UserPropertiesDescriptor : StandardPropertiesDescriptor
        {
        /// <summary>
        /// The key GetStandardProperties looks up; StandardPropertiesHelper repeats the same text
        /// in a public constant that this lookup does not read.
        /// </summary>
        internal const string CustomAttributeUserProperties     = "IdentificationOfUserProperties";

        /// <summary>
        /// Initial null is what a caller sees for any member the base class does not set.
        /// </summary>
        string  m_nameProperty                 = null;
        string  m_descriptionProperty          = null;
        string  m_securityContextProperty      = null;
        string  m_loginIdentifierProperty      = null;
        string  m_primaryEmailProperty         = null;
        string  m_secondaryEmailProperty       = null;
        string  m_homePhoneProperty            = null;
        string  m_workPhoneProperty            = null;
        string  m_mobilePhoneProperty          = null;
        string  m_textMessagingNumberProperty  = null;

        /// <summary>
        /// Setters are internal, so outside the assembly every member of the descriptor is
        /// read-only.
        /// </summary>
        [ExpectedType("System.String")]
        public string Name
            { 
            get { return m_nameProperty; }
            internal set { this.m_nameProperty = value; }
            }

        [ExpectedType("System.String")]
        public string Description
            { 
            get { return m_descriptionProperty; }
            internal set { this.m_descriptionProperty = value; }
            }

        [ExpectedType("System.String")]
        public string SecurityContext
            { 
            get { return m_securityContextProperty; }
            internal set { this.m_securityContextProperty = value; }
            }

        [ExpectedType("System.String")]
        public string LoginIdentifier
            { 
            get { return m_loginIdentifierProperty; }
            internal set { this.m_loginIdentifierProperty = value; }
            }

        [ExpectedType("System.String")]
        public string PrimaryEmail
            { 
            get { return m_primaryEmailProperty; }
            internal set { this.m_primaryEmailProperty = value; }
            }

        [ExpectedType("System.String")]
        public string SecondaryEmail
            { 
            get { return m_secondaryEmailProperty; }
            internal set { this.m_secondaryEmailProperty = value; }
            }

        [ExpectedType("System.String")]
        public string HomePhone
            { 
            get { return m_homePhoneProperty; }
            internal set { this.m_homePhoneProperty = value; }
            }

        [ExpectedType("System.String")]
        public string WorkPhone
            { 
            get { return m_workPhoneProperty; }
            internal set { this.m_workPhoneProperty = value; }
            }

        [ExpectedType("System.String")]
        public string MobilePhone
            { 
            get { return m_mobilePhoneProperty; }
            internal set { this.m_mobilePhoneProperty = value; }
            }

        [ExpectedType("System.String")]
        public string TextMessagingNumber
            { 
            get { return m_textMessagingNumberProperty; }
            internal set { this.m_textMessagingNumberProperty = value; }
            }
        
        internal static UserPropertiesDescriptor GetStandardProperties(IECClass ecClass)
            {
            // A null ecClass throws NullReferenceException here, since the call is made on it
            // directly.
            IECInstance customAttribute = ecClass.GetCustomAttributes (CustomAttributeUserProperties);
            // A class without the attribute yields null rather than an empty descriptor, so
            // callers can tell the two cases apart.
            if (null == customAttribute)
                return null;

            UserPropertiesDescriptor standardProperties = new UserPropertiesDescriptor ();

            // Hands the class, the attribute instance and the new descriptor to the base class,
            // which sets the members.
            SetECClassPropertyNamesInDescriptor (ecClass, customAttribute, standardProperties);
    
            return standardProperties;
            }

        /// <summary>
        /// Private, so every instance comes from GetStandardProperties and therefore from a class
        /// that carries the attribute.
        /// </summary>
        private UserPropertiesDescriptor ()
            {
            }
        }

    /// <summary>
    /// Follows the UserPropertiesDescriptor pattern, with four members and its own attribute name.
    /// </summary>
    public class UserGroupPropertiesDescriptor : StandardPropertiesDescriptor
        {
        internal const string CustomAttributeUserGroupProperties     = "IdentificationOfUserGroupProperties";

        string  m_nameProperty                 = null;
        string  m_descriptionProperty          = null;
        string  m_securityContextProperty      = null;
        string  m_isSecurityGroupProperty      = null;
        
        [ExpectedType("System.String")]
        public string Name
            { 
            get { return m_nameProperty; }
            internal set { this.m_nameProperty = value; }
            }

        [ExpectedType("System.String")]
        public string Description
            { 
            get { return m_descriptionProperty; }
            internal set { this.m_descriptionProperty = value; }
            }

        [ExpectedType("System.String")]
        public string SecurityContext
            { 
            get { return m_securityContextProperty; }
            internal set { this.m_securityContextProperty = value; }
            }

        /// <summary>
        /// This member's ExpectedType is System.Boolean while its stored value is a string like the
        /// others.
        /// </summary>
        [ExpectedType("System.Boolean")]
        public string IsSecurityGroup
            { 
            get { return m_isSecurityGroupProperty; }
            internal set { this.m_isSecurityGroupProperty = value; }
            }

        /// <summary>
        /// Returns null when the class lacks the user-group attribute; a null ecClass throws at the
        /// GetCustomAttributes call.
        /// </summary>
        internal static UserGroupPropertiesDescriptor GetStandardProperties(IECClass ecClass)
            {
            IECInstance customAttribute = ecClass.GetCustomAttributes (CustomAttributeUserGroupProperties);
            if (null == customAttribute)
                return null;
                    
            UserGroupPropertiesDescriptor standardProperties = new UserGroupPropertiesDescriptor ();

            SetECClassPropertyNamesInDescriptor (ecClass, customAttribute, standardProperties);
    
            return standardProperties;
            }
            
        private UserGroupPropertiesDescriptor ()
            {
            }
        }

    /// <summary>
    /// Public static entry points; each method only forwards to the internal factory of the
    /// matching descriptor type.
    /// </summary>
    public static class StandardPropertiesHelper
        {
        // NOTE: Please keep definitions constant strings inside class (not in "partial" class definitions for FolderProperties, FileProperties and NamedVersionProperties) 
        //       beacause of the WSCodeGen
        public const string CustomAttributeFileProperties           = "FileDependentProperties";
        public const string CustomAttributeFolderProperties         = "FolderDependentProperties";
        /// <summary>
        /// Same text as the internal constants in the descriptor classes, which are the ones the
        /// lookups use; the two must stay equal.
        /// </summary>
        public const string CustomAttributeUserProperties           = "IdentificationOfUserProperties";
        public const string CustomAttributeUserGroupProperties      = "IdentificationOfUserGroupProperties";

        /// <summary>
        /// Forwards unchanged to FilePropertiesDescriptor.GetStandardProperties.
        /// </summary>
        public static FilePropertiesDescriptor GetFilePropertiesDescriptor (IECClass ecClass)
            {
            return FilePropertiesDescriptor.GetStandardProperties (ecClass);
            }
            
        /// <summary>
        /// Forwards unchanged to FolderPropertiesDescriptor.GetStandardProperties.
        /// </summary>
        public static FolderPropertiesDescriptor GetFolderPropertiesDescriptor (IECClass ecClass)
            {
            return FolderPropertiesDescriptor.GetStandardProperties (ecClass);
            }

       /// <summary>
       /// Returns null for a class without IdentificationOfUserProperties.
       /// </summary>
       public static UserPropertiesDescriptor GetUserPropertiesDescriptor (IECClass ecClass)
            {
            return UserPropertiesDescriptor.GetStandardProperties (ecClass);
            }

        /// <summary>
        /// Returns null for a class without IdentificationOfUserGroupProperties.
        /// </summary>
        public static UserGroupPropertiesDescriptor GetUserGroupPropertiesDescriptor (IECClass ecClass)
            {
            return UserGroupPropertiesDescriptor.GetStandardProperties (ecClass);
            }
        }
    }
