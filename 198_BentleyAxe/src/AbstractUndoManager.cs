/*
 * Records reversible changes to XmlDocument trees in named groups and replays them backwards for
 * undo and redo, while tracking a modified flag for each registered document. A caller opens a
 * group with StartGroup, each node change reported through XmlNodeChanging is captured as an
 * UndoItem in the open group, and EndGroup pushes a non-empty group onto the undo stack and clears
 * the redo stack. Undo pops a group and reverts its items newest first, recording the changes that
 * the revert itself produces into a new group that goes onto the redo stack; Redo is the mirror
 * image. Undo, Redo, EndGroup and Remove throw while an undo or redo is in progress.
 */
using System;
using System.Collections;
using System.Xml;
using System.Windows.Forms;

namespace Bentley.Axe
{
	public abstract class AbstractUndoManager : IUndoManager
	{
		#region Nested classes

		/// <summary>
		/// Per-document state stored in m_docFlags; the flags change only through Add, SetModified
		/// and SetUndoManaged.
		/// </summary>
		protected class DocFlags
		{
			public bool Modified;
			public bool UndoManaged;
		}
		/// <summary>
		/// Snapshot of one node change, built in XmlNodeChanging; when that method receives
		/// pre-change events, Value and NextSibling still hold the state before the change.
		/// </summary>
		class UndoItem
		{
			private string m_oldValue;
			private XmlNode m_oldParent;
			private XmlNode m_newParent;
			private XmlNode m_node;
			private XmlNode m_nextSibling;

			public UndoItem(XmlNodeChangedEventArgs eventArgs)
			{
				m_oldValue = eventArgs.Node.Value;
				m_oldParent = eventArgs.OldParent;
				m_newParent = eventArgs.NewParent;
				m_node = eventArgs.Node;
				m_nextSibling = eventArgs.Node.NextSibling;		
			}
		
			public string OldValue
			{
				get { return m_oldValue; }
			}
			
			public XmlNode OldParent
			{
				get { return m_oldParent; }
			}
			
			public XmlNode NewParent
			{
				get { return m_newParent; }
			}
			
			public XmlNode Node
			{
				get { return m_node; }
			}
			
			public XmlNode NextSibling
			{
				get { return m_nextSibling; }
			}
			
			/// <summary>
			/// Reverts in two steps: it restores the captured value when it differs, then undoes
			/// any move. OldParent null with NewParent set means the node was inserted, so it is
			/// detached again; an attribute leaves through its owner element's attribute collection
			/// because it is not a child node.
			/// </summary>
			public void Undo()
			{
				if (Node.Value != OldValue)
					Node.Value = OldValue;
				if (OldParent == null && NewParent != null)
				{
					if (Node is XmlAttribute)
					{
						XmlElement el = ((XmlAttribute)Node).OwnerElement;
						if (el != null)
							el.Attributes.Remove((XmlAttribute)Node);
					}
					else
					{
						XmlNode parent = Node.ParentNode;
						if (parent != null)
							parent.RemoveChild(Node);
					}
				}
				else if (NewParent != OldParent)
				{
					// The parents differ, so the node was removed or moved: it goes back under
					// OldParent before its former next sibling, or at the end when there was none.
					// An attribute is re-appended only when the old parent is an element, since
					// only elements carry attributes.
					if (Node is XmlAttribute)
					{
						if (OldParent is XmlElement)
							OldParent.Attributes.Append((XmlAttribute)Node);
					}
					else
					{
						if (m_nextSibling != null && !(m_nextSibling is XmlAttribute))
							OldParent.InsertBefore(Node, m_nextSibling);
						else
							OldParent.AppendChild(Node);
					}
				}
			}
            
