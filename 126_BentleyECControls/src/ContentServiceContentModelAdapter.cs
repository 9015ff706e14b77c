/*
 * Builds page content from the content service in one of two modes. In node mode the adapter is
 * built from a connection and a navigation node. In session mode it is built from a session and
 * fetches root contents. GetModel chooses the service call from which of session, node and
 * connection are set, and any other combination yields null. UpdateModel works only in node mode.
 * Exceptions from either service call go to HandlingPolicy under LastChance and are not passed
 * back to the caller.
 */
using System;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Persistence;
using Bentley.EC.Presentation.View;
using Bentley.ECSystem.Repository;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECSystem.Session;



using Bentley.Exceptions;

namespace Bentley.EC.Controls
    {
    public class ContentServiceContentModelAdapter : ContentModelAdapter, IContainExtendedParameters
        {
        NavNode m_node;
        IExtendedParameters m_extendedParameters;
        private ECSession m_session;

        /// <summary>
        /// This is the node-mode constructor. The connection is checked after the base constructor
        /// stores it. The node is not checked: with a null node, GetModel matches neither branch
        /// and returns null.
        /// </summary>
        public ContentServiceContentModelAdapter( ContentGroup contentGroup, RepositoryConnection connection, NavNode node, int pageSize, IExtendedParameters extendedParameters )
            :base( contentGroup, pageSize, connection )
            {
            m_node = node;
            if (null == Connection)
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "contentGroup.Connection" ) );
                }
            m_extendedParameters = extendedParameters;
            }

        public ContentServiceContentModelAdapter(ContentGroup contentGroup, RepositoryConnection connection, NavNode node, int pageSize)
            : base(contentGroup, pageSize, connection)
            {
            m_node = node;
            if (null == Connection)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("contentGroup.Connection"));
                }

            m_extendedParameters = null;
            }

        /// <summary>
        /// In session mode, a null connection is passed to the base and the node stays null, which
        /// is the exact state GetModel's root-contents branch requires.
        /// </summary>
        public ContentServiceContentModelAdapter(ContentGroup contentGroup, ECSession session, int pageSize, IExtendedParameters extendedParameters)
            : base(contentGroup, pageSize, null)
            {
            if (null == session)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
                }
            m_session = session;
            m_extendedParameters = extendedParameters;
            }

        public ContentServiceContentModelAdapter(ContentGroup contentGroup, ECSession session, int pageSize)
            : base(contentGroup, pageSize, null)
            {
            if (null == session)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
                }
            m_session = session;
            m_extendedParameters = null;
            }

        public override ContentServicePageableContainer GetModel()
            {
            ContentServicePageableContainer data = null;
            try
                {
                // For example, session null with node and connection set calls GetContents.
                // Session set with node and connection null calls GetRootContents. If session and
                // node are both null, nothing is fetched.
                if (m_session == null && m_node != null && Connection != null)
                    data = ContentServiceFactory.GetService().GetContents(Connection, this.ContentGroup, m_node, this.PageSize, m_extendedParameters);
                else if (m_session != null && m_node == null && Connection == null)
                    data = ContentServiceFactory.GetService().GetRootContents(m_session, this.ContentGroup, this.PageSize, m_extendedParameters);
                }
            catch (Exception e)
                {
                // If this call returns, data is still null, so the caller gets null rather than an
                // exception.
                HandlingPolicy.Apply(LocalizedStrings.ContentModelAdapter_QueryExceptionMessage,
                     e, HandlingPolicy.Names.LastChance);
                }

            return data;
            }

        /// <summary>
        /// The service fills updatedContainer and returns the status. A session-mode adapter has no
        /// node or connection, so it always gets None and a null container.
        /// </summary>
        public override Bentley.EC.Presentation.Content.ContentUpdateStatus UpdateModel(out ContentServicePageableContainer updatedContainer,
                                                                                            IDictionary<string, InstanceChangeRecord> instanceChangeRecords, 
                                                                                            IDictionary<string, RelationshipChangeRecord> relationshipChangeRecords)
            {
            updatedContainer = null;

            // Only update if we're showing child node of this.Node
            if (Node == null || Connection == null)
                return Bentley.EC.Presentation.Content.ContentUpdateStatus.None;

            try
                {
                return ContentServiceFactory.GetService().UpdateContents(Connection, out updatedContainer, this.ContentGroup, this.Node, this.PageSize, instanceChangeRecords, relationshipChangeRecords, this.ExtendedParameters);
                }
            catch (Exception e)
                {
                // After the failure has been handled, ContentUpdateStatus.None is returned.
                HandlingPolicy.Apply(LocalizedStrings.ContentModelAdapter_QueryExceptionMessage,
                     e, HandlingPolicy.Names.LastChance);
                }
            return Bentley.EC.Presentation.Content.ContentUpdateStatus.None;
            }

        /// <summary>
        /// These new properties only forward to the base class. Reading them through a
        /// ContentModelAdapter reference gives the same values.
        /// </summary>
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

        /// <summary>
        /// The node is null for adapters built in session mode.
        /// </summary>
        public NavNode Node
            {
            get
                {
                return m_node;
                }
            }

        public IExtendedParameters ExtendedParameters
            {
            get
                {
                return m_extendedParameters;
                }
            }

        public new int PageSize
            {
            get
                {
                return base.PageSize;
                }
            }

        /// <summary>
        /// The session is null for adapters built in node mode.
        /// </summary>
        public ECSession Session
            {
            get
                {
                return m_session;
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
