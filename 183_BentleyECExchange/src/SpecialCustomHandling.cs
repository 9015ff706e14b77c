using System;
using Bentley.Exceptions;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;


namespace Bentley.ECExchange
    {
    /// <summary>
    /// This class provides the event arguments for handling
    /// special custom events in the quering of the repository.
    /// </summary>
    /// <remarks>
    /// It allows the interception and modification of the query
    /// and the resultant data.
    /// </remarks>
    public class BeforeQueryEventArgs : EventArgs
        {
        private readonly RepositoryConnection m_connection;
        private readonly Query m_exchangeQuery;
        /// <summary>
        /// The only field that is not readonly, because handlers may swap the query through the
        /// ECQuery setter.
        /// </summary>
        private ECQuery m_ecQuery;

        /// <summary>
        /// Construct the BeforeQueryEventArgs class
        /// </summary>
        /// <param name="connection">Reposistory connection information</param>
        /// <param name="exchangeQuery">Exchange query object</param>
        /// <param name="ecQuery">EC query object about to be used</param>
        public BeforeQueryEventArgs (RepositoryConnection connection, Query exchangeQuery, ECQuery ecQuery)
            {
            // All three arguments are checked before any field is assigned, so a constructor that
            // returns always holds non-null connection, exchange query and EC query.
            if (connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException ("connection"));
            if (exchangeQuery == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("exchangeQuery"));
            if (ecQuery == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException ("ecQuery"));
            
            // The exchange query and connection are kept by reference; a handler changing their
            // state changes the objects the caller holds.
            m_connection = connection;
            m_exchangeQuery = exchangeQuery;
            m_ecQuery = ecQuery;
            }
            
        /// <summary>
        /// Reposistory connection information
        /// </summary>
        /// <value>RepositoryConnection object</value>
        public RepositoryConnection RepositoryConnection
            {
            get { return m_connection; }
            }

        /// <summary>
        /// Query about to be used by the ECExchange manager
        /// </summary>
        /// <value>ECQuery Object</value>
        /// <exception cref="ArgumentNullException">New value cannot be null</exception>
        public ECQuery ECQuery
            {
            get { return m_ecQuery; }
            // Null is refused so the query that runs after the handlers return always has a query
            // object; a handler may replace the query but not clear it.
            set { if (value == null)
                    throw ThrowingPolicy.Apply(new ArgumentNullException ("value"));
                  else m_ecQuery = value; }
            }
        
        /// <summary>
        /// Exchange query object
        /// </summary>
        /// <value>Query object</value>
        public Query ExchangeQuery
            {
            get { return m_exchangeQuery; }
            }
            
        }


    /// <summary>
    /// This class provides the event arguments for handling
    /// special custom events in the quering of the repository.
    /// </summary>
    /// <remarks>
    /// It allows the interception and modification of the query
    /// and the resultant data.
    /// </remarks>
    public class AfterQueryEventArgs : EventArgs
        {
        private readonly RepositoryConnection m_connection;
        private readonly Query m_exchangeQuery;
        /// <summary>
        /// Not readonly because handlers may substitute a filtered or amended result set through
        /// Results.
        /// </summary>
        private PageableContainer<IECInstance> m_results;

        /// <summary>
        /// Construct the AfterQueryEventArgs class
        /// </summary>
        /// <param name="connection">Reposistory connection information</param>
        /// <param name="exchangeQuery">Exchange query object</param>
        /// <param name="results">Results from the query</param>
        /// <remarks>
        /// results are a collection of instances ready for import
        /// </remarks>
        public AfterQueryEventArgs (RepositoryConnection connection, Query exchangeQuery, PageableContainer<IECInstance> results)
            {
            if (connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            if (exchangeQuery == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("exchangeQuery"));
            // The results are checked like the connection and query, so Results is never null from
            // construction on.
            if (results == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("results"));

            m_connection = connection;
            m_exchangeQuery = exchangeQuery;
            m_results = results;
            }

        /// <summary>
        /// Reposistory connection information
        /// </summary>
        /// <value>RepositoryConnection object</value>
        public RepositoryConnection RepositoryConnection
            {
            get { return m_connection; }
            }

        /// <summary>
        /// Exchange query 
        /// </summary>
        /// <value>Query object</value>
        public Query ExchangeQuery
            {
            get { return m_exchangeQuery; }
            }

        /// <summary>
        /// Full result set from the last query
        /// </summary>
        /// <exception cref="T:System.ArgumentNullException">New value cannot be null</exception>
        public PageableContainer<IECInstance> Results
            {
            get { return m_results; }
            set 
                { 
                // Null is refused so the consumer of the results after the event always gets a
                // container; to drop everything a handler must supply an empty container instead
                // of null.
                if (value == null)
                    throw ThrowingPolicy.Apply(new ArgumentNullException("value"));
                else
                    m_results = value;
                }
            }
        }
    }
