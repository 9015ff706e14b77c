using System;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Xml;

using Bentley.Serialization;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Instance;
using Bentley.Collections;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using static Bentley.EC.AbstractUI.Resources;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Extensibility;

namespace Bentley.EC.AbstractUI {
    #region AUIQueryBuilder
    /// <summary>
    /// Builds an AUIQuery through a GUI and returns ToolTip and NaturalLanguage tooltips for the AUIQuery.
    /// Requires a connection to an EC Connection or set of IECSchemas to build the AUIQuery.
    /// </summary>
    public class AUIQueryBuilder {
        #region PROPERTY AND FIELD DECLARATIONS
        private List<IECClass> m_listClasses;
        private Bentley.ECSystem.Repository.RepositoryConnection m_connection;
        private bool m_modified;
        private bool m_showProperties  = true;
        private bool m_showSortBy = true;
        private bool m_isPolymorphic;

        private const string SEARCHTYPE = "SearchType";
        private ECQuery m_auiQuery;
        private LogicalOperator m_defaultLogicalOperator;
        private SearchType m_searchType = SearchType.Class;
        private bool m_connectionless;
        private IEnumerable<IECSchema> m_ecSchemas;
        private bool m_isQueryCaseSensitive;
        private ArrayList m_summaryArray = new ArrayList ();
        
        /// <summary>
        /// Constructor for using AUIQueryBuilder with a connection to an EC Connection
        /// </summary>
        /// <param name="connection"></param>
        public AUIQueryBuilder (RepositoryConnection connection) {
            this.Connection = connection;
            m_auiQuery = new ECQuery ();
            m_auiQuery.SelectClause.SelectAllProperties = true;
        }
        
        /// <summary>
        /// Constructor for using AUIQueryBuilder with a set of IECSchemas
        /// </summary>
        /// <param name="ecSchemas">EC Schemas</param>
        public AUIQueryBuilder (IEnumerable<IECSchema> ecSchemas) {
            this.Connectionless = true;
            m_ecSchemas = ecSchemas;
            m_auiQuery = new ECQuery ();
            m_auiQuery.SelectClause.SelectAllProperties = true;
        }

        /// <summary>
        /// Constructor for using AUIQueryBuilder with a connection to an EC Connection and an ECQuery to use
        /// as the AUIQuery.
        /// </summary>
        /// <param name="connection">EC Connection</param>
        /// <param name="query">ECQuery to use as the AUIQuery</param>
        public AUIQueryBuilder (RepositoryConnection connection, ECQuery query)
            : this (connection) {
            Query = query;
        }

        /// <summary>
        /// Gets or sets the AUIQuery.
        /// </summary>
        public ECQuery Query {
            get {
                // The getter returns a deserialized copy, so changes to the returned query do not
                // reach the builder.
                return CreateECQuery (m_auiQuery);
            }
            set {
                // The wait cursor is restored only on normal exit; an exception here leaves it
                // showing.
                Cursor cursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                // Clear runs first so that no where clause, classes or selections of the earlier
                // query survive; it also resets Modified and raises the cleared event.
                Clear ();
                if (null != value) {
                    // A stored SearchType takes priority; otherwise the type is inferred from the
                    // class counts, where searching all available classes (more than one) is taken
                    // as PropertyFirst.
                    if (value.ExtendedData.ContainsKey(SEARCHTYPE))
                        m_searchType = (SearchType)value.ExtendedData[SEARCHTYPE];
                    else if (null != AvailableClasses && value.SearchClasses.Count == AvailableClasses.Count && 1 != AvailableClasses.Count)
                        m_searchType = SearchType.PropertyFirst;
                    else if (value.SearchClasses.Count > 1)
                        m_searchType = SearchType.ClassFirst;
                    else if (value.SearchClasses.Count == 1)
                        m_searchType = SearchType.Class;
                    else
                        m_searchType = SearchType.PropertyFirst;

                    // The criteria are wrapped with custom criteria built against the first search
                    // class only; with no classes the where clause stays empty.
                    if (0 < value.SearchClasses.Count) {
                        m_auiQuery.WhereClause = WhereCriteriaToAUIWhereCriteria (value.SearchClasses[0].Class, value.WhereClause);
                    }
                    // Selected properties are set before SelectAllProperties because that setter
                    // can change the flag; the explicit flag that follows then restores the
                    // incoming value.
                    if (!value.SelectClause.SelectAllProperties)
                        SelectedProperties = value.SelectClause.SelectedProperties;
                    SelectAllProperties = value.SelectClause.SelectAllProperties;
                    m_isPolymorphic = false;
                    RelatedProperties = value.SelectClause.SelectedRelatedInstances;
                    SortOrder = value.OrderBy;
                    m_auiQuery.MaxResults = value.MaxResults;
                    // The query counts as polymorphic only if every search class is, and none at
                    // all counts as polymorphic.
                    m_isPolymorphic = true;
                    foreach (SearchClass searchClass in value.SearchClasses) {
                        if (!searchClass.IsPolymorphic) {
                            m_isPolymorphic = false;
                            break;
                        }
                    }
                    m_isQueryCaseSensitive = value.IsCaseSensitive;
                    // Setting Classes adds every class as non-polymorphic, so the flag found above
                    // is applied again afterwards.
                    Classes = value.Classes;
                    if (m_isPolymorphic)
                        IsPolymorphic = true;
                }
                Cursor.Current = cursor;
            }
        }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        public RepositoryConnection Connection {
            get { return m_connection; }
            protected set { m_connection = value; }
        }

        /// <summary>
        /// Gets or sets ShowProperties.
        /// </summary>
        public bool ShowProperties {
            get { return m_showProperties; }
            set {
                m_showProperties = value;
                UpdateSummaryDescription ();
            }
        }

        /// <summary>
        /// Gets or sets ShowSortBy.
        /// </summary>
        public bool ShowSortBy {
            get { return m_showSortBy; }
            set {
                m_showSortBy = value;
                UpdateSummaryDescription ();
            }
        }

        /// <summary>
        /// Gets or sets whether or not the query has been modified.
        /// </summary>
        public bool Modified {
            get { return m_modified; }
            set {
                m_modified = value;
                if (Connectionless) {
                    TriggerModifiedEventWithoutConnection ();
                }
                else {
                    TriggerModifiedEvent ();
                }
            }
        }

        private static string m_beginGroup = "(";
        /// <summary>
        /// Gets or sets the BeginGroup string.
        /// </summary>
        public static string BeginGroupString {
            get { return m_beginGroup; }
            set { m_beginGroup = value; }
        }


        private static string m_endGroup = ")";
        /// <summary>
        /// Gets or sets the EndGroup string.
        /// </summary>
        public static string EndGroupString {
            get { return m_endGroup; }
            set { m_endGroup = value; }
        }

        /// <summary>
        /// Gets or sets the default logical operator.
        /// </summary>
        public LogicalOperator DefaultLogicalOperator {
            get { return m_defaultLogicalOperator; }
            set { m_defaultLogicalOperator = value; }
        }

        /// <summary>
        /// Gets or sets the search type.
        /// </summary>
        public SearchType SearchType {
            get { return m_searchType; }
            set { m_searchType = value; }
        }

        /// <summary>
        /// Gets or sets the classes that the AUIQuery will search against; triggers the event that will show the properties page in the PropertyCriterion dialog.
        /// </summary>
        public IEnumerable<IECClass> Classes {
            get { return m_auiQuery.Classes; }
            set {
                if (null == value) {
                    throw new ArgumentNullException ("value");
                }
                // Each class is added as non-polymorphic; the polymorphic flag is applied
                // afterwards to all of them, and null entries are skipped.
                m_auiQuery.SearchClasses.Clear ();

                int index = 0;
                bool polymorphicFlagHasSet = false;
                foreach (IECClass searchClass in value) {
                    if (null != searchClass) {
                        SearchOptions options = 
                            EncapsulatedECCustomAttribute<IExtensibleMetadata, SearchOptions>.Get (searchClass);
                        // One class whose SearchOptions asks for polymorphic search is enough to
                        // make the whole query polymorphic; the flag is never cleared here.
                        if ((null != options) && options.SearchPolymorphically) {
                            polymorphicFlagHasSet = true;
                        }
                        m_auiQuery.SearchClasses.Add (new SearchClass (searchClass, false));
                    }
                    index++;
                }

                if (polymorphicFlagHasSet) {
                    IsPolymorphic = true;
                }

                // Raising the selection event shows the properties page in the criterion dialog.
                if (Connectionless)
                    TriggerSelectionEventWithoutConnection ();
                else
                    TriggerSelectionEvent ();
                Modified = true;
                UpdateSummaryDescription ();
            }
        }

        /// <summary>
        /// Gets the classes that the AUIQuery will search against as an IList.
        /// </summary>
        /// <returns></returns>
        public IList<IECClass> GetClasses () {
            List<IECClass> collClasses = new List<IECClass> ();
            foreach (IECClass ecClass in Classes) {
                collClasses.Add (ecClass);
            }
            return collClasses;
        }

