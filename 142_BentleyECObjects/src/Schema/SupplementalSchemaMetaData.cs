/*
 * Converts between typed schema metadata objects and the custom attribute instances stored on
 * schemas. SupplementalSchemaMetaData reads its six values from a SupplementalSchemaMetaData
 * attribute in one constructor and writes them back with CreateCustomAttribute. TryGetFromSchema
 * and SetMetadata move that attribute to and from an IECSchema, and IsForPrimarySchema decides
 * whether the metadata targets a given primary schema name and version under a SchemaMatchType.
 * PrimarySchemaMetaData does the same for a single ContainsUnits flag, which it stores as text.
 * Two serializable exception types are also declared for missing supplemental metadata and for
 * schema merge failures.
 */
using System;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;

using Bentley.Exceptions;

namespace Bentley.ECObjects.Schema
{
    /// <summary>
    /// Holds information about the purpose of a ECSchema.
    /// </summary>
    public class SupplementalSchemaMetaData
    {
        public string PrimarySchemaName
        {
            get { return m_primarySchemaName; }
            set { m_primarySchemaName = value; }
        }

        public int PrimarySchemaMajorVersion
        {
            get { return m_primarySchemaMajorVersion; }
            set { m_primarySchemaMajorVersion = value; }
        }

        public int PrimarySchemaMinorVersion
        {
            get { return m_primarySchemaMinorVersion; }
            set { m_primarySchemaMinorVersion = value; }
        }

        public int SupplementalSchemaPrecedence
        {
            get { return m_supplementalSchemaPrecedence; }
            set { m_supplementalSchemaPrecedence = value; }
        }

        public string SupplementalSchemaPurpose
        {
            get { return m_supplementalSchemaPurpose; }
            set { m_supplementalSchemaPurpose = value; }
        }

        public bool IsUserSpecific
        {
            get { return m_isUserSpecific; }
            set { m_isUserSpecific = value; }
        }

        /// <summary>
        /// Until assigned, these fields keep their defaults of null, 0 and false. The IECInstance
        /// constructor leaves a field at its default when the matching property is absent or null.
        /// </summary>
        private string m_primarySchemaName;
        private int m_primarySchemaMajorVersion;
        private int m_primarySchemaMinorVersion;
        private int m_supplementalSchemaPrecedence;
        private string m_supplementalSchemaPurpose;
        private bool m_isUserSpecific;

        /// <summary>
        /// Values are stored exactly as given, with no checks, so a null name or purpose and a
        /// negative version or precedence are all accepted.
        /// </summary>
        public SupplementalSchemaMetaData(string primarySchemaName, int primarySchemaMajorVersion, int primarySchemaMinorVersion,
            int supplementalSchemaPrecedence, string supplementalSchemaPurpose, bool isUserSpecific)
        {
            m_primarySchemaName = primarySchemaName;
            m_primarySchemaMajorVersion = primarySchemaMajorVersion;
            m_primarySchemaMinorVersion = primarySchemaMinorVersion;
            m_supplementalSchemaPrecedence = supplementalSchemaPrecedence;
            m_supplementalSchemaPurpose = supplementalSchemaPurpose;
            m_isUserSpecific = isUserSpecific;
        }

        /// <summary>
        /// After checking the instance's class, each property is copied only if it is found and not
        /// null. For example, an attribute whose Precedence is null yields
        /// SupplementalSchemaPrecedence 0, and one with no Purpose yields a null purpose.
        /// </summary>
        public SupplementalSchemaMetaData(IECInstance supplementalSchemaMetaDataCustomAttribute)
        {
            if (null == supplementalSchemaMetaDataCustomAttribute)
                throw ThrowingPolicy.Apply(new ArgumentNullException("supplementalSchemaMetaDataCustomAttribute"));
            // This is an exact, case-sensitive string comparison, so a class whose name differs
            // only in letter case is rejected with a ProgrammerException.
            if (supplementalSchemaMetaDataCustomAttribute.ClassDefinition.Name != CustomAttributeAccessor)
                throw ThrowingPolicy.Apply(new Bentley.Exceptions.ProgrammerException("The IECInstance passed into the SupplementalSchemaMetaData constructor is not a SupplementalSchemaMetaData custom attribute."));

            IECPropertyValue propValue = supplementalSchemaMetaDataCustomAttribute.FindPropertyValue(PrimarySchemaNamePropertyAccessor, false, false, false);
            if (null != propValue && !propValue.IsNull)
                m_primarySchemaName = propValue.StringValue;

            propValue = supplementalSchemaMetaDataCustomAttribute.FindPropertyValue(PrimarySchemaMajorVersionPropertyAccessor, false, false, false);
            if (null != propValue && !propValue.IsNull)
                m_primarySchemaMajorVersion = propValue.IntValue;

            propValue = supplementalSchemaMetaDataCustomAttribute.FindPropertyValue(PrimarySchemaMinorVersionPropertyAccessor, false, false, false);
            if (null != propValue && !propValue.IsNull)
                m_primarySchemaMinorVersion = propValue.IntValue;

            propValue = supplementalSchemaMetaDataCustomAttribute.FindPropertyValue(PrecedencePropertyAccessor, false, false, false);
            if (null != propValue && !propValue.IsNull)
                m_supplementalSchemaPrecedence = propValue.IntValue;

            propValue = supplementalSchemaMetaDataCustomAttribute.FindPropertyValue(PurposePropertyAccessor, false, false, false);
            if (null != propValue && !propValue.IsNull)
                m_supplementalSchemaPurpose = propValue.StringValue;

            propValue = supplementalSchemaMetaDataCustomAttribute.FindPropertyValue(IsUserSpecificPropertyAccessor, false, false, false);
            // Unlike the string and int properties, this value is taken from NativeValue and
            // unboxed to bool, so a native value of any other type raises InvalidCastException.
            if (null != propValue && !propValue.IsNull)
                m_isUserSpecific = (bool)propValue.NativeValue;
        }

