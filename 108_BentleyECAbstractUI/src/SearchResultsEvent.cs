using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.Collections;
using Bentley.EC.Persistence.Query;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Base Class for search results events.
    /// </summary>
    public abstract class SearchResultsEvent: AUIEvent
        {
        /// <summary>
        /// Application name
        /// </summary>
        [CLSCompliant (false)]
        public readonly static string APPLICATION = "Bentley.EC.AbstractUI.SearchResultsEvent";

        /// <summary>
        /// SourceId and SearchId can still be changed after construction, but the query list itself
        /// cannot be replaced.
        /// </summary>
        private string m_sourceId;
        private string m_searchId;
        private IList<ECQuery> m_queries;

        /// <summary>
        /// Constructor for SearchResultsEvent
        /// </summary>
        protected SearchResultsEvent (RepositoryConnection connection, string sourceId, string searchId, IList<ECQuery> queries, IExtendedParameters extendedParameters)
            : base (connection.Session, null, null, connection)
            {
            // None of these values are checked, so sourceId, searchId or queries may be null.
            m_sourceId = sourceId;
            m_searchId = searchId;
            // The list reference is kept as given, so later changes to the caller's list show
            // through Queries.
            m_queries = queries;

            // Set once here; the private setter stops listeners from swapping the parameters.
            ExtendedParameters = extendedParameters;
            }

        /// <summary>
        /// Gets or sets the source extension that queued this event.
        /// </summary>
        /// <remarks>
        /// This is used to prevent an extension that queues an event from handling it as Listener as well.
        /// </remarks>
        public string SourceId
            {
            // Listeners compare this with their own id to skip events they queued themselves.
            get { return m_sourceId; }
            set { m_sourceId = value; }
            }

        /// <summary>
        /// Gets or sets the search hit identifier.
        /// </summary>
        public string SearchId
            {
            get { return m_searchId; }
            set { m_searchId = value; }
            }

        /// <summary>
        /// ECQueries to be used for searching.
        /// </summary>
        public IList<ECQuery> Queries
            {
            // Null for SearchResultsRemoveEvent, which always passes null queries to this class.
            get { return m_queries; }
            }

        /// <summary>
        /// Identifies the application to which the event applies.  To allow tracking of events from
        /// which applications were processed.
        /// </summary>
        public override string Application { get { return APPLICATION; } }        

        /// <summary>
        /// Provides name-value pairs for custom context of the event
        /// </summary>
        public IExtendedParameters ExtendedParameters { get; private set; }
        }
        
    /// <summary>
    /// Event that is being published when search results are ready to be added to the AUI.
    /// </summary>
    public class AddSearchResultsEvent : SearchResultsEvent
        {
        /// <summary>
        /// Both flags are fixed at construction and have no setters.
        /// </summary>
        private bool m_selectNode;
        private bool m_expandNode;

        /// <summary>
        /// Event code.
        /// </summary>
        [System.CLSCompliant (false)]
        public new const int EVENTCODE = 0;

        /// <summary>
        /// Constructor for AddSearchResultsEvent
        /// </summary>
        public AddSearchResultsEvent (RepositoryConnection connection, string sourceId, string searchId, IList<ECQuery> queries, bool selectNode, bool expandNode, IExtendedParameters extendedParameters)
            : base (connection, sourceId, searchId, queries, extendedParameters)
            {
            m_selectNode = selectNode;
            m_expandNode = expandNode;
            }

        /// <summary>
        /// The ID of this event.  Publishers of this event can use multiple event ID's as long 
        /// as there is an event listener for each ID
        /// </summary>
        public override int EventCode { get { return EVENTCODE; } }

        /// <summary>
        /// Gets a value determining whether the display item representing the search results should be selected at the end of the search.
        /// </summary>
        public bool SelectNode { get { return m_selectNode; } }

        /// <summary>
        /// Gets a value determining whether the display item representing the search results should be expanded at the end of the search.
        /// </summary>
        public bool ExpandNode { get { return m_expandNode; } }
        }

    /// <summary>
    /// Event that is being published when modified search results are ready to be added to the AUI.
    /// </summary>
    public class SearchResultsModifyEvent : SearchResultsEvent
        {
        /// <summary>
        /// Event code.
        /// </summary>
        [System.CLSCompliant (false)]
        public new const int EVENTCODE = 1;

        /// <summary>
        /// Constructor for SearchResultsModifyEvent
        /// </summary>
        public SearchResultsModifyEvent (RepositoryConnection connection, string sourceId, string searchId, IList<ECQuery> queries, IExtendedParameters extendedParameters)
            : base (connection, sourceId, searchId, queries, extendedParameters)
            {
            }

        /// <summary>
        /// The ID of this event.  Publishers of this event can use multiple event ID's as long 
        /// as there is an event listener for each ID
        /// </summary>
        public override int EventCode { get { return EVENTCODE; } }
        }

    /// <summary>
    /// Event that is being published when modified search results are ready to be added to the AUI.
    /// </summary>
    public class UpdateSearchResultsEvent : SearchResultsEvent
        {
        /// <summary>
        /// Event code.
        /// </summary>
        [System.CLSCompliant (false)]
        public new const int EVENTCODE = 2;

        /// <summary>
        /// Constructor for UpdateSearchResultsEvent
        /// </summary>
        public UpdateSearchResultsEvent (RepositoryConnection connection, string sourceId, string searchId, IList<ECQuery> queries, IExtendedParameters extendedParameters)
            : base (connection, sourceId, searchId, queries, extendedParameters)
            {
            }

        /// <summary>
        /// The ID of this event.  Publishers of this event can use multiple event ID's as long 
        /// as there is an event listener for each ID
        /// </summary>
        public override int EventCode { get { return EVENTCODE; } }
        }

    /// <summary>
    /// Event that is being published when search results are to be removed from the AUI.
    /// </summary>
    public class SearchResultsRemoveEvent : SearchResultsEvent
        {
        /// <summary>
        /// Event code.
        /// </summary>
        [System.CLSCompliant (false)]
        public new const int EVENTCODE = 3;

        /// <summary>
        /// Constructor for SearchResultsRemoveEvent
        /// </summary>
        public SearchResultsRemoveEvent (RepositoryConnection connection, string sourceId, string searchId, IExtendedParameters extendedParameters)
            : base (connection, sourceId, searchId, null, extendedParameters)
            {
            }

        /// <summary>
        /// The ID of this event.  Publishers of this event can use multiple event ID's as long 
        /// as there is an event listener for each ID
        /// </summary>
        public override int EventCode { get { return EVENTCODE; } }
        }

    /// <summary>
    /// Event that is being published when queries related to search results are ready to be added to the AUI.
    /// </summary>
    public class UpdateSearchQueriesEvent : SearchResultsEvent
        {
        /// <summary>
        /// Event code.
        /// </summary>
        [System.CLSCompliant (false)]
        public new const int EVENTCODE = 4;

        /// <summary>
        /// Constructor for UpdateSearchQueriesEvent
        /// </summary>
        public UpdateSearchQueriesEvent (RepositoryConnection connection, string sourceId, string searchId, IList<ECQuery> queries, IExtendedParameters extendedParameters)
            : base (connection, sourceId, searchId, queries, extendedParameters)
            {
            }

        /// <summary>
        /// The ID of this event.  Publishers of this event can use multiple event ID's as long 
        /// as there is an event listener for each ID
        /// </summary>
        public override int EventCode { get { return EVENTCODE; } }

        /// <summary>
        /// Tells in search results were changed in event handler (handler sets this flag).
        /// </summary>
        public bool QueriesUpdated { get; set; }
        }
    }
