using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Container for custom attributes.  This is used as a base class for might of the elements of the schema.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ECCustomAttributeContainer : IECSupplementableCustomAttributeContainer
        {
        /// <summary>
        /// Primary CustomAttributes for this container.
        /// </summary>
        protected List<IECInstance> m_primaryCustomAttributes;

        /// <summary>
        /// Consolidated instances are supplemented attributes.  They are a superset of m_primaryCustomAttributes.
        /// </summary>
        protected List<IECInstance> m_consolidatedCustomAttributes;

        /// <summary>
        /// Simple constructor
        /// </summary>
        public ECCustomAttributeContainer ()
            {
            }

        #region Public Methods
        #region IsDefined Methods
        /// <summary>
        /// Tests to see if a custom attribute of the class is defined for this class.  This will access the consolidated custom attributes.
        /// </summary>
        public virtual bool IsDefined (string className)
            {
            // An empty name is rejected in the same way as a null name.
            if (string.IsNullOrEmpty(className))
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("className"));

            // The consolidated list is a superset of the primary list, so when it exists the
            // primary list is not searched at all.
            if (null != m_consolidatedCustomAttributes)
                {
                foreach (IECInstance instance in  m_consolidatedCustomAttributes)
                    {
                    // Matching is by class name only and ignores the schema, so same-named
                    // attribute classes from different schemas count as a match.
                    if (className.Equals (instance.ClassDefinition.Name))
                        return true;
                    }
                }
            else if (null != m_primaryCustomAttributes)
                {
                foreach (IECInstance instance in m_primaryCustomAttributes)
                    {
                    if (className.Equals (instance.ClassDefinition.Name))
                        return true;
                    }
                }

            // If nothing is found locally, base containers are searched depth first, each one
            // recursively through its own bases.
            IECCustomAttributeContainer[] baseContainers = GetBaseContainers ();
            if (null != baseContainers)
                {
                for (int ii = 0; ii < baseContainers.Length; ii++)
                    {
                    if (baseContainers[ii].IsDefined (className))
                        return true;
                    }
                }
            
            return false;
            }

        /// <summary>
        /// Tests to see if a custom attribute class of the class is defined for this class (by either Primary or Supplemented).
        /// </summary>
        /// <param name="classDefinition">The definition of the class of the custom attribute.</param>
        /// <returns>True if there is a custom attribute of the specified class, false otherwise.</returns>
        public virtual bool IsDefined (IECClass classDefinition)
            {
            if (null == classDefinition)
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("classDefinition"));
            
            IECInstance matchingInstance = null;
            // Same precedence as the name overload: the consolidated list when present, otherwise
            // the primary list, then the bases.
            if (null != m_consolidatedCustomAttributes)
                {
                if (FindMatchingInstance (classDefinition, m_consolidatedCustomAttributes, out matchingInstance))
                    return true;
                }
            else if (null != m_primaryCustomAttributes)
                {
                if (FindMatchingInstance (classDefinition, m_primaryCustomAttributes, out matchingInstance))
                    return true;
                }                       

            IECCustomAttributeContainer[] baseContainers = GetBaseContainers ();
            if (null != baseContainers)
                {
                for (int ii = 0; ii < baseContainers.Length; ii++)
                    {
                    if (baseContainers[ii].IsDefined (classDefinition))
                        return true;
                    }
                }

            return false;
            }

        /// <summary>
        /// Tests to see if a custom attribute of the class is primary defined for this class.
        /// </summary>
        public virtual bool IsPrimaryDefined (string className)
            {
            if (string.IsNullOrEmpty(className))
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("className"));

            // Only primary lists are searched, both here and in every base, so supplemented
            // attributes never count.
            if (null != m_primaryCustomAttributes)
                {
                foreach (IECInstance instance in m_primaryCustomAttributes)
                    {
                    if (className.Equals (instance.ClassDefinition.Name))
                        return true;
                    }
                }

            IECCustomAttributeContainer[] baseContainers = GetBaseContainers ();
            if (null != baseContainers)
                {
                for (int ii = 0; ii < baseContainers.Length; ii++)
                    {
                    if (baseContainers[ii].IsPrimaryDefined (className))
                        return true;
                    }
                }

            return false;
            }

        /// <summary>
        /// Tests to see if a custom attribute class of the class is primary defined for this class.
        /// </summary>
        /// <param name="classDefinition">The definition of the class of the custom attribute.</param>
        /// <returns>True if there is a custom attribute of the specified class, false otherwise.</returns>
        public virtual bool IsPrimaryDefined (IECClass classDefinition)
            {
            if (null == classDefinition)
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ArgumentNullException ("classDefinition"));
            
            IECInstance matchingInstance;            
            if (null != m_primaryCustomAttributes)
                {
                matchingInstance = null;
                if (FindMatchingInstance (classDefinition, m_primaryCustomAttributes, out matchingInstance))
                    return true;
                }                       

            IECCustomAttributeContainer[] baseContainers = GetBaseContainers ();
            if (null != baseContainers)
                {
                for (int ii = 0; ii < baseContainers.Length; ii++)
                    {
                    if (baseContainers[ii].IsPrimaryDefined (classDefinition))
                        return true;
                    }
                }

            return false;
            }
        #endregion

        #region Get CustomAttributes
        /// <summary>
        /// Gets an array of IECInstances that make up the custom attributes list. This will retrieve the supplemented and unsupplemented attributes.
        /// </summary>
        /// <returns>An array of IECInstance objects.</returns>
        public virtual IECInstance[] GetCustomAttributes ()
            {
            List<IECInstance> customAttributeList = null;
            
            // An empty consolidated list is treated like a missing one and falls back to the
            // primary list.
            if (null != m_consolidatedCustomAttributes && m_consolidatedCustomAttributes.Count > 0)
                {
                customAttributeList = m_consolidatedCustomAttributes;
                }
            else if (null != m_primaryCustomAttributes && m_primaryCustomAttributes.Count > 0)
                {
                customAttributeList = m_primaryCustomAttributes;
                }
            else 
                {
                customAttributeList = new List<IECInstance> ();
                }

            IECCustomAttributeContainer[] baseContainers = GetBaseContainers ();
            if (null != baseContainers)
                {
                // Create a new list of consolidatedAttributes so that we don't permanently modify this class.
                // If we've already consolidated the supplemental attributes, we are going to leave m_consolidatedCustomAttributes alone.
                if (customAttributeList.Count > 0)
                    {
                    // The list is copied before any base attributes are appended, so the member
                    // list itself is never modified. An empty list is already a fresh local list
                    // and needs no copy.
                    customAttributeList = new List<IECInstance> (customAttributeList);
                    }
                
                for (int ii = 0; ii < baseContainers.Length; ii++)
                    {
                    // Base attributes are added only when no attribute of the same class is
                    // already present, so a local attribute overrides the base one. Among the
                    // bases, the first one found wins.
                    baseContainers[ii].AddUniqueCustomAttributesToList (customAttributeList);
                    }
                }

            if (null != customAttributeList && customAttributeList.Count > 0)
                {
                IECInstance[] attributeArray = new IECInstance[customAttributeList.Count];
                customAttributeList.CopyTo (attributeArray, 0);
                return attributeArray;
                }

            // Null is returned instead of an empty array when nothing is found, here or in any
            // base.
            return null;
            }        

        /// <summary>
        /// Gets an array of IECInstances that are the primary custom attributes list.  This will not retrieve the supplemented attributes.
        /// This will consolidate all primary attributes from base classes.
        /// Consider using GetCustomAttributeList() instead which is more efficient.
        /// </summary>
        /// <returns>An array of IECInstance objects.</returns>
        public virtual IECInstance[] GetPrimaryCustomAttributes ()
            {
            List<IECInstance> customAttributeList = null;
            
            if (null != m_primaryCustomAttributes && m_primaryCustomAttributes.Count > 0)
                {
                customAttributeList = m_primaryCustomAttributes;
                }
            else
                {
                customAttributeList = new List<IECInstance> ();
                }

            IECCustomAttributeContainer[] baseContainers = GetBaseContainers ();
            if (null != baseContainers)
                {
                // Create new instance of original, then add unique elements.  If we've already made a new list and this is not
                // the first pass, don't create a new one.
                if (customAttributeList.Count > 0)
                    {
                    // The list is copied from the primary list so that base entries do not leak
                    // into m_primaryCustomAttributes.
                    customAttributeList = new List<IECInstance>();
                    customAttributeList.InsertRange(0, m_primaryCustomAttributes);
                    }

                for (int ii = 0; ii < baseContainers.Length; ii++)
                    {
                    baseContainers[ii].AddUniquePrimaryCustomAttributesToList (customAttributeList);
                    }
                }

            if (null != customAttributeList && customAttributeList.Count > 0)
                {
                IECInstance[] attributeArray = new IECInstance[customAttributeList.Count];
                customAttributeList.CopyTo (attributeArray, 0);
                return attributeArray;
                }

            return null;
            }

        /// <summary>
        /// Adds instances to the supplied List that are not found in current list.
        /// </summary>
        public virtual void AddUniqueCustomAttributesToList (List<IECInstance> returnList)
            {
            // Merges this container's attributes (consolidated when supplemented) and then its
            // bases' attributes into returnList, skipping classes that are already present.
            IList<IECInstance> customAttributeList = this.GetCustomAttributeList ();
            if (null != customAttributeList)
                {
                AddUniqueCustomAttributesToReturnList (returnList, customAttributeList);
                }

            IECCustomAttributeContainer[] baseContainers = GetBaseContainers ();
            if (null != baseContainers)
                {
                for (int ii = 0; ii < baseContainers.Length; ii++)
                    {
                    baseContainers[ii].AddUniqueCustomAttributesToList (returnList);
                    }
                }
            }

        /// <summary>
        /// Adds instances to the supplied List that are not found in current primary list.
        /// </summary>
        public virtual void AddUniquePrimaryCustomAttributesToList (List<IECInstance> returnList)
            {
            IList<IECInstance> customAttributeList = this.GetPrimaryCustomAttributeList ();
            if (null != customAttributeList)
                {
                AddUniqueCustomAttributesToReturnList (returnList, customAttributeList);
                }

            IECCustomAttributeContainer[] baseContainers = GetBaseContainers ();
            if (null != baseContainers)
                {
                for (int ii = 0; ii < baseContainers.Length; ii++)
                    {
                    baseContainers[ii].AddUniquePrimaryCustomAttributesToList (returnList);
                    }
                }
            }

        private void AddUniqueCustomAttributesToReturnList (List<IECInstance> returnList, IList<IECInstance> baseAttributes)
            {
            foreach (IECInstance customAttributeInstance in baseAttributes)
                {
                IECClass classToMatch = customAttributeInstance.ClassDefinition;
                IECInstance matchingInstance = null;
                // Uniqueness is judged by class equality, so a second attribute of a class already
                // in the list is dropped.
                if (!FindMatchingInstance (classToMatch, returnList, out matchingInstance))
                    {
                    returnList.Add (customAttributeInstance);
                    }
                }
            }

        /// <summary>
        /// Returns the first instance whose class equals classToMatch. If there is none, the out
        /// value is null and the result is false.
        /// </summary>
        private bool FindMatchingInstance (IECClass classToMatch, List<IECInstance> instancesToSearch, out IECInstance matchingInstance)
            {
            matchingInstance = null;
            foreach (IECInstance returnInstance in instancesToSearch)
                {
                if (ECClassHelper.AreEqual (returnInstance.ClassDefinition, classToMatch))
                    {
                    matchingInstance = returnInstance;
                    return true;
                    }
                }

            return false;
            }

        /// <summary>
        /// Gets the List of custom attributes.
        /// If this container has not been supplemented, it will return the Primary List.  This returns the actual list.
        /// </summary>
        /// <returns>An list of IECInstance objects that are the custom attributes or null if none.</returns>
        public virtual IList<IECInstance> GetCustomAttributeList ()
            {
            // The live list is returned, not a copy, so changes a caller makes go straight into
            // this container.
            if (null != m_consolidatedCustomAttributes)
                {
                return m_consolidatedCustomAttributes;
                }

            return m_primaryCustomAttributes;
            }

        /// <summary>
        /// Gets the List of primary custom attributes.
        /// If this container has not been supplemented, it will return the Primary List.  This returns the actual list.
        /// </summary>
        /// <returns>An list of IECInstance objects that are the primary custom attributes or null if none.</returns>
        public virtual IList<IECInstance> GetPrimaryCustomAttributeList ()
            {
            return m_primaryCustomAttributes;
            }

        /// <summary>
        /// Gets the custom attributes of this container itself (the supplemented list if supplemented, else the
        /// primary list), without base containers.  This returns the actual list, or null.
        /// </summary>
        public virtual IList<IECInstance> GetLocalCustomAttributes ()
            {
            return GetCustomAttributeList ();
            }

        /// <summary>
        /// Gets the custom attribute of the given class name from this container itself, or null.
        /// </summary>
        public virtual IECInstance GetLocalCustomAttributes (string className)
            {
            return FindByClassName (GetLocalCustomAttributes (), className);
            }

        /// <summary>
        /// Gets the primary custom attributes of this container itself, without base containers.  This returns
        /// the actual list, or null.
        /// </summary>
        public virtual IList<IECInstance> GetLocalPrimaryCustomAttributes ()
            {
            return m_primaryCustomAttributes;
            }

        /// <summary>
        /// Gets the primary custom attribute of the given class name from this container itself, or null.
        /// </summary>
        public virtual IECInstance GetLocalPrimaryCustomAttributes (string className)
            {
            return FindByClassName (m_primaryCustomAttributes, className);
            }

        static IECInstance FindByClassName (IList<IECInstance> instances, string className)
            {
            if (null == instances)
                return null;
            foreach (IECInstance instance in instances)
                {
                if (string.Equals (className, instance.ClassDefinition.Name))
                    return instance;
                }
            return null;
            }

        /// <summary>
        /// Gets the specified custom attribute.  This will retrieve the supplemented and unsupplemented attributes.
        /// </summary>
        /// <param name="className">Name of the attribute.</param>
        /// <returns>The IECInstance that is the custom instance or null if not found.</returns>
        public virtual IECInstance GetCustomAttributes (string className)
            {
            // className is not checked for null, so a null name throws from Equals once any list
            // holds an instance.
            if (null != m_consolidatedCustomAttributes)
                {
                foreach (IECInstance instance in  m_consolidatedCustomAttributes)
                    {
                    if (className.Equals (instance.ClassDefinition.Name))
                        return instance;
                    }
                }
            else if (null != m_primaryCustomAttributes)
                {
                foreach (IECInstance instance in m_primaryCustomAttributes)
                    {
                    if (className.Equals (instance.ClassDefinition.Name))
                        return instance;
                    }
                }

            IECCustomAttributeContainer[] baseContainers = GetBaseContainers ();
            if (null != baseContainers)
                {
                for (int ii = 0; ii < baseContainers.Length; ii++)
                    {
                    IECInstance baseAttribute;
                    baseAttribute = baseContainers[ii].GetCustomAttributes (className);
                    if (null != baseAttribute)
                        return baseAttribute;
                    }
                }
            
            return null;
            }

        /// <summary>
        /// Gets the specified custom attribute.  This will retrieve the primary attributes.
        /// </summary>
        /// <param name="className">Name of the attribute.</param>
        /// <returns>The IECInstance that is the custom instance or null if not found.</returns>
        public virtual IECInstance GetPrimaryCustomAttributes (string className)
            {
            if (null != m_primaryCustomAttributes)
                {
                foreach (IECInstance instance in m_primaryCustomAttributes)
                    {
                    if (className.Equals (instance.ClassDefinition.Name))
                        return instance;
                    }
                }

            IECCustomAttributeContainer[] baseContainers = GetBaseContainers ();
            if (null != baseContainers)
                {
                for (int ii = 0; ii < baseContainers.Length; ii++)
                    {
                    IECInstance baseAttribute;
                    baseAttribute = baseContainers[ii].GetPrimaryCustomAttributes (className);
                    if (null != baseAttribute)
                        return baseAttribute;
                    }
                }

            return null;
            }

        /// <summary>
        /// Gets the specified custom attribute.  This will retrieve the supplemented and primary attributes.
        /// </summary>
        /// <param name="classDefinition">The ECClass definition of the requested attribute.</param>
        /// <returns>The IECInstance that is the custom instance or null if not found.</returns>
        public virtual IECInstance GetCustomAttributes (IECClass classDefinition)
            {
            // classDefinition is not checked here. A null value reaches ECClassHelper.AreEqual.
            IECInstance matchInstance = null;
            if (null != m_consolidatedCustomAttributes)
                {
                if (FindMatchingInstance (classDefinition, m_consolidatedCustomAttributes, out matchInstance))
                    return matchInstance;
                }
            else if (null != m_primaryCustomAttributes)
                {
                if (FindMatchingInstance (classDefinition, m_primaryCustomAttributes, out matchInstance))
                    return matchInstance;
                }           

            IECCustomAttributeContainer[] baseContainers = GetBaseContainers ();
            if (null != baseContainers)
                {
                for (int ii = 0; ii < baseContainers.Length; ii++)
                    {
                    IECInstance baseAttribute;
                    baseAttribute = baseContainers[ii].GetCustomAttributes (classDefinition);
                    if (null != baseAttribute)
                        return baseAttribute;
                    }
                }

            return null;
            }

        /// <summary>
        /// Gets the specified custom attribute.  This will retrieve the primary attributes.
        /// </summary>
        /// <param name="classDefinition">The ECClass definition of the requested attribute.</param>
        /// <returns>The IECInstance that is the custom instance or null if not found.</returns>
        public virtual IECInstance GetPrimaryCustomAttributes (IECClass classDefinition)
            {
            IECInstance matchingInstance;
            if (null != m_primaryCustomAttributes)
                {
                matchingInstance = null;
                if (FindMatchingInstance (classDefinition, m_primaryCustomAttributes, out matchingInstance))
                    return matchingInstance;
                }

            IECCustomAttributeContainer[] baseContainers = GetBaseContainers ();
            if (null != baseContainers)
                {
                for (int ii = 0; ii < baseContainers.Length; ii++)
                    {
                    IECInstance baseAttribute;
                    baseAttribute = baseContainers[ii].GetPrimaryCustomAttributes (classDefinition);
                    if (null != baseAttribute)
                        return baseAttribute;
                    }
                }

            return null;
            }
        #endregion

        #region Set Custom Attribute
        /// <summary>
        /// Sets the CustomAttribute in the consolidated CustomAttribute, removing any existing CustomAttribute of the same class first.
        /// </summary>
        /// <param name="customAttributeInstance">Custom attributeto be added.</param>
        public void SetConsolidatedCustomAttribute (IECInstance customAttributeInstance)
            {
            if (null == customAttributeInstance)
                {
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "newEntry");
                }

            //The consolidated list needs to start out as a copy of the primary list.
            if (null == m_consolidatedCustomAttributes)
                {
                // The consolidated list starts as a copy of the primary list, which keeps it a
                // superset. Changes to it after that do not affect the primary list.
                if (null == m_primaryCustomAttributes)
                    {
                    m_consolidatedCustomAttributes = new List<IECInstance> ();
                    }
                else
                    {
                    m_consolidatedCustomAttributes = new List<IECInstance>(m_primaryCustomAttributes);
                    }
                }

            IECClass customAttributeClass = customAttributeInstance.ClassDefinition;
            // The consolidated list is created before this class check, so a rejected instance
            // still leaves the container marked as supplemented.
            if (!customAttributeClass.IsCustomAttribute)
                {
                throw new ECObjectsException.ArgumentError ("FailedToApplyNonCustomAttributeClass", customAttributeInstance.ClassDefinition.Name);
                }

            // Check for CustomAttributes of the same class and remove the first one found if there is one.
            foreach (IECInstance instance in m_consolidatedCustomAttributes)
                {
                // At most one existing entry of the same class is replaced. The loop breaks
                // straight after Remove, so the collection is never enumerated after it changes.
                if (ECClassHelper.AreEqual (customAttributeClass, instance.ClassDefinition))
                    {
                    m_consolidatedCustomAttributes.Remove (instance);
                    break;
                    }
                }

            // The new attribute is appended at the end, so a replaced attribute moves to the last
            // position.
            m_consolidatedCustomAttributes.Add (customAttributeInstance);
            return;
            }

        /// <summary>
        /// Will remove the first custom attribute that is found in the Consolidated CustomAttribute list that is of the specified class.  Returns true if found.
        /// </summary>
        /// <param name="className">The name of the class of the custom attribute that should be removed.</param>
        /// <returns>True if a custom attribute was removed.</returns>
        public bool RemoveConsolidatedCustomAttribute (string className)
            {
            if (null == m_consolidatedCustomAttributes)
                {
                return false;
                }

            int index = 0;
            foreach (IECInstance instance in  m_consolidatedCustomAttributes)
                {
                // Removal by index during foreach is safe only because the method returns right
                // after RemoveAt.
                if (className.Equals (instance.ClassDefinition.Name))
                    {
                    m_consolidatedCustomAttributes.RemoveAt (index);
                    return true;
                    }

                index++;
                }

            return false;
            }

        /// <summary>
        /// Will remove the first custom attribute that is found in the Consolidated CustomAttribute list that is of the specified class.  Returns true if found.
        /// </summary>
        /// <param name="classDefinition">The class of the attribute to be removed.</param>
        /// <returns>True if a custom attribute was removed.</returns>
        public bool RemoveConsolidatedCustomAttribute (IECClass classDefinition)
            {
            if (null == m_consolidatedCustomAttributes)
                {
                return false;
                }

            int index = 0;
            foreach (IECInstance instance in  m_consolidatedCustomAttributes)
                {
                if (ECClassHelper.AreEqual (classDefinition, instance.ClassDefinition))
                    {
                    m_consolidatedCustomAttributes.RemoveAt (index);
                    return true;
                    }

                index++;
                }

            return false;
            }

        /// <summary>
        /// Sets the CustomAttribute in the Primary CustomAttribute, removing any existing CustomAttribute of the same class first.
        /// </summary>
        /// <param name="customAttributeInstance">Custom attributeto be added.</param>
        public void SetCustomAttribute (IECInstance customAttributeInstance)
            {
            if (null == customAttributeInstance)
                {
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "newEntry");
                }

            // The primary list is created lazily on the first set, and it is created before the
            // class check.
            if (null == m_primaryCustomAttributes)
                {
                m_primaryCustomAttributes = new List<IECInstance> ();
                }

            IECClass customAttributeClass = customAttributeInstance.ClassDefinition;
            if (!customAttributeClass.IsCustomAttribute)
                {
                throw new ECObjectsException.ArgumentError ("FailedToApplyNonCustomAttributeClass", customAttributeInstance.ClassDefinition.Name);
                }

            // Check for CustomAttributes of the same class and remove the first one found if there is one.
            foreach (IECInstance instance in m_primaryCustomAttributes)
                {
                if (ECClassHelper.AreEqual (customAttributeClass, instance.ClassDefinition))
                    {
                    m_primaryCustomAttributes.Remove (instance);
                    break;
                    }
                }

            m_primaryCustomAttributes.Add (customAttributeInstance);
            return;
            }

        /// <summary>
        /// Will remove the first custom attribute that is found in the Primary CustomAttribute list that is of the specified class.  Returns true if found.
        /// </summary>
        /// <param name="className">The name of the class of the custom attribute that should be removed.</param>
        /// <returns>True if a custom attribute was removed.</returns>
        public bool RemoveCustomAttribute (string className)
            {
            if (null == m_primaryCustomAttributes)
                {
                return false;
                }

            int index = 0;
            foreach (IECInstance instance in  m_primaryCustomAttributes)
                {
                if (className.Equals (instance.ClassDefinition.Name))
                    {
                    m_primaryCustomAttributes.RemoveAt (index);
                    // An emptied primary list is set back to null, so later lookups treat the
                    // container as having no attributes.
                    if (m_primaryCustomAttributes.Count == 0)
                        m_primaryCustomAttributes = null;

                    return true;
                    }

                index++;
                }

            return false;
            }

        /// <summary>
        /// Will remove the first custom attribute that is found in the Primary CustomAttribute list that is of the specified class.  Returns true if found.
        /// </summary>
        /// <param name="classDefinition">The class of the attribute to be removed.</param>
        /// <returns>True if a custom attribute was removed.</returns>
        public bool RemoveCustomAttribute (IECClass classDefinition)
            {
            if (null == m_primaryCustomAttributes)
                {
                return false;
                }

            int index = 0;
            foreach (IECInstance instance in m_primaryCustomAttributes)
                {
                if (ECClassHelper.AreEqual (classDefinition, instance.ClassDefinition))
                    {
                    m_primaryCustomAttributes.RemoveAt (index);
                    if (m_primaryCustomAttributes.Count == 0)
                        m_primaryCustomAttributes = null;

                    return true;
                    }
                       
                index++;
                }

            return false;
            }
        #endregion

        /// <summary>
        /// Gets the parents of this container.
        /// </summary>
        /// <returns>Array of IECCustomAttributeContainer objects or null if none.</returns>
        public virtual IECCustomAttributeContainer[] GetBaseContainers ()
            {
            // The base implementation has no parents. Derived elements override this to enable
            // inheritance in every lookup.
            return null;
            }


        /// <summary>
        /// Sets internal lists to minimum sizes.
        /// </summary>
        public virtual void TrimToSize ()
            {
            // Only the primary list and its instances are trimmed. The consolidated list is left
            // untouched.
            if (null != m_primaryCustomAttributes)
                {
                m_primaryCustomAttributes.TrimExcess ();
                foreach (IECInstance instance in m_primaryCustomAttributes)
                    {
                    IECTrimToSize trimmer = instance as IECTrimToSize;
                    if (null != trimmer)
                        {
                        trimmer.TrimToSize ();
                        }
                    }
                }
            }

        /// <summary>
        /// Return true if container is supplemented.
        /// </summary>
        public bool IsContainerSupplemented ()
            {
            // Supplemented means only that a consolidated list exists, even if that list is empty.
            if (m_consolidatedCustomAttributes == null)
                {
                return false;
                }

            return true;
            }

        /// <summary>
        /// Removes the supplemented items from the container.
        /// </summary>
        public void UnsupplementContainer ()
            {
            // Dropping the consolidated list makes every lookup fall back to the primary
            // attributes.
            m_consolidatedCustomAttributes = null;
            }

        /// <summary>
        /// Dumps the container to a TextWriter.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="linePrefix">The line prefix.</param>
        public virtual void Dump (TextWriter output, string linePrefix)
            {
            if (null == output)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "output");

            // Only primary attributes are printed here. Supplemented ones never appear in the
            // dump.
            if (null != m_primaryCustomAttributes && 0 < m_primaryCustomAttributes.Count)
                {
                // prefix each line with the custom-attributes offset.
                int loopIndex = 0;
                // Each instance is indented seven spaces past its "CustomAttribute [n]" header
                // line.
                string customAttributesPrefix = linePrefix + "       ";

                foreach (IECInstance customAttributeInstance in m_primaryCustomAttributes)
                    {
                    output.WriteLine ("{0}CustomAttribute [{1}]", linePrefix, loopIndex);
                    customAttributeInstance.Dump (output, customAttributesPrefix);

                    loopIndex++;
                    }
                }

            // prefix each line with the base-class offset.
            string customAttribsPrefix = linePrefix + "(base) ";

            // Base containers print their attributes with a "(base) " prefix. Deeper bases add one
            // more prefix for each level.
            IECCustomAttributeContainer[] baseContainers = GetBaseContainers ();
            if (null != baseContainers)
                {
                for (int ii = 0; ii < baseContainers.Length; ii++)
                    {
                    baseContainers[ii].Dump (output, customAttribsPrefix);
                    }
                }
            }

        #endregion
        }
    }
