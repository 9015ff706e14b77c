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
    public partial class PreviousNameCollectionAccessor : NamedValueAccessor<PreviousNameCollectionAccessor, PreviousNameCollection>
        {
        }
    /// <summary>
    /// Encapsulates the conventions direct code should use when marking a class or
    /// property with a past name and past time(s) at which this identifier was used.
    /// </summary>
    public partial class PreviousNameCollection : IEnumerable<PreviousName>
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

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
            {
            return GetEnumerator ();
            }
        }
    }
