using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.Xml.Linq;
using System.Reflection;
using System.ComponentModel;
using System.Drawing.Design;

using Bentley.ECObjects.Instance;

using Bentley.Units.Core;

using Bentley.DesignSync.Interfaces;
using Bentley.DesignSync.Controls.Differencing;
using Bentley.ECObjects.Schema;

namespace Bentley.DesignSync.Controls
{
    /// <summary>
    /// Xml Control to be created in someone's data grid view.
    /// </summary>
    public class XmlControlDataGridViewHost : UserControl
    {
        #region Fields

        /// <summary>
        /// Textbox control of the property value
        /// </summary>
        private TextBox m_textBox;

        /// <summary>
        /// Drop down of the treeview that appears.
        /// </summary>
        private ToolStripDropDown m_popup;

        /// <summary>
        /// Button that when clicked displays the drop down.
        /// </summary>
        private Button m_button;

        /// <summary>
        /// DataGridView that the XmlControlDataGridViewHost is going to live in
        /// </summary>
        private DataGridView m_dataGridView;

        /// <summary>
        /// The display mode of the xml control.
        /// </summary>
        private DifferencingControlDisplayMode m_displaymode;

        /// <summary>
        /// ResourceManager to be used to get the messages from the resource file.
        /// </summary>
        private System.Resources.ResourceManager m_resourceManager;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public XmlControlDataGridViewHost()
        {
            // get the resource manager from this assembly.
            m_resourceManager = new System.Resources.ResourceManager("Bentley.DesignSync.Controls.XmlControlDataGridViewHost", Assembly.GetExecutingAssembly());

            // Panel that will be the parent of the two controls
            Panel panel = new Panel();
            // text box that will display the value of the property
            m_textBox = new TextBox();
            m_textBox.Dock = DockStyle.Fill;
            m_textBox.ReadOnly = true;

            // button that when pressed will display the popup.
            m_button = new Button();
            // The button is square and as tall as the text box, so its size follows the text box
            // font height at construction time.
            m_button.Size = new Size(m_textBox.Height, m_textBox.Height);
            m_button.Image = global::Bentley.DesignSync.Controls.Resources.Icons.arrow_down;
            m_button.Dock = DockStyle.Right;

            // The text box is added before the button so the button, docked right, takes its edge
            // first and the filling text box gets the remaining width; reversing the order lets
            // the text box cover the button.
            panel.Controls.Add(m_textBox);
            panel.Controls.Add(m_button);

            panel.Dock = DockStyle.Fill;
            this.Controls.Add(panel);

            //attach button_Click() method to the button's click event
            m_button.Click += button_Click;
        }

        #endregion

        private System.Resources.ResourceManager Resources
        {
            get
            {
                return m_resourceManager;
            }
        }

        public Button PopupButton
        {
            get { return m_button; }
        }

        #region Methods

        /// <summary>
        /// This method sets the BackColor and ForeColor of the row to indicate it has been modified.
        /// </summary>
        /// <param name="treeGridNode"></param>
        private static void DisplayRowModified(AdvancedDataGridView.TreeGridNode treeGridNode)
        {
            // Columns are fixed by position: 0 is the name, 1 the new value and 2 the old value,
            // matching the order in which the popup adds its columns.
            DataGridViewCell cell = treeGridNode.Cells[0];
            cell.Style.ForeColor = Color.Blue;
            // new value column
            treeGridNode.Cells[1].Style.ForeColor = Color.Blue;
            // old value column
            treeGridNode.Cells[2].Style.ForeColor = Color.Blue;
        }

