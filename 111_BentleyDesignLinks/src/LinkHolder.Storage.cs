// The link holders' storage that the decompiled pieces lack: each node of a link tree is one XML document
// (XmlTag.DesignLinksRoot: its attribute id, name, node type, handler key, valid flag, child ids and its link or link
// set as EC property values) kept under its attribute id: as an XAttribute of the holder's element (PersistentLinkHolder;
// a project tree lives on its own element of the file's non-model section), or as text in memory (Serializer).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Instance;
using Bentley.Ustn;
using Bentley.Ustn.Element;

namespace Bentley.DesignLinks
{
    internal abstract partial class LinkHolder : NativeCode
    {
        const string LeafType = "Leaf", BranchType = "Branch";

        /// <summary>The XML document of a native DOM handle.</summary>
        protected static unsafe XDocument Doc(CXmlDom* dom) { return (XDocument)NativeObjects.Target(dom); }

        protected static unsafe CXmlDom* NewDom(XDocument doc) { return NativeObjects.New<CXmlDom>(doc); }

        /// <summary>The text of a child element of the node, or null.</summary>
        protected static unsafe string GetElementText(CXmlNode* node, string tag)
        {
            XElement e = ((XElement)NativeObjects.Target(node)).Element(tag);
            return null == e ? null : e.Value;
        }

        /// <summary>The node's document: its data and, for a branch, its children's ids (given to it before).</summary>
        XDocument NodeDocument(LinkTreeNode node, bool isLeaf)
        {
            XElement data = new XElement(isLeaf ? XmlTag.LinkData : XmlTag.LinkSetData);
            IECInstanceAdapter adapter = isLeaf ? (IECInstanceAdapter)((LinkTreeLeaf)node).GetLink() : ((LinkTreeBranch)node).GetLinkSet();
            IECInstance instance = null == adapter ? null : adapter.ToECInstance();
            if (null != instance)
            {
                data.Add(new XAttribute("Class", instance.ClassDefinition.Name));
                foreach (IECPropertyValue value in instance)
                    if (!value.IsNull)
                        data.Add(new XElement("Property", new XAttribute("Name", value.Property.Name), value.StringValue));
            }
            XElement root = new XElement(XmlTag.DesignLinksRoot,
                new XElement(XmlTag.AttrID, node.GetAttrID()),
                new XElement(XmlTag.ParentAttrID, node.GetParentAttrID()),
                new XElement(XmlTag.Name, StoredName(node)),
                new XElement(XmlTag.NodeType, isLeaf ? LeafType : BranchType),
                new XElement(XmlTag.Handler, node.GetHandlerKey()),
                new XElement(XmlTag.NodeData, data));
            if (isLeaf)
                root.Add(new XElement(XmlTag.ValidFlag, ((LinkTreeLeaf)node).GetValidFlag() ? 1 : 0));
            else
            {
                LinkTreeBranch branch = (LinkTreeBranch)node;
                List<uint> ids = new List<uint>();
                for (int i = 0; i < branch.GetChildCount(); i++)
                {
                    LinkTreeNode child = branch.GetChild(i) as LinkTreeNode;
                    if (null != child)
                        ids.Add(child.GetAttrID());
                }
                root.Add(new XElement(XmlTag.ChildList, string.Join(" ", ids)));
            }
            return new XDocument(root);
        }

        /// <summary>The name a node is stored under: a project tree's root keeps the tree's name.</summary>
        static string StoredName(LinkTreeNode node)
        {
            ILinkTree tree = node.GetTree();
            if (null == node.GetParent() && null != tree && LinkTreeKey.Project == tree.GetTypeKey() && !string.IsNullOrEmpty(tree.GetName()))
                return tree.GetName();
            return node.GetName() ?? "";
        }

