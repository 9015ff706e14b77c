// The data trees of the template support library (element templates, tool boxes, tasks, menus), written from the
// template manager add-in's (112) calls. A tree holds, per design file, its nodes (groups and leaves); each node
// keeps its EC instances (the template's settings, the tool's properties). The nodes are stored in the design file
// as non-graphic elements of its first model, each with an XAttribute of the tree (major DataTreeMajorId, minor the
// tree's HandlerIdMinor) whose data is the node's XML: its parent's element id, sort value and instances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.MicroStation.Templates.Support
    {
    public partial class ECXDataTreeNodeCollection : IEnumerable<ECXDataTreeNode>
        {
        private readonly List<ECXDataTreeNode> m_nodes = new List<ECXDataTreeNode> ();

        public int Count { get { return m_nodes.Count; } }
        public ECXDataTreeNode this[int index] { get { return m_nodes[index]; } }
        public void Add (ECXDataTreeNode node) { m_nodes.Add (node); }
        public bool Remove (ECXDataTreeNode node) { return m_nodes.Remove (node); }
        public bool Contains (ECXDataTreeNode node) { return m_nodes.Contains (node); }
        public int IndexOf (ECXDataTreeNode node) { return m_nodes.IndexOf (node); }
        public void Sort (Comparison<ECXDataTreeNode> comparison) { m_nodes.Sort (comparison); }
        public IEnumerator<ECXDataTreeNode> GetEnumerator () { return m_nodes.GetEnumerator (); }
        IEnumerator IEnumerable.GetEnumerator () { return m_nodes.GetEnumerator (); }
        }

    /// <summary>The nodes one design file holds for a data tree.</summary>
    public partial class DgnFileEntry : IECXDataTreeNodeCollectionOwner
        {
        private readonly ECXDataTreeNodeCollection m_nodes = new ECXDataTreeNodeCollection ();

        public DgnFileEntry (ECXDataTree tree, DesignFileData file)
            {
            ParentTree = tree;
            File = file;
            DisplayInCustomizeDialog = true;
            }

        public ECXDataTree ParentTree { get; private set; }
        public DesignFileData File { get; private set; }
        public ECXDataTreeNodeCollection Nodes { get { return m_nodes; } }
        public bool IsActiveFile { get { return ReferenceEquals (File, Session.Instance.ActiveDesignFile); } }
        public bool IsReadOnly { get { return File.ReadOnly; } }
        public bool AllowsExports { get { return true; } }
        public bool DisplayInCustomizeDialog { get; set; }
        public string DgnFileName { get { return File.Path; } }
        public string RootNodeName { get { return System.IO.Path.GetFileName (File.Path); } }

        public int GetNodeCount (bool includeSubTrees)
            {
            return includeSubTrees ? m_nodes.Sum (n => 1 + n.GetNodeCount (true)) : m_nodes.Count;
            }

        /// <summary>Every node of the file, depth first.</summary>
        public IEnumerable<ECXDataTreeNode> AllNodes ()
            {
            return m_nodes.SelectMany (n => new[] { n }.Concat (n.AllNodes ()));
            }
        }

    public partial class ECXDataTreeNode : IECXDataTreeNodeCollectionOwner
        {
        private readonly ECXDataTreeNodeCollection m_nodes = new ECXDataTreeNodeCollection ();
        private readonly List<IECInstance> m_instances = new List<IECInstance> ();
        private ECInstanceList m_originalInstances = new ECInstanceList ();

        public ECXDataTreeNode (string name, bool allowChildren, IECXDataTreeNodeCollectionOwner parent)
            {
            Name = name;
            AllowChildren = allowChildren;
            Parent = parent;
            }

        public string Name { get; set; }
        public int SortValue { get; set; }
        public bool AllowChildren { get; private set; }
        /// <summary>The node or file entry that holds this node.</summary>
        public IECXDataTreeNodeCollectionOwner Parent { get; set; }
        public ECXDataTreeNode ParentNode { get { return Parent as ECXDataTreeNode; } }
        public DgnFileEntry ParentDgnFile { get { return null != ParentNode ? ParentNode.ParentDgnFile : Parent as DgnFileEntry; } }
        public ECXDataTree ParentTree { get { return ParentDgnFile.ParentTree; } }
        public ECXDataTreeNodeCollection Nodes { get { return m_nodes; } }
        /// <summary>The id of the element that stores the node (0 until it is written).</summary>
        public ulong ElementID { get; set; }
        public List<IECInstance> ECInstanceList { get { return m_instances; } }
        public ECInstanceList OriginalECInstanceList { get { return m_originalInstances; } }
        public bool IsReadOnly { get { return ParentDgnFile.IsReadOnly; } }
        public bool IsInActiveFile { get { return ParentDgnFile.IsActiveFile; } }
        public bool AllowsExports { get { return ParentDgnFile.AllowsExports; } }
        public string DgnFileName { get { return ParentDgnFile.DgnFileName; } }

        /// <summary>The names from the top group down to this node, joined by the tree's separator.</summary>
        public string FullPath
            {
            get { return null == ParentNode ? Name : ParentNode.FullPath + ParentTree.PathSeparator + Name; }
            }

        public int GetNodeCount (bool includeSubTrees)
            {
            return includeSubTrees ? m_nodes.Sum (n => 1 + n.GetNodeCount (true)) : m_nodes.Count;
            }

        internal IEnumerable<ECXDataTreeNode> AllNodes ()
            {
            return m_nodes.SelectMany (n => new[] { n }.Concat (n.AllNodes ()));
            }

        public IECInstance GetECInstanceByClassName (string className)
            {
            return m_instances.FirstOrDefault (i => i.ClassDefinition.Name == className);
            }

        /// <summary>Writes the node (and its instances) to its element in the design file, adding the element the first time.</summary>
        public void WriteToDesignFile ()
            {
            DesignFileData file = ParentDgnFile.File;
            ModelData model = file.Models.First ();
            ElementData element = 0 == ElementID ? null : model.FindElement (ElementID);
            if (null == element)
                {
                element = model.AddElement (new ElementData { IsGraphic = false, Type = ECXDataTree.NodeElementType });
                ElementID = element.Id;
                }
            element.Text = Name;
            element.XAttributes.RemoveAll (x => x.HandlerMajor == ECXDataTree.DataTreeMajorId);
            element.XAttributes.Add (new XAttributeData { HandlerMajor = ECXDataTree.DataTreeMajorId, HandlerMinor = ParentTree.HandlerIdMinor,
                Data = Encoding.UTF8.GetBytes (ToXml ().ToString (SaveOptions.DisableFormatting)) });
            m_originalInstances = new ECInstanceList (); m_originalInstances.AddRange (m_instances);
            }

        /// <summary>Deletes the node's element and those of its children from the design file, and the node from its parent.</summary>
        public void DeleteFromDesignFile ()
            {
            foreach (ECXDataTreeNode child in m_nodes.ToList ())
                child.DeleteFromDesignFile ();
            ElementData element = 0 == ElementID ? null : ParentDgnFile.File.Models.First ().FindElement (ElementID);
            if (null != element)
                element.Deleted = true;
            Parent.Nodes.Remove (this);
            }

        /// <summary>Reads the node's instances again from its element.</summary>
        public void ReloadXAttributeData ()
            {
            ElementData element = 0 == ElementID ? null : ParentDgnFile.File.Models.First ().FindElement (ElementID);
            XAttributeData data = null == element ? null : element.XAttributes.FirstOrDefault (x => x.HandlerMajor == ECXDataTree.DataTreeMajorId);
            if (null != data)
                ReadInstances (XElement.Parse (Encoding.UTF8.GetString (data.Data)));
            }

        internal XElement ToXml ()
            {
            return new XElement ("Node",
                new XAttribute ("Name", Name), new XAttribute ("Parent", null == ParentNode ? 0 : ParentNode.ElementID),
                new XAttribute ("SortValue", SortValue), new XAttribute ("AllowChildren", AllowChildren),
                m_instances.Select (i => new XElement ("Instance", new XAttribute ("Schema", i.ClassDefinition.Schema.Name), new XAttribute ("Class", i.ClassDefinition.Name),
                    i.ClassDefinition.Where (p => !i[p.Name].IsNull).Select (p => new XElement ("Property", new XAttribute ("Name", p.Name), i[p.Name].StringValue)))));
            }

        internal void ReadInstances (XElement node)
            {
            m_instances.Clear ();
            foreach (XElement instance in node.Elements ("Instance"))
                {
                IECSchema schema = TemplateExtensionManager.Instance.LocateSchema ((string)instance.Attribute ("Schema"), 0, 0, SchemaMatchType.Latest, null, null);
                IECClass ecClass = null == schema ? null : schema[(string)instance.Attribute ("Class")];
                if (null == ecClass)
                    continue;
                IECInstance value = ecClass.CreateInstance ();
                foreach (XElement property in instance.Elements ("Property"))
                    value[(string)property.Attribute ("Name")].StringValue = property.Value;
                m_instances.Add (value);
                }
            m_originalInstances = new ECInstanceList (); m_originalInstances.AddRange (m_instances);
            }
        }

    /// <summary>One data tree (element templates, tool boxes, tasks, menus …) over the design files it is read from.</summary>
    public partial class ECXDataTree
        {
        /// <summary>The XAttribute major id under which the nodes of the data trees are stored.</summary>
        public const uint DataTreeMajorId = 22586;
        /// <summary>The element type of the non-graphic elements that hold the nodes.</summary>
        public const int NodeElementType = 66;

        private readonly List<DgnFileEntry> m_files = new List<DgnFileEntry> ();

        public ECXDataTree (string treeName, ushort handlerIdMinor)
            {
            TreeName = treeName;
            HandlerIdMinor = handlerIdMinor;
            PathSeparator = "\\";
            }

        public string TreeName { get; private set; }
        public ushort HandlerIdMinor { get; private set; }
        public string PathSeparator { get; set; }
        /// <summary>The files the tree is read from (the active file's entry, read on first use, among them).</summary>
        public List<DgnFileEntry> FileList { get { DgnFileEntry active = CurrentFile; return m_files; } }

        /// <summary>The entry of the active design file, or null when no file is open.</summary>
        public DgnFileEntry CurrentFile
            {
            get
                {
                DesignFileData active = Session.Instance.ActiveDesignFile;
                if (null == active)
                    return null;
                DgnFileEntry entry = m_files.FirstOrDefault (f => ReferenceEquals (f.File, active));
                if (null == entry)
                    m_files.Insert (0, entry = Load (active));
                return entry;
                }
            }

        /// <summary>Reads the tree's nodes stored in a design file.</summary>
        public DgnFileEntry Load (DesignFileData file)
            {
            DgnFileEntry entry = new DgnFileEntry (this, file);
            Dictionary<ulong, ECXDataTreeNode> byId = new Dictionary<ulong, ECXDataTreeNode> ();
            List<KeyValuePair<ulong, ECXDataTreeNode>> parents = new List<KeyValuePair<ulong, ECXDataTreeNode>> ();
            foreach (ElementData element in file.Models.SelectMany (m => m.LiveElements))
                {
                XAttributeData data = element.FindXAttribute (DataTreeMajorId, HandlerIdMinor, 0);
                if (null == data)
                    continue;
                XElement xml = XElement.Parse (Encoding.UTF8.GetString (data.Data));
                ECXDataTreeNode node = new ECXDataTreeNode ((string)xml.Attribute ("Name"), (bool)xml.Attribute ("AllowChildren"), entry)
                    { ElementID = element.Id, SortValue = (int)xml.Attribute ("SortValue") };
                node.ReadInstances (xml);
                byId[element.Id] = node;
                parents.Add (new KeyValuePair<ulong, ECXDataTreeNode> ((ulong)xml.Attribute ("Parent"), node));
                }
            foreach (KeyValuePair<ulong, ECXDataTreeNode> pair in parents)
                {
                ECXDataTreeNode parent;
                pair.Value.Parent = byId.TryGetValue (pair.Key, out parent) ? (IECXDataTreeNodeCollectionOwner)parent : entry;
                pair.Value.Parent.Nodes.Add (pair.Value);
                }
            SortNodes (entry.Nodes);
            return entry;
            }

        private static void SortNodes (ECXDataTreeNodeCollection nodes)
            {
            nodes.Sort ((a, b) => a.SortValue != b.SortValue ? a.SortValue.CompareTo (b.SortValue) : string.Compare (a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase));
            foreach (ECXDataTreeNode node in nodes)
                SortNodes (node.Nodes);
            }

        /// <summary>Drops what was read, so the next use reads the files again.</summary>
        public void Empty ()
            {
            m_files.Clear ();
            }

        /// <summary>The node at a path (names joined by the separator, case ignored) under the owner given (a file entry or node), else in the active file.</summary>
        public ECXDataTreeNode FindNodeByPath (string path, IECXDataTreeNodeCollectionOwner owner)
            {
            ECXDataTreeNodeCollection nodes = null != owner ? owner.Nodes : null == CurrentFile ? new ECXDataTreeNodeCollection () : CurrentFile.Nodes;
            ECXDataTreeNode found = null;
            foreach (string name in path.Trim ('"').Split (new[] { PathSeparator }, StringSplitOptions.RemoveEmptyEntries))
                {
                found = nodes.FirstOrDefault (n => string.Equals (n.Name, name, StringComparison.CurrentCultureIgnoreCase));
                if (null == found)
                    return null;
                nodes = found.Nodes;
                }
            return found;
            }

        /// <summary>The node stored in the element of the id, in the active file's nodes (or those given).</summary>
        public ECXDataTreeNode FindNodeByElementID (ulong elementId, ECXDataTreeNodeCollection nodes)
            {
            IEnumerable<ECXDataTreeNode> all = null != nodes ? nodes.SelectMany (n => new[] { n }.Concat (n.AllNodes ()))
                : null == CurrentFile ? Enumerable.Empty<ECXDataTreeNode> () : CurrentFile.AllNodes ();
            return all.FirstOrDefault (n => n.ElementID == elementId);
            }

        public DgnFileEntry GetFileEntryByName (string fileName)
            {
            return m_files.FirstOrDefault (f => string.Equals (f.DgnFileName, fileName, StringComparison.OrdinalIgnoreCase));
            }
        }
    }
