using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.IO;
using Bentley.MstnPlatformNET.XDataTree;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;

namespace Bentley.RibbonView
{
    public class RibbonValidator
    {
        private XmlWriter m_xwriter;
        private MemoryStream m_xmlStream;

        private RibbonDefinitionsCache m_cache;
        private string m_htmlFileName;

        /// <summary>
        /// Prevents instantiation of a RibbonValidator
        /// </summary>
        private RibbonValidator(string htmlFileName, RibbonDefinitionsCache cache)
        {
            m_cache = cache;
            if (!String.IsNullOrWhiteSpace(htmlFileName))
            {
                if (String.IsNullOrWhiteSpace(Path.GetDirectoryName(htmlFileName)))
                    m_htmlFileName = Path.Combine(Path.GetTempPath(), htmlFileName);
                else
                    m_htmlFileName = htmlFileName;
            }
            else
                m_htmlFileName = Path.Combine(Path.GetTempPath(), "MstnRibbonValidationReport.html");
        }

        /// <summary>
        /// Creates an instance of the RibbonValidator class
        /// </summary>
        public static RibbonValidator CreateValidator(string htmlFileName, RibbonDefinitionsCache cache)
        {
            if (null == cache)
                return null;

            return new RibbonValidator(htmlFileName, cache);
        }

        private bool IsConflictingKeyTip(string accessText1, string accessText2)
        {
            if (accessText1 == null)
                return (null == accessText2);

            if (accessText2 == null)
                return false;
            
            // Item1's AccessText appears in Item2's AccessText               OR
            // Item2's AccessText appears in Item1's AccessText
            if (accessText1.StartsWith(accessText2, StringComparison.CurrentCultureIgnoreCase) ||
                accessText2.StartsWith(accessText1, StringComparison.CurrentCultureIgnoreCase))
            {
                // One KeyTip string is a "duplicate" of another and will therefore never be able to be reached on the UI.
                return true;                
            }

            return false;
        }

        private static bool IgnoreDuplicateTip(ValidatorEntry current, ValidatorEntry matching)
        {
            string ignoreItemNames;
            var currentItemModel = current.RibbonItem;
            if (currentItemModel != null && currentItemModel.ApplicationParams != null &&
                currentItemModel.ApplicationParams.TryGetValue("MatchingKeyTipItems", out ignoreItemNames))
            {
                var ignoreItems = ignoreItemNames.Split("|".ToCharArray());
                string item = ignoreItems.FirstOrDefault(name => name.Equals(matching.Name, StringComparison.InvariantCultureIgnoreCase));
                if (!string.IsNullOrEmpty(item))
                    return true;
            }
            return false;            
        }

        private void AddDuplicateMenuKeyTipIssue(ValidatorEntry item1, ValidatorEntry item2)
        {
            this.m_xwriter.WriteStartElement("Issue");
            this.m_xwriter.WriteAttributeString("Type", "DuplicateMenuKeyTip");
            this.m_xwriter.WriteStartElement("MenuKeyTip");
            this.m_xwriter.WriteString(item1.AccessText);
            this.m_xwriter.WriteEndElement();

            this.m_xwriter.WriteStartElement("Item");
            this.m_xwriter.WriteAttributeString("Name", item1.Name);
            this.m_xwriter.WriteAttributeString("ItemType", item1.ItemType);
            this.m_xwriter.WriteAttributeString("Path", item1.Path);
            this.m_xwriter.WriteEndElement();

            this.m_xwriter.WriteStartElement("Item");
            this.m_xwriter.WriteAttributeString("Name", item2.Name);
            this.m_xwriter.WriteAttributeString("ItemType", item2.ItemType);
            this.m_xwriter.WriteAttributeString("Path", item2.Path);
            this.m_xwriter.WriteEndElement();

            this.m_xwriter.WriteEndElement();
        }

        private void AddDuplicatePopupTipIssue(ValidatorEntry item1, ValidatorEntry item2)
        {
            this.m_xwriter.WriteStartElement("Issue");
            this.m_xwriter.WriteAttributeString("Type", "DuplicatePopupKeyTip");
            this.m_xwriter.WriteStartElement("PopupKeyTip");
            this.m_xwriter.WriteString(item1.PopupAccessText);
            this.m_xwriter.WriteEndElement();

            this.m_xwriter.WriteStartElement("Item");
            this.m_xwriter.WriteAttributeString("Name", item1.Name);
            this.m_xwriter.WriteAttributeString("ItemType", item1.ItemType);
            this.m_xwriter.WriteAttributeString("Path", item1.Path);
            this.m_xwriter.WriteEndElement();

            this.m_xwriter.WriteStartElement("Item");
            this.m_xwriter.WriteAttributeString("Name", item2.Name);
            this.m_xwriter.WriteAttributeString("ItemType", item2.ItemType);
            this.m_xwriter.WriteAttributeString("Path", item2.Path);
            this.m_xwriter.WriteEndElement();

            this.m_xwriter.WriteEndElement();
        }