        /// <summary>The tree's spec as the serialized form keeps it.</summary>
        protected static XElement SpecElement(ILinkTreeSpec spec)
        {
            return new XElement(XmlTag.LinkTreeSpec,
                new XElement(XmlTag.LinkTreeKey, (int)spec.GetTypeKey()),
                new XElement(XmlTag.LinkTreeName, spec.GetTreeName() ?? ""),
                new XElement(XmlTag.LinkTreeFilePath, spec.GetFilePath() ?? ""),
                new XElement(XmlTag.LinkTreeModelName, spec.GetModelName() ?? ""));
        }

        unsafe int WriteNode(LinkTreeNode node, bool isLeaf, bool replace)
        {
            CXmlDom* dom = NewDom(NodeDocument(node, isLeaf));
            int status = AddXMLDom(dom, node.GetAttrID(), replace);
            if (BentleyStatus.SUCCESS == status)
                node.ClearDirtyFlag();
            return status;
        }

        int CreateLeafAttr(LinkTreeLeaf leaf, bool replace)
        {
            return WriteNode(leaf, true, replace);
        }

        int CreateBranchAttr(LinkTreeBranch branch, bool replace)
        {
            return WriteNode(branch, false, replace);
        }

        /// <summary>
        /// Writes a branch and its children: nodes without an id (new ones) get ids, dirty ones are rewritten, and the
        /// stored nodes that are no longer children are deleted.
        /// </summary>
        public unsafe int UpdateBranch(LinkTreeBranch branch)
        {
            if (0 == branch.GetAttrID())
            {
                uint next = null == branch.GetParent() ? 1u : 2u;
                return AddNodeAttr(branch, &next);
            }

            List<uint> oldChildren = new List<uint>();
            string unused1 = null, unused2 = null, unused3 = null;
            ExtractNodeAttrData(ref unused1, ref unused2, ref unused3, 0, ref oldChildren, branch.GetAttrID());

            uint nextID = 2;
            for (int i = 0; i < branch.GetChildCount(); i++)
            {
                LinkTreeNode child = branch.GetChild(i) as LinkTreeNode;
                if (null == child)
                    continue;
                if (0 == child.GetAttrID())
                    AddNodeAttr(child, &nextID);
                else if (child is LinkTreeBranch)
                    UpdateBranch((LinkTreeBranch)child);
                else
                    UpdateLeaf((LinkTreeLeaf)child);
            }
            for (int i = 0; i < oldChildren.Count; i++)
            {
                bool kept = false;
                for (int j = 0; j < branch.GetChildCount(); j++)
                {
                    LinkTreeNode child = branch.GetChild(j) as LinkTreeNode;
                    kept |= null != child && child.GetAttrID() == oldChildren[i];
                }
                if (!kept)
                    DeleteNodeAttr(oldChildren[i]);
            }
            return CreateBranchAttr(branch, true);
        }

        /// <summary>Reads a node's name, type, handler key and child ids; ERROR when it isn't stored.</summary>
        unsafe int ExtractNodeAttrData(ref string name, ref string nodeType, ref string handlerKey, int unused, ref List<uint> childList, uint attrID)
        {
            CXmlDom* dom;
            CXmlNode* root;
            if (BentleyStatus.SUCCESS != GetDomAndRoot(&dom, &root, attrID))
                return BentleyStatus.ERROR;
            name = GetElementText(root, XmlTag.Name);
            nodeType = GetElementText(root, XmlTag.NodeType);
            handlerKey = GetElementText(root, XmlTag.Handler);
            string children = GetElementText(root, XmlTag.ChildList);
            if (!string.IsNullOrEmpty(children))
                childList.AddRange(children.Split(' ').Select(uint.Parse));
            return BentleyStatus.SUCCESS;
        }

