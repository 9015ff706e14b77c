using System;
using System.Linq;
using System.Xml;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.DgnPlatformNET;
using Bentley.ECObjects;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.UI;
using Bentley.Collections;

namespace Bentley.DgnPlatformNET.XDataTree
    {
    public partial class XDataTreeNode
        {
        #region Fields
        private String			m_Name;
        private ulong			m_ElementID;
		private ulong			m_ParentID;        
        private uint			m_handlerId;
        private int				m_SortValue; 
		private bool			m_AllowChildren;
        private ECInstanceList	m_ECInstanceList;
		private ECIXDataTreeOwner m_Owner;	// May be null
		private Object			m_Tag;				// assigned to object (datatype) that doesn't have to be persistent

        #endregion

        #region Internal methods

        /// <summary>
        /// Only the element id can change after construction; parent id and handler id stay fixed
        /// for the node's life.
        /// </summary>
        internal void SetElementId (ulong ElementID)
            {
            this.m_ElementID = ElementID;
            }

		/// <summary>
		/// Static method to get a packaged version of the instance for editing in the schema manager.
		/// </summary>
		/// <param name="instanceToSet"></param>
		/// <param name="useSchemaNamePrefix"></param>
		/// <returns></returns>
        internal static string/*categoryName*/ SetInstanceCategory(ECDInstance instanceToSet, bool useSchemaNamePrefix)
        {

            String className;
            String displayClassName;

            // Get the schema class name.
            if ( (null != instanceToSet) && (instanceToSet.IsHiddenInstance) )
                {
                // This flag causes the display of all of the properies, even those which are null.
                if (!instanceToSet.ExtendedData.ContainsKey(("ShowNullProperties")))
                    {
                    instanceToSet.ExtendedDataValueSetter.Add(("ShowNullProperties"), "true");
                    }

                // With the prefix, two hidden classes named "Pipe" in different schemas give
                // distinct categories, such as "A::Pipe" and "B::Pipe", instead of colliding.
                if (useSchemaNamePrefix && null != instanceToSet.ClassDefinition.Schema)
                    {
                    className = instanceToSet.ClassDefinition.Schema.FullName + "::" + instanceToSet.ClassDefinition.Name;
                    displayClassName = instanceToSet.ClassDefinition.Schema.FullName + "::" + instanceToSet.ClassDefinition.DisplayLabel;
                    }
                else
                    {
                    className = instanceToSet.ClassDefinition.Name;
                    displayClassName = instanceToSet.ClassDefinition.DisplayLabel;
                    }

                IECInstance newInstanceCategory;
                newInstanceCategory = ECPropertyPane.CreateCategory(className, displayClassName,
                                                                        instanceToSet.ClassDefinition.Description, 10, /* collapsed */ true);
                // A category is stored only when the pane returned one; the class name is returned
                // either way.
                if (null != newInstanceCategory)
					instanceToSet.ExtendedDataValueSetter.Add("InstanceCategory", newInstanceCategory);

                return className;
                } // IsHiddenInstance

            return null;
        }

        #endregion
		#region Constructors
        /// <summary>
        /// Builds a node that starts with an empty instance list; the list is filled from the
        /// original instances on first read of ECInstanceList. Owner may be null.
        /// </summary>
        public XDataTreeNode(String name, ulong elementID, ulong parentID, int sortValue, bool allowChildren, ECIXDataTreeOwner owner, uint handlerId)
            {
            this.m_Name				= name;
            this.m_ElementID		= elementID;
			this.m_ParentID			= parentID;
            this.m_handlerId        = handlerId;
            this.m_SortValue		= sortValue;
            this.m_AllowChildren	= allowChildren;
            this.m_ECInstanceList	= new ECInstanceList();
			this.m_Tag				= null;
			this.m_Owner			= owner;
			
            }

		#endregion

		#region Public methods
		/// <summary>
		/// Clears the ECInstanceLIst for persisted instances
		/// </summary>
        public void ClearECInstanceList()
            {
            // Read into a local so the null check and Count both look at the same list; an already
            // empty list is left as it is.
            ECInstanceList lh_ecInstanceList = m_ECInstanceList;
			if (null != lh_ecInstanceList && lh_ecInstanceList.Count > 0)
				{
				m_ECInstanceList.Clear();
				}
            }

        /// <summary>
        /// Writes one NodeData element and then recurses into the children, so the XML follows the
        /// node tree. The caller owns the writer and any document start or end.
        /// </summary>
        public void GenerateExportXML (XmlTextWriter xwriter, bool forReport, bool forDragDrop)
            {
            xwriter.WriteStartElement("NodeData");
            xwriter.WriteAttributeString ("name", m_Name);

            string allowChildren;
            if (m_AllowChildren)
                allowChildren = "true";
            else
                allowChildren = "false";

            xwriter.WriteAttributeString ("allowChildren", allowChildren);

            // The path attribute is written only for drag and drop, so report and plain exports
            // leave it out.
            if (forDragDrop)
                xwriter.WriteAttributeString ("path", this.FullPath);

            ECInstanceXmlStringWriter instanceWriter;
            instanceWriter = new ECInstanceXmlStringWriter();
            if (forReport)
                instanceWriter.UseReportFormat = true;

            // Reading ECInstanceList here may clone the original instances the first time. An
            // empty list writes no ECXAttrData element at all.
            if (this.ECInstanceList.Count > 0)
                {
                xwriter.WriteStartElement ("ECXAttrData");
                foreach (IECInstance instance in this.ECInstanceList)
                    {
                    // WriteRaw inserts each serialized instance unescaped, so the serializer's
                    // output must already be well-formed XML.
                    xwriter.WriteRaw (instanceWriter.Serialize (instance));
                    }
               
                xwriter.WriteEndElement();
                }

            if (this.GetNodeCount(false) > 0)
                {
                foreach (XDataTreeNode node in this.ChildNodes)
                    {
                    node.GenerateExportXML (xwriter,forReport,forDragDrop);
                    }
                }

            // Closes this node's NodeData only after all child elements, keeping children nested
            // inside their parent.
            xwriter.WriteEndElement();
            // Flushes after every node, including each recursive child.
            xwriter.Flush();
            }

        /// <summary>
        /// Return a persisted ECInstance of the specified ECClass from this node
        /// </summary>
        /// <param name="className"></param>
        /// <returns></returns>         
        public IECInstance GetECInstanceByClassName(string className)
            {
            return XDataTreeManager.GetECInstanceByClassName(ECInstanceList, className);
            }

		#endregion

		#region Properties
		public String Name
            {
            get { return m_Name; }
            set { m_Name = value; }
            }
		public ulong ElementId
            {
            get { return this.m_ElementID; }
            }
		public ulong ParentId
            {
            get { return this.m_ParentID; }
            }
        public uint HandlerID
            {
            get { return this.m_handlerId; }
            }

		public int SortValue
			{
            get { return this.m_SortValue; }
            set { this.m_SortValue = value; }
            }
		public bool AllowChildren
            {
            get { return this.m_AllowChildren; }
            }


		/// <summary>
		/// This property provides the user with storage to assign any object.
		/// </summary>
		public Object Tag
			{
			get { return this.m_Tag; }
			set { this.m_Tag = value; }
			}

        /// <summary>
        /// Returns the ECInstanceList on this node, filled with clones of the original instances when empty.
        /// </summary>
        public ECInstanceList ECInstanceList
            {
            // Works as a lazy cache: once the list holds any instance it is returned as is. A node
            // whose originals are all null clones redoes the cloning on every read.
            get
                {
                ECInstanceList lh_ecInstanceList = m_ECInstanceList;
                if (null != lh_ecInstanceList && lh_ecInstanceList.Count != 0)
                    {
                    return m_ECInstanceList;
                    }

                // Categories are set only on template nodes; all other nodes get plain clones.
                bool isTemplateNode = (ElementTemplateManager.ElementTemplateNodeHandlerId == m_handlerId);

                // If true, Include Schema Name in getting the Category names. This is used 
                // to resolve conflicts when there are classes with same name else where.
                bool useSchemaNamePrefix = false;
                // The duplicate scan runs at most once per fill. Its result then applies to every
                // hidden instance on the node, not only the duplicated class.
                bool checkForDuplicateClasses = true;

                // clone the given instance list
                IECInstance tempCloneInstance, instance;
                foreach (IECInstance candidateInstance in this.OriginalECInstanceList)
                    {
                    // if we don't do this, the clone will be readonly because IECNamedValueContainer can't be clone if it's readonly.
                    bool isCandidateInstanceReadOnly = candidateInstance.IsReadOnly;
                    // Read-only is cleared only around the clone and put back right away, so the
                    // original ends with its own flag unchanged.
                    candidateInstance.IsReadOnly = false;

                    tempCloneInstance= candidateInstance.Clone() as IECInstance;
                    candidateInstance.IsReadOnly = isCandidateInstanceReadOnly;
                    instance = tempCloneInstance;

                    ECDInstance dInstance = instance as ECDInstance;
                    // For display only purpose. 
                    // Hidden system classes needs to be displayed in the ECProperty Pane.
                    // To group these system classes seperately in display, an instance Category attribute 
                    // is set for these instances here.
                    if ((null !=  dInstance) && isTemplateNode && dInstance.IsHiddenInstance)
                        {
                        // If there are multiple instances of the same hidden class, Add the schema
                        // name so that they are unique. 
                        if (checkForDuplicateClasses)
                            {
                            // Two hidden instances with different ids but the same class name,
                            // compared ignoring case, turn on the schema prefix.
                            foreach (IECInstance candidateInstance1 in this.OriginalECInstanceList)
                                {
                                ECDInstance ecdInstance = candidateInstance1 as ECDInstance;
                                if (null != ecdInstance && ecdInstance.IsHiddenInstance && 
                                    !(candidateInstance1.InstanceId == instance.InstanceId) &&
                                    ecdInstance.ClassDefinition.Name.Equals(instance.ClassDefinition.Name, StringComparison.CurrentCultureIgnoreCase) )
                                    { useSchemaNamePrefix = true; break; }
                                }
                            checkForDuplicateClasses = false;
                            }

                        XDataTreeNode.SetInstanceCategory(dInstance, useSchemaNamePrefix);

                        }
                    // A clone that is not an IECInstance is skipped, and the clone gets its
                    // original's read-only flag.
                    if (null != instance)
                        {
                        instance.IsReadOnly = isCandidateInstanceReadOnly;
                        m_ECInstanceList.Add(instance);
                        }
                    }

                ECInstanceList lh_ecInstanceList2 = m_ECInstanceList;
                return ((null == lh_ecInstanceList2) ? new ECInstanceList() : lh_ecInstanceList2);
                }
            }

        /// <summary>
        /// Each read builds a new collection from the platform, so cache it when you need it more
        /// than once.
        /// </summary>
        public XDataTreeChildNodesCollection ChildNodes
            {
            get { return new XDataTreeChildNodesCollection(this); }
            }

		public ECIXDataTreeOwner Owner
			{
			get { return this.m_Owner; }
			}
		#endregion
		}
	}