			/// <summary>
			/// Two items are equal when all five captured fields match: nodes by reference, the
			/// value string by content. XmlNodeChanging uses this to skip a change identical to the
			/// one just recorded.
			/// </summary>
			public override bool Equals(object obj)
			{
				// Custom comparison operator
				UndoItem item = obj as UndoItem;
				if (item == null)
					return base.Equals(obj);
				if (m_oldValue != item.OldValue) return false;
				if (m_oldParent != item.OldParent) return false;
				if (m_newParent != item.NewParent) return false;
				if (m_node != item.Node) return false;
				if (m_nextSibling != item.NextSibling) return false;
				return true;
			}
            
			public override int GetHashCode()
			{
				return base.GetHashCode()  ^ m_oldValue.GetHashCode() ^ m_oldParent.GetHashCode()
					^ m_newParent.GetHashCode() ^ m_node.GetHashCode() ^ m_nextSibling.GetHashCode();
			}
		}

		/// <summary>
		/// Named list of UndoItem objects in the order the changes happened; a null name is stored
		/// as an empty string.
		/// </summary>
		class UndoGroup : ArrayList
		{
			private string m_groupName;

			public UndoGroup(string groupName)
			{
				if (groupName == null)
					groupName = string.Empty;
				m_groupName = groupName;
			}

			public string Name
			{
				get { return m_groupName; }
			}

			public void Undo()
			{
				// Walks backwards so the latest change is reverted first and each item is restored
				// against the tree state it was captured from.
				for (int i = Count-1; i >= 0; i--)
				{
					UndoItem item = (UndoItem)this[i];
					item.Undo();
				}
			}

			public void Purge(XmlDocument document)
			{
				int i = 0;
				// The index advances only when nothing was removed, because RemoveAt shifts the
				// next item into position i.
				while (i < this.Count)
				{
					UndoItem item = (UndoItem)this[i];
					if (item.Node.OwnerDocument == document)
						RemoveAt(i);
					else
						i++;
				}
			}
            
			/// <summary>
			/// True when at least one item belongs to the document; an empty group applies to no
			/// document.
			/// </summary>
			public bool AppliesTo(XmlDocument document)
			{
				foreach (UndoItem item in this)
				{
					if (item.Node.OwnerDocument == document)
						return true;
				}
				return false;
			}
		}
		#endregion
		
		/// <summary>
		/// Both stacks hold UndoGroup objects, with the newest group at the end of the list.
		/// </summary>
		private ArrayList    m_undoStack;
		private ArrayList    m_redoStack;
		/// <summary>
		/// Maps each registered XmlDocument to its DocFlags; documents missing here count as
		/// unmodified and not undo-managed.
		/// </summary>
		private Hashtable    m_docFlags;
		
		/// <summary>
		/// Open group that receives new items; while it is null, changes are not recorded. Undo and
		/// Redo temporarily replace it to capture inverse changes.
		/// </summary>
		private UndoGroup    m_currentGroup;
		
		private bool         m_undoing;
		private bool         m_redoing;
		/// <summary>
		/// When false, saving a document discards that document's undo and redo history.
		/// </summary>
		private bool		 m_undoPastSave;
		
		/// <summary>
		/// Nesting count for Suspend and Resume; recording stops while it is above zero.
		/// </summary>
		private int			 m_suspend = 0;
		
		public AbstractUndoManager()
		{
			m_undoStack      = new ArrayList();
			m_redoStack      = new ArrayList();
			m_docFlags          = new Hashtable();
			
			m_currentGroup   = null;

			m_undoing        = false;
			m_redoing        = false;
		}

		public bool UndoPastSave
		{
			get { return m_undoPastSave; }
			set { m_undoPastSave = value; }
		}
		
