/*
 * Tool strip above the template tree with buttons for new group, new template, cut, copy, paste,
 * move up, move down and delete. The constructor stores the tree and builds every button in a
 * disabled state, and Initialize then attaches one shared click handler to all of them.
 * EnableTools refreshes each button from the tree's GetEnableValue, using the same command names
 * as the context menu. HandleButtonClick finds the button by reference, checks the selection
 * count, and forwards the command to the tree, wrapping edits in undo marks the same way the
 * context menu does.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Bentley.UI.Controls.WinForms;
using Bentley.Internal.MicroStation;
using Bentley.MicroStation.Templates.Support;

namespace Bentley.MicroStation.Templates
{
    /// <summary>
    /// Class ElementTemplatesToolbar represents the ToolBoxToolStrip displayed
    /// above the ElementTemplatesTree.
    /// </summary>
    public class ElementTemplatesToolBar : ToolBoxToolStrip
    {
        /// <summary>
        /// Created once in LoadButtons and compared by reference in HandleButtonClick.
        /// </summary>
        private ToolStripButton m_ButtonAddTemplateGroup;
        private ToolStripButton m_ButtonAddTemplate;
        private ToolStripButton m_ButtonDeleteTemplate;
        private ToolStripButton m_ButtonCutTemplate;
        private ToolStripButton m_ButtonCopyTemplate;
        private ToolStripButton m_ButtonPasteTemplate;
        private ToolStripButton m_ButtonUpTemplate;
        private ToolStripButton m_ButtonDownTemplate;
        /// <summary>
        /// Tree that supplies the selection, the enable states and every command action.
        /// </summary>
        private ElementTemplateTree m_ParentTree;

        public ElementTemplatesToolBar(ElementTemplateTree parentTree)
        {
            m_ParentTree = parentTree;            
            // Buttons must exist before Initialize attaches click handlers, so they are created
            // here.
            LoadButtons();
        }

        #region Properties

        /// <summary>
        /// Gets the parent tree.
        /// </summary>
        /// <value>The parent tree.</value>
        public ElementTemplateTree ParentTree
        {
            get 
            { 
                return m_ParentTree; 
            }            
        }

        #endregion

        /// <summary>
        /// Initializes the clipboard user interface toolbox toolstrip.
        /// </summary>
        public void Initialize()
        {
            // All eight buttons share one handler, which tells them apart by sender.
            m_ButtonAddTemplateGroup.Click += new EventHandler(HandleButtonClick);
            m_ButtonAddTemplate.Click += new EventHandler(HandleButtonClick);
            m_ButtonCutTemplate.Click += new EventHandler(HandleButtonClick);
            m_ButtonCopyTemplate.Click += new EventHandler(HandleButtonClick);
            m_ButtonPasteTemplate.Click += new EventHandler(HandleButtonClick);
            m_ButtonUpTemplate.Click += new EventHandler(HandleButtonClick);
            m_ButtonDownTemplate.Click += new EventHandler(HandleButtonClick);
            m_ButtonDeleteTemplate.Click += new EventHandler(HandleButtonClick);
        }

        /// <summary>
        /// Loads the buttons into the toolbox toolstrip. All buttons start disabled.
        /// </summary>
        public void LoadButtons()
        {
            // Icons and localized labels come from the same CustomizeIcons names the context menu
            // uses; the first argument repeats the field name.
            m_ButtonAddTemplateGroup = CustomizeIcons.CreateToolStripButton("m_ButtonAddTemplateGroup", CustomizeIcons.NEWTEMPLATEGROUP, TemplateManager.GetLocalizedString("LABEL_NewTemplateGroup"));
            m_ButtonAddTemplate = CustomizeIcons.CreateToolStripButton("m_ButtonAddTemplate", CustomizeIcons.NEWTEMPLATE, TemplateManager.GetLocalizedString("LABEL_NewTemplate"));

            m_ButtonCutTemplate = CustomizeIcons.CreateToolStripButton("m_ButtonCutTemplate", CustomizeIcons.CUT, TemplateManager.GetLocalizedString("LABEL_Cut"));
            m_ButtonCopyTemplate = CustomizeIcons.CreateToolStripButton("m_ButtonCopyTemplate", CustomizeIcons.COPY, TemplateManager.GetLocalizedString("LABEL_Copy"));
            m_ButtonPasteTemplate = CustomizeIcons.CreateToolStripButton("m_ButtonPasteTemplate", CustomizeIcons.PASTE, TemplateManager.GetLocalizedString("LABEL_Paste"));

            m_ButtonUpTemplate = CustomizeIcons.CreateToolStripButton("m_ButtonUpTemplate", CustomizeIcons.UPITEM, TemplateManager.GetLocalizedString("LABEL_Up"));

            m_ButtonDownTemplate = CustomizeIcons.CreateToolStripButton("m_ButtonDownTemplate", CustomizeIcons.DOWNITEM, TemplateManager.GetLocalizedString("LABEL_Down"));

            m_ButtonDeleteTemplate = CustomizeIcons.CreateToolStripButton("m_ButtonDeleteTemplate", CustomizeIcons.DELETE, TemplateManager.GetLocalizedString("LABEL_Delete"));

            // Buttons stay disabled until EnableTools is called.
            DisableTools();

            // Order on the strip: new group and new template, then cut, copy and paste, then up
            // and down, then delete, with three separators between the groups.
            this.Items.AddRange(new ToolStripItem [] { m_ButtonAddTemplateGroup, m_ButtonAddTemplate, new ToolStripSeparator(), 
                                                       m_ButtonCutTemplate, m_ButtonCopyTemplate, m_ButtonPasteTemplate, 
                                                       new ToolStripSeparator(), m_ButtonUpTemplate, m_ButtonDownTemplate, 
                                                       new ToolStripSeparator(), m_ButtonDeleteTemplate});        
        }

        /// <summary>
        /// Handles the button click event.  If the relevant button was clicked a tree function is
        /// executed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">an EventArgs object containing the arguments passed from the toolstrip.</param>
        private void HandleButtonClick(Object sender, EventArgs e)
        {
            // Most branches check the selection count: new group, new template, up, down and paste
            // need exactly one selected node, cut needs at least one, delete needs any, and copy
            // has no check.
            if (m_ButtonAddTemplateGroup == sender)
            {
                // The undo mark is created and cleared even when the count check skips the tree
                // call.
                UndoMark newMark = new Internal.MicroStation.UndoMark(TemplateManager.GetLocalizedString("UNDO_AddTemplateGroup"), false);
                if (ParentTree.SelectedNodes.Count == 1)
                    ParentTree.CreateNewTemplateGroup(ParentTree.SelectedNodes[0], true, ref newMark);
                newMark.Clear();
                return;
            }
            if (m_ButtonAddTemplate == sender)
            {
                UndoMark newMark = new Internal.MicroStation.UndoMark(TemplateManager.GetLocalizedString("UNDO_AddTemplate"), false);
                if (ParentTree.SelectedNodes.Count == 1)
                    ParentTree.CreateNewTemplate(ParentTree.SelectedNodes[0], ref newMark);
                newMark.Clear();
                return;
            }
            if (m_ButtonDeleteTemplate == sender)
            {
                if (ParentTree.SelectedNodes.Count > 0)
                    ParentTree.DeleteTemplateNodes(null);
                return;
            }
            if (m_ButtonUpTemplate == sender)
            {
                // The move is bracketed by the tree's BeginUpdate and EndUpdate, and EndUpdate
                // runs even when the move is skipped.
                ParentTree.BeginUpdate();
                if (ParentTree.SelectedNodes.Count == 1)
                    ParentTree.MoveTemplateNode(ParentTree.SelectedNodes[0], true);
                ParentTree.EndUpdate();
                return;
            }
            if (m_ButtonDownTemplate == sender)
            {
                ParentTree.BeginUpdate();
                if (ParentTree.SelectedNodes.Count == 1)
                    ParentTree.MoveTemplateNode(ParentTree.SelectedNodes[0], false);
                ParentTree.EndUpdate();
                return;
            }
            if (m_ButtonCutTemplate == sender)
            {
                UndoMark newMark = new Internal.MicroStation.UndoMark(TemplateManager.GetLocalizedString("UNDO_CutTemplate"), false);
                if (ParentTree.SelectedNodes.Count >= 1)
                    ParentTree.LoadSelectedIntoClipboard(true, newMark);
                newMark.Clear();
                return;
            }
            if (m_ButtonCopyTemplate == sender)
            {
                UndoMark newMark = new Internal.MicroStation.UndoMark(TemplateManager.GetLocalizedString("UNDO_CopyTemplate"), false);
                ParentTree.LoadSelectedIntoClipboard(false, newMark);
                newMark.Clear();
                return;
            }
            if (m_ButtonPasteTemplate == sender)
            {
                UndoMark newMark = new Internal.MicroStation.UndoMark(TemplateManager.GetLocalizedString("UNDO_PasteTemplate"), false);
                if (ParentTree.SelectedNodes.Count == 1)
                    ParentTree.PasteFromClipboard(ParentTree.SelectedNodes[0], newMark, DropHints.Move | DropHints.Copy);
                newMark.Clear();
                return;
            }
        }

        /// <summary>
        /// Enables the tools.  Proper toolstrip buttons are enabled based
        /// upon the selected node state in the tree View.
        /// </summary>
        internal void EnableTools()
        {
 	            // Each button's state comes from the tree and is evaluated over the whole
 	            // selection.
 	            m_ButtonAddTemplateGroup.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "NewGroup");
                m_ButtonAddTemplate.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "NewItem");
                m_ButtonDeleteTemplate.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "Delete");
                m_ButtonCutTemplate.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "Cut");
                m_ButtonCopyTemplate.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "Copy");
                m_ButtonPasteTemplate.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "Paste");
                m_ButtonUpTemplate.Enabled = ParentTree.GetEnableValue(ParentTree.SelectedNodes, "Move");
                // Down copies Up's state because both depend on the single "Move" value.
                m_ButtonDownTemplate.Enabled = m_ButtonUpTemplate.Enabled;
        }
        
        /// <summary>
        /// Disables the tools.  When the logic can't determine
        /// what the toolbar state should represent.  Everything is
        /// disabled.
        /// </summary>
        private void DisableTools()
        {
            // Turns off all eight buttons, including Delete.
            m_ButtonAddTemplateGroup.Enabled = false;
            m_ButtonAddTemplate.Enabled = false;
            m_ButtonCutTemplate.Enabled = false;
            m_ButtonCopyTemplate.Enabled = false;
            m_ButtonPasteTemplate.Enabled = false;
            m_ButtonUpTemplate.Enabled = false;
            m_ButtonDownTemplate.Enabled = false;
            m_ButtonDeleteTemplate.Enabled = false;
        }
    }
}
