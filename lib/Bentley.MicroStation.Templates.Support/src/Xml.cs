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

namespace Bentley.MicroStation.Templates.Support
    {
    public static partial class ExportXML
        {
        /// <summary>Writes an HTML report of the active file's nodes of the trees (all trees when none are given): per tree, its nodes by path with their property values.</summary>
        public static void GenerateHTMLReport (string fileName, List<ECXDataTree> trees)
            {
            if (null == trees)
                trees = TemplateExtensionManager.DataTrees.Values.ToList ();
            XElement body = new XElement ("body");
            foreach (ECXDataTree tree in trees)
                {
                body.Add (new XElement ("h2", tree.TreeName));
                XElement table = new XElement ("table", new XAttribute ("border", 1));
                if (null != tree.CurrentFile)
                    foreach (ECXDataTreeNode node in tree.CurrentFile.AllNodes ())
                        table.Add (new XElement ("tr", new XElement ("td", node.FullPath),
                            new XElement ("td", string.Join ("; ", node.ECInstanceList.SelectMany (i => i.ClassDefinition.Where (p => !i[p.Name].IsNull)
                                .Select (p => p.Name + "=" + i[p.Name].StringValue))))));
                body.Add (table);
                }
            new XDocument (new XElement ("html", new XElement ("head", new XElement ("title", "Data tree report")), body)).Save (fileName);
            }

        /// <summary>Asks for the report's file, then writes it.</summary>
        public static void ProcessGenerateReport (string title, List<ECXDataTree> trees)
            {
            using (System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog { Title = title, Filter = "HTML|*.htm;*.html" })
                if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog ())
                    GenerateHTMLReport (dialog.FileName, trees);
            }
        }
    }