		public virtual void Undo() 
		{
			if (this.Undoing || this.Redoing)
				throw new Exception("Attempt to undo while undo or redo in progress.");
			
			// Nothing to do when neither the open group nor the undo stack has items.
			if ((m_currentGroup == null || m_currentGroup.Count < 1) && m_undoStack.Count < 1)
				return;
			
			m_undoing = true;
			try
			{
				UndoGroup group = m_currentGroup;
				// A non-empty open group is undone directly without first being pushed; otherwise
				// the newest stacked group is popped.
				if (m_currentGroup == null || m_currentGroup.Count < 1)
				{
					int lastIndex = m_undoStack.Count - 1;
					group = (UndoGroup)m_undoStack[lastIndex];
					m_undoStack.RemoveAt(lastIndex);
				}
				SetModified(group);
				
				// A fresh group with the same name collects the changes the revert itself
				// triggers; reverting those inverse changes later is how Redo reapplies the edit.
				m_currentGroup   = new UndoGroup(group.Name);
				group.Undo();
				OnUndone();
				// Only a group that recorded something becomes redoable; for example, if undo is
				// disabled for every affected document, nothing is pushed.
				if (m_currentGroup.Count > 0) 
				{
					m_redoStack.Add(m_currentGroup);
				}
				m_currentGroup = null;
			}
			finally
			{
				// Reset in finally so that an exception during the revert does not leave the
				// manager refusing all further undo and redo.
				m_undoing = false;
			}
		}
		
		public virtual void Redo() 
		{
			if (this.Undoing | this.Redoing)
				throw new Exception("Attempt to redo while undo or redo in progress.");
			
			if (m_redoStack.Count < 1)
				return;
			
			m_redoing = true;
			try
			{
				// store the undos done to this point (complete the group)
				if (m_currentGroup != null && m_currentGroup.Count > 0)
				{
					m_undoStack.Add(m_currentGroup);
				}
				m_currentGroup = null;

				// now perform (send) all the undos the very last time that they were done
				int lastIndex = m_redoStack.Count - 1;
				UndoGroup group = (UndoGroup)m_redoStack[lastIndex];
				m_redoStack.RemoveAt(lastIndex);
				SetModified(group);
				
				m_currentGroup = new UndoGroup(group.Name);
				// Reverting the recorded inverse changes reapplies the original edit, and the
				// changes this produces are captured into the new group and pushed back onto the
				// undo stack.
				group.Undo();
				OnRedone();
				if (m_currentGroup.Count > 0)
				{
					m_undoStack.Add(m_currentGroup);
				}
				m_currentGroup = null;
			}
			finally
			{
				m_redoing = false;
			}
		}
		
		public virtual string[] UndoGroups(int max)
		{
			// Figure out how many potential groups there are to undo (and if there are no limiting factors then this is the size of the array)
			int arraySize = m_undoStack.Count;
			if (m_currentGroup != null)
				if (m_redoing || m_currentGroup.Count > 0)
					arraySize++;
			// A max of zero or less means no limit.
			if (max > 0)
				arraySize = Math.Min(max, arraySize);
			
			string[] arr = new string[arraySize];
            
			// Fill the new array based upon some limit and the sizes
			int i = 0;		// Counter within the arry limits
			int j = m_undoStack.Count - 1;	// Index of the actual items (backwards)
			while (i < arraySize)
			{
				// Slot 0 holds the open group when it has items, and the rest come from the top of
				// the undo stack down. Example: stacked groups A, B, C with C newest, an open
				// group G with items, and max 2 give a size of 4 cut to 2, and the result is G, C.
				if (i == 0 && m_currentGroup != null && m_currentGroup.Count > 0)
					arr[i] = m_currentGroup.Name;
				else
				{
					arr[i] = ((UndoGroup)m_undoStack[j--]).Name;
				}
				i++;
			}
			return arr;
		}
		
		public virtual string NextUndoGroup
		{
			get
			{
				// During a redo the open group is reported even while still empty, because it is
				// about to receive the redone changes.
				if (m_currentGroup != null)
					if (m_redoing || m_currentGroup.Count > 0)
						return m_currentGroup.Name;
				if (m_undoStack.Count > 0)
				{
					UndoGroup group = (UndoGroup)m_undoStack[m_undoStack.Count - 1];
					return group.Name;
				}
				return null;
			}
		}
		
