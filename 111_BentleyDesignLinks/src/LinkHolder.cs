/*
 * Stores a tree of link nodes as XML DOMs, one per attribute ID, with the actual storage supplied
 * by subclasses. Adding walks the tree depth first and gives each node an ID from a running
 * counter. Extracting starts at ID 1 and rebuilds the branches recursively from each node's
 * child-ID list. Deleting removes the children before their parent. Serializer keeps the XML text
 * in memory and ReplacerLinkHolder holds a tree spec. LinkHolderIterator owns native scan criteria
 * and frees them once, through Dispose or the finalizer.
 */
using System;
using System.Collections.Generic;

using Bentley.Ustn.Element;

namespace Bentley.DesignLinks
{
    internal abstract partial class LinkHolder
    {
        private LinkTreeKey m_TreeKey;
        protected LinkTreeKey TreeKey
        {
            get { return m_TreeKey; }
            set { m_TreeKey = value; }
        }

        protected abstract uint FindAvailableAttrID(uint startID);
        protected abstract unsafe int AddXMLDom(CXmlDom* xmlDom, UInt32 attrID, Boolean replace);
        protected abstract unsafe int ExtractXMLDom(CXmlDom** ppDom, UInt32 attrID);
        protected abstract int RemoveXMLDom(UInt32 attrID);

        public abstract ILinkTreeSpec GetTreeSpec();

        // For delete or replace
        private unsafe void DeleteNodeAttr(UInt32 attrID)
        {

            List<UInt32> childList = new List<UInt32>();
            string unusedText1 = null;
            string unusedText2 = null;
            string unusedText3 = null;

            ExtractNodeAttrData(ref unusedText1, ref unusedText2, ref unusedText3, 0, ref childList, attrID); // We only care about childList

            int count = childList.Count;
            for (int i = 0; i < count; i++)
            {
                DeleteNodeAttr(childList[i]);
            }

            RemoveXMLDom(attrID);
        }
        
        // For add
        private unsafe int AddLeafAttr(LinkTreeLeaf leaf, UInt32* pAttrID)
        {
            // The counter moves past the ID just used, so the next node asks for a higher one.
            UInt32 attrID = FindAvailableAttrID(*pAttrID);
            UInt32 myAttrID = attrID;

            // Set the attr id and advance.
            *pAttrID = attrID + 1;
                // The leaf gets its ID before CreateLeafAttr runs.
                leaf.SetAttrID(myAttrID);

            return CreateLeafAttr(leaf, false);
        }

        /// <summary>
        /// The branch takes its ID before its children. With a counter starting at 1, the root gets
        /// 1 and its first child gets 2, which is the ID ExtractRoot reads first.
        /// </summary>
        private unsafe int AddBranchAttr(LinkTreeBranch branch, UInt32* pAttrID)
        {
            UInt32 attrID = FindAvailableAttrID(*pAttrID);
            ILinkTreeNode child = null;

            UInt32 myAttrID = attrID;

            // Set the attr id and advance.
            *pAttrID = attrID + 1;
                branch.SetAttrID(myAttrID);
            
            int count = branch.GetChildCount();
            for (int i = 0; i < count; i++)
            {
                child = branch.GetChild(i);
                this.AddNodeAttr(child, pAttrID);
            }

            // The branch attribute is created after all children have their IDs. The method
            // returns SUCCESS whatever the children's results are.
            CreateBranchAttr(branch, false);

            return BentleyStatus.SUCCESS;
        }

        private unsafe int AddNodeAttr(ILinkTreeNode node, UInt32* pAttrID)
        {
            LinkTreeLeaf leaf = node as LinkTreeLeaf;
            if (null != leaf)
            {
                return AddLeafAttr(leaf, pAttrID);
            }

            LinkTreeBranch branch = node as LinkTreeBranch;
            if (null != branch)
            {
                return AddBranchAttr(branch, pAttrID);
            }

            // A node that is neither a LinkTreeLeaf nor a LinkTreeBranch gives ERROR and receives
            // no ID.
            return BentleyStatus.ERROR;
        }

