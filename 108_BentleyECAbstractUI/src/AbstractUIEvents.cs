/*
 * Defines the event objects the abstract UI passes to listeners: key selection, checking and
 * activation, multi-selection, content-control refresh and update, query-builder changes, and tree
 * node edits. Every class derives from AUIEvent, which holds the session, source, event hub and
 * repository connection. Intermediate abstract classes override Application with their own string,
 * and each concrete class returns a constant event code. Most events expose only getters. A few,
 * such as MapSelectedDisplayItemsEvent, KeyMultiSelectedPreviewEvent and TreeNodeEditStartedEvent,
 * have members a handler can write back on the event object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using Bentley.ECObjects.Schema;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.EC.Persistence;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Common context for every abstract UI event. The four-argument constructor requires a session
    /// and a connection. The two-argument one leaves Session and RepositoryConnection null, and
    /// QueryEvent uses it for events raised without a connection.
    /// </summary>
    public abstract class AUIEvent: ECEvent
        {
        [SuppressMessage ("Microsoft.Naming", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        [CLSCompliant (false)]
        public static readonly string APPLICATION = "Bentley.EC.AbstractUI.AUIEvent";

        private ECSession m_session;
        private object m_source;
        private object m_eventHub;
        private RepositoryConnection m_connection;

        protected AUIEvent( ECSession session, object source, object eventHub, RepositoryConnection connection)
            {
            // Session is checked before connection, so when both are null the exception names
            // session. Source and eventHub are never checked and may be null.
            if (session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException("session"));
            if (connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            m_session = session;
            m_source = source;
            m_eventHub = eventHub;
            m_connection = connection;
            }

        /// <summary>
        /// Performs no checks. Session and RepositoryConnection stay null for events built this
        /// way.
        /// </summary>
        protected AUIEvent (object source, object eventHub)
            {
            m_source = source;
            m_eventHub = eventHub;
            }

        public override string Application
            {
            [DebuggerStepThrough]
            get { return APPLICATION; }
            }

        public ECSession Session { [DebuggerStepThrough]get { return m_session; } }
        public object Source { [DebuggerStepThrough]get { return m_source; } }
        public object EventHub { [DebuggerStepThrough]get { return m_eventHub; } }
        public RepositoryConnection RepositoryConnection { [DebuggerStepThrough]get { return m_connection; } }
        }

    /// <summary>
    /// Carries candidate and selected items and offers MappedItems, an empty dictionary that
    /// handlers can fill. Both sequences are stored by reference, without a null check.
    /// </summary>
    public class MapSelectedDisplayItemsEvent : AUIEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 1;

        private IEnumerable<AUIDisplayItem> m_candidateItems;
        private IEnumerable<AUIDisplayItem> m_selectedItems;
        /// <summary>
        /// Created per event and never replaced, so every reader of MappedItems sees the same
        /// dictionary. Adding a key that is already present throws, while the indexer overwrites
        /// it.
        /// </summary>
        private IDictionary<AUIDisplayItem, AUIDisplayItem> m_mappedItems = new Dictionary<AUIDisplayItem, AUIDisplayItem>();

        public MapSelectedDisplayItemsEvent (ECSession session, object source, object eventHub, RepositoryConnection connection, IEnumerable<AUIDisplayItem> candidateItems, IEnumerable<AUIDisplayItem> selectedItems)
        : base (session, source, eventHub, connection)
            {
            m_candidateItems = candidateItems;
            m_selectedItems = selectedItems;
            }

        public override int EventCode { [DebuggerStepThrough]get { return EVENTCODE; } }
        public IEnumerable<AUIDisplayItem> CandidateItems { [DebuggerStepThrough]get { return m_candidateItems; } }
        public IEnumerable<AUIDisplayItem> SelectedItems { [DebuggerStepThrough]get { return m_selectedItems; } }
        public IDictionary<AUIDisplayItem, AUIDisplayItem> MappedItems { [DebuggerStepThrough]get { return m_mappedItems; } }
        }

    /// <summary>
    /// Adds a typed key and a display item to the base context. Both are stored unchecked, so
    /// either may be null.
    /// </summary>
    public abstract class KeyEvent: AUIEvent
        {
        private ECTypedKey m_typedKey;
        private AUIDisplayItem m_displayItem;

        protected KeyEvent (ECSession session, object source, object eventHub, RepositoryConnection connection, ECTypedKey typedKey, AUIDisplayItem displayItem)
        : base (session, source, eventHub, connection)
            {
            m_typedKey = typedKey;
            m_displayItem = displayItem;
            }

        public ECTypedKey TypedKey { [DebuggerStepThrough]get { return m_typedKey; } }
        public AUIDisplayItem DisplayItem { [DebuggerStepThrough]get { return m_displayItem; } }
        }

    public class KeySelectedEvent: KeyEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 0;

        public override int EventCode { [DebuggerStepThrough]get { return EVENTCODE; } }

        public KeySelectedEvent (ECSession session, object source, object eventHub, RepositoryConnection connection, ECTypedKey typedKey, AUIDisplayItem displayItem)
        : base (session, source, eventHub, connection, typedKey, displayItem)
            {
            }
        }

    public class KeyCheckedEvent: KeyEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 2;

        public override int EventCode { [DebuggerStepThrough]get { return EVENTCODE; } }

        /// <summary>
        /// Starts true, so the six-argument constructor reports a checked state. The longer
        /// constructors overwrite it, and passing null stores a null state.
        /// </summary>
        private bool? m_checked = true;

        public bool? Checked { [DebuggerStepThrough]get { return m_checked; } }

        public KeyCheckedEvent (ECSession session, object source, object eventHub, RepositoryConnection connection, ECTypedKey typedKey, AUIDisplayItem displayItem)
        : base (session, source, eventHub, connection, typedKey, displayItem)
            {
            }

        /// <summary>
        /// Chains to the six-argument constructor first, then replaces the default true with
        /// isChecked.
        /// </summary>
        public KeyCheckedEvent (ECSession session, object source, object eventHub, RepositoryConnection connection, ECTypedKey typedKey, AUIDisplayItem displayItem, bool? isChecked)
        :this(session, source, eventHub, connection, typedKey, displayItem)
            {
            m_checked = isChecked;
            }
        
        public KeyCheckedEvent(ECSession session, object source, object eventHub, RepositoryConnection connection, ECTypedKey typedKey, AUIDisplayItem displayItem, bool? isChecked, IExtendedParameters extendedParameters)
        : this(session, source, eventHub, connection, typedKey, displayItem, isChecked)
            {
            ExtendedParameters = extendedParameters;
            }

        /// <summary>
        /// Null unless the eight-argument constructor was used.
        /// </summary>
        public IExtendedParameters ExtendedParameters { [DebuggerStepThrough]get; private set; }
        }

    /// <summary>
    /// Overrides Application for content-control events, so their codes 0 and 2 are read under this
    /// string rather than AUIEvent's.
    /// </summary>
    public abstract class ContentControlEvent: AUIEvent
        {
        protected ContentControlEvent (ECSession session, object source, object eventHub, RepositoryConnection connection)
        : base (session, source, eventHub, connection)
            {
            }
        [SuppressMessage ("Microsoft.Naming", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        [CLSCompliant (false)]
        public static readonly string APPLICATION = "Bentley.EC.AbstractUI.ContentControlEvent";

        public override string Application { [DebuggerStepThrough]get { return APPLICATION; } }
        }

    /// <summary>
    /// Code 0 under ContentControlEvent's Application. The selection control is stored without a
    /// null check.
    /// </summary>
    public class ContentControlRefreshEvent: ContentControlEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 0;

        private IAUISelectionControl m_selectionControl;

        public ContentControlRefreshEvent (ECSession session, object source, object eventHub, RepositoryConnection connection, IAUISelectionControl selectionControl)
        : base (session, source, eventHub, connection)
            {
            m_selectionControl = selectionControl;
            }

        public override int EventCode { [DebuggerStepThrough]get { return EVENTCODE; } }

        public IAUISelectionControl SelectionControl { [DebuggerStepThrough]get { return m_selectionControl; } }
        }

    public class ContentControlEditSearchEvent : ContentControlEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 2;

        private AUIDisplayItem m_displayItem;

        /// <summary>
        /// The connection must not be null, because its Session is read while calling the base
        /// constructor, before any check here. Source and event hub are always null for this event.
        /// </summary>
        public ContentControlEditSearchEvent (RepositoryConnection connection, AUIDisplayItem displayItem)
        : base (connection.Session, null, null, connection)
            {
            if (displayItem == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("displayItem"));
            m_displayItem = displayItem;
            }
        public AUIDisplayItem DisplayItem { [DebuggerStepThrough]get { return m_displayItem; } }

        public override int EventCode { [DebuggerStepThrough]get { return EVENTCODE; } }
        }

    /// <summary>
    /// Base for events about an AUIQueryBuilder, and both constructors require the builder. With a
    /// connection, the session comes from connection.Session. Without one, Session and
    /// RepositoryConnection are null.
    /// </summary>
    public abstract class QueryEvent : AUIEvent
        {
        [SuppressMessage ("Microsoft.Naming", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        [CLSCompliant (false)]
        public static readonly string APPLICATION = "Bentley.EC.AbstractUI.QueryEvent";

        private AUIQueryBuilder m_qBuilder;

        protected QueryEvent (AUIQueryBuilder queryBuilder, RepositoryConnection connection)
        : base (connection.Session, null, null, connection)
            {
            if (queryBuilder == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("queryBuilder"));

            m_qBuilder = queryBuilder;
            }

        /// <summary>
        /// Uses the unchecked base constructor, so Source, EventHub, Session and
        /// RepositoryConnection all stay null.
        /// </summary>
        protected QueryEvent (AUIQueryBuilder queryBuilder)
        : base (null, null)
            {
            if (queryBuilder == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("queryBuilder"));

            m_qBuilder = queryBuilder;
            }

        public override string Application
            {
            [DebuggerStepThrough]
            get { return APPLICATION; }
            }

        public AUIQueryBuilder QueryBuilder { [DebuggerStepThrough]get { return m_qBuilder; } }
        }

    /// <summary>
    /// Adds nothing but its code 3. Both constructors forward straight to QueryEvent.
    /// </summary>
    public class QueryModifiedEvent: QueryEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 3;

        public override int EventCode { [DebuggerStepThrough]get { return EVENTCODE; } }

        public QueryModifiedEvent(AUIQueryBuilder queryBuilder, RepositoryConnection connection) : base (queryBuilder, connection)
            {
            }
        public QueryModifiedEvent (AUIQueryBuilder queryBuilder)
        : base (queryBuilder)
            {
            }
        }

    /// <summary>
    /// Adds nothing but its code 4. Whether a connection is attached depends on which constructor
    /// is called.
    /// </summary>
    public class QueryClearedEvent: QueryEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 4;

        public override int EventCode { [DebuggerStepThrough]get { return EVENTCODE; } }

        public QueryClearedEvent(AUIQueryBuilder queryBuilder, RepositoryConnection connection) : base (queryBuilder, connection)
            {
            }
        
        public QueryClearedEvent (AUIQueryBuilder queryBuilder)
        : base (queryBuilder)
            {
            }
        }

    public class QueryUpdateSummaryEvent: QueryEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 5;
        public override int EventCode { [DebuggerStepThrough]get { return EVENTCODE; } }

        private string m_summary;
        public string Summary { [DebuggerStepThrough]get { return m_summary; } }

        /// <summary>
        /// The summary must be non-null, but an empty string passes the check.
        /// </summary>
        public QueryUpdateSummaryEvent(AUIQueryBuilder queryBuilder, RepositoryConnection connection, string summaryDescription) : base (queryBuilder, connection)
            {
            if (summaryDescription == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("summaryDescription"));
            m_summary = summaryDescription;
            }

        public QueryUpdateSummaryEvent (AUIQueryBuilder queryBuilder, string summaryDescription)
        : base (queryBuilder)
            {
            if (summaryDescription == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("summaryDescription"));
            m_summary = summaryDescription;
            }
        }

    public class QuerySelectedEvent: QueryEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 6;

        /// <summary>
        /// The list is kept by reference. Later changes made by the caller or a listener show
        /// through Classes, and an empty list is accepted.
        /// </summary>
        private List<IECClass> m_classes;
        public override int EventCode { [DebuggerStepThrough]get { return EVENTCODE; } }
        public List<IECClass> Classes { [DebuggerStepThrough]get { return m_classes; } }

        public QuerySelectedEvent(AUIQueryBuilder queryBuilder, RepositoryConnection connection, List<IECClass> classes) : base (queryBuilder, connection)
            {
               if (classes == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("classes"));

            m_classes = classes;
            }
        
        public QuerySelectedEvent (AUIQueryBuilder queryBuilder, List<IECClass> classes)
        : base (queryBuilder)
            {    
            if (classes == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("classes"));

            m_classes = classes;
            }
        }

    /// <summary>
    /// Base for selection events over a whole selection control, which is required. IsSubSelection
    /// and ExtendedParameters are fixed at construction. DisplayLabel keeps a public setter and
    /// starts null.
    /// </summary>
    public abstract class MultiSelectedEvent: AUIEvent
        {
        [SuppressMessage ("Microsoft.Naming", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        [CLSCompliant (false)]
        public static readonly string APPLICATION = "Bentley.EC.AbstractUI.MultiSelectedEvent";

        protected MultiSelectedEvent(ECSession session, object source, object eventHub, RepositoryConnection connection, IAUISelectionControl selectionControl, bool isSubSelection, IExtendedParameters extendedParameters)
        : base (session, source, eventHub, connection)
            {
                if (selectionControl == null)
                    throw ThrowingPolicy.Apply (new ArgumentNullException ("selectionControl"));
             SelectionControl = selectionControl;
             IsSubSelection = isSubSelection;
             ExtendedParameters = extendedParameters;
            }

        public override string Application { [DebuggerStepThrough]get { return APPLICATION; } }

        private string m_displayLabel;
        public string DisplayLabel { [DebuggerStepThrough]get { return m_displayLabel; } set { m_displayLabel = value; } }

        public IAUISelectionControl SelectionControl { [DebuggerStepThrough]get; private set; }
        public bool IsSubSelection { [DebuggerStepThrough]get; private set; }
        public IExtendedParameters ExtendedParameters { [DebuggerStepThrough]get; private set; }
        }

    /// <summary>
    /// Always built with IsSubSelection false. NewSelectionControl starts null and Cancel starts
    /// false, and both have public setters, so a handler can write them on the event object.
    /// </summary>
    public class KeyMultiSelectedPreviewEvent: MultiSelectedEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 1;
        public override int EventCode { [DebuggerStepThrough]get { return EVENTCODE; } }

        public KeyMultiSelectedPreviewEvent (ECSession session, object source, object eventHub, RepositoryConnection connection, IAUISelectionControl selectionControl, IExtendedParameters extendedParameters) : base (session, source, eventHub, connection, selectionControl, false, extendedParameters)
            {
            }

        // Out Parameters
        public IAUISelectionControl NewSelectionControl { get; set; }
        public bool Cancel { get; set; }
        }

    public class KeyMultiSelectedEvent: MultiSelectedEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 2;
        public override int EventCode { [DebuggerStepThrough]get { return EVENTCODE; } }

        /// <summary>
        /// Fills in IsSubSelection false and a value from ExtendedParameters.Create(). The longer
        /// constructors instead store whatever extended parameters they are given.
        /// </summary>
        public KeyMultiSelectedEvent (ECSession session, object source, object eventHub, RepositoryConnection connection, IAUISelectionControl selectionControl) : base (session, source, eventHub, connection, selectionControl, false, Bentley.Collections.ExtendedParameters.Create())
            {
            }
        /// <summary>
        /// Forwards with SubSelectionInAQueue set to false.
        /// </summary>
        public KeyMultiSelectedEvent (ECSession session, object source, object eventHub, RepositoryConnection connection, IAUISelectionControl selectionControl, bool isSubSelection, IExtendedParameters extendedParameters)
        :this(session, source, eventHub, connection, selectionControl, isSubSelection, false, extendedParameters)
            {}
        public KeyMultiSelectedEvent(ECSession session, object source, object eventHub, RepositoryConnection connection, IAUISelectionControl selectionControl, bool isSubSelection, bool subSelectionInAQueue, IExtendedParameters extendedParameters) : base (session, source, eventHub, connection, selectionControl, isSubSelection, extendedParameters)
            {
            SubSelectionInAQueue = subSelectionInAQueue;
            }

        public bool SubSelectionInAQueue { [DebuggerStepThrough]get; private set; }
        }

    /// <summary>
    /// Base for tree events. It takes only a connection and draws the session from it, so the
    /// connection and its Session must be non-null, and Source and EventHub stay null.
    /// </summary>
    public abstract class TreeEvent : AUIEvent
        {
        [SuppressMessage ("Microsoft.Naming", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        [CLSCompliant (false)]
        public static readonly string APPLICATION = "Bentley.EC.AbstractUI.TreeEvent";

        protected TreeEvent(RepositoryConnection connection)
            : base(connection.Session, null, null, connection)
            {
            }

        public override string Application { [DebuggerStepThrough]get { return APPLICATION; } }
        }

    public class TreeNodeInsertEvent: TreeEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 1;

        private object m_newObject;
        private object m_anchorObject;
        private TreeNodeInsertLocation m_insertLocation;

        public override int EventCode { [DebuggerStepThrough]get { return EVENTCODE; } }

        public object NewObject { get { return m_newObject; } }

        /// <summary>
        /// Returns the same anchor field as AnchorObject, whatever InsertLocation is.
        /// </summary>
        public object ParentObject { get { return m_anchorObject; } }

        public object AnchorObject { get { return m_anchorObject; } }

        public TreeNodeInsertLocation InsertLocation { get { return m_insertLocation; } }

        /// <summary>
        /// Chooses the location from parentObject. A null parent gives Before with a null anchor,
        /// and any other parent gives Within. For example, (node, folder, conn) yields anchor
        /// folder and location Within.
        /// </summary>
        public TreeNodeInsertEvent (object newObject, object parentObject, RepositoryConnection connection)
        : this (newObject, parentObject, parentObject == null ? TreeNodeInsertLocation.Before : TreeNodeInsertLocation.Within, connection)
            {
            }

        public TreeNodeInsertEvent(object newObject, object anchorObject, TreeNodeInsertLocation insertLocation, RepositoryConnection connection) : base(connection)
            {
            m_newObject = newObject;
            m_anchorObject = anchorObject;
            m_insertLocation = insertLocation;
            }
        }

    /// <summary>
    /// Code 2 under TreeEvent's Application. The deleted node is stored unchecked.
    /// </summary>
    public class TreeNodeDeleteEvent: TreeEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 2;

        private object m_deletedNode;

        public override int EventCode { [DebuggerStepThrough]get { return EVENTCODE; } }

        public object DeletedNode { get { return m_deletedNode; } }

        public TreeNodeDeleteEvent(object deletedNode, RepositoryConnection connection) : base(connection)
            {
            m_deletedNode = deletedNode;
            }
        }

    public class TreeNodeUpdateEvent: TreeEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 3;

        private object m_updatedNode;
        private bool m_updateChildren;
        private bool m_repopulateChildNodes;

        public override int EventCode { [DebuggerStepThrough]get { return EVENTCODE; } }

        public object UpdatedNode { get { return m_updatedNode; } }

        public bool DoChildrenUpdate { get { return m_updateChildren; } }

        public bool RepopulateChildNodes { get { return m_repopulateChildNodes; } }

        /// <summary>
        /// Leaves RepopulateChildNodes false. The four-argument overload sets it after chaining
        /// here.
        /// </summary>
        public TreeNodeUpdateEvent(object updatedNode, bool updateChildren, RepositoryConnection connection) : base(connection)
            {
            m_updatedNode = updatedNode;
            m_updateChildren = updateChildren;
            }

        public TreeNodeUpdateEvent(object updatedNode, bool updateChildren, bool repopulateChildNodes, RepositoryConnection connection) : this(updatedNode, updateChildren, connection)
            {
            m_repopulateChildNodes = repopulateChildNodes;
            }
        }

    /// <summary>
    /// Carries only the connection context, with code 4 under TreeEvent's Application.
    /// </summary>
    public class TreeRefreshEvent: TreeEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 4;

        public override int EventCode { [DebuggerStepThrough]get { return EVENTCODE; } }

        public TreeRefreshEvent(RepositoryConnection connection) : base(connection)
            {
            }
        }

    public class TreeNodeSelectEvent : TreeEvent
        {
        [CLSCompliant(false)]
        public const int EVENTCODE = 5;

        private Object m_nodeToSelect;

        public override int EventCode { [DebuggerStepThrough]get { return EVENTCODE; } }

        /// <summary>
        /// The node is stored unchecked, so null is accepted.
        /// </summary>
        public TreeNodeSelectEvent (RepositoryConnection connection, Object nodeToSelect) : base (connection)
            {
            m_nodeToSelect = nodeToSelect;
            }

        public Object NodeToSelect { get { return m_nodeToSelect; } }
        }

    /// <summary>
    /// Cancel starts false and is the only settable member, so a handler can flag the edit on the
    /// event object. Extended parameters are stored as passed and may be null.
    /// </summary>
    public class TreeNodeEditStartedEvent : TreeEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 8;

        private Object m_node;
        private bool m_cancel;
        private IExtendedParameters m_extendedParameters;

        public override int EventCode { [DebuggerStepThrough]get { return EVENTCODE; } }

        public TreeNodeEditStartedEvent (RepositoryConnection connection, Object node, IExtendedParameters extendedParameters)
        : base (connection)
            {
            m_node = node;
            m_extendedParameters = extendedParameters;
            }

        public Object Node { get { return m_node; } }
        public bool Cancel { get { return m_cancel; } set { m_cancel = value; } }
        public IExtendedParameters ExtendedParameters { get { return m_extendedParameters; } }
        }

    // From 192 (the older copy of this assembly), which alone holds these two events.
	/// <summary>
	/// Used to notify listeners that a key has been activated, and the context of the activation.
	/// </summary>
	/// <remarks>This event indicates that some object associated with the key has been activated, but may not be selected.</remarks>
	public class KeyActivatedEvent : KeyEvent
		{
		/// <summary>Event Code, unique for the event handler.</summary>
		[CLSCompliant ( false )]
		public const int EVENTCODE = 1;

		/// <summary>
		/// KeyEvent does not override Application, so this code is read under AUIEvent's string.
		/// </summary>
		public override int EventCode
			{
			[System.Diagnostics.DebuggerStepThrough]
			get { return EVENTCODE; }
			}

		/// <summary>
		/// Passes everything to KeyEvent unchanged. Unlike KeyCheckedEvent, it carries no state of
		/// its own.
		/// </summary>
		public KeyActivatedEvent ( ECSession session, Object source, Object eventHub, RepositoryConnection connection, ECTypedKey typedKey, AUIDisplayItem displayItem )
			:
			base ( session, source, eventHub, connection, typedKey, displayItem )
			{
			}
		}

    /// <summary>
    /// Derives straight from AUIEvent rather than ContentControlEvent, so its code 9 is read under
    /// AUIEvent's Application. Its constant is named EventCodeKey rather than EVENTCODE.
    /// </summary>
    public class ContentControlUpdateEvent : AUIEvent
        {
        [CLSCompliant(false)]
        public const int EventCodeKey = 9;

        /// <summary>
        /// Both change dictionaries are keyed by string and stored by reference without a null
        /// check. The properties have no setters, but the dictionaries themselves stay mutable.
        /// </summary>
        private IDictionary<string, InstanceChangeRecord> m_instanceChanges;
        private IDictionary<string, RelationshipChangeRecord> m_relationshipChanges;


        public ContentControlUpdateEvent
            (
            ECSession session,
            object source,
            object eventHub,
            RepositoryConnection connection,
            IDictionary<string, InstanceChangeRecord> instanceChanges,
            IDictionary<string, RelationshipChangeRecord> relationshipChanges
            )
            :
            base(session, source, eventHub, connection)
            {
            this.m_instanceChanges = instanceChanges;
            this.m_relationshipChanges = relationshipChanges;
            }


        public IDictionary<string, InstanceChangeRecord> InstanceChanges
            {
            get { return m_instanceChanges; }
            }

        public IDictionary<string, RelationshipChangeRecord> RelationshipChanges
            {
            get { return m_relationshipChanges; }
            }

        public override int EventCode
            {
            get { return EventCodeKey; }
            }
        }
    }