        private void AddDuplicateKeyTipIssue(ValidatorEntry item1, ValidatorEntry item2)
        {
            this.m_xwriter.WriteStartElement("Issue");
            this.m_xwriter.WriteAttributeString("Type", "DuplicateKeyTip");
            this.m_xwriter.WriteStartElement("KeyTip");
            this.m_xwriter.WriteString(item1.AccessText);
            this.m_xwriter.WriteEndElement();

            this.m_xwriter.WriteStartElement("Item");
            this.m_xwriter.WriteAttributeString("Name", item1.Name);
            this.m_xwriter.WriteAttributeString("ItemType", item1.ItemType);
            this.m_xwriter.WriteAttributeString("Path", item1.Path);
            this.m_xwriter.WriteEndElement();

            this.m_xwriter.WriteStartElement("Item");
            this.m_xwriter.WriteAttributeString("Name", item2.Name);
            this.m_xwriter.WriteAttributeString("ItemType", item2.ItemType);
            this.m_xwriter.WriteAttributeString("Path", item2.Path);
            this.m_xwriter.WriteEndElement();

            this.m_xwriter.WriteEndElement();
        }
        
        private void AddIssue(string issueType, ValidatorEntry item)
        {
            this.m_xwriter.WriteStartElement("Issue");
            this.m_xwriter.WriteAttributeString("Type", issueType);
            this.m_xwriter.WriteAttributeString("Item", item.Name);
            this.m_xwriter.WriteAttributeString("ItemType", item.ItemType);
            this.m_xwriter.WriteAttributeString("Path", item.Path);

            this.m_xwriter.WriteEndElement();
        }

        private void AddIssue(string issueType, string itemName, string itemType, string path)
        {
            this.m_xwriter.WriteStartElement("Issue");
            this.m_xwriter.WriteAttributeString("Type", issueType);
            this.m_xwriter.WriteAttributeString("Item", itemName);
            this.m_xwriter.WriteAttributeString("ItemType", itemType);
            this.m_xwriter.WriteAttributeString("Path", path);

            this.m_xwriter.WriteEndElement();
        }

