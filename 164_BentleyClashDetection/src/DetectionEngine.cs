using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Ustn;
using Bentley.Rules;

using Microsoft.Win32;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.View;
using Bentley.ECObjects.UI;

namespace Bentley.ClashDetection
{
    /* =================================================================================**//**
    * ItemRuleSubject provides ruleset functions that allow creation of queries
    * where one element is reported as a violation, as opposed to where an interference
    * between two elements is to be reported.
    * +===============+===============+===============+===============+===============+======*/
    public sealed unsafe partial class ClashItemRuleSubject
    {
        /// <summary>Behavior toggle that specifies whether method calls that could increase the number of queries executed should be avoided or not.</summary>
        private static bool s_avoidQueries = true;

        private IElementRef* m_elemRef;
        private DgnModelRef* m_modelRef;

        private IList<IECInstance> m_instanceListCache;
        private uint m_relationDepthCache;

        /// <summary>
        /// Clash item constructor. Clash items are equivalent to items in the Interference Results VETables.
        /// Like elements in VETables, clash items can be related to zero or multiple ECInstances depending
        /// on instantiation depth and on linkage properties of the source element itself.
        /// </summary>
        /// <param name="elemRef">   ->  elemRef of the primary element (to be) found in the design file corresponding to the clash item. </param>
        /// <param name="modelRef">  ->  modelRef of the primary element or 0 if not yet known (if elemRef is 0).</param>
        internal ClashItemRuleSubject (IElementRef* elemRef, DgnModelRef* modelRef)
            {
            m_elemRef = elemRef;
            m_modelRef = modelRef;

            m_instanceListCache = null;
            m_relationDepthCache = 0;
            }

        /// <summary>
        /// Returns the ECInstance of the primary element highlighted by this ItemRuleSubject that has a class matching classAccessString.
        /// </summary>
        /// <param name="classAccessString"> ->  Specifies the name of the class that the instance to be returned should have.</param>
        /// <returns>null if no ECInstance of the requested class was found.</returns>
        public IECInstance GetInstance(string classAccessString)
            {
            // A null schema lets the access string itself choose the schema within the query
            // context. An unresolved class gives null rather than an exception.
            ClassContainer classContainer = ClassAccessHelper.Current.GetOrCreateClassContainer((IECSchema)null, classAccessString, QueryHelper.GetSchemaContext());
            if (null == classContainer)
                return null;

            return GetInstance (this, classContainer);
            }

        /// <summary>
        /// Returns the ECInstance of the primary element highlighted by item that has a class matching classContainer.
        /// </summary>
        /// <param name="item">             ->  ItemRuleSubject from which the source ECInstance is to be found. </param>
        /// <param name="classContainer">   ->  Class matching method used to find instance. </param>
        private IECInstance GetInstance (ClashItemRuleSubject item, ClassContainer classContainer)
            {
            // Only the in-memory path exists: the class is matched against the already loaded
            // instances. Turning s_avoidQueries off makes every lookup throw.
            if (s_avoidQueries)
                return QueryHelper.GetInstanceFromList (item.GetInstances(), classContainer.Class);
            else
                throw new System.NotImplementedException ("Can not query for instances in this method");
            }

        /// <summary>
        /// Returns the value of a property within an instance list
        /// </summary>
        /// <param name="ecInstanceList">       -> list of instances used to find the value</param>
        /// <param name="propertyAccessString"> -> propertyMethod to use for the search</param>
        /// <returns>null if no ECInstance of the requested class was found.</returns>
        private IECPropertyValue GetPropertyValueFromInstanceList (IList<IECInstance> ecInstanceList, string propertyAccessString)
            {
            PropertyContainer propertyContainer;
            IECPropertyValue propertyValue;
            IECInstance ecInstance;

            propertyContainer = PropertyAccessHelper.Current.GetOrCreatePropertyContainer((IECSchema)null, propertyAccessString, QueryHelper.GetSchemaContext());
            if (null == propertyContainer)
                return null;

            // The null checks also cover GetInstances failing, so callers get null rather than an
            // exception.
            if (null == ecInstanceList)
                return null;

            // When the access string names no class, every instance is scanned, and the first
            // non-null value wins. The order of the list therefore decides the result when several
            // instances carry the property.
            if (null == propertyContainer.Class)
                {
                // the property does not correspond to a class, so no need to search a matching instance
                // search for the first occurence of the property
                foreach (IECInstance tempInstance in ecInstanceList)
                    {
                    propertyValue = tempInstance.GetPropertyValue (propertyAccessString);
                    if (null != propertyValue && !propertyValue.IsNull)
                        return propertyValue;
                    }
                return null;
                }

            // the property does correspond to a class, so search for the first matching instance
            ecInstance = QueryHelper.GetInstanceFromList (ecInstanceList, propertyContainer.Class);
            if (null == ecInstance)
                return null;

            return Bentley.Rules.PropertyValueHelper.GetPropertyValueFromInstance (ecInstance, propertyContainer);
            }

