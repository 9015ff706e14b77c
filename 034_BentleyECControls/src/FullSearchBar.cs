using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


using System.ComponentModel;
using System.Collections;

using Bentley.EC.AbstractUI;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Extensibility;

using Bentley.EC.Persistence;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence.Query;
using Bentley.Collections;

namespace Bentley.EC.Controls
{
    public class FullSearchBar : Panel, IEventHookHandler
    {
        private RepositoryConnection m_connection;
        private bool m_enableRecentSearchList;
        private string SourceId
        {
            get
            {
                if (string.IsNullOrEmpty(m_sourceId))
                {
                    // Generated once per instance and then reused, so modify and update events can
                    // be matched back to the panel that published the results.
                    m_sourceId = "FULLSEARCHBAR_" + Guid.NewGuid();
                }

                return m_sourceId;
            }
        }

        private string m_searchId;
        private string m_sourceId;

        private IExtendedParameters m_extendedParameters;

            IEnumerable<IECClass> m_supportedClasses;

        /// <summary>
        /// The connection to the repository.
        /// </summary>
        public RepositoryConnection Connection
        {
            get
            {
                return m_connection;
            }
            set
            {
                m_connection = value;
                // A new connection invalidates any search being edited, so the next search is
                // published as a new result.
                m_searchId = null;

                m_searchBox.Connection = value;
                m_searchBar.Connection = value;
            }
        }

        /// <summary>
        /// Gets the value indicating if the recent search list is enabled.
        /// </summary>
        public bool EnableRecentSearchList
        {
            get { return m_enableRecentSearchList; }
        }

        /// <summary>
        /// Gets or sets the value indicating if the chooser of search classes is expanded.
        /// </summary>
        public bool Expanded
        {
            get
            {
                return m_searchBox.Expanded;
            }
            set
            {
                m_searchBox.Expanded = value;
            }
        }

        /// <summary>
        /// Client can book the search box for editing queries.
        /// </summary>
        /// <param name="connection">The repository connection</param>
        /// <param name="nodeKey">The search id of the search bookmarked</param>
        /// <param name="queries">The queries to edit</param>
        /// <returns>True if edit search box enabled.</returns>
        internal bool EditSearchResults(RepositoryConnection connection, string nodeKey, IList<ECQuery> queries)
        {
            if (queries == null || queries.Count == 0)
            {
                return false;
            }

            // The id is stored before the empty check, so an empty node key still overwrites the
            // id of a search being edited and the method returns false.
            m_searchId = nodeKey;
            if (String.IsNullOrEmpty(m_searchId))
            {
                return false;
            }

            // The order matters: a single query with a substring filter counts as full text even
            // if it also carries the property search marker.
            if (IsFullTextSearch(queries))
            {
                m_searchBox.Enabled = true;
                m_searchBox.Text = queries[0].SubstringPropertyValuePreFilter;
                m_searchBox.Focus();
            }
            else if (IsPropertySearch(queries))
            {
                m_searchBar.Queries = queries;

                m_searchBox.Expanded = true;
            }
            else
            {
                // Any other query shape opens the advanced dialog seeded with the first query. An
                // empty list never reaches this branch.
                using (QueryForm queryForm = new QueryForm(connection, queries[0], m_supportedClasses == null ? null : m_supportedClasses.ToArray()))
                {
                    queryForm.ShowOnlyClassesWithInstances = InstanceCountHelper.InstanceCountIsSupported(connection);

                    queryForm.SetCurrentSettingsFromQuery(queries[0]);
                    queryForm.StartPosition = FormStartPosition.CenterScreen;
                    if (queryForm.ShowDialog() == DialogResult.OK)
                    {
                        // The dialog's result goes through the same path as the other searches, so
                        // it updates the search named by m_searchId.
                        ExecuteSearchHandler(
                            this,
                            new ExecuteSearchEventArgs(string.Empty, new List<ECQuery>(new ECQuery[] { queryForm.Query })));
                    }
                }
            }

            return true;
        }

        private void SearchBar_StringChanging(object sender, HandledEventArgs e)
        {
            // Synchronize the SearchBox with the SearchBar.String
            string containStr = m_searchBar.SearchString.Trim();

            // A blank property search string hands control back to the text box. Its text is
            // cleared only if the property bar was driving it, so text the user typed directly is
            // kept.
            if (containStr.Length == 0)
            {
                if (!m_searchBox.Enabled)
                {
                    m_searchBox.Text = containStr;
                }

                m_searchBox.Enabled = true;
            }
            else
            {
                // While the property bar holds a string, the text box mirrors it read-only;
                // SearchBoxSearch_Click then runs the property bar's search instead of the text
                // box's.
                m_searchBox.Text = containStr;

                m_searchBox.Enabled = false;
            }
        }