        // For extract
        private LinkTreeNode ExtractNode(UInt32 attrID)
        {
            // ExtractNodeAttr fills childList with the stored child IDs. Each one is rebuilt
            // recursively and appended in stored order.
            List<UInt32> childList = new List<UInt32>();
            LinkTreeNode node = ExtractNodeAttr(childList, attrID);
            if (null == node)
            {
                return null;
            }

            LinkTreeBranch branch = node as LinkTreeBranch;
            if (null == branch)
            {
                node.ClearDirtyFlag();
                return node;
            }

            int numChild = childList.Count;
            for (int i = 0; i < numChild; i++)
            {
                UInt32 cid = childList[i];
                LinkTreeNode child = ExtractNode(cid);
                branch.AddChild(child, -1);
            }

            // Clearing the dirty flag on every extracted node means only nodes changed after
            // loading are rewritten by UpdateLeaf.
            node.ClearDirtyFlag();

            return node;
        }

        /// <summary>
        /// Returns ERROR if either the DOM cannot be extracted or its root element cannot be read.
        /// </summary>
        private unsafe int GetDomAndRoot(CXmlDom** ppDom, CXmlNode** ppRoot, UInt32 attrID)
        {
            if (BentleyStatus.SUCCESS != ExtractXMLDom(ppDom, attrID))
            {
                return BentleyStatus.ERROR;
            }
            
            if (BentleyStatus.SUCCESS != mdlXMLDom_getRootElement(ppRoot, *ppDom))
            {
                return BentleyStatus.ERROR;
            }

            return BentleyStatus.SUCCESS;
        }

        public int UpdateLeaf(LinkTreeLeaf leaf)
        {
            // Leaves that are not dirty are skipped and still report SUCCESS.
            if (false == leaf.IsDirty())
            {
                return BentleyStatus.SUCCESS;
            }
            
            return CreateLeafAttr(leaf, true);
        }

        public int UpdateNode(ILinkTreeNode node)
        {
            LinkTreeLeaf leaf = node as LinkTreeLeaf;
            if (null != leaf)
            {
                return UpdateLeaf(leaf);
            }

            LinkTreeBranch branch = node as LinkTreeBranch;
            if (null != branch)
            {
                return UpdateBranch(branch);
            }

            return BentleyStatus.ERROR;
        }

        public LinkTreeBranch ExtractRoot()
        {
            LinkTreeNode node = ExtractNode(1);

            // Returns null when node 1 is missing or is not a branch.
            LinkTreeBranch branch = node as LinkTreeBranch;

            return branch;
        }
    }

    internal partial class PersistentLinkHolder : LinkHolder
    {
        unsafe IElementRef* m_elemRef;

        unsafe private void Initialize(IElementRef* elemRef, LinkTreeKey key)
        {
            m_elemRef = elemRef;
            TreeKey = key;
        }
    }

    internal partial class ReplacerLinkHolder : LinkHolder
    {
        ILinkTreeSpec m_treeSpec;

        unsafe IReplaceXAttribute* m_replacer;

        unsafe private void Initialize(IReplaceXAttribute* replacer, ILinkTreeSpec treeSpec)
        {
            m_replacer = replacer;
            m_treeSpec = treeSpec;
            TreeKey = treeSpec.GetTypeKey();
        }

        /// <summary>
        /// Every request gets 0, whatever startID is.
        /// </summary>
        protected override uint FindAvailableAttrID(uint startID)
        {
            return 0;
        }

        /// <summary>
        /// This holder reports ERROR for every ID, so nothing can be read back from it.
        /// </summary>
        protected unsafe override int ExtractXMLDom(CXmlDom** ppDom, UInt32 attrID)
        {
            return BentleyStatus.ERROR;
        }

        protected override int RemoveXMLDom(UInt32 attrID)
        {
            return BentleyStatus.ERROR;
        }

