/*
 * Defines tree events that tell a tree view to insert, delete, update, refresh or select nodes.
 * The abstract TreeEvent takes its session from the given RepositoryConnection and reports one
 * Application string. Each subclass has its own EventCode from 1 to 5 and carries the node objects
 * it concerns as untyped references. No node argument is checked for null, and every property is
 * read-only, so all state is fixed at construction.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;


namespace Bentley.EC.AbstractUI
    {
    public abstract class TreeEvent : AUIEvent
        {
        [CLSCompliant(false)]
        public static readonly String APPLICATION = "Bentley.EC.AbstractUI.TreeEvent";

        protected TreeEvent(RepositoryConnection connection)
            : base(connection.Session, null, null, connection)
            {
            }

        public override String Application
            {
            get
                {
                return TreeEvent.APPLICATION;
                }
            }
        }

    public class TreeNodeInsertEvent : TreeEvent
        {
        [CLSCompliant( false )]
        public const int EVENTCODE = 1;

        /// <summary>
        /// Gets the event code.
        /// </summary>
        /// <value>The event code.</value>
        public override int EventCode
            {
					get { return TreeNodeInsertEvent.EVENTCODE; }
            }

        private Object m_newObject;

        public Object NewObject
            {
            get
                {
                return m_newObject;
                }
            }

        /// <summary>
        /// The node that the insertion is placed relative to; ParentObject and AnchorObject both
        /// return it.
        /// </summary>
        private Object m_anchorObject;

        /// <summary>
        /// [Deprecated] Use AnchorObject instead
        /// </summary>
        public Object ParentObject
            {
            get
                {
                return m_anchorObject;
                }
            }

        public Object AnchorObject
            {
            get
                {
                return m_anchorObject;
                }
            }

        public TreeNodeInsertEvent(Object newObject, Object parentObject, RepositoryConnection connection)
            : this(newObject, parentObject, (parentObject == null ? TreeNodeInsertLocation.Root : TreeNodeInsertLocation.Child), connection)
            {
            }

        /// <summary>
        /// Set only by the four-argument constructor, which the three-argument one also reaches.
        /// </summary>
        private TreeNodeInsertLocation m_insertLocation;

        public TreeNodeInsertLocation InsertLocation
            {
            get
                {
                return m_insertLocation;
                }
            }

        public TreeNodeInsertEvent(Object newObject, Object anchorObject, TreeNodeInsertLocation insertLocation, RepositoryConnection connection)
            : base(connection)
            {
            this.m_newObject = newObject;
            this.m_anchorObject = anchorObject;
            this.m_insertLocation = insertLocation;
            }
        }

    public class TreeNodeDeleteEvent : TreeEvent
        {
        [CLSCompliant( false )]
        public const int EVENTCODE = 2;

        /// <summary>
        /// Gets the event code.
        /// </summary>
        /// <value>The event code.</value>
			public override int EventCode
				{
				get { return TreeNodeDeleteEvent.EVENTCODE; }
				}

        private Object m_deletedNode;

        public Object DeletedNode
            {
            get
                {
                return this.m_deletedNode;
                }
            }

        public TreeNodeDeleteEvent(Object deletedNode, RepositoryConnection connection)
            : base(connection)
            {
            this.m_deletedNode = deletedNode;
            }
        }

    public class TreeNodeUpdateEvent : TreeEvent
        {
        [CLSCompliant( false )]
        public const int EVENTCODE = 3;

        /// <summary>
        /// Gets the event code.
        /// </summary>
        /// <value>The event code.</value>
			public override int EventCode
				{
				get { return TreeNodeUpdateEvent.EVENTCODE; }
				}

        private Object m_updatedNode;

        public Object UpdatedNode
            {
            get
                {
                return m_updatedNode;
                }
            }

        /// <summary>
        /// Exposed as DoChildrenUpdate; both constructors set it.
        /// </summary>
        private Boolean m_updateChildren;

        public Boolean DoChildrenUpdate
            {
            get
                {
                return m_updateChildren;
                }
            }

        /// <summary>
        /// The three-argument constructor leaves this false; only the four-argument one sets it.
        /// </summary>
        private Boolean m_repopulateChildNodes;

        public Boolean RepopulateChildNodes
            {
            get
                {
                return m_repopulateChildNodes;
                }
            }

        public TreeNodeUpdateEvent(Object updatedNode, Boolean updateChildren, RepositoryConnection connection)
            : base(connection)
            {
            this.m_updatedNode = updatedNode;
            this.m_updateChildren = updateChildren;
            }

        public TreeNodeUpdateEvent(Object updatedNode, Boolean updateChildren, Boolean repopulateChildNodes, RepositoryConnection connection)
            : this(updatedNode, updateChildren, connection)
            {
            this.m_repopulateChildNodes = repopulateChildNodes;
            }
        }

    public class TreeRefreshEvent : TreeEvent
        {
        [CLSCompliant( false )]
        public const int EVENTCODE = 4;

        /// <summary>
        /// Gets the event code.
        /// </summary>
        /// <value>The event code.</value>
			public override int EventCode
				{
				get { return TreeRefreshEvent.EVENTCODE; }
				}

        public TreeRefreshEvent(RepositoryConnection connection)
            : base(connection)
            {
            }
        }

    public class TreeNodeSelectEvent : TreeEvent
        {
        [CLSCompliant( false )]
        public const int EVENTCODE = 5;

        /// <summary>
        /// Gets the event code.
        /// </summary>
        /// <value>The event code.</value>
			public override int EventCode
				{
				get { return TreeNodeSelectEvent.EVENTCODE; }
				}

        /// <summary>
        /// May be null; no check is made.
        /// </summary>
        private object m_nodeToSelect;

        public TreeNodeSelectEvent(RepositoryConnection connection, object nodeToSelect)
            : base(connection)
            {
            this.m_nodeToSelect = nodeToSelect;
            }

        public object NodeToSelect
            {
            get
                {
                return this.m_nodeToSelect;
                }
            }
        }
    }