        /// <summary>
        /// Returns true if instanceA and instanceB are in-memory copies of the same persistent ECInstance.
        /// </summary>
        /// <param name="instanceA">     ->  IECInstance to compare with instance B. </param>
        /// <param name="instanceB">     ->  IECInstance to compare with instance A. </param>
        private bool IsSameInstance (IECInstance instanceA, IECInstance instanceB)
            {
            // if the two variables point to the same object, they are equal
            if (instanceA == instanceB)
                return true;

            // if the two variables are instances of different classes, then they differ
            if (!ECClassHelper.AreEqual(instanceA.ClassDefinition, instanceB.ClassDefinition))
                return false;

            // if the two objects are in-memory representations of the same persistent instance, then they are equal
            if (instanceA.InstanceId == instanceB.InstanceId)
                return true;

            // otherwise, they must differ
            return false;
            }

        #region Publicly Accessible methods

        /// <summary>
        /// Returns true of the clash item is related to at least one of the specified ECInstance classes
        /// </summary>
        /// <verbatim>
        /// Parameters:
        ///     classAccessStrings:     ->  Specifies the names of the class that the instance to be returned should have.
        ///                                 Returns true if the clash item is related to at least one element of these classes.
        /// </verbatim>
        /// <returns>true if HasInstance is true for any of the specified classes, false otherwise.</returns>
        public bool HasInstance (params string[] classAccessStrings)
            {
            // This short-circuits on the first class found. An empty array returns false, and a
            // null array throws.
            for (int iClassAccessString = 0; iClassAccessString < classAccessStrings.Length; ++iClassAccessString)
                {
                string classAccessString = classAccessStrings[iClassAccessString];
                if (HasInstance (classAccessString))
                    return true;
                }
            return false;
            }

        /// <summary>
        /// Returns true if the clash item is related to an ECInstance of the requested class.
        /// </summary>
        /// <verbatim>
        /// Parameters:
        ///     classAccessString:  ->  Specifies the name of the class that the instance to be tested should have.
        /// </verbatim>
        /// <returns>true if the clash item has an ECInstance corresponding to the requested class, false otherwise.</returns>
        public bool HasInstance (string classAccessString)
            {
            return (null != GetInstance (classAccessString));
            }

        /// <summary>
        /// Instantiates the underlying primary element and its associated data and returns the corresponding ECInstances.
        /// </summary>
        /// <returns>ECInstances corresponding to the primary element, or null if the call fails.</returns>
        public IList<IECInstance> GetInstances ()
            {
            // Depth 1 loads the primary element's own instances and their directly associated
            // data.
            return GetInstances (1);
            }

        /// <summary>
        /// Returns the ElementRefP for the primary element of the clash
        /// </summary>
        /// <returns>
        /// ElementRefP for the primary element of the clash
        /// </returns>
        public IElementRef* GetElementRef ()
            {
            return m_elemRef;
            }

        /// <summary>
        /// Returns the model ref of the primary element of the clash
        /// </summary>
        /// <returns>
        /// DgnModelRefP of the primary element of the clash
        /// </returns>
        public DgnModelRef* GetDgnModelRefP ()
            {
            return m_modelRef;
            }

        /// <summary>
        /// Returns the value of the property found by applying propertyAccessor to the primary element of the clash.
        /// The returned property's value is null if no ECInstance of a matching class was found.
        /// </summary>
        /// <verbatim>
        /// Parameters: 
        ///     propertyAccessString:  ->  Specifies the name of the property that will be found and from which the value will be returned.
        ///                                 This can not be null.
        /// </verbatim>
        /// <returns>Value of the property if found, null if no ECInstance found that match the property.</returns>
        public IECPropertyValue GetPropertyValue (string propertyAccessString)
            {
            if (s_avoidQueries)
                {
                IList<IECInstance> instances = GetInstances();
                return GetPropertyValueFromInstanceList (instances, propertyAccessString);
                }
            else
                {
                throw new System.NotImplementedException ("Can not query for instances in this method");
                }
            }
                
