using System;
using System.Collections.Generic;
using Bentley.Exceptions;
using System.Diagnostics;
using System.Collections;
using Bentley.ECSystem.Configuration;


// These classes are from the older (pre 2.0) version of the API. They remain here
// because there is still a significant amount of code that uses them.

namespace NORLANIA.ECSystem
    {
    /// <summary>
    /// Only AssertInstanceOf does anything here, and only in DEBUG builds because of the
    /// Conditional attribute.
    /// </summary>
    public class DebugUtilities
        {
        private static Hashtable s_assertedTypes;

        private DebugUtilities()
            {}
            
        /// <summary>
        /// Calls, argument evaluation included, are removed from builds that do not define DEBUG.
        /// </summary>
        [Conditional ("DEBUG")]
        public static void AssertInstanceOf (object implementingInstance, Type type)
            {
            // Any value of the DISABLE_ASSERT_TYPE setting, even empty, turns the check off; only
            // a missing setting leaves it on.
            if (ConfigurationRoot.GetAppSetting("DISABLE_ASSERT_TYPE") != null)
                return;

            // Lazy creation without a lock; concurrent first calls may each create a table.
            if (null == s_assertedTypes)
                s_assertedTypes = new Hashtable ();

            if (null == implementingInstance || null == type)
                return;

            // The key is built from short type names, so same-named types in different namespaces
            // share one entry.
            string name = implementingInstance.GetType ().Name + "_" + type.Name;
            if (s_assertedTypes.Contains (name))
                return;
				
			// Only the key matters; the null value marks the pair as already seen.
			s_assertedTypes[name] = null;
            }
        }
    }