        /// <summary>Reads a stored node (without its children) through its handler; null when it can't be read.</summary>
        unsafe LinkTreeNode ExtractNodeAttr(List<uint> childList, uint attrID)
        {
            CXmlDom* dom;
            CXmlNode* rootNode;
            if (BentleyStatus.SUCCESS != GetDomAndRoot(&dom, &rootNode, attrID))
                return null;
            XElement root = (XElement)NativeObjects.Target(rootNode);
            string nodeType = (string)root.Element(XmlTag.NodeType);
            string handlerKey = (string)root.Element(XmlTag.Handler);
            LinkManager manager = LinkManager.Get();
            LinkTreeNode node;
            IECInstanceAdapter adapter;
            if (LeafType == nodeType)
            {
                LinkTreeLeaf leaf = manager.CreateLink(handlerKey) as LinkTreeLeaf;
                if (null == leaf)
                    return null;
                leaf.SetValidFlag("0" != (string)root.Element(XmlTag.ValidFlag));
                node = leaf;
                adapter = leaf.GetLink();
            }
            else
            {
                LinkTreeBranch branch = manager.CreateLinkSet(handlerKey) as LinkTreeBranch;
                if (null == branch)
                    return null;
                node = branch;
                adapter = branch.GetLinkSet();
                string children = (string)root.Element(XmlTag.ChildList);
                if (!string.IsNullOrEmpty(children))
                    childList.AddRange(children.Split(' ').Select(uint.Parse));
            }
            node.SetName((string)root.Element(XmlTag.Name));
            node.SetAttrID(attrID);
            XElement data = root.Element(XmlTag.NodeData).Elements().FirstOrDefault();
            if (null != adapter && null != data && null != data.Attribute("Class"))
            {
                IECInstance instance = DesignLinksSchemaHolder.GetSchema().GetClass((string)data.Attribute("Class")).CreateInstance();
                foreach (XElement p in data.Elements("Property"))
                    instance.SetAsString((string)p.Attribute("Name"), p.Value);
                adapter.FromECInstance(instance, GetTreeSpec());
            }
            return node;
        }

        /// <summary>The tree spec kept in a stored root node, or null.</summary>
        protected static LinkTreeSpec ReadSpec(XDocument rootDoc)
        {
            XElement spec = null == rootDoc ? null : rootDoc.Root.Element(XmlTag.LinkTreeSpec);
            if (null == spec)
                return null;
            LinkTreeSpec result = new LinkTreeSpec((LinkTreeKey)(int)spec.Element(XmlTag.LinkTreeKey), (string)spec.Element(XmlTag.LinkTreeFilePath),
                (string)spec.Element(XmlTag.LinkTreeModelName), ulong.MaxValue);
            result.SetTreeName((string)spec.Element(XmlTag.LinkTreeName));
            return result;
        }

        /// <summary>Deletes the whole stored tree.</summary>
        public int Delete()
        {
            DeleteNodeAttr(1);
            return BentleyStatus.SUCCESS;
        }
    }

    internal partial class PersistentLinkHolder
    {
        /// <summary>The XAttribute handler major id under which design links keep their nodes (minor: the tree key).</summary>
        public const ushort DesignLinksXAttrMajor = 0x5644;

        XAttributeHandlerId HandlerId { get { return new XAttributeHandlerId(DesignLinksXAttrMajor, (int)TreeKey); } }

        public unsafe PersistentLinkHolder(IElementRef* elemRef, LinkTreeKey key)
        {
            Initialize(elemRef, key);
        }

        /// <summary>A holder of a new tree: a new element of the cache's non-model section, made when first written.</summary>
        public unsafe PersistentLinkHolder(DgnCache* cache, LinkTreeKey key)
        {
            m_cache = cache;
            TreeKey = key;
        }

        unsafe DgnCache* m_cache;

        unsafe ElementData Element
        {
            get
            {
                if (null == m_elemRef && null != m_cache)
                    m_elemRef = dgnCache_addNonModelElement(m_cache, 66);
                return (ElementData)NativeObjects.Target(m_elemRef);
            }
        }

        unsafe XAttributeData Find(uint attrID)
        {
            if (null == m_elemRef)
                return null;
            XAttributeHandlerId id = HandlerId;
            return Element.FindXAttribute(id.major, id.minor, attrID);
        }

        protected override uint FindAvailableAttrID(uint startID)
        {
            uint id = Math.Max(1u, startID);
            while (null != Find(id))
                id++;
            return id;
        }