        /// <summary>
        /// Returns true if the clash item is related to an ECInstance of the class indicated as parameter,
        /// through the relationship provided as parameter.
        /// </summary>
        /// <verbatim>
        /// Parameters:
        ///     item:                        ->  Clash Item to check if related.
        ///     sourceClassAccessString:     ->  Specifies class that the source ECInstance should have if no relationship constraint exists.
        ///     relationshipClassAccessString: ->  String specifying the fully-qualified name of the relationship that should exists between the source
        ///                                    and related ECInstances. Returns false if no relationship exists between the two specified ECClasses.
        ///                                    This can not be null.
        /// </verbatim>
        /// <returns>True if specified item has a relationship with any of the instances of the source of the clash item
        /// based on the requested relationship class.</returns>
        public bool IsRelated (ClashItemRuleSubject item, string sourceClassAccessString, string relationshipClassAccessString)
            {
            if (item == null)
                return false;

            ClassContainer relClassContainer;
            ClassContainer sourceClassContainer = ClassAccessHelper.Current.GetOrCreateClassContainer((IECSchema)null, sourceClassAccessString, QueryHelper.GetSchemaContext());
            relClassContainer = ClassAccessHelper.Current.GetOrCreateClassContainer((IECSchema)null, relationshipClassAccessString, QueryHelper.GetSchemaContext());

            if (null != sourceClassContainer && null != relClassContainer)
                {
                // The relationship string must name a relationship class. Any other class makes
                // the result false rather than throwing.
                IECRelationshipClass relationshipClass = relClassContainer.Class as IECRelationshipClass;
                if (null == relationshipClass)
                    return false;

                IECInstance sourceInstance = GetInstance (this, sourceClassContainer);
                if (null == sourceInstance)
                    return false;

                if (s_avoidQueries)
                    {
                    IList<IECInstance> candidateInstances = item.GetInstances();
                    if (null == candidateInstances)
                        return false;

                    foreach (IECInstance candidateInstance in candidateInstances)
                        {
                        // The filter array is rebuilt on each pass, and each candidate of the
                        // other item is tested against this item's single source instance.
                        IECClass[] classesToInclude = new IECClass[1];
                        classesToInclude [0] = relationshipClass;
                        if (InstanceHelper.InstancesAreRelated(sourceInstance, candidateInstance, classesToInclude))
                            return true;
                        }
                    return false;
                    }
                else
                    throw new System.NotImplementedException ("Can not query for instances in this method");
                }
            return false;
            }

        /// <summary>
        /// Returns true if the clash item is related to an ECInstance of the class indicated as parameter.
        /// </summary>
        /// <verbatim>
        /// Parameters:
        ///     item:                        ->  Clash Item to check if related.
        ///     sourceClassAccessString:     ->  Specifies class that the source ECInstance should have.
        ///     targetClassAccessString:     ->  Specifies class that the ECInstance of the specified item should have.
        /// </verbatim>
        /// <returns>True if the specified item has a direct relationship with the source of the clash item.</returns>
        public bool IsRelatedToInstance (ClashItemRuleSubject item, string sourceClassAccessString, string targetClassAccessString)
            {
            if (null == item)
                return false;

            ClassContainer sourceClassContainer = ClassAccessHelper.Current.GetOrCreateClassContainer((IECSchema)null, sourceClassAccessString, QueryHelper.GetSchemaContext());
            ClassContainer targetClassContainer = ClassAccessHelper.Current.GetOrCreateClassContainer((IECSchema)null, targetClassAccessString, QueryHelper.GetSchemaContext());

            if (null != sourceClassContainer && null != targetClassContainer)
                {
                IECInstance thisInstance = GetInstance (this, sourceClassContainer);
                if (null == thisInstance)
                    return false;

                IECInstance targetInstance = GetInstance (item, targetClassContainer);
                if (null == targetInstance)
                    return false;

                // No relationship class is given here, so a relationship of any class between the
                // two instances counts.
                bool findRelated = InstanceHelper.InstancesAreRelated(thisInstance, targetInstance);
                return findRelated;
                }
            return false;
            }

        /// <summary>
        /// Returns true if both clash items are related to an instance of the class indicated as parameter
        ///     through relationships provided as parameter.
        /// </summary>
        /// <verbatim>
        /// Parameters:
        ///     item:                        ->  Clash Item to check if related.
        ///     sourceClassAccessString:     ->  Specifies class that the common source ECInstance should have.
        ///     relationship1ClassAccessString: ->  String specifying the fully-qualified name of the relationship that should exists between the Source
        ///                                    This clash item and common instances.
        ///     relationship2ClassAccessString: ->  String specifying the fully-qualified name of the relationship that should exists between the Source
        ///                                    Other clash item and common instances.
        /// </verbatim>
        /// <returns>True if specified item has a direct relationship with the source of the clash item.</returns>
        public bool IsRelatedThroughCommonElement (ClashItemRuleSubject item, string sourceClassAccessString,
                                                        string relationship1ClassAccessString, string relationship2ClassAccessString)
            {
            if (item == null)
                return false;

            ClassContainer sourceClassContainer = ClassAccessHelper.Current.GetOrCreateClassContainer((IECSchema)null, sourceClassAccessString, QueryHelper.GetSchemaContext());
            ClassContainer relClassContainer1 = ClassAccessHelper.Current.GetOrCreateClassContainer((IECSchema)null, relationship1ClassAccessString, QueryHelper.GetSchemaContext());
            ClassContainer relClassContainer2 = ClassAccessHelper.Current.GetOrCreateClassContainer((IECSchema)null, relationship2ClassAccessString, QueryHelper.GetSchemaContext());
            if (null != relClassContainer1 && null != relClassContainer2 && null != sourceClassContainer)
                {
                IECClass sourceClass = sourceClassContainer.Class;
                IECRelationshipClass relClass1 = relClassContainer1.Class as IECRelationshipClass;
                IECRelationshipClass relClass2 = relClassContainer2.Class as IECRelationshipClass;
                // Both items must hold an instance of the same source class. They are related when
                // both instances reach one common instance through relClass1 and relClass2
                // respectively.
                if (null != relClass1 && null != relClass2 && null != sourceClass)
                    {
                    IECInstance thisSourceInstance = GetInstance (this, sourceClassContainer);
                    if (null == thisSourceInstance)
                        return false;

                    IECInstance itemSourceInstance = GetInstance (item, sourceClassContainer);
                    if (null == itemSourceInstance)
                        return false;

                    return InstanceHelper.InstancesAreRelatedToCommonInstance (thisSourceInstance, itemSourceInstance, relClass1, relClass2);
                    }
                }
            return false;
            }

