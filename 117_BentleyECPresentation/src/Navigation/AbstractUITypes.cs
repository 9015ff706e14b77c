using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence.Query;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.Navigation;

namespace Bentley.EC.Presentation.Navigation
{
    [DataContract]
    public partial class NavNode : AUIDisplayItem
    {
        /// <summary>
        /// Creates a default NavNode.  Usually you will need to set the Key, Label
        /// and ECInstance properties and then call InitializeLazyProperties on the
        /// service that you'll be calling expand or lazy load with this node it is passed.
        /// </summary>
        public NavNode ()
        {
        }

        /// <summary>
        /// Constructs a NavNode with an ECTypedKey
        /// </summary>
        /// <param name="key">ECTypedKey value</param>
        public NavNode (ECTypedKey key)
        {
            // The label, images and instance are left unset; only the key is assigned.
            Key = key;
        }

        /// <summary>
        /// Constructs a NavNode with a TypeSystem, ClassName, and Id
        /// </summary>
        /// <param name="typeSystem">TypeSystem</param>
        /// <param name="classType">ClassName</param>
        /// <param name="id">Id</param>
        /// <remarks>This constructor cannot be used to specify a full name class type.
        /// Use ECTypedKey or pass string.Empty for the schema name if you wish to</remarks>
        public NavNode(string typeSystem, string classType, string id)
        {
            // The three-part key has no schema name, so a class given here is not
            // schema-qualified.
            Key = new ECTypedKey(typeSystem, classType, id);
        }

        /// <summary>
        /// Constructs a NavNode with a TypeSystem, SchemaName, ClassName, and Id
        /// This constructor exists so that a key with a qualified schema name can be provided
        /// </summary>
        /// <param name="typeSystem">TypeSystem</param>
        /// <param name="schemaName">SchemaName</param>
        /// <param name="classType">ClassName</param>
        /// <param name="id">Id</param>
        public NavNode(string typeSystem, string schemaName, string classType, string id)
        {
            Key = new ECTypedKey(typeSystem, schemaName, classType, id);
        }

        /// <summary>
        /// Constructs a NavNode with an IECInstance and sets the ECInstance, Label, and Key property based on the logic of Bentley's InstanceLabel
        /// </summary>
        /// <param name="instance">Instance value for which to create an ECNavNode</param>
        /// <remarks>If you need to create an ECNavNode based on a custom label or need multiple label values (like LabelXml or LabelXaml), take a look at the InstanceLabel
        /// static class which can be used to determine standard labels and key for an instance.</remarks>
        public NavNode (IECInstance instance) : this (new ECTypedKey (instance))
        {
            // The label is computed once from the instance at construction. Changing the instance
            // later through IECInstance does not refresh it.
            Label = InstanceLabel.Get (instance);
            IECInstance = instance;
        }

        /// <summary>
        /// The RepositoryConnection is created by the provider and can be used to
        /// query the data related to this node.  It is not part of the serialization
        /// of the nodes.  The value may be null if this NavNode was serialized, and
        /// if that was the case this will need to be reset.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public RepositoryConnection Connection
        {
            // The field behind this property is marked NonSerialized. After a node is
            // deserialized, callers must assign the connection again before querying through it.
            [DebuggerStepThrough]
            get { return m_connection; }
            set { m_connection = value; }
        }

        /// <summary>
        /// Always true, unless the caller explicitly sets this value to false.  This flag
        /// lets the caller know if it needs to go to the NavigationProvider it if wants
        /// to expand the Child Nodes of this NavNode.  This value is used when
        /// nodes are being lazy loaded (i.e. tree).  This value can have the following meanings, based on the
        /// containing NavigationResults that was returned.
        /// GetRootNodes method of NavigationService returns a NavigationResults of RootECNavNodes.  This tells the caller whether or not there will be
        /// any child nodes for this node via the lazy expansion mechanism.
        ///     
        /// GetChildren method of NavigationService:  Returns a NavigationResults of ChildECNavNodes.  This tells you whether or not the specified
        /// node has children.  You can then expand the child nodes here or via lazy evaluation later.
        /// 
        /// GetParent method of NavigationService:  Returns a NavigationResults of ParentECNavNodes.  This tells you the specified node has a parent
        /// 
        /// GetNodeByInstance and GetNodeFromKey methods of NavigationService: Returns a NavigationResults of IndividualECNavNodes.  This 
        /// tells you if this node has children, and therefore can be expanded later.
        /// </summary>
        [DataMember]
        public bool HasChildren
        {
            // The field has no initializer, so a new node reports false until a provider sets it.
            [DebuggerStepThrough]
            get { return m_hasChildren; }
            set { m_hasChildren = value; }
        }

