/*
 * Turns a selection of tree nodes into one XML string, for example for copying between lists. The
 * caller creates the object with a description that becomes the root element name, passes the
 * nodes to LoadFromECXDataNodeNodes, then reads XmlNodeData; ContainsLeafNodes is updated during
 * the same pass. Each node is handled by its kind: toolbox entries, nodes whose Tag holds an
 * ECXDataTreeNode, and menu entries. A generic toolbox container gets a new ToolContainer EC
 * instance with its children's export XML nested inside it.
 */
using System;
using System.IO;
using System.Xml;

using Bentley.General;

using System.Collections;

using Bentley.MicroStation;
using Bentley.MicroStation.Templates.Support;

//-------------------------------------------------------------------------------

// ECOBJECTS BELOW:
using Bentley.ECObjects;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

using System.Windows.Forms;

namespace Bentley.MicroStation.Templates
{
    /// <summary>
    /// Holds only string and bool fields, so the attribute covers its whole state.
    /// </summary>
    [Serializable]
    public class ClipBoardNodeData
    {
        /// <summary>
        /// Once true it stays true for the rest of a load and across later loads, since the load
        /// never resets it.
        /// </summary>
        private bool m_ContainsLeafNodes = false;
        private string m_XmlNodeData = string.Empty;
        private string m_DataDescription = string.Empty;
        private string m_SourceDgnLib = string.Empty;

        /// <summary>
        /// The description later becomes the root element name, so it must be a valid XML name.
        /// </summary>
        public ClipBoardNodeData (string dataDescription)
        {
            m_DataDescription = dataDescription;
        }

        public ClipBoardNodeData (string dataDescription, string xmlNodeData)
        {
            m_DataDescription = dataDescription;
            m_XmlNodeData = xmlNodeData;
        }

        public string DataDescription
        {
            get { return m_DataDescription; }
            set { m_DataDescription = value; }
        }

        public string SourceDgnLib
        {
            get { return m_SourceDgnLib; }
            set { m_SourceDgnLib = value; }
        }

        public string XmlNodeData
        {
            get { return m_XmlNodeData; }
            set { m_XmlNodeData = value; }
        }
        
        public bool ContainsLeafNodes
        {
            get { return m_ContainsLeafNodes; }
            set { m_ContainsLeafNodes = value; }
        }

        public void LoadFromECXDataNodeNodes (IList dataTreeNodes)
        {
            MemoryStream memoryStream = new MemoryStream();
            XmlTextWriter xmlWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.Unicode);
            xmlWriter.Formatting = Formatting.None;

            // Every node's XML goes under one root element; a description of "Tools" gives
            // <Tools>…</Tools>.
            xmlWriter.WriteStartElement (m_DataDescription);

            foreach (TreeNode treeNode in dataTreeNodes)
            {
                ECXDataTreeNode dataTreeNode = null;

                // Toolbox entries are tested first, so their Tag is never consulted.
                if (treeNode is ToolBoxEntryNode)
                {
                    ToolBoxEntryNode toolBoxEntryNode = treeNode as ToolBoxEntryNode;

                    // Generic item and generic container entries do not count as leaves; any other
                    // toolbox entry type sets the flag.
                    if (null != toolBoxEntryNode && !m_ContainsLeafNodes)
                        m_ContainsLeafNodes = (toolBoxEntryNode.NodeType == ToolBoxEntryNodeType.GenericItemEntry || toolBoxEntryNode.NodeType == ToolBoxEntryNodeType.GenericContainerEntry) ? false : true;

                    // A generic container is written as a NodeData element holding a new
                    // ToolContainer instance built from the base UI class, followed by the export
                    // XML of its direct children.
                    if (toolBoxEntryNode.NodeType == ToolBoxEntryNodeType.GenericContainerEntry)
                    {
                        IECSchema schema = TemplateExtensionManager.GetSchemaByClassName (BaseUIExtender.BaseClassName);
                        IECClass iecClass = schema.GetClass (BaseUIExtender.BaseClassName);
                        IECInstance instance = null;   

                        instance = iecClass.CreateInstance ();

                        instance[ "UIType"].StringValue = "ToolContainer";
                        instance["ToolContainer.Dimension"].IntValue = 0;

                        xmlWriter.WriteStartElement("NodeData");
                        xmlWriter.WriteAttributeString("name", treeNode.Text);
                        xmlWriter.WriteAttributeString("allowChildren", "true");

                        ECInstanceXmlStringWriter ecxmlWriter = new ECInstanceXmlStringWriter();

                        xmlWriter.WriteStartElement("ECXAttrData");
                        xmlWriter.WriteRaw(ecxmlWriter.Serialize(instance));
                        xmlWriter.WriteEndElement();

                        if (treeNode.GetNodeCount (false) > 0)
                        {
                            foreach (TreeNode childNode in treeNode.Nodes)
                            {
                                // The direct cast requires every child to be a ToolBoxEntryNode;
                                // any other node type throws InvalidCastException.
                                ToolBoxEntryNode childToolBoxEntryNode = (ToolBoxEntryNode) childNode;

                                ECXDataTreeNode childDataTreeNode = childToolBoxEntryNode.DataTreeNode;

                                if (null != childDataTreeNode)
                                    childDataTreeNode.GenerateExportXML(xmlWriter, false, true);
                            }
                        }        
                        // Closed after the children are written, so their XML is nested inside
                        // this NodeData element.
                        xmlWriter.WriteEndElement();
                    }
                    else
                    {
                        dataTreeNode = toolBoxEntryNode.DataTreeNode;
                        if (null != dataTreeNode)
                            dataTreeNode.GenerateExportXML (xmlWriter, false, true);
                    }
                }
                else if (null != treeNode.Tag)
                {
                    dataTreeNode = treeNode.Tag as ECXDataTreeNode;

                    // A tagged node counts as a leaf when its data node does not allow children.
                    if (null != dataTreeNode && !m_ContainsLeafNodes)
                        m_ContainsLeafNodes = (dataTreeNode.AllowChildren == false) ? true : false;

                    if (null != dataTreeNode)
                        dataTreeNode.GenerateExportXML (xmlWriter, false, true);
                }
                else if (treeNode is MenuEntryNode)
                {
                    MenuEntryNode menuEntryNode = treeNode as MenuEntryNode;

                    if (null != menuEntryNode && !m_ContainsLeafNodes)
                        m_ContainsLeafNodes = (menuEntryNode.NodeType == MenuEntryNodeType.GenericItem || menuEntryNode.NodeType == MenuEntryNodeType.Menu || menuEntryNode.NodeType == MenuEntryNodeType.GenericContainer) ? true : false;

                    dataTreeNode = menuEntryNode.DataTreeNode;
                    if (null != dataTreeNode)
                        dataTreeNode.GenerateExportXML (xmlWriter, false, true);
                }
            }
            xmlWriter.WriteEndElement ();
            xmlWriter.Flush();

            // Rewinds the stream to its start; otherwise ReadToEnd would begin at the end of the
            // written data and return an empty string.
            memoryStream.Seek(0,SeekOrigin.Begin);

            using ( StreamReader streamReader = new StreamReader (memoryStream))
            {
                m_XmlNodeData = streamReader.ReadToEnd();

                // The writer is closed only after the text has been read; leaving the using block
                // then disposes the reader and the memory stream.
                xmlWriter.Close();
            }
        }

    }
}