        /// <summary>
        /// Returns true if this clash item is related to the other clash item and returned related instances have 
        /// in common at least one value between the properties of the two clashed items, within the provided tolerance. 
        /// </summary>
        /// <param name="item">                     ->  Clash Item to check if related.</param>
        /// <param name="relationshipClassAccessString"> ->  String specifying the fully-qualified name of the relationship that should exists between source
        ///                                         ECClass and the related ECClass.
        ///                                         Returns true if this source clashed item has at least one element of this class related to 1 or more
        ///                                         instance associated with the other clashed item.</param>
        /// <param name="relatedPropertyAccessString">    ->  Method for returning the property value from the related ECInstance, which should be compared
        ///                                        against the value found by itemPropertyAccessString</param>
        /// <param name="itemPropertyAccessString">   ->  Method for returning the property value from the provided clash item,
        ///                                         which should be compared against the value found by relatedPropertyAccessString.</param>
        /// <param name="tolerance">   ->  Specifies how much tolerance to use when comparing source instances with the related instance.</param>
        /// <param name="mustMatchAllValuesInArray">   -> if there are multiple matching relationships in a given many:many relationship, require a match to ALL instances..</param>
        /// <returns>True if one or more relationship matche the primitive constraint.</returns>
        public bool RelatedPropertiesHaveCommonValue (ClashItemRuleSubject item,
                                                        string relationshipClassAccessString,
                                                        string relatedPropertyAccessString,
                                                        string itemPropertyAccessString,
                                                        double tolerance,
                                                        bool mustMatchAllValuesInArray)
            {
            if (null == item)
                return false;

            ClassContainer relClassContainer = ClassAccessHelper.Current.GetOrCreateClassContainer((IECSchema)null, relationshipClassAccessString, QueryHelper.GetSchemaContext());
            // If the class lookup fails or resolves to no class, the result is false and no
            // instances are loaded.
            if (null != relClassContainer && null != relClassContainer.Class)
                {
                // The cast yields null when the class is not a relationship class, and the result
                // is then false.
                IECRelationshipClass relationshipClass = relClassContainer.Class as IECRelationshipClass;
                if (null == relationshipClass)
                    return false;
                IList<IECInstance> ecInstanceList;
                IECPropertyValue itemProperty = null;
                IECPropertyValue relatedToItemProperty = null;

                ecInstanceList = GetInstances();

                if (null == ecInstanceList)
                    return false;

                // Support different properties for entry in item and related item
                itemProperty = GetPropertyValueFromInstanceList (item.GetInstances(), itemPropertyAccessString);
                if (null == itemProperty)
                    return false;

                foreach (IECInstance ecInstance in ecInstanceList)
                    {
                    foreach (IECRelationshipInstance tempRelationship in ecInstance.GetRelationshipInstances())
                        {
                        if (relationshipClass.Is(tempRelationship.ClassDefinition))
                            {
                            // The relationship may hold this element's instance at either end, so
                            // the property is read from whichever end is the other instance. If
                            // neither end matches, the value left over from an earlier
                            // relationship is compared again.
                            if (IsSameInstance (tempRelationship.Source, ecInstance))
                                relatedToItemProperty = PropertyValueHelper.GetPropertyValueFromInstance (QueryHelper.GetSchemaContext(), tempRelationship.Target, relatedPropertyAccessString);
                            else if (IsSameInstance (tempRelationship.Target, ecInstance))
                                relatedToItemProperty = PropertyValueHelper.GetPropertyValueFromInstance (QueryHelper.GetSchemaContext(), tempRelationship.Source, relatedPropertyAccessString);

                            // The first relationship whose related value matches itemProperty
                            // within the tolerance returns true. mustMatchAllValuesInArray is
                            // never read, so one match is always enough.
                            if (InstanceHelper.PropertyValuesHaveCommonValue (itemProperty, relatedToItemProperty, tolerance))
                                return true;
                            }
                        }
                    }
                }
            return false;
            }
        #endregion
        };  // ClashItemRuleSubject