        private void m_searchBox_CancelClick(object sender, EventArgs e)
        {
            // Clear the values
            m_searchBar.ClearValues();
            // Clearing the id means a search after cancel creates new results instead of replacing
            // the edited ones.
            m_searchId = null;
        }

        private void SearchBoxSearch_Click(object sender, EventArgs e)
        {
            if (m_searchBox.Enabled)
            {
                m_searchBox.StartSearch();
            }
            else
            {
                m_searchBar.StartSearch();
            }
        }

        private void ExecuteSearchHandler(object sender, ExecuteSearchEventArgs e)
        {
            // A non-null search id means an existing search is being edited, so the results
            // replace that node; otherwise a new result node is published. The id is cleared
            // before triggering so the next search starts a new node unless EditSearchResults sets
            // it again.
            if (m_searchId != null)
            {
                UpdateSearchResultsEvent @event = new UpdateSearchResultsEvent(Connection, SourceId, 
                    m_searchId, e.Queries, m_extendedParameters);
                // Only the search id can be changed, the parentId and queries should not be changed

                m_searchId = null;
                @event.Trigger(false);
            }
            else
            {
                AddSearchResultsEvent @event = 
                    new AddSearchResultsEvent(Connection, SourceId, null, 
                    e.Queries, true, false, m_extendedParameters);
                @event.Trigger(false);
            }
        }

        /// <summary>
        /// Fires when the search bar is shown.
        /// </summary>
        private void SearchBoxExpand_Click(object sender, EventArgs e)
        {
            SearchBox searchBox = sender as SearchBox;

            // The property bar is shown only while the search box is expanded.
            m_searchBar.Visible = searchBox.Expanded;
        }

        private void AdvancedSearch_Click(object sender, EventArgs e)
        {
            // Unlike the edit path, the dialog opens empty. m_supportedClasses is null when the
            // two-argument constructor is used, and null is then passed on.
            using (QueryForm queryForm = new QueryForm(Connection, m_supportedClasses == null ? null : m_supportedClasses.ToArray()))
            {
                queryForm.ShowOnlyClassesWithInstances = InstanceCountHelper.InstanceCountIsSupported(Connection);
                queryForm.StartPosition = FormStartPosition.CenterScreen;
                if (queryForm.ShowDialog() == DialogResult.OK)
                {
                    ExecuteSearchHandler(
                        this,
                        new ExecuteSearchEventArgs(string.Empty, new List<ECQuery>(new ECQuery[] { queryForm.Query })));
                }
            }
        }

        /// <summary>
        /// Cleanup callbacks.
        /// </summary>
        private void OnDisposed(object sender, EventArgs e)
        {
            EventHookManager.UnregisterEventHook(this);
        }

        /// <summary>
        /// check whether the queires are a fulltext search. When there is exactly 1 query and its 
        /// SubString value is not empty, we assume that it is a fulltext search.
        /// </summary>
        /// <param name="queries"></param>
        /// <returns></returns>
        private static bool IsFullTextSearch(IList<ECQuery> queries)
        {
            // Example: one query with a substring filter counts as full text; two queries never
            // do.
            return queries.Count() == 1 && !string.IsNullOrEmpty(queries[0].SubstringPropertyValuePreFilter);
        }

        /// <summary>
        /// Check whether the queries are from property search which is invoked by SearchBar. 
        /// The first query of a property search carries a marker key in its extended data.
        /// </summary>
        /// <param name="queries"></param>
        /// <returns></returns>
        private static bool IsPropertySearch(IList<ECQuery> queries)
        {
            // Only the first query is checked for the marker key.
            return queries.Count() > 0 && queries[0].ExtendedData.ContainsKey("SEARCHBARRESULTS");
        }

        public FullSearchBar(RepositoryConnection connection, bool enableRecentSearchList)
            : this(connection, enableRecentSearchList, null, Bentley.Collections.ExtendedParameters.Create())
        {

        }

        /// <summary>
        /// Limits the hook to search results events, so EventCallback is not called for other
        /// applications.
        /// </summary>
        private string[] m_applTypes = new string[] { SearchResultsEvent.APPLICATION };

        public FullSearchBar(RepositoryConnection connection, bool enableRecentSearchList, 
            IEnumerable<IECClass> supportedClasses, IExtendedParameters extendedParameters)
        {
            m_connection = connection;
            m_enableRecentSearchList = enableRecentSearchList;
            m_supportedClasses = supportedClasses;
            m_extendedParameters = extendedParameters;

            InitializeComponent();

            // The hook registered below is removed on Disposed; without this, the hook manager
            // would keep calling a disposed control.
            this.Disposed += new EventHandler(OnDisposed);

            // Registration comes after InitializeComponent, so callbacks that reach m_searchBox or
            // m_searchBar find them already created.
            EventHookManager.RegisterEventHook(this);
        }

        #region IEventHookHandler Members