        public override ILinkTreeSpec GetTreeSpec()
        {
            return m_treeSpec;
        }

    }

    internal partial class Serializer : LinkHolder
    {
        /// <summary>
        /// Maps each attribute ID to that node's XML text.
        /// </summary>
        readonly Dictionary<UInt32, String> m_nodes = new Dictionary<UInt32, String>();

        private LinkTreeSpec m_treeSpec;
        private String m_treeName;

        protected override uint FindAvailableAttrID(uint startID)
        {
            // IDs are taken in order with no gaps, because the starting ID is always returned as
            // it is.
            return startID;
        }

        protected unsafe override int ExtractXMLDom(CXmlDom** ppDom, UInt32 attrID)
        {
            
            char* CharPtr;

            if (null == ppDom)
            {
                return BentleyStatus.ERROR;
            }

            String text = null;

            m_nodes.TryGetValue(attrID, out text);
            if (null == text)
            {
                return BentleyStatus.ERROR;
            }

            
            // The text is copied into unmanaged memory for the native parser and freed right after
            // parsing, whatever status the parser returns.
            System.IntPtr unmanagedPointer = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(text);
            CharPtr = (char*)unmanagedPointer.ToPointer();

            int status = mdlXMLDom_createFromText(ppDom, CXmlDomTextType.Delimited, CharPtr);

            System.IntPtr X = new IntPtr(CharPtr);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(X);

            return status;
        }

        /// <summary>
        /// Reports SUCCESS even when the ID was not stored.
        /// </summary>
        protected override int RemoveXMLDom(uint attrID)
        {
            m_nodes.Remove(attrID);
            return BentleyStatus.SUCCESS;
        }

        public override ILinkTreeSpec GetTreeSpec()
        {
            return m_treeSpec;
        }
      
        public void Dump()
        {
            foreach (KeyValuePair<UInt32, String> kv in m_nodes)
            {
            Console.WriteLine(kv.Key);
            Console.WriteLine(kv.Value);
            }
        }

    
        unsafe public void ExtractXMLNode_LinkTreeSpec(CXmlNode* treeSpec)
        {
            // int.Parse throws FormatException if the key text is not a number.
            LinkTreeKey key = (LinkTreeKey)int.Parse(GetElementText(treeSpec, XmlTag.LinkTreeKey));
            String path = GetElementText(treeSpec, XmlTag.LinkTreeFilePath);
            String model = GetElementText(treeSpec, XmlTag.LinkTreeModelName);
            String name = GetElementText(treeSpec, XmlTag.LinkTreeName);

            // The spec's last argument is 0, and the tree name is set after the spec is stored.
            LinkTreeSpec spec = new LinkTreeSpec(key, path, model,0);

            this.m_treeSpec = spec;

            spec.SetTreeName(name);
        }
    }
    
    /// <summary>
    /// Iterator for iterating across link trees.
    /// </summary>
    internal partial class LinkHolderIterator : IDisposable
    {
        unsafe private struct IterateHolderArg
        {
            public LinkTreeKey key;
            public IElementRef* elemRef;
        };

        unsafe private scanCriteria* m_scP;
        private LinkTreeKey m_key;

        private UInt32 m_lastScanPos;

        /// <summary>
        /// Setting the pointer to null after freeing it makes later calls do nothing, so Dispose
        /// and the finalizer cannot free the criteria twice.
        /// </summary>
        private unsafe void FreeNativeResources()
        {
            scanCriteria* scP = m_scP;
            if (null != scP)
            {
                mdlScanCriteria_free(scP);
                m_scP = null;
            }
        }

        ~LinkHolderIterator()
        {
            FreeNativeResources();
        }

        protected virtual void Dispose(Boolean disposing)
		{
			FreeNativeResources();
		}

		/// <summary>
		/// SuppressFinalize stops the finalizer from running after an explicit Dispose.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
    }
}
