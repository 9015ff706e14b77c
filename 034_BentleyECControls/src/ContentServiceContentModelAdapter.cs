using System;
using Bentley.Collections;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.View;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Implementation of ContentModelAdapter that uses the ContentService to obtain models.
    /// </summary>
    public class ContentServiceContentModelAdapter : ContentModelAdapter, IContainExtendedParameters
    {
        private IAUISelectionControl m_selectionControl;
        private IExtendedParameters  m_extendedParameters;
        private ECSession            m_session;

        /// <summary>
        /// Constructs an instance of the ContentServiceContentModelAdapter class for the specified connection
        /// </summary>
        /// <param name="contentGroup">ContentGroup containg the specification</param>
        /// <param name="connection">RepositoryConnection to be used for looking up the items</param>
        /// <param name="selectionControl">Selection control instance</param>
        /// <param name="pageSize">Number of items to be returned per page</param>
        /// <param name="extendedParameters">Extended parameters</param>
        public ContentServiceContentModelAdapter(ContentGroup contentGroup, RepositoryConnection connection,
                                                    IAUISelectionControl selectionControl, int pageSize,
                                                    IExtendedParameters extendedParameters)
            :base(contentGroup, pageSize, connection)
        {
            m_selectionControl = selectionControl;
            // Checked after the base constructor runs, so this tests the connection the base
            // stored, not the argument directly.
            if (Connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("contentGroup.Connection"));
            m_extendedParameters = extendedParameters;
        }

        /// <summary>
        /// Constructs an instance of the ContentServiceContentModelAdapter class for the specified connection
        /// </summary>
        /// <param name="contentGroup">ContentGroup containg the specification</param>
        /// <param name="connection">RepositoryConnection to be used for looking up the items</param>
        /// <param name="selectionControl">Selection control instance</param>
        /// <param name="pageSize">Number of items to be returned per page</param>
        public ContentServiceContentModelAdapter(ContentGroup contentGroup, RepositoryConnection connection,
                                                    IAUISelectionControl selectionControl, int pageSize)
            : base(contentGroup, pageSize, connection)
        {
            m_selectionControl = selectionControl;
            // Same check as the extended-parameters overload; this overload leaves the extended
            // parameters null.
            if (Connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("contentGroup.Connection"));
        }

        /// <summary>
        /// Constructs an instance of the ContentServiceContentModelAdapter class for the specified session
        /// </summary>
        /// <param name="contentGroup">ContentGroup containg the specification</param>
        /// <param name="session">ECSwssion to be used for looking up the items</param>
        /// <param name="pageSize">Number of items to be returned per page</param>
        /// <param name="extendedParameters">Extended parameters</param>
        public ContentServiceContentModelAdapter(ContentGroup contentGroup, ECSession session,
                                                    int pageSize, IExtendedParameters extendedParameters)
            : base(contentGroup, pageSize, null)
        {
            // A session is required because the session constructors give the base a null
            // connection, and GetModel's root-contents branch needs the session.
            if (session == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            m_session = session;
            m_extendedParameters = extendedParameters;
        }

        /// <summary>
        /// Session constructor without extended parameters; GetRootContents receives null for them.
        /// </summary>
        public ContentServiceContentModelAdapter(ContentGroup contentGroup, ECSession session,
                                                    int pageSize)
            : base(contentGroup, pageSize, null)
        {
            if (session == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            m_session = session;
            m_extendedParameters = null;
        }

        /// <summary>
        /// Gets the ContentModel for specified ContentGroup
        /// </summary>
        public override ContentServicePageableContainer GetModel()
        {
            // Stays null when no branch matches or the query throws, so callers must handle a null
            // model.
            ContentServicePageableContainer model = null;
            try
            {
                // Exactly one source must be set: the connection constructors require a
                // connection, and the session constructors pass a null connection and leave the
                // selection control null. If both sets of fields are set, or neither is, no branch
                // runs and null is returned.
                if (null == m_session && null != m_selectionControl && null != Connection)
                    model = ContentServiceFactory.GetService().GetContents(Connection, ContentGroup, SelectionControl, PageSize, m_extendedParameters);
                else if(null != m_session && null == m_selectionControl && null == Connection)
                   model = ContentServiceFactory.GetService().GetRootContents(m_session, ContentGroup, PageSize, m_extendedParameters);
            }
            catch (Exception ex)
            {
                // Query failures are routed to last-chance handling instead of propagating, so
                // GetModel returns the null model when handling does not rethrow.
                HandlingPolicy.Apply(LocalizedStrings.ContentModelAdapter_QueryExceptionMessage, ex, HandlingPolicy.Names.LastChance);
            }
            return model;
        }

        /// <summary>
        /// Update the ContentModel based on instance changes made to the model
        /// </summary>
        public override ContentUpdateStatus UpdateModel(out ContentServicePageableContainer updatedContainer,
            System.Collections.Generic.IDictionary<IECKey, InstanceChangeRecord> instanceChangeRecords,
            System.Collections.Generic.IDictionary<IECKey, RelationshipChangeRecord> relationshipChangeRecords)
        {
            // An out parameter must be assigned on every path, including the early INCAPABLE
            // return.
            updatedContainer = null;

            // Only the connection constructors can update in place. A session-based adapter has no
            // selection control or connection, so it reports INCAPABLE and leaves the container
            // null.
            if (null == this.SelectionControl || null == Connection)
                return ContentUpdateStatus.RefreshAll;

            try
            {
                return ContentServiceFactory.GetService().UpdateContents(Connection, out updatedContainer, ContentGroup, SelectionControl, PageSize, instanceChangeRecords, relationshipChangeRecords, ExtendedParameters);
            }
            catch (Exception ex)
            {
                HandlingPolicy.Apply(LocalizedStrings.ContentModelAdapter_QueryExceptionMessage, ex, HandlingPolicy.Names.LastChance);
            }

            // Reached only after a handled exception; the updated container may hold whatever the
            // service assigned before failing.
            return ContentUpdateStatus.RefreshAll;
        }

        /// <summary>
        /// Hides the base property with a public accessor that reads and writes the base value, so
        /// setting it changes what later GetModel and UpdateModel calls query.
        /// </summary>
        public new ContentGroup ContentGroup
        {
            get { return base.ContentGroup; }
            set { base.ContentGroup = value; }
        }

        /// <summary>
        /// Gets the SelectionControl used to browse instances
        /// </summary>
        public IAUISelectionControl SelectionControl
        {
            get { return m_selectionControl; }
        }

        /// <summary>
        /// Null when the adapter was built with a constructor that takes no extended parameters.
        /// </summary>
        public IExtendedParameters ExtendedParameters
        {
            get { return m_extendedParameters; }
        }

        /// <summary>
        /// Hides the base PageSize with a public getter; the value is fixed at construction.
        /// </summary>
        public int PageSize
        {
            get { return base.PageSize; }
        }

        /// <summary>
        /// Gets the ECSession used to browse instances
        /// </summary>
        public ECSession Session
        {
            get { return m_session; }
        }

        /// <summary>
        /// Hides the base Connection with a public getter; it is null for adapters built from a
        /// session.
        /// </summary>
        public RepositoryConnection Connection
        {
            get { return base.Connection; }
        }
    }
}
