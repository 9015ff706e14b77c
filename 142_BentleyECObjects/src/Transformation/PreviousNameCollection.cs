using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;
using System.Globalization;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Attaches a PreviousNameCollection to a schema, class or property as a named value.
    /// </summary>
    public partial class PreviousNameCollectionAccessor : NamedValueAccessor<PreviousNameCollectionAccessor, PreviousNameCollection>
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
    public partial class PreviousNameCollection : IEnumerable<PreviousName>, IEnumerable
        {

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

        #region IEnumerable<PreviousName> Members

        public IEnumerator<PreviousName> GetEnumerator ()
            {
            foreach (PreviousName previousName in m_previousNameEntries)
                yield return previousName;
            }

        #endregion
        #region IEnumerable Members

        #endregion
        }
    }