        private void ValidateDropDownItems(List<IRibbonItem> items, List<ValidatorEntry> processedKeyTipItems, string path)
        {
            foreach (IRibbonItem item in items)
            {
                bool isInvalid = false;

                switch (item.ItemType)
                {
                    case RibbonItemType.ButtonGroup:
                        RibbonButtonGroupDefinition btnGrpDef = item as RibbonButtonGroupDefinition;
                        if (null == btnGrpDef)
                            btnGrpDef = m_cache.GetRibbonButtonGroupByRef(item as RibbonButtonGroupReference, ref isInvalid);

                        if (null == btnGrpDef)
                        {
                            this.AddIssue("NoAvailableContainer", item.Name, item.ItemType.ToString(), path);
                            break;
                        }

                        List<IRibbonItem> itms = new List<IRibbonItem>(btnGrpDef.Items.Count);
                        foreach (var itm in btnGrpDef.Items)
                        {
                            itms.Add(itm);
                        }
                        ValidateDropDownItems(itms, processedKeyTipItems, path + "\\" + btnGrpDef.Name);
                        break;

                    case RibbonItemType.GroupPanel:
                        RibbonGroupPanelDefinition grpPnlDef = item as RibbonGroupPanelDefinition;
                        if (null == grpPnlDef)
                            grpPnlDef = m_cache.GetRibbonGroupPanelByRef(item as RibbonGroupPanelReference, ref isInvalid);

                        if (null == grpPnlDef)
                        {
                            this.AddIssue("NoAvailableContainer", item.Name, item.ItemType.ToString(), path);
                            break;
                        }
                        ValidateDropDownItems(grpPnlDef.Items, processedKeyTipItems, path + "\\" + grpPnlDef.Name);

                        break;

                    default:    // Normal Buttons & Containers
                        var modKT = item as Bentley.UI.WpfComponents.ISupportsAccessText;
                        var qamItem = new ValidatorEntry(item, path);
                        string accessText = modKT.AccessText;
                        if (string.IsNullOrWhiteSpace(accessText))
                        {
                            this.AddIssue("EmptyDropDownKeyTip", item.Name, item.ItemType.ToString(), path);
                        }
                        else
                        {
                            foreach (ValidatorEntry cr in processedKeyTipItems)
                            {
                                var crModKT = cr as Bentley.UI.WpfComponents.ISupportsAccessText;
                                if (null != crModKT)
                                {
                                    if (IsConflictingKeyTip(accessText, crModKT.AccessText) && !IgnoreDuplicateTip(qamItem, cr))
                                    {
                                        AddDuplicateKeyTipIssue(qamItem, cr);
                                    }
                                }
                            }
                        }
                        processedKeyTipItems.Add(qamItem);

                        if (item.ItemType == RibbonItemType.SplitButton || item.ItemType == RibbonItemType.DropDownButton)
                        {
                            ISupportsDropDownContainerDefinition dropDown = null;
                            if (item.ItemType == RibbonItemType.SplitButton)
                            {
                                var split = item as RibbonSplitButtonDefinition;
                                if (null == split)
                                    split = m_cache.GetRibbonSplitButtonByRef(item as RibbonSplitButtonReference, ref isInvalid);

                                dropDown = split;
                            }
                            else if (item.ItemType == RibbonItemType.DropDownButton)
                            {
                                var dd = item as RibbonDropDownButtonDefinition;
                                if (null == dd)
                                    dd = m_cache.GetRibbonDropDownButtonByRef(item as RibbonDropDownButtonReference, ref isInvalid);

                                dropDown = dd;
                            }

                            if (null != dropDown && null != dropDown.DropDownContainer)
                            {
                                if (dropDown.DropDownContainer.ContainerType == RibbonDropDownContainerType.MenuDefinition)
                                {
                                    var menuItemSource = dropDown.DropDownContainer as RibbonMenuItemCollectionDefinition;
                                    if (null == menuItemSource)
                                        menuItemSource = m_cache.GetRibbonMenuItemDefinitionCollectionByRef(dropDown.DropDownContainer as RibbonMenuItemCollectionReference, ref isInvalid);

                                    if (null != menuItemSource)
                                    {
                                        var processedMenuKeyTips = new List<ValidatorEntry>();
                                        this.ValidateMenuItems(menuItemSource.Items, processedMenuKeyTips, path + "\\" + item.Name);
                                    }
                                }

                                if (dropDown is RibbonDropDownPanelViewModel)
                                {
                                    List<ValidatorEntry> ddContainerKeyTips = new List<ValidatorEntry>();
                                    var panels = dropDown as RibbonDropDownPanelDefinitionCollection;
                                    foreach (RibbonDropDownPanelBase panelDef in panels)
                                    {
                                        var panel = panelDef as RibbonDropDownPanelDefinition;
                                        if (null == panel)
                                            panel = m_cache.GetDropDownPanelByRef(item as RibbonDropDownPanelReference, ref isInvalid);

                                        if (null != panel)
                                        {
                                            this.ValidateDropDownItems(panel.Items, ddContainerKeyTips, path + "\\" + item.Name + "\\" + panel.Name);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
            }
        }


        private void ValidateMenuItems(List<IMenuItemDefinition> items, List<ValidatorEntry> ddKeyTipItems, string path)
        {
            foreach (IMenuItemDefinition item in items)
            {
                bool isInvalid = false;

                if ((item as RibbonMenuItemCollectionReference) != null)
                {
                    var menuItemRef = m_cache.GetRibbonMenuItemDefinitionCollectionByRef(item as RibbonMenuItemCollectionReference, ref isInvalid);
                    if (null != menuItemRef)
                        ValidateMenuItems(menuItemRef.Items, ddKeyTipItems, path);
                }
                else
                {
                    if ((item as RibbonMenuItemDefinition) != null)
                    {
                        var menuItemDef = item as RibbonMenuItemDefinition;
                        if (menuItemDef.IsSeparator)
                            continue;

                        ValidatorEntry qamItem = new ValidatorEntry(menuItemDef, path);

                        Bentley.UI.WpfComponents.ISupportsAccessText modKT = menuItemDef;
                        string accessText = modKT.AccessText;
                        if (string.IsNullOrWhiteSpace(accessText))
                        {
                            this.AddIssue("EmptyMenuKeyTip", qamItem);
                        }
                        else
                        {
                            foreach (ValidatorEntry cr in ddKeyTipItems)
                            {
                                if (IsConflictingKeyTip(accessText, cr.AccessText))
                                {
                                    AddDuplicateMenuKeyTipIssue(qamItem, cr);
                                }
                            }
                        }
                        ddKeyTipItems.Add(qamItem);
                    }

                    if ((item as RibbonSubMenuItemDefinition) != null)
                    {
                        var menu = item as RibbonSubMenuItemDefinition;
                        if (null != menu)
                        {
                            var menuKeyTips = new List<ValidatorEntry>();
                            this.ValidateMenuItems(menu.Items, menuKeyTips, path + "\\" + menu.Name);
                        }
                    }
                }
            }
        }


        private void ValidateItems(List<IRibbonItem> items, List<ValidatorEntry> processedKeyTipItems, List<ValidatorEntry> processedGroupPopupKeyTipItems, string path)
        {
            foreach (IRibbonItem item in items)
            {
                ValidatorEntry qamItem = new ValidatorEntry(item, path);
                bool isInvalid = false;

                switch (item.ItemType)
                {
                    case RibbonItemType.ButtonGroup:
                        RibbonButtonGroupDefinition btnGrpDef = item as RibbonButtonGroupDefinition;
                        if (null == btnGrpDef)
                            btnGrpDef = m_cache.GetRibbonButtonGroupByRef(item as RibbonButtonGroupReference, ref isInvalid);

                        if (null == btnGrpDef && !isInvalid)
                        {
                            this.AddIssue("NoAvailableContainer", qamItem);
                            break;
                        }
                        
                        List<IRibbonItem> itms = new List<IRibbonItem>(btnGrpDef.Items.Count);
                        foreach (var itm in btnGrpDef.Items)
                        {
                            itms.Add(itm);
                        }
                        ValidateItems(itms, processedKeyTipItems, processedGroupPopupKeyTipItems, path + "\\" + item.Name);
                        
                        break;

                    case RibbonItemType.GroupPanel:
                        RibbonGroupPanelDefinition grpPnlDef = item as RibbonGroupPanelDefinition;
                        if (null == grpPnlDef)
                            grpPnlDef = m_cache.GetRibbonGroupPanelByRef(item as RibbonGroupPanelReference, ref isInvalid);

                        if (null == grpPnlDef && !isInvalid)
                        {
                            this.AddIssue("NoAvailableContainer", qamItem);
                            break;
                        }

                        ValidateItems(grpPnlDef.Items, processedKeyTipItems, processedGroupPopupKeyTipItems, path + "\\" + item.Name);
                        
                        break;

                    default:    // Normal Buttons & Containers
                        var modKT = item as Bentley.UI.WpfComponents.ISupportsAccessText;
                        string accessText = (null == modKT || null == modKT.AccessText) ? string.Empty : modKT.AccessText;

                        var popupModKT = item as ISupportsPopupAccessText;
                        string popupAccessText = (null == popupModKT || null == popupModKT.PopupAccessText) ? string.Empty : popupModKT.PopupAccessText;
                        

                        this.m_xwriter.WriteStartElement("Item");
                        this.m_xwriter.WriteAttributeString("Name", item.Name);
                        this.m_xwriter.WriteAttributeString("Type", item.ItemType.ToString());
                        this.m_xwriter.WriteAttributeString("KeyTip", accessText);
                        this.m_xwriter.WriteAttributeString("PopupKeyTip", popupAccessText);
                        this.m_xwriter.WriteAttributeString("Path", path);
                        this.m_xwriter.WriteEndElement();   // End of Item

                        if (string.IsNullOrWhiteSpace(accessText))
                        {
                            this.AddIssue("EmptyKeyTip", qamItem);
                        }
                        else
                        {
                            foreach (ValidatorEntry cr in processedKeyTipItems)
                            {
                                if (IsConflictingKeyTip(accessText, cr.AccessText) && !IgnoreDuplicateTip(qamItem, cr))
                                {
                                    AddDuplicateKeyTipIssue(qamItem, cr);
                                }
                            }
                        }
                        processedKeyTipItems.Add(qamItem);

                        if (null != processedGroupPopupKeyTipItems)
                        {
                            if (string.IsNullOrWhiteSpace(popupAccessText))
                            {
                                this.AddIssue("EmptyPopupKeyTip", qamItem);
                            }
                            else
                            {
                                foreach (ValidatorEntry cr in processedGroupPopupKeyTipItems)
                                {
                                    if (IsConflictingKeyTip(popupAccessText, cr.PopupAccessText) && !IgnoreDuplicateTip(qamItem, cr))
                                    {
                                        AddDuplicatePopupTipIssue(qamItem, cr);
                                    }
                                }
                            }
                            processedGroupPopupKeyTipItems.Add(qamItem);
                        }


                        if (item.ItemType == RibbonItemType.SplitButton || item.ItemType == RibbonItemType.DropDownButton)
                        {
                            ISupportsDropDownContainerDefinition dropDown = null;
                            if (item.ItemType == RibbonItemType.SplitButton)
                            {
                                var split = item as RibbonSplitButtonDefinition;
                                if (null == split)
                                    split = m_cache.GetRibbonSplitButtonByRef(item as RibbonSplitButtonReference, ref isInvalid);

                                dropDown = split;
                            }
                            else if (item.ItemType == RibbonItemType.DropDownButton)
                            {
                                var dd = item as RibbonDropDownButtonDefinition;
                                if (null == dd)
                                    dd = m_cache.GetRibbonDropDownButtonByRef(item as RibbonDropDownButtonReference, ref isInvalid);

                                dropDown = dd;
                            }

                            if (null != dropDown && null != dropDown.DropDownContainer)
                            {
                                if (dropDown.DropDownContainer.ContainerType == RibbonDropDownContainerType.MenuDefinition)
                                {
                                    var menuItemSource = dropDown.DropDownContainer as RibbonMenuItemCollectionDefinition;
                                    if (null == menuItemSource)
                                        menuItemSource = m_cache.GetRibbonMenuItemDefinitionCollectionByRef(dropDown.DropDownContainer as RibbonMenuItemCollectionReference, ref isInvalid);
                                    if (null != menuItemSource)
                                    {
                                        var processedMenuKeyTips = new List<ValidatorEntry>();
                                        this.ValidateMenuItems(menuItemSource.Items, processedMenuKeyTips, path + "\\" + item.Name);
                                    }
                                }

                                if (dropDown is RibbonDropDownPanelViewModel)
                                {
                                    List<ValidatorEntry> ddContainerKeyTips = new List<ValidatorEntry>();
                                    var panels = dropDown as RibbonDropDownPanelDefinitionCollection;

                                    foreach (RibbonDropDownPanelBase panelDef in panels)
                                    {
                                        isInvalid = false;
                                        var panel = panelDef as RibbonDropDownPanelDefinition;
                                        if (null == panel)
                                            panel = m_cache.GetDropDownPanelByRef(item as RibbonDropDownPanelReference, ref isInvalid);

                                        if (null != panel)
                                        {
                                            this.ValidateDropDownItems(panel.Items, ddContainerKeyTips, path + "\\" + item.Name + "\\" + panel.Name);
                                        }

                                    }
                                }

                            }
                        }
                        break;
                }
            }
        }

        private void ValidateItemsFromBaseGroups(RibbonGroupDefinition groupDef, List<ValidatorEntry> processedKeyTipItems, List<ValidatorEntry> processedGroupPopupKeyTipItems, string path)
        {
            if (String.IsNullOrWhiteSpace(groupDef.BaseGroup))
                return;

            bool isInvalid = false;
            RibbonGroupDefinition baseGroup = m_cache.GetRibbonGroupByName(groupDef.BaseGroup, ref isInvalid);
            if (null == baseGroup && !isInvalid)    // Can't find base group for this Group
            {
                this.AddIssue("NoAvailableBaseContainer", groupDef.BaseGroup, groupDef.ItemType.ToString(), path);
                return;
            }

            this.ValidateItemsFromBaseGroups(baseGroup, processedKeyTipItems, processedGroupPopupKeyTipItems, path);
            this.ValidateItems(baseGroup.Items, processedKeyTipItems, processedGroupPopupKeyTipItems, path);
        }

        private void ValidateGroup(IRibbonGroup groupSpec, List<ValidatorEntry> processedKeyTipItems, string path)
        {
            m_xwriter.WriteAttributeString("Name", groupSpec.Name);
            string accessText = (null == groupSpec.AccessText) ? string.Empty : groupSpec.AccessText;
            m_xwriter.WriteAttributeString("KeyTip", accessText);

            bool invalidGroupRef = false;
            RibbonGroupDefinition groupDef = groupSpec as RibbonGroupDefinition;
            if (null == groupDef)
            {
                groupDef = m_cache.GetRibbonGroupByName(groupSpec.Name, ref invalidGroupRef);
                if(null == groupDef || invalidGroupRef)
                {
                    this.AddIssue("NoAvailableContainer", groupSpec.Name, groupSpec.ItemType.ToString(), path);
                    return;
                }
            }

            var qamItem = new ValidatorEntry(groupSpec, path);
            string groupPath = String.Format("{0}\\{1}", path, groupSpec.Name);
            bool isPartialRefGroup = (null == groupDef.Command);

            if (!isPartialRefGroup)
            {
                string accessText1 = groupSpec.AccessText;
                if (string.IsNullOrWhiteSpace(accessText1))
                {
                    this.AddIssue("EmptyKeyTip", qamItem);
                }
                else
                {
                    foreach (ValidatorEntry cr in processedKeyTipItems)
                    {
                        if (IsConflictingKeyTip(accessText1, cr.AccessText) && !IgnoreDuplicateTip(qamItem, cr))
                        {
                            AddDuplicateKeyTipIssue(qamItem, cr);
                        }
                    }
                }
                processedKeyTipItems.Add(qamItem);
            }

            var processedGroupPopupKeyTips = new List<ValidatorEntry>();
            this.ValidateItemsFromBaseGroups(groupDef, processedKeyTipItems, processedGroupPopupKeyTips, groupPath);
            this.ValidateItems(groupDef.Items, processedKeyTipItems, processedGroupPopupKeyTips, groupPath);
        }

        private void ValidateGroupsFromBaseTabs(RibbonTabDefinition tabDef, List<ValidatorEntry> processedKeyTipItems, string path)
        {
            if (String.IsNullOrWhiteSpace(tabDef.BaseTab))
                return;

            bool invalidBaseTabRef = false;
            RibbonTabDefinition baseTabDef = m_cache.GetRibbonTabByName(tabDef.BaseTab, ref invalidBaseTabRef);
            if (null == baseTabDef)
            {
                this.AddIssue("NoAvailableBaseContainer", tabDef.BaseTab, tabDef.ItemType.ToString(), path);
                return;
            }

            this.ValidateGroupsFromBaseTabs(baseTabDef, processedKeyTipItems, path);
            foreach (IRibbonGroup groupSpec in baseTabDef.Groups)
            {
                m_xwriter.WriteStartElement("Group");
                this.ValidateGroup(groupSpec, processedKeyTipItems, path);
                this.m_xwriter.WriteEndElement();
            }
        }

        private void ValidateGroupsInTab(RibbonTabDefinition tabDef, string path)
        {
            List<ValidatorEntry> KeyTips = new List<ValidatorEntry>();
            this.ValidateGroupsFromBaseTabs(tabDef, KeyTips, path);

            foreach (IRibbonGroup groupSpec in tabDef.Groups)
            {
                this.m_xwriter.WriteStartElement("Group");
                this.ValidateGroup(groupSpec, KeyTips, path);
                this.m_xwriter.WriteEndElement();
            }
        }

        private void ValidateQATItems(List<IRibbonItem> items, List<ValidatorEntry> processedKeyTipItems, List<ValidatorEntry> processedGroupPopupKeyTipItems, string path)
        {
            foreach (IRibbonItem item in items)
            {
                RibbonItemType type = item.ItemType;
                bool isInvalid = false;
                var qamItem = new ValidatorEntry(item, path);

                if (type == RibbonItemType.ButtonGroup || RibbonItemType.GroupPanel == type)
                {
                    // Button groups and group panels are invalid in a QAT
                    this.AddIssue("InvalidContainerInQAT", qamItem);
                }
                else
                {
                    // Normal Buttons & TriState Buttons
                    var modKT = item as Bentley.UI.WpfComponents.ISupportsAccessText;
                    string accessText = (null == modKT || null == modKT.AccessText) ? string.Empty : modKT.AccessText;

                    var popupModKT = item as ISupportsPopupAccessText;
                    string popupAccessText = (null == popupModKT || null == popupModKT.PopupAccessText) ? string.Empty : popupModKT.PopupAccessText;

                    // Create a list O' possible QAT items
                    this.m_xwriter.WriteStartElement("Item");
                    this.m_xwriter.WriteAttributeString("Name", item.Name);
                    this.m_xwriter.WriteAttributeString("Type", item.ItemType.ToString());
                    this.m_xwriter.WriteAttributeString("KeyTip", accessText);
                    this.m_xwriter.WriteAttributeString("PopupKeyTip", popupAccessText);
                    this.m_xwriter.WriteAttributeString("Path", path);
                    this.m_xwriter.WriteEndElement();   // End of Item
                    
                    if (!string.IsNullOrWhiteSpace(accessText))
                    {
                        this.AddIssue("KeyTipShouldNotBeDefineForQAT", qamItem);
                    }

                    if (null != processedGroupPopupKeyTipItems)
                    {
                        if (string.IsNullOrWhiteSpace(popupAccessText))
                        {
                            this.AddIssue("PopKeyTipShouldNotBeDefineForQAT", qamItem);
                        }
                    }

                    if (item.ItemType == RibbonItemType.SplitButton || item.ItemType == RibbonItemType.DropDownButton)
                    {
                        ISupportsDropDownContainerDefinition dropDown = null;
                        if (item.ItemType == RibbonItemType.SplitButton)
                        {
                            var split = item as RibbonSplitButtonDefinition;
                            if (null == split)
                                split = m_cache.GetRibbonSplitButtonByRef(item as RibbonSplitButtonReference, ref isInvalid);

                            dropDown = split;
                        }
                        else if (item.ItemType == RibbonItemType.DropDownButton)
                        {
                            var dd = item as RibbonDropDownButtonDefinition;
                            if (null == dd)
                                dd = m_cache.GetRibbonDropDownButtonByRef(item as RibbonDropDownButtonReference, ref isInvalid);

                            dropDown = dd;
                        }

                        if (null != dropDown && null != dropDown.DropDownContainer)
                        {
                            if (dropDown.DropDownContainer.ContainerType == RibbonDropDownContainerType.MenuDefinition)
                            {
                                var menuItemSource = dropDown.DropDownContainer as RibbonMenuItemCollectionDefinition;
                                if (null == menuItemSource)
                                    menuItemSource = m_cache.GetRibbonMenuItemDefinitionCollectionByRef(dropDown.DropDownContainer as RibbonMenuItemCollectionReference, ref isInvalid);
                                if (null != menuItemSource)
                                {
                                    var processedMenuKeyTips = new List<ValidatorEntry>();
                                    this.ValidateMenuItems(menuItemSource.Items, processedMenuKeyTips, path + "\\" + item.Name);
                                }
                            }

                            if (dropDown is RibbonDropDownPanelViewModel)
                            {
                                List<ValidatorEntry> ddContainerKeyTips = new List<ValidatorEntry>();
                                var panels = dropDown as RibbonDropDownPanelDefinitionCollection;

                                foreach (RibbonDropDownPanelBase panelDef in panels)
                                {
                                    isInvalid = false;
                                    var panel = panelDef as RibbonDropDownPanelDefinition;
                                    if (null == panel)
                                        panel = m_cache.GetDropDownPanelByRef(item as RibbonDropDownPanelReference, ref isInvalid);

                                    if (null != panel)
                                    {
                                        this.ValidateDropDownItems(panel.Items, ddContainerKeyTips, path + "\\" + item.Name + "\\" + panel.Name);
                                    }

                                }
                            }

                        }
                    }
                }
            }
        }

        private void ValidateQuickAccessCollection(QuickAccessCollectionDefinition qatCollectionDef)
        {
            if (qatCollectionDef.Items.Count <= 0)
                return;

            m_xwriter.WriteStartElement("QATCollection");
            m_xwriter.WriteAttributeString("Name", qatCollectionDef.Name);

            string path = qatCollectionDef.Name;
            List<ValidatorEntry> processedKeyTipItems = new List<ValidatorEntry>();
            ValidateQATItems(qatCollectionDef.Items, processedKeyTipItems, null, path);

            m_xwriter.WriteEndElement();
        }

        private void ValidateTabCollection(RibbonTabCollectionDefinition tabCollectionDef)
        {           
            m_xwriter.WriteStartElement("TabCollection");
            m_xwriter.WriteAttributeString("Name", tabCollectionDef.Name);
            int numTabs = tabCollectionDef.Tabs.Count;
            string accessText;
            string path = tabCollectionDef.Name;
            for (int iTab = 0; iTab < numTabs; iTab++)
            {
                IRibbonTab tabSpec = tabCollectionDef.Tabs[iTab];
                accessText = (null == tabSpec.AccessText) ? string.Empty : tabSpec.AccessText;
                m_xwriter.WriteStartElement("Tab");
                m_xwriter.WriteAttributeString("Name", tabSpec.Name);
                m_xwriter.WriteAttributeString("KeyTip", accessText);
                if (string.IsNullOrWhiteSpace(accessText))
                {
                    this.AddIssue("EmptyKeyTip", tabSpec.Name, tabSpec.ItemType.ToString(), path);
                }
                else
                {
                    string prevAccessText;
                    for (int iPrevTab = iTab -1; iPrevTab >= 0; iPrevTab--)
                    {
                        IRibbonTab previousTab = tabCollectionDef.Tabs[iPrevTab];
                        prevAccessText = previousTab.AccessText;
                        if (!string.IsNullOrWhiteSpace(accessText) && IsConflictingKeyTip(accessText, prevAccessText))
                        {                            
                            var reg = new ValidatorEntry(tabSpec, path);
                            var crTab = new ValidatorEntry(previousTab, path);
                            if (!IgnoreDuplicateTip(reg, crTab))
                            {
                                AddDuplicateKeyTipIssue(reg, crTab);
                            }
                        }
                    }
                }
                m_xwriter.WriteEndElement();    // End of tab
            }
            m_xwriter.WriteEndElement(); // End of container
        }

        public ReturnStatus GenerateHTMLReport()
        {
            string strStyleSheetFile = "";

            try
            {
                strStyleSheetFile = Bentley.DgnPlatformNET.ConfigurationManager.GetVariable("MS_RIBBONVALIDATION_STYLESHEET");
                if (string.IsNullOrWhiteSpace(strStyleSheetFile))
                {
                    string strDataDir = Bentley.DgnPlatformNET.ConfigurationManager.GetVariable("MS_DATA");
                    strStyleSheetFile = Path.Combine(strDataDir, "RibbonValidationReport.xsl");
                }

                if (!System.IO.File.Exists(strStyleSheetFile))
                {
                    string warningMessage = String.Format(Properties.Resources.FMT_NoRibbonValidationXSL, strStyleSheetFile);
                    Bentley.MstnPlatformNET.MessageCenter.Instance.ShowInfoMessage(warningMessage, warningMessage, false);
                    return ReturnStatus.ERROR;
                }

                this.m_xwriter.Flush();
                m_xmlStream.Seek(0, SeekOrigin.Begin);
                XmlDocument inXMLDoc = new XmlDocument();
                inXMLDoc.Load(m_xmlStream);

                // If the variable is defined then create a xml file of the results.
                if (Bentley.DgnPlatformNET.ConfigurationManager.IsVariableDefined("MS_GENERATERIBBONXMLVALIDATIONFILE"))
                {
                    string xmlFile = Path.Combine(Path.GetTempPath(), "RibbonValidationReport.xml");

                    inXMLDoc.Save(xmlFile);

                    string xmlMessage = String.Format(Properties.Resources.FMT_ExportRibbonValidationXML, xmlFile);
                    Bentley.MstnPlatformNET.MessageCenter.Instance.ShowInfoMessage(xmlMessage, xmlMessage, false);
                }

                //have the XmlDocument object create an XPathNavigator object
                XPathNavigator xpn = inXMLDoc.CreateNavigator();
                //create an XslTransform object an load the Stylesheet
                XslCompiledTransform xslt = new XslCompiledTransform();
                xslt.Load(strStyleSheetFile);

                //create an XsltArgumentList and pass the current date
                //to the stylesheet
                XsltArgumentList xslArg = new XsltArgumentList();
                DateTime dt = DateTime.Now;
                xslArg.AddParam("XSL_Date", "", dt.ToString());
                // output file name for the transformation which creates the html file

                XmlTextWriter writer = new XmlTextWriter(m_htmlFileName, null);

                //perform the transformation which creates the html file
                xslt.Transform(xpn, xslArg, writer);

                writer.Flush();
                writer.Close();

            }
            catch (Exception ex)
            {
                string warningMessage = String.Format("{0} {1}", Properties.Resources.Unable_To_GenerateRibbonValidationHTMLReport, ex.Message);
                Bentley.MstnPlatformNET.MessageCenter.Instance.ShowInfoMessage(Properties.Resources.Unable_To_GenerateRibbonValidationHTMLReport, warningMessage, true);
                return ReturnStatus.ERROR;
            }

            return ReturnStatus.SUCCESS;
        }
        
        /// <summary>
        /// Perform the validation
        /// </summary>
        public void DoKeyTipValidation()
        {
            m_xmlStream = new MemoryStream();
            // several formatting options can be set when setting up the Writer
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.NewLineOnAttributes = false;
            settings.Indent = true;
            settings.Encoding = System.Text.Encoding.UTF8;
            // Create the XmlWriter with the member variables initialized
            using (this.m_xwriter = XmlWriter.Create(m_xmlStream, settings))
            {
                try
                {        
                    m_xwriter.WriteStartDocument();
                    m_xwriter.WriteStartElement("RibbonKeyTips");

                    m_xwriter.WriteStartElement("QAT");
                    var qats = m_cache.QuickAccessCollectionDefinitions;
                    foreach (var qat in qats)
                    {
                        this.ValidateQuickAccessCollection(qat.Value);
                    }
                    m_xwriter.WriteEndElement();

                    m_xwriter.WriteStartElement("TabCollections");
                    var tabCollections = m_cache.TabCollectionDefinitions;
                    foreach (var tabCollection in tabCollections)
                    {
                        this.ValidateTabCollection(tabCollection.Value);
                    }
                    m_xwriter.WriteEndElement();

                    m_xwriter.WriteStartElement("Tabs");
                    var tabDefs = m_cache.TabDefinitions;
                    foreach (var tabKvp in tabDefs)
                    {
                        var tabDef = tabKvp.Value;

                        m_xwriter.WriteStartElement("Tab");
                        m_xwriter.WriteAttributeString("Name", tabDef.Name);
                        this.ValidateGroupsInTab(tabDef, tabDef.Name);

                        m_xwriter.WriteEndElement(); // end of RibbonTab
                    }
                    m_xwriter.WriteEndElement();

                    //Next task is to create the html report
                    m_xwriter.WriteEndElement();    // End of RibbonKeyTips

                    if (this.GenerateHTMLReport() == ReturnStatus.SUCCESS)
                    {
                        if (System.IO.File.Exists(m_htmlFileName))
                        {
                            // Launch the report in a Default Web Browser
                            ProcessStartInfo start = new ProcessStartInfo(m_htmlFileName);
                            start.UseShellExecute = true;
                            Process htmlProc = new Process();
                            htmlProc.StartInfo = start;
                            htmlProc.Start();
                        }
                    }
                }
                catch
                {
                }
                //Close the XmlWriter
                m_xwriter.Close();

            }
        }
    }
}
