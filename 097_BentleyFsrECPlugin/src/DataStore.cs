/*
 * Serves query results as a lazily built, enumerable set of trimmed instances. ResultSetSupplier
 * holds the matched instances, the query, the instance cache, the connection and the load
 * modifiers, and each enumeration gets a fresh ResultSetEnumerator over them. The enumerator
 * builds a result only when Current is read. It first copies the selected properties of the list
 * entry into a new instance of the same class. It then walks the query's related-instance criteria
 * through the cache, attaching trimmed copies of related instances and of the relationships that
 * join them, and recurses for nested criteria.
 */
using System;
using System.Collections.Generic;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Logging;

using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;

using System.Collections;
using Bentley.Collections;

namespace Bentley.FsrECPlugin
    {
    /// <summary>
    /// Supplies the page container with results. It is its own enumerable, so Items hands back this
    /// object and every enumeration starts again from the first entry of m_list.
    /// </summary>
    internal class ResultSetSupplier : Bentley.ECSystem.IPageableContainerDataSupplier<IECInstance>, IEnumerable<IECInstance>
        {
        internal RepositoryConnection m_connection;
        internal LoadModifiers m_loadModifiers;
        internal InstanceCache m_cache;
        /// <summary>
        /// The matched, full instances in result order; each one becomes one trimmed result when
        /// the enumerator reaches it.
        /// </summary>
        internal List<IECInstance> m_list;
        internal ECQuery m_query;

        public ResultSetSupplier (RepositoryConnection connection, LoadModifiers loadModifiers, InstanceCache cache, List<IECInstance> list, ECQuery query)
            {
            m_connection = connection;
            m_loadModifiers = loadModifiers;
            m_cache = cache;
            m_list = list;
            m_query = query;
            }

        /// <summary>
        /// Returns the supplier itself rather than a built list, so no result instance is created
        /// until an enumerator reads Current.
        /// </summary>
        public IEnumerable<IECInstance> Items
            {
            get { return this; }
            }

        public void Dispose ()
            {
            }

        #region IEnumerable<IECInstance> Members

        public IEnumerator<IECInstance> GetEnumerator ()
            {
            return new ResultSetEnumerator (this);
            }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator ()
            {
            return GetEnumerator ();
            }

        #endregion
        }

    internal class ResultSetEnumerator : IEnumerator<IECInstance>
        {
        private ResultSetSupplier m_supplier;
        /// <summary>
        /// Starts at -1, before the first entry, so MoveNext must be called before Current; Reset
        /// puts it back here.
        /// </summary>
        private int m_index = -1;
        /// <summary>
        /// Holds the result built for m_index, so repeated reads of Current return the same
        /// instance instead of rebuilding it; MoveNext and Reset clear it.
        /// </summary>
        private IECInstance m_current;

        public ResultSetEnumerator (ResultSetSupplier supplier)
            {
            m_supplier = supplier;
            }

        #region IEnumerator<IECInstance> Members

        public IECInstance Current
            {
            get
                {
                // Reading Current before the first MoveNext or after Reset is an error, as the
                // IEnumerator contract requires.
                if (-1 == m_index)
                    throw new InvalidOperationException ();

                if (null != m_current)
                    return m_current;

                // Builds the trimmed copy first, so related instances are attached to the copy and
                // never to the cached full instance.
                IECInstance selectInstance = CreateSelectInstance (m_supplier.m_list[m_index], m_supplier.m_query.SelectClause);
                SelectRelatedInstances (m_supplier.m_cache, selectInstance, m_supplier.m_query.SelectClause);

                m_current = selectInstance;
                return m_current;
                }
            }

        #endregion

        #region IEnumerator Members

        object IEnumerator.Current
            {
            get
                {
                return Current;
                }
            }

        public bool MoveNext ()
            {
            // Stops once m_index is at the last entry. For a list of three, MoveNext succeeds for
            // indices 0, 1 and 2, and when m_index is 2 the test 2 >= 2 ends enumeration. An empty
            // list gives -1 >= -1, so it returns false at once.
            if (m_index >= (m_supplier.m_list.Count - 1))
                return false;

            // Clears the cached result so the next read of Current builds the instance for the new
            // index.
            m_current = null;
            m_index++;
            return true;
            }

        public void Reset ()
            {
            m_current = null;
            m_index = -1;
            }

        /// <summary>
        /// Makes a new instance of the source's class and copies into it only the chosen
        /// properties. These are every property of the class when SelectAllProperties is set,
        /// otherwise the criteria's SelectedProperties.
        /// </summary>
        private IECInstance CreateSelectInstance (IECInstance instance, SelectCriteria selectCriteria)
            {
            IEnumerable<IECProperty> properties;
            if (selectCriteria.SelectAllProperties)
                {
                // Get all the local properties in the class
                properties = instance.ClassDefinition;
                }
            else
                {
                // Get the selected properties
                properties = selectCriteria.SelectedProperties;
                }

            IECInstance selectInstance = instance.ClassDefinition.CreateInstance ();

            FSPersistenceProvider.CopyInstanceData (m_supplier.m_connection, instance, selectInstance, ECInstanceHelper.GetAsPropertyAccessors (properties), m_supplier.m_loadModifiers, true, null);

            return selectInstance;
            }

        /// <summary>
        /// Attaches to instance the related instances requested by each entry of
        /// selectCriteria.SelectedRelatedInstances, looking up both the relationships and their far
        /// ends in the cache. Each related instance is a trimmed copy built with its
        /// RelatedInstanceSelectCriteria. The method then recurses on that copy with the same
        /// criteria, so nested selections are applied level by level until a criteria has no
        /// related selections.
        /// </summary>
        private void SelectRelatedInstances (InstanceCache cache, IECInstance instance, SelectCriteria selectCriteria)
            {
            if (null == selectCriteria.SelectedRelatedInstances)
                return;

            foreach (RelatedInstanceSelectCriteria relatedInstanceSelectCriteria in selectCriteria.SelectedRelatedInstances)
                {
                // Searches the named relationship class and, when the relationship is polymorphic,
                // every derived relationship class the cache reports.
                List<IECClass> relClassList = new List<IECClass> ();
                relClassList.Add (relatedInstanceSelectCriteria.RelatedClassSpecifier.RelationshipClass);
                if (relatedInstanceSelectCriteria.RelatedClassSpecifier.IsRelationshipPolyMorphic)
                    {
                    List<IECClass> derivedClasses = cache.GetDerivedClasses (relatedInstanceSelectCriteria.RelatedClassSpecifier.RelationshipClass);
                    if (null != derivedClasses)
                        relClassList.AddRange (derivedClasses);
                    }

                RelationshipEndpoint instanceEndpoint;
                // Forward means instance is the Source end of the relationship, so the related
                // instance is the Target; otherwise instance is the Target and the related
                // instance is the Source.
                if (relatedInstanceSelectCriteria.RelatedClassSpecifier.RelatedDirection == Bentley.ECObjects.Instance.RelatedInstanceDirection.Forward)
                    instanceEndpoint = RelationshipEndpoint.Source;
                else
                    instanceEndpoint = RelationshipEndpoint.Target;

                foreach (IECRelationshipClass iecRelationshipClass in relClassList)
                    {
                    // Fetches the cached relationship instances of this class that have instance
                    // at the chosen endpoint; null means there are none.
                    List<IECInstance> instances = cache.Get (iecRelationshipClass, instanceEndpoint, instance.ClassDefinition, instance.InstanceId);
                    if (null != instances)
                        {
                        foreach (IECRelationshipInstance iecRelationshipInstance in instances)
                            {
                            IECInstance relatedInstance = null;
                            if (relatedInstanceSelectCriteria.RelatedClassSpecifier.RelatedDirection == Bentley.ECObjects.Instance.RelatedInstanceDirection.Forward)
                                {
                                // Keeps a relationship only if its source is this instance and its
                                // target matches the related class. The match is by exact class
                                // name when the related class is not polymorphic, or by Is, which
                                // also accepts derived classes, when it is.
                                if (iecRelationshipInstance.Source.InstanceId == instance.InstanceId &&
                                    ((!relatedInstanceSelectCriteria.RelatedClassSpecifier.IsRelatedPolyMorphic && iecRelationshipInstance.Target.ClassDefinition.Name == relatedInstanceSelectCriteria.RelatedClassSpecifier.RelatedClass.Name) ||
                                     (relatedInstanceSelectCriteria.RelatedClassSpecifier.IsRelatedPolyMorphic && iecRelationshipInstance.Target.ClassDefinition.Is(relatedInstanceSelectCriteria.RelatedClassSpecifier.RelatedClass))))
                                    {
                                    // The related instance must be in the cache in full; if it is
                                    // missing, the relationship is skipped and nothing is
                                    // attached.
                                    IECInstance fullRelatedInstance = cache.Get (iecRelationshipInstance.Target.ClassDefinition, iecRelationshipInstance.Target.InstanceId);
                                    if (null != fullRelatedInstance)
                                        {
                                        relatedInstance = CreateSelectInstance (fullRelatedInstance, relatedInstanceSelectCriteria);

                                        // The relationship keeps all its properties, and its ends
                                        // are repointed at the trimmed copies, so the result graph
                                        // links copies rather than cached instances.
                                        IECRelationshipInstance selectRelationshipInstance = (IECRelationshipInstance)CreateSelectInstance (iecRelationshipInstance, new SelectCriteria (true));
                                        selectRelationshipInstance.Source = instance;
                                        selectRelationshipInstance.Target = relatedInstance;

                                        instance.GetRelationshipInstances ().Add (selectRelationshipInstance);
                                        }                                    
                                    }
                                }
                            else
                                {
                                // Mirror of the forward case: the instance must be the
                                // relationship's target, and the source must match the related
                                // class.
                                if (iecRelationshipInstance.Target.InstanceId == instance.InstanceId &&
                                    ((!relatedInstanceSelectCriteria.RelatedClassSpecifier.IsRelatedPolyMorphic && iecRelationshipInstance.Source.ClassDefinition.Name == relatedInstanceSelectCriteria.RelatedClassSpecifier.RelatedClass.Name) ||
                                     (relatedInstanceSelectCriteria.RelatedClassSpecifier.IsRelatedPolyMorphic && iecRelationshipInstance.Source.ClassDefinition.Is(relatedInstanceSelectCriteria.RelatedClassSpecifier.RelatedClass))))
                                    {
                                    IECInstance fullRelatedInstance = cache.Get (iecRelationshipInstance.Source.ClassDefinition, iecRelationshipInstance.Source.InstanceId);
                                    if (null != fullRelatedInstance)
                                        {
                                        relatedInstance = CreateSelectInstance (fullRelatedInstance, relatedInstanceSelectCriteria);

                                        IECRelationshipInstance selectRelationshipInstance = (IECRelationshipInstance)CreateSelectInstance (iecRelationshipInstance, new SelectCriteria (true));
                                        selectRelationshipInstance.Source = relatedInstance;
                                        selectRelationshipInstance.Target = instance;

                                        instance.GetRelationshipInstances ().Add (selectRelationshipInstance);
                                        }
                                    }
                                }

                            // Recurses only when a related instance was attached. The criteria
                            // passed is the related one, whose own SelectedRelatedInstances holds
                            // the next level.
                            if (null != relatedInstance)
                                {
                                SelectRelatedInstances (cache, relatedInstance, relatedInstanceSelectCriteria);
                                }
                            }
                        }
                    }
                }
            }
        #endregion

        #region IDisposable Members

        public void Dispose ()
            {
            }

        #endregion
        }
    }
