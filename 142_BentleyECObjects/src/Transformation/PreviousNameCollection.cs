using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;
using System.Globalization;
using Bentley.ECObjects.XPath;
using Bentley.ECObjects.Schema.ObjectModel;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Attaches a PreviousNameCollection to a schema, class or property as a named value.
    /// </summary>
    public class PreviousNameCollectionAccessor : NamedValueAccessor<PreviousNameCollectionAccessor, PreviousNameCollection>
        {
        /// <summary>
        /// Gets the previous names attached to the schema, creating and attaching them if none are there.
        /// </summary>
        public static PreviousNameCollection ObtainPreviousNames (IECSchema ecSchema)
            {
            // Each ObtainPreviousNames overload returns the cached named value if one is there.
            // Otherwise it builds the collection, which may also create the custom attribute, and
            // caches it on the item.
            PreviousNameCollection previousNames = null;
            if (!TryGetFrom (ecSchema, out previousNames))
                {
                previousNames = new PreviousNameCollection ((IECCustomAttributeContainer) ecSchema);
                SetIn (ecSchema, previousNames);
                }

            return previousNames;
            }

        /// <summary>
        /// Gets the previous names attached to the class, creating and attaching them if none are there.
        /// </summary>
        public static PreviousNameCollection ObtainPreviousNames (IECClass ecClass)
            {
            PreviousNameCollection previousNames = null;
            if (!TryGetFrom (ecClass, out previousNames))
                {
                previousNames = new PreviousNameCollection ((IECCustomAttributeContainer) ecClass);
                SetIn (ecClass, previousNames);
                }

            return previousNames;
            }

        /// <summary>
        /// Gets the previous names attached to the property, creating and attaching them if none are there.
        /// </summary>
        public static PreviousNameCollection ObtainPreviousNames (IECProperty ecProperty)
            {
            PreviousNameCollection previousNames = null;
            if (!TryGetFrom (ecProperty, out previousNames))
                {
                previousNames = new PreviousNameCollection ((IECCustomAttributeContainer) ecProperty);
                SetIn (ecProperty, previousNames);
                }

            return previousNames;
            }
        }

    /// <summary>
    /// Facilitates the ability to map from one version of a schema to a newer one. Generally you won't have to create this class and you can simply 
    /// obtain it for an IECSchema, IECClass, or IECProperty via PreviousNameCollectionAccessor.ObtainPreviousNames.
    /// Think about a previous name as being a map from one version of a schema to 
    /// another schema version and not just a historic list names.
    /// </summary>
    public class PreviousNameCollection : IEnumerable<PreviousName>, IEnumerable
        {
        /// <summary>
        /// Class of the custom attribute that holds the PreviousNames array and the
        /// PreviousNameAlreadySaved flag.
        /// </summary>
        static IECClass s_PreviousNameCollection = StandardSchemas.Bentley_Standard_CustomAttributes["PreviousNameArray"];

        IECInstance m_previousNames;
        IECArrayValue m_previousNamesArray;
        IECPropertyValue m_previousNameAlreadySaved;

        List<PreviousName> m_previousNameEntries;

        public static IECClass ECClass
            {
            get
                {
                return s_PreviousNameCollection;
                }
            }

        /// <summary>
        /// The name of the IECClass that represents a PreviousNameArray instance.
        /// </summary>
        public static string ECClassName
            {
            get
                {
                return s_PreviousNameCollection.Name;
                }
            }

        public PreviousNameCollection (IECCustomAttributeContainer container)
            {
            if (null == container)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("container"));

            // Only properties search base containers, so a property can pick up previous names
            // defined on the property it overrides. Schemas and classes use only their own
            // attribute.
            m_previousNames = ECInstanceBackedObject.GetInstanceFromContainer (container, s_PreviousNameCollection, (container is IECProperty));

            // When no attribute is found, a new one is created and attached to the container, so
            // constructing this collection changes the container.
            if (null == m_previousNames)
                {
                m_previousNames = s_PreviousNameCollection.CreateInstance ();
                container.SetCustomAttribute (m_previousNames);
                }

            CreatePreviousNameEntriesFromArray ();
            }

        /// <summary>
        /// Constructs a PreviousNameCollection out of the supplied PreviousNameArray instance.
        /// </summary>
        /// <param name="previousNameCollection">must be a PreviousNameArray IECInstance.</param>
        public PreviousNameCollection (IECInstance previousNameCollection)
            {
            if (null == previousNameCollection)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("previousNameCollection"));

            if (!ECClassHelper.AreEqual (s_PreviousNameCollection, previousNameCollection.ClassDefinition))
                throw ThrowingPolicy.Apply (new ProgrammerException (string.Format (CultureInfo.CurrentCulture, "Expected the class '{0}' but got '{1}'", s_PreviousNameCollection.Name, previousNameCollection.ClassDefinition.Name)));

            m_previousNames = previousNameCollection;
            CreatePreviousNameEntriesFromArray ();
            }

        void CreatePreviousNameEntriesFromArray ()
            {
            m_previousNameEntries = new List<PreviousName> ();

            // Convert the property values for the entries we've made to staticly typed objects.
            m_previousNamesArray = m_previousNames["PreviousNames"] as IECArrayValue;
            // The flag value is read once and kept; the PreviousNameAlreadySaved property reads
            // and writes it directly.
            m_previousNameAlreadySaved = m_previousNames["PreviousNameAlreadySaved"];
            foreach (IECPropertyValue previousNamePropertyValue in m_previousNamesArray)
                {
                IECStructValue structPreviousNameValue = previousNamePropertyValue as IECStructValue;
                m_previousNameEntries.Add (new PreviousName (structPreviousNameValue));
                }
            }

        /// <summary>
        /// Exact, case-sensitive match on the schema version key across all entries.
        /// </summary>
        public bool ContainsKey (string schemaFullNameKey)
            {
            foreach (PreviousName previousName in m_previousNameEntries)
                {
                if (String.Equals (schemaFullNameKey, previousName.SchemaFullNameKey))
                    return true;
                }

            return false;
            }

        /// <summary>
        /// Returns true if an entry that is not new in this version has the given old name.
        /// </summary>
        /// <param name="name">The old name to look for.</param>
        /// <returns>True if the name was found.</returns>
        public bool Contains (string name)
            {
            foreach (PreviousName previousName in m_previousNameEntries)
                {
                // Entries marked new in this version are skipped, since they record no real
                // earlier name.
                if (!previousName.IsNewInThisVersion
                    && String.Equals (name, previousName.OldName))
                    return true;
                }

            return false;
            }

        /// <summary>
        /// Adds a previous name entry unless one has already been saved.
        /// </summary>
        /// <param name="oldName">The old name.</param>
        /// <param name="schemaFullNameKey">The key of the schema version.</param>
        /// <param name="isNewInThisVersion">Whether the item is new in this version.</param>
        /// <returns>True if the entry was added.</returns>
        public bool AddPreviousNameEntry (string oldName, string schemaFullNameKey, bool isNewInThisVersion)
            {
            PreviousName previousName = null;
            // Only one entry can be added per collection. After the first add sets the flag, every
            // later call returns false and adds nothing.
            if (!PreviousNameAlreadySaved)
                {
                // The array slot is appended before the wrapper is made, so the wrapper's setters
                // write into the persisted array.
                IECStructValue structPreviousNameValue = m_previousNamesArray.Add () as IECStructValue;
                previousName = new PreviousName (structPreviousNameValue);

                m_previousNameEntries.Add (previousName);

                previousName.OldName = oldName;
                previousName.SchemaFullNameKey = schemaFullNameKey;
                previousName.IsNewInThisVersion = isNewInThisVersion;

                // The flag is set last, after the entry is fully populated.
                PreviousNameAlreadySaved = true;

                return true;
                }
            return false;
            }

        public bool PreviousNameAlreadySaved
            {
            get
                {
                return ECInstanceHelper.GetPropertyBoolValue (m_previousNameAlreadySaved, false);
                }

            set
                {
                m_previousNameAlreadySaved.NativeValue = value;
                }
            }

        /// <summary>
        /// Gets the previous names attached to the container, if there are any.
        /// </summary>
        /// <param name="container">The schema, class or property to look on.</param>
        /// <param name="previousNames">The previous names found, or null.</param>
        /// <returns>True if previous names were found.</returns>
        public static bool TryGetPreviousNames (IECCustomAttributeContainer container, out PreviousNameCollection previousNames)
            {
            if (null == container)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("container"));

            // Looks up the attribute the same way as the container constructor, including base
            // lookup for properties only. It never creates or attaches an attribute.
            IECInstance previousNames_Object = ECInstanceBackedObject.GetInstanceFromContainer (container, s_PreviousNameCollection, (container is IECProperty));

            if (null == previousNames_Object)
                {
                previousNames = null;
                return false;
                }

            previousNames = new PreviousNameCollection (previousNames_Object);

            return true;
            }

        #region IEnumerable<PreviousName> Members

        public IEnumerator<PreviousName> GetEnumerator ()
            {
            foreach (PreviousName previousName in m_previousNameEntries)
                yield return previousName;
            }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator ()
            {
            return GetEnumerator ();
            }

        #endregion
        }

    /// <summary>
    /// An entry of a PreviousNameCollection: the old name of a metadata entry (class, relationship, schema, property) and the schema version it belongs to.
    /// </summary>
    public class PreviousName : ECInstanceBackedObject
        {
        IECPropertyValue m_oldNameProp;
        IECPropertyValue m_schemaFullNameKeyProp;
        IECPropertyValue m_dateProp;
        IECPropertyValue m_isNewInThisVersionProp;

        static IECClass s_previousNameAttribute = StandardSchemas.Bentley_Standard_CustomAttributes["PreviousName"];

        internal static IECClass ECClass
            {
            get
                {
                return s_previousNameAttribute;
                }
            }

        internal static string ECClassName
            {
            get
                {
                return s_previousNameAttribute.Name;
                }
            }

        /// <summary>
        /// Creates a PreviousName based on the contained instance. 
        /// </summary>
        /// <param name="previousNameEntry">must be a PreviousName struct value.</param>
        public PreviousName (IECNamedValueContainer previousNameEntry)
            {
            if (null == previousNameEntry)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("previousNameEntry"));

            if (!ECClassHelper.AreEqual (s_previousNameAttribute, previousNameEntry.ClassDefinition))
                throw ThrowingPolicy.Apply (new ProgrammerException (string.Format (CultureInfo.CurrentCulture, "Expected the class '{0}' but got '{1}'", s_previousNameAttribute.Name, previousNameEntry.ClassDefinition.Name)));

            m_backingInstance = previousNameEntry;
            }

        /// <summary>
        /// The old name.
        /// </summary>
        public string OldName
            {
            get
                {
                // No default is given here. The value comes straight from StringValue, unlike
                // SchemaFinalizationInfo.SchemaFullNameKey, which falls back to null.
                return GetProperty (ref m_oldNameProp, "OldName").StringValue;
                }
            set
                {
                GetProperty (ref m_oldNameProp, "OldName").StringValue = value;
                }
            }

        /// <summary>
        /// The key of the schema version the old name belongs to.
        /// </summary>
        public string SchemaFullNameKey
            {
            get
                {
                return GetProperty (ref m_schemaFullNameKeyProp, "SchemaFullNameKey").StringValue;
                }
            set
                {
                GetProperty (ref m_schemaFullNameKeyProp, "SchemaFullNameKey").StringValue = value;
                }
            }

        /// <summary>
        /// The date at which this change was made.
        /// </summary>
        public DateTime Date
            {
            get
                {
                // Direct cast. The getter throws if Date was never set to a DateTime.
                return (DateTime) GetProperty (ref m_dateProp, "Date").NativeValue;
                }
            set
                {
                GetProperty (ref m_dateProp, "Date").NativeValue = value;
                }
            }

        /// <summary>
        /// Whether the item is new in this version.
        /// </summary>
        public bool IsNewInThisVersion
            {
            get
                {
                return ECInstanceHelper.GetPropertyBoolValue (GetProperty (ref m_isNewInThisVersionProp, "IsNewInThisVersion"), false);
                }
            set
                {
                GetProperty (ref m_isNewInThisVersionProp, "IsNewInThisVersion").NativeValue = value;
                }
            }
        }
    }