        /// <summary>
        /// Return the list of application type names that this hook handler will be called for.
        /// If the list is empty then it will be called for all event triggers.
        /// </summary>
        public string[] ApplicationTypes
        {
            get { return m_applTypes; }
        }

        /// <summary>
        /// Callback function to deal with the event when it happens.
        /// </summary>
        /// <param name="application">The application this hook is being called for.</param>
        /// <param name="hookCode">A code to indicate what function is being hushed.</param>
        /// <param name="args">Additional information about the event.</param>
        /// <param name="returnCode">Return non-zero on failure.</param>
        /// <returns>.True if the event was handled and no other handlers</returns>
        public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
        {
            if (application == SearchResultsEvent.APPLICATION)
            {
                if (hookCode == 1)  // interactive modify of search results
                {
                    SearchResultsModifyEvent modifyEvent = args as SearchResultsModifyEvent;
                    // Only events for searches this panel published are handled; returning false
                    // lets other hooks handle the rest.
                    if (modifyEvent == null || modifyEvent.SourceId != this.SourceId)
                    {
                        return false;
                    }
                    
                    EditSearchResults(modifyEvent.RepositoryConnection, modifyEvent.SearchId, modifyEvent.Queries);
                    return true;
                }
                
               if (hookCode == 4)  // modify of search queries
                {
                   UpdateSearchQueriesEvent modifyEvent = args as UpdateSearchQueriesEvent;
                    // Query updates are also ignored when they come from a different connection
                    // than the current one.
                    if (modifyEvent == null || this.Connection != modifyEvent.RepositoryConnection || modifyEvent.SourceId != this.SourceId)
                    {
                        return false;
                    }

                    if (modifyEvent.Queries == null)
                    {
                        return false;
                    }

                    if (IsFullTextSearch(modifyEvent.Queries))
                    {
                        modifyEvent.QueriesUpdated = m_searchBox.UpdateSearchQueries(modifyEvent.Queries);
                    }
                    else if (IsPropertySearch(modifyEvent.Queries))
                    {
                        modifyEvent.QueriesUpdated = m_searchBar.UpdateSearchQueries(modifyEvent.Queries);
                    }

                    // Returns true even when the queries are neither full text nor property
                    // search, leaving QueriesUpdated unchanged.
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Window form

        /// <summary>
        /// Disposes the resources.
        /// </summary>
        /// <param name="disposing">Indicates whether we should dispose or not.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the component inside WinForm..
        /// </summary>
        private void InitializeComponent()
        {
            this.m_searchBox = new SearchBox(m_connection, m_enableRecentSearchList, m_supportedClasses, m_extendedParameters);
            this.m_searchBar = new SearchBar(m_connection, m_supportedClasses, m_extendedParameters);
            this.SuspendLayout();
            this.m_searchBox.SuspendLayout();
            this.m_searchBar.SuspendLayout();
            // 
            // m_searchBox
            // 
            this.m_searchBox.Expanded = false;
            this.m_searchBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_searchBox.Name = "m_searchBox";
            this.m_searchBox.SearchTextPrompt = null;
            this.m_searchBox.TabIndex = 0;
            this.m_searchBox.SearchTextPrompt = LocalizedStrings.SearchBox_SearchTextPrompt;
            this.m_searchBox.SearchClick += SearchBoxSearch_Click;
            this.m_searchBox.ExpandClick += SearchBoxExpand_Click;
            this.m_searchBox.CancelClick += m_searchBox_CancelClick;
            this.m_searchBox.ExecuteSearch += ExecuteSearchHandler;
            this.m_searchBox.AdvancedSearchClick += AdvancedSearch_Click;
            // 
            // m_searchBar
            // 
            this.m_searchBar.TabIndex = 1;
            this.m_searchBar.Expanded = true;
            this.m_searchBar.Visible = false; // It should be hidden when SearchBox collapse
            this.m_searchBar.Name = "m_searchBar";
            this.m_searchBar.Dock = DockStyle.Top;
            this.m_searchBar.Padding = new Padding(0, 2, 0, 0);
            this.m_searchBar.ExecuteSearch += ExecuteSearchHandler;
            this.m_searchBar.SearchStringChanging += SearchBar_StringChanging;
            // 
            // FullSearchBar
            // 
            this.Dock = DockStyle.Top;
            this.AutoSize = true;                       
            this.Name = "FullSearchBar";

            this.Controls.Add(this.m_searchBar);
            this.Controls.Add(this.m_searchBox);
            this.m_searchBox.ResumeLayout(false);
            this.m_searchBox.PerformLayout();
            this.m_searchBar.ResumeLayout(false);
            this.m_searchBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The container that handles the components.
        /// </summary>
        private IContainer components;
        private SearchBox m_searchBox;
        private SearchBar m_searchBar;
        #endregion
    }
}