    /* =================================================================================**//**
    * InterferenceRuleSubject provides most ruleset functions, a large majority of which are punch
    * list rule functions, some of which are detect rule functions.
    * +===============+===============+===============+===============+===============+======*/
    public sealed unsafe class InterferenceRuleSubject
    {
        private InterferenceResult m_result;
        private ClashInfo* m_clashInfo;
        private DgnModelRef* m_rootModelRef;

        /// <summary>
        /// This is shared by all subjects and keyed by element pointer. ClearCache must run
        /// whenever those pointers can stop being valid, or stale items would be returned for
        /// reused addresses.
        /// </summary>
        private static Dictionary<IntPtr, ClashItemRuleSubject> s_cacheClashItems;

        private bool m_suppressed;
        private ClashItemRuleSubject m_itemA;
        private ClashItemRuleSubject m_itemB;
        private DetectionEngine m_engine;
        private double m_masterUnitPerMeter;

        internal InterferenceRuleSubject (DetectionEngine engine,
                                 IElementRef* elemRefA, DgnModelRef* modelRefA, IElementRef* elemRefB, DgnModelRef* modelRefB,
                                 DgnModelRef* rootModelRef)
            {
            m_engine = engine;
            Initialize (elemRefA, modelRefA, elemRefB, modelRefB, rootModelRef);
            }

        internal InterferenceRuleSubject (DetectionEngine engine,
                                 InterferenceResult newClash,
                                 ClashInfo* clashInfo,
                                 DgnModelRef* rootModelRef)
            {
            m_clashInfo = clashInfo;
            m_engine = engine;
            m_result = newClash;

            // Both display paths are disposed in finally blocks, so they are released even if
            // GetElement throws. Only the raw pointers are kept after that.
            IntPtr elemRefVoidPtrA, modelRefVoidPtrA;
            DisplayPathPtr pathA = default(DisplayPathPtr);
            newClash.GetDisplayPathA (ref pathA);
            try
                {
                pathA.GetElement (out elemRefVoidPtrA, out modelRefVoidPtrA);
                }
            finally
                {
                pathA.Dispose ();
                }

            IntPtr elemRefVoidPtrB, modelRefVoidPtrB;
            DisplayPathPtr pathB = default(DisplayPathPtr);
            m_result.GetDisplayPathB (ref pathB);
            try
                {
                pathB.GetElement (out elemRefVoidPtrB, out modelRefVoidPtrB);
                }
            finally
                {
                pathB.Dispose ();
                }

            Initialize ((IElementRef*)elemRefVoidPtrA.ToPointer(), (DgnModelRef*)modelRefVoidPtrA.ToPointer(),
                    (IElementRef*)elemRefVoidPtrB.ToPointer(), (DgnModelRef*)modelRefVoidPtrB.ToPointer(),
                    rootModelRef);
            }

        /// <summary>
        /// This constructor leaves the result, the items and the root model unset. Status and
        /// Suppress then do nothing, Clearance returns 0, and ItemA and ItemB return null.
        /// </summary>
        internal InterferenceRuleSubject (DetectionEngine engine)
            {
            m_engine = engine;
            }

        internal static void ClearCache()
            {
            if (null != s_cacheClashItems)
                s_cacheClashItems.Clear();
            }

        private void Initialize (IElementRef* elemRefA, DgnModelRef* modelRefA, IElementRef* elemRefB, DgnModelRef* modelRefB,
                                        DgnModelRef* rootModelRef)
            {
            m_rootModelRef = rootModelRef;
            m_itemA = GetOrCreateClashItem (elemRefA, modelRefA);
            m_itemB = GetOrCreateClashItem (elemRefB, modelRefB);
            }

        private static ClashItemRuleSubject GetOrCreateClashItem(IElementRef* elemRef, DgnModelRef* modelRef)
            {
            // The shared cache is created only when ElementCacheSize is positive. With a size of
            // zero or less it stays null, and every call builds a new ClashItemRuleSubject.
            if (null == s_cacheClashItems && 0 < ConfigHelper.ElementCacheSize)
                s_cacheClashItems = new Dictionary<IntPtr, ClashItemRuleSubject>();

            ClashItemRuleSubject clashItem;

            // The cache is keyed only on the element pointer, so two elements with the same
            // elemRef in different models share one item, and that item keeps the modelRef it was
            // first created with.
            IntPtr key = new IntPtr (elemRef);
            if (null != s_cacheClashItems && s_cacheClashItems.ContainsKey(key))
                {
                clashItem = s_cacheClashItems[key];
                }
            else
                {
                clashItem = new ClashItemRuleSubject (elemRef, modelRef);
                if (null != s_cacheClashItems)
                    s_cacheClashItems.Add (key, clashItem);
                }

            // remove an arbitrary element from the cache to maintain its size static
            if (null != s_cacheClashItems && s_cacheClashItems.Count > ConfigHelper.ElementCacheSize)
                {
                // Evicts whichever key the dictionary enumerator yields first, which is not the
                // oldest or least used entry, until the count is back at ElementCacheSize. An item
                // just added can be evicted at once, but the caller still receives it. A fresh
                // enumerator is taken on each pass because Remove invalidates the previous one.
                do
                    {
                    IEnumerator<IntPtr> enumerator = s_cacheClashItems.Keys.GetEnumerator();
                    enumerator.MoveNext();
                    IntPtr randomKey = enumerator.Current;
                    s_cacheClashItems.Remove (randomKey);
                    }
                while (s_cacheClashItems.Count > ConfigHelper.ElementCacheSize);
                }

            return clashItem;
            }


