/*
 * A context menu for a tool container, built from a tree of data nodes whose base UI instance
 * carries a "UIType" string that decides whether each node becomes a separator, a submenu or a
 * tool item. CreateFromDataNode is the entry point: it resolves task references, checks the
 * container, then walks its children one level deep and nests sub-containers as drop-down items.
 * Once created, the menu's OnOpened can inject a synthetic button-up through mouse_event, and
 * OnVisibleChanged closes it when it is hidden.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using Bentley.UI.Controls;
using Bentley.UI.Attributes;
using Bentley.UI.Converters;
using Bentley.MstnPlatformNET;

using Bentley.UI;

using Bentley.MicroStation.Templates.Support;

using VSLib = Bentley.MicroStation.Templates;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Units;
using Bentley.ECObjects.XML;
using Bentley.ECXAttributes;

namespace Bentley.MicroStation.Templates
{
    /// <summary>
    /// A context menu whose icon size follows the session's preferred icon size and whose renderer
    /// is always a ToolContextMenuStripRenderer, which ShowingExtraAccelerators depends on.
    /// </summary>
    public class ToolContextMenuStrip : ContextMenuStrip
    {
        /// <summary>
        /// Flag values passed as dwFlags to the Win32 mouse_event call; they can be ORed together.
        /// </summary>
        protected const uint MouseEventLeftDown = 0x2;
        protected const uint MouseEventLeftUp = 0x4;
        protected const uint MouseEventRightDown = 0x8;
        protected const uint MouseEventRightUp = 0x10;
        protected const uint MouseEventMiddleDown = 0x20;
        protected const uint MouseEventMiddleUp = 0x40;
        protected const uint MouseEventAbsolute = 0x8000;

        [DllImport("user32.dll")]
        protected static extern void mouse_event(uint dwFlags, int dx, int dy, uint dwData, IntPtr dwExtraInfo);
        /// <summary>
        /// Defaults to true, so every menu sends the synthetic button-up on opening unless a caller
        /// turns it off.
        /// </summary>
        protected bool m_enableReClick = true;

        public bool EnableReClick
        {
            get { return m_enableReClick; }
            set { m_enableReClick = value; }
        }

        public ToolContextMenuStrip(bool showingExtraAccelerators)
            : base()
        {
            // Scales item images to the session's preferred icon width and height.
            this.ImageScalingSize = new System.Drawing.Size(Bentley.Internal.MicroStation.Session.Instance.PreferredIconWidth, Bentley.Internal.MicroStation.Session.Instance.PreferredIconHeight);
            // The renderer type set here is what ShowingExtraAccelerators casts back to.
            this.Renderer = new ToolContextMenuStripRenderer(showingExtraAccelerators);
        }

        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);

            // Builds one set of button-up flags for every button still held when the menu opens,
            // then sends them in a single synthetic event.
            if (m_enableReClick)
            {
                uint flagsUp = 0;

                // Control.MouseButtons reports logical buttons, so when buttons are swapped a held
                // logical left button is released with a right-up flag. Example: left held, not
                // swapped, gives flagsUp 0x4, and the call sends 0x8004.
                if (((Control.MouseButtons) & System.Windows.Forms.MouseButtons.Left) > 0)
                {
                    flagsUp |= System.Windows.Forms.SystemInformation.MouseButtonsSwapped ? MouseEventRightUp : MouseEventLeftUp;
                }

                if (((Control.MouseButtons) & System.Windows.Forms.MouseButtons.Right) > 0)
                {
                    flagsUp |= System.Windows.Forms.SystemInformation.MouseButtonsSwapped ? MouseEventLeftUp : MouseEventRightUp;
                }

                if (((Control.MouseButtons) & System.Windows.Forms.MouseButtons.Middle) > 0)
                {
                    // The middle button is never swapped, so it always maps straight to the
                    // middle-up flag.
                    flagsUp |= MouseEventMiddleUp;
                }

                // If no button is held, flagsUp stays 0 and the call still goes out, carrying only
                // the absolute flag.
                Point point = this.PointToScreen(this.Location);

                // generate another mouse up to keep the context menu active
                mouse_event(flagsUp | MouseEventAbsolute, point.X, point.Y, 0, default(IntPtr));
            }
        }

        public bool ShowingExtraAccelerators
        {
            get
            {
                // Throws InvalidCastException if Renderer has been replaced with a renderer of
                // another type.
                return ((ToolContextMenuStripRenderer)this.Renderer).ShowingExtraAccelerators;
            }
        }

        /// <summary>
        /// Returns null when the node has no base UI instance, when a task reference cannot be
        /// resolved, when the resolved node is not a displayable "ToolContainer", or when no items
        /// survive filtering. Otherwise the menu lists the container's children; sub-containers
        /// become submenus one level deep.
        /// </summary>
        public static ToolContextMenuStrip CreateFromDataNode(ECXDataTreeNode toolContainerDataNode, bool addOpenAsToolboxEntry)
        {
            ToolContextMenuStrip contextMenu = new ToolContextMenuStrip(true);
            // Shared mnemonic counter for the top level. Each submenu header and each direct tool
            // item advances it, so every top-level entry gets its own mnemonic.
            int customMnemonicIndex = 0;

            // get the topmost container's UIType
            IECInstance instance = toolContainerDataNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
            if (null == instance)
                return null;

            String elemUIType = ECInstanceHelper.GetInstanceStringValue(instance, "UIType", String.Empty);

            // convert TaskRef to actual tool container
            if (elemUIType.Equals("TaskRef") || elemUIType.Equals("MainTaskRef"))
            {
                // A "TaskRef" or "MainTaskRef" is replaced by the container it points to, and the
                // type is read again from that container's own instance.
                ECXDataTreeNode fullTaskContainerNode = ToolBoxManager.GetEffectiveTaskContainerNode(toolContainerDataNode, instance);

                if (null == fullTaskContainerNode)
                    return null;

                toolContainerDataNode = fullTaskContainerNode;
                instance = toolContainerDataNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);

                if (null == instance)
                    return null;

                elemUIType = ECInstanceHelper.GetInstanceStringValue(instance, "UIType", String.Empty);
            }

            if (!elemUIType.Equals("ToolContainer"))
                return null;

            if (!ToolMenuStripItem.IsContainerDisplayable(toolContainerDataNode, instance))
                return null;

            // Build up a list of items user has configured as HIDDEN
            List<HiddenToolData> hiddenItemList = ToolBoxManager.LoadHiddenToolList(ToolBoxManager.GetToolPathString(toolContainerDataNode), "MGDSHOOK");

            // the contextmenu does not show the container node itself, but only its tools,
            // so iterate over them to build the initial level of the menu
            foreach (ECXDataTreeNode elemDataNode in toolContainerDataNode.Nodes)
            {
                ECXDataTreeNode currentNode = elemDataNode;

                instance = currentNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);

                // no UI custom element?  just ignore this node
                if (null == instance)
                    continue;

                elemUIType = ECInstanceHelper.GetInstanceStringValue(instance, "UIType", String.Empty);

                // add tool or tool container as a menu item...
                if (elemUIType.Equals("ToolSeparator"))
                {
                    contextMenu.Items.Add(new ToolStripSeparator());
                    continue;
                }

                // If the reference cannot be resolved, the node keeps its reference type and falls
                // through to the tool branch below as is.
                if (elemUIType.Equals("TaskRef") || elemUIType.Equals("MainTaskRef"))
                {
                    ECXDataTreeNode fullTaskRefNode = ToolBoxManager.GetEffectiveTaskContainerNode(currentNode, instance);
                    if (null != fullTaskRefNode)
                    {
                        currentNode = fullTaskRefNode;

                        instance = currentNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
                        if (null == instance)
                            continue;

                        elemUIType = ECInstanceHelper.GetInstanceStringValue(instance, "UIType", String.Empty);
                    }
                }

                if (elemUIType.Equals("ToolContainer"))
                {
                    if (!ToolMenuStripItem.IsContainerDisplayable(currentNode, instance))
                        continue;

                    // The sub-container is skipped when its own path hash is in the parent's
                    // hidden list.
                    if (ToolMenuStripItem.IsUserHiddenItem(hiddenItemList, new HiddenToolData("MGDSHOOK", 1766026596, currentNode.PathHash)))
                        continue;

                    // Build up a list of items user has configured as HIDDEN
                    List<HiddenToolData> subContainerHiddenItemList = ToolBoxManager.LoadHiddenToolList(ToolBoxManager.GetToolPathString(currentNode), "MGDSHOOK");

                    // Submenu mnemonics restart at 0 for each sub-container, separate from the
                    // top-level counter.
                    int customMnemonicIndicator = 0;
                    ToolMenuStripItem toolContainerMenuItem = new ToolMenuStripItem();

                    toolContainerMenuItem.Text = currentNode.Name;
                    toolContainerMenuItem.CustomMnemonic = IconUtils.GetCustomMnemonics(customMnemonicIndex++);

                    // do not add tools that are invisible
                    foreach (ECXDataTreeNode innerDataNode in currentNode.Nodes)
                    {
                        IECInstance innerInstance = innerDataNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
                        // no UI custom element?  just ignore this node
                        if (null == innerInstance)
                            continue;

                        // Inner items are filtered against the sub-container's own hidden list,
                        // not the parent's.
                        ToolMenuStripItem item = ToolMenuStripItem.CreateAndRegisterMenuItem(innerDataNode, innerInstance, ref customMnemonicIndicator, subContainerHiddenItemList, addOpenAsToolboxEntry, contextMenu);
                        if (null != item)
                            toolContainerMenuItem.DropDownItems.Add(item);
                    }

                    // Empty submenus are dropped entirely. The header borrows the icon of its
                    // first drop-down item and keeps a reference to the root menu.
                    if (toolContainerMenuItem.HasDropDownItems)
                    {
                        toolContainerMenuItem.Image = toolContainerMenuItem.DropDownItems[0].Image;
                        toolContainerMenuItem.ParentRootMenu = contextMenu;
                        if (addOpenAsToolboxEntry)
                        {
                            toolContainerMenuItem.DropDownItems.Add(new ToolStripSeparator());
                            toolContainerMenuItem.DropDownItems.Add(ToolMenuStripItem.CreateOpenAsToolBoxItem(
                                new Size(Bentley.Internal.MicroStation.Session.Instance.PreferredIconWidth, Bentley.Internal.MicroStation.Session.Instance.PreferredIconHeight),
                                currentNode));
                        }

                        contextMenu.Items.Add(toolContainerMenuItem);
                    }
                }
                // It's a tool or maybe a tool placeholder...
                else
                {
                    if (elemUIType.Equals("NamedToolRef"))
                    {
                        // The hidden check uses the path hash of the reference node itself, before
                        // it is swapped for the tool it points to.
                        if (ToolMenuStripItem.IsUserHiddenItem(hiddenItemList, new HiddenToolData("MGDSHOOK", 1766026596, currentNode.PathHash)))
                            continue;

                        // The reference holds a tree path. An empty path, or one that finds no
                        // node in the toolbox data tree, skips the entry.
                        String toolPath = ECInstanceHelper.GetInstanceStringValue(instance, "NamedToolRef.ToolPath", null);
                        if (String.IsNullOrEmpty(toolPath))
                            continue;

                        ECXDataTreeNode toolNode = TemplateExtensionManager.ToolBoxDataTree.FindNodeByPath(toolPath, (DgnFileEntry)null);
                        if (null == toolNode)
                            continue;

                        currentNode = toolNode;

                        instance = toolNode.GetECInstanceByClassName(BaseUIExtender.BaseClassName);
                    }

                    // Direct tools use the shared top-level mnemonic counter and the container's
                    // hidden list, so a hidden or rejected tool yields null and is left out.
                    ToolMenuStripItem toolMenuItem = ToolMenuStripItem.CreateAndRegisterMenuItem(currentNode, instance, ref customMnemonicIndex, hiddenItemList, addOpenAsToolboxEntry, contextMenu);
                    if (null != toolMenuItem)
                        contextMenu.Items.Add(toolMenuItem);
                }
            }

            // The count is checked before the "open as toolbox" entry is added, so that entry
            // alone never produces a menu.
            if (0 == contextMenu.Items.Count)
                return null;

            if (addOpenAsToolboxEntry)
            {
                contextMenu.Items.Add(new ToolStripSeparator());
                // This entry opens the container that was actually used, which is the resolved
                // target when the input was a task reference.
                contextMenu.Items.Add(ToolMenuStripItem.CreateOpenAsToolBoxItem(
                    new Size(Bentley.Internal.MicroStation.Session.Instance.PreferredIconWidth, Bentley.Internal.MicroStation.Session.Instance.PreferredIconHeight),
                    toolContainerDataNode));
            }

            return contextMenu;
        }

        protected override void OnVisibleChanged(EventArgs args)
        {
            base.OnVisibleChanged(args);
            // Close runs only when the menu becomes hidden, not right after it is shown.
            if (!this.Visible)
                this.Close();
        }
    }
}
