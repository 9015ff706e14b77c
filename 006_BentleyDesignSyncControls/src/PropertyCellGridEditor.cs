/*
 * Shows one EC property value inside a drop-down grid as a tree, and marks which parts differ
 * between a new and an old value. Initialize turns both values into XML documents, which come from
 * the host differencing control or, when the host returns null, are built here from the value.
 * ParseNodes then walks one document and creates a PropertyValueSet row for each element. It looks
 * up each element's path in both documents to fill the new and old value cells and the status.
 * Each row carries an Index and a ParentIndex, and CreateEditorElement's self-reference relation
 * uses them to nest the rows. RowFormatting colors the rows, and BeginEdit hooks the drop-down so
 * the host can ask for every row to be expanded.
 */
using System.Xml;
using Bentley.DesignSync.Controls.Differencing;
using Bentley.DesignSync.Interfaces;
using Bentley.ECExchange.Differencing;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.Units.Core;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Telerik.WinControls;
using Telerik.WinControls.Data;
using Telerik.WinControls.Enumerations;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace Bentley.DesignSync.Controls
    {
    internal class PropertyCellGridEditor : GridEditor
        {
        /// <summary>
        /// These are the columns' unique names; the Index and ParentIndex columns are hidden and
        /// exist only so the grid can build the row hierarchy.
        /// </summary>
        private const string PROPERTY_NAME_COLUMNNAME = "PropertyName";
        private const string PROPERTY_NEWVALUE_COLUMNNAME = "PropertyNewValue";
        private const string PROPERTY_OLDVALUE_COLUMNNAME = "PropertyOldValue";
        private const string INDEX_COLUMNNAME = "Index";
        private const string PARENTINDEX_COLUMNNAME = "ParentIndex";
        /// <summary>
        /// This records whether the RowFormatting handler is attached, so that enabling twice never
        /// attaches the handler a second time.
        /// </summary>
        private bool m_objectGridEventsSubscribed;
        /// <summary>
        /// This list is the grid's data source; each row's Index equals its position in the list,
        /// because CreatePropertyValueSet takes the current Count before adding.
        /// </summary>
        private List<PropertyValueSet> m_propertyValueSetList;
        private IHostAppDifferencingControl m_hostAppDiffControl;
        /// <summary>
        /// This value is handed to the host when the drop-down opens: the new value by default, or
        /// the old value when compareNewToOld is set.
        /// </summary>
        private IECPropertyValue m_propertyValue;
        #region Public Methods

        public PropertyCellGridEditor()
            {
            }

        public void Initialize(IHostAppDifferencingControl hostAppDiffControl, PropertyGridDataItem propertyGridDataItem, bool compareNewToOld, DifferencingControlDisplayMode displayMode)
            {
            // If either argument is null, the method does nothing: the grid keeps no data source
            // and no handlers are attached.
            if (hostAppDiffControl == null || null == propertyGridDataItem)
                {
                return;
                }

            RadGridView gridView = (RadGridView)GridView;
            if (null == gridView)
                return;

            //set work member variables
            m_hostAppDiffControl = hostAppDiffControl;
            m_propertyValue = propertyGridDataItem.NewPropertyValue.ECPropertyValue;
            if (compareNewToOld)
                m_propertyValue = propertyGridDataItem.OldPropertyValue.ECPropertyValue;

            // Initialize the data source for this editor
            this.m_propertyValueSetList = new List<PropertyValueSet>();
            // Either side may be null, for example when a property exists in only one revision;
            // CreateDocument then gives that side an empty document.
            IECPropertyValue newPropertyValue = propertyGridDataItem.NewPropertyValue.ECPropertyValue;
            IECPropertyValue oldPropertyValue = propertyGridDataItem.OldPropertyValue.ECPropertyValue;

            XmlDocument newDocument = null;
            XmlDocument oldDocument = null;
            if (newPropertyValue != null)
                newDocument = hostAppDiffControl.GetPropertyObjectTreeViewContent(newPropertyValue);
            if (oldPropertyValue != null)
                oldDocument = hostAppDiffControl.GetPropertyObjectTreeViewContent(oldPropertyValue);

            // Documents the host did not supply are built locally; when parsing fails they stay
            // empty, so path lookups in them simply find nothing.
            if (newDocument == null)
                newDocument = CreateDocument(newPropertyValue);
            if (oldDocument == null)
                oldDocument = CreateDocument(oldPropertyValue);

            if (displayMode == DifferencingControlDisplayMode.RevisionData)
                {
                // In SideBySide mode, only one column is shown with a header of 'Value'
                gridView.MasterTemplate.Columns[PROPERTY_NEWVALUE_COLUMNNAME].HeaderText = DiffResources.VALUE_STRING;
                gridView.MasterTemplate.Columns[PROPERTY_OLDVALUE_COLUMNNAME].IsVisible = false;
                }

            // The base document decides which rows exist, and both documents are still searched
            // for values: with compareNewToOld the tree follows the new value, otherwise it
            // follows the old one.
            if (compareNewToOld)
                PopulateDataSource(newDocument, newDocument, oldDocument);
            else
                PopulateDataSource(oldDocument, newDocument, oldDocument);

            // Rows were added in pre-order (parent before children), so every ParentIndex refers
            // to an earlier row.
            gridView.DataSource = m_propertyValueSetList;
            SubscribeToObjectGridEvents(true);
            }

        // override begin edit so we can hook up button expand event
        public override void BeginEdit ()
            {
            base.BeginEdit();
            
            GridEditorElement editorElement = this.EditorElement as GridEditorElement;
            if (null == editorElement)
                return;

            // Removing the handler before adding it keeps one subscription each, even when
            // BeginEdit runs many times on the same editor.
            editorElement.Button.DropDownOpened -= new EventHandler(Button_DropDownOpened);
            editorElement.Button.DropDownOpened += new EventHandler(Button_DropDownOpened);

            editorElement.Button.DropDownClosed -= new EventHandler(Button_DropDownClosed);
            editorElement.Button.DropDownClosed += new EventHandler(Button_DropDownClosed);
            }
        #endregion

        #region Private Methods

        private void Button_DropDownOpened(object sender, EventArgs e)
            {
            // The host decides whether to expand; when it returns true, every level of the
            // self-referencing tree is opened.
            if (m_hostAppDiffControl.ExpandPropertyObjectTreeViewNodes(this.m_propertyValue))
                UtilitiesTelerik.ExpandAllRows(this.GridView.MasterTemplate, true);
            }

        private void Button_DropDownClosed(object sender, EventArgs e)
            {
            }

        private void gridView_RowFormatting(object sender, RowFormattingEventArgs e)
            {
            PropertyValueSet propValueSet = e.RowElement.Data.DataBoundItem as PropertyValueSet;
            if (null == propValueSet)
                return;

            // update the row data
            e.RowElement.ForeColor = Utilities.GetTextColorForDiffStatus(propValueSet.DifferencingStatus);
            }

        private void SubscribeToObjectGridEvents(bool enable)
            {
            RadGridView gridView = this.GridView as RadGridView;
            if (null == gridView)
                return;

            // Disabling always detaches the handler, while enabling attaches it only when the flag
            // says it is not already attached; the flag then takes the requested state.
            if (!enable)
                {
                gridView.RowFormatting -= new RowFormattingEventHandler(gridView_RowFormatting);
                }
            else if (!m_objectGridEventsSubscribed)
                {
                gridView.RowFormatting += new RowFormattingEventHandler(gridView_RowFormatting);
                }

            m_objectGridEventsSubscribed = enable;
            }

        protected override Telerik.WinControls.RadElement CreateEditorElement()
            {
            RadGridView gridView = new RadGridView();

            // setup columns and properties
            gridView.TableElement.BeginUpdate();

            gridView.MasterTemplate.Columns.Clear();

            // The second constructor argument is the data member path on PropertyValueSet, so the
            // two value columns show the DisplayValue of NewPropertyValue and of OldPropertyValue.
            gridView.MasterTemplate.Columns.Add(new GridViewTextBoxColumn(INDEX_COLUMNNAME));
            gridView.MasterTemplate.Columns.Add(new GridViewTextBoxColumn(PARENTINDEX_COLUMNNAME));
            gridView.MasterTemplate.Columns.Add(new GridViewTextBoxColumn(PROPERTY_NAME_COLUMNNAME, "Name"));
            gridView.MasterTemplate.Columns.Add(new GridViewTextBoxColumn(PROPERTY_NEWVALUE_COLUMNNAME, "NewPropertyValue.DisplayValue"));
            gridView.MasterTemplate.Columns.Add(new GridViewTextBoxColumn(PROPERTY_OLDVALUE_COLUMNNAME, "OldPropertyValue.DisplayValue"));

            gridView.MasterTemplate.Columns[PROPERTY_NAME_COLUMNNAME].HeaderText = DiffResources.NAME_STRING;
            gridView.MasterTemplate.Columns[PROPERTY_NEWVALUE_COLUMNNAME].HeaderText = DiffResources.NEWVALUE_STRING;
            gridView.MasterTemplate.Columns[PROPERTY_OLDVALUE_COLUMNNAME].HeaderText = DiffResources.OLDVALUE_STRING;

            // The columns are hidden only after EndUpdate, once the column set is complete.
            gridView.TableElement.EndUpdate(false);

            gridView.MasterTemplate.Columns[INDEX_COLUMNNAME].IsVisible = false;
            gridView.MasterTemplate.Columns[PARENTINDEX_COLUMNNAME].IsVisible = false;

            // setup data view
            gridView.Relations.AddSelfReference(gridView.MasterTemplate, INDEX_COLUMNNAME, PARENTINDEX_COLUMNNAME);
            gridView.TableElement.ShowSelfReferenceLines = true;

            // setup behaviors
            gridView.AllowAddNewRow = false;
            gridView.AllowDeleteRow = false;
            // The editor is display-only: rows cannot be added, deleted or edited, and columns
            // cannot be sorted, filtered or reordered.
            gridView.ReadOnly = true;
            gridView.MasterTemplate.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
            gridView.ShowRowHeaderColumn = false;
            gridView.ShowGroupedColumns = true;
            gridView.AutoGenerateColumns = false;
            gridView.AllowColumnChooser = false;
            gridView.ShowGroupPanel = false;
            gridView.EnableSorting = false;
            gridView.AllowColumnReorder = false;
            gridView.AllowSearchRow = true;
            gridView.EnableFiltering = false;
            gridView.MasterTemplate.ShowHeaderCellButtons = true;
            gridView.MasterTemplate.ShowFilteringRow = false;
            // AllowSearchRow is set twice above, and this later false is the value that takes
            // effect.
            gridView.AllowSearchRow = false;

            GridEditorElement gridViewElement = new GridEditorElement(gridView);

            return gridViewElement;
            }

        private static XmlDocument CreateDocument(IECPropertyValue propValue)
            {
            string xmlString = GetXmlString(propValue);
            return CreateDocument(xmlString);
            }

        /// <summary>
        /// This builds an XML string for a value the host gave no document for; a null value gives
        /// an empty string, which parses to an empty document and so produces no rows.
        /// </summary>
        private static string GetXmlString(IECPropertyValue propValue)
            {
            if (null == propValue)
                return string.Empty;

            string xmlString = string.Empty;

            IECProperty property = propValue.Property;

            // The label falls back to the property name when no display label is set; only the
            // array branch uses it.
            string labelClean = property.DisplayLabel ?? property.Name;

            // Get the unit to display along with the value
            string unitLabel = string.Empty;
            Unit unit = null;
            UnitSpecification unitSpec = Utilities.GetUnitSpec(propValue);
            if (null != unitSpec)
                unit = unitSpec.Unit;

            // This branch handles a primitive value, which is neither a struct nor an array. It is
            // wrapped as an element named after the access string, with one child holding the raw
            // XML string value. EncodeName escapes characters that are not allowed in XML names.
            if (((propValue.Type as ECClass) == null) && ((propValue.Type as ECArrayType) == null))
                {
                string nameClean = XmlConvert.EncodeName(propValue.AccessString);

                XElement element = new XElement(nameClean,
                    new XElement(DiffResources.VALUE_STRING, new XText(propValue.XmlStringValue)));

                xmlString = element.ToString();
                }
            else if (ECTypeHelper.IsPrimitiveArray(propValue.Type))
                {
                string valueElementName = DiffResources.ITEM_STRING;
                string nameClean = XmlConvert.EncodeName(propValue.AccessString);

                IECArrayValue arrayValue = propValue as IECArrayValue;

                // build complete xml for array which is all of the values wrapped in a parent element
                XElement element = new XElement(nameClean);
                element.Add(new XAttribute("displayLabel", labelClean));

                // For example, two items give children labelled "<ITEM_STRING> 0" and
                // "<ITEM_STRING> 1", with the same element name. ParseNodes later tells these
                // children apart by position.
                for (int i = 0; i < arrayValue.Count; i ++)
                    {
                    string xmlValue = arrayValue[i].XmlStringValue;
                    // Only double items are converted from storage to display units. The unit is
                    // passed by reference, so the conversion may replace it, and the label below
                    // uses the result.
                    if (null != unit && ECTypeHelper.IsDouble(arrayValue[i].Type))
                        xmlValue = Utilities.ConvertFromStorageToDisplayUnits(unitSpec, arrayValue[i], ref unit);

                    // unitLabel is never reset inside the loop, so once it is set it is appended
                    // to every later item as well.
                    if (null != unit && unit != StandardUnits.NONE)
                        unitLabel = unit.ShortLabel;

                    string valueString = (String.IsNullOrEmpty(unitLabel) ? xmlValue : xmlValue + " " + unitLabel);

                    string valueDisplayLabel = valueElementName + " " + i.ToString();

                    XElement itemElement = new XElement(valueElementName);
                    itemElement.Add(new XAttribute("displayLabel", valueDisplayLabel));
                    itemElement.Add(new XText(valueString));

                    element.Add(itemElement);
                    }

                xmlString = element.ToString();
                }
            else
                {
                // Struct values and struct arrays use the value's own XML serialization as it is.
                xmlString = propValue.XmlStringValue;
                }

            return xmlString;
            }

        private static XmlDocument CreateDocument(string xmlString)
            {
            XmlDocument newDocument = new XmlDocument();
            XmlDocumentFragment frag = newDocument.CreateDocumentFragment();

            try
                {
                // The fragment accepts any markup, including several top-level elements or bare
                // text. Appending it to the document is where content that cannot form a
                // single-rooted document is rejected.
                frag.InnerXml = xmlString;
                newDocument.AppendChild(frag);
                }
            catch (System.Xml.XmlException)
                {
                // Any of the three caught failures returns the empty document, without a
                // declaration; PopulateDataSource then finds no root and adds no rows.
                return newDocument;
                }
            catch (System.InvalidOperationException)
                {
                return newDocument;
                }
                catch (System.ArgumentException)
                {
                return newDocument;
                }
            XmlDeclaration xmldecl = newDocument.CreateXmlDeclaration("1.0", "utf-8", null);
            // The declaration is inserted in front of the root element so that it comes first.
            newDocument.InsertBefore(xmldecl, newDocument.DocumentElement);

            return newDocument;
            }

        private void PopulateDataSource(XmlDocument baseDoc, XmlDocument newDoc, XmlDocument oldDoc)
            {
            // The root element becomes row 0, with no parent; its children are matched by the
            // XPath "/" plus the root name (AltDirectorySeparatorChar is '/').
            XmlElement rootElement = baseDoc.DocumentElement;

            if (null != rootElement)
                {
                PropertyValueSet propertyValueSet = CreatePropertyValueSet(rootElement);

                if (rootElement.HasChildNodes)
                    ParseNodes(rootElement.ChildNodes, newDoc, oldDoc, propertyValueSet, Path.AltDirectorySeparatorChar + rootElement.Name);
                }
            }

        /// <summary>
        /// path is an absolute XPath to this list's parent element. For repeated names it already
        /// carries positional predicates, for example /Root/Struct[2], so each child is matched
        /// inside the correct parent in both documents.
        /// </summary>
        private void ParseNodes(XmlNodeList newList, XmlDocument newDocument, XmlDocument oldDocument, PropertyValueSet parentPropertyValueSet, string path)
            {
            // This flag starts true for each sibling list. Once a positional lookup fails in both
            // documents, it stays false for the remaining siblings, and they are matched by their
            // plain path.
            bool parseSingleElement = true;
            // This counts occurrences of each sibling name so that positions can be added. XPath
            // positions start at 1, so three Item siblings become Item[1], Item[2] and Item[3].
            Dictionary<string, int> dictionary = new Dictionary<string, int>();

            for (int i = 0; i < newList.Count; i++)
                {
                XmlNode node = newList[i];

                string nodePath = path + Path.AltDirectorySeparatorChar + node.Name;
                string modifiedPath = nodePath;

                XmlElement element = node as XmlElement;
                if (null != element)
                    {
                    PropertyValueSet set = CreatePropertyValueSet(element, parentPropertyValueSet);

                    // Elements with no text anywhere below them skip the lookup: they stay Equal,
                    // show no value, and their children are searched under the plain path without
                    // a position.
                    if (!String.IsNullOrEmpty(element.InnerText))
                        {
                        if (parseSingleElement)
                            {
                            int arrayIndex = 0;
                            if (!dictionary.TryGetValue(nodePath, out arrayIndex))
                                dictionary.Add(nodePath, arrayIndex);

                            arrayIndex++;
                            dictionary[modifiedPath] = arrayIndex;
                            modifiedPath = nodePath + "[" + arrayIndex + "]";
                            }

                        XmlNode newNode = newDocument.SelectSingleNode(modifiedPath);
                        XmlNode oldNode = oldDocument.SelectSingleNode(modifiedPath);

                        // If neither document has the indexed node, the positional form does not
                        // fit this list, and the plain path is tried instead; SelectSingleNode
                        // returns the first match.
                        if (null == newNode && null == oldNode)
                            {
                            parseSingleElement = false;
                            modifiedPath = nodePath;
                            newNode = newDocument.SelectSingleNode(modifiedPath);
                            oldNode = oldDocument.SelectSingleNode(modifiedPath);
                            }

                        // Only leaf elements get a display value; container rows show their
                        // structure and stay blank in the value columns.
                        if (newNode != null && newNode is XmlElement && !HasChildElements(newNode))
                            {
                            XmlElement newPropValue = (XmlElement)newNode;
                            set.NewPropertyValue.DisplayValue = newPropValue.InnerText;
                            }

                        if (oldNode != null && oldNode is XmlElement && !HasChildElements(oldNode))
                            {
                            XmlElement oldPropValue = (XmlElement)oldNode;
                            set.OldPropertyValue.DisplayValue = oldPropValue.InnerText;
                            }

                        // InnerText joins all descendant text, so a container is Modified when any
                        // leaf under it differs. A node found in only one document is also
                        // Modified. When neither document has it, the row stays Equal.
                        if (oldNode != null && newNode != null)
                            {
                            if (0 != String.Compare(oldNode.InnerText, newNode.InnerText))
                                set.DifferencingStatus = DiffStatus.Modified;
                            }
                        else if (oldNode != null || newNode != null)
                            {
                            set.DifferencingStatus = DiffStatus.Modified;
                            }
                        }

                    if (element.HasChildNodes)
                        {
                        // The children receive modifiedPath, so their XPath keeps this element's
                        // position.
                        ParseNodes(element.ChildNodes, newDocument, oldDocument, set, modifiedPath);
                        }
                    }
                }
            }

        private PropertyValueSet CreatePropertyValueSet(XmlElement xmlElement)
            {
            return CreatePropertyValueSet(xmlElement, null);
            }

        private PropertyValueSet CreatePropertyValueSet(XmlElement xmlElement, PropertyValueSet parentPropertyValueSet)
            {
            // The row's index is the list Count before it is added, which makes Index equal to the
            // row's position in the data source.
            PropertyValueSet newPropValueSet = new PropertyValueSet(this.m_propertyValueSetList.Count);
            // Rows start as Equal; ParseNodes may mark them Modified after comparing both
            // documents.
            newPropValueSet.DifferencingStatus = DiffStatus.Equal;
            newPropValueSet.Name = GetNodeDisplayLabel(xmlElement);

            // set the parent index of this property value set if we were given a parent
            if (null != parentPropertyValueSet)
                newPropValueSet.ParentIndex = parentPropertyValueSet.Index;

            // add it to the list and return a reference to it
            m_propertyValueSetList.Add(newPropValueSet);
            return newPropValueSet;
            }

        private static bool HasChildElements(XmlNode parentNode)
            {
            // ChildNodes holds no attributes, so only nested elements count; text or comments
            // alone still make the node a leaf.
            foreach (XmlNode childNode in parentNode.ChildNodes)
                {
                if (childNode is XmlElement)
                    return true;
                }

            return false;
            }

        private static string GetNodeDisplayLabel(XmlElement xmlElement)
            {
            string elementName = string.Empty;

            // The label comes from a displayLabel attribute when it is present and non-empty;
            // otherwise it is the element name, which for primitive values is the escaped access
            // string.
            XmlNode node = xmlElement.Attributes["displayLabel"];
            if ((null != node) && (!string.IsNullOrEmpty(node.Value)))
                elementName = node.Value;

            if (String.IsNullOrEmpty(elementName))
                elementName = xmlElement.Name;

            return elementName;
            }

        #endregion
        }
    }