        /// <summary>
        /// The output is set to null first, so it stays null whenever the method returns false,
        /// whether because the schema is null or because it has no SupplementalSchemaMetaData
        /// attribute.
        /// </summary>
        public static bool TryGetFromSchema(IECSchema supplementalSchema, out SupplementalSchemaMetaData supplementalSchemaMetadata)
        {
            supplementalSchemaMetadata = null;

            if (null == supplementalSchema)
                return false;

            IECInstance supplementalSchemaMetaData = supplementalSchema.GetCustomAttributes(CustomAttributeAccessor);
            if (null == supplementalSchemaMetaData)
                return false;
            supplementalSchemaMetadata = new SupplementalSchemaMetaData(supplementalSchemaMetaData);
            return true;
        }

        /// <summary>
        /// Both arguments are required. A new attribute instance is built from the metadata's
        /// current property values and handed to the schema's SetCustomAttribute.
        /// </summary>
        public static void SetMetadata(IECSchema supplementalSchema, SupplementalSchemaMetaData supplementalSchemaMetadata)
        {
            if (null == supplementalSchema)
                throw ThrowingPolicy.Apply(new ArgumentNullException("supplementalSchema"));
            if (null == supplementalSchemaMetadata)
                throw ThrowingPolicy.Apply(new ArgumentNullException("supplementalSchemaMetadata"));

            IECInstance instance = supplementalSchemaMetadata.CreateCustomAttribute();
            supplementalSchema.SetCustomAttribute(instance);
        }

#region Static helper methods
        /// <summary>
        /// A null schema gives false rather than an exception, and a schema counts as supplemental
        /// only if the attribute is defined on it.
        /// </summary>
        public static bool IsSupplemental(IECSchema supplementalSchema)
        {
            if (null == supplementalSchema)
                return false;

            return supplementalSchema.IsDefined(CustomAttributeAccessor);
        }

        /// <summary>
        /// Each value is written the way the IECInstance constructor reads it: strings through
        /// SetAsString, the three ints through the IntValue indexer, and the flag through
        /// NativeValue. The class comes from StandardClassesHelper rather than from a located
        /// schema.
        /// </summary>
        public IECInstance CreateCustomAttribute()
        {
            IECInstance supplementalSchemaMetaData = StandardClassesHelper.SupplementalSchemaMetadata.CreateInstance();
            supplementalSchemaMetaData.SetAsString(PrimarySchemaNamePropertyAccessor, this.PrimarySchemaName);
            supplementalSchemaMetaData[PrimarySchemaMajorVersionPropertyAccessor].IntValue = this.PrimarySchemaMajorVersion;
            supplementalSchemaMetaData[PrimarySchemaMinorVersionPropertyAccessor].IntValue = this.PrimarySchemaMinorVersion;
            supplementalSchemaMetaData[PrecedencePropertyAccessor].IntValue = this.SupplementalSchemaPrecedence;
            supplementalSchemaMetaData.SetAsString(PurposePropertyAccessor, this.SupplementalSchemaPurpose);
            supplementalSchemaMetaData[IsUserSpecificPropertyAccessor].NativeValue = this.IsUserSpecific;

            return supplementalSchemaMetaData;
        }
#endregion

#region Static Members

        /// <summary>
        /// This class name is used in three places: the check in the IECInstance constructor, the
        /// lookup in TryGetFromSchema, and the IsDefined test in IsSupplemental.
        /// </summary>
        public static string CustomAttributeAccessor
        {
            get
            {
                return "SupplementalSchemaMetaData";
            }
        }

