using System;
using System.Collections.Generic;
using System.Globalization;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;
using System.Collections;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// Provides access to the cached <see cref="PreviousNameCollection"/> of schemas, classes and properties.
    /// </summary>
    public class PreviousNameCollectionAccessor : NamedValueAccessor<PreviousNameCollectionAccessor, PreviousNameCollection>
    {
        /// <summary>
        /// Obtains previous name collection for the given schema.
        /// </summary>
        /// <param name="ecSchema">The schema from which the
        /// previous names are obtained.</param>
        /// <returns>Returns a valid <see cref="PreviousNameCollection"/> object.</returns>
        public static PreviousNameCollection ObtainPreviousNames(IECSchema ecSchema)
        {
            PreviousNameCollection collection = null;
            // The collection is cached on the schema the first time it is requested, so later
            // calls return the same object and edits are shared between callers.
            if (!TryGetFrom(ecSchema, out collection))
            {
                collection = new PreviousNameCollection(ecSchema);
                SetIn(ecSchema, collection);
            }

            return collection;
        }

        /// <summary>
        /// Obtains previous name collection for the given class.
        /// </summary>
        /// <param name="ecClass">The class from which the
        /// previous names are obtained.</param>
        /// <returns>Returns a valid <see cref="PreviousNameCollection"/> object.</returns>
        public static PreviousNameCollection ObtainPreviousNames(IECClass ecClass)
        {
            PreviousNameCollection collection = null;
            // Same caching as for schemas, keyed on this class object.
            if (!TryGetFrom(ecClass, out collection))
            {
                collection = new PreviousNameCollection(ecClass);
                SetIn(ecClass, collection);
            }

            return collection;
        }

        /// <summary>
        /// Obtains previous name collection for the given property.
        /// </summary>
        /// <param name="ecProperty">The property from which the
        /// previous names are obtained.</param>
        /// <returns>Returns a valid <see cref="PreviousNameCollection"/> object.</returns>
        public static PreviousNameCollection ObtainPreviousNames(IECProperty ecProperty)
        {
            PreviousNameCollection collection = null;
            // Same caching as for schemas, keyed on this property object.
            if (!TryGetFrom(ecProperty, out collection))
            {
                collection = new PreviousNameCollection(ecProperty);
                SetIn(ecProperty, collection);
            }

            return collection;
        }
    }

    /// <summary>
    /// A collection of PreviousNames that correspond to previous names an <see cref="IECClass"/> or <see cref="IECClass"/> had.
    /// </summary>
    public class PreviousNameCollection : IEnumerable<PreviousName>
    {

        /// <summary>
        /// Resolved once from the standard custom-attribute schema when the type is first used.
        /// </summary>
        static IECClass s_PreviousNameCollection = StandardSchemas.Bentley_Standard_CustomAttributes["PreviousNameArray"];
        IECInstance m_previousNames;
        IECArrayValue m_previousNamesArray;
        List<PreviousName> m_previousNameEntries;

        /// <summary>
        /// Returns the ECClass used for the change tracking array
        /// </summary>
        public static IECClass ECClass
        {
            get
            {
                return s_PreviousNameCollection;
            }
        }

        /// <summary>
        /// Returns the ECClass name used for the change tracking array
        /// </summary>
        public static string ECClassName
        {
            get
            {
                return s_PreviousNameCollection.Name;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviousNameCollection"/> class.
        /// Defaults to a new instance of a previous name field if an existing value could not be found.
        /// </summary>
        /// <param name="container">The container whose custom attributes are checked for previous name instance.</param>
        public PreviousNameCollection(IECCustomAttributeContainer container)
        {
            if (null == container)
                throw ThrowingPolicy.Apply(new ArgumentNullException("container"));

            m_previousNameEntries = new List<PreviousName>();
            // Reuses an existing PreviousNameArray attribute when there is one. Otherwise a new
            // empty one is attached to the container, so building this collection changes the
            // container.
            m_previousNames = GetChangeTrackingAttribute(container);

            if (null == m_previousNames)
            {
                m_previousNames = s_PreviousNameCollection.CreateInstance();
                container.SetCustomAttribute(m_previousNames);
            }

            // This assumes that all PreviousName instances keep the property name the same.
            m_previousNamesArray = ((IECValueContainer)m_previousNames)["PreviousNames"] as IECArrayValue;
            // The entry list mirrors the attribute's array at construction time. Later entries
            // must go through AddPreviousNameEntry to keep the two in step.
            CreatePreviousNameEntriesFromArray();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviousNameCollection"/> class.
        /// The specified instance is assumed to be a valid PreviousNameArray instance.
        /// </summary>
        /// <param name="previousNameCollection">An instance of the PreviousNameArray class.</param>
        public PreviousNameCollection(IECInstance previousNameCollection)
        {
            if (null == previousNameCollection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("previousNameCollection"));

            // Class identity is checked here, so a wrong instance fails at once and not later at
            // property access.
            if (!ECClassHelper.AreEqual(s_PreviousNameCollection, previousNameCollection.ClassDefinition as IECClass))
                throw ThrowingPolicy.Apply(new ProgrammerException(string.Format(CultureInfo.CurrentCulture, "Expected the class '{0}' but got '{1}'", s_PreviousNameCollection.Name, previousNameCollection.ClassDefinition.Name)));
            
            m_previousNames = previousNameCollection;
            m_previousNameEntries = new List<PreviousName>();
            // This assumes that all PreviousName instances keep the property name the same.
            m_previousNamesArray = ((IECValueContainer)previousNameCollection)["PreviousNames"] as IECArrayValue;
            
            CreatePreviousNameEntriesFromArray();
        }

        private void CreatePreviousNameEntriesFromArray()
        {
            // Each array element becomes one wrapper that reads and writes through to the
            // underlying struct value.
            foreach (IECPropertyValue arrayElement in m_previousNamesArray)
            {
                IECStructValue structValue = arrayElement as IECStructValue;
                m_previousNameEntries.Add(new PreviousName(structValue));
            }
        }

        /// <summary>
        /// Searches the collection for the first of the given names that is a previous name.
        /// </summary>
        /// <param name="possiblePreviousNames">Each string represents a possible old name.  The first entry that matches an old name in the collection will be returned.</param>
        /// <param name="selectedPreviousName">The strings in <paramref name="possiblePreviousNames"/> that was found in the collection.</param>
        /// <returns></returns>
        public bool TrySelectPreviousName(IEnumerable<string> possiblePreviousNames, out string selectedPreviousName)
        {
            selectedPreviousName = null;
            if (null == possiblePreviousNames)
                throw ThrowingPolicy.Apply(new ArgumentNullException("possiblePreviousNames"));

            // Entries are the outer loop, so the earliest stored entry decides the result, not the
            // order of the candidates. Names compare by ordinal case-sensitive equality. Empty
            // input returns false.
            foreach (PreviousName previousNameEntry in m_previousNameEntries)
            {
                foreach (string possiblePreviousName in possiblePreviousNames)
                {
                    if (string.Equals(previousNameEntry.OldName, possiblePreviousName))
                    {
                        selectedPreviousName = possiblePreviousName;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Adds a previous name entry unless one for the same version already exists.
        /// </summary>
        /// <param name="oldName">The old name.</param>
        /// <param name="oldVersionMajor">The old version major.</param>
        /// <param name="oldVersionMinor">The old version minor.</param>
        public void AddPreviousNameEntry(string oldName, int oldVersionMajor, int oldVersionMinor)
        {
            PreviousName entry = null;
            // At most one entry is kept per major.minor pair; a second call with the same version
            // is ignored, even if the name differs.
            if (!TryGetEntryMatchingVersion(oldVersionMajor, oldVersionMinor, out entry))
            {
                // Order of assignments here high light a bug in EditECInstance.
                IECStructValue structValue = m_previousNamesArray.Add() as IECStructValue;
                // The struct is appended to the instance array first and wrapped second, so the
                // wrapper writes its values straight into the stored attribute.
                entry = new PreviousName(structValue);
                m_previousNameEntries.Add(entry);
                entry.OldName = oldName;
                entry.OldVersionMajor = oldVersionMajor;
                entry.OldVersionMinor = oldVersionMinor;
            }
        }
        
        private bool TryGetEntryMatchingVersion(int versionMajor, int versionMinor, out PreviousName previousNameEntry)
        {
            foreach (PreviousName entry in m_previousNameEntries)
            {
                if (entry.Matches(versionMajor, versionMinor))
                {
                    previousNameEntry = entry;
                    return true;
                }
            }

            previousNameEntry = null;
            return false;
        }

        /// <summary>
        /// Tries to retrieve a PreviousName instance from the container.
        /// </summary>
        /// <param name="container">The container whose custom attributes are searched for a PreviousName instance.</param>
        /// <param name="previousNames">When this method returns, contains an instance of a PreviousName object if one is found, otherwise null. This parameter is passed uninitialized.</param>
        /// <returns>True if a PreviousName is found, otherwise false.</returns>
        public static bool TryGetPreviousNames(IECCustomAttributeContainer container, out PreviousNameCollection previousNames)
        {
            if (null == container)
                throw ThrowingPolicy.Apply(new ArgumentNullException("container"));

            // Unlike the container constructor, this never attaches a new attribute; a container
            // without one yields false.
            IECInstance attr = GetChangeTrackingAttribute(container);
            if (null == attr)
            {
                previousNames = null;
                return false;
            }

            previousNames = new PreviousNameCollection(attr);
            return true;
        }

        private static IECInstance GetChangeTrackingAttribute(IECCustomAttributeContainer container)
        {
            // A null attribute list is treated the same as no attribute.
            IList<IECInstance> attributes = container.GetCustomAttributeList();
            if (null == attributes)
                return null;

            foreach (IECInstance attribute in attributes)
            {
                if (ECClassHelper.AreEqual(s_PreviousNameCollection, attribute.ClassDefinition as IECClass))
                    return attribute;
            }

            return null;
        }

        internal bool TryGetMatchingEntry(string oldName, int oldMajor, int oldMinor, out PreviousName matchingNameEntry)
        {
            foreach (PreviousName previousName in this.m_previousNameEntries)
            {
                // Matches entries whose recorded version is at or after the given one. For
                // example, with 2.3 requested, 3.0 and 2.5 match, while 2.1 and 1.9 do not; the
                // name must then also match exactly.
                if (previousName.OldVersionMajor >= oldMajor)
                {
                    if (previousName.OldVersionMajor != oldMajor || previousName.OldVersionMinor >= oldMinor)
                    {
                        if (string.Equals(previousName.OldName, oldName))
                        {
                            matchingNameEntry = previousName;
                            return true;
                        }
                    }
                }
            }

            matchingNameEntry = null;
            return false;
        }
        #region IEnumerable<PreviousName> Members

        /// <summary>
        /// Returns a strongly typed enumerator of <see cref="PreviousName"/>
        /// </summary>
        public IEnumerator<PreviousName> GetEnumerator()
        {
            foreach (PreviousName previousName in m_previousNameEntries)
            {
                yield return previousName;
            }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An <see cref="T:System.Collections.IEnumerator"></see> object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// A class to represent a PreviousName custom attribute.
    /// </summary>
    public class PreviousName
    {
        static IECClass s_previousNameAttribute = StandardSchemas.Bentley_Standard_CustomAttributes["PreviousName"];
        IECNamedValueContainer m_previousNameEntry;
        IECPropertyValue m_oldNameProp;
        IECPropertyValue m_oldVersionMajorProp;
        IECPropertyValue m_oldVersionMinorProp;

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
        /// Initializes a new instance of the <see cref="PreviousName"/> class.
        /// </summary>
        /// <param name="previousNameEntry">A value from one of the properties on a PreviousNameCollection class instance.</param>
        public PreviousName(IECNamedValueContainer previousNameEntry)
        {
            if (null == previousNameEntry)
                throw ThrowingPolicy.Apply(new ArgumentNullException("previousNameEntry"));

            // Only struct values of the standard PreviousName class are accepted.
            if (!ECClassHelper.AreEqual(s_previousNameAttribute, previousNameEntry.ClassDefinition as IECClass))
                throw ThrowingPolicy.Apply(new ProgrammerException(string.Format(CultureInfo.CurrentCulture, "Expected the class '{0}' but got '{1}'", s_previousNameAttribute.Name, previousNameEntry.ClassDefinition.Name)));

            m_previousNameEntry = previousNameEntry;
        }

        /// <summary>
        /// Each property value is looked up once on first use and then reused for later reads and
        /// writes.
        /// </summary>
        private IECPropertyValue GetProperty(ref IECPropertyValue propertyValue, string accessor)
        {
            if (null == propertyValue)
                propertyValue = m_previousNameEntry[accessor];

            return propertyValue;
        }

        /// <summary>
        /// Gets or sets the old name.
        /// </summary>
        public string OldName
        {
            get
            {
                return GetProperty(ref m_oldNameProp, "OldName").StringValue;
            }
            set
            {
                GetProperty(ref m_oldNameProp, "OldName").StringValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the old version major.
        /// </summary>
        public int OldVersionMajor
        {
            get
            {
                return GetProperty(ref m_oldVersionMajorProp, "OldVersionMajor").IntValue;
            }
            set
            {
                GetProperty(ref m_oldVersionMajorProp, "OldVersionMajor").IntValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the old version minor.
        /// </summary>
        public int OldVersionMinor
        {
            get
            {
                return GetProperty(ref m_oldVersionMinorProp, "OldVersionMinor").IntValue;
            }
            set
            {
                GetProperty(ref m_oldVersionMinorProp, "OldVersionMinor").IntValue = value;
            }
        }

        /// <summary>
        /// Returns the instance value container for this previous name entry.
        /// </summary>
        public IECNamedValueContainer PreviousNameEntry
        {
            get
            {
                return m_previousNameEntry;
            }
        }

        internal bool Matches(int versionMajor, int versionMinor)
        {
            // Exact equality on both parts; 2.3 does not match 2.30 only if they are stored as
            // different integers, since 30 is not equal to 3.
            return OldVersionMajor == versionMajor && OldVersionMinor == versionMinor;
        }
    }
}
