/*
 * Holds the content group, page size and repository connection shared by adapters that build a
 * paged content container. A subclass supplies GetModel to produce that container and may override
 * UpdateModel to apply change records. The constructor stores all three inputs and checks only the
 * content group. Only the content group can be swapped later; page size and connection stay as
 * passed to the constructor.
 */
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.View;
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;


namespace Bentley.EC.Controls
    {
    public abstract class ContentModelAdapter : System.Object
        {
        #region Fields

        Bentley.EC.Presentation.View.ContentGroup   m_contentGroup  = null;
        int     m_pagesize                                          = 0;
        RepositoryConnection    m_connection                        = null;

        #endregion

		#region Methods

        ///<summary>Retrieves a paged container based on the passed in pagesize</summary>
		///<returns>Value of ContentServicePageableContainer with the model</returns>
		public abstract Bentley.EC.Presentation.Content.ContentServicePageableContainer GetModel();

        /// <summary>
        /// A null content group is passed through ThrowingPolicy.Apply and the result is thrown;
        /// page size and connection are stored unchecked, so zero or a null connection is kept as
        /// given.
        /// </summary>
        protected ContentModelAdapter(Bentley.EC.Presentation.View.ContentGroup contentGroup, int pageSize, RepositoryConnection connection)
			{
            if (contentGroup == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("contentGroup"));
			
            m_contentGroup = contentGroup;
            m_pagesize = pageSize;
            m_connection = connection;
			}

        #endregion
        #region IModelAdapter

        public ContentGroup ContentGroup
            {
            get { return m_contentGroup; }
            // The setter has no null check, so ContentGroup can become null after construction
            // even though the constructor rejects null.
            set 
                { 
                m_contentGroup = value; 
                }    
            }

        public int PageSize { get { return m_pagesize; } }
        public RepositoryConnection Connection { get { return m_connection; } }

        /// <summary>
        /// The default ignores both change dictionaries, sets the out container to null and reports
        /// NothingToUpdate; callers should use updatedContainer only when the status says there was
        /// something to update.
        /// </summary>
        public virtual ContentUpdateStatus UpdateModel(out ContentServicePageableContainer updatedContainer, IDictionary<IECKey, InstanceChangeRecord> instanceChangeRecords, IDictionary<IECKey, RelationshipChangeRecord> relationshipChangeRecords)
            {
            updatedContainer = null;
            return ContentUpdateStatus.NothingToUpdate;
            }

        #endregion
		}
    }