        /// <summary>
        /// Gets the name of the property to apply to the IECInstance twhen using the SupplementalSchemaMetaData custom attribute to store the primary schema's name.
        /// </summary>
        public static string PrimarySchemaNamePropertyAccessor
        {
            get
            {
                return "PrimarySchemaName";
            }
        }

        /// <summary>
        /// Gets the name of the property to apply to the IECInstance twhen using the SupplementalSchemaMetaData custom attribute to store the primary schema's major version.
        /// </summary>
        public static string PrimarySchemaMajorVersionPropertyAccessor
        {
            get
            {
                return "PrimarySchemaMajorVersion";
            }
        }

        /// <summary>
        /// Gets the name of the property to apply to the IECInstance twhen using the SupplementalSchemaMetaData custom attribute to store the primary schema's minor version.
        /// </summary>
        public static string PrimarySchemaMinorVersionPropertyAccessor
        {
            get
            {
                return "PrimarySchemaMinorVersion";
            }
        }

        /// <summary>
        /// Gets the name of the property to apply to the IECInstance twhen using the SupplementalSchemaMetaData custom attribute to store the schema's precedence within the primary schema's list of supplemental schemas.
        /// </summary>
        public static string PrecedencePropertyAccessor
        {
            get
            {
                return "Precedence";
            }
        }

        /// <summary>
        /// Gets the name of the property to apply to the IECInstance twhen using the SupplementalSchemaMetaData custom attribute to store the supplemental schema's intended use.
        /// </summary>
        public static string PurposePropertyAccessor
        {
            get
            {
                return "Purpose";
            }
        }

        /// <summary>
        /// Gets the name of the property to apply to the IECInstance twhen using the SupplementalSchemaMetaData custom attribute to store the supplemental schema is user-specific.
        /// </summary>
        public static string IsUserSpecificPropertyAccessor
        {
            get
            {
                return "IsUserSpecific";
            }
        }
#endregion

        /// <summary>
        /// These are named values meant for SupplementalSchemaPurpose, but nothing in this class
        /// compares a purpose against them.
        /// </summary>
        public static class StandardPurpose
        {
            public static string Units
            {
                get { return "Units"; }
            }

            public static string Localization
            {
                get { return "Localization"; }
            }

            public static string ChangeTracking
            {
                get { return "ChangeTracking"; }
            }
        }

        /// <summary>
        /// Each stricter match type adds one check. The name is always compared ignoring case,
        /// Latest accepts any version, LatestCompatible also needs an equal major version, and any
        /// other type needs equal major and minor versions. For example, metadata for "Foo" version
        /// 1.2 asked about ("foo", 1, 5) gives true for Latest, true for LatestCompatible, and
        /// false otherwise because 5 is not 2.
        /// </summary>
        public bool IsForPrimarySchema(string primarySchemaName, int primarySchemaVersionMajor, int primarySchemaVersionMinor, SchemaMatchType matchType)
        {
            // The static string.Equals treats two nulls as equal, so a null requested name matches
            // metadata whose primary schema name was never set.
            if (false == string.Equals(primarySchemaName, m_primarySchemaName, StringComparison.InvariantCultureIgnoreCase)) return false;
            if (SchemaMatchType.Latest == matchType) return true;

            if (primarySchemaVersionMajor != this.m_primarySchemaMajorVersion) return false;

            if (SchemaMatchType.LatestCompatible == matchType) return true;
            if (primarySchemaVersionMinor != m_primarySchemaMinorVersion) return false;
            return true;
        }
    }

    /// <summary>
    /// Holds information about the purpose of a ECSchema.
    /// </summary>
    public class PrimarySchemaMetaData
    {
        public bool ContainsUnits
        {
            get { return m_containsUnits; }
            set { m_containsUnits = value; }
        }

        /// <summary>
        /// Defaults to false when the reading constructor finds no ContainsUnits value.
        /// </summary>
        private bool m_containsUnits;

        /// <summary>
        /// Initializes a schema meta data object
        /// </summary>
        public PrimarySchemaMetaData(bool containsUnits)
        {
            m_containsUnits = containsUnits;
        }

        /// <summary>
        /// Initializes a schema meta data object and reads the contains units setting from the instance
        /// </summary>
        /// <param name="primarySchemaMetaDataCustomAttribute">IECInstance to read the schema meta data class from.</param>
        public PrimarySchemaMetaData(IECInstance primarySchemaMetaDataCustomAttribute)
        {
            if (null == primarySchemaMetaDataCustomAttribute)
                throw ThrowingPolicy.Apply(new ArgumentNullException("primarySchemaMetaDataCustomAttribute"));
            // The same exact, case-sensitive class-name check applies as for the supplemental
            // metadata.
            if (primarySchemaMetaDataCustomAttribute.ClassDefinition.Name != CustomAttributeAccessor)
                throw ThrowingPolicy.Apply(new Bentley.Exceptions.ProgrammerException("The IECInstance passed into the PrimarySchemaMetaData constructor is not a PrimarySchemaMetaData custom attribute."));

            // The flag is stored as text and parsed with Convert.ToBoolean, which accepts "True"
            // or "False" in any letter case and throws FormatException on any other text.
            IECPropertyValue propValue = primarySchemaMetaDataCustomAttribute.FindPropertyValue(ContainsUnitsPropertyAccessor, false, false, false);
            if (null != propValue && !propValue.IsNull)
                m_containsUnits = System.Convert.ToBoolean(propValue.StringValue);
        }