        #region Publicly Accessible methods
        internal bool Suppressed
            {
            get { return m_suppressed; }
            }

        /// <summary>
        /// Property that returns the Clash Item handle associated with the first
        /// clashed element highlighted by the clashState. This clash item can be used as first parameter of IsRelatedThroughCommonElement 
        /// or RelatedPropertiesHaveCommonValue.
        /// </summary>
        public ClashItemRuleSubject ItemA
            {
            get { return m_itemA; }
            }

        /// <summary>
        /// Returns the Clash Item handle associated with the second clashed element highlighted by the clashState.
        /// This clash item can be used as second parameter of the ItemRuleSubject methods IsRelatedThroughCommonElement 
        /// or RelatedPropertiesHaveCommonValue.
        /// </summary>
        public ClashItemRuleSubject ItemB
            {
            get { return m_itemB; }
            }

        /// <summary>
        /// Returns the DetectionEngine instance currently used to process the detection rules.
        /// </summary>
        public DetectionEngine Engine
            {
            get { return m_engine; }
            }

        /// <summary>
        /// Allow the user to change the status to a pre-defined set of statuses.
        /// </summary>
        /// <verbatim>
        /// Parameter:
        ///   value:  New status of the result, can not be null.
        /// </verbatim>
        public InterferenceStatus Status
            {
            set
                {
                InterferenceResult result = m_result;
                if (null != result)
                    result.SetStatus (value);
                }
            }

        /// <summary>
        /// Returns the value representing the clearance between the element associated with both
        /// subject quantities. This property will return 0 for collisions.
        /// </summary>
        public double Clearance
            {
            get
                {
                InterferenceResult result = m_result;
                if (null == result)
                    return 0;

                // The clearance is stored in UORs and is converted to master units for rules. A
                // collision yields 0.
                return Module1.mdlCnv_uorsToMasterUnits (result.Clearance);
                }
            }

        /// <summary>
        /// Returns true if the clash is a clearance and not a Collision.
        /// </summary>
        public bool HasClearance
            {
            get
                {
                InterferenceResult result = m_result;
                if (null == result)
                    return false;

                return (InterferenceType.Clearance == result.Type);
                }
            }

        /// <summary>
        /// Returns the number of master units per meter for the root design file
        /// associated with this interference.
        /// </summary>
        public double MasterUnitPerMeter
            {
            get {
                // Zero means the value has not been computed yet, so the ratio is worked out on
                // first use and cached. For example, 1,000,000 UORs per meter and 1,000 UORs per
                // master unit give 1,000 master units per meter. If the ratio itself comes out as
                // 0, it is recomputed on every read.
                if (0 == m_masterUnitPerMeter)
                    m_masterUnitPerMeter = Module1.mdlModelRef_getUorPerMeter (m_rootModelRef) / Module1.mdlModelRef_getUorPerMaster (m_rootModelRef);
                return m_masterUnitPerMeter;
                }
            }

        /// <summary>
        /// Marks this InterferenceRuleSubject as suppressed.
        /// </summary>
        public void Suppress ()
            {
            // The local flag is set even when there is no result to update, so Suppressed still
            // reports true to the caller.
            m_suppressed = true;

            InterferenceResult result = m_result;
            if (null != result)
                result.SetStatus (InterferenceStatus.Suppressed);
            }

        /// <summary>
        /// Marks this InterferenceRuleSubject as old and corrected.
        /// </summary>
        public void MarkAsOld()
            {
            // This goes through the Status setter, so it does nothing when there is no result.
            Status = InterferenceStatus.Old;
            }

        #endregion
        };

    /// <summary>
    /// Builds the Interference ECSchema once and caches it, and builds the result grid layout from
    /// the InterferenceResult class.
    /// </summary>
    public sealed partial class InterferenceSchemaHelper
    {
        internal const string ECSchemaName = "Interference"; 
        private const int    ECSchemaMajorVersion = 1;
        private const int    ECSchemaMinorVersion = 0;
        private const int    IModelSyncECSchemaMinorVersion = 1;
        private static IECSchema s_ecSchema;