        /// <summary>
        /// Image that should be drawn if the tree item is in a collapsed state.
        /// </summary>
        [DataMember]
        public string CollapsedImageID
        {
            get		
			{
                // Falls back to the expanded image only when the collapsed one is empty but not
                // null and the expanded one is set. For example, collapsed "" with expanded "open"
                // returns "open". A null collapsed value is returned as null with no fallback.
                if (m_collapsedImageID != null && m_expandedImageID != null && m_collapsedImageID.Length < 1 && m_expandedImageID.Length > 0)	
				{
                    return m_expandedImageID;
				}
				return m_collapsedImageID;
			}
            set { m_collapsedImageID = value; }
        }

        /// <summary>
        /// Image that should be drawn if the tree item is in a expanded state.
        /// </summary>
        [DataMember]
        public string ExpandedImageID
        {
            get		
            {
                // Mirror of the CollapsedImageID fallback: an empty, non-null expanded image
                // borrows the collapsed one. Only one side is ever substituted, so setting either
                // image alone is enough for both states.
                if (m_expandedImageID != null && m_collapsedImageID != null && m_expandedImageID.Length < 1 && m_collapsedImageID.Length > 0) 
                {
                    return m_collapsedImageID;
                }	
                return m_expandedImageID;
			}
            set { m_expandedImageID = value; }
        }

        /// <summary>
        /// Determines whether or not this navnode is selectable in a given UI.  For instance, not all data returned
        /// from the NavigationProvider may need to be selectable (like a instance that is used to display a message
        /// to the user).  Therefore, this field is available to allow the UI to disable selection of a particular node.
        /// This value defaults to true unless it is explicitly set to false.
        /// </summary>
        [DataMember]
        public bool Selectable
        {
            // Defaults to true through the field initializer, so nodes are selectable unless a
            // provider opts out.
            get { return m_selectable;  }
            set { m_selectable = value;  }
        }

        /// <summary>
        /// Determines the check value of this navnode (for tree item).  default value is false.
        /// null         : don't show the checkbox
        /// false/true   : check state of the checkbox
        /// </summary>
        [DataMember]
        public bool? IsChecked
        {
            // Three states: null hides the checkbox, and false or true is the check state. A new
            // node starts at false, which means a visible, unchecked box.
            [DebuggerStepThrough]
            get { return m_isChecked; }
            set { m_isChecked = value; }
        }

        /// <summary>
        /// Determines whether or not this navnode can be edited in a given UI.  Note that even if the navnode is flagged as editable, that doesn't mean the node can't be changed.  If the BusinessLogic RulesEngine with RulesEditableRuleBL is enabled, that rule may not allow editing.
        /// </summary>
        [DataMember]
        public bool IsEditable
        {
            // False by default. Setting true only permits editing in the UI and does not bypass
            // any rule that refuses it.
            [DebuggerStepThrough]
            get { return m_isEditable; }
            set { m_isEditable = value; }
        }

        /// <summary>
        /// Determines whether or not checkboxes are visible for instances of the navnode's type
        /// </summary>
        [DataMember]
        public bool IsCheckBoxVisible
        {
            // False by default, independent of IsChecked.
            [DebuggerStepThrough]
            get { return m_isCheckBoxVisible; }
            set { m_isCheckBoxVisible = value; }
        }

        /// <summary>
        /// Determines whether or not this navnode checkbox can be checked/unchecked in a given UI. 
        /// </summary>
        [DataMember]
        public bool IsCheckBoxEnabled
        {
            // True by default, so a visible checkbox can be toggled unless a provider disables it.
            [DebuggerStepThrough]
            get { return m_isCheckBoxEnabled; }
            set { m_isCheckBoxEnabled = value; }
        }

        /// <summary>
        /// Determines whether or not this navnode can be dragged around in a given UI. 
        /// </summary>
        [DataMember]
        public bool IsDragEnabled
        {
            // True by default, so every node can be dragged unless a provider disables it.
            [DebuggerStepThrough]
            get { return m_isDragEnabled; }
            set { m_isDragEnabled = value; }
        }

        /// <summary>
        /// Convert to string
        /// </summary>
        /// <returns>Returns the string representation of the ECNavNode.</returns>
        public override string ToString()
        {
            // The key alone identifies the node here; label and image are left out.
            return "{NavNode: " + Key + "}";
        }
    }