		public virtual string[] RedoGroups(int max)
		{
			// Figure out how many potential groups there are to redo (and if there are no limiting factors then this is the size of the array)
			int arraySize = m_redoStack.Count;
			// While an undo runs, the group collecting its inverse changes is listed first as the
			// next redo.
			if (m_undoing && m_currentGroup != null)
				arraySize++;
			if (max > 0)
				arraySize = Math.Min(max, arraySize);
			
			string[] arr = new string[arraySize];
            
			// Fill the new array based upon some limit and the sizes
			int i = 0;		// Counter within the array limits
			int j = m_redoStack.Count - 1;	// Index of the actual items (backwards)
			while (i < arraySize)
			{
				if (i == 0 && m_undoing && m_currentGroup != null)
					arr[i] = m_currentGroup.Name;
				else
				{
					arr[i] = ((UndoGroup)m_redoStack[j--]).Name;
				}
				i++;
			}
			return arr;
		}
		
		public virtual string NextRedoGroup
		{
			get
			{
				if (m_undoing && m_currentGroup != null)
					return m_currentGroup.Name;
				if (m_redoStack.Count > 0)
				{
					UndoGroup group = (UndoGroup)m_redoStack[m_redoStack.Count - 1];
					return group.Name;
				}
				return null;
			}
		}
		
		public virtual void StartGroup(string groupName) 
		{
			// Closes any open group first, so this throws during undo or redo just as EndGroup
			// does.
			EndGroup();
			m_currentGroup = new UndoGroup(groupName);
		}
		
		public virtual void EndGroup() 
		{
			if (this.Undoing || this.Redoing)
				throw new Exception("Attempt to end undo group while undo or redo in progress.");
			
			if (m_currentGroup != null) 
			{
				// Empty groups are dropped; a new non-empty group makes the redo history obsolete,
				// so that history is cleared.
				if (m_currentGroup.Count > 0) 
				{
					m_undoStack.Add(m_currentGroup);
					FlushRedo();
				}
				m_currentGroup = null;
			}
		}

		public virtual void FlushUndo() 
		{
			m_undoStack.Clear();
		}

		public virtual void FlushRedo() 
		{
			m_redoStack.Clear();
		}
		
		public virtual bool Undoing 
		{
			get { return m_undoing; }
		}
		
		public virtual bool Redoing 
		{
			get { return m_redoing; }
		}
		
		private UndoGroup GetFirstUndoGroup(XmlDocument document, bool checkCurrent)
		{
			foreach (UndoGroup group in m_undoStack)
			{
				if (group.AppliesTo(document))
					return group;
			}
			
			if (checkCurrent && !m_undoing && m_currentGroup != null && m_currentGroup.AppliesTo(document))
                return m_currentGroup;
			return null;
		}

		#region IUndoManager Members
		
		public virtual bool IsModified(XmlDocument document)
		{
			return GetModified(document);
		}

		/// <summary>
		/// Returns false for a null or unregistered document.
		/// </summary>
		protected bool GetModified(XmlDocument doc)
		{
			if ( doc == null )
				return false;

			if ( m_docFlags[doc] != null)
			{
				DocFlags flags = (DocFlags)m_docFlags[doc];
				return flags.Modified;
			}
			return false;
		}

		/// <summary>
		/// Documents not registered through Add are silently ignored; no flags entry is created.
		/// </summary>
		protected void SetModified(XmlDocument doc, bool modified)
		{
			if (doc == null)
				return;
			
			if (m_docFlags[doc] != null)
			{
				DocFlags flags = (DocFlags)m_docFlags[doc];
				flags.Modified = modified;
			}
		}
        
		/// <summary>
		/// Marks every document touched by the group as modified, once for each item.
		/// </summary>
		private void SetModified(UndoGroup group)
		{
			foreach (UndoItem item in group)
			{
				SetModified(item.Node.OwnerDocument, true);
			}
		}
		
		protected bool GetUndoManaged(XmlDocument doc)
		{
			if ( doc == null )
				return false;

			if ( m_docFlags[doc] != null)
			{
				DocFlags flags = (DocFlags)m_docFlags[doc];
				return flags.UndoManaged;
			}
			return false;
		}