        /// <summary>
        /// Attempts to read the <see cref="PrimarySchemaMetaData"/> for the given ECSchema
        /// </summary>
        /// <param name="primarySchema">Schema to check</param>
        /// <param name="primarySchemaMetaData">The schema meta data object (if successful)</param>
        /// <returns>True if the schema has the PrimarySchemaMetaData custom attribute</returns>
        public static bool TryGetFromSchema(IECSchema primarySchema, out PrimarySchemaMetaData primarySchemaMetaData)
        {
            // As in the supplemental variant, the output stays null whenever the method returns
            // false.
            primarySchemaMetaData = null;

            if (null == primarySchema)
                return false;

            IECInstance primarySchemaMetaDataCA = primarySchema.GetCustomAttributes(CustomAttributeAccessor);

            if (null == primarySchemaMetaDataCA)
                return false;

            primarySchemaMetaData = new PrimarySchemaMetaData(primarySchemaMetaDataCA);
            return true;
        }

        /// <summary>
        /// Generates the IECInstance for the PrimarySchemaMetaData custom attribute
        /// </summary>
        /// <returns>The custom attribute instance</returns>
        public IECInstance CreateCustomAttribute()
        {
            // The standard custom attributes schema is looked up by full name, accepting its
            // latest version. A missing schema raises SchemaNotFound, and a missing class raises
            // ClassNotFound, before any instance is created.
            IECSchema primarySchemaMetaDataSchema = ECObjects.LocateSchema("Bentley_Standard_CustomAttributes.01.00", Bentley.ECObjects.Schema.SchemaMatchType.Latest, null, null);
            if (null == primarySchemaMetaDataSchema)
                throw ThrowingPolicy.Apply(new ECObjectsException.SchemaNotFound("Bentley_Standard_CustomAttributes.01.00"));
            IECClass primarySchemaMetaDataClass = primarySchemaMetaDataSchema[CustomAttributeAccessor];
            if (null == primarySchemaMetaDataClass)
                throw ThrowingPolicy.Apply(new ECObjectsException.ClassNotFound(CustomAttributeAccessor));

            IECInstance primarySchemaMetaData = primarySchemaMetaDataClass.CreateInstance();

            // Convert.ToString turns the flag into "True" or "False", which the reading
            // constructor turns back into the same bool.
            primarySchemaMetaData.SetAsString(ContainsUnitsPropertyAccessor, System.Convert.ToString(this.ContainsUnits));

            return primarySchemaMetaData;
        }

        #region Static Members

        public static string CustomAttributeAccessor
        {
            get
            {
                return "PrimarySchemaMetaData";
            }
        }

        /// <summary>
        /// Gets the name of the property to apply to the IECInstance twhen using the PrimarySchemaMetaData custom attribute to store the primary schema's containing units setting.
        /// </summary>
        public static string ContainsUnitsPropertyAccessor
        {
            get
            {
                return "ContainsUnits";
            }
        }

        #endregion
    }

    /// <summary>
    /// Derives from ProgrammerException. The single-string constructor passes the full schema name
    /// on as the exception message, and the protected constructor supports deserialization for the
    /// Serializable attribute.
    /// </summary>
    [Serializable]
    public class SupplementalSchemaMetaDataMissingException : ProgrammerException
    {
        public SupplementalSchemaMetaDataMissingException() { }
        public SupplementalSchemaMetaDataMissingException(string fullSchemaName) : base(fullSchemaName) { }
        public SupplementalSchemaMetaDataMissingException(string fullSchemaName, Exception innerException) : base(fullSchemaName, innerException) { }
        protected SupplementalSchemaMetaDataMissingException(
            System.Runtime.Serialization.SerializationInfo serializationInfo,
            System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
    }

    /// <summary>
    /// Derives from EnvironmentalException rather than ProgrammerException, and nothing in this
    /// code throws it.
    /// </summary>
    [Serializable]
    public class SchemaMergeException : EnvironmentalException
    {
        public SchemaMergeException() { }
        public SchemaMergeException(string message) : base(message) { }
        public SchemaMergeException(string message, Exception innerException) : base(message, innerException) { }
        protected SchemaMergeException(
            System.Runtime.Serialization.SerializationInfo serializationInfo,
            System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
    }
}
