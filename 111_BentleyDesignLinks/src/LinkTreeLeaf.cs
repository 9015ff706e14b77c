/*
 * Implements the leaves of a link tree, each holding one link, its handler, a valid flag and a
 * lazily found position among its siblings. Copying a leaf copies its link for a destination tree
 * spec. The moniker EC class and instance carry the tree name and the leaf's hybrid path.
 */
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Internal.MicroStation.Elements;
using System.Runtime.InteropServices;

namespace Bentley.DesignLinks
    {
	// LinkTreeLeaf ////////////////////////////////////////////////////////////////////////
	internal partial class LinkTreeLeaf : LinkTreeNode, ILinkTreeLeaf
		{
		// Private data
		ILink m_link;
		ILinkHandler m_handler;
		/// <summary>
		/// Starts true for a new leaf; SetValidFlag marks the node dirty only when the value
		/// actually changes.
		/// </summary>
		bool m_validFlag;
        /// <summary>
        /// Cached index in the parent's child list; -1 means it is not yet known.
        /// </summary>
        int m_sequenceNumber;

		private void AddDataToMonikerECInstance (IECInstance dataInstance)
			{
			dataInstance.SetAsString (DesignLinks.XMLTAG_LinkTreeName, GetTree().GetName());
			dataInstance.SetAsString (DesignLinks.XMLTAG_LinkTreeFullPath, GetHybridPathName());
			}

		// Constructors
		public LinkTreeLeaf (ILinkTreeLeaf source, ILinkTreeSpec destSpec) : base (source)
			{
			// Handler and valid flag come from the source. The cached position is reset to -1
			// because the copy has no place in a list yet, and the link is copied for this leaf
			// and destSpec.
			m_handler = source.GetHandler ();
			m_validFlag = source.GetValidFlag ();
            m_sequenceNumber = (int) -1;
			m_link = source.GetLink ().Copy (this, destSpec);
			}

		public LinkTreeLeaf (ILinkHandler handler)
			{
			m_link = null;
			m_handler = handler;
			m_validFlag = true;
            m_sequenceNumber = (int) -1;
			}

		// ILinkTreeNode methods
		// Added per TR# 82856... need to distinguish specific handlers.
		public override string GetHandlerKey()
			{
			return this.GetHandler().GetKey(this);
			}
		public override ILinkTreeNode Copy (ILinkTreeSpec destSpec)
			{
			return new LinkTreeLeaf(this, destSpec);
			}
		public override IECInstance ToMonikerECInstance ()
			{
			IECInstance treeMonikerInstance = DesignLinks.GetLinkTreeMonikerSchema ().GetClass (DesignLinks.ECCLASS_LinkTreeLeaf).CreateInstance ();
			AddDataToMonikerECInstance (treeMonikerInstance);
			return treeMonikerInstance;
			}

		// ILinkTreeLeaf-specific methods

		// ...Accessors
		public virtual ILink GetLink ()
			{
			return m_link;
			}
		public virtual ILinkHandler GetHandler ()
			{
			return m_handler;
			}
		[return: MarshalAs (UnmanagedType.U1)]
		public virtual bool GetValidFlag ()
			{
			return m_validFlag;
			}
		public virtual void SetValidFlag ([MarshalAs (UnmanagedType.U1)] bool val)
			{
			if (val != m_validFlag)
				{
				m_validFlag = val;
				SetDirty ();
				}
			}
        /// <summary>
        /// Returns the cached index once it is not -1; otherwise it looks the index up in the
        /// parent and stores it. With no parent, or when the parent does not list this leaf, the
        /// result stays -1 and the lookup runs again on the next call.
        /// </summary>
        public virtual int GetSequenceNumber()
            {
            /**
             * Get the index of the node in its parent's list of child nodes.
             */
            if (((int)-1) != this.m_sequenceNumber)
                {
                return this.m_sequenceNumber;
                }
            ILinkTreeBranch parent = this.GetParent ();
            if (null != parent)
                {
                this.m_sequenceNumber = parent.FindChildIndex (this);
                }
            return this.m_sequenceNumber;
            }
        public virtual int GetSiblingCount()
            {
            /**
             * Get the total number of child links of the parent of this link
             *  (the number of current node's siblings PLUS the current node).
             */
            ILinkTreeBranch parent = this.GetParent ();
            // Without a parent the count is 0, not 1.
            if (null != parent)
                {
                return parent.GetChildCount ();
                }
            return 0;
            }

        // ...New methods
        public void SetLink (ILink l)
            {
            // Replaces the link without marking the node dirty.
            this.m_link = l;
            }


		// Static methods
		public static IECClass CreateMonikerECClass ()
			{
			// Defines the same two string properties as the branch moniker class, under the leaf
			// class name.
			IECClass linkTreeMonikerClass = new ECClass (DesignLinks.ECCLASS_LinkTreeLeaf);
			AddPropertiesToMonikerECClass (linkTreeMonikerClass);
			linkTreeMonikerClass.IsDomainClass = true;
			return linkTreeMonikerClass;
			}
		public static void AddPropertiesToMonikerECClass (IECClass linkTreeMonikerClass)
			{
			linkTreeMonikerClass.Add (new ECProperty (DesignLinks.XMLTAG_LinkTreeName, ECObjects.ECObjects.StringType));
			linkTreeMonikerClass.Add (new ECProperty (DesignLinks.XMLTAG_LinkTreeFullPath, ECObjects.ECObjects.StringType));
			}
		}
	}