        private const string RangeClassName = "Range";
        internal const string RangeHighPropertyName = "RangeHigh";
        internal const string RangeLowPropertyName = "RangeLow";
        private static IECType s_rangeType;

        private const string ResultContentGroupStateFile = "ClashResultsContentGroup.xml";

        private static void CreateECSchema ()
            {
            // When sync id mapping is on, the schema gets minor version 1 instead of 0. This makes
            // the schema version depend on configuration at the time of the first call.
            int ecSchemaMinorVersion = (ConfigHelper.UseSyncIdMapping ? IModelSyncECSchemaMinorVersion : ECSchemaMinorVersion);
            s_ecSchema = new Bentley.ECObjects.Schema.ECSchema (ECSchemaName, ECSchemaMajorVersion, ecSchemaMinorVersion, "intmgr");
            InterferenceJob.CreateECClass (s_ecSchema);
            // The base result class must be created before the result and group classes, because
            // both derive from it.
            IECClass baseInterferenceResultClass = InterferenceResultBase.CreateECClass (s_ecSchema);
            InterferenceResult.CreateECClass (s_ecSchema, baseInterferenceResultClass);
            InterferenceResultGroup.CreateECClass (s_ecSchema, baseInterferenceResultClass);
            InterferenceReport.CreateECClass(s_ecSchema);
            }

        public static IECSchema GetECSchema()
            {
            if (null == s_ecSchema)
                CreateECSchema ();
            return s_ecSchema;
            }

        internal static IECType GetRangeType()
            {
            // This uses s_ecSchema directly, so GetECSchema must already have run. Otherwise
            // AddClass is called on a null schema. The struct class is added only once, and later
            // calls reuse the cached type.
            if (null != s_rangeType)
                return s_rangeType;

            ECClass range = new ECClass (RangeClassName);
            range.Description = Utility.GetLocalizedString("RangeClassDisplayLabel");
            s_ecSchema.AddClass (range);
            range.IsStruct = true;

            IECProperty rangeHigh = CreateProperty (RangeHighPropertyName, "RangeHighPropertyDisplayLabel", Bentley.ECObjects.ECObjects.PointType);
            range.Add (rangeHigh);

            IECProperty rangeLow = CreateProperty (RangeLowPropertyName, "RangeLowPropertyDisplayLabel", Bentley.ECObjects.ECObjects.PointType);
            range.Add (rangeLow);

            s_rangeType = range;
            return s_rangeType;
            }

        internal static IECProperty CreateProperty (string propertyName, string displayLabelLocalizationKey, IECType ecType)
            {
            IECProperty property = new ECProperty (propertyName, ecType);
            property.DisplayLabel = Utility.GetLocalizedString (displayLabelLocalizationKey);

            return property;
            }

        internal static IECProperty AddProperty (IECClass ecClass, string propertyName, string displayLabelLocalizationKey, IECType ecType)
            {
            IECProperty property = CreateProperty (propertyName, displayLabelLocalizationKey, ecType);
            ecClass.Add (property);
            // DateTime properties get a shared extended type so that the property pane displays
            // them through DateTimeTypeConverter.
            if (ecType == Bentley.ECObjects.ECObjects.DateTimeType)
                {
                IECInstance dateTimeExType = DateTimeTypeConverter.GetDateTimeExtendedType();
                ECPropertyPane.SetExtendedType(property, dateTimeExType);
                }
            return property;
            }