namespace Bentley.ECSystem
    {
    /// <summary>
    /// Filter that uses string comparison to filter a collection of strings.
    /// 
    /// This should no longer be used.  It exists to allow legacy code or code
    /// from outside the team to (primarily) EC and BisGEC to continue to function until it can be migrated to newer constructs. 
    /// 
    /// EC no-longer uses string based filters as the data/provider is no longer filtered using the same method of filtering providers.
    /// BisGEC no longer uses this as it was to simplistic for the needed filtering scheme.
    /// </summary>
    public class StringBasedFilter<TKey, TValue> : Bentley.Collections.NamedValueAccessor<TKey, TValue>
        {
        /// <summary>
        /// The caller's collection is kept by reference, so later changes to it change the filter.
        /// </summary>
        System.Collections.Generic.ICollection<string> m_criteria;
        bool m_inclusive = true;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="inclusive"></param>
        /// <param name="criteria"></param>
        public StringBasedFilter(bool inclusive, System.Collections.Generic.ICollection<string> criteria)
            {
            if (criteria == null)
                throw new ArgumentNullException ("criteria");
            m_criteria = criteria;
            m_inclusive= inclusive;
            }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="inclusive"></param>
        /// <param name="criteria"></param>
        public StringBasedFilter(bool inclusive, params string[] criteria):
            this(inclusive, (ICollection<string>)criteria)
            {}

        /// <summary>
        /// The list of criteria to use when filtering.
        /// </summary>
        public virtual System.Collections.Generic.ICollection<string> Criteria
            {
            get
                {
                return m_criteria;
                }
            }

        /// <summary>
        /// indicates whether the criteria list is inclusive (indicating that all strings in the Criteria should NOT be filtered out)
        /// or exclusive (indicating that all strings in the Criteria SHOULD BE filtered out).
        /// </summary>
        public bool Inclusive
            {
            get
                {
                return m_inclusive;
                }
            }

        /// <summary>
        /// Given an original collection, returns a new collection of only the the filtered items
        /// </summary>
        /// <param name="orignalCollection"></param>
        /// <returns></returns>
        public System.Collections.Generic.ICollection<string> Filter(System.Collections.Generic.ICollection<string> orignalCollection)
            {
            // A null input gives null and an empty input is returned as the same instance;
            // otherwise the result is a new list.
            if (orignalCollection == null)
                return null;
            if (orignalCollection.Count == 0)
                return orignalCollection;
            System.Collections.Generic.ICollection<string> items = new System.Collections.Generic.List<string>();            
            foreach (string stringValue in orignalCollection)
                {                
                if (IsVisible(stringValue))
                    items.Add(stringValue);
                }
            return items;
            }

        /// <summary>
        /// indicates whether = stringValue matches the criteria in this filter, such that is should be deemned visible.
        /// </summary>
        /// <param name="stringValue"></param>
        /// <returns></returns>
        public virtual bool IsVisible(string stringValue)
            {
            // Inclusive shows only listed strings, so an empty inclusive criteria list hides
            // everything; exclusive hides only listed strings.
            if (Inclusive)
                {
                if (Criteria.Contains(stringValue))
                    return true;
                else
                    return false;
                }
            if (Criteria.Contains(stringValue))
                return false;
            return true;
            }
        }

        
    /// <summary>
    /// Represents a filter collection of plugins
    /// </summary>
    public class ProviderFilter : StringBasedFilter<ProviderFilter, ProviderFilter>
        {
        /// <summary>
        /// ctor, specify whether the string is inclusive (or exclusive) and the criteria
        /// </summary>
        /// <param name="inclusive"></param>
        /// <param name="pluginIDCollection"></param>
        public ProviderFilter (bool inclusive, System.Collections.Generic.ICollection<string> pluginIDCollection)
                    : base (inclusive, pluginIDCollection)
            {}

        /// <summary>
        /// ctor, specify whether the string is inclusive (or exclusive) and the criteria
        /// </summary>
        /// <param name="inclusive"></param>
        /// <param name="pluginIDs"></param>
        public ProviderFilter (bool inclusive, params string[] pluginIDs)
                        : base (inclusive, pluginIDs)
                    {}

        /// <summary>
        /// Filters the provider ids for the given kind of provider; this filter names ids only, so the kind is not looked at.
        /// </summary>
        public virtual System.Collections.Generic.ICollection<string> Filter (System.Collections.Generic.ICollection<string> originalCollection, ProviderTypes providerType)
            {
            return Filter (originalCollection);
            }

        /// <summary>
        /// Whether the provider id is visible for the given kind of provider; this filter names ids only.
        /// </summary>
        public virtual bool IsVisible (string providerId, ProviderTypes providerType)
            {
            return IsVisible (providerId);
            }
        }

    /// <summary>
    /// Represents a filter collection of repository locations
    /// </summary>
    public class RepositoryLocationFilter : StringBasedFilter<RepositoryLocationFilter, RepositoryLocationFilter>
        {
        /// <summary>
        /// ctor, specify whether the string is inclusive (or exclusive) and the criteria
        /// </summary>
        /// <param name="inclusive"></param>
        /// <param name="repositoryLocationCollection"></param>
        public RepositoryLocationFilter (bool inclusive, System.Collections.Generic.ICollection<string> repositoryLocationCollection)
                    : base (inclusive, repositoryLocationCollection)
            {}

        /// <summary>
        /// ctor, specify whether the string is inclusive (or exclusive) and the criteria
        /// </summary>
        /// <param name="inclusive"></param>
        /// <param name="repositoryLocationCollection"></param>
        public RepositoryLocationFilter (bool inclusive, params string[] repositoryLocationCollection)
            : base (inclusive, repositoryLocationCollection)
            {}
        }
    /// <summary>
    /// Represents a filter that uses repository connection comparison to filter a list
    /// </summary>
    public class RepositoryConnectionFilter: Bentley.Collections.NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>
        {
        /// <summary>
        /// Matching uses the connection type's own equality through Contains.
        /// </summary>
        System.Collections.Generic.ICollection<Repository.RepositoryConnection> m_criteria;
        bool m_inclusive = true;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="inclusive"></param>
        /// <param name="criteria"></param>
        public RepositoryConnectionFilter(bool inclusive, System.Collections.Generic.ICollection<Repository.RepositoryConnection> criteria)
            {
            if (criteria == null)
                throw new ArgumentNullException ("criteria");
            m_criteria = criteria;
            m_inclusive= inclusive;
            }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="inclusive"></param>
        /// <param name="criteria"></param>
        public RepositoryConnectionFilter(bool inclusive, params Repository.RepositoryConnection[] criteria):
            this(inclusive, (ICollection<Repository.RepositoryConnection>)criteria)
            {}

        /// <summary>
        /// The list of criteria to use when filtering.
        /// </summary>
        public System.Collections.Generic.ICollection<Repository.RepositoryConnection> Criteria
            {
            get
                {
                return m_criteria;
                }
            }

        /// <summary>
        /// indicates whether the criteria list is inclusive (indicating that all strings in the Criteria should NOT be filtered out)
        /// or exclusive (indicating that all strings in the Criteria SHOULD BE filtered out).
        /// </summary>
        public bool Inclusive
            {
            get
                {
                return m_inclusive;
                }
            }

        /// <summary>
        /// Given an original collection, returns a new collection of only the the filtered items
        /// </summary>
        /// <param name="orignalCollection"></param>
        /// <returns></returns>
        public System.Collections.Generic.ICollection<Repository.RepositoryConnection> Filter(System.Collections.Generic.ICollection<Repository.RepositoryConnection> orignalCollection)
            {
            if (orignalCollection == null)
                return null;
            System.Collections.Generic.ICollection<Repository.RepositoryConnection> items;
            // Unlike the string filter, an empty criteria list passes the whole input through
            // unchanged, even when inclusive.
            if (Criteria.Count == 0)
                items = orignalCollection;
            else
                {
                items = new System.Collections.Generic.List<Repository.RepositoryConnection>();
                foreach (Repository.RepositoryConnection stringValue in orignalCollection)
                    {                
                    if (IsVisible(stringValue))
                        items.Add(stringValue);
                    }
                }
            return items;
            }

        /// <summary>
        /// indicates whether = stringValue matches the criteria in this filter, such that is should be deemned visible.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public bool IsVisible(Repository.RepositoryConnection connection)
            {
            if (Inclusive)
                {
                if (Criteria.Contains(connection))
                    return true;
                else
                    return false;
                }
            if (Criteria.Contains(connection))
                return false;
            return true;
            }
        }

    /// <summary>
    /// This object stashes a repository connection or repository identifier for a connected repository into a places that has a 
    /// named value accessor. This is used, for examples, data sources that need to know what connection they are bound to.
    /// Most code should interact with thee properties defined on the IECDataSource instead.
    /// </summary>
    /// <remarks>
    /// This object is a singleton that is stored into ording dictionaries.
    /// </remarks>
    [System.Runtime.Serialization.DataContractAttribute]
    public class RepositoryBacked : Bentley.Collections.NamedValueAccessor<RepositoryBacked, RepositoryBacked>
        {
        // Specify the identifier that was used when this object was stored
        [System.Runtime.Serialization.DataMemberAttribute]
        Repository.RepositoryIdentifier m_repositoryIdentifier;

        /// <summary>
        /// connection that was used when this object was stored
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute]
        Repository.RepositoryConnection m_repositoryConnection;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="identifier"></param>
        public RepositoryBacked (Repository.RepositoryIdentifier identifier)
            {
            // An identifier-only backing leaves the connection null.
            if (null == identifier)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("identifier"));

            m_repositoryIdentifier = identifier;
            }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="connection"></param>
        public RepositoryBacked (Repository.RepositoryConnection connection)
            {
            if (null == connection)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            // The identifier is copied from the connection now, so RepositoryIdentifier is set in
            // both cases.
            m_repositoryConnection = connection;
            m_repositoryIdentifier = connection.RepositoryIdentifier;
            }


        /// <summary>
        /// Utility method that stores an instance of this object into the context specified
        /// You do not generally do this, where possibly, you use GetConnection() and GetRepositoryIdentifier()
        /// </summary>
        /// <param name="context"></param>
        /// <param name="identifier"></param>
        public static void SetIn (System.Collections.IDictionary context, Repository.RepositoryIdentifier identifier)
            {
            if (context == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("context"));
            if (identifier == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("identifier"));

            RepositoryBacked repositoryBacking =  new RepositoryBacked (identifier);
            SetIn (context, repositoryBacking);
            }

        /// <summary>
        /// Utility method that stores an instance of this object into the object specified.
        /// You do not generally do this, where possibly, you use GetConnection() and GetRepositoryIdentifier()
        /// </summary>
        /// <param name="extendable"></param>
        /// <param name="identifier"></param>
        public static void SetIn (Bentley.Collections.IExtendable extendable, Repository.RepositoryIdentifier identifier)
            {
            if (extendable == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("extendable"));
            if (identifier == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("identifier"));

            // Routes to the named-value setter overload, so both storage paths go through one
            // place.
            SetIn (extendable.ExtendedDataValueSetter, identifier);
            }

        /// <summary>
        /// Utility method that stores an instance of this object into the context specified
        /// You do not generally do this, where possibly, you use GetConnection() and GetRepositoryIdentifier()
        /// </summary>
        /// <param name="namedValueSetter"></param>
        /// <param name="identifier"></param>
        public static void SetIn (Bentley.Collections.IAddAndSetNamedValues<object> namedValueSetter, Repository.RepositoryIdentifier identifier)
            {
            if (namedValueSetter == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("namedValueSetter"));
            if (identifier == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("identifier"));

            RepositoryBacked repositoryBacking =  new RepositoryBacked (identifier);
            SetIn (namedValueSetter, repositoryBacking);
            }

        /// <summary>
        /// Utility method that stores an instance of this object into the context specified
        /// You do not generally do this, where possibly, you use GetConnection() and GetRepositoryIdentifier()
        /// </summary>
        /// <param name="context"></param>
        /// <param name="connection"></param>
        public static void SetIn (System.Collections.IDictionary context, Repository.RepositoryConnection connection)
            {
            if (context == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("context"));
            if (connection == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            RepositoryBacked repositoryBacking =  new RepositoryBacked (connection);
            SetIn (context, repositoryBacking);
            }

        /// <summary>
        /// Utility method that stores an instance of this object into the object specified.
        /// You do not generally do this, where possibly, you use GetConnection() and GetRepositoryIdentifier()
        /// </summary>
        /// <param name="extendable"></param>
        /// <param name="connection"></param>
        public static void SetIn (Bentley.Collections.IExtendable extendable, Repository.RepositoryConnection connection)
            {
            if (extendable == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("extendable"));
            if (connection == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            SetIn (extendable.ExtendedDataValueSetter, connection);
            }

        /// <summary>
        /// Utility method that stores an instance of this object into the context specified
        /// You do not generally do this, where possibly, you use GetConnection() and GetRepositoryIdentifier()
        /// </summary>
        /// <param name="namedValueSetter"></param>
        /// <param name="connection"></param>
        public static void SetIn (Bentley.Collections.IAddAndSetNamedValues<object> namedValueSetter, Repository.RepositoryConnection connection)
            {
            if (namedValueSetter == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("namedValueSetter"));
            if (connection == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            RepositoryBacked repositoryBacking =  new RepositoryBacked (connection);
            SetIn (namedValueSetter, repositoryBacking);
            }

        /// <summary>
        /// returns the repository identifier. May be null if RepositoryConnection specified (in which case, you can call GetRepositoryIdentifier or the .RepositoryIdentifiier on the connection)
        /// </summary>
        public Repository.RepositoryIdentifier RepositoryIdentifier { get { return m_repositoryIdentifier; } }
        /// <summary>
        /// returns the connection (which may be null if RepositoryIdentifier specified).
        /// </summary>
        public Repository.RepositoryConnection RepositoryConnection { get { return m_repositoryConnection; } }
        }
    }
