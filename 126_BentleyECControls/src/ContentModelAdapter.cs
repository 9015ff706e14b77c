/*
 * Defines an abstract adapter that holds a content group, a page size and a repository connection,
 * which subclasses use to build a pageable content container in GetModel. Only the content group
 * is checked at construction. Page size and connection are stored as given. The default
 * UpdateModel reports that nothing changed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.EC.Presentation.View;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.Collections;

using Bentley.Exceptions;

namespace Bentley.EC.Controls
    {
    public abstract class ContentModelAdapter
        {
        private ContentGroup m_contentGroup;
        private int m_pagesize;
        private RepositoryConnection m_connection;

        /// <summary>
        /// A null contentGroup is rejected by throwing the result of ThrowingPolicy.Apply. pageSize
        /// is not range-checked and connection may be null, so subclasses check whatever they
        /// depend on.
        /// </summary>
        protected ContentModelAdapter( ContentGroup contentGroup, int pageSize, RepositoryConnection connection )
            {
            if (null == contentGroup)
                {
                throw ThrowingPolicy.Apply( new ArgumentNullException( "contentGroup" ) );
                }

            m_contentGroup = contentGroup;
            m_pagesize = pageSize;
            m_connection = connection;
            }

        public abstract ContentServicePageableContainer GetModel();

        /// <summary>
        /// By default the out container is set to null and ContentUpdateStatus.None is returned, so
        /// the change records are ignored unless a subclass overrides this.
        /// </summary>
        public virtual Bentley.EC.Presentation.Content.ContentUpdateStatus UpdateModel(out ContentServicePageableContainer updatedContainer,
                                                                                    IDictionary<string, InstanceChangeRecord> instanceChangeRecords,
                                                                                    IDictionary<string, RelationshipChangeRecord> relationshipChangeRecords)
            {
                updatedContainer = null;
                return Bentley.EC.Presentation.Content.ContentUpdateStatus.None;
            }
        public ContentGroup ContentGroup
            {
            get
                {
                return m_contentGroup;
                }
            // The setter has no null check, so the constructor's non-null rule for the group only
            // holds until this is assigned.
            set
            {
                m_contentGroup = value;
            }
            }

        /// <summary>
        /// The page size is fixed at construction; there is no setter.
        /// </summary>
        public int PageSize
            {
            get
                {
                return m_pagesize;
                }
            }

        public RepositoryConnection Connection
            {
            get
                {
                return m_connection;
                }
            }
        }
    }
