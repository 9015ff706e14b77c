using System;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;

using Bentley.Collections;

using Bentley.ECSystem;
using Bentley.ECSystem.Repository;

using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.Utility;
using Bentley.EC.Persistence.Query;
using Bentley.Exceptions;

using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.Diagnostics.CodeAnalysis;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// This object represents a single OPC navigation node identified by its ECTypedKey.
    /// </summary>
    [DataContract]
    public class NavNode : AUIDisplayItem
        {
        /// <summary>
        /// Defaults to false, so a node built by any constructor reports no children until a
        /// provider sets this.
        /// </summary>
        private bool m_hasChildren;
        /// <summary>
        /// The connection is excluded from field serialization, yet the Connection property is
        /// still marked as a data member and is skipped by XML serialization; a round-tripped node
        /// may come back without its connection.
        /// </summary>
        [NonSerialized]
        private RepositoryConnection m_connection;
        /// <summary>
        /// Both image IDs start empty rather than null, so the fallback in the getters applies to a
        /// freshly built node.
        /// </summary>
        private string m_collapsedImageID = "";
        private string m_expandedImageID = "";
        /// <summary>
        /// Nodes are selectable unless a provider turns this off.
        /// </summary>
        private bool m_selectable = true;

        /// <summary>
        /// Public zero parameter constructor.  This constructor 
        /// is simply here so that this object type can be used in the 
        /// XML Serialization stack. 
        /// </summary>
        public NavNode() { }

        /// <summary>
        /// Constructor with ECTypedKey
        /// </summary>
        /// <param name="key">The key to use.</param>
        public NavNode(ECTypedKey key)
            {
            // Every constructor except the parameterless one sets Key; ToString and the root-node
            // checks read Key.
            this.Key = key;
            }

        /// <summary>
        /// Constructor with ECTypedKey parameters.
        /// </summary>
        /// <param name="typeSystem">The type suystem to use.</param>
        /// <param name="classType">The class type to use.</param>
        /// <param name="id">The ID to use.</param>
        public NavNode(string typeSystem, string classType, string id)
            {
            this.Key = new ECTypedKey(typeSystem, classType, id);
            }

        /// <summary>
        /// Constructor with string parameters.
        /// </summary>
        /// <param name="typeSystem">The type system.</param>
        /// <param name="schemaName">The schema name.</param>
        /// <param name="classType">The class type.</param>
        /// <param name="id">The id.</param>
        public NavNode(string typeSystem, string schemaName, string classType, string id)
            {
            this.Key = new ECTypedKey(typeSystem, schemaName, classType, id);
            }

        /// <summary>
        /// Constructor with an IECInstance
        /// </summary>
        /// <param name="instance">The instance to use.</param>
        public NavNode(IECInstance instance)
            {
            // Key and label both come from the same instance; the label is computed once here and
            // is not refreshed if the instance changes later.
            this.Key = new ECTypedKey(instance);
            this.Label = (InstanceLabel.Get(instance));
            }

        /// <summary>
        /// The associated RepositoryConnection
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public RepositoryConnection Connection
            {
            get
                {
                return m_connection;
                }
            set
                {
                m_connection = value;
                }
            }

        /// <summary>
        /// True if this node has children, false otherwise.
        /// </summary>
        [DataMember]
        public bool HasChildren
            {
            get
                {
                return m_hasChildren;
                }
            set
                {
                m_hasChildren = value;
                }
            }

        /// <summary>
        /// The image to use when the node is collapsed.
        /// </summary>
        [DataMember]
        public string CollapsedImageID
            {
            get
                {
                // When only the expanded image is set, it also serves as the collapsed image; for
                // example collapsed "" and expanded "a" gives "a". A null on either side disables
                // the fallback.
                if (this.m_collapsedImageID != null
                    && this.m_expandedImageID != null
                    && this.m_collapsedImageID.Length < 1 && this.m_expandedImageID.Length > 0)
                    {
                    return this.m_expandedImageID;
                    }
                return this.m_collapsedImageID;
                }
            set
                {
                this.m_collapsedImageID = value;
                }
            }

        /// <summary>
        /// The image to use when the node is expanded.
        /// </summary>
        [DataMember]
        public string ExpandedImageID
            {
            get
                {
                // Mirror of the collapsed-image fallback; collapsed "a" and expanded "" gives "a"
                // here.
                if (this.m_expandedImageID != null
                    && this.m_collapsedImageID != null
                    && this.m_expandedImageID.Length < 1 && this.m_collapsedImageID.Length > 0)
                    {
                    return this.m_collapsedImageID;
                    }
                return this.m_expandedImageID;
                }
            set
                {
                this.m_expandedImageID = value;
                }
            }

        /// <summary>
        /// True if this node is selectable
        /// </summary>
        [DataMember]
        public bool Selectable
            {
            get { return m_selectable; }
            set { m_selectable = value; }
            }

        /// <summary>
        /// String for this object
        /// </summary>
        /// <returns>The object as a string.</returns>
        public override string ToString()
            {
            // Used in log output; relies on the key's own string form.
            return "{NavNode: " + Key + "}";
            }
        }

    /// <summary>
    /// This class extents NavNode and provides for the serialization 
    /// of an additional query.
    /// </summary>
    [DataContract]
    public class SearchNavNode : NavNode
        {
        /// <summary>
        /// Backing store for Queries property.
        /// </summary>
        private List<ECQuery> m_queries;

        /// <summary>
        /// A public constructor.  This class uses the paradigm 
        /// that an ECTypedKey is always atached to its navnode
        /// object.  So this constructor takes the parameters 
        /// necessary to create a valid ECTypedKey.
        /// </summary>
        /// <param name="typeSystem">The type system.</param>
        /// <param name="id">The id.</param>
        public SearchNavNode(string typeSystem, string id)
        : base(typeSystem, string.Empty, id){ }
        
        /// <summary>
        /// A list of ECQuery objects for this search objects type.
        /// </summary>
        [DataMember]
        public IList<ECQuery> Queries
            {
            get
                {
                // Created lazily so the getter never returns null; there is no setter, so callers
                // fill this list in place.
                if (m_queries == null)
                    {
                    m_queries = new List<ECQuery>();
                    }
                return m_queries;
                }
            }
        }
    }
