using System;
using System.Collections.Generic;

namespace Bentley.Structural.Ism.Api_3_0
{
    /// <summary>
    /// Base class to help in the filtering out of data from the model
    /// </summary>
    public abstract class IsmModelFilterByMap : IsmModelFilterImp
    {
        /// <summary>
        /// The outer keys are the types to keep. Each inner dictionary's keys are the property
        /// names kept for that type. The bool values are always true; only key presence is used.
        /// </summary>
        private Dictionary<IsmObjectType, Dictionary<string, bool>> m_keeperPropertyNames;

        /// <summary>
        /// Cached for performance
        /// </summary>
        private Dictionary<string, bool> m_cachedKeeperPropertiesForLastObjectType;
        /// <summary>
        /// Cached for performance
        /// </summary>
        private IsmObjectType m_cachedLastObjectType;

        protected IsmModelFilterByMap()
        {
            // Maps add types here
            m_keeperPropertyNames = new Dictionary<IsmObjectType, Dictionary<string, bool>>(); 
            // Starts as Unset, so the first GetPropertyMap call for any other type reads the
            // dictionary.
            m_cachedLastObjectType = IsmObjectType.Unset;
        }

        /// <summary>
        /// Throws for a type never registered. Inside FilterModel this is reached only for objects
        /// whose type passed KeepObjectType.
        /// </summary>
        protected Dictionary<string, bool> GetPropertyMap(IsmObjectType ismObjectType)
        {
            // One-entry cache for runs of objects of the same type. It holds the inner dictionary
            // itself, so properties added later stay visible through it.
            if (ismObjectType != m_cachedLastObjectType)
            {
                Dictionary<string, bool> propNames;

                if (!m_keeperPropertyNames.TryGetValue(ismObjectType, out propNames))
                {
                    throw new ArgumentOutOfRangeException("ISM Type " + ismObjectType.ToString() + " was never added via AddKeeperObjectType");
                }

                m_cachedKeeperPropertiesForLastObjectType = propNames;
                m_cachedLastObjectType = ismObjectType;
            }

            return m_cachedKeeperPropertiesForLastObjectType;
        }

        /// <summary>
        /// Adds a type of ISM object that should be kept
        /// </summary>
        /// <param name="ismObjectType"></param>
        public void AddKeeperObjectType(IsmObjectType ismObjectType)
        {
            // Registering a type twice throws rather than resetting its property list.
            if (m_keeperPropertyNames.ContainsKey(ismObjectType))
            {
                throw new ArgumentOutOfRangeException("ISM Type " + ismObjectType.ToString() + " has already been added via AddKeeperObjectType");
            }
            m_keeperPropertyNames.Add(ismObjectType, new Dictionary<string, bool>()); 
        }

        /// <summary>
        /// The type must already be registered through AddKeeperObjectType. Adding the same
        /// property again is harmless.
        /// </summary>
        public void AddKeeperProperty(IsmObjectType ismObjectType, string ismPropertyName)
        {
            if (ismPropertyName == null)
            {
                throw new ArgumentNullException("ismPropertyName");
            }

            Dictionary<string, bool> propNames = GetPropertyMap(ismObjectType);

            propNames[ismPropertyName] = true;
        }

        /// <summary>
        /// Determines whether a certain type of ISM object should be kept
        /// </summary>
        /// <param name="ismObjectType"></param>
        /// <returns></returns>
        public override bool KeepObjectType(IsmObjectType ismObjectType)
        {
            // The first test short-circuits for the type looked up most recently.
            return ismObjectType == m_cachedLastObjectType || m_keeperPropertyNames.ContainsKey(ismObjectType);
        }

        /// <summary>
        /// Determines whether a certain property value on a specific object should be kept
        /// </summary>
        /// <param name="ismType"></param>
        /// <param name="ismPropertyName"></param>
        /// <returns></returns>
        public override bool KeepObjectTypeProperty(IsmObjectType ismType, string ismPropertyName)
        {
            if (ismPropertyName == null)
            {
                throw new ArgumentNullException("ismPropertyName");
            }

            Dictionary<string, bool> propNames = GetPropertyMap(ismType);

            return propNames.ContainsKey(ismPropertyName);
        }

        /// <summary>
        /// Normally this function returns null (and thus we will filter out ALL ISM types in
        /// the model by invoking the filter). You can override this to return specific types to filter out
        /// </summary>
        /// <returns></returns>
        public override IList<IsmObjectType> GetPreFilterTypeList()
        {
            // Exactly the registered types, in dictionary enumeration order. With nothing
            // registered this is an empty list, not null.
            IList<IsmObjectType> list = new List<IsmObjectType>();
            foreach (IsmObjectType objType in m_keeperPropertyNames.Keys)
            {
                list.Add(objType);
            }

            return list;
        }
    }
}