        /// <summary>
        /// Gets the number of classes that the AUIQuery will search against.
        /// </summary>
        public int SearchClassCount {
            get {
                return m_auiQuery.SearchClasses.Count;
            }
        }

        /// <summary>
        /// Gets or sets the available classes. You may add or remove classes from SearchClasses as required.
        /// </summary>
        public List<IECClass> AvailableClasses {
            get {
                if (null == m_listClasses) {
                    m_listClasses = new List<IECClass> ();
                }
                return m_listClasses;
            }

            set {
                if (null == value) {
                    throw new ArgumentNullException ("value");
                }
                m_listClasses = value;
            }
        }

        /// <summary>
        /// Gets the sort order.
        /// </summary>
        public OrderByCriterion SortOrder {
            get {
                return m_auiQuery.OrderBy;
            }
            set {
                m_auiQuery.OrderBy = value;
                UpdateSummaryDescription ();
                Modified = true;
            }
        }


        /// <summary>
        /// Gets or sets whether or not the AUIQuery will be polymorphic.
        /// </summary>
        public bool IsPolymorphic {
            get { return m_isPolymorphic; }
            set {
                m_isPolymorphic = value;
                // Also applies to the related instance selections so that the whole query is
                // consistent.
                foreach (SearchClass searchClass in m_auiQuery.SearchClasses) {
                    searchClass.IsPolymorphic = value;
                }
                foreach (RelatedInstanceSelectCriteria relatedInstanceSelectCriteria in m_auiQuery.SelectClause.SelectedRelatedInstances) {
                    relatedInstanceSelectCriteria.RelatedClassSpecifier.IsRelatedPolyMorphic = value;
                    relatedInstanceSelectCriteria.RelatedClassSpecifier.IsRelationshipPolyMorphic = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether or not to select all properties or only some of the properties.
        /// </summary>
        public bool SelectAllProperties {
            get { return m_auiQuery.SelectClause.SelectAllProperties; }
            set { m_auiQuery.SelectClause.SelectAllProperties = value; }
        }


        /// <summary>
        /// Gets or sets the selected properties when not SelectAllProperties.
        /// </summary>
        public List<IECProperty> SelectedProperties {
            get {
                return m_auiQuery.SelectClause.SelectedProperties;
            }
            set {
                // Choosing as many properties as the union of search class properties counts as
                // selecting all, and the explicit list is dropped; a null value throws here.
                bool selectAllProperties =
                    (value.Count == GetAllPropertiesOfSearchClasses ().Count);
                m_auiQuery.SelectClause.SelectAllProperties = selectAllProperties;
                m_auiQuery.SelectClause.SelectedProperties = (selectAllProperties ? null : value);
                UpdateSummaryDescription ();
                Modified = true;
            }
        }

        /// <summary>
        /// Gets or sets the related instances.
        /// </summary>
        public List<RelatedInstanceSelectCriteria> RelatedProperties {
            get {
                return m_auiQuery.SelectClause.SelectedRelatedInstances;
            }
            set {
                foreach (RelatedInstanceSelectCriteria criteria in value) {
                    if (!criteria.SelectAllProperties) {
                        // A related selection that lists every property of the related class
                        // becomes "select all".
                        if (ECClassHelper.CountECProperties (criteria.RelatedClassSpecifier.RelatedClass) == 
                            criteria.SelectedProperties.Count) {
                            criteria.SelectAllProperties = true;
                        }
                    }
                    // Related instance specifiers follow the builder's polymorphic setting.
                    criteria.RelatedClassSpecifier.IsRelatedPolyMorphic = this.IsPolymorphic;
                    criteria.RelatedClassSpecifier.IsRelationshipPolyMorphic = this.IsPolymorphic;
                }
                m_auiQuery.SelectClause.SelectedRelatedInstances = value;
                UpdateSummaryDescription ();
                Modified = true;
            }
        }


        /// <summary>
        /// Gets whether or not this AUIQueryBuilder was created without a connection.
        /// </summary>
        public bool Connectionless {
            get {
                return m_connectionless;
            }
            protected set {
                m_connectionless = value;
            }
        }

        /// <summary>
        /// Gets or sets whether or not the query is case sensitive when searching for strings.
        /// </summary>
        public bool IsQueryCaseSensitive {
            get {
                return m_isQueryCaseSensitive;
            }
            set {
                m_isQueryCaseSensitive = value;
            }
        }

        /// <summary>
        /// Gets the schemas.
        /// </summary>
        public List<IECSchema> Schemas {
            get {
                List<IECSchema> schemas = new List<IECSchema> ();

                if (Connectionless) {
                    if (null != m_ecSchemas) {
                        schemas.AddRange (m_ecSchemas);
                    }
                } else {
                    // On the connected path the schemas are fetched from the persistence service
                    // on every access.
                    IList<IECSchema> collSchemas = PersistenceServiceFactory.GetService ().GetConnectionSchemas (Connection);
                    if (null != collSchemas) {
                        schemas.AddRange (collSchemas);
                    }
                }
                return schemas;
            }
        }
        #endregion

        #region MISC METHODS
        /// <summary>
        /// Clears the current query and makes a new query using the given classes. The query will select all properties, not be polymorphic, and will not be sorted.
        /// </summary>
        /// <param name="classes">Classes to use in the query.</param>
        public void SetNewQuery (List<IECClass> classes) {
            if (null == classes) {
                throw new ArgumentNullException ("classes");
            }
            m_auiQuery.WhereClause.Clear ();
            m_auiQuery.OrderBy.Clear ();
            // -1 stands for no result limit in this builder.
            m_auiQuery.MaxResults = -1;
            m_auiQuery.SelectClause.SelectAllProperties = true;
            if (null != m_auiQuery.SelectClause.SelectedRelatedInstances) {
                m_auiQuery.SelectClause.SelectedRelatedInstances.Clear ();
            }
            Classes = classes;
        }

        /// <summary>
        /// Gets the union of all properties that the classes share in common.
        /// </summary>
        /// <returns>An IList of properties.
        /// </returns>
        public IList<IECProperty> GetAllPropertiesOfSearchClasses () {
            return ECClassHelper.GetProperties (Classes);
        }

        /// <summary>
        /// Gets the common properties that the classes share in common.
        /// </summary>
        /// <returns></returns>
        public IList<IECProperty> GetCommonPropertiesOfSearchClasses () {
            // When every available class is searched outside ClassFirst mode the union is used
            // rather than the intersection, since the user picked properties first.
            if (SearchClassCount == AvailableClasses.Count && (SearchType.ClassFirst != this.SearchType)) {
                return ECClassHelper.GetProperties (Classes);
            } else {
                return ECClassHelper.GetCommonProperties (Classes);
            }
        }

        /// <summary>
        /// Gets all of the relationships of the classes given their relationship endPoint.
        /// </summary>
        /// <param name="endPoint">The endPoint of the relationship the classe should be in.</param>
        /// <returns>An IList of relationships.</returns>
        public IList<IECRelationshipClass> GetRelationshipsOfSearchClasses (RelationshipEndpoint endPoint) {
            return GetRelationshipsOfSearchClasses (endPoint, false);
        }

        /// <summary>
        /// Gets all of the relationships of the classes given their relationship endPoint.
        /// </summary>
        /// <param name="endpoint">The endPoint of the relationship the classe should be in.</param>
        /// <param name="includeDerivedClassesOfSearchClasses">Whether or not to include relationships derived from relationships the classes are in.</param>
        /// <returns>An IList of relationships.</returns>
        public IList<IECRelationshipClass> GetRelationshipsOfSearchClasses (RelationshipEndpoint endpoint, bool includeDerivedClassesOfSearchClasses) {
            // Starts from a copy of the search classes so derived classes can be added without
            // changing the query.
            List<IECClass> searchClasses = new List<IECClass> (Classes);
            IECSchema[] schemas = this.Schemas.ToArray ();
            if (includeDerivedClassesOfSearchClasses) {
                ECSchemaAnalyzer analyzer = new ECSchemaAnalyzer (false, schemas);
                foreach (IECClass searchClass in this.Classes) {
                    ECSchemaAnalyzer.ECClassDescriptor classDescriptor = analyzer.GetClassDescriptor (searchClass);
                    if (null != classDescriptor) {
                        List<IECClass> derivedClasses = classDescriptor.GetDerivedClasses ();
                        foreach (IECClass derivedClass in derivedClasses) {
                            if (!searchClasses.Contains (derivedClass)) {
                                searchClasses.Add (derivedClass);
                            }
                        }
                    }
                }
            }
            return ECSchemaHelper.GetRelationships (schemas, searchClasses, endpoint);
        }

        /// <summary>
        /// Gets all of the relationships shared in common by the classes.
        /// </summary>
        /// <returns>An IList of relationships</returns>
        public IList<IECRelationshipClass> GetCommonRelationshipsOfSearchClasses () {
            if (SearchClassCount == AvailableClasses.Count && (SearchType.ClassFirst != this.SearchType)) {
                return GetRelationshipsOfSearchClasses (RelationshipEndpoint.Both);
            } else {
                if (Connectionless) {
                    return ECSchemaHelper.GetCommonRelationships (m_ecSchemas, Classes);

                } else {
                    return ECSchemaHelper.GetCommonRelationships
                        (PersistenceServiceFactory.GetService ().GetConnectionSchemas (Connection), Classes);
                }
            }
        }

        /// <summary>
        /// Gets the classes that are potentially in the result of the query. 
        /// </summary>
        /// <returns>An array of ECClass values</returns>
        public List<IECClass> GetPotentialClasses () {
            WhereCriteria newWhereCriteria = WhereCriteriaFromAUIWhereCriteria (m_auiQuery.WhereClause);
            return GetPotentialClasses (AvailableClasses, newWhereCriteria);
        }

        /// <summary>
        /// Adds a criterion to the WhereCriteria.
        /// </summary>
        /// <param name="customCriterion">The ICustomCriterion to insert into the WhereCriteria.</param>
        public void Add (ICustomCriterion customCriterion) {
            // New criteria are appended to the top level with the default operator.
            InsertCriterion (m_auiQuery.WhereClause, m_auiQuery.WhereClause.Count, customCriterion, m_defaultLogicalOperator, true);
            // In PropertyFirst mode the filters decide which classes are searched, so the classes
            // are recomputed after each addition.
            if (SearchType.PropertyFirst == this.SearchType) {
                Classes = GetPotentialClasses ();
            }
            Modified = true;
        }

        /// <summary>
        /// Clears everything that the user has done.
        /// </summary>
        public void Clear () {
            // The where clause, the selected classes in Selector, and the select properties need
            // to be cleared out.
            m_auiQuery.WhereClause.Clear ();
            m_auiQuery.SearchClasses.Clear ();
            if (null != m_auiQuery.SelectClause.SelectedProperties) {
                m_auiQuery.SelectClause.SelectedProperties.Clear ();
            }
            if (null != m_auiQuery.SelectClause.SelectedRelatedInstances) {
                m_auiQuery.SelectClause.SelectedRelatedInstances.Clear ();
            }
            m_summaryArray.Clear ();
            Modified = false;

            if (Connectionless)
                TriggerClearEventWithoutConnection ();
            else
                TriggerClearEvent ();

        }

        /// <summary>
        /// Gets the custom criterion at the given index.
        /// </summary>
        /// <param name="index">The index that is located by the index values given by the NaturalLanguage string.</param>
        /// <returns>The ICustomCriterion located at the given index.</returns>
        public ICustomCriterion CustomCriterionAt (int index) {
            // The ArrayList indexer throws on a bad index before the null test; the null test
            // itself catches the header slot.
            object obj = m_summaryArray[index];
            if (null == obj) {
                throw new Exception ("Object not found at the specified index.");
            }
            if (obj is WhereCriterion) {
                return GetExtendedData((WhereCriterion)obj);
            }
            // Group and end-marker entries have no custom criterion and return null.
            return null;
        }

        /// <summary>
        /// Gets the object at the given index.
        /// </summary>
        /// <param name="index">The index to use in the summary array.</param>
        /// <returns>The object at the given index.</returns>
        public object ObjectAt (int index) {
            return m_summaryArray[index];
        }

        /// <summary>
        /// Gets the index of the given object.
        /// </summary>
        /// <param name="obj">The object to use in the summary array.</param>
        /// <returns>The index of the given object.</returns>
        public int IndexOf (object obj) {
            return m_summaryArray.IndexOf (obj);
        }

        /// <summary>
        /// Removes the criteria at the given array of indices.
        /// </summary>
        /// <param name="indices">The indices of the array of WhereCriterion to remove.</param>
        public void Remove (int[] indices) {
            if (null == m_auiQuery) {
                throw new Exception ("AUIQuery has not been created.");
            }
            // All criteria are resolved before any removal, since removals change the summary
            // indices of the ones still to be found.
            WhereCriterion[] whereCriteria = new WhereCriterion[indices.Length];
            for (int i = 0; i < indices.Length; i++) {
                whereCriteria[i] = this[indices[i]];
            }
            for (int i = 0; i < whereCriteria.Length; i++) {
                RemoveCriterion (whereCriteria[i], true);
            }

            UpdateSummaryDescription ();
            Modified = true;
        }

        public int Move(int startLocation, int endLocation) {
            WhereCriterion movingCriterion = this [startLocation];
            WhereCriterion afterWhatCriterion = null;
            // A destination past the last summary entry means "append at the end of the top-level
            // where clause".
            if (endLocation <= m_summaryArray.Count - 1) {
                afterWhatCriterion = this [endLocation];
            }

            WhereCriteria parent = FindParentWhereCriteria (movingCriterion);
            int parentIndex = parent.IndexOf (movingCriterion);

            WhereCriteria destinationParent = null;
            int destinationIndex = -1;

            if (null == afterWhatCriterion) {
                destinationParent = m_auiQuery.WhereClause;
                destinationIndex = m_auiQuery.WhereClause.Count;
            } else if (afterWhatCriterion is EndWhereCriteria) {
                destinationParent = ((EndWhereCriteria) afterWhatCriterion).WhereCriteria;
                destinationIndex = (destinationParent.Count);
            } else {
                destinationParent = FindParentWhereCriteria (afterWhatCriterion);
                destinationIndex = destinationParent.IndexOf (afterWhatCriterion);
            }

            /**
             * isAfter is a flag that determines the insert operation and also updates for the AND or OR operator preceding the inserted item.
             * if isAfter is true, insert the operator given by DefaultLogicalOperator or the one available in the source.
             * otherwise, insert the operator of the destination, and then, update the logical operator for the old position.
             */
            bool isAfter = true;
            LogicalOperator oper = m_defaultLogicalOperator;

            // If the moving criterion has a successor in its parent, the operator that joined them
            // travels with it.
            if (parentIndex < parent.Count - 1) {
                oper = parent.GetLogicalOperatorAfter (parentIndex);
            } else {
                // Moving upwards from the last position of its group: reuse the operator before
                // it, or borrow the destination's following operator when the groups differ, and
                // insert before the target.
                if (endLocation < startLocation) {
                    if (parentIndex > 0 && parentIndex == parent.Count - 1)
                        oper = parent.GetLogicalOperatorBefore (parentIndex);
                    else if (parent != destinationParent && destinationIndex < destinationParent.Count - 1 && destinationParent.Count > 1)
                        oper = destinationParent.GetLogicalOperatorAfter (destinationIndex);
                    isAfter = false;
                }
                else {
                    // Moving downwards from the last position into another group: keep the old
                    // preceding operator, or, if it was alone, take the one that precedes the
                    // target.
                    if (parent != destinationParent) {
                        if (parent.Count > 1)
                            oper = parent.GetLogicalOperatorBefore (parentIndex);
                        else if (destinationIndex < destinationParent.Count)
                            oper = destinationParent.GetLogicalOperatorBefore (destinationIndex);
                    }
                    if (destinationIndex < destinationParent.Count) {
                        isAfter = false;
                    }
                }
            }

            ICustomCriterion obj = GetExtendedData (movingCriterion);
            if (null == obj) {
                throw new Exception ("AUIQueryBuilder unable to create custom criterion.");
            }
            // A fresh custom criterion is built from the search class of slot 0, so Move needs at
            // least one search class; the move is insert-then-remove so that indices in the source
            // are resolved before it shrinks.
            ICustomCriterion newObj = CreateCustomCriterion (m_auiQuery.SearchClasses[0].Class, obj.WhereCriterion);
            InsertCriterion (destinationParent, destinationIndex, newObj, oper, isAfter);
            // Passes false so a PropertyFirst query does not recompute its classes during a move,
            // which is not a change of filters.
            RemoveCriterion (movingCriterion, false);
            UpdateSummaryDescription ();
            Modified = true;
            // Returns the new summary index of the moved criterion, which is only valid once
            // UpdateSummaryDescription has rebuilt the array, as it does on the line before.
            return m_summaryArray.IndexOf (newObj.WhereCriterion);
        }

        /// <summary>
        /// Creates a grouping within the WhereCriteria.
        /// </summary>
        /// <param name="index">
        /// The summary index of the first WhereCriterion to add to the group - the 0th element is the element to start the group with
        /// </param>
        /// <param name="count">
        /// The number of elements - not the count of the parent criteria - in the group (2 means 2 elements,
        /// not the count of two parent criteria).
        /// </param>
        public void Group (int index, int count) {
            if (null == m_auiQuery) {
                throw new Exception ("AUIQuery has not been created.");
            }
            WhereCriterion firstWhereCriterion = this[index];
            // index + count is the summary index of the last grouped element, so count is the
            // number of elements after the first, e.g. index 2 and count 2 group entries 2 to 4.
            WhereCriterion lastWhereCriterion = this[index + count];
            if (null == firstWhereCriterion && null == lastWhereCriterion) {
                throw new Exception ("WhereCriterion not found at the given index.");
            }
            // If parenthesis is put at the front of a parenthesis than the beginning parenthesis
            // will just be ignored.
            if (firstWhereCriterion is EndWhereCriteria) {
                return;
            }
            // Ending on a closing bracket means the whole group is taken in, so the group itself
            // is used.
            if (lastWhereCriterion is EndWhereCriteria) {
                lastWhereCriterion = ((EndWhereCriteria)lastWhereCriterion).WhereCriteria;
            }
            WhereCriteria fromWhereCriteria = FindParentWhereCriteria (firstWhereCriterion);
            WhereCriteria toWhereCriteria = FindParentWhereCriteria (lastWhereCriterion);

            // Only siblings can be grouped; a range that crosses a bracket would break the
            // nesting.
            if (fromWhereCriteria != toWhereCriteria) {
                throw new Exception ("Invalid grouping.");
            }
            // This index replacement is necessary because grouping criteria after it would cause it to change indices.
            int beginIndex = fromWhereCriteria.IndexOf (firstWhereCriterion);
            int endIndex = toWhereCriteria.IndexOf (lastWhereCriterion);

            // Create a new where criteria to hold the grouping.
            WhereCriteria newWhereCriteria = new WhereCriteria ();
            int i;
            // Copies the range together with the operators between its members, so the inner logic
            // stays the same after grouping.
            for (i = 0; i <= endIndex - beginIndex; i++) {
                newWhereCriteria.Add (fromWhereCriteria[beginIndex + i]);
                if (i > 0) {
                    newWhereCriteria.SetLogicalOperatorBefore (i, fromWhereCriteria.GetLogicalOperatorBefore (beginIndex + i));
                }
            }
            LogicalOperator firstLogOper = DefaultLogicalOperator;
            LogicalOperator lastLogOper = DefaultLogicalOperator;
            // The operators that joined the range to its neighbours are read before removal,
            // because removing shifts the indices.
            if (beginIndex > 0) {
                firstLogOper = fromWhereCriteria.GetLogicalOperatorBefore (beginIndex);
            }
            if (endIndex < fromWhereCriteria.Count - 1) {
                lastLogOper = fromWhereCriteria.GetLogicalOperatorAfter (endIndex);
            }
            // Remove each of the individual criteria from the parent.
            for (i = 0; i <= endIndex - beginIndex; i++) {
                // Removes at the same position each time, because each removal shifts the next
                // member down to beginIndex.
                fromWhereCriteria.RemoveAt (beginIndex);
            }

            // Insert the new where criteria group into the parent.
            if (beginIndex >= fromWhereCriteria.Count) {
                int addedIndex = fromWhereCriteria.Add (newWhereCriteria);
                if (addedIndex > 0)
                    fromWhereCriteria.SetLogicalOperatorBefore (addedIndex, firstLogOper);
            }
            else {
                fromWhereCriteria.Insert (beginIndex, newWhereCriteria);
                fromWhereCriteria.SetLogicalOperatorAfter (beginIndex, lastLogOper);
            }
            UpdateSummaryDescription ();
        }

        /// <summary>
        /// Removes the grouping at the given index.
        /// </summary>
        /// <param name="index">The index of the grouping.</param>
        public void Ungroup (int index) {
            if (null == m_auiQuery) {
                throw new Exception ("AUIQuery has not been created.");
            }
            WhereCriteria whereCriteria = this[index] as WhereCriteria;
            if (null == whereCriteria) {
                throw new Exception ("WhereCriteria not found at the given index.");
            }
            Ungroup (whereCriteria);
        }

        /// <summary>
        /// Removes the given group.
        /// </summary>
        /// <param name="group">The WhereCriteria group to remove.</param>
        public void Ungroup (WhereCriteria group) {
            if (null == group) {
                throw new ArgumentNullException ("group");
            }
            WhereCriteria where = FindParentWhereCriteria (group);
            int index = where.IndexOf (group);

            LogicalOperator firstLogOper = DefaultLogicalOperator;
            if (index > 0) {
                firstLogOper = where.GetLogicalOperatorBefore (index);
            }
            bool foundLastLogOper = false;
            LogicalOperator lastLogOper = DefaultLogicalOperator;
            // The operators that joined the group to its neighbours are kept so the unwrapped
            // members are joined the same way.
            if (index < where.Count - 1) {
                lastLogOper = where.GetLogicalOperatorAfter (index);
                foundLastLogOper = true;
            }

            // Remove the WhereCriteria group
            where.RemoveAt (index);

            // Insert the WhereCriteria items from the group.
            for (int i = 0; i < group.Count; i++) {
                // Members are appended once the insert position runs past the end, and inserted
                // otherwise, so they keep their order at the group's old position.
                if ((index + i) > where.Count - 1) {
                    where.Add (group[i]);
                } else {
                    where.Insert (index + i, group[i]);
                }
                // Operators inside the group are copied by looking up each member's new position.
                if (i > 0) {
                    where.SetLogicalOperatorBefore (where.IndexOf(group[i]), group.GetLogicalOperatorBefore (i));
                }
                if (i == group.Count - 1) {
                    if (foundLastLogOper)
                        where.SetLogicalOperatorAfter (where.IndexOf(group[i]), lastLogOper);
                }
            }

            // The first member takes the operator that used to come before the group.
            if (index > 0) {
                where.SetLogicalOperatorBefore (index, firstLogOper);
            }

            UpdateSummaryDescription ();
            Modified = true;
        }

        /// <summary>
        /// Gets the number of criteria in the given WhereCriteria grouping including the beginning and end WhereCriterion.
        /// </summary>
        /// <param name="whereCriteria"></param>
        /// <returns>The number of criteria in the grouping including the beginning and end WhereCriteria.</returns>
        public int GroupCount(WhereCriteria whereCriteria) {
            int begin = m_summaryArray.IndexOf(whereCriteria);
            for (int i = begin + 1; i < m_summaryArray.Count; i++) {
                if (m_summaryArray[i] is AUIQueryBuilder.EndWhereCriteria) {
                    AUIQueryBuilder.EndWhereCriteria endWhereCriteria = m_summaryArray[i] as AUIQueryBuilder.EndWhereCriteria;
                    if (whereCriteria == endWhereCriteria.WhereCriteria) {
                        // The count covers both brackets, e.g. a group at 3 closing at 6 gives 4.
                        return (i - begin + 1);
                    }
                }
            }
            // 0 means that no end marker was found in the summary array, for example when the
            // array has not been rebuilt since the group was made.
            return 0;
        }

        /// <summary>
        /// Determines whether or not the items from the given index to the other index can be grouped.
        /// There are quite a few validations for this method to determine if the items can be grouped
        /// given the criteria and the way they are laid out.
        /// </summary>
        /// <param name="startIndex">The index of the first WhereCriterion to be grouped.</param>
        /// <param name="endIndex">The index of the last WhereCriterion to be grouped.</param>
        /// <returns>Whether or not the items from the given index to the other index can be grouped.</returns>
        public bool CanGroup (int startIndex, int endIndex) {
            if (startIndex < 0 || startIndex >= m_summaryArray.Count) {
                throw new Exception ("Index is out-of-range.");
            }
            if (endIndex < 0 || endIndex >= m_summaryArray.Count) {
                throw new Exception ("Index is out-of-range.");
            }
            WhereCriterion fromWhereCriterion = this[startIndex];
            WhereCriterion toWhereCriterion = this[endIndex];
            if (null == fromWhereCriterion && null == toWhereCriterion) {
                return false;
            }
            // If parenthesis is put at the front of a parenthesis than the beginning parenthesis
            // will just be ignored.
            if (fromWhereCriterion is EndWhereCriteria) {
                return false;
            }
            if (toWhereCriterion is EndWhereCriteria) {
                toWhereCriterion = ((EndWhereCriteria)toWhereCriterion).WhereCriteria;
            }
            WhereCriteria fromWhereCriteria = FindParentWhereCriteria (fromWhereCriterion);
            WhereCriteria toWhereCriteria = FindParentWhereCriteria (toWhereCriterion);

            return fromWhereCriteria == toWhereCriteria;
        }

        /// <summary>
        /// Sets the logical operator following the criterion at the given index.
        /// </summary>
        /// <param name="index">The summary index of the WhereCriterion.</param>
        /// <param name="lOp">The LogicalOperator to set.</param>
        public void SetLogicalOperator (int index, LogicalOperator lOp) {
            WhereCriterion whereCriterion = this[index];
            if (null == whereCriterion) {
                throw new Exception ("A WhereCriterion was not found at the given index.");
            }
            if (whereCriterion is EndWhereCriteria) {
                whereCriterion = ((EndWhereCriteria)whereCriterion).WhereCriteria;
            }
            // A null parent means the entry is no longer in the where clause, and nothing is
            // changed.
            WhereCriteria parent = FindParentWhereCriteria (whereCriterion);
            if (null == parent) {
                return;
            }
            // The operator is stored after the entry in its own parent, so on a closing bracket it
            // joins the whole group to what follows it.
            parent.SetLogicalOperatorAfter (parent.IndexOf (whereCriterion), lOp);
            UpdateSummaryDescription ();
        }
        #endregion

        /// <summary>
        /// Forces the NaturalLanguageString to upate.
        /// </summary>
        public void UpdateSummaryDescription () {
            if (null == Classes) {
                return;
            }
            if (Connectionless) {
                TriggerUpdateSummaryEventWithoutConnection ();
            }
            else {
                TriggerUpdateSummaryEvent ();
            }
        }

        #region STATIC METHODS
        /// <summary>
        /// Converts a RelationalOperator to its string equivalent.
        /// </summary>
        /// <param name="relOperator">RelationalOperator</param>
        /// <returns>RelationalOperator string</returns>
        public static string RelationalOperatorToString (RelationalOperator relOperator) {
            // Falls back to "equals" when there is no localized text for the operator.
            string opString = LocalizedStrings.GetString(Enum.Format(typeof(RelationalOperator), relOperator, "G"));
            if (string.IsNullOrEmpty(opString)) {
                return "equals";
            }
            return opString;
        }

        /// <summary>
        /// Converts a RelationalOperator string to its RelationalOperator equivalent.
        /// </summary>
        /// <param name="relOpString">The string version of the RelationalOperator.</param>
        /// <returns>The RelationalOperator version of the string.</returns>
        public static RelationalOperator StringToRelationalOperator (string relOpString) {
            // The lookup searches the localized resources by value; the first key whose text
            // matches is parsed as an operator, so a match on some other resource key fails to
            // parse.
            System.Resources.ResourceSet rs = LocalizedStrings.GetResourceSet(CultureInfo.CurrentUICulture, true, true);
            System.Collections.IDictionaryEnumerator ide = rs.GetEnumerator();
            while (ide.MoveNext()) {
                if ((string)ide.Value == relOpString) {
                    return (RelationalOperator)Enum.Parse(typeof(RelationalOperator), (string)ide.Key);
                }
            }
            // NE (not equal; the older enum called it UNEqual) is returned when no text matches.
            return RelationalOperator.NE;
        }

        /// <summary>
        /// Converts a LogicalOperator to its string equivalent.
        /// </summary>
        /// <param name="logicalOperator">LogicalOperator</param>
        /// <returns>LogicalOperator string</returns>
        public static string LogicalOperatorToString (LogicalOperator logicalOperator) {
            switch (logicalOperator) {
                case LogicalOperator.AND:
                    return LocalizedStrings.GetString("AND");
                case LogicalOperator.OR:
                    return LocalizedStrings.GetString("OR");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Converts a LogicalOperator string to its LogicalOperator equivalent.
        /// </summary>
        /// <param name="stringLogOperator">The string version of the LogicalOperator.</param>
        /// <returns>The LogicalOperator version of the string.</returns>
        public static LogicalOperator LogicalOperatorFromString (string stringLogOperator) {
            // Any text other than the localized "OR" is read as And.
            if (stringLogOperator == LocalizedStrings.GetString("OR")) {
                return LogicalOperator.OR;
            }
            return LogicalOperator.AND;
        }
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Gets the natural language.
        /// </summary>
        /// <returns></returns>
        public string GetNaturalLanguage () {
            return InternalGetNaturalLanguage (false, false);
        }

        /// <summary>
        /// Gets the natural language.
        /// </summary>
        /// <returns></returns>
        public string GetNaturalLanguage (bool getFullQuery) {
            return InternalGetNaturalLanguage (false, getFullQuery);
        }
        #endregion

        #region STATIC PUBLIC METHODS
        /// <summary>
        /// Gets the natural language for a class and a where criteria.
        /// </summary>
        /// <param name="ecClass">IECClass</param>
        /// <param name="whereCriteria">WhereCriteria</param>
        /// <returns>Natural language string</returns>
        public static string GetNaturalLanguageEx (IECClass ecClass, WhereCriteria whereCriteria) {
            string naturalLanguage = string.Empty;
            for (int i = 0; i < whereCriteria.Count; i++) {
                if (whereCriteria[i] is WhereCriteria) {
                    WhereCriteria innerWhereCriteria = (WhereCriteria)whereCriteria[i];
                    // Groups are wrapped in the configurable group strings, and the operator after
                    // each item is appended straight after its text.
                    naturalLanguage += BeginGroupString + " ";
                    naturalLanguage += GetNaturalLanguageEx (ecClass, innerWhereCriteria);
                    naturalLanguage += " ";
                    naturalLanguage += EndGroupString;
                    if (i < whereCriteria.Count - 1) {
                        naturalLanguage += LogicalOperatorToString(whereCriteria.GetLogicalOperatorAfter(i));
                    }
                }
                else if (null != whereCriteria[i]) {
                    WhereCriterion whereCriterion = whereCriteria[i];
                    ICustomCriterion customCriterion = CreateCustomCriterion (ecClass, whereCriterion);
                    if (null != customCriterion) {
                        if (naturalLanguage.Length != 0) {
                            naturalLanguage += " ";
                        }
                        naturalLanguage += customCriterion.NaturalLanguage;
                        if (i < whereCriteria.Count - 1) {
                            naturalLanguage += LogicalOperatorToString (whereCriteria.GetLogicalOperatorAfter (i));
                        }
                    }
                }
            }
            return naturalLanguage;
        }
        #endregion

        #region EVENT TRIGGERS
        private void TriggerSelectionEvent () {
            QuerySelectedEvent eventToReturn = new QuerySelectedEvent (this, Connection, new List<IECClass> (Classes));
            eventToReturn.Trigger (false, 0);
        }

        private void TriggerSelectionEventWithoutConnection () {
            QuerySelectedEvent eventToReturn = new QuerySelectedEvent (this, new List<IECClass> (Classes));
            eventToReturn.Trigger (false, 0);
        }

        private void TriggerClearEvent () {
            QueryClearedEvent eventToReturn = new QueryClearedEvent (this, Connection);
            eventToReturn.Trigger (false, 0);
        }

        private void TriggerClearEventWithoutConnection () {
            QueryClearedEvent eventToReturn = new QueryClearedEvent (this);
            eventToReturn.Trigger (false, 0);
        }

        private void TriggerUpdateSummaryEvent () {
            QueryUpdateSummaryEvent eventToReturn = new QueryUpdateSummaryEvent (this, Connection, this.InternalGetNaturalLanguage (true, false));
            eventToReturn.Trigger (false, 0);
        }

        private void TriggerUpdateSummaryEventWithoutConnection () {
            QueryUpdateSummaryEvent eventToReturn = new QueryUpdateSummaryEvent (this, this.InternalGetNaturalLanguage (true, false));
            eventToReturn.Trigger (false, 0);
        }

        private void TriggerModifiedEvent () {
            QueryModifiedEvent eventToReturn = new QueryModifiedEvent (this, Connection);
            eventToReturn.Trigger (false, 0);
        }

        private void TriggerModifiedEventWithoutConnection () {
            QueryModifiedEvent eventToReturn = new QueryModifiedEvent (this);
            eventToReturn.Trigger (false, 0);
        }
        #endregion

        #region SUMMARY INDEXER
        /// <summary>
        /// Gets the WhereCriterion at the given summary index.
        /// </summary>
        /// <param name="index">The summary index.</param>
        /// <returns>The WhereCriterion, or null if the summary entry is not a WhereCriterion.</returns>
        private WhereCriterion this[int index] {
            get {
                // The bound lets index equal Count through the check, and the ArrayList indexer
                // then throws its own out-of-range exception; Move avoids this by testing
                // endLocation against the count itself.
                if (index < 0 || index >= m_summaryArray.Count + 1) {
                    throw new Exception ("Index out of range.");
                }
                // Returns null for the header slot, which holds null.
                return m_summaryArray[index] as WhereCriterion;
            }
        }
        #endregion

        #region AUIWHERECRITERION TO WHERECRITERION
        /// <summary>
        /// Converts the given WhereCriteria to an AUIQueryBuilder compatible WhereCriteria.
        /// </summary>
        /// <param name="ecClass"></param>
        /// <param name="whereCriteria">The WhereCriteria to be traversed.</param>
        /// <returns>An AUIQueryBuilder compatible WhereCriteria.</returns>
        private WhereCriteria WhereCriteriaToAUIWhereCriteria (IECClass ecClass, WhereCriteria whereCriteria) {
            WhereCriteria newWhereCriteria = new WhereCriteria ();
            for (int index = 0; index < whereCriteria.Count; index++) {
                if (whereCriteria[index] is WhereCriteria) {
                    WhereCriteria innerWhereCriteria = WhereCriteriaToAUIWhereCriteria (ecClass, (WhereCriteria)whereCriteria[index]);
                    newWhereCriteria.Add (innerWhereCriteria);
                } else if (null != whereCriteria[index]) {
                    WhereCriterion whereCriterion = whereCriteria[index];
                    // The incoming criterion object is reused; only the custom criterion is
                    // attached to its extended data.
                    ICustomCriterion customCriterion = CreateCustomCriterion (ecClass, whereCriterion);
                    if (null != customCriterion) {
                        SetExtendedData (whereCriterion, customCriterion);
                    }
                    newWhereCriteria.Add (whereCriterion);
                }
                // The operator is set on the item just added, so skipped null entries do not shift
                // it; when the first item is skipped, an operator can land on an earlier item.
                if (0 < index) {
                    newWhereCriteria.SetLogicalOperatorBefore (newWhereCriteria.Count - 1, whereCriteria.GetLogicalOperatorBefore (index));
                }
            }
            return newWhereCriteria;
        }

        /// <summary>
        /// Converts an AUIQueryBuilder compatible WhereCriteria into a WhereCriteria that the ECQuery can use.
        /// </summary>
        /// <param name="auiWhereCriteria">The AUIQueryBuilder compatible WhereCriteria.</param>
        /// <returns>A WhereCriteria that can be used by an ECQuery.</returns>
        private WhereCriteria WhereCriteriaFromAUIWhereCriteria (WhereCriteria auiWhereCriteria) {
            WhereCriteria newWhereCriteria = new WhereCriteria ();
            for (int index = 0; index < auiWhereCriteria.Count; index++) {
                if (auiWhereCriteria[index] is WhereCriteria) {
                    WhereCriteria whereCriteria = WhereCriteriaFromAUIWhereCriteria ((WhereCriteria)auiWhereCriteria[index]);
                    newWhereCriteria.Add (whereCriteria);
                } else if (null != auiWhereCriteria[index]) {
                    WhereCriterion whereCriterion = auiWhereCriteria[index];

                    // Each custom criterion writes its own query form through OnUpdateQuery, which
                    // can add zero or more criteria; the operator that follows is then put on the
                    // last item added.
                    ICustomCriterion customCriterion = GetExtendedData (whereCriterion);
                    if (null != customCriterion) {
                        customCriterion.OnUpdateQuery (newWhereCriteria, whereCriterion);
                    }
                }
                if (0 < index) {
                    newWhereCriteria.SetLogicalOperatorBefore (newWhereCriteria.Count - 1, auiWhereCriteria.GetLogicalOperatorBefore (index));
                }
            }
            return newWhereCriteria;
        }
        #endregion

        #region INSERT/REMOVE METHODS
        /// <summary>
        /// Inserts the given ICustomCriterion into the WhereCriteria. The object's WhereCriterion must be inserted into a where criteria because the WhereCriterion will be null. The LogicalOperator dictates what type of logical operator to use. If LogicalOperator is undefined, then the DefaultLogicalOperater will be used. If inserting before the index of the given WhereCriteria, then the logical operator will be inserted before the index; otherwise it will be inserted after the index.
        /// </summary>
        /// <param name="whereCriteria">The WhereCriteria into which the WhereCriteria will be inserted.</param>
        /// <param name="index">The index of the WhereCriteria that will be inserted.</param>
        /// <param name="customCriterion">The ICustomCriterion to insert into the WhereCriteria.</param>
        /// <param name="logicalOperator">The WhereCriteria operator to insert with the WhereCriteria; if undefined, then the DefaultLogicalOperator will be used.</param>
        /// <param name="insertBefore">Whether or not to insert the new WhereCriteria before the given index.</param>
        private void InsertCriterion (WhereCriteria whereCriteria, int index, ICustomCriterion customCriterion, LogicalOperator logicalOperator, bool insertBefore) {
            WhereCriterion whereCriterion = customCriterion.WhereCriterion;
            // A custom criterion with no WhereCriterion is silently not added.
            if (null == whereCriterion) {
                return;
            }
            // index may equal Count, which means append.
            if (index > whereCriteria.Count) {
                throw new ArgumentOutOfRangeException("index", "Specified argument was out of range of valid values.");
            }
            SetExtendedData (whereCriterion, customCriterion);
            // When appending, the operator goes before the new item; when inserting, it goes after
            // it, joining the item to the one it pushed down.
            if (index > whereCriteria.Count - 1) {
                whereCriteria.Add (whereCriterion);
                if (whereCriteria.Count > 1) {
                    whereCriteria.SetLogicalOperatorBefore (index, logicalOperator);
                }
            } else {
                whereCriteria.Insert (index, whereCriterion);
                if (whereCriteria.Count > 1) {
                    whereCriteria.SetLogicalOperatorAfter (index, logicalOperator);
                }
            }
            UpdateSummaryDescription ();
        }

        /// <summary>
        /// Removes the given WhereCriterion from the WhereCriteria.
        /// </summary>
        /// <param name="whereCriterion">The WhereCriterion to remove.</param>
        /// <param name="refreshClassesForPropertyFirstQuery">Whether or not to refresh the classes for a PropertyFirst query.</param>
        private void RemoveCriterion (WhereCriterion whereCriterion, bool refreshClassesForPropertyFirstQuery) {
            if (null == m_auiQuery) {
                throw new Exception ("AUIQuery has not been created.");
            }
            if (null != whereCriterion) {
                // A criterion that is no longer in the tree is skipped, but a PropertyFirst query
                // is still refreshed.
                WhereCriteria whereCriteria = FindParentWhereCriteria (whereCriterion);
                if (null != whereCriteria) {
                    whereCriteria.RemoveAt (whereCriteria.IndexOf (whereCriterion));
                    // A group that becomes empty is removed too, climbing upwards; the top-level
                    // clause has no parent and is kept.
                    if (0 == whereCriteria.Count) {
                        RemoveCriterion (whereCriteria, false);
                    }
                }
                if (refreshClassesForPropertyFirstQuery && SearchType.PropertyFirst == this.SearchType) {
                    Classes = GetPotentialClasses ();
                }
            }
        }
        #endregion

        #region NATURAL LANGUAGE STRING BUILDER METHODS
        /// <summary>
        /// Inserts the operator into the string at the correct indentation level.
        /// </summary>
        /// <param name="whereCriteria">The current where criteria we are on.</param>
        /// <param name="indexSummary">The index in the NaturalLanguage string (used to give users indices so they can remove criteria.</param>
        /// <param name="indent">The level of indentation that we are on.</param>
        /// <param name="includeHtml">Whether or not to include HTML tags.</param>
        /// <returns>The method will return a string to add to the current where criteria it is on.</returns>
        private string GetWhereCriterionLanguage (WhereCriteria whereCriteria, ref int indexSummary, int indent, bool includeHtml) {
            string lang = string.Empty;
            for (int i = 0; i < whereCriteria.Count; i++) {
                if (whereCriteria[i] is WhereCriteria) {
                    WhereCriteria innerWhereCriteria = whereCriteria[i] as WhereCriteria;
                    // Each group takes two summary slots, one for the group itself (its opening
                    // bracket) and one for an EndWhereCriteria marker (its closing bracket), so
                    // Move, Group and GroupCount can address either end by index.
                    m_summaryArray.Add (innerWhereCriteria);
                    indexSummary = indexSummary + 1;
                    indent++;
                    if (includeHtml) {
                        lang = lang + indent + ";";
                    }
                    lang += BeginGroupString + "\n";
                    lang += GetWhereCriterionLanguage (innerWhereCriteria, ref indexSummary, indent + 1, includeHtml);
                    lang += "\n";
                    if (includeHtml) {
                        lang = lang + indent + ";";
                    }
                    lang += EndGroupString;
                    if (i < whereCriteria.Count - 1) {
                        // The hyperlink id on an operator is the summary index of the entry just
                        // before it, which lets a click on "AND"/"OR" be resolved to the criterion
                        // or group that the operator follows.
                        if (includeHtml)
                            lang += FormatHTML (LocalizedStrings.GetString ("LogicalOperatorToolTip"), indexSummary.ToString (CultureInfo.CurrentCulture), LogicalOperatorToString (whereCriteria.GetLogicalOperatorAfter (i)));
                        else
                            lang += LogicalOperatorToString (whereCriteria.GetLogicalOperatorAfter (i));
                        lang += "\n";
                    }
                    // The end marker wraps the group it closes; code that receives an
                    // EndWhereCriteria maps it back to the group through its WhereCriteria
                    // property.
                    m_summaryArray.Add (new EndWhereCriteria (innerWhereCriteria));
                    indexSummary = indexSummary + 1;
                    indent--;
                } else if (null != whereCriteria[i]) {
                    WhereCriterion whereCriterion = whereCriteria[i];
                    ICustomCriterion currCriterion = GetExtendedData (whereCriterion);
                    if (null != currCriterion) {
                        // A criterion without an attached ICustomCriterion is neither listed nor
                        // described, so it gets no summary index and cannot be picked in the
                        // summary.
                        m_summaryArray.Add (whereCriterion);
                        if (includeHtml) {
                            lang = lang + (indent + 1) + ";";
                            lang += SecurityElement.Escape (currCriterion.NaturalLanguage);
                        } else {
                            lang += currCriterion.NaturalLanguage;
                        }
                        if (i < whereCriteria.Count - 1) {
                            if (includeHtml)
                                lang += FormatHTML (LocalizedStrings.GetString ("LogicalOperatorToolTip"), indexSummary.ToString (CultureInfo.CurrentCulture), LogicalOperatorToString (whereCriteria.GetLogicalOperatorAfter (i)));
                            else
                                lang += LogicalOperatorToString (whereCriteria.GetLogicalOperatorAfter (i));
                            lang += "\n";
                        }
                        // The index advances only for described criteria, which keeps indexSummary
                        // in step with m_summaryArray positions.
                        indexSummary = indexSummary + 1;
                    }
                }
            }
            return lang;
        }

        /// <summary>
        /// Builds the natural language description of the whole query and refreshes the summary array.
        /// </summary>
        /// <param name="includeHtml">Whether or not to include HTML tags.</param>
        /// <param name="getFullQuery">Whether or not to describe the items, properties and sort order in full.</param>
        /// <returns>The natural language description.</returns>
        private string InternalGetNaturalLanguage (bool includeHtml, bool getFullQuery) {
            string naturalLanguage = string.Empty;
            // With no search classes there is no description, and the summary array is not
            // rebuilt.
            if (0 == SearchClassCount) {
                return naturalLanguage;
            }
            int indent = 0;
            int indexSummary = 1;
            string header = string.Empty;
            if (SearchType.Class == this.SearchType) {
                header = LocalizedStrings.GetString ("SearchForAll");
                header += " \"";
                if (includeHtml) {
                    header += "<B>";
                    header += SecurityElement.Escape (m_auiQuery.SearchClasses[0].Class.DisplayLabel);
                    header += "</B>";
                } else {
                    header += m_auiQuery.SearchClasses[0].Class.DisplayLabel;
                }
                header += "\"";
            } else {
                if (getFullQuery) {
                    // -2 is the items hyperlink id, passed to the localized format.
                    header = string.Format (CultureInfo.CurrentCulture, LocalizedStrings.GetString ("SearchFor"), -2);
                } else {
                    header = string.Format (CultureInfo.CurrentCulture, LocalizedStrings.GetString ("SearchForAny"), -2);
                }
                header += " ";
                if (includeHtml || getFullQuery) {
                    string itemsToolTip = GetItemsToolTip ();
                    if (includeHtml) {
                        header += "<a tip=\"";
                        header += SecurityElement.Escape (itemsToolTip);
                        header += "\" id=\"-2\">";
                        header += LocalizedStrings.GetString ("Items");
                        header += "</a>";
                    } else {
                        header += itemsToolTip;
                    }
                } else {
                    header += LocalizedStrings.GetString ("Items");
                }
            }
            if (ShowProperties) {
                string propertiesToolTip = GetSelectPropertiesToolTip (getFullQuery);
                if (includeHtml) {
                    header = header + " " + FormatHTML (propertiesToolTip, "-1", LocalizedStrings.GetString ("SelectedProperties"));
                } else if (getFullQuery) {
                    if (SelectAllProperties) {
                        header = header + ", " + LocalizedStrings.GetString ("SelectAllProperties");
                    } else if (string.IsNullOrEmpty (propertiesToolTip)) {
                        header = header + ", " + LocalizedStrings.GetString ("SelectNoProperties");
                    } else {
                        header = header + ", " + LocalizedStrings.GetString ("SelectedProperties_NoHTML") + " " + propertiesToolTip;
                    }
                }
            }
            if (ShowSortBy) {
                // The prefix is left out in the full query text, where the "sort by" wording is
                // already in front.
                string orderByToolTip = GetOrderByToolTip (!getFullQuery);
                if (includeHtml) {
                    header = header + " " + FormatHTML (orderByToolTip, "-3", LocalizedStrings.GetString ("SortBy"));
                } else if (getFullQuery && 0 < m_auiQuery.OrderBy.Count) {
                    header = header + ", " + LocalizedStrings.GetString ("SortBy_NoHTML") + " " + orderByToolTip;
                }
            }
            if (includeHtml) {
                naturalLanguage = naturalLanguage + indent + ";";
            }
            naturalLanguage += header;
            naturalLanguage += "\n";
            // The summary array is rebuilt from scratch on every description refresh; slot 0 is a
            // null placeholder for the header line, so criterion indices start at 1 and match
            // indexSummary, which also starts at 1.
            m_summaryArray.Clear ();
            // Keeps index 0 free so that the indexer returns null for the header and callers never
            // mistake it for a criterion.
            m_summaryArray.Add (null);
            string whereLanguage = GetWhereCriterionLanguage (m_auiQuery.WhereClause, ref indexSummary, indent, includeHtml);
            // The comma goes in only in the full query form and only when there is any filter
            // text.
            if (!string.IsNullOrEmpty (whereLanguage)) {
                if (getFullQuery) {
                    naturalLanguage += ", ";
                }
            }
            naturalLanguage += whereLanguage;
            return naturalLanguage;
        }
        #endregion

        #region FIND PARENT WHERE CRITERIA
        /// <summary>
        /// Finds the parent WhereCriteria given a WhereCriterion. Could be more than 1-level removed from the parent.
        /// </summary>
        /// <param name="whereCriteria">WhereCriteria</param>
        /// <param name="whereCriterion">WhereCriterion</param>
        /// <returns>The WhereCriteria that contains the WhereCriterion.</returns>
        public static WhereCriteria FindParentWhereCriterion(WhereCriteria whereCriteria, WhereCriterion whereCriterion) {
            if (null == whereCriteria || null == whereCriterion) {
                return null;
            }
            if (-1 != whereCriteria.IndexOf (whereCriterion)) {
                return whereCriteria;
            }
            for (int i = 0; i < whereCriteria.Count; i++) {
                if (whereCriteria[i] is WhereCriteria) {
                    WhereCriteria parentWhereCriteria = FindParentWhereCriterion ((WhereCriteria)whereCriteria[i], whereCriterion);
                    if (null != parentWhereCriteria) {
                        return parentWhereCriteria;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the parent where criteria by a where criterion.
        /// </summary>
        /// <param name="whereCriterion">WhereCriterion</param>
        /// <returns>WhereCriteria</returns>
        private WhereCriteria FindParentWhereCriteria (WhereCriterion whereCriterion) {
            return FindParentWhereCriterion (m_auiQuery.WhereClause, whereCriterion);
        }
        #endregion

        #region CUSTOM CRITERION CREATION METHODS
        /// <summary>
        /// Creates a custom criterion given a class and a where criterion.
        /// </summary>
        /// <param name="ecClass"></param>
        /// <param name="whereCriterion"></param>
        /// <returns></returns>
        private static ICustomCriterion CreateCustomCriterion(IECClass ecClass, WhereCriterion whereCriterion) {
            string criterionType = null;
            whereCriterion.ExtendedData.TryGetValueAs<string>(CRITERION, out criterionType);
            // Without a stored type name, expressions and related criteria fall back to fixed
            // default custom criterion types.
            if (null == criterionType) {
                if (whereCriterion is Expression) {
                    criterionType = "Bentley.EC.Controls.PropertyPanelCriterion";
                }
                else if (whereCriterion is RelatedCriterion) {
                    criterionType = "Bentley.EC.Controls.RelationshipCustomCriterion";
                }
            }
            // Every concrete type with a public parameterless constructor is created to read its
            // Name, until one matches; failures while creating a type are swallowed and the next
            // type is tried.
            Type[] types = ExtensionDirectory.GetImplementationsOf(typeof(ICustomCriterion));
            if (null == types) {
                return null;
            }
            foreach (Type type in types) {
                try {
                    if (type.IsAbstract) {
                        continue;
                    }
                    ConstructorInfo ci = type.GetConstructor(Type.EmptyTypes);
                    if (ci != null && !ci.IsAbstract) {
                        ICustomCriterion obj = type.InvokeMember (ci.Name, BindingFlags.CreateInstance, null, null, null, CultureInfo.InvariantCulture) as ICustomCriterion;
                        // Checks that the current criterion is the right type
                        if (obj.Name == criterionType) {
                            obj.Class = ecClass;
                            obj.WhereCriterion = whereCriterion;
                            return obj;
                        }
                    }
                }
                catch {
                }
            }
            // Null means no implementation matched, and callers then leave the criterion
            // undescribed.
            return null;
        }
        #endregion

        #region GET TOOLTIP METHODS
        /// <summary>
        /// Gets the tooltip for the selected properties.
        /// </summary>
        /// <param name="returnEmptyStringForNoProperties">Whether or not to return empty string when no properties are selected.</param>
        private string GetSelectPropertiesToolTip (bool returnEmptyStringForNoProperties) {
            string propertiesList = string.Empty;
            if (SelectAllProperties) {
                propertiesList += LocalizedStrings.GetString ("AllPropertiesSelected");
            } else {
                List<IECProperty> selectedProperties = SelectedProperties;
                if (null != selectedProperties) {
                    foreach (IECProperty property in selectedProperties) {
                        if (propertiesList.Length != 0) {
                            propertiesList += ", ";
                        }
                        propertiesList += property.DisplayLabel;
                    }
                }
            }
            List<RelatedInstanceSelectCriteria> collRelatedInstances = RelatedProperties;
            foreach (RelatedInstanceSelectCriteria criteria in collRelatedInstances) {
                // Each related selection goes on its own line, marked by a carriage return.
                propertiesList += '\r';
                propertiesList += ECRelationshipClass.GetRoleLabel (criteria.RelatedClassSpecifier.RelationshipClass, criteria.RelatedClassSpecifier.RelatedDirection);
                propertiesList += ": ";
                if (criteria.SelectAllProperties) {
                    propertiesList += LocalizedStrings.GetString ("AllPropertiesSelected");
                } else {
                    for (int j = 0; j < criteria.SelectedProperties.Count; j++) {
                        if (j > 0) {
                            propertiesList += ", ";
                        }
                        propertiesList += criteria.SelectedProperties[j].DisplayLabel;
                    }
                }
            }
            // An empty list becomes a "no properties" text unless the caller wants an empty string
            // to test for.
            if (0 == propertiesList.Trim ().Length && !returnEmptyStringForNoProperties) {
                propertiesList = LocalizedStrings.GetString ("NoSelectedProperties");
            }
            return propertiesList;
        }

        /// <summary>
        /// Gets the item tooltip.
        /// </summary>
        private string GetItemsToolTip () {
            string itemTooltip = string.Empty;
            int cClasses = 0;
            foreach (IECClass ecClass in Classes) {
                cClasses++;
                if (itemTooltip.Length != 0) {
                    itemTooltip += ", ";
                }
                itemTooltip += ecClass.DisplayLabel;
                // The list stops at 200 class labels, and a total count is added when classes are
                // left out.
                if (200 == cClasses) {
                    break;
                }
            }
            if (cClasses < SearchClassCount) {
                itemTooltip += string.Format (CultureInfo.CurrentCulture,
                    LocalizedStrings.GetString ("TotalItemTypes"), SearchClassCount);
            }
            return itemTooltip;
        }

        /// <summary>
        /// Gets the order-by tooltip.
        /// </summary>
        /// <returns></returns>
        private string GetOrderByToolTip (bool includePrefix) {
            if (0 == m_auiQuery.OrderBy.Count) {
                return LocalizedStrings.GetString ("SortByToolTipNoProperties");
            }
            string orderBy = string.Empty;
            if (includePrefix) {
                orderBy = orderBy + LocalizedStrings.GetString ("SortByToolTip") + " ";
            }
            for (int i = 0; i < m_auiQuery.OrderBy.Count; i++) {
                if (i > 0) {
                    orderBy += ", ";
                }
                orderBy += m_auiQuery.OrderBy.GetAt (i).PropertyAccessor;
            }
            return orderBy;
        }
        #endregion

        #region GET POTENTIAL CLASSES METHODS
        /// <summary>
        /// Gets the potential classes based upon the AvailableClasses and the WhereCriteria.
        /// </summary>
        /// <param name="classes">List of ECClasses</param>
        /// <param name="whereCriteria">WhereCriteria</param>
        /// <returns>List of ECClasses</returns>
        private List<IECClass> GetPotentialClasses (List<IECClass> classes, WhereCriteria whereCriteria) {
            if (null == whereCriteria) {
                throw new ArgumentNullException("whereCriteria");
            }
            for (int i = 0; i < whereCriteria.Count; i++) {
                WhereCriterion whereCriterion = whereCriteria[i];
                // If the WhereCriterion is a Expression, then we may have a limited number of classes.
                PropertyExpression expression = whereCriterion as PropertyExpression;
                if (null != expression) {
                    // Each property expression narrows the classes to those that have its
                    // property.
                    classes = ECClassHelper.FilterClassesByProperty (classes, expression.LeftSideProperty);
                } else if (whereCriterion is WhereCriteria) {
                    // The WhereCriterion is another WhereCriteria.
                    classes = GetPotentialClasses (classes, (WhereCriteria)whereCriterion);
                }
            }
            return classes;
        }
        #endregion

        #region INTERNAL EXTENDED DATA METHODS
        /// <summary>
        /// Assigns the ICustomCriterion to the WhereCriterion via ExtendedData - this is an internal method only to be used by the
        /// AUIQueryBuilder.
        /// </summary>
        /// <param name="whereCriterion">The WhereCriterion.</param>
        /// <param name="customCriterion">The ICustomCriterion.</param>
        private static void SetExtendedData (WhereCriterion whereCriterion, ICustomCriterion customCriterion) {
            // The custom criterion is stored in the criterion's extended data under CRITERION, and
            // the same key also holds the type name that CreateCustomCriterion reads.
            whereCriterion.ExtendedDataValueSetter[CRITERION] = customCriterion;
        }

        /// <summary>
        /// Retrieves the ICustomCriterion from the WhereCriterion via the ExtendedData - this is an internal method only to be used by
        /// the AUIQueryBuilder.
        /// </summary>
        /// <param name="whereCriterion">The WhereCriterion.</param>
        /// <returns>Null or the ICustomCriterion.</returns>
        private static ICustomCriterion GetExtendedData (WhereCriterion whereCriterion) {
            ICustomCriterion customCriterion = null;
            whereCriterion.ExtendedData.TryGetValueAs<ICustomCriterion> (CRITERION, out customCriterion);
            return customCriterion;
        }

        /// <summary>
        /// ExtendedData String to Indicate Criteria Value.
        /// </summary>
        private static string CRITERION = "criterion";
        #endregion

        #region CREATE NEW ECQUERY
        /// <summary>
        /// Creates a new ECQuery using a serialized ECQuery.
        /// </summary>
        /// <param name="auiQuery"></param>
        private ECQuery CreateECQuery (ECQuery auiQuery) {
            ECQuery query;
            using (MemoryStream stream = new MemoryStream ()) {
                // The query is deep-copied by XML round-trip, resolving classes against the
                // connection's schema context or the loaded schemas.
                XmlTextWriter writer = new XmlTextWriter (stream, Encoding.UTF8);
                DynamicXmlSerializer.Serialize (writer, auiQuery);
                writer.Flush ();
                stream.Seek (0, SeekOrigin.Begin);
                IExtendedParameters parameters = ExtendedParameters.Create ();
                if (!Connectionless) {
                    NamedValueAccessor<QueryDeserializationSchemaContext, object>.SetIn (parameters, PersistenceServiceFactory.GetService ().GetSchemaContext(Connection));
                } else {
                    NamedValueAccessor<QueryDeserializationSchemaContext, object>.SetIn (parameters, Schemas);
                }
                XmlTextReader reader = new XmlTextReader (stream);
                ECQuery inst = DynamicXmlSerializer.Deserialize (reader, parameters) as ECQuery;
                query = inst;
                // The copied where clause holds the builder's own form, so it is replaced with the
                // converted one, and the search type is stored for Query's setter to read back.
                query.WhereClause = WhereCriteriaFromAUIWhereCriteria (auiQuery.WhereClause);
                query.ExtendedDataValueSetter[SEARCHTYPE] = m_searchType;
                query.IsCaseSensitive = IsQueryCaseSensitive;
            }
            return query;
        }
        #endregion

        #region SUPPORTING METHODS
        /// <summary>
        /// String to set the id of the NaturalLanguage hyperlink to when showing properties.
        /// </summary>
        public static string PROPERTIES_HYPERLINK_ID = "-1";
        /// <summary>
        /// String to set the id of the NaturalLanguage hyperlink to when showing items.
        /// </summary>
        public static string ITEMS_HYPERLINK_ID = "-2";
        /// <summary>
        /// String to set the id of the NaturalLanguage hyperlink to when showing order by information.
        /// </summary>
        public static string ORDERBY_HYPERLINK_ID = "-3";

        /// <summary>
        /// Formats the tooltip, id, and text, for the hyperlink.
        /// </summary>
        /// <param name="tooltip"></param>
        /// <param name="id"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        private static string FormatHTML (string tooltip, string id, string text) {
            // The tooltip is inserted unescaped, so callers pass text that is already safe for the
            // markup.
            return string.Format (CultureInfo.CurrentCulture, "<a tip=\"{0}\" id=\"{1}\">{2}</a>", tooltip, id, text);
        }

        /// <summary>
        /// Summary marker for a group's closing bracket; it is never part of a where clause and
        /// lives only in the summary array.
        /// </summary>
        public class EndWhereCriteria : WhereCriterion {
            public EndWhereCriteria(WhereCriteria whereCriteria) {
                if (null == whereCriteria) {
                    throw new Exception("WhereCriteria cannot be null.");
                }
                m_whereCriteria = whereCriteria;
            }
            public WhereCriteria WhereCriteria {
                get {
                    return m_whereCriteria;
                }
            }
            private WhereCriteria m_whereCriteria;
        }
        #endregion
    }
    #endregion
}
