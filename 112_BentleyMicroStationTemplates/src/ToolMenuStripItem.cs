/*
 * Builds context-menu items from toolbox tree nodes and draws them with an optional column of
 * custom shortcut keys. The static Create path makes a blank item, marks it invalid, and lets
 * LoadAndValidateToolNodeData fill it according to the node's UIType string. Only a branch that
 * sets the valid flag makes the item usable; otherwise the caller gets null. Containers recurse
 * through CreateAndRegisterMenuItem for each child and share one index counter for mnemonics.
 * Clicks enqueue a command or keyin on the session. The renderer then splits the mnemonic prefix
 * that the Text getter adds off into its own column.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using Bentley.MicroStation.Templates.Support;
using Bentley.ECObjects.Instance;
using Bentley.Internal.MicroStation;
using Bentley.Internal.MicroStation.Elements;
using Bentley.UI.Drawing;
namespace Bentley.MicroStation.Templates
{
    using Session = Bentley.Internal.MicroStation.Session;
    /// <summary>
    /// Holds what a menu item needs to enqueue its command when clicked. DisplayText and
    /// TreatAsPushButton are fixed at construction; the other three can be changed afterwards.
    /// </summary>
    public sealed class ToolCommandData
    {
        private string m_displayText;
        public string DisplayText
        {
            get 
            {
                return this.m_displayText;
            }
        }

        private uint m_commandNumber;
        public uint CommandNumber
        {
            get
            {
                return this.m_commandNumber;
            }
            set
            {
                this.m_commandNumber = value;
            }
        }

        private String m_taskId;
        public String TaskId
        {
            get
            {
                return this.m_taskId;
            }
            set
            {
                this.m_taskId = value;
            }
        }

        private String m_unparsedCommandData;
        public String UnparsedCommandData
        {
            get
            {
                return this.m_unparsedCommandData;
            }
            set
            {
                this.m_unparsedCommandData = value;
            }
        }

        private bool m_treatAsPushButton;
        public bool TreatAsPushButton
        {
            get
            {
                return this.m_treatAsPushButton;
            }
        }

        /// <summary>
        /// Stores the values exactly as given; no argument is checked for null or range.
        /// </summary>
        public ToolCommandData(string displayText, uint commandNumber, String taskId, String unparsedCommandData, bool treatAsPushButton)
        {
            this.m_displayText = displayText;
            this.m_commandNumber = commandNumber;
            this.m_taskId = taskId;
            this.m_unparsedCommandData = unparsedCommandData;
            this.m_treatAsPushButton = treatAsPushButton;
        }
    }

    /// <summary>
    /// A menu item that is either a tool command or a submenu built from a tool container node. It
    /// can carry an extra single-character mnemonic that it handles itself in ProcessCmdKey.
    /// </summary>
    public class ToolMenuStripItem : ToolStripMenuItem
    {
        #region Class Variable and Properties
        /// <summary>
        /// Number of spaces placed between the custom mnemonic and the caption in Text. The
        /// renderer strips the same count plus one character for the mnemonic itself.
        /// </summary>
        internal const int NUM_PADDING_SPACES = 5;
        /// <summary>
        /// The top-level menu to close after a mnemonic key fires a leaf item.
        /// </summary>
        protected ToolStripDropDownMenu m_parentRootMenu;
        protected char? m_customMnemonic;
        protected ToolCommandData m_commandData;
        /// <summary>
        /// Starts true in the constructor, but Create resets it to false before loading, so only a
        /// successful load branch makes the item valid.
        /// </summary>
        protected bool m_IsValid;

        public ToolCommandData CmdData
        {
            get
            {
                return m_commandData;
            }
            set
            {
                this.m_commandData = value;
            }
        }

        public override string Text
        {
            get
            {
                // With a mnemonic 'a' and base text "A&B", the result is "a" followed by five
                // spaces and then "A&&B". Doubling the ampersand stops it from being taken as a
                // prefix, and the base text itself stays unescaped.
                if(CustomMnemonic == null)             
                    return base.Text;
                else
                    return CustomMnemonic.Value.ToString() + new String(' ', NUM_PADDING_SPACES) + (!string.IsNullOrEmpty(base.Text) ? base.Text.Replace("&", "&&") : "");
            }
            set
            {
                base.Text = value;
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Create a new instance with the given members.
        /// </summary>
        public static ToolMenuStripItem CreateAndRegisterMenuItem(ECXDataTreeNode node,
            IECInstance nodeECInstance, ref int index, List<HiddenToolData> hiddenTools, bool addOpenAsToolboxEntry,
            ToolStripDropDownMenu rootMenu)
        {
            // Create returns null for hidden, undisplayable or unsupported nodes. In that case
            // index is not advanced, so skipped children do not use up a mnemonic.
            ToolMenuStripItem menuItem = ToolMenuStripItem.Create(node, nodeECInstance, hiddenTools, addOpenAsToolboxEntry, rootMenu);
            if (menuItem == null) return null;
            // The post-increment passes the current value and then advances the caller's counter,
            // so the first item created in a container gets GetCustomMnemonics(0).
            menuItem.CustomMnemonic
                = IconUtils.GetCustomMnemonics((index++));
            // The handler captures menuItem and reads CmdData when the click happens, so a later
            // change to CmdData is what gets enqueued. Items with no CmdData, such as containers,
            // do nothing on click.
            menuItem.Click += new EventHandler(delegate(object sender, EventArgs args)
            {
                    if (menuItem.CmdData != null)
                        Session.Instance.EnqueueCmd(menuItem.CmdData.CommandNumber,
                                                    menuItem.CmdData.TaskId,
                                                    menuItem.CmdData.UnparsedCommandData,
                                                    true);
            });
            return menuItem;
        }

        /// <summary>
        /// A missing criteria property falls back to true through the last argument, so the tool is
        /// enabled.
        /// </summary>
        public static bool NamedToolEnabled(ECXDataTreeNode toolNode, IECInstance nodeECInstance)
        {
            IECPropertyValue property = nodeECInstance.GetPropertyValue("NamedTool.EnableDisableCriteria");
            // by default, named tools are enabled.
            return ToolBoxManager.IsCriteriaTrue(property, toolNode.DgnFilePtr, true); 
        }

        /// <summary>
        /// Only the ToolNameOnly value hides the icon; absent, null or any other value shows it.
        /// </summary>
        public static bool ShouldShowNamedToolIcon(ECXDataTreeNode toolNode, IECInstance nodeECInstance)
        {
            // If this property is missing or has null value (we don't allow null here), 
            // we'll show the icon. 
            IECPropertyValue property = nodeECInstance.GetPropertyValue("NamedTool.ToolDisplay");
            if (null == property || property.IsNull)
                return true;

            // If this property has a value that means "don't show icon", return False.
            int value = property.IntValue; 
            // The enum is compared as an int because the property is read as a raw integer.
            if ((int)ToolDisplayMethod.ToolNameOnly == value)
                return false;
                
            // All other values of this property indicate that we show the icon.
            return true;
        }

        /// <summary>
        /// Reads the tool type with Command as the fallback, so only an explicit Toggle value gives
        /// true.
        /// </summary>
        public static bool TreatNamedToolAsToggle(ECXDataTreeNode toolNode, IECInstance nodeECInstance)
        {
            int toolType = ECInstanceHelper.GetInstanceIntValue(nodeECInstance, "NamedTool.ToolType", (int)ToolBoxToolType.Command);
            if ((int)ToolBoxToolType.Toggle == toolType) return true;
            return false;
        }

        public static bool NamedToolToggleIsSet(ECXDataTreeNode toolNode, IECInstance nodeECInstance)
        {
            IECPropertyValue property = nodeECInstance.GetPropertyValue("NamedTool.ToggleStateCriteria");
            // by default, toggle state is off.
            return ToolBoxManager.IsCriteriaTrue(property, toolNode.DgnFilePtr, false);
        }

        /// <summary>
        /// Filters first by the active model's dimension, then by the show/hide criteria. A Use2D
        /// tool is hidden in a model treated as 3D, and a Use3D tool is hidden in a 2D one. Both,
        /// the fallback, skips that test.
        /// </summary>
        public static bool IsNamedToolDisplayable(ECXDataTreeNode toolNode, IECInstance nodeECInstance)
        {
            DimensionUse namedToolDimension = (DimensionUse)ECInstanceHelper.GetInstanceIntValue(nodeECInstance, "NamedTool.Dimension", (int)DimensionUse.Both);
            // The nested if only runs the dimension test when the value is not Both.
            if (namedToolDimension != DimensionUse.Both)
                if ((DimensionUse.Use2D == namedToolDimension && ModelReference.Active.TreatAs3D) ||
                    (DimensionUse.Use3D == namedToolDimension && !ModelReference.Active.TreatAs3D))
                    return false;

            IECPropertyValue property = nodeECInstance.GetPropertyValue("NamedTool.ShowHideCriteria");
            // by default, a tool is shown.
            return ToolBoxManager.IsCriteriaTrue(property, toolNode.DgnFilePtr, true);
        }

        /// <summary>
        /// Same rules as IsNamedToolDisplayable but read from the ToolContainer properties.
        /// </summary>
        public static bool IsContainerDisplayable(ECXDataTreeNode toolNode, IECInstance nodeECInstance)
        {
            DimensionUse namedToolDimension = (DimensionUse)ECInstanceHelper.GetInstanceIntValue(nodeECInstance, "ToolContainer.Dimension", (int)DimensionUse.Both);
            if (namedToolDimension != DimensionUse.Both)
                if ((DimensionUse.Use2D == namedToolDimension && ModelReference.Active.TreatAs3D) ||
                    (DimensionUse.Use3D == namedToolDimension && !ModelReference.Active.TreatAs3D))
                    return false;

            IECPropertyValue property = nodeECInstance.GetPropertyValue("ToolContainer.ShowHideCriteria");
            // by default, a tool container is shown.
            return ToolBoxManager.IsCriteriaTrue(property, toolNode.DgnFilePtr, true);
        }

        /// <summary>
        /// Given the component of a hidden tool data item, 
        /// this determines whether to regard the entry as hidden, 
        /// including resolving some possible differences in behavior 
        /// between MicroStation and SketchUp. 
        /// </summary>
        private static bool
        MatchesHiddenToolData(HiddenToolData left, HiddenToolData right)
        {
            // A null on either side never matches, so a null entry in the hidden list is skipped.
            if (null == left || null == right)
                return false;

            // In V8i, in SketchUp, in the hidden tools.dat file, the task name for 
            // core MicroStation tools is reported as "MGDSHOOK", where in MicroStation
            // it's reported as "USTN". Allow either for (non) equality, if the other matches.
            if ("MGDSHOOK" == left.task &&
                "MGDSHOOK" != right.task &&
                "USTN" != right.task)
                return false;

            // The alias works only one way. A list entry "MGDSHOOK" matches a query "USTN" and
            // skips the name compare. A list entry "USTN" against a query "MGDSHOOK" fails here,
            // because the case-insensitive compare of the two names is false. The literal checks
            // themselves are case-sensitive.
            if (!("MGDSHOOK" == left.task && "USTN" == right.task) &&
                !left.task.Equals(right.task, StringComparison.CurrentCultureIgnoreCase))
                return false;

            if (left.rscType != right.rscType)
                return false;

            if (left.rscId != right.rscId)
                return false;

            return true;
        }

        /// <summary>
        /// Callers pass the list entry as the left argument, so the one-way task alias above
        /// applies to list entries. A null query or an empty or null list gives false.
        /// </summary>
        public static bool IsUserHiddenItem(List<HiddenToolData> hiddenToolList, HiddenToolData hiddenToolData)
        {
            if (null == hiddenToolData)
                return false;

            if (null == hiddenToolList || hiddenToolList.Count == 0)
                return false;

            // Linear scan that stops at the first match.
            foreach (HiddenToolData item in hiddenToolList)
            {
                if (MatchesHiddenToolData(item, hiddenToolData))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Fills this item from one node and sets m_IsValid only when the item should appear. Each
        /// early return leaves it invalid, so Create discards it. A UIType other than the handled
        /// ones, for example an unresolved TaskRef, produces nothing.
        /// </summary>
        private void LoadAndValidateToolNodeData(ECXDataTreeNode toolNode, IECInstance nodeECInstance, List<HiddenToolData> hiddenTools, bool addOpenAsToolboxEntry,
            ToolStripDropDownMenu rootMenu)
        {
            if (null == toolNode)
                return;

            // Without an instance from the caller, the node's own base-class instance is looked
            // up. If that also fails, the item stays invalid.
            if (null == nodeECInstance)
                nodeECInstance = toolNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
                
            if (null == nodeECInstance)
                return;

            // UIType may come back null; such a node produces no item.
            string uiType = ECInstanceHelper.GetInstanceStringValue(nodeECInstance, "UIType", null);
            if (null == uiType)
                return;
            // Captured before any NamedToolRef redirection, so a reference item shows the
            // referring node's name rather than the target's. GetIconData may overwrite it for
            // application tools.
            string command = toolNode.Name;
            uint commandNumber = 0;
            String taskId = String.Empty;
            String unparsedCommandData = String.Empty;
            bool treatAsPushButton = false;
            // Clears image and caption so a failed load leaves no stale display values.
            Image = null;
            this.Text = null;
            
            // Note that the hook point will pass us a nodeECInstance of class BaseUIExtender;
            // Whatever that class happens to encapsulate is invisible to this code.
            if (uiType.Equals("ApplicationToolRef"))
            {
                // grab the tool number and task id from the ecxdatafile
                // looking for the property RscIcon.RscId

                int rscId = ECInstanceHelper.GetInstanceIntValue(nodeECInstance, "ApplicationToolRef.RscIcon.RscId", 0);
                int rscType = ECInstanceHelper.GetInstanceIntValue(nodeECInstance, "ApplicationToolRef.RscIcon.RscType", 0);

                // command, taskId, unparsedCommandData and treatAsPushButton are filled by
                // reference here. The hidden check below therefore uses the task id returned by
                // this call, not the empty default.
                commandNumber = TemplateExtensionManager.GetIconData(nodeECInstance,
                    ref command, ref taskId, ref unparsedCommandData, ref treatAsPushButton);

                // rscType and rscId fall back to 0 when the properties are missing, and that 0
                // takes part in the hidden-list match.
                if (IsUserHiddenItem(hiddenTools,new HiddenToolData(taskId, rscType, rscId)))
                    return;

                // Valid is set before the icon and caption are assigned, so a failure past this
                // point would not undo it.
                this.m_IsValid = true;                
                this.CmdData = new ToolCommandData(command, commandNumber, taskId, unparsedCommandData, treatAsPushButton);

                this.Image = IconUtils.GetToolIcon(toolNode, nodeECInstance,
                    new System.Drawing.Size(Session.Instance.PreferredIconWidth, Session.Instance.PreferredIconHeight));
                this.Text = command;                
            }
            else if(uiType.Equals("NamedTool") ||
                uiType.Equals("NamedToolRef"))
            {
                // USTN.svc can't run commands associated with named tools by id, but it can execute a tool batched on a file path to a tool. 
                if (uiType.Equals("NamedToolRef"))
                {
                    // An empty or missing path, or a path with no node in the toolbox tree, yields
                    // no item.
                    string toolPath = ECInstanceHelper.GetInstanceStringValue(nodeECInstance, "NamedToolRef.ToolPath", null);
                    if (String.IsNullOrEmpty(toolPath))
                        return;

                    ECXDataTreeNode targetToolNode = TemplateExtensionManager.ToolBoxDataTree.FindNodeByPath(toolPath, null);
                    if (null == targetToolNode)
                        return;

                    // From here on all display and criteria checks use the target tool, not the
                    // reference node.
                    toolNode = targetToolNode;
                    nodeECInstance = targetToolNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
                }

                if (!IsNamedToolDisplayable(toolNode, nodeECInstance))
                    return;

                // Named tools are always checked against the hidden list under this task name and
                // a fixed resource type, with the node's path hash as the id.
                taskId = "MGDSHOOK";
                if (IsUserHiddenItem(hiddenTools, new HiddenToolData(taskId, 1766026596, toolNode.PathHash)))
                    return;

                this.m_IsValid = true;
                // Named tools run through a single activate-by-path command, with the tool's path
                // string as its data.
                commandNumber = TemplateExtensionManager.ActivateToolByPathCmdNum;
                unparsedCommandData = ToolBoxManager.GetToolPathString(toolNode);
                this.CmdData = new ToolCommandData(command, commandNumber, taskId, unparsedCommandData, treatAsPushButton);

                if(ShouldShowNamedToolIcon(toolNode, nodeECInstance))
                    this.Image = IconUtils.GetToolIcon(toolNode, nodeECInstance,
                        new System.Drawing.Size(Session.Instance.PreferredIconWidth, Session.Instance.PreferredIconHeight));

                // Checked is touched only for toggle tools, so non-toggle items keep the default
                // unchecked state.
                if (TreatNamedToolAsToggle(toolNode, nodeECInstance))
                    this.Checked = NamedToolToggleIsSet(toolNode, nodeECInstance);
                this.Text = command;
                // A disabled item is still valid and appears greyed out by the renderer.
                this.Enabled = NamedToolEnabled(toolNode, nodeECInstance);
            }
            else if(uiType.Equals("ToolContainer"))
            {
                // A container that fails the dimension or show/hide test, or that the user hid,
                // produces no submenu.
                if (!IsContainerDisplayable(toolNode, nodeECInstance))  
                    return;

                // Hide sub-menus that the user has hidden. 
                if (IsUserHiddenItem(hiddenTools, new HiddenToolData("MGDSHOOK", 1950510968, toolNode.PathHash)))
                    return;                    

                // Create a shared set of hiding for its sub-menus to use. 
                List<HiddenToolData> containerChildIndependentHiddenTools
                    = ToolBoxManager.LoadHiddenToolList(ToolBoxManager.GetToolPathString(toolNode), "MGDSHOOK");
            
                // Shared by reference with every child creation, so mnemonics follow the order of
                // created items, excluding separators and skipped nodes.
                int index = 0; // enumerator for numbering menu items, starting at index + 1
                Text = toolNode.Name.Replace("&", "&&"); 
                // Children are matched against the container's own hidden list, loaded above, not
                // the list passed in for this node. Child containers recurse through
                // CreateAndRegisterMenuItem.
                foreach (ECXDataTreeNode childNode in toolNode.Nodes)
                {
                    ECXDataTreeNode loopNode = childNode;
                    IECInstance loopInstance = loopNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
                    if (null == loopInstance)
                        continue;

                    string childUIType = ECInstanceHelper.GetInstanceStringValue(loopInstance, "UIType", null);

                    // separate based on UI type
                    if (String.Equals(childUIType, "ToolSeparator"))
                    {
                        // Separators are added without consuming a mnemonic index.
                        DropDownItems.Add(new ToolStripSeparator());
                    }
                    else
                    {
                        if (String.Equals(childUIType, "TaskRef"))
                        {
                            // If no effective target is found, the TaskRef node itself is passed
                            // on. Its UIType matches no branch, so it produces no item.
                            ECXDataTreeNode targetNode = ToolBoxManager.GetEffectiveTaskContainerNode(loopNode, loopInstance);
                            if(null != targetNode) 
                            {
                                loopNode = targetNode;
                                loopInstance = loopNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
                                if (null == loopInstance)
                                    continue;
                            }
                        }
                        else if(String.Equals(childUIType, "NamedToolRef"))
                        {
                            string toolPath = ECInstanceHelper.GetInstanceStringValue(loopInstance, "NamedToolRef.ToolPath", null);
                            if (String.IsNullOrEmpty(toolPath))
                                continue;

                            ECXDataTreeNode targetToolNode = TemplateExtensionManager.ToolBoxDataTree.FindNodeByPath(toolPath, null);
                            if (null == targetToolNode)
                                continue;

                            loopNode = targetToolNode;
                            loopInstance = targetToolNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
                        }

                        // Unlike the branch at the top of this method, a null target instance is
                        // not skipped here but handed to Create, which then looks it up from the
                        // node.
                        ToolMenuStripItem menuItem = CreateAndRegisterMenuItem(
                            loopNode, loopInstance, ref index, containerChildIndependentHiddenTools,
                            addOpenAsToolboxEntry, rootMenu);

                        if (null != menuItem)
                            DropDownItems.Add(menuItem);
                        
                    }
                }

                // set image to the first child item's that is a tool command
                if (HasDropDownItems)
                {
                    // Copies the image of whichever item sits at index 0, which may be a separator
                    // when the first child was one.
                    this.Image = this.DropDownItems[0].Image;
                    // The extra entry is added only to a container that already has children.
                    if(addOpenAsToolboxEntry)
                    {
                        this.DropDownItems.Add(new ToolStripSeparator());
                        this.DropDownItems.Add(CreateOpenAsToolBoxItem(
                            new Size(Session.Instance.PreferredIconWidth, Session.Instance.PreferredIconHeight), 
                            toolNode));
                    }                   
                    // A container is valid only when it ended up with at least one drop-down item;
                    // an empty one returns invalid.
                    m_IsValid = true;
                    return;
                }
            }
        }

        public char? CustomMnemonic
        {
            get
            {
                return m_customMnemonic;
            }
            set
            {
                m_customMnemonic = value;
            }
        }

        public ToolStripDropDownMenu ParentRootMenu
        {
            get
            {
                return m_parentRootMenu;
            }
            set
            {
                m_parentRootMenu = value;
            }
        }

        public bool IsValid
        {
            get
            {
                return m_IsValid;
            }
            set
            {
                m_IsValid = value;
            }
        }
        /// <summary>
        /// Builds a standalone item that opens the container as a popup toolbox. The item has no
        /// mnemonic or CmdData, and its path is kept in Tag for the click handler.
        /// </summary>
        public static ToolMenuStripItem CreateOpenAsToolBoxItem(Size iconSize, ECXDataTreeNode toolNode)
        {
            ToolMenuStripItem item = new ToolMenuStripItem();
            item.Image = IconUtils.GetImageByNameAndSize("Toolbox", iconSize, default(Bentley.MicroStation.WinForms.IconStyle));
            item.Text = string.Format(TemplateExtensionManager.GetLocalizedString("MENU_OpenAsToolbox"),
            toolNode.Name.Replace("&", "&&"));
            // The click handler reads the path back from the sender's Tag, so the handler depends
            // on this assignment.
            item.Tag = ToolBoxManager.GetToolPathString(toolNode);
            item.Click += new EventHandler(delegate(object sender, EventArgs args)
            {
                    // Produces a keyin of the form "CUSTOMIZE OPEN POPUPTOOLBOX " followed by the
                    // path.
                    string toolPathKeyin = string.Format("CUSTOMIZE OPEN POPUPTOOLBOX {0:g}", (string)((ToolMenuStripItem)sender).Tag);
                    Session.Instance.EnqueueKeyinFrom(toolPathKeyin, Session.InputSource.Blank2);
            });
            return item;

        }
        /// <summary>
        /// Create a new instance populated with an ECXData to context menu.
        /// </summary>
        private static ToolMenuStripItem Create(ECXDataTreeNode toolNode, IECInstance nodeECInstance, List<HiddenToolData> hiddenTools, bool addOpenAsToolboxEntry, 
            ToolStripDropDownMenu rootMenu)
        {
            // The public constructor sets valid to true, so it is reset next to require the load
            // to succeed.
            ToolMenuStripItem menuItem = new ToolMenuStripItem();
            menuItem.IsValid = false;
            menuItem.ParentRootMenu = rootMenu;
            // The same rootMenu is also passed down so child items of a container close that
            // top-level menu.
            menuItem.LoadAndValidateToolNodeData(toolNode, nodeECInstance, hiddenTools, addOpenAsToolboxEntry, rootMenu);
            if (menuItem.IsValid)
                return menuItem;

            return null;
        }
        #endregion


        /// <summary>
        /// Creates a sample tool menu strip.
        /// </summary>
        public ToolMenuStripItem()
            : base(null, null)
        {
            // Items made directly with this constructor, such as the open-as-toolbox entry, count
            // as valid without loading.
            this.m_IsValid = true;
        }

        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            // Turns the key data into text so it can be compared with the mnemonic character.
            KeysConverter msgKey = new KeysConverter();
            string msgString = msgKey.ConvertToString(keyData);
            if (this.Enabled && this.Visible)
            {
                if (CustomMnemonic != null)
                {
                    // The comparison is case-insensitive under the current culture, and only
                    // enabled, visible items react.
                    if (CustomMnemonic.Value.ToString().Equals(msgString, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // A submenu opens and selects its first drop-down item instead of
                        // clicking.
                        if (this.HasDropDownItems)
                        {
                            this.Select();
                            this.ShowDropDown();
                            this.DropDown.Items[0].Select();
                        }
                        else
                        {
                            // A leaf item runs its click handlers and then closes the root menu as
                            // if it had been clicked.
                            this.OnClick(EventArgs.Empty);
                            if(ParentRootMenu != null)
                                ParentRootMenu.Close(ToolStripDropDownCloseReason.ItemClicked);
                        }
                        // Returning true consumes the key so the base menu does not process it
                        // again.
                        return true;
                    }
                }
			}
            return base.ProcessCmdKey(ref m, keyData);
        }
    }

    /// <summary>
    /// A BentleyToolStripProfessionalRenderer customized with support for explicit 
    /// keyboard shortcut menus supplied by the user. 
    /// </summary>
    public class ToolContextMenuStripRenderer : BentleyToolStripProfessionalRenderer
    {
        /// <summary>
        /// Width of the column in which the mnemonic is drawn, in the same units as the text
        /// rectangle.
        /// </summary>
        protected const int ACCELERATOR_COLUMN_WIDTH = 20; 

        private bool m_showingExtraAccelerators;
        public bool ShowingExtraAccelerators
        {
            get
            {
                return this.m_showingExtraAccelerators;
            }
        }

        /// <summary>
        /// The flag is fixed at construction and decides whether every item's text is shifted for
        /// the column.
        /// </summary>
        public ToolContextMenuStripRenderer(bool showingExtraAccelerators)
        {
            this.m_showingExtraAccelerators = showingExtraAccelerators;
        }

        /// <summary>
        /// Overridden to hand-paint the column of accelerator keyboard shortcuts fixed into whichever
        /// items on the menu have some. 
        /// </summary>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            ToolStripItem item = e.Item;
            ToolMenuStripItem toolMenuStripItem = (item as ToolMenuStripItem);
            Graphics g = e.Graphics;
            Color color = item.Enabled ? item.ForeColor : SystemColors.GrayText;
            Font textFont = e.TextFont;
            string text = e.Text;
            TextFormatFlags tff = e.TextFormat;
            // Prefix processing is switched on here so the "&" added before the mnemonic draws as
            // an underline in the column.
            tff = tff & ~TextFormatFlags.HidePrefix;

            // draw accelerator column, if applicable 
            if(this.ShowingExtraAccelerators && null != toolMenuStripItem)
            {
                if(null != toolMenuStripItem.CustomMnemonic && !String.IsNullOrEmpty(text))
                {
                    // The column is drawn only for items with both a mnemonic and text. The text
                    // then loses the mnemonic and the padding: "a" plus five spaces plus "Line" is
                    // ten characters, and cutting off six leaves "Line".
                    Rectangle acceleratorRectangle = new Rectangle(e.TextRectangle.X, e.TextRectangle.Y, ACCELERATOR_COLUMN_WIDTH, e.TextRectangle.Height);
                    // Ampersands must be processed by DrawText, or else it won't display them.
                    TextRenderer.DrawText(g, "&" + toolMenuStripItem.CustomMnemonic.Value.ToString(), textFont, acceleratorRectangle, color, tff);

                    // Strip off the mnemonic and the padding characters on the menu items text, now that we've rendered them 
                    // in a separate column here, where the end result is the same, but alignment is better.
                    text = text.Substring(ToolMenuStripItem.NUM_PADDING_SPACES + 1);
                }
            }

            // draw rest of the text, shifted right if necesary to make room for separate accelerator column drawn above when applicable:   
            Rectangle rest = e.TextRectangle;
            // All text is shifted while the column is shown, even for items without a mnemonic, so
            // captions stay aligned.
            if (this.ShowingExtraAccelerators)
                rest.X += ACCELERATOR_COLUMN_WIDTH;
            if(null != toolMenuStripItem)
            {
                // For mnemonic items, HidePrefix stops an underline in the caption while the
                // doubled ampersands still draw as single ones.
                if(toolMenuStripItem.CustomMnemonic != null)
                {
                tff |= TextFormatFlags.HidePrefix;
            }
            }
            TextRenderer.DrawText(g, text, textFont, rest, color, tff);
        }

        /// <summary>
        /// Removes margin and padding from every item this renderer initializes.
        /// </summary>
        protected override void InitializeItem(ToolStripItem item)
        {
            base.InitializeItem(item);
            item.Margin = new Padding(0);
            item.Padding = new Padding(0);
        }
    }
}