        public static ContentGroup CreateResultContentGroup (Font font, Bentley.ECObjects.Instance.IECInstance sampleInstance)
            {
            FieldDisplayInfo fieldDisplayInfo;

            ContentGroup contentGroup = new ContentGroup();
            StringCollection fieldNamesToMakeReadWrite = new StringCollection();

            // Fields that are always Read/write
            fieldNamesToMakeReadWrite.Add ("Name");
            fieldNamesToMakeReadWrite.Add ("AssignedTo");
            fieldNamesToMakeReadWrite.Add ("Status");
            fieldNamesToMakeReadWrite.Add ("Description");

            // Fields to exclude from the list completely
            StringCollection fieldNamesToExclude = new StringCollection();
            fieldNamesToExclude.Add ("ElementA");
            fieldNamesToExclude.Add ("ElementB");
            fieldNamesToExclude.Add ("ElementRangeA");
            fieldNamesToExclude.Add ("ElementRangeB");
            fieldNamesToExclude.Add ("ImageMoniker");
            // The Markups column is dropped entirely when creating markups is not allowed, even
            // though it is listed as a visible field.
            if (!FeatureAspectDependencies.CreateMarkupAllowed)
                fieldNamesToExclude.Add ("Markups");

            // Fields that will be visible in column chooser
            StringCollection fieldNamesWithColumnChooserVisible = new StringCollection();

            fieldNamesWithColumnChooserVisible.Add ("ImageMoniker");
            fieldNamesWithColumnChooserVisible.Add ("Name");
            fieldNamesWithColumnChooserVisible.Add ("Status");
            fieldNamesWithColumnChooserVisible.Add ("AssignedTo");
            fieldNamesWithColumnChooserVisible.Add ("Markups");
            fieldNamesWithColumnChooserVisible.Add ("Type");
            fieldNamesWithColumnChooserVisible.Add ("Location");
            fieldNamesWithColumnChooserVisible.Add ("ElementLabelA");
            fieldNamesWithColumnChooserVisible.Add ("ElementLabelB");

            contentGroup.FieldDisplayInfos = new List<FieldDisplayInfo>();

            IECClass interferenceResultClass = InterferenceResult.GetECClass();

            // The image column is added first so that it always sits at the left of the grid.
            // ImageMoniker is excluded from the property loop below so it does not appear twice.
            fieldDisplayInfo = FieldDisplayInfo.CreateImageFieldByPropertyAccessor("ImageMoniker", "ImageMoniker");
            fieldDisplayInfo.Label = interferenceResultClass["ImageMoniker"].DisplayLabel;
            fieldDisplayInfo.PropertyAccessorSyntax = PresentationConstants.ACCESSORSYNTAX_ECEXPRESSION;
            contentGroup.FieldDisplayInfos.Add(fieldDisplayInfo);

            // Each remaining property becomes a column. Only Name, AssignedTo, Status and
            // Description are editable, and only the listed names start out visible.
            foreach (IECProperty propDef in interferenceResultClass)
                {
                if (fieldNamesToExclude.Contains (propDef.Name))
                    continue;
                
                fieldDisplayInfo = new FieldDisplayInfo (propDef);
                fieldDisplayInfo.Width = Utility.GetPixelWidthForECProperty (propDef, sampleInstance, font);

                if (fieldNamesToMakeReadWrite.Contains(propDef.Name))
                    fieldDisplayInfo.ReadOnly = false;
                else
                    fieldDisplayInfo.ReadOnly = true;

                contentGroup.FieldDisplayInfos.Add (fieldDisplayInfo);

                if (fieldNamesWithColumnChooserVisible.Contains (propDef.Name))
                    fieldDisplayInfo.Visible = true;
                else
                    fieldDisplayInfo.Visible = false;

                //Override different columns settings for specific columns
                if (null != ECPropertyPane.GetTypeConverterInstance (propDef) || (null == propDef.Type as IECPrimitiveType))
                    {
                    fieldDisplayInfo.Type = typeof(string);
                    fieldDisplayInfo.SortByDisplayString = true;
                    }
                // Status is matched ignoring case, so a property named status or STATUS also
                // becomes filterable by string.
                if (0 == String.Compare (propDef.Name, "Status", /* ignoreCase */ true))
                    {
                    fieldDisplayInfo.CustomAttributes.Add(PresentationConstants.FIELD_FILTERBYSTRING, "true");
                    }

                }
            return contentGroup;
            }

        public static string GetResultNameFieldInfoName ()
            {
            return "Name";
            }
        }

    /// <summary>
    /// Provides type conversion to and from a special string representation of coordinate values.
    /// </summary>
    public class CoordinateTypeConverter : ECCustomFormatTypeConverter
        {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CoordinateTypeConverter ()
            {
            }

        /// <summary>
        /// Returns the double value held by <paramref name="propVal"/>, or null if <paramref name="propVal"/> is null.
        /// </summary>
        public override object ConvertFromString (IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor, int unusedIndex, System.Globalization.CultureInfo culture, string externalString)
            {
            if (null == propVal)
                return null;

            // The external string is ignored, and the stored double value is returned unchanged.
            return propVal.DoubleValue;
            }
        }

    /// <summary>
    /// Provides type conversion to and from a special string representation of clearance values.
    /// </summary>
    public class ClearanceTypeConverter : CoordinateTypeConverter
        {
        /// <summary>
        /// The localized text is stored in a static field on every construction, so the last
        /// instance created determines the shared value.
        /// </summary>
        static string s_negativeString = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ClearanceTypeConverter ()
            {
            s_negativeString = Utility.GetLocalizedString ("Label_Negative");
            }
        }

    /// <summary>
    /// Provides type conversion to and from a special string representation of DateTime values.
    /// </summary>
    public class DateTimeTypeConverter : ECCustomFormatTypeConverter
        {
        static IECInstance s_dateTimeExtendedType;

        internal static IECInstance GetDateTimeExtendedType ()
            {
            if (null != s_dateTimeExtendedType)
                return s_dateTimeExtendedType;

            // The extended type is created once and shared, so every DateTime property uses the
            // same converter registration.
            s_dateTimeExtendedType = ECPropertyPane.CreateExtendedType("InterferenceDateTimeType");
            ECPropertyPane.SetExtendedTypeTypeConverter(s_dateTimeExtendedType, typeof(DateTimeTypeConverter));
            return s_dateTimeExtendedType;
            }
        }
    } /* Bentley.ClashDetection */