        /// <summary>
        /// This method determines if the xmlnode has child elements.
        /// </summary>
        /// <param name="parentNode">The xml node</param>
        /// <returns>true if parent has child elements,false otherwise</returns>
        private static bool HasChildElements(XmlNode parentNode)
        {
            // Only element children count; text, whitespace or comment children alone leave a node
            // treated as a leaf whose inner text is shown.
            foreach (XmlNode node in parentNode.ChildNodes)
            {
                if (node is XmlElement)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// This method creates an XmlDocument out of the ECStruct property values by calling GetXmlString to get the
        /// Xml string representation. and then calls CreateDocument(string) to create the xml document.
        /// </summary>
        /// <param name="propValue">The ECStruct Property value</param>
        /// <returns>An XmlDocument that represents the ECStructProperty Value.</returns>
        private static XmlDocument CreateDocument(IECPropertyValue propValue)
        {
            // get the Xml string and create the XmlDocument.
            string xmlString = GetXmlString(propValue);
            return CreateDocument(xmlString);
        }

        /// <summary>
        /// This method generates an xmlstring which will be used to build an XmlDocument. The xmlstring generated is xml compliant.
        /// The xml that is generated will not be indented or aligned, but it will be well formed.
        /// </summary>
        /// <param name="propValue">The propertyValue that we want to display.</param>
        /// <returns>The xml string that represents the input Property Value.</returns>
        private static string GetXmlString(IECPropertyValue propValue)
        {
            // A null value gives an empty string, which later fails to parse and yields an empty
            // document with no root, so the tree shows nothing for that side.
            if (null == propValue)
                return string.Empty;

            string xml = string.Empty;
            var prop = propValue.Property;
            var propertyDisplayName = prop.DisplayLabel ?? prop.Name;
            string paddedUnitLabel = string.Empty;

            // current selected units
            Bentley.Units.Core.Unit unit = null;
            Bentley.Units.Core.UnitSpecification unitSpec = Utilities.GetUnitSpec(propValue);

            if (null != unitSpec) 
                unit = unitSpec.Unit;
             
            // Primitive scalars become <accessString><Value>text</Value></accessString>, so the
            // tree shows the property name with one Value child under it.
            if (!(propValue.Type is ECClass) && !(propValue.Type is ECArrayType))
            {
                // Access strings may contain characters illegal in XML names, so they are encoded;
                // the same encoded name must appear in both documents for the xpath lookups to
                // match.
                string nodeName = XmlConvert.EncodeName(propValue.AccessString);

                // wrap the value string in xml element with a Value tag.
                XElement propNameNode = new XElement(nodeName, new XElement(DiffResources.VALUE_STRING, new XText(propValue.XmlStringValue)));
                xml = propNameNode.ToString();
            }
            else
            {
                // Only primitive arrays are rebuilt here; struct values and struct arrays use the
                // property's own XmlStringValue as is.
                if (Bentley.ECObjects.Schema.ECTypeHelper.IsPrimitiveArray(propValue.Type))
                {
                    // Item xml tag.
                    string itemTag = DiffResources.ITEM_STRING;
                    string propNameTag = XmlConvert.EncodeName(propValue.AccessString);

                    // Value is an array, so we need to wrap all
                    // the values with individual Item tags.
                    IECArrayValue arrayValue = propValue as IECArrayValue;

                    XElement propNameNode = new XElement(propNameTag);
                    propNameNode.Add(new XAttribute("displayLabel", propertyDisplayName));

                    // Each item becomes an Item element labelled "Item 0", "Item 1" and so on, so
                    // three values give three sibling Item nodes that are later matched by
                    // position.
                    for (int i = 0; i < arrayValue.Count; i++)
                    {
                        string tempValue = arrayValue[i].XmlStringValue;

                        // if units not present this method just returns the value so if values exist or not
                        // should be fine.
                        if (null != unit && Bentley.ECObjects.Schema.ECTypeHelper.IsDouble(arrayValue[i].Type))
                        {
                            tempValue = Utilities.ConvertFromStorageToDisplayUnits(unitSpec, arrayValue[i], ref unit);
                        }

                        // Once a unit label is set it stays for the rest of the loop, so later
                        // items also get the suffix, for example "2.5 m".
                        if (null != unit && StandardUnits.NONE != unit)
                            paddedUnitLabel = unit.ShortLabel;

                        string valueToDisplay = string.IsNullOrEmpty(paddedUnitLabel) ? tempValue : string.Format("{0} {1}", tempValue, paddedUnitLabel);

                        string dispLabel = itemTag + " " + i;

                        XElement nameNode = new XElement(itemTag);
                        nameNode.Add(new XAttribute("displayLabel", dispLabel));
                        nameNode.Add(new XText(valueToDisplay));

                        propNameNode.Add(nameNode);
                    }

                    xml = propNameNode.ToString();
                }
                else
                    xml = propValue.XmlStringValue;
            }

            return xml;
        }

        /// <summary>
        /// This method creates the XmlDocument for the xmlstring passed in.
        /// </summary>
        /// <param name="xmlString">The xmlString</param>
        /// <returns>The XmlDocument for the xmlstring passed in.</returns>
        private static XmlDocument CreateDocument(string xmlString)
        {
            // An empty or malformed string leaves the document without a root, and every caught
            // exception returns that empty document instead of throwing.
            XmlDocument xmlDoc = new XmlDocument();
            XmlDocumentFragment xmlFrag = xmlDoc.CreateDocumentFragment();

            try
            {
                xmlFrag.InnerXml = xmlString;
                xmlDoc.AppendChild(xmlFrag);
            }
            catch (XmlException)
            {
                return xmlDoc;
            }
            catch (InvalidOperationException)
            {
                return xmlDoc;
            }
            catch (ArgumentException)
            {
                return xmlDoc;
            }

            // The declaration is inserted only after a successful parse, placed ahead of the root
            // element.
            XmlDeclaration xmlDeclaration = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            xmlDoc.InsertBefore(xmlDeclaration, xmlDoc.DocumentElement);

            return xmlDoc;
        }

        /// <summary>
        /// This method is used to build the tree grid view in the stand popup grid control. It takes in the three xmldocuments
        /// and a treegridview to populate.
        /// </summary>
        /// <param name="baseDoc">basedoc is the one that contains all path names</param>
        /// <param name="newDoc">newvalue xmldocument</param>
        /// <param name="oldDoc">oldvalue xmldocument</param>
        /// <param name="treeGridView">the treegridview to populate.</param>
        private void BuildTreeGridView(XmlDocument baseDoc, XmlDocument newDoc, XmlDocument oldDoc, AdvancedDataGridView.TreeGridView treeGridView)
        {
            XmlElement root = baseDoc.DocumentElement;

            // A document with no root adds no rows at all.
            if (null != root)
            {
                // create the root node in the grid.
                AdvancedDataGridView.TreeGridNode rootNode = XmlControlDataGridViewHost.AddTreeGridNode(treeGridView, root);

                if (root.HasChildNodes)
                {
                    // start parsing the documents.
                    string xpath = Path.AltDirectorySeparatorChar.ToString() + root.Name;
                    ParseNodes(root.ChildNodes, newDoc, oldDoc, rootNode, xpath);
                }
            }
        }

        /// <summary>
        /// This method is a recursive method that parses the xmldoc and obtains the values of the different nodes
        /// from the newDoc and oldDoc. This method also displays the changed values in different color
        /// in the treegridview.
        /// </summary>
        /// <param name="newList">The child nodes of the xml doc.</param>
        /// <param name="newDocument">The newdocument.</param>
        /// <param name="oldDocument">The old document.</param>
        /// <param name="parentNode">A treeGridNode which holds the base element.</param>
        /// <param name="path">The xpath to get to the new treeGirdnode from the parent that is being passed in.</param>
        private void ParseNodes(XmlNodeList newList, XmlDocument newDocument, XmlDocument oldDocument, AdvancedDataGridView.TreeGridNode parentNode, string path)
        {
            // Elements are first looked up with a positional index; once an indexed lookup finds
            // nothing in either document, indexing is turned off for the remaining siblings at
            // this level.
            bool parsingArray = true;
            Dictionary<string, int> arrayXPath = new Dictionary<string, int>();

            for (int i = 0; i < newList.Count; i++)
            {
                XmlNode xmlNode = newList[i];
                string xpath = path + Path.AltDirectorySeparatorChar + xmlNode.Name;
                string xpathIndexed = xpath;

                XmlElement xmlElement = xmlNode as XmlElement;

                if (null != xmlElement)
                {
                    AdvancedDataGridView.TreeGridNode curNode = AddTreeGridNode(parentNode, xmlElement);

                    // Elements with no text at all get a row but no value lookup or coloring;
                    // their children are still visited.
                    if (!string.IsNullOrEmpty(xmlElement.InnerText))
                    {
                        // ArrayTesting
                        if (parsingArray)
                        {
                            int arrayCount = 0;

                            // The counter is per element name, so repeated Item siblings get
                            // "/P/Item[1]", "/P/Item[2]" and so on, matching the nth same-named
                            // node in each document.
                            if (!arrayXPath.TryGetValue(xpath, out arrayCount))
                                arrayXPath.Add(xpath, arrayCount);

                            // increment register
                            arrayCount++;

                            // set register in dictionary
                            arrayXPath[xpathIndexed] = arrayCount;

                            // xpath for (new) Array Value
                            xpathIndexed = xpath + "[" + arrayCount + "]";
                        }

                        XmlNode newDocNode = newDocument.SelectSingleNode(xpathIndexed);
                        XmlNode oldDocNode = oldDocument.SelectSingleNode(xpathIndexed);

                        if (null == newDocNode && null == oldDocNode)
                        {
                            parsingArray = false;
                            xpathIndexed = xpath;

                            newDocNode = newDocument.SelectSingleNode(xpathIndexed);
                            oldDocNode = oldDocument.SelectSingleNode(xpathIndexed);
                        }                        

                        // ArrayTesting

                        if (null != newDocNode && newDocNode is XmlElement)
                        {
                            // new value column
                            DataGridViewCell cell = curNode.Cells[1];

                            // Only leaf elements show a value; a node with child elements leaves
                            // its cell empty since its children get their own rows.
                            if (!HasChildElements(newDocNode))
                            {
                                cell.Value = newDocNode.InnerText;
                            }
                        }

                        if (null != oldDocNode && oldDocNode is XmlElement)
                        {
                            // old value column
                            DataGridViewCell cell = curNode.Cells[2];

                            if (!HasChildElements(oldDocNode))
                            {
                                cell.Value = oldDocNode.InnerText;
                            }
                        }

                        // color things here.
                        if ((null != oldDocNode) && (null != newDocNode))
                        {
                            // compare date and if they are not equal color the name
                            if (string.Compare(oldDocNode.InnerText, newDocNode.InnerText) != 0)
                                DisplayRowModified(curNode);
                        }
                        else if ((null != oldDocNode) || (null != newDocNode))
                        {
                            DisplayRowModified(curNode);
                        }
                    }
                    // Recursion uses the indexed path so children of the second Item resolve under
                    // "Item[2]" rather than the first match.
                    if (xmlElement.HasChildNodes)
                    {
                        ParseNodes(xmlElement.ChildNodes, newDocument, oldDocument, curNode, xpathIndexed);
                    }
                }
            }
        }

        /// <summary>
        /// This method adds a new tree grid node to the treegridview from the xmlelement.
        /// </summary>
        /// <param name="treeGridView">TreeGridview to add the treegridnode to</param>
        /// <param name="xmlElement">The xmlelement object</param>
        /// <returns>the newly created </returns>
        private static AdvancedDataGridView.TreeGridNode AddTreeGridNode(AdvancedDataGridView.TreeGridView treeGridView, XmlElement xmlElement)
        {
            string displayLabel = GetTreeGridNodeDisplayLabel(xmlElement);
            AdvancedDataGridView.TreeGridNode newNode = treeGridView.Nodes.Add(displayLabel);

            return newNode;
        }

        /// <summary>
        /// This method adds a new tree grid node to the treegridview from the xmlelement.
        /// </summary>
        /// <param name="treeGridNode">The parent treegridnode</param>
        /// <param name="xmlElement">The xmlelement object</param>
        /// <returns>the newly created </returns>
        private static AdvancedDataGridView.TreeGridNode AddTreeGridNode(AdvancedDataGridView.TreeGridNode treeGridNode, XmlElement xmlElement)
        {
            string displayLabel = GetTreeGridNodeDisplayLabel(xmlElement);
            AdvancedDataGridView.TreeGridNode newNode = treeGridNode.Nodes.Add(displayLabel);

            return newNode;
        }

        /// <summary>
        /// This method gets the displaylabel from the xmlelement.
        /// </summary>
        /// <param name="xmlElement">The xmlelement object</param>
        /// <returns>The name of the node to be displayed.</returns>
        private static string GetTreeGridNodeDisplayLabel(XmlElement xmlElement)
        {
            string displayLabel = string.Empty;
            // The displayLabel attribute set while building array XML takes precedence; without it
            // the element name is shown.
            XmlNode displayLabelNode = xmlElement.Attributes["displayLabel"];
            if (null != displayLabelNode && !string.IsNullOrEmpty(displayLabelNode.Value))
                displayLabel = displayLabelNode.Value;

            if (string.IsNullOrEmpty(displayLabel))
                displayLabel = xmlElement.Name;

            return displayLabel;
        }

        #region eventhandlers

        /// <summary>
        /// Event handler that gets called when the button is clicked.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            // Clicks without a current cell or on a header row do nothing.
            if (null == OwnerDataGridView.CurrentCell)
                return;

            DataGridViewCell curCell = OwnerDataGridView.CurrentCell;

            int curRow = curCell.RowIndex;

            if (curRow < 0)
                return;

            IHostAppDifferencingControl host = null;
            PropertiesTabPagePlugin plugin = OwnerDataGridView.Tag as PropertiesTabPagePlugin;

            if (null != plugin)
            {
                // The display mode is refreshed from the plugin on every click, so it reflects the
                // current mode when the headers are chosen.
                m_displaymode = plugin.DisplayMode;
                host = plugin.HostAppDifferencingControl;
            }

            // get the default source object set.
            if (null == plugin || null == plugin.SelectedECKeys || plugin.SelectedECKeys.Count < 1)
                return;

            ECKey key = plugin.SelectedECKeys[0] as ECKey;

            if (null == key)
                return;

            ISourceObjectSet srcObjs = plugin.SourceObjectSet;

            IECInstance instance = srcObjs.GetInstance(key);

            if (null == instance)
                return;

            //
            // Create a ToolStrip drop-down to display the tree structure
            //
            m_popup = new ToolStripDropDown();
            m_popup.AutoSize = true;

            UserControl userControl = new UserControl();
            userControl.AutoScaleMode = AutoScaleMode.Dpi;

            Panel newHolderPanel = new Panel();
            newHolderPanel.Padding = new Padding(5, 5, 5, 5);
            newHolderPanel.Dock = DockStyle.Fill;

            // create the tree grid view
            AdvancedDataGridView.TreeGridView treeGridView = new AdvancedDataGridView.TreeGridView();
            treeGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            treeGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            treeGridView.MultiSelect = false;
            treeGridView.Name = "ecStructGridWiew";
            treeGridView.RowHeadersVisible = false;
            treeGridView.RowTemplate.Height = 24;
            treeGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            treeGridView.Dock = DockStyle.Fill;

            // get the old/new propertyvalues from the current row.
            DataGridViewRow curRow2 = OwnerDataGridView.CurrentRow;
            DataGridViewCell newValueCell = curRow2.Cells["PropertyNewValue"];
            DataGridViewCell oldValueCell = curRow2.Cells["PropertyOldValue"];
            IECPropertyValue newPropertyValue = newValueCell.Tag as IECPropertyValue;
            IECPropertyValue oldPropertyValue = oldValueCell.Tag as IECPropertyValue;

            // see if the host provides the xmldocument for the property value objects.
            // if not the document is created here.
            System.Xml.XmlDocument newXmlDocument = null;
            System.Xml.XmlDocument oldXmlDocument = null;

            // A document supplied by the host takes precedence; the generic XML is built only when
            // the host returns none.
            if (null != host)
            {
                if (null != newPropertyValue)
                {
                    newXmlDocument = host.GetPropertyObjectTreeViewContent(newPropertyValue);
                }

                if (null != oldPropertyValue)
                {
                    oldXmlDocument = host.GetPropertyObjectTreeViewContent(oldPropertyValue);
                }
            }

            if (null == newXmlDocument)
            {
                newXmlDocument = CreateDocument((IECPropertyValue)newValueCell.Tag);
            }

            if (null == oldXmlDocument)
            {
                oldXmlDocument = CreateDocument((IECPropertyValue)oldValueCell.Tag);
            }

            // create the datagridview column and set the information
            AdvancedDataGridView.TreeGridColumn name = new AdvancedDataGridView.TreeGridColumn();
            DataGridViewTextBoxColumn newValue = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn oldValue = new DataGridViewTextBoxColumn();

            name.Name = "nameColumn";
            name.HeaderText = Resources.GetString("NameColumnText");
            name.SortMode = DataGridViewColumnSortMode.NotSortable;

            newValue.Name = "newValueColumn";
            string columnText = "NewValueColumnText";
            if (m_displaymode == DifferencingControlDisplayMode.RevisionData)
            {
                columnText = "ValueColumnText";
            }
            newValue.HeaderText = Resources.GetString(columnText);
            newValue.SortMode = DataGridViewColumnSortMode.NotSortable;

            oldValue.HeaderText = Resources.GetString("OldValueColumnText");
            oldValue.Name = "oldValueColumn";
            oldValue.SortMode = DataGridViewColumnSortMode.NotSortable;

            // In full object mode only one value column is shown, headed as a plain value.
            if (m_displaymode == DifferencingControlDisplayMode.RevisionData)
            {
                oldValue.Visible = false;
            }

            treeGridView.Columns.AddRange(name, newValue, oldValue);

            // The clicked column decides which document drives the rows; the other side is only
            // looked up by path, so nodes present only there do not appear.
            if (object.ReferenceEquals(curCell, newValueCell))
            {
                BuildTreeGridView(newXmlDocument, newXmlDocument, oldXmlDocument, treeGridView);
            }
            else
            {
                BuildTreeGridView(oldXmlDocument, newXmlDocument, oldXmlDocument, treeGridView);
            }

            newHolderPanel.Controls.Add(treeGridView);
            userControl.Controls.Add(newHolderPanel);

            userControl.ClientSize = new Size(700, 300);
            userControl.MinimumSize = new Size(700, 300);

            //
            // Show the drop-down right below the cell
            //
            DataGridViewCell cell = OwnerDataGridView.CurrentRow.Cells["PropertyNewValue"];
            // The popup is anchored under the new value cell of the current row regardless of
            // which value cell was clicked, 2 pixels below it.
            Rectangle r = OwnerDataGridView.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
            r.Y = r.Top + r.Height + 2;

            // add the host and the usercontrol to the popup
            ToolStripControlHost toolHost = new ToolStripControlHost(userControl);
            toolHost.Dock = DockStyle.Fill;
            m_popup.Items.Add(toolHost);

            // The cell rectangle is in grid client coordinates and must be converted to screen
            // coordinates before showing the dropdown.
            r.Location = OwnerDataGridView.PointToScreen(r.Location);
            m_popup.Show(r.X, r.Y);
        }

        #endregion

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets and Sets the Parent DataGridView of the Panel
        /// </summary>
        public virtual DataGridView OwnerDataGridView
        {
            get
            {
                return m_dataGridView;
            }
            set
            {
                m_dataGridView = value;
            }
        }

        /// <summary>
        /// Gets or Sets the value of the text box.
        /// </summary>
        public string Value
        {
            get
            {
                return m_textBox.Text;
            }
            set
            {
                m_textBox.Text = value;
            }
        }

        #endregion Properties
    }
}