        protected unsafe override int AddXMLDom(CXmlDom* xmlDom, uint attrID, bool replace)
        {
            ElementData element = Element;
            DesignFileData file = FileOf(element);
            if (null != file && file.ReadOnly)
                return MDLERR_FILEREADONLY;
            byte[] data = Encoding.UTF8.GetBytes(Doc(xmlDom).ToString(SaveOptions.DisableFormatting));
            XAttributeHandle* existing = xAttr_find(m_elemRef, HandlerId, attrID);
            if (null != existing && xAttr_isValid(existing))
                return replace ? ReplaceXAttributeData(GetCurrentTransaction(), existing, data) : BentleyStatus.ERROR;
            int status = AddXAttribute(GetCurrentTransaction(), m_elemRef, HandlerId, attrID, data);
            if (null == element.Model && null != file)
                NonModelSection.Store(file);
            return status;
        }

        protected unsafe override int ExtractXMLDom(CXmlDom** ppDom, uint attrID)
        {
            XAttributeData xa = Find(attrID);
            if (null == xa)
                return BentleyStatus.ERROR;
            *ppDom = NewDom(XDocument.Parse(Encoding.UTF8.GetString(xa.Data)));
            return BentleyStatus.SUCCESS;
        }

        protected unsafe override int RemoveXMLDom(uint attrID)
        {
            XAttributeHandle* existing = null == m_elemRef ? null : xAttr_find(m_elemRef, HandlerId, attrID);
            if (null == existing || !xAttr_isValid(existing))
                return BentleyStatus.ERROR;
            int status = DeleteXAttribute(GetCurrentTransaction(), existing);
            ElementData element = Element;
            DesignFileData file = FileOf(element);
            if (null == element.Model && null != file)
                NonModelSection.Store(file);
            return status;
        }

        /// <summary>The spec of the stored tree: its key, the name its root is stored under, and the file (model, element) that holds it.</summary>
        public override ILinkTreeSpec GetTreeSpec()
        {
            XAttributeData xa = Find(1);
            if (null == xa)
                return null;
            ElementData element = Element;
            DesignFileData file = FileOf(element);
            LinkTreeSpec spec = new LinkTreeSpec(TreeKey, null == file ? null : file.Path, null == element.Model ? null : element.Model.Name,
                LinkTreeKey.Project == TreeKey ? ulong.MaxValue : element.Id);
            spec.SetTreeName((string)XDocument.Parse(Encoding.UTF8.GetString(xa.Data)).Root.Element(XmlTag.Name));
            return spec;
        }

        /// <summary>Whether the element holds a tree of the holder's key.</summary>
        public bool HoldsTree { get { return null != Find(1); } }
    }

    internal partial class ReplacerLinkHolder
    {
        public unsafe ReplacerLinkHolder(IReplaceXAttribute* replacer, ILinkTreeSpec treeSpec)
        {
            Initialize(replacer, treeSpec);
        }

        /// <summary>The replacer of the host's XAttribute copy isn't in the stand-in host: nothing is written.</summary>
        protected unsafe override int AddXMLDom(CXmlDom* xmlDom, uint attrID, bool replace)
        {
            return BentleyStatus.ERROR;
        }
    }

    internal partial class Serializer
    {
        /// <summary>A serializer to write a tree of that spec into.</summary>
        public Serializer(ILinkTreeSpec spec)
        {
            m_treeSpec = spec as LinkTreeSpec;
            m_treeName = null == spec ? null : spec.GetTreeName();
        }

        /// <summary>A serializer over the text of a serialized tree (LinkTreeRoot: its spec and its nodes).</summary>
        public unsafe Serializer(string text)
        {
            XElement root = XElement.Parse(text);
            XElement spec = root.Element(XmlTag.LinkTreeSpec);
            m_treeSpec = ReadSpec(new XDocument(new XElement(XmlTag.DesignLinksRoot, spec)));
            m_treeName = null == m_treeSpec ? null : m_treeSpec.GetTreeName();
            foreach (XElement node in root.Element(XmlTag.LinkTreeNodes).Elements(XmlTag.LinkTreeNode))
            {
                XElement doc = node.Elements().First();
                m_nodes[(uint)doc.Element(XmlTag.AttrID)] = doc.ToString(SaveOptions.DisableFormatting);
            }
        }