		protected void SetUndoManaged(XmlDocument doc, bool managed)
		{
			if ( doc == null )
				return;
			
			if ( m_docFlags[doc] != null)
			{
				DocFlags flags = (DocFlags)m_docFlags[doc];
				flags.UndoManaged = managed;
			}
		}

		/// <summary>
		/// Clears the modified flag. Unless UndoPastSave is set, removing and re-adding the
		/// document resets its flags and strips its items from every group, so undo cannot cross
		/// the save; Remove throws if this is called during undo or redo.
		/// </summary>
		public void DocumentSaved(XmlDocument doc, string fileName)
		{
			SetModified(doc, false);
			
			if (!UndoPastSave)
			{
				this.Remove(doc);
				this.Add(doc);
			}

			OnStateChanged(doc, false);
		}
                
        /// <summary>
        /// Reports the item's document with its current modified flag; a node without an owner
        /// document is reported as unmodified.
        /// </summary>
        private void OnStateChanged(UndoItem item)
        {
            if (m_stateHandler != null)
            {
				XmlDocument doc = item.Node.OwnerDocument;
				m_stateHandler(this, item.Node.OwnerDocument, (doc == null) ? false : IsModified(doc));
            }
        }
        
		private void OnStateChanged(UndoGroup group)
		{
			if (m_stateHandler != null)
			{
				ArrayList fired = new ArrayList();
				foreach (UndoItem item in group)
				{
					if (!fired.Contains(item.Node.OwnerDocument))
						fired.Add(item.Node.OwnerDocument);
				}
				foreach (XmlDocument doc in fired)
				{
					m_stateHandler(this, doc, (doc == null) ? false : IsModified(doc));
				}
			}
		}
		
		protected void OnStateChanged(XmlDocument doc, bool modified)
		{
			if (m_stateHandler != null)
			{
				m_stateHandler(this, doc, modified);
			}
		}
		
		protected void OnUndone()
		{
			if (m_undoneHandler != null)
				m_undoneHandler(this, new EventArgs());
		}
		
		protected void OnRedone()
		{
			if (m_redoneHandler != null)
				m_redoneHandler(this, new EventArgs());
		}
		
		/// <summary>
		/// Handler fields behind the custom event accessors, which lock on this instance while
		/// subscribing or unsubscribing.
		/// </summary>
		DocumentStateChanged	m_stateHandler;
		EventHandler			m_undoneHandler;
		EventHandler			m_redoneHandler;
		
		public event DocumentStateChanged StateChanged
		{
			add
			{
				lock(this)
					m_stateHandler += value;
			}
			remove
			{
				lock(this)
					m_stateHandler -= value;
			}
		}

		public event EventHandler Undone
		{
			add
			{
				lock(this)
					m_undoneHandler += value;
			}
			remove
			{
				lock(this)
					m_undoneHandler -= value;
			}
		}
		
		public event EventHandler Redone
		{
			add
			{
				lock(this)
					m_redoneHandler += value;
			}
			remove
			{
				lock(this)
					m_redoneHandler -= value;
			}
		}

		/// <summary>
		/// Calls nest: each Suspend needs a matching Resume before recording starts again.
		/// </summary>
		public virtual void Suspend()
		{
			m_suspend++;
		}

		public virtual bool Suspended
		{
			get { return m_suspend > 0; }
		}

		public virtual void Resume()
		{
			m_suspend--;
			// Extra Resume calls are clamped at zero, so they cannot cancel a later Suspend.
			if (m_suspend < 0) m_suspend = 0;
		}

		/// <summary>
		/// Registers a document as unmodified and undo-managed, replacing any earlier flags;
		/// XmlNodeChanging records changes only for registered documents.
		/// </summary>
		public virtual void Add(XmlDocument document)
		{
			DocFlags flags = new DocFlags();
			flags.Modified = false;
			flags.UndoManaged = true;
			m_docFlags[document] = flags;
		}
        
