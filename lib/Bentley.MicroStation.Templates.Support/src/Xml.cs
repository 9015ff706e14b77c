// The template support library's XML export and import of data trees, written from the template manager add-in's
// (112) key-ins (EXPORTDATATREEXML, IMPORTDATATREEXML): a file holds one DataTree element per tree, each with its
// nodes nested as in the tree, each node with its instances' property values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Bentley.MicroStation.Templates.Support
    {
    public static partial class ExportXML
        {
        /// <summary>Writes the active file's nodes of the trees to an XML file.</summary>
        public static void ProcessExportFile (string fileName, List<ECXDataTree> trees)
            {
            XElement root = new XElement ("DataTrees");
            foreach (ECXDataTree tree in trees)
                root.Add (new XElement ("DataTree", new XAttribute ("Name", tree.TreeName),
                    null == tree.CurrentFile ? null : tree.CurrentFile.Nodes.Select (ToXml)));
            new XDocument (root).Save (fileName);
            }

        private static XElement ToXml (ECXDataTreeNode node)
            {
            XElement xml = node.ToXml ();
            xml.Attribute ("Parent").Remove ();
            xml.Add (node.Nodes.Select (ToXml));
            return xml;
            }
        }

    public static partial class ImportXML
        {
        /// <summary>Adds the nodes of the trees found in an XML file to the active file, replacing nodes of the same path.</summary>
        public static void ProcessImportFile (string fileName, List<ECXDataTree> trees)
            {
            XDocument document = XDocument.Load (fileName);
            foreach (ECXDataTree tree in trees)
                {
                DgnFileEntry file = tree.CurrentFile;
                if (null == file || file.IsReadOnly)
                    continue;
                foreach (XElement xmlTree in document.Root.Elements ("DataTree").Where (t => string.Equals ((string)t.Attribute ("Name"), tree.TreeName, StringComparison.OrdinalIgnoreCase)))
                    foreach (XElement node in xmlTree.Elements ("Node"))
                        Import (node, file);
                }
            }

        private static void Import (XElement xml, IECXDataTreeNodeCollectionOwner parent)
            {
            string name = (string)xml.Attribute ("Name");
            ECXDataTreeNode node = parent.Nodes.FirstOrDefault (n => string.Equals (n.Name, name, StringComparison.CurrentCultureIgnoreCase));
            if (null == node)
                {
                node = new ECXDataTreeNode (name, (bool?)xml.Attribute ("AllowChildren") ?? false, parent);
                parent.Nodes.Add (node);
                }
            node.SortValue = (int?)xml.Attribute ("SortValue") ?? 0;
            node.ReadInstances (xml);
            node.WriteToDesignFile ();
            foreach (XElement child in xml.Elements ("Node"))
                Import (child, node);
            }
        }
    }
