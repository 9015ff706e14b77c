using System;
using System.Collections.Generic;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System.Collections;
using Bentley.ECObjects.Standards;
using BI = Bentley.ECObjects.Instance;
using Bentley.Collections;
using System.Globalization;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Attaches and retrieves the PreviousNameCollection associated with a schema, class or property.
    /// </summary>
    public class PreviousNameCollectionAccessor : NamedValueAccessor<PreviousNameCollectionAccessor, PreviousNameCollection>
        {
        /// <summary>
        /// Obtains an associated or attached collection of previous names for a named schema element.
        /// </summary>
        public static PreviousNameCollection ObtainPreviousNames (IECSchema ecSchema)
            {
            // Gets the collection already associated with the schema, or creates one and
            // associates it, so repeated calls return the stored collection.
            PreviousNameCollection previousNames = null;
            if (!TryGetFrom (ecSchema, out previousNames))
                {
                previousNames = new PreviousNameCollection (ecSchema);
                SetIn (ecSchema, previousNames);
                }

            return previousNames;
            }

        /// <summary>
        /// Obtains an associated or attached collection of previous names for a named schema element.
        /// </summary>
        public static PreviousNameCollection ObtainPreviousNames (IECClass ecClass)
            {
            PreviousNameCollection previousNames = null;
            if (!TryGetFrom (ecClass, out previousNames))
                {
                previousNames = new PreviousNameCollection (ecClass);
                SetIn (ecClass, previousNames);
                }

            return previousNames;
            }

        /// <summary>
        /// Obtains an associated or attached collection of previous names for a named schema element.
        /// </summary>
        public static PreviousNameCollection ObtainPreviousNames (IECProperty ecProperty)
            {
            PreviousNameCollection previousNames = null;
            if (!TryGetFrom (ecProperty, out previousNames))
                {
                previousNames = new PreviousNameCollection (ecProperty);
                SetIn (ecProperty, previousNames);
                }

            return previousNames;
            }
        }
    /// <summary>
    /// Encapsulates the conventions direct code should use when marking a class or
    /// property with a past name and past time(s) at which this identifier was used.
    /// </summary>
    public class PreviousNameCollection : IEnumerable<PreviousName>
        {
        /// <summary>
        /// Wraps the PreviousNameArray custom attribute. The entry list mirrors its PreviousNames
        /// array in order, and the PreviousNameAlreadySaved flag guards against adding more than
        /// one entry.
        /// </summary>
        private static IECClass s_PreviousNameCollection = (IECClass)StandardSchemas.Bentley_Standard_CustomAttributes ["PreviousNameArray"];
        private BI.IECInstance m_previousNames;
        private IECArrayValue m_previousNamesArray;
        private IECPropertyValue m_previousNameAlreadySaved;
        private List<PreviousName> m_previousNameEntries;

        public static IECClass ECClass
            {
            get { return s_PreviousNameCollection; }
            }
        public static string ECClassName
            {
            get { return s_PreviousNameCollection.Name; }
            }

        /// <summary>
        /// Constructs that adapter based on an IECCustomAttributeContainer, attaching a new collection
        /// to that container if none is found.
        /// </summary>
        public PreviousNameCollection (IECCustomAttributeContainer container)
            {
            if (null == container)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("container"));
            // For a property, the third argument is true; for a schema or class it is false.
            // TryGetPreviousNames below also passes true for classes.
            m_previousNames = ECInstanceBackedObject.GetInstanceFromContainer (container, s_PreviousNameCollection, container is IECProperty);
            if (null == m_previousNames)
                {
                m_previousNames = s_PreviousNameCollection.CreateInstance ();
                // The new attribute is attached immediately, so entries added later are stored on
                // the container.
                container.SetCustomAttribute (m_previousNames);
                }
            CreatePreviousNameEntriesFromArray ();
            }

        /// <summary>
        /// Constructs that adapter around an existing previous name array instance.
        /// </summary>
        public PreviousNameCollection (IECInstance previousNameCollection)
            {
            if (null == previousNameCollection)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("previousNameCollection"));
            if (!ECClassHelper.AreEqual (s_PreviousNameCollection, previousNameCollection.ClassDefinition))
                {
                throw ThrowingPolicy.Apply (new ProgrammerException (string.Format (CultureInfo.CurrentCulture, "Expected the class '{0}' but got '{1}'",
                s_PreviousNameCollection.Name,
                previousNameCollection.ClassDefinition.Name)));
                }
            m_previousNames = previousNameCollection;
            CreatePreviousNameEntriesFromArray ();
            }

        private void CreatePreviousNameEntriesFromArray ()
            {
            m_previousNameEntries = new List<PreviousName> ();
            m_previousNamesArray = m_previousNames ["PreviousNames"] as IECArrayValue;
            // The flag's property value is cached here because PreviousNameAlreadySaved reads and
            // writes it directly, without a lazy lookup.
            m_previousNameAlreadySaved = m_previousNames ["PreviousNameAlreadySaved"];
            foreach (IECPropertyValue prop in m_previousNamesArray)
                {
                IECStructValue sval = prop as IECStructValue;
                m_previousNameEntries.Add (new PreviousName (sval));
                }
            }

        /// <summary>
        /// True if any entry carries the given schema full name key.
        /// </summary>
        public bool ContainsKey (string schemaFullNameKey)
            {
            foreach (PreviousName previousName in m_previousNameEntries)
                {
                // The comparison is ordinal and case-sensitive. A null key matches an entry whose
                // key is unset.
                if (string.Equals (schemaFullNameKey, previousName.SchemaFullNameKey))
                    return true;
                }
            return false;
            }

        /// <summary>
        /// True if any entry that is not new in this version has the given old name.
        /// </summary>
        public bool Contains (string name)
            {
            foreach (PreviousName previousName in m_previousNameEntries)
                {
                // Entries flagged as new in this version are skipped, so their OldName never
                // counts as a past name.
                if (previousName.IsNewInThisVersion)
                    continue;
                if (string.Equals (name, previousName.OldName))
                    return true;
                }
            return false;
            }

        /// <summary>
        /// Adds an entry unless one has already been saved; returns whether an entry was added.
        /// </summary>
        public bool AddPreviousNameEntry (string oldName, string schemaFullNameKey, bool isNewInThisVersion)
            {
            PreviousName entry = null;
            // At most one entry can be added while the flag is set. Every later call returns false
            // and leaves the array unchanged until the flag is cleared.
            if (!this.PreviousNameAlreadySaved)
                {
                // The array element is appended before the list entry so both keep the same index.
                IECStructValue sval = m_previousNamesArray.Add () as IECStructValue;
                entry = new PreviousName (sval);
                m_previousNameEntries.Add (entry);
                entry.OldName = oldName;
                entry.SchemaFullNameKey = schemaFullNameKey;
                entry.IsNewInThisVersion = isNewInThisVersion;
                // Setting the flag after the values are written records that this collection has
                // already received its entry.
                this.PreviousNameAlreadySaved = true;
                return true;
                }
            return false;
            }

        /// <summary>
        /// Whether a previous name entry has already been added.
        /// </summary>
        public bool PreviousNameAlreadySaved
            {
            get
                {
                return BI.ECInstanceHelper.GetPropertyBoolValue (m_previousNameAlreadySaved, false);
                }
            set
                {
                m_previousNameAlreadySaved.NativeValue = value;
                }
            }

        /// <summary>
        /// Attempts to construct this type around an IECCustomAttributeContainer, return as much as that IECCustomAttributeContainer reveals
        /// about its previous name history.
        /// </summary>
        public static bool TryGetPreviousNames (IECCustomAttributeContainer container, out PreviousNameCollection previousNames)
            {
            if (null == container)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("container"));
            // Unlike the constructor, this passes true for classes as well as properties. It never
            // attaches a new attribute and returns false when none is found.
            BI.IECInstance backingInstance = ECInstanceBackedObject.GetInstanceFromContainer (container, s_PreviousNameCollection, container is IECProperty || container is IECClass);
            if (null == backingInstance)
                {
                previousNames = null;
                return false;
                }
            previousNames = new PreviousNameCollection (backingInstance);
            return true;
            }

        internal IList<PreviousName> Entries
            {
            get { return this.m_previousNameEntries; }
            }

        /// <summary>
        /// Two nulls are equal, and one null is not. Otherwise the collections must have the same
        /// flag and the same entries in the same order; an order difference alone makes them
        /// unequal.
        /// </summary>
        public static bool AreEqual (PreviousNameCollection collectionA, PreviousNameCollection collectionB)
            {
            if (null == collectionA && null == collectionB)
                {
                return true;
                }
            if (null == collectionA || null == collectionB)
                {
                return false;
                }
            if (collectionA.PreviousNameAlreadySaved != collectionB.PreviousNameAlreadySaved)
                {
                return false;
                }
            if (collectionA.Entries.Count != collectionB.Entries.Count)
                {
                return false;
                }
            for (int i = 0; i < collectionA.Entries.Count; i++)
                {
                if (!PreviousName.AreEqual (collectionA.Entries [i], collectionB.Entries [i]))
                    {
                    return false;
                    }
                }

            return true;
            }

        public IEnumerator<PreviousName> GetEnumerator ()
            {
            foreach (PreviousName prevName in m_previousNameEntries)
                yield return prevName;
            }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
            {
            return GetEnumerator ();
            }
        }
    }
