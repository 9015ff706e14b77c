/*
 * Builds WPF view models that present dgnlib XDataTree nodes (tasks, main tasks, tool boxes, menus
 * and application tools) as source components for ribbon customization. The static factory
 * CreateDgnlibNodeViewModelFromXDataTreeNode reads each node's user-interface EC instance and
 * branches on its UIType. Depending on the type, it builds a node view model with a relay command
 * and an icon, follows a reference path into another session data tree and recurses, or returns
 * null for data it cannot interpret. Node view models build their children on each read of
 * ChildComponents by running the same factory over the child nodes and dropping the nulls.
 * Container view models take a data tree processor or a tool box owner, build their root list on
 * the first read of PotentialSourceComponents and reuse it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.XDataTree;
using System.Windows.Media;
using Bentley.ECObjects.Instance;
using Bentley.MstnPlatformNET.GUI;
using Bentley.MstnPlatformNET.Commands;
using Bentley.MstnPlatformNET.WPF;
using Bentley.MstnPlatformNET.XDataTree;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.UI.Mvvm;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.ECObjects.Schema;

namespace Bentley.RibbonView.RibbonCustomize
{
    /// <summary>
    ///  generic node binding from DgnlibV8I.dll for some of the het.dgnlib.definitions data
    /// </summary>
    class DgnlibNodeViewModel : ViewModelBase, IRibbonSourceComponent
    {
        /// <summary>
        /// The wrapped data tree node, set once in the constructor; ChildComponents enumerates its
        /// children and DataTreeNode exposes it to containers, which check AllowChildren on it.
        /// </summary>
        XDataTreeNode m_dataTreeNode;

        bool m_IsExpanded;
        bool m_IsSelected;
        /// <summary>
        /// Only stored and announced through change notification; nothing in this class reads it to
        /// block edits.
        /// </summary>
        bool m_IsReadOnly;

        string m_Name;
        string m_Label;
        string m_Description;
        /// <summary>
        /// The relay command assigned by the factory; Image is derived from it, so nodes built
        /// without a command, such as tool containers and user menus, show no image.
        /// </summary>
        private MstnRelayCommand m_Command;

        /// <summary>
        /// Name, Label and Description all start as the node name, and the factory then overwrites
        /// Label and Description when the data supplies better text. The node is dereferenced at
        /// once, so it must not be null.
        /// </summary>
        public DgnlibNodeViewModel(XDataTreeNode dataTreeNode)
        {
            this.m_dataTreeNode = dataTreeNode;

            this.m_Name = dataTreeNode.Name;
            this.m_Label = this.m_Name;
            this.m_Description = this.m_Name;
        }

        public string Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                // The comparison is made on the stored string, which the constructor fills from
                // the node name, so a notification is raised only when the text really changes.
                if (!this.m_Name.Equals(value))
                {
                    this.m_Name = value;
                    this.NotifyOfPropertyChange(() => this.Name);
                }
            }
        }
        public string Label
        {
            get
            {
                return this.m_Label;
            }
            set
            {
                if (!this.m_Label.Equals(value))
                {
                    this.m_Label = value;
                    this.NotifyOfPropertyChange(() => this.Label);
                }
            }
        }

        public string Description
        {
            get
            {
                return this.m_Description;
            }
            set
            {
                if (!this.m_Description.Equals(value))
                {
                    this.m_Description = value;
                    this.NotifyOfPropertyChange(() => this.Description);
                }
            }
        }

        public MstnRelayCommand Command
        {
            get
            {
                return this.m_Command;
            }
            set
            {
                // Reference comparison, so assigning the same command instance again raises no
                // notification.
                if(this.m_Command != value)
                {
                    this.m_Command = value;
                    this.NotifyOfPropertyChange(() => this.Description);
                }
            }
        }
        /// <summary>
        /// The collection is built fresh on every read and is never cached, so each read runs the
        /// factory over all child nodes again and returns new view model instances. A node that
        /// does not allow children yields null rather than an empty collection.
        /// </summary>
        public ObservableCollection<IRibbonSourceComponent> ChildComponents
        {
            get
            {
                /// no children? done here
                if (!this.m_dataTreeNode.AllowChildren)
                    return null;
                /// this is a generic conversion, add in all we know and can interpret!
                IList<IRibbonSourceComponent> availableComponents = new List<IRibbonSourceComponent>();
                DgnlibNodeViewModel nodeVM;
                // Children the factory cannot map come back as null and are skipped, so the result
                // can hold fewer items than ChildNodes; a child that is a reference resolves to
                // the view model of its target node.
                foreach (XDataTreeNode node in this.m_dataTreeNode.ChildNodes)
                {
                    nodeVM = CreateDgnlibNodeViewModelFromXDataTreeNode(node);
                    if (nodeVM != null)
                        availableComponents.Add(nodeVM);
                }
                return new ObservableCollection<IRibbonSourceComponent>(availableComponents);
            }
        }

        public XDataTreeNode DataTreeNode
        {
            get
            {
                return this.m_dataTreeNode;
            }
        }
        
        /// <summary>
        /// is it side presented?
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return m_IsExpanded;
            }
            set
            {
                if (value != m_IsExpanded)
                {
                    m_IsExpanded = value;
                    NotifyOfPropertyChange(() => IsExpanded);
                }
            }
        }

        /// <summary>
        /// is it mouse selected?
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return m_IsSelected;
            }
            set
            {
                if (value != m_IsSelected)
                {
                    m_IsSelected = value;
                    NotifyOfPropertyChange(() => IsSelected);
                }
            }
        }

        /// <summary>
        /// System and/or internal default settings can markup user defined data to remain un-editable
        /// it not allowed to change will be in read-only mode (TBD!)
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return m_IsReadOnly;
            }
            set
            {
                if (value != m_IsReadOnly)
                {
                    m_IsReadOnly = value;
                    NotifyOfPropertyChange(() => IsReadOnly);
                }
            }
        }

        /// <summary>
        /// Not raised through change notification; it reads the command's small image at the time
        /// of the get and is null while no command is set.
        /// </summary>
        public ImageSource Image
        {
            get
            {
                if (null != this.m_Command)
                {
                    return this.m_Command.SmallImage;
                }

                return null;
            }
        }

        /// <summary>
        ///  the build in logic to determines the kind of custom dgnlib (per XDatatree) to map into the app specific Ribbon View graph nodes
        /// </summary>
        /// <param name="dtNode">current data tree node (already instantiated XDataNode) to map to a RibbonView backing VM</param>
        /// <returns>a default initialized DgnlibNodeViewModel created from the dtNode that corresponds to Ribbon Customization data model</returns>
        public static DgnlibNodeViewModel CreateDgnlibNodeViewModelFromXDataTreeNode(XDataTreeNode dtNode)
        {
            // The factory returns null in each of these cases: a null node, no user-interface
            // instance, no UIType, an unrecognized UIType, an unsupported menu item type, or any
            // failure to build the command. Callers must filter out the nulls.
            if (null == dtNode)
                return null;
            // Scratch values shared by the branches below; the helpers fill them through ref
            // parameters, and commandString is reused both for keyin text and for bitmap names.
            string curRscFileName = null;
            int curRscType = 0, curRscID = 0;
            string commandString = null, toolPath = null
                , label = null, balloonText = null, description = null;
            UInt64 cmdNumber = 0;
            string appName = null, cmdName = null, iconName = null;
            // The instance of the user-interface base class drives all the mapping below; a node
            // without one is not treated as a ribbon source.
            IECInstance uiInst = dtNode.GetECInstanceByClassName(DgnlibUserInterfaceManager.BaseClassName);
            if (null == uiInst)
                return null;
            // An instance lacking UIType counts as missing data.
            var uiTypeString = uiInst["UIType"].StringValue;
            if (null == uiTypeString)
                return null;
            // UIType values are matched here without regard to case, so "namedtool" selects the
            // same branch as "NamedTool".
            if (uiTypeString.Equals("ApplicationToolRef", StringComparison.InvariantCultureIgnoreCase))
            {
                /// got to the real data instance! Do any referenced tools fail? return null - TBD!
                string iconType = string.Empty;
                // The helper fills label, description, command name and number, application name
                // and icon data from the instance and the node's full path; when it returns false,
                // the whole node is dropped.
                if(!Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonViewModelHelper.GetApplicationRefCmdData(uiInst, ref label, ref description, ref cmdName, ref cmdNumber, ref appName, ref iconName, ref iconType, dtNode.FullPath))
                {
                    return null;
                }
                /// got data good to go - create the display and runtime objects for the Ribbon control backing VMs
                DgnlibNodeViewModel appRefTool = new DgnlibNodeViewModel(dtNode);
                appRefTool.Label = label;
                appRefTool.Description = description;
                // The command is identified by number, name and application; a failed creation
                // drops the node instead of showing a tool that cannot run.
                var appRefCom = ApplicationRefCommand.Create(cmdNumber, cmdName, appName);
                if (null == appRefCom)
                {
                    return null;
                }
                // Icon precedence: a named icon wins; without one, the resource icon is used. If
                // the resource icon exists but its data cannot be read, no icon is set at all, and
                // only a missing RscIcon property falls back to the generic name.
                if(!string.IsNullOrWhiteSpace(iconName))
                {
                    appRefCom.IconName = iconName;
                }
                else
                {
                    IECValueContainer resourceIcon = uiInst.GetPropertyValue("ApplicationToolRef.RscIcon") as IECValueContainer;
                    if (null != resourceIcon)
                    {
                        if (RibbonHelper.GetResourceBasedIconData(resourceIcon, ref curRscFileName, ref curRscType, ref curRscID))
                        {
                            appRefCom.IconSpec = new RscIconSpec(IconType.Small, curRscID, curRscFileName);
                        }
                    }
                    else
                    {
                        appRefCom.IconName = "Tool";      /// use generic command to avoid crash on un-mapped id
                    }
                }

                appRefTool.Command = new MstnRelayCommand(appRefCom);
                return appRefTool;
            }
            else if (uiTypeString.Equals("NamedToolRef", StringComparison.InvariantCultureIgnoreCase))
            {
                // Each of the three reference types resolves its path in its own session tree
                // (tool boxes, tasks or main tasks) and recurses. The returned view model
                // therefore wraps the target node, not the reference node, and a reference whose
                // path is null, unset or unresolved yields null.
                IECPropertyValue toolRefPath = uiInst["NamedToolRef.ToolPath"];
                if (null != toolRefPath && !toolRefPath.IsNull)
                {
                    XDataTreeNode namedToolNode = XDataTreeSessionMgr.ToolBoxDataTrees.FindNodeByPath(toolRefPath.StringValue);
                    if (null != namedToolNode)
                    {
                        return DgnlibNodeViewModel.CreateDgnlibNodeViewModelFromXDataTreeNode(namedToolNode);
                    }
                }

                /// this CDA pointer may have been deleted! return command VM with NULL!
                return null;
            }
            else if (uiTypeString.Equals("TaskRef", StringComparison.InvariantCultureIgnoreCase))
            {
                // Same resolution as NamedToolRef, but looked up in the task data trees.
                IECPropertyValue taskPathValue = uiInst["TaskRef.TaskPath"];
                if (null != taskPathValue && !taskPathValue.IsNull)
                {
                    XDataTreeNode tskNode = XDataTreeSessionMgr.TaskDataTrees.FindNodeByPath(taskPathValue.StringValue);
                    if (null != tskNode)
                    {
                        return DgnlibNodeViewModel.CreateDgnlibNodeViewModelFromXDataTreeNode(tskNode);
                    }
                }

                /// this CDA pointer may have been deleted! return command VM with NULL!
                return null;
            }
            else if (uiTypeString.Equals("MainTaskRef", StringComparison.InvariantCultureIgnoreCase))
            {
                // Same resolution again, but looked up in the main task data trees.
                IECPropertyValue mainTaskPath = uiInst["MainTaskRef.MainTaskPath"];
                if (null != mainTaskPath && !mainTaskPath.IsNull)
                {
                    XDataTreeNode tskNode = XDataTreeSessionMgr.MainTaskDataTrees.FindNodeByPath(mainTaskPath.StringValue);
                    if (null != tskNode)
                    {
                        return DgnlibNodeViewModel.CreateDgnlibNodeViewModelFromXDataTreeNode(tskNode);
                    }
                }

                /// this CDA pointer may have been deleted! return command VM with NULL!
                return null;
            }
            else if (uiTypeString.Equals("NamedTool", StringComparison.InvariantCultureIgnoreCase))
            {
                /// got to the real data instance! Do any referenced tools fail? return null - TBD!
                DgnlibNodeViewModel namedToolCmd = new DgnlibNodeViewModel(dtNode);

                /// internal functionality doesn't provide any documentation forward, have to layer in defensive language with "TaskRef" !
                namedToolCmd.Label = dtNode.Name;

                /// check if any ballon text exists, and documentation provided. Copy it forward if so
                IECPropertyValue localBalloonText = uiInst.GetPropertyValue("NamedTool.ProcessingData.BalloonText");
                // Balloon text, when present and non-empty, replaces the description; otherwise
                // the description stays the node name set by the constructor.
                if (!localBalloonText.IsNull)
                {
                    balloonText = localBalloonText.StringValue;
                    if (!string.IsNullOrEmpty(balloonText))
                    {
                        namedToolCmd.Description = balloonText;
                    }
                }

                // The command runs the tool by its own full path in the data tree through the
                // fixed activate-by-path command number under the "USTN" application name, so no
                // command data from the instance is needed.
                ApplicationRefCommand namedToolAppRef = ApplicationRefCommand.Create(UserInterfaceMgr.ActivateToolByPathCmdNum, "USTN", dtNode.FullPath);
                if (null == namedToolAppRef)
                {
                    return null;
                }

                // The icon type defaults to "BitMapIcon" when the property is absent, and only
                // that type, matched case-sensitively, reads a bitmap name.
                string namedToolType = ECInstanceHelper.GetInstanceStringValue(uiInst, "NamedTool.Icon.NamedToolType", "BitMapIcon");
                if (namedToolType.Equals("BitMapIcon"))
                {
                    IECPropertyValue bitMapName = uiInst.GetPropertyValue("NamedTool.Icon.BitMapIcon.BitMapName");
                    if (null != bitMapName && !bitMapName.IsNull)
                    {
                        commandString = bitMapName.StringValue;
                        if(!string.IsNullOrEmpty(commandString))
                        {
                            namedToolAppRef.IconName = commandString;
                        }
                    }
                }

                // Resource icon fallback: it runs when no bitmap name was set, which also covers
                // every non-bitmap icon type, and it is applied only when the resource file name
                // is non-empty.
                if (string.IsNullOrEmpty(namedToolAppRef.IconName))
                {
                    IECValueContainer resourceIcon = uiInst.GetPropertyValue("NamedTool.Icon.RscIcon") as IECValueContainer;
                    if (null != resourceIcon)
                    {
                        if (RibbonHelper.GetResourceBasedIconData(resourceIcon, ref curRscFileName, ref curRscType, ref curRscID))
                        {
                            if(!string.IsNullOrEmpty(curRscFileName))
                            {
                                namedToolAppRef.IconSpec = new RscIconSpec(IconType.Small, curRscID, curRscFileName);
                            }
                        }
                    }
                }

                // Unlike the ToolContainer and UserMenu branches, a named tool always leaves here
                // with a command, which also gives it an Image.
                namedToolCmd.Command = new MstnRelayCommand(namedToolAppRef);
                return namedToolCmd;
            }
            else if (uiTypeString.Equals("ToolContainer", StringComparison.InvariantCultureIgnoreCase))
            {
                /// got to the real data instance! Do any referenced tools fail? return null - TBD!
                return new DgnlibNodeViewModel(dtNode) { Label = dtNode.Name };
            }
            else if (uiTypeString.Equals("UserMenu", StringComparison.InvariantCultureIgnoreCase))
            {
                /// got to the real data instance! Do any referenced tools fail? return null - TBD!
                return new DgnlibNodeViewModel(dtNode) { Label = dtNode.Name.Replace("~", string.Empty) };
            }

            else if (uiTypeString.Equals("UserMenuItem", StringComparison.InvariantCultureIgnoreCase))
            {
                DgnlibNodeViewModel userMenuItem = new DgnlibNodeViewModel(dtNode);
                // Every "~" is removed from the display label, so a node named "~Edit" shows as
                // "Edit"; Name keeps the raw node name.
                userMenuItem.Label = dtNode.Name.Replace("~", string.Empty);

                // The item type defaults to 0 when the property is missing and is cast to the menu
                // item enumeration. Only CmdKeyin and ToolRef are handled, and any other value
                // falls to the default case and yields null.
                int userMenuItemType = ECInstanceHelper.GetInstanceIntValue(uiInst, "UserMenuItem.Type", 0);
                switch ((MenuRef.MenuItemTypeDefinition)userMenuItemType)
                {
                    case MenuRef.MenuItemTypeDefinition.CmdKeyin:
                        {
                            // A keyin item needs non-blank command text; without it there is
                            // nothing to run, so the item is dropped.
                            commandString = ECInstanceHelper.GetInstanceStringValue(uiInst, "UserMenuItem.CmdMenuItem.ProcessingData.CmdString", string.Empty);
                            if (string.IsNullOrWhiteSpace(commandString)) /// <-- unhandle instance! Null as per ribbon model needed!
                                return null;

                            UserKeyinCommand userKeyinCmd = UserKeyinCommand.Create(commandString);
                            if (null == userKeyinCmd)
                            {
                                return null;
                            }

                            // The icon type defaults to an empty string. Only the exact value
                            // "RscIcon" uses the resource icon, and any other value, including the
                            // default, tries the bitmap name instead.
                            string namedToolType = ECInstanceHelper.GetInstanceStringValue(uiInst, "UserMenuItem.CmdMenuItem.Icon.NamedToolType", string.Empty);
                            if (namedToolType.Equals("RscIcon"))
                            {
                                IECValueContainer resourceIcon = uiInst.GetPropertyValue("UserMenuItem.CmdMenuItem.Icon.RscIcon") as IECValueContainer;
                                if (null != resourceIcon)
                                {
                                    if (RibbonHelper.GetResourceBasedIconData(resourceIcon, ref curRscFileName, ref curRscType, ref curRscID))
                                    {
                                        if(!string.IsNullOrEmpty(curRscFileName))
                                        {
                                            userKeyinCmd.IconSpec = new RscIconSpec(IconType.Small, curRscID, curRscFileName);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // commandString is overwritten here with the bitmap name, which is
                                // safe because the keyin command has already been created from its
                                // earlier value.
                                IECPropertyValue bitMapName = uiInst.GetPropertyValue("UserMenuItem.CmdMenuItem.Icon.BitMapIcon.BitMapName");
                                if (null != bitMapName && !bitMapName.IsNull)
                                {
                                    commandString = bitMapName.StringValue;
                                    if (!string.IsNullOrEmpty(commandString))
                                    {
                                        userKeyinCmd.IconName = commandString;
                                    }
                                }
                            }

                            userMenuItem.Command = new MstnRelayCommand(userKeyinCmd);
                        }
                        return userMenuItem;
                    case MenuRef.MenuItemTypeDefinition.ToolRef:
                        {
                            // A tool reference item becomes a keyin; for example, a tool path of
                            // "NAMED_TOOL_BOX/features/SKThisIsATool" produces "CUSTOMIZE ACTIVATE
                            // TOOL NAMED_TOOL_BOX/features/SKThisIsATool".
                            toolPath = ECInstanceHelper.GetInstanceStringValue(uiInst, "UserMenuItem.ToolMenuItem.ToolPath", null);
                            if (string.IsNullOrEmpty(toolPath)) /// <-- no tool path means there is nothing we can do - so this is an error!
                                return null;

                            string activateNamedTool = string.Format("CUSTOMIZE ACTIVATE TOOL {0}", toolPath);
                            UserKeyinCommand userKeyinCmd = UserKeyinCommand.Create(activateNamedTool);
                            if (null == userKeyinCmd)
                            {
                                return null;
                            }

                            //embedded data tree NAMED_TOOL_BOX / features / SKThisIsATool
                            XDataTreeNode namedToolNode = XDataTreeSessionMgr.ToolBoxDataTrees.FindNodeByPath(toolPath);
                            if (null != namedToolNode)
                            {
                                IECInstance namedToolUiInst = namedToolNode.GetECInstanceByClassName(DgnlibUserInterfaceManager.BaseClassName);
                                if (null != namedToolUiInst)
                                {
                                    // The target's UIType is compared case-sensitively here,
                                    // unlike the top-level dispatch, and it defaults to empty,
                                    // which matches neither branch below.
                                    string namedToolType = ECInstanceHelper.GetInstanceStringValue(namedToolUiInst, "UIType", string.Empty);
                                    if (namedToolType.Equals("NamedTool"))
                                    {
                                        string namedToolIconType = ECInstanceHelper.GetInstanceStringValue(uiInst, "NamedTool.Icon.NamedToolType", "BitMapIcon");
                                        if (namedToolIconType.Equals("BitMapIcon"))
                                        {
                                            // The bitmap name is read from the target tool's
                                            // instance, not from the menu item's own instance.
                                            IECPropertyValue bitMapNamedToolName = namedToolUiInst.GetPropertyValue("NamedTool.Icon.BitMapIcon.BitMapName");
                                            if (null != bitMapNamedToolName && !bitMapNamedToolName.IsNull)
                                            {
                                                commandString = bitMapNamedToolName.StringValue;
                                                if (!string.IsNullOrEmpty(commandString))
                                                {
                                                    userKeyinCmd.IconName = commandString;
                                                }
                                            }
                                        }

                                        // Falls back to the target tool's resource icon only when
                                        // no bitmap name was applied, and only when the resource
                                        // file name is non-empty.
                                        if(string.IsNullOrEmpty(userKeyinCmd.IconName))
                                        {
                                            IECValueContainer resourceIcon = namedToolUiInst.GetPropertyValue("NamedTool.Icon.RscIcon") as IECValueContainer;
                                            if (null != resourceIcon)
                                            {
                                                if (RibbonHelper.GetResourceBasedIconData(resourceIcon, ref curRscFileName, ref curRscType, ref curRscID))
                                                {
                                                    if (!string.IsNullOrEmpty(curRscFileName))
                                                    {
                                                        userKeyinCmd.IconSpec = new RscIconSpec(IconType.Small, curRscID, curRscFileName);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (namedToolType.Equals("ApplicationToolRef"))
                                    {
                                        // For an application tool reference target, only its
                                        // resource icon is considered; a named icon on that target
                                        // is not read here.
                                        IECValueContainer resourceIcon = namedToolUiInst.GetPropertyValue("ApplicationToolRef.RscIcon") as IECValueContainer;
                                        if (null != resourceIcon)
                                        {
                                            if (RibbonHelper.GetResourceBasedIconData(resourceIcon, ref curRscFileName, ref curRscType, ref curRscID))
                                            {
                                                if (!string.IsNullOrEmpty(curRscFileName))
                                                {
                                                    userKeyinCmd.IconSpec = new RscIconSpec(IconType.Small, curRscID, curRscFileName);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Reached whenever the keyin was created, whatever the icon lookup
                            // found.
                            userMenuItem.Command = new MstnRelayCommand(userKeyinCmd);
                        }
                        return userMenuItem;
                    // Separators, submenus and any other item types have no mapping here.
                    default:
                        return null;
                }
            }
            // Reached only for a UIType that matches none of the branches above.
            return null;
        }
    }

    /// <summary>
    ///  generic container binding from DgnlibV8I.dll for some of the DTN node support
    /// </summary>
    abstract class DgnlibNodeContainerViewModel : ViewModelBase, IRibbonSourceContainers
    {
        /// <summary>
        /// Filled on the first read of PotentialSourceComponents and then reused, so changes made
        /// to the data trees afterwards are not reflected.
        /// </summary>
        IList<IRibbonSourceComponent> m_SourceCollections;
        /// <summary>
        /// Supplies the container's name, its potential owners and each owner's root nodes; each
        /// derived class passes in one session data tree.
        /// </summary>
        DataTreesProcessor m_dtProcessor;
        
        internal DgnlibNodeContainerViewModel(DataTreesProcessor dtProcessor)
        {
            this.m_dtProcessor = dtProcessor;
        }
        public string Name
        {
            get
            {
                // The display name comes straight from the processor's data type name.
                return this.m_dtProcessor.DataTypeName;
            }
        }
        public IList<IRibbonSourceComponent> PopulateAvailableSourceContainers()
        {
            /// this is a generic conversion, add in all we know and can interpret!
            IList<IRibbonSourceComponent> availableComponents = new List<IRibbonSourceComponent>();

            // Every derived container issues this same owner query; only the processor it runs
            // against differs.
            System.Collections.Generic.List<ECIXDataTreeOwner> ownerCollection = this.m_dtProcessor.GetPotentialDataTreeOwners(DgnlibClassType.Tasks, false);
            XDataTreeRootNodesCollection nodeCollection;
            DgnlibNodeViewModel ownerVM;
            foreach (ECIXDataTreeOwner owner in ownerCollection)
            {
                // Null entries in the owner list are skipped rather than treated as an error.
                if(null != owner)
                {
                    nodeCollection = this.m_dtProcessor.GetRootNodeCollectionByOwner(owner);
                    foreach (XDataTreeNode node in nodeCollection)
                    {
                        ownerVM = DgnlibNodeViewModel.CreateDgnlibNodeViewModelFromXDataTreeNode(node);
                        // Only root nodes that map to a view model and allow children are kept, so
                        // a root that is a single tool, or that resolves to one through a
                        // reference, is left out.
                        if (null != ownerVM && ownerVM.DataTreeNode.AllowChildren)
                            availableComponents.Add(ownerVM);
                    }
                }
            }

            return availableComponents;
        }

        public IList<IRibbonSourceComponent> PotentialSourceComponents
        {
            get
            {
                // Lazy fill: the first read builds the list, and an empty result is cached just
                // like a filled one.
                if (null == m_SourceCollections)
                    m_SourceCollections = this.PopulateAvailableSourceContainers();

                return m_SourceCollections;
            }
        }
    }

    /// <summary>
    /// Each derived container only binds the base to one session data tree, which decides its name,
    /// its owners and its root nodes.
    /// </summary>
    class DgnlibTasksContainerViewModel : DgnlibNodeContainerViewModel
    {
        public DgnlibTasksContainerViewModel() : base(XDataTreeSessionMgr.TaskDataTrees)
        {
        }
    }

    /// <summary>
    /// Bound to the main task data trees.
    /// </summary>
    class DgnlibMainTasksContainerViewModel : DgnlibNodeContainerViewModel
    {
        public DgnlibMainTasksContainerViewModel() : base(XDataTreeSessionMgr.MainTaskDataTrees)
        {
        }
    }

    /// <summary>
    /// Bound to the tool box data trees.
    /// </summary>
    class DgnlibToolsContainerViewModel : DgnlibNodeContainerViewModel
    {
        public DgnlibToolsContainerViewModel() : base(XDataTreeSessionMgr.ToolBoxDataTrees)
        {
        }
    }

    /// <summary>
    /// Bound to the menu data trees.
    /// </summary>
    class DgnlibMenusContainerViewModel : DgnlibNodeContainerViewModel
    {
        public DgnlibMenusContainerViewModel() : base(XDataTreeSessionMgr.MenuDataTrees)
        {
        }
    }

    /// <summary>
    /// Lists the root nodes of a single tool box owner looked up by a fixed name, loading the
    /// application tools into the virtual dgnlib first when that owner is missing or empty.
    /// </summary>
    class ApplicationToolboxesViewModel : ViewModelBase, IRibbonSourceContainers
    {
        IList<IRibbonSourceComponent> m_SourceCollections;
        ECIXDataTreeOwner m_owner;

        public ApplicationToolboxesViewModel()
        {
            this.m_owner = XDataTreeSessionMgr.ToolBoxDataTrees.GetDataTreeOwnerByName("__MicroStation__");
            // When the owner is missing or has no nodes for the tool box handler, the application
            // tools are loaded and the owner is looked up again. That second lookup can still
            // fail, which leaves the owner null.
            if (null == this.m_owner || !this.m_owner.ContainsNodes(XDataTreeSessionMgr.ToolBoxDataTrees.HandlerID))
            {
                UserInterfaceMgr.LoadMdlApplicationToolsIntoVirtualDgnLib();
                this.m_owner = XDataTreeSessionMgr.ToolBoxDataTrees.GetDataTreeOwnerByName("__MicroStation__");
            }
        }
        
        public string Name
        {
            get{
                if (null != this.m_owner)
                    return this.m_owner.Label;
                // Returned when the owner could not be resolved even after loading.
                return "Unknown";
            }
        }
        
        public IList<IRibbonSourceComponent> PopulateAvailableSourceContainers()
        {
            /// this is a generic conversion, add in all we know and can interpret!
            IList<IRibbonSourceComponent> availableComponents = new List<IRibbonSourceComponent>();
            // Unlike the base container, it keeps every root node that maps, including roots
            // without children, and it does not check the owner for null first.
            XDataTreeRootNodesCollection nodeCollection = XDataTreeSessionMgr.ToolBoxDataTrees.GetRootNodeCollectionByOwner(this.m_owner);
            DgnlibNodeViewModel ownerVM;
            foreach (XDataTreeNode node in nodeCollection)
            {
                ownerVM = DgnlibNodeViewModel.CreateDgnlibNodeViewModelFromXDataTreeNode(node);
                if (null != ownerVM)
                    availableComponents.Add(ownerVM);
            }
            
            return availableComponents;
        }

        public IList<IRibbonSourceComponent> PotentialSourceComponents
        {
            get
            {
                // Same lazy, one-time fill as the base container, so later loads of application
                // tools do not update the cached list.
                if (null == m_SourceCollections)
                    m_SourceCollections = this.PopulateAvailableSourceContainers();
                return m_SourceCollections;
            }
        }
    }
}