        protected unsafe override int AddXMLDom(CXmlDom* xmlDom, uint attrID, bool replace)
        {
            if (!replace && m_nodes.ContainsKey(attrID))
                return BentleyStatus.ERROR;
            m_nodes[attrID] = Doc(xmlDom).Root.ToString(SaveOptions.DisableFormatting);
            return BentleyStatus.SUCCESS;
        }

        /// <summary>The serialized tree.</summary>
        public string GetText()
        {
            XElement spec = null == m_treeSpec ? null : SpecElement(m_treeSpec);
            return new XElement(XmlTag.LinkTreeRoot, spec, new XElement(XmlTag.LinkTreeNodes,
                m_nodes.OrderBy(n => n.Key).Select(n => new XElement(XmlTag.LinkTreeNode, XElement.Parse(n.Value))))).ToString(SaveOptions.DisableFormatting);
        }
    }

    internal unsafe partial class LinkHolderIterator : NativeCode
    {
        readonly List<ElementData> m_elements = new List<ElementData>();

        /// <summary>Iterates the holders of trees of that key among the elements of a cache (a model or a non-model section).</summary>
        public LinkHolderIterator(DgnCache* cache, LinkTreeKey key)
        {
            m_key = key;
            CacheSection section = (CacheSection)NativeObjects.Target(cache);
            if (null != section)
                m_elements.AddRange(null == section.Model ? NonModelSection.Elements(section.File) : section.Model.Elements);
        }

        /// <summary>The holder of the next element that holds a tree of the key, or null at the end.</summary>
        public PersistentLinkHolder GetNext()
        {
            while (m_lastScanPos < m_elements.Count)
            {
                ElementData e = m_elements[(int)m_lastScanPos++];
                if (e.Deleted)
                    continue;
                PersistentLinkHolder holder = new PersistentLinkHolder(NativeObjects.Ptr<IElementRef>(e), m_key);
                if (holder.HoldsTree)
                    return holder;
            }
            return null;
        }
    }

    internal unsafe partial class SchedulerLinkHolder
    {
        PersistentLinkHolder m_holder;

        /// <summary>A holder on the element of a handle: its element's XAttributes, as PersistentLinkHolder keeps them.</summary>
        public SchedulerLinkHolder(ElemHandle* elemHandle, LinkTreeKey key)
        {
            m_elemHandle = elemHandle;
            TreeKey = key;
            m_holder = new PersistentLinkHolder(elemHandle->GetElementRef(), key);
        }

        public SchedulerLinkHolder(EditElemHandle* elemHandle, LinkTreeKey key) : this((ElemHandle*)elemHandle, key)
        {
            m_editElemHandle = elemHandle;
        }

        protected override uint FindAvailableAttrID(uint startID) { return m_holder.FindAttrID(startID); }
        protected override int AddXMLDom(CXmlDom* xmlDom, uint attrID, bool replace) { return m_holder.Add(xmlDom, attrID, replace); }
        protected override int ExtractXMLDom(CXmlDom** ppDom, uint attrID) { return m_holder.Extract(ppDom, attrID); }
        protected override int RemoveXMLDom(uint attrID) { return m_holder.Remove(attrID); }
        public override ILinkTreeSpec GetTreeSpec() { return m_holder.GetTreeSpec(); }
    }

    internal partial class PersistentLinkHolder
    {
        // For the scheduler's holder, which keeps its nodes as this holder does.
        internal uint FindAttrID(uint startID) { return FindAvailableAttrID(startID); }
        internal unsafe int Add(CXmlDom* xmlDom, uint attrID, bool replace) { return AddXMLDom(xmlDom, attrID, replace); }
        internal unsafe int Extract(CXmlDom** ppDom, uint attrID) { return ExtractXMLDom(ppDom, attrID); }
        internal int Remove(uint attrID) { return RemoveXMLDom(attrID); }
    }
}
