/*
 * Wires undo and redo menu commands into the editor and connects them to an IUndoManager. Init
 * reads message templates and creates a manager from the configured assembly and class names when
 * the editor has none. It then adds Undo and Redo items to both the navigator and the view main
 * menus with Ctrl+Z and Ctrl+Y, and subscribes to document add and remove events. Popup handlers
 * relabel and enable the items from the manager's next group names, the click handlers run Undo or
 * Redo with status messages, and AfterAdd and AfterRemove keep the manager's document
 * registrations in step.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace Bentley.Axe
{
	/// <summary>
	/// Summary description for UndoRedoCommand.
	/// </summary>
	[ConfigurationTemplate(
		 "<Extension " + 
			 " undo-menu='&amp;Edit.&amp;Undo'" +
			 " redo-menu='&amp;Edit.&amp;Redo'" +
			 " manager-assembly='AxeLib'" +
			 " manager-class='Bentley.Axe.XmlUndoManager'" +
		 " /> ")]
	[BriefDescription("Handles Undo and Redo requests.")]
	public class UndoRedoCommand : IExtension
	{
		/// <summary>
		/// Attribute names read from the configuration element passed to Init; the image attributes
		/// are optional.
		/// </summary>
		protected const string UNDO_MENU_ATTRIBUTE   = "undo-menu";
		protected const string REDO_MENU_ATTRIBUTE   = "redo-menu";
		protected const string MANAGER_ASSEMBLY_ATTRIBUTE  = "manager-assembly";
		protected const string MANAGER_CLASS_ATTRIBUTE     = "manager-class";
		protected const string UNDO_IMAGE_ATTRIBUTE = "undo-image";
		protected const string REDO_IMAGE_ATTRIBUTE = "redo-image";
		
		public UndoRedoCommand()
		{
		}

		/// <summary>
		/// The base texts are the menu captions before the popup handlers append a group name.
		/// </summary>
		IEditor		m_editor;
		MenuItem	m_undoItem, m_redoItem;
		MenuItem	m_undoViewItem, m_redoViewItem;
		string		m_undoBase, m_redoBase;
		IUndoManager m_manager;
		
		/// <summary>
		/// Format strings whose {0} is replaced by the group name; for example, the default
		/// "Undoing {0}..." becomes "Undoing Rename..." for a group named Rename.
		/// </summary>
		string		m_undoingMessage;
		string		m_undoneMessage;
		string		m_redoingMessage;
		string		m_redoneMessage;
		
		public virtual void Init(IEditor editor, XmlElement configurationData)
		{
			m_editor = editor;
			
			// fetch undo/redo messages and expand them
			m_undoingMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "undoing-message" , "Undoing {0}..."));
			m_undoneMessage  = editor.GetExpandedString(Utility.GetAttribute(configurationData, "undone-message"  , "{0} undone."));
			m_redoingMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "redoing-message" , "Redoing {0}..."));
			m_redoneMessage  = editor.GetExpandedString(Utility.GetAttribute(configurationData, "redone-message"  , "{0} redone."));

			// create and initialize undo manager if no undo manager provided
			if (editor.UndoManager == null)
			{
				// A manager is created only when the editor has none and both manager-assembly and
				// manager-class are given; otherwise m_manager stays null until SetManagerIfNull
				// takes the editor's manager.
				if (configurationData.Attributes[MANAGER_ASSEMBLY_ATTRIBUTE] != null &&
					configurationData.Attributes[MANAGER_CLASS_ATTRIBUTE] != null)
				{
					string assembly  = configurationData.Attributes[MANAGER_ASSEMBLY_ATTRIBUTE].Value;
					string undoClass = configurationData.Attributes[MANAGER_CLASS_ATTRIBUTE].Value;
					m_manager = (IUndoManager)AppDomain.CurrentDomain.CreateInstanceAndUnwrap(assembly, undoClass);
					if (m_manager == null)
						throw new Exception("Unable to instantiate undo manager " + undoClass + " from " + assembly);
					editor.UndoManager = m_manager;
				}
			}
			// create undo menu items
			if (configurationData.Attributes[UNDO_MENU_ATTRIBUTE] != null)
			{
				// Each command gets two items, one in the navigator main menu and one in the view
				// main menu, both routed to the same handler.
				m_undoItem = Utility.AddMenuItem(
					new EventHandler(HandleUndo),
					configurationData.Attributes[UNDO_MENU_ATTRIBUTE].Value,
					editor.NavigatorMainMenu,
					new Utility.NewMenuItem(editor.CreateMenuItem));
					
				m_undoViewItem = Utility.AddMenuItem(
					new EventHandler(HandleUndo),
					configurationData.Attributes[UNDO_MENU_ATTRIBUTE].Value,
					editor.ViewMainMenu,
					new Utility.NewMenuItem(editor.CreateMenuItem));
					
				// GetAttribute returns an empty string for a missing attribute, so no image is
				// added then; the item returned by AddMenuImage replaces the stored one.
				string undoImage = configurationData.GetAttribute(UNDO_IMAGE_ATTRIBUTE);
				if (undoImage.Length > 0)
				{
					m_undoItem = editor.AddMenuImage(m_undoItem, undoImage);
					m_undoViewItem = editor.AddMenuImage(m_undoViewItem, undoImage);
				}

				// The base caption is read from the navigator item after any image is attached;
				// the popup handler later copies its text to the view item.
				m_undoBase = m_undoItem.Text;
				m_undoItem.Shortcut = Shortcut.CtrlZ;
				m_undoViewItem.Shortcut = Shortcut.CtrlZ;
				// Popup handlers on the parent menus refresh the captions each time a menu opens.
				Utility.AddRemoveParentMenuPopupHandler(m_undoItem, new EventHandler(HandleUndoPopup), false);
				Utility.AddRemoveParentMenuPopupHandler(m_undoViewItem, new EventHandler(HandleUndoPopup), false);
			}
			
			if (configurationData.Attributes[REDO_MENU_ATTRIBUTE] != null)
			{
				m_redoItem = Utility.AddMenuItem(
					new EventHandler(HandleRedo),
					configurationData.Attributes[REDO_MENU_ATTRIBUTE].Value,
					editor.NavigatorMainMenu,
					new Utility.NewMenuItem(editor.CreateMenuItem));
					
				m_redoViewItem = Utility.AddMenuItem(
					new EventHandler(HandleRedo),
					configurationData.Attributes[REDO_MENU_ATTRIBUTE].Value,
					editor.ViewMainMenu,
					new Utility.NewMenuItem(editor.CreateMenuItem));

				string redoImage = configurationData.GetAttribute(REDO_IMAGE_ATTRIBUTE);
				if (redoImage.Length > 0)
				{
					m_redoItem = editor.AddMenuImage(m_redoItem, redoImage);
					m_redoViewItem = editor.AddMenuImage(m_redoViewItem, redoImage);
				}
					
				m_redoBase = m_redoItem.Text;
				m_redoItem.Shortcut = Shortcut.CtrlY;
				m_redoViewItem.Shortcut = Shortcut.CtrlY;
				Utility.AddRemoveParentMenuPopupHandler(m_redoItem, new EventHandler(HandleRedoPopup), false);
				Utility.AddRemoveParentMenuPopupHandler(m_redoViewItem, new EventHandler(HandleRedoPopup), false);
			}
			
			// Keeps the manager's document registrations in step with the documents the editor
			// adds and removes.
			editor.AfterAdd += new AfterAddHandler(this.AfterAdd);
			editor.AfterRemove += new AfterRemoveHandler(this.AfterRemove);
		}

		private void HandleUndo(object sender, EventArgs args)
		{
			SetManagerIfNull();
			// Ignores the request when there is no manager, an undo or redo is already running, or
			// nothing is left to undo; the manager itself would throw in the running case.
			if (m_manager != null && !m_manager.Undoing && !m_manager.Redoing && m_manager.NextUndoGroup != null)
			{
				// The name is read before Undo because Undo changes which group is next, so both
				// messages name the group actually undone.
				string groupName = m_manager.NextUndoGroup;
				Utility.ShowStatusMessage(m_editor, String.Format(m_undoingMessage, groupName), MessagePriority.Normal, true);			
				m_editor.Form.Cursor = Cursors.WaitCursor;			
				m_manager.Undo();
				m_editor.Form.Cursor = Cursors.Default;			
				Utility.ShowStatusMessage(m_editor, String.Format(m_undoneMessage, groupName), MessagePriority.Normal, false);			
			}
		}
		
		private void HandleRedo(object sender, EventArgs args)
		{
			SetManagerIfNull();
			if (m_manager != null && !m_manager.Undoing && !m_manager.Redoing && m_manager.NextRedoGroup != null)
			{
				string groupName = m_manager.NextRedoGroup;
				Utility.ShowStatusMessage(m_editor, String.Format(m_redoingMessage, groupName), MessagePriority.Normal, true);			
				m_editor.Form.Cursor = Cursors.WaitCursor;			
				m_manager.Redo();
				m_editor.Form.Cursor = Cursors.Default;			
				Utility.ShowStatusMessage(m_editor, String.Format(m_redoneMessage, groupName), MessagePriority.Normal, false);			
			}
		}
		
		/// <summary>
		/// When undo is possible, the caption becomes the base text plus the next group name, such
		/// as "Undo Rename", and the item is enabled; otherwise it shows the bare base text and is
		/// disabled. The view item then copies the navigator item.
		/// </summary>
		private void HandleUndoPopup(object sender, EventArgs args)
		{
			SetManagerIfNull();
			if (m_manager != null && !m_manager.Undoing && !m_manager.Redoing && m_manager.NextUndoGroup != null)
			{
				m_undoItem.Text = m_undoBase + " " + m_manager.NextUndoGroup;
				m_undoItem.Enabled = true;
			}
			else
			{
				m_undoItem.Text = m_undoBase;
				m_undoItem.Enabled = false;
			}
            
			m_undoViewItem.Text = m_undoItem.Text;
			m_undoViewItem.Enabled = m_undoItem.Enabled;
		}
        
		private void HandleRedoPopup(object sender, EventArgs args)
		{
			SetManagerIfNull();
			if (m_manager != null && !m_manager.Undoing && !m_manager.Redoing && m_manager.NextRedoGroup != null)
			{
				m_redoItem.Text = m_redoBase + " " + m_manager.NextRedoGroup;
				m_redoItem.Enabled = true;
			}
			else
			{
				m_redoItem.Text = m_redoBase;
				m_redoItem.Enabled = false;
			}
            
			m_redoViewItem.Text = m_redoItem.Text;
			m_redoViewItem.Enabled = m_redoItem.Enabled;
		}
        
		/// <summary>
		/// Takes the editor's manager on first use, which covers a manager assigned to the editor
		/// after Init.
		/// </summary>
		private void SetManagerIfNull()
		{
			if (m_manager == null)
				m_manager = m_editor.UndoManager;
		}

		/// <summary>
		/// Registers each added document, so the manager records its changes and tracks its
		/// modified flag.
		/// </summary>
		private void AfterAdd(IEditor editor, XmlDocument document)
		{
			SetManagerIfNull();
			if (m_manager != null)
				m_manager.Add(document);
		}
        
		/// <summary>
		/// Drops the document's flags and history; the manager throws if this happens during an
		/// undo or redo.
		/// </summary>
		private void AfterRemove(IEditor editor, XmlDocument document)
		{
			SetManagerIfNull();
			if (m_manager != null)
				m_manager.Remove(document);
		}
	}
}
