using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Text;

using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// A schema built in memory or read from ECSchema XML: a named, versioned collection of classes with custom
    /// attributes. Classes are looked up by name; the referenced schemas follow from what the classes use.
    /// </summary>
    [Serializable, DebuggerDisplay ("ECSchema: {FullName}")]
    public class ECSchema : ECCustomAttributeContainer, IECSchema, IHaveResources, IECNamedDisplayLabelDefined
        {
        const string PreferredEncodingKey = "ECSchema.PreferredEncoding";
        const string AllowOverridingArraysKey = "AllowOverridingArrays";

        string m_name;
        string m_displayLabel;
        string m_description;
        string m_namespacePrefix;
        int m_versionMajor;
        int m_versionMinor;
        bool m_isSupplemented;
        SupplementalSchemaInfo m_supplementalInfo;
        [NonSerialized]
        ResourceManager m_resourceManager;

        // Classes in the order they were added, plus a lookup by name.
        readonly List<IECClass> m_classes = new List<IECClass> ();
        readonly Dictionary<string, IECClass> m_classesByName = new Dictionary<string, IECClass> (StringComparer.Ordinal);

        OptimizedDictionary<object> m_extendedData;

        /// <summary>
        /// Creates an empty schema.
        /// </summary>
        /// <param name="schemaName">A valid EC name.</param>
        /// <param name="versionMajor">The major version.</param>
        /// <param name="versionMinor">The minor version.</param>
        /// <param name="namespacePrefix">The prefix other schemas use for this one; may be null.</param>
        public ECSchema (string schemaName, int versionMajor, int versionMinor, string namespacePrefix)
            {
            ECNameValidation.Validate (schemaName);
            m_name = schemaName;
            m_versionMajor = versionMajor;
            m_versionMinor = versionMinor;
            m_namespacePrefix = namespacePrefix;
            }

        /// <summary>
        /// Creates an empty schema without a namespace prefix.
        /// </summary>
        public ECSchema (string schemaName, int versionMajor, int versionMinor)
            : this (schemaName, versionMajor, versionMinor, null)
            {
            }

        #region names and version

        /// <summary>Gets or sets the name; it must be a valid EC name.</summary>
        public virtual string Name
            {
            get { return m_name; }
            set
                {
                ECNameValidation.Validate (value);
                m_name = value;
                }
            }

        /// <summary>Gets the full name, "Name.MM.mm".</summary>
        public virtual string FullName
            {
            get { return ECObjects.FormatFullSchemaName (m_name, m_versionMajor, m_versionMinor); }
            }

        /// <summary>Gets or sets the major version.</summary>
        public virtual int VersionMajor
            {
            get { return m_versionMajor; }
            set { m_versionMajor = value; }
            }

        /// <summary>Gets or sets the minor version.</summary>
        public virtual int VersionMinor
            {
            get { return m_versionMinor; }
            set { m_versionMinor = value; }
            }

        /// <summary>Gets or sets the namespace prefix.</summary>
        public virtual string NamespacePrefix
            {
            get { return m_namespacePrefix; }
            set { m_namespacePrefix = value; }
            }

        /// <summary>
        /// Gets or sets the display label: a localized label if the schema has one, else the label set, else the
        /// decoded name.
        /// </summary>
        public virtual string DisplayLabel
            {
            get
                {
                string localized = GetLocalizedString (SchemaResourceStringFormater.FormatSchemaDisplayLabel (FullName));
                if (!string.IsNullOrEmpty (localized))
                    return localized;

                if (!string.IsNullOrEmpty (m_displayLabel))
                    return m_displayLabel;

                string label = m_name;
                ECNameValidation.DecodeFromValidName (ref label);
                return label;
                }
            set { m_displayLabel = value; }
            }

        /// <summary>Gets whether the display label was set explicitly.</summary>
        public virtual bool IsDisplayLabelDefined
            {
            get { return null != m_displayLabel; }
            }

        /// <summary>Gets or sets the description (a localized one wins).</summary>
        public virtual string Description
            {
            get
                {
                string localized = GetLocalizedString (SchemaResourceStringFormater.FormatSchemaDescription (FullName));
                return string.IsNullOrEmpty (localized) ? m_description : localized;
                }
            set { m_description = value; }
            }

        string GetLocalizedString (string key)
            {
            if (null == m_resourceManager)
                return null;
            try
                {
                return m_resourceManager.GetString (key);
                }
            catch (MissingManifestResourceException)
                {
                return null;
                }
            }

        /// <summary>Gets or sets the resource manager that localizes the strings of this schema.</summary>
        public virtual ResourceManager ResourceManager
            {
            get { return m_resourceManager; }
            set { m_resourceManager = value; }
            }

        /// <summary>Returns the full name.</summary>
        public override string ToString ()
            {
            return FullName;
            }

        #endregion

        #region supplementation

        /// <summary>Gets or sets whether supplemental schemas have been merged into this schema.</summary>
        public virtual bool IsSupplemented
            {
            get { return m_isSupplemented; }
            set { m_isSupplemented = value; }
            }

        /// <summary>Gets the information about the merged supplemental schemas, or null.</summary>
        public virtual SupplementalSchemaInfo SupplementalInformation
            {
            get { return m_supplementalInfo; }
            }

        /// <summary>Sets the information about the merged supplemental schemas.</summary>
        public virtual void SetSupplementalInfo (SupplementalSchemaInfo supplementalInfo)
            {
            m_supplementalInfo = supplementalInfo;
            }

        #endregion

        #region classes

        /// <summary>Returns the class of that name, or null if the schema has none.</summary>
        public virtual IECClass GetClass (string className)
            {
            if (null == className)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "className");

            IECClass ecClass;
            m_classesByName.TryGetValue (className, out ecClass);
            return ecClass;
            }

        /// <summary>
        /// Returns the class of that name from this schema; if it has none, from the schemas of base classes
        /// (BaseClasses), the directly referenced schemas (Referenced) or all schemas reachable through references
        /// (All), in the order found. Null if none has it.
        /// </summary>
        public virtual IECClass GetClass (string className, SchemaReferenceSearchType searchType)
            {
            IECClass ecClass = GetClass (className);
            if (null != ecClass || SchemaReferenceSearchType.Local == searchType)
                return ecClass;

            List<IECSchema> schemasToSearch = new List<IECSchema> ();
            if (SchemaReferenceSearchType.BaseClasses == searchType)
                {
                foreach (IECClass localClass in m_classes)
                    if (null != localClass.BaseClasses)
                        foreach (IECClass baseClass in localClass.BaseClasses)
                            AddReference (schemasToSearch, baseClass.Schema);
                }
            else
                {
                schemasToSearch.AddRange (GetReferencedSchemas ());
                // For All, the list grows while it is walked, so references of references are searched too.
                for (int i = 0; SchemaReferenceSearchType.All == searchType && i < schemasToSearch.Count; i++)
                    foreach (IECSchema reference in schemasToSearch[i].GetReferencedSchemas ())
                        AddReference (schemasToSearch, reference);
                }

            foreach (IECSchema schema in schemasToSearch)
                if (null != (ecClass = schema.GetClass (className)))
                    return ecClass;
            return null;
            }

        /// <summary>Gets the class of that name, or null if the schema has none.</summary>
        public virtual IECClass this[string className]
            {
            get { return GetClass (className); }
            }

        /// <summary>Enumerates the classes in the order they were added.</summary>
        public IEnumerator<IECClass> GetEnumerator ()
            {
            return m_classes.GetEnumerator ();
            }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
            {
            return GetEnumerator ();
            }

        /// <summary>Returns all classes in the order they were added.</summary>
        public virtual IECClass[] GetClasses ()
            {
            return m_classes.ToArray ();
            }

        IECClass[] SelectClasses (Predicate<IECClass> match)
            {
            return m_classes.FindAll (match).ToArray ();
            }

        /// <summary>Returns the domain classes (those that can be instantiated).</summary>
        public virtual IECClass[] GetDomainClasses ()
            {
            return SelectClasses (c => c.IsDomainClass);
            }

        /// <summary>Returns the struct classes.</summary>
        public virtual IECClass[] GetStructs ()
            {
            return SelectClasses (c => c.IsStruct);
            }

        /// <summary>Returns the custom attribute classes.</summary>
        public virtual IECClass[] GetCustomAttributeClasses ()
            {
            return SelectClasses (c => c.IsCustomAttribute);
            }

        /// <summary>Returns the relationship classes.</summary>
        public virtual IECRelationshipClass[] GetRelationshipClasses ()
            {
            List<IECRelationshipClass> relationships = new List<IECRelationshipClass> ();
            foreach (IECClass ecClass in m_classes)
                {
                IECRelationshipClass relationship = ecClass as IECRelationshipClass;
                if (null != relationship)
                    relationships.Add (relationship);
                }
            return relationships.ToArray ();
            }

        /// <summary>
        /// Returns the relationship classes that support ecClass at endPoint (Either/Both: at one end / at both ends).
        /// A non-null otherEndClass must be supported by the opposite end; a non-null baseRelationshipClass must be
        /// a base of (or the same as) the relationship.
        /// </summary>
        public virtual IECRelationshipClass[] GetRelationshipClasses (IECClass ecClass, RelationshipEndpoint endPoint, IECClass otherEndClass, IECRelationshipClass baseRelationshipClass)
            {
            if (null == ecClass)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "ecClass");

            List<IECRelationshipClass> relationships = new List<IECRelationshipClass> ();
            foreach (IECRelationshipClass relationship in GetRelationshipClasses ())
                {
                if (null != baseRelationshipClass && !relationship.Is (baseRelationshipClass))
                    continue;

                bool atSource = relationship.Source.SupportsClass (ecClass);
                bool atTarget = relationship.Target.SupportsClass (ecClass);
                bool matches;
                switch (endPoint)
                    {
                    case RelationshipEndpoint.Source:
                        matches = atSource && (null == otherEndClass || relationship.Target.SupportsClass (otherEndClass));
                        break;
                    case RelationshipEndpoint.Target:
                        matches = atTarget && (null == otherEndClass || relationship.Source.SupportsClass (otherEndClass));
                        break;
                    case RelationshipEndpoint.Both:
                        matches = atSource && atTarget;
                        break;
                    default:
                        matches = (atSource && (null == otherEndClass || relationship.Target.SupportsClass (otherEndClass)))
                               || (atTarget && (null == otherEndClass || relationship.Source.SupportsClass (otherEndClass)));
                        break;
                    }

                if (matches)
                    relationships.Add (relationship);
                }
            return relationships.ToArray ();
            }

        /// <summary>Gets the number of classes.</summary>
        public virtual int ClassCount
            {
            get { return m_classes.Count; }
            }

        /// <summary>
        /// Adds a class; the class then belongs to this schema. A class of the same name must not exist yet.
        /// </summary>
        public virtual void AddClass (IECClass ecClass)
            {
            if (null == ecClass)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "ecClass");

            if (m_classesByName.ContainsKey (ecClass.Name))
                throw new ECObjectsException.DuplicateClassInSchema (ecClass.Name);

            ECClass ownedClass = ecClass as ECClass;
            if (null != ownedClass)
                ownedClass.SetSchema (this);
            else if (null != ecClass.Schema && ecClass.Schema != this)
                throw new ECObjectsException.ArgumentError ("ClassBelongsToSchema", ecClass.Name, ecClass.Schema.Name);

            m_classes.Add (ecClass);
            m_classesByName.Add (ecClass.Name, ecClass);
            }

        /// <summary>Removes a class from this schema (does nothing if the class isn't in it).</summary>
        public virtual void RemoveClass (IECClass ecClass)
            {
            if (null == ecClass)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "ecClass");

            if (m_classes.Remove (ecClass))
                m_classesByName.Remove (ecClass.Name);
            }

        /// <summary>Re-keys a class of this schema whose name is about to change from oldName to newName.</summary>
        public virtual void ClassRenamed (string oldName, string newName)
            {
            IECClass ecClass;
            if (null == oldName || !m_classesByName.TryGetValue (oldName, out ecClass))
                return;

            if (m_classesByName.ContainsKey (newName))
                throw new ECObjectsException.DuplicateClassInSchema (newName);

            m_classesByName.Remove (oldName);
            m_classesByName.Add (newName, ecClass);
            }

        #endregion

        #region references

        /// <summary>
        /// Returns the other schemas this schema uses: schemas of base classes, of struct and struct-array property
        /// types, of relationship constraint classes and of custom attributes, plus those listed explicitly by
        /// <see cref="ExplicitSchemaReferenceListAccessor"/>. Each appears once, in the order first found.
        /// </summary>
        public virtual IECSchema[] GetReferencedSchemas ()
            {
            List<IECSchema> references = new List<IECSchema> ();

            List<IECSchema> explicitReferences;
            if (NamedValueAccessor<ExplicitSchemaReferenceListAccessor, List<IECSchema>>.TryGetFrom (this, out explicitReferences))
                foreach (IECSchema schema in explicitReferences)
                    AddReference (references, schema);

            AddCustomAttributeReferences (references, this);
            foreach (IECClass ecClass in m_classes)
                {
                if (null != ecClass.BaseClasses)
                    foreach (IECClass baseClass in ecClass.BaseClasses)
                        AddReference (references, baseClass.Schema);

                AddCustomAttributeReferences (references, ecClass);

                IEnumerator<IECProperty> properties = ecClass.GetEnumerator (false);
                while (properties.MoveNext ())
                    {
                    IECProperty property = properties.Current;
                    IECType type = property.Type;
                    IECArrayType arrayType = type as IECArrayType;
                    if (null != arrayType)
                        type = arrayType.ElementType;
                    IECClass structClass = type as IECClass;
                    if (null != structClass)
                        AddReference (references, structClass.Schema);
                    AddCustomAttributeReferences (references, property);
                    }

                IECRelationshipClass relationship = ecClass as IECRelationshipClass;
                if (null != relationship)
                    foreach (IECRelationshipConstraint constraint in new IECRelationshipConstraint[] { relationship.Source, relationship.Target })
                        {
                        foreach (IECRelationshipConstraintClass constraintClass in constraint.GetClasses ())
                            if (null != constraintClass.Class)
                                AddReference (references, constraintClass.Class.Schema);
                        AddCustomAttributeReferences (references, constraint);
                        }
                }
            return references.ToArray ();
            }

        void AddReference (List<IECSchema> references, IECSchema schema)
            {
            if (null == schema || ReferenceEquals (schema, this) || references.Contains (schema))
                return;
            references.Add (schema);
            }

        void AddCustomAttributeReferences (List<IECSchema> references, IECCustomAttributeContainer container)
            {
            IECInstance[] customAttributes = container.GetPrimaryCustomAttributes ();
            if (null == customAttributes)
                return;
            foreach (IECInstance customAttribute in customAttributes)
                if (null != customAttribute.ClassDefinition)
                    AddReference (references, customAttribute.ClassDefinition.Schema);
            }

        #endregion

        #region statics

        /// <summary>
        /// Remembers the text encoding a schema was read with, so that it can be written back the same way.
        /// </summary>
        public static void SetPreferredEncoding (IECSchema schema, Encoding encoding)
            {
            if (null == schema)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "schema");
            schema.ExtendedDataValueSetter[PreferredEncodingKey] = encoding;
            }

        /// <summary>
        /// Gets the text encoding the schema was read with, or null.
        /// </summary>
        public static Encoding GetPreferredEncoding (IECSchema schema)
            {
            Encoding encoding;
            if (null == schema || !schema.ExtendedData.TryGetValueAs<Encoding> (PreferredEncodingKey, out encoding))
                return null;
            return encoding;
            }

        /// <summary>
        /// Returns true if the schema lets a property override an array property with a non-array one of a
        /// compatible type (and the reverse); that is the case when its extended data holds "AllowOverridingArrays" = true.
        /// </summary>
        public static bool SchemaAllowsOverridingArrays (IECSchema schema)
            {
            object allow;
            if (null == schema || !schema.ExtendedData.TryGetValueAs<object> (AllowOverridingArraysKey, out allow))
                return false;
            return allow is bool && (bool)allow;
            }

        #endregion

        #region extended data

        /// <summary>Adds or sets extended data (extra information that is not part of the ECSchema xml).</summary>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            get { return OptimizedDictionary<object>.GetToAddAndSetNamedValues (ref m_extendedData); }
            }

        /// <summary>Reads and removes extended data.</summary>
        public IReadAndRemoveNamedValues<object> ExtendedData
            {
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues (m_extendedData); }
            }

        #endregion

        /// <summary>
        /// Writes the schema, its custom attributes and its classes to output.
        /// </summary>
        public override void Dump (TextWriter output, string linePrefix)
            {
            if (null == output)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "output");
            if (null == linePrefix)
                linePrefix = "";

            output.WriteLine ("{0}IECSchema.FullName = <{1}>, NamespacePrefix = <{2}>", linePrefix, FullName, m_namespacePrefix);
            if (!string.IsNullOrEmpty (Description))
                output.WriteLine ("{0}Description:  {1}", linePrefix, Description);

            base.Dump (output, linePrefix + "  ");

            foreach (IECClass ecClass in m_classes)
                ecClass.Dump (output, linePrefix + "  ");
            }

        /// <summary>
        /// Trims the custom attribute lists of the schema and its classes.
        /// </summary>
        public override void TrimToSize ()
            {
            base.TrimToSize ();
            m_classes.TrimExcess ();
            foreach (IECClass ecClass in m_classes)
                {
                IECTrimToSize trimmer = ecClass as IECTrimToSize;
                if (null != trimmer)
                    trimmer.TrimToSize ();
                }
            }
        }
    }
