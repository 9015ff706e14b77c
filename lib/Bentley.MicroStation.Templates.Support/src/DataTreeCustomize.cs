// The data trees' members that the template manager add-in's (112) Customize trees call: ordered inserts and
// re-sorting of a node collection, nodes made at a place in their parent, clipboard XML of nodes (written and read
// as the node XML the design file holds), and look-ups by file and by path hash.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Bentley.DgnPlatform.Store;

namespace Bentley.MicroStation.Templates.Support
    {
    public partial class ECXDataTreeNodeCollection
        {
        /// <summary>Inserts the node at the index (moving it there when the collection holds it already).</summary>
        public void Insert (int index, ECXDataTreeNode node)
            {
            int old = m_nodes.IndexOf (node);
            if (old >= 0)
                {
                m_nodes.RemoveAt (old);
                if (old < index)
                    index--;
                }
            m_nodes.Insert (Math.Max (0, Math.Min (index, m_nodes.Count)), node);
            }

        public void RemoveAt (int index) { m_nodes.RemoveAt (index); }
        public void Clear () { m_nodes.Clear (); }

        /// <summary>Orders the nodes by their sort value, then name.</summary>
        public void SortDataNodes ()
            {
            m_nodes.Sort ((a, b) => a.SortValue != b.SortValue ? a.SortValue.CompareTo (b.SortValue) : string.Compare (a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase));
            }

        /// <summary>Orders the nodes and those below them by name.</summary>
        public void SortNodesByName ()
            {
            m_nodes.Sort ((a, b) => string.Compare (a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase));
            foreach (ECXDataTreeNode node in m_nodes)
                node.Nodes.SortNodesByName ();
            }
        }

    public partial class DgnFileEntry
        {
        public bool IsInActiveFile { get { return IsActiveFile; } }
        public bool IsApplicationData { get { return false; } }
        public bool IsVirtualFile { get { return false; } }
        public bool IsDgnLib { get { return DgnFileName.EndsWith (".dgnlib", StringComparison.OrdinalIgnoreCase); } }
        public string FileName { get { return DgnFileName; } }
        }

    public static class DgnFileEntryListExtensions
        {
        public static DgnFileEntry GetEntryByName (this List<DgnFileEntry> files, string fileName)
            {
            return files.FirstOrDefault (f => string.Equals (f.DgnFileName, fileName, StringComparison.OrdinalIgnoreCase));
            }
        }

    public partial class ECXDataTreeNode
        {
        /// <summary>A node of the tree, placed in its parent at its sort value.</summary>
        public ECXDataTreeNode (ECXDataTree tree, string name, IECXDataTreeNodeCollectionOwner parent, int sortValue, bool allowChildren)
            : this (name, allowChildren, parent)
            {
            SortValue = sortValue;
            if (null != parent && !parent.Nodes.Contains (this))
                {
                int index = 0;
                while (index < parent.Nodes.Count && (sortValue < 0 || parent.Nodes[index].SortValue <= sortValue))
                    index++;
                parent.Nodes.Insert (index, this);
                }
            }

        public object Tag { get; set; }
        /// <summary>The native pointer of the node's design file.</summary>
        public unsafe IntPtr DgnFilePtr { get { return (IntPtr)Bentley.DgnPlatform.NativeStore.FileP (ParentDgnFile.File); } }
        public int PathHash { get { return ECXDataTree.HashPath (FullPath); } }

        /// <summary>Writes the node to the design file; the flag (rewrite of the XAttribute) makes no difference here.</summary>
        public void WriteToDesignFile (bool rewrite) { WriteToDesignFile (); }
        /// <summary>Deletes the node from the design file; the flag (also its children) is always so here.</summary>
        public void DeleteFromDesignFile (bool includeChildren) { DeleteFromDesignFile (); }

        /// <summary>Writes the node's XML (with its children when asked) for the clipboard or an export.</summary>
        public void GenerateExportXML (XmlWriter writer, bool asReference, bool includeChildren)
            {
            ToExportXml (includeChildren).WriteTo (writer);
            }

        internal XElement ToExportXml (bool includeChildren)
            {
            XElement xml = ToXml ();
            xml.Attribute ("Parent").Remove ();
            if (includeChildren)
                xml.Add (Nodes.Select (n => n.ToExportXml (true)));
            return xml;
            }
        }

    public partial class ECXDataTree
        {
        /// <summary>The configuration variables that list the libraries the tree is read from.</summary>
        public string DgnlibListVar { get { return "MS_DGNLIBLIST"; } }
        public string SystemDgnlibListVar { get { return "_USTN_SYSTEM_DGNLIBLIST"; } }

        internal static int HashPath (string path)
            {
            int hash = 17;
            foreach (char c in path.ToUpperInvariant ())
                hash = unchecked (hash * 31 + c);
            return hash;
            }

        public unsafe DgnFileEntry GetFileEntryByDgnFileP (IntPtr dgnFile)
            {
            DesignFileData file = Bentley.DgnPlatform.NativeStore.File ((Bentley.DgnPlatform.DgnFile*)dgnFile);
            return m_files.FirstOrDefault (f => ReferenceEquals (f.File, file));
            }

        public ECXDataTreeNode FindNodeByPathHash (int hash, ECXDataTreeNodeCollection nodes)
            {
            IEnumerable<ECXDataTreeNode> all = null != nodes ? nodes.SelectMany (n => new[] { n }.Concat (n.AllNodes ()))
                : null == CurrentFile ? Enumerable.Empty<ECXDataTreeNode> () : CurrentFile.AllNodes ();
            return all.FirstOrDefault (n => n.PathHash == hash);
            }

        public void SortNodesByName ()
            {
            if (null != CurrentFile)
                CurrentFile.Nodes.SortNodesByName ();
            }

        /// <summary>Adds the nodes of the XML (clipboard or export data) under the owner, numbering them from the sort value given, and writes them when asked.</summary>
        public void ProcessImportDataFromXmlNode (IECXDataTreeNodeCollectionOwner owner, XmlNode xmlNode, bool writeToFile, int sortValueBase, int sortIncrement = 1)
            {
            XElement xml = XElement.Parse (xmlNode.OuterXml);
            foreach (XElement node in "Node" == xml.Name.LocalName ? new[] { xml } : xml.Elements ("Node"))
                {
                Import (owner, node, writeToFile, sortValueBase);
                sortValueBase += sortIncrement;
                }
            }

        private void Import (IECXDataTreeNodeCollectionOwner owner, XElement xml, bool writeToFile, int sortValue)
            {
            ECXDataTreeNode node = new ECXDataTreeNode (this, (string)xml.Attribute ("Name"), owner, sortValue, (bool?)xml.Attribute ("AllowChildren") ?? false);
            node.ReadInstances (xml);
            if (writeToFile)
                node.WriteToDesignFile ();
            int childSort = 0;
            foreach (XElement child in xml.Elements ("Node"))
                Import (node, child, writeToFile, ++childSort);
            }
        }
    }