    /// <summary>
    /// SearchNavNode class that extends the NavNode class.
    /// </summary>
    [DataContract]
    public class SearchNavNode : NavNode
    {
        #region Fields

        /// <summary>
        /// Created lazily by the Queries getter; it stays null until first read.
        /// </summary>
        List<ECQuery> m_queries;
        string m_sourceId;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a SearchNavNode object.  This constructor cannot be used to specify a full name class type. ECSession.SearchClassManager is normally used to instantiate this object.
        /// </summary>
        /// <param name="typeSystem">TypeSystem.</param>
        /// <param name="id">Id.</param>
        public SearchNavNode(string typeSystem, string id) : base(typeSystem, string.Empty, id) {}

        #endregion

        #region Properties

        /// <summary>
        /// Gets the ECQuerys property for the SearchNavNode
        /// </summary>
        [DataMember]
        public IList<ECQuery> Queries
        {
            // There is no setter. Callers fill the returned list in place, and every read returns
            // the same list instance once it has been created.
            get
            {
                if (m_queries == null)
                {
                   m_queries = new List<ECQuery>();
                }
                return m_queries;
            }
        }

        /// <summary>
        /// Gets/Sets the SourceId for the SearchNavNode
        /// </summary>
        [DataMember]
        public string SourceId
        {
            get { return m_sourceId; }
            set { m_sourceId = value; }
        }

        #endregion
    }

    /// <summary>
    /// Arguments container for the SearchNodesPreAddEvent event
    /// </summary>
    public class SearchNavNodesPreAddEvent : AUIEvent
    {
        /// <summary>
        /// Event code for SearchNavNodesPreAddEvent
        /// </summary>
        [CLSCompliant(false)]
        public const int EVENTCODE = 1;
        /// <summary>
        /// Application for SearchNavNodesPreAddEvent event
        /// </summary>
        [CLSCompliant(false)]
        public static readonly string APPLICATION = "Bentley.EC.AbstractUI.SearchNodeEvent";

        /// <summary>
        /// Stored by reference, so handlers of this event see the caller's list and can change it
        /// before the nodes are added.
        /// </summary>
        IList<SearchNavNode> m_searchNodes;
        IExtendedParameters m_extendedParameters;

        /// <summary>
        /// SearchNavNodesPreAddEvent constructor
        /// </summary>
        /// <param name="connection">ECRepositoryConnection that add these nodes</param>
        /// <param name="searchNodes">Search nodes</param>
        /// <param name="extendedParameters">Extended parameters</param>
        public SearchNavNodesPreAddEvent(RepositoryConnection connection, IList<SearchNavNode> searchNodes, IExtendedParameters extendedParameters) : base(connection.Session, null, null, connection)
        {
            // The base call reads connection.Session before this body runs, so a null connection
            // fails there with a NullReferenceException rather than an argument exception.
            m_searchNodes = searchNodes;
            m_extendedParameters = extendedParameters;
        }

        /// <summary>
        /// Event Application
        /// </summary>
        public override string Application { [DebuggerStepThrough] get { return APPLICATION; } }
        /// <summary>
        /// Event Code
        /// </summary>
        public override int EventCode { [DebuggerStepThrough] get { return EVENTCODE; } }
        /// <summary>
        /// Search nodes
        /// </summary>
        public IList<SearchNavNode> SearchNodes { get { return m_searchNodes; } }
        /// <summary>
        /// Extended parameters
        /// </summary>
        public IExtendedParameters ExtendedParameters { get { return m_extendedParameters; } }
    }

    public partial class NavNode
    {
        /// <summary>
        /// Excluded from binary serialization, so the connection is lost when a node is
        /// round-tripped.
        /// </summary>
        [NonSerialized]
        RepositoryConnection m_connection;

        /// <summary>
        /// Empty rather than null, so the image fallback in CollapsedImageID and ExpandedImageID
        /// applies to nodes whose images are set on only one side.
        /// </summary>
        string m_collapsedImageID = "";
        string m_expandedImageID = "";
        bool m_hasChildren;
        bool m_selectable = true;
        bool m_isEditable;
        bool m_isCheckBoxVisible;
        bool m_isCheckBoxEnabled = true;
        /// <summary>
        /// Starts as false rather than null, so the checkbox is shown by default.
        /// </summary>
        bool? m_isChecked = false;
        bool m_isDragEnabled = true;
    }
}