        protected void PurgeGroups(XmlDocument document)
        {
			// The stacks are walked from the end so RemoveAt does not shift groups not yet
			// visited; groups left empty are dropped.
			for (int i = m_undoStack.Count - 1; i >= 0; i--)
			{
				UndoGroup group = m_undoStack[i] as UndoGroup;
				group.Purge(document);
				if (group.Count < 1)
					m_undoStack.RemoveAt(i);
			}
			for (int i = m_redoStack.Count - 1; i >= 0; i--)
			{
				UndoGroup group = m_redoStack[i] as UndoGroup;
				group.Purge(document);
				if (group.Count < 1)
					m_redoStack.RemoveAt(i);
			}
			if (m_currentGroup != null)
			{
				m_currentGroup.Purge(document);
				// If the open group empties, the newest undo group is popped and becomes the open
				// group, so later changes are added to it.
				if (m_currentGroup.Count < 1)
				{
					m_currentGroup = null;
					if (m_undoStack.Count > 0)
					{
						int lastIndex = m_undoStack.Count - 1;
						m_currentGroup = (UndoGroup)m_undoStack[lastIndex];
						m_undoStack.RemoveAt(lastIndex);
					}
				}
			}
        }

		/// <summary>
		/// Forgets the document's flags and strips its items from all history; a null document is
		/// ignored.
		/// </summary>
		public virtual void Remove(XmlDocument document)
		{
			if (this.Undoing || this.Redoing)
				throw new Exception("Attempt to remove document  while undo group while undo or redo in progress.");
			
			if (document != null)
			{
				m_docFlags.Remove(document);
				PurgeGroups(document);
			}
		}
		
		public virtual bool Managed(XmlDocument document)
		{
			return GetUndoManaged(document);
		}
		
		/// <summary>
		/// Stops recording for the document and discards its history; the flag changes only for a
		/// registered document, but the history is purged either way.
		/// </summary>
		public virtual void DisableUndo(XmlDocument document)
		{
			if ( document == null )
				return;

			SetUndoManaged(document, false);
			PurgeGroups(document);
		}
		
		/// <summary>
		/// Only turns recording back on; history discarded by DisableUndo is not restored.
		/// </summary>
		public virtual void EnableUndo(XmlDocument document)
		{
			this.SetUndoManaged(document, true);
		}
		#endregion

		// Handles changes to XML trees
		protected void XmlNodeChanging(object sender, XmlNodeChangedEventArgs eventArgs, bool fireEvent)
		{
			// Recording needs an open group, no active Suspend, and a managed document.
			if (m_currentGroup != null)
			{
				if (this.Suspended)
					return;
				if (!this.Managed(eventArgs.Node.OwnerDocument))
					return;
				
				UndoItem undoItem = new UndoItem(eventArgs);
				// A change equal to the last recorded item is skipped, so repeated identical
				// events are stored once.
				if (m_currentGroup.Count == 0 ||
					!undoItem.Equals(m_currentGroup[m_currentGroup.Count - 1]))
				{
					m_currentGroup.Add(undoItem);
					SetModified(undoItem.Node.OwnerDocument, true);
					if (fireEvent)
					{
						OnStateChanged(undoItem);
					}
					
					// A fresh edit invalidates the redo history, but changes recorded during Undo
					// or Redo must leave that history intact.
					if (!this.Redoing && !this.Undoing)
						m_redoStack.Clear();
				}
			}
		}
		
		/// <summary>
		/// Marks the document modified on every change, even with no open group or while suspended;
		/// SetModified ignores unregistered documents.
		/// </summary>
		protected void XmlNodeChanged(object sender, XmlNodeChangedEventArgs eventArgs, bool fireEvent)
		{
			XmlDocument doc = eventArgs.Node.OwnerDocument;
			this.SetModified(doc, true);
			if (fireEvent)
			{
				OnStateChanged(doc, true);
			}
		}

	}
}
