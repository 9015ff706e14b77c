using System;
using Bentley.EC.Presentation.View;
using Bentley.ECSystem.Repository;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem;
using Bentley.ECObjects.Instance;
using System.Collections.Generic;
using Bentley.Collections;



using Bentley.Exceptions;

namespace Bentley.EC.Controls
    {
    public class PersistenceServiceContentModelAdapter : ContentModelAdapter, IContainExtendedParameters
        {
        IExtendedParameters m_extendedParameters;

        public PersistenceServiceContentModelAdapter( ContentGroup contentGroup, RepositoryConnection connection, int pageSize )
            :base( contentGroup, pageSize, connection )
            {
            m_extendedParameters = null;

            // Queries must be set up before GetModel, which indexes and counts them without a null
            // check.
            if (null == contentGroup.Queries)
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "contentGroup.Queries" ) );
                }
            if (null == Connection)
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "contentGroup.Connection" ) );
                }

            // Display fields are derived from the queries only when none are given, so
            // caller-supplied fields are kept.
            if (null == contentGroup.FieldDisplayInfos)
                {
                contentGroup.GenerateFieldsFromAllQueriesAndClasses();
                }
            }

        public PersistenceServiceContentModelAdapter( ContentGroup contentGroup, RepositoryConnection connection, int pageSize, IExtendedParameters extendedParameters )
            : base( contentGroup, pageSize, connection )
            {
            // Both branches store the argument, so a null extended-parameters value stays null.
            if (null != extendedParameters)
                {
                m_extendedParameters = extendedParameters;
                }
            else
                {
                m_extendedParameters = null;
                }

            if (null == contentGroup.Queries)
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "contentGroup.Queries" ) );
                }
            if (null == Connection)
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "contentGroup.Connection" ) );
                }

            if (null == contentGroup.FieldDisplayInfos)
                {
                contentGroup.GenerateFieldsFromAllQueriesAndClasses();
                }
            }

        public override ContentServicePageableContainer GetModel()
            {
            // One query needs no merging: its results feed the container directly, including the
            // number of previous pages to cache.
            if (ContentGroup.Queries.Count == 1)
                {
                ContentServicePageableContainer data = null;
                try
                    {
                    QueryResults queryResults = PersistenceServiceFactory.GetService().ExecuteQuery( Connection, ContentGroup.Queries[0], PageSize, m_extendedParameters );

                    data = new ContentServicePageableContainer( this.Connection, queryResults.Count, this.PageSize, queryResults.NumberOfPreviousPagesToCache, queryResults, this.ContentGroup );
                    }
                catch (Exception e)
                    {
                    HandlingPolicy.Apply( LocalizedStrings.ContentModelAdapter_QueryExceptionMessage,
                         e, HandlingPolicy.Names.LastChance );
                    }
                return data;
                }
            else if (ContentGroup.Queries.Count > 1)
                {
                
                // with multiple queries, we can't just use the QueryResults returned by the PersistenceService directly because it would 
                // be confusing when combined with the results of other queries. 
                //
                // On top of that, we also can't allocate a List of ContentServiceElements to return the combined resultset because that list may
                // be too big to fit in memory!!
                //
                // So this means that we will have to convert the QueryResults returned by individual queries to IEnumerable<ContentServiceElement>
                // and create a new data supplier that will then be kept in the AggregateForwardCursorDataSupplier that we will then create.
                //
                // In order for the AggregateForwardCursorDataSupplier to know how to get a page of elements, we need to know both the Count and the 
                // data supplier for each query. It uses the Count to figure out where the "page boundaries" are for each query result set.

                List<IPageableContainerDataSupplier<ContentServiceElement>> dataSupplierForEachQuery = new List<IPageableContainerDataSupplier<ContentServiceElement>>();
                // Sum of all query counts. The container uses it as the total row count, e.g.
                // queries of 120 and 30 give 150 rows.
                int totalResultsCount = 0;

                ContentServicePageableContainer data = null;
                try
                    {
                    // Every query runs before any page is shown, so one failure loses the whole
                    // model and the error policy is applied.
                    foreach (ECQuery query in this.ContentGroup.Queries)
                        {
                        QueryResults queryResults = PersistenceServiceFactory.GetService().ExecuteQuery( Connection, query, PageSize, m_extendedParameters );
                        totalResultsCount += queryResults.Count;

                        // create a new data supplier for the IEnumerable<ContentServiceElement> "equivalent" of the QueryResults from the current query
                        ForwardCursorDataSupplier<ContentServiceElement> dataSupplier = new ForwardCursorDataSupplier<ContentServiceElement>( ConvertToContentServiceElements( queryResults ), queryResults );

                        dataSupplierForEachQuery.Add( dataSupplier );
                        }

                    // Suppliers stay in query order, so rows of the first query come before the
                    // second's.
                    AggregateForwardCursorDataSupplier<ContentServiceElement> supplier = new AggregateForwardCursorDataSupplier<ContentServiceElement>( dataSupplierForEachQuery );

                    // The supplier for a PageableContainer returns pages of the container in ascending order and previous page caching of a single result set isn't very useful.
                    data = new ContentServicePageableContainer( this.Connection, totalResultsCount, this.PageSize, supplier, this.ContentGroup );
                    }
                catch (Exception e)
                    {
                    HandlingPolicy.Apply( LocalizedStrings.ContentModelAdapter_QueryExceptionMessage,
                         e, HandlingPolicy.Names.LastChance );
                    }

                return data;
                }
            else
                {
                // A group with zero queries yields no model.
                return null ;
                }
            }

        /// <summary>
        /// Converts QueryResults of IECInstances to IEnumerable of ContentServiceElements (doing so in a forward-only as-needed manner to conserve RAM)
        /// </summary>
        /// <param name="qresults"></param>
        /// <returns></returns>
        private static IEnumerable<ContentServiceElement> ConvertToContentServiceElements( QueryResults qresults )
            {
            foreach (IECInstance resultInstance in qresults.ElementsInAllPages)
                {
                yield return new ContentServiceElement( resultInstance, null, null );
                }
            }

        public new ContentGroup ContentGroup
            {
            get
                {
                return base.ContentGroup;
                }
            set
            {
                base.ContentGroup = value;
            }
            }

        public IExtendedParameters ExtendedParameters
            {
            get
                {
                return m_extendedParameters;
                }
            }

        public new RepositoryConnection Connection
            {
            get
                {
                return base.Connection;
                }
            }
        }
    }
