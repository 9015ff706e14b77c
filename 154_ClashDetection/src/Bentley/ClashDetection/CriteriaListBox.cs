/*
 * Shows CriteriaItem entries in a list box that handles selection, dragging, tooltips, copying and
 * its context menu itself. A left press records a drag-sized rectangle around the pointer. Moving
 * out of that rectangle with the button held starts a drag of the pressed item or of the whole
 * selection, while releasing the button applies click, Ctrl-toggle or Shift-range selection.
 * m_LastSelected anchors Shift ranges, and m_Dragging blocks a second drag and any selection
 * change while a drag runs. CriteriaSourceContextMenuStrip installs itself as the box's menu and
 * wires its Copy and Select All entries to the box.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using System.Collections.Generic;
using System.ComponentModel;

using Bentley.Interop.MicroStationDGN;
using Bentley.Ustn;

using Bentley.UI.Controls.WinForms;

namespace Bentley.ClashDetection
    {
    /**************************************************************************//**
        @ingroup GROUP_ElementSet
    ******************************************************************************/
    unsafe internal class CriteriaListBox :
            ImageListBox
        {
        /// <summary>
        /// Anchor index for Shift ranges. Plain and Ctrl clicks set it, Shift clicks leave it
        /// unchanged, and -1 means there is no anchor.
        /// </summary>
        int                     m_LastSelected;
        /// <summary>
        /// Index under the pointer at the last move, so the tooltip is only reset when the hovered
        /// item changes.
        /// </summary>
        int                     m_LastHoverIndex;
        bool                    m_Dragging;
        /// <summary>
        /// Drag-sized rectangle centred on the last left press; Rectangle.Empty means no press is
        /// pending.
        /// </summary>
        Rectangle               m_MouseDownArea;
        DragDropEffects         m_DragAction;

        ContextMenuStrip        m_ContextMenu;

        readonly  ToolTip       m_ToolTip;

        private void StartDragDrop ()
            {
            CriteriaList pCLItemList = new CriteriaList ();

            // based off of MouseDownArea, the point on which dragging started.
            int length = m_MouseDownArea.Height / 2;
            int width  = m_MouseDownArea.Width / 2;
            // The centre of m_MouseDownArea is the press point itself, so the drag acts on the
            // item under the press, not the item under the pointer now.
            int hover  = IndexFromPoint ( m_MouseDownArea.X + width, m_MouseDownArea.Y + length  );

            if ( -1 != hover )
                {
                // Pressing on a selected item drags the whole selection; pressing on an unselected
                // item drags only that item.
                if ( GetSelected ( hover ) )
                    {
                    foreach ( int i in SelectedIndices )
                        pCLItemList.Add ( this[(uint)i].CriteriaObject );
                    }
                else
                    {
                    pCLItemList.Add ( this[(uint)hover].CriteriaObject );
                    }

                if ( pCLItemList.Count > 0 )
                    {
                    m_Dragging = true;

                    // DoDragDrop blocks until the drop ends. m_Dragging therefore stays true for
                    // the whole drag and is cleared only after DragCleanUp has run.
                    DragDropEffects ret = DoDragDrop ( pCLItemList, m_DragAction );
                    DragCleanUp ( pCLItemList, ret );

                    m_Dragging = false;
                    }
                }
            }

        private void UpdateSelection ( System.Windows.Forms.MouseEventArgs e )
            {
            // Runs on left release and does nothing while a drag is running or when the release
            // point is over no item.
            if ( !m_Dragging &&
                 -1 != IndexFromPoint ( e.X, e.Y ) )
                {
                Keys keyDown = Control.ModifierKeys;

                int hover = IndexFromPoint ( e.X, e.Y );

                // Only plain Shift and Ctrl+Shift build a range; other combinations, such as
                // Alt+Shift, fall through to the plain click case.
                if ( keyDown == Keys.Shift ||
                     keyDown == ( Keys.Control | Keys.Shift ) )
                    {
                    int lastSelected = m_LastSelected;

                    // Without an anchor, a Shift click acts as a plain click and sets the anchor.
                    if ( -1 == lastSelected )
                        {
                        BeginUpdate ();
                        ClearSelected ();
                        SetSelected ( hover, true );
                        EndUpdate ();

                        m_LastSelected = hover;
                        return;
                        }

                    if ( lastSelected < 0 || m_LastSelected >= Items.Count )
                        SetSelected ( hover, true );

                    BeginUpdate ();

                    int end, start, lhs = lastSelected, rhs = hover;

                    if ( lhs < rhs )
                        {
                        start = lhs; end = rhs;
                        }
                    else
                        {
                        start = rhs; end = lhs;
                        }

                    // For example, with anchor 2, a Shift click on 5 selects 3, 4 and 5, leaves 2
                    // as it was and clears every other item. The anchor stays 2, so the next Shift
                    // click measures from it again.
                    for ( int i = 0; i < Items.Count; i++ )
                        {
                        if ( i >= start && i <= end )
                            {
                            if ( i != m_LastSelected )
                                SetSelected ( i, true );
                            }
                        else
                            SetSelected ( i, false );
                        }

                    EndUpdate ();
                    }
                else if ( keyDown == Keys.Control )
                    {
                    // A Ctrl click toggles only the clicked item and makes it the new anchor.
                    bool value = !GetSelected ( hover );

                    SetSelected ( hover, value );
                    m_LastSelected = hover;

                    return;
                    }
                else
                    {
                    BeginUpdate ();
                    ClearSelected ();
                    SetSelected ( hover, true );
                    EndUpdate ();

                    m_LastSelected = hover;

                    return;
                    }
                }
            }

        protected override    void    OnKeyDown ( KeyEventArgs e )
            {
            base.OnKeyDown ( e );

            // e.Control is true for any combination that includes Ctrl, so Ctrl+Shift+C also
            // copies. SuppressKeyPress stops a handled key from producing a KeyPress.
            if ( Keys.C == e.KeyCode && true == e.Control && true == CanCopy () )
                {
                Copy ( this, e );
                e.SuppressKeyPress = true;
                }
            else if ( Keys.A == e.KeyCode && true == e.Control )
                {
                BeginUpdate ();

                for ( int i = 0; i < Items.Count; i++ )
                    SetSelected ( i, true );

                EndUpdate ();

                e.SuppressKeyPress = true;
                }
            }

        protected override    void    OnMouseMove ( MouseEventArgs e )
            {
            base.OnMouseMove ( e );

            int hover = IndexFromPoint ( e.X, e.Y );

            // The tooltip is only set when the hovered index changes, so it is not reset on every
            // move. A hover of -1 means the pointer is over no item and clears the tooltip.
            if ( hover != m_LastHoverIndex )
                {
                m_LastHoverIndex = hover;
                if ( -1 == hover )
                    {
                    m_ToolTip.SetToolTip ( this, string.Empty );
                    }
                else
                    {
                    m_ToolTip.SetToolTip ( this, this[(uint)hover].ToolTip );
                    }
                }

            // A drag needs the left button held, no drag already running, a recorded press, and
            // the pointer outside the press rectangle.
            if ( MouseButtons.Left == ( e.Button & MouseButtons.Left ) &&
                 false == m_Dragging &&
                 false == m_MouseDownArea.IsEmpty &&
                 false == m_MouseDownArea.Contains ( e.X, e.Y ) )
                {
                StartDragDrop ();
                }
            }

        protected override    void    OnMouseDown ( MouseEventArgs e )
            {
            base.OnMouseDown ( e );

            if (  MouseButtons.Left == e.Button )
                {
                Size dragSize = SystemInformation.DragSize;

                int length = dragSize.Height / 2;
                int width  = dragSize.Width / 2;

                // For example, a 4 by 4 drag size and a press at (10, 20) give a 4 by 4 rectangle
                // at (8, 18), whose centre is the press point again.
                Rectangle mouseDownArea = new Rectangle ( e.X - width, e.Y - length, dragSize.Width, dragSize.Height );

                m_MouseDownArea = mouseDownArea;
                }
            }

        protected override    void    OnMouseUp ( MouseEventArgs e )
            {
            base.OnMouseUp ( e );

            if ( MouseButtons.Left == ( e.Button & MouseButtons.Left ) )
                {
                UpdateSelection ( e );
                // Clearing the press after release stops later moves from starting a drag from
                // this old press point.
                m_MouseDownArea = Rectangle.Empty;
                }
            else if ( MouseButtons.Right == ( e.Button & MouseButtons.Right ) )
                {
                if ( null != m_ContextMenu )
                    m_ContextMenu.Show ( this, e.X, e.Y );
                }
            }

        protected override    void    OnMouseLeave ( EventArgs e )
            {
            // Leaving the control drops the pending press, so a drag cannot start from it after
            // the pointer comes back.
            m_MouseDownArea = Rectangle.Empty;
            }

        protected override    void    OnQueryContinueDrag ( QueryContinueDragEventArgs e )
            {
            Form myform = FindForm ();

            Point pnt = Control.MousePosition;
            Point clientPnt = myform.PointToClient ( pnt );

            // Cancels the drag once the pointer, in the form's client coordinates, is below 0 or
            // beyond the form's Size. For example, a client X of -1 cancels the drag.
            if ( ( clientPnt.X < 0 || clientPnt.X > myform.Size.Width  )
                 ||
                 ( clientPnt.Y < 0 || clientPnt.Y > myform.Size.Height ) )
                 e.Action = System.Windows.Forms.DragAction.Cancel;
            }


        /// <summary>
        /// Only a Move result changes the list; a Copy or None result leaves it as it was.
        /// </summary>
        protected virtual     void    DragCleanUp ( CriteriaList draggedItems, DragDropEffects result )
            {
            if ( DragDropEffects.Move == result )
                {
                foreach ( Criteria i in draggedItems )
                    Items.Remove ( i );
                }
            }

        protected override    void    OnDragEnter ( DragEventArgs  e )
            {
            // Always move items because we don't support dropping CriteriaListItems
            // to chart other places, like log files.
            e.Effect = DragDropEffects.Move;
            }

        protected override    void    OnDragOver ( DragEventArgs e )
            {
            // Always move items because we don't support dropping CriteriaListItems
            // to chart other places, like log files.
            e.Effect = DragDropEffects.Move;
            }

        /**********************************************************************//**
            Helper to simplify casting from a base class to derived class
        **************************************************************************/
        [IndexerName("CriteriaItems")]
        protected              CriteriaItem    this[ uint index]
            {
            get
                {
                // Every entry in Items must be a CriteriaItem, or this cast throws
                // InvalidCastException.
                return (CriteriaItem) Items[(int) index];
                }
            }

        /**********************************************************************//**
            Gets a list of selected criteria from the ListBox.
        **************************************************************************/
        public   CriteriaList GetSelectedCriteria ()
            {
            CriteriaList    items = new CriteriaList ();

            foreach ( int i in SelectedIndices )
                {
                items.Add ( this[(uint) i].CriteriaObject );
                }

            return items;
            }


        /// <summary>
        /// Returns every criteria in display order, whether it is selected or not.
        /// </summary>
        public   CriteriaList   GetCriteria ()
            {
            CriteriaList items =  new CriteriaList ();

            for ( int i = 0; i < Items.Count; i++ )
                items.Add ( this[(uint) i].CriteriaObject );

            return items;
            }

        public void LoadFrom ( BaseCriteriaCache rhs )
            {
            BeginUpdate ();

            Items.Clear ();

            // Copies the cache's items, which arrive in key order, then re-sorts them with
            // CriteriaItem.CompareTo. Items whose DisplayInList is false are left out, and
            // BeginUpdate and EndUpdate keep the box from repainting for each added item.
            List<CriteriaItem> cItemVec = new List<CriteriaItem> ( rhs );

            cItemVec.Sort();

            foreach ( CriteriaItem it in cItemVec )
                {
                if ( it.DisplayInList )
                    Items.Add ( it );
                }

            EndUpdate ();
            }

        /**********************************************************************//**
            Property: DragAction
        **************************************************************************/
        public DragDropEffects DragAction
            {
            get
                {
                return m_DragAction;
                }

            set
                {
                m_DragAction = value;
                }
            }

        /**********************************************************************//**
            Property: ContextMenuStrip
        **************************************************************************/
        public override ContextMenuStrip ContextMenuStrip
            {
            get
                {
                return m_ContextMenu;
                }

            set
                {
                m_ContextMenu = value;
                }
            }

        public void Copy ( object sender, EventArgs e )
            {
            // Puts a CriteriaList of the selected criteria on the clipboard; with nothing
            // selected, the clipboard is left unchanged.
            if ( CanCopy () )
                Clipboard.SetDataObject ( GetSelectedCriteria () );
            }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool CanCopy ()
            {
            return ( SelectedItems.Count > 0 ) ? true : false;
            }

        /// <summary>
        /// Uses the same loop as the Ctrl+A key handling, with an event handler signature so the
        /// menu can call it.
        /// </summary>
        public void SelectAll ( object sender, EventArgs e )
            {
            BeginUpdate ();

            for ( int i = 0; i < Items.Count; i++ )
                SetSelected ( i, true );

            EndUpdate ();
            }

        public void ResetState ()
            {
            }

        protected override void Dispose ( bool disposing )
            {
            if ( disposing )
                {
                try
                    {
                    }
                finally
                    {
                    try
                        {
                        base.Dispose ( true );
                        }
                    finally
                        {
                        // The tooltip is disposed in a finally block after the base dispose, so it
                        // is released even if base.Dispose throws; this happens only when
                        // disposing is true.
                        m_ToolTip.Dispose ();
                        }
                    }
                }
            else
                base.Dispose ( false );
            }

        }


    internal class CriteriaSourceContextMenuStrip :
            ContextMenuStrip
        {
        protected CriteriaListBox       m_target;
        protected ToolStripMenuItem     m_copy;
        protected ToolStripMenuItem     m_selectAll;

        protected override    void      OnOpening ( System.ComponentModel.CancelEventArgs e )
            {
            // Each time the menu opens, Select All is enabled only when the box has items and Copy
            // only when it has a selection.
            m_selectAll.Enabled = ( m_target.Items.Count > 0 ) ? true : false;
            m_copy.Enabled      = m_target.CanCopy ();
            }

        public         CriteriaSourceContextMenuStrip ( CriteriaListBox target )
            {
            // Debug.Assert checks the target only in debug builds.
            Debug.Assert ( null != target );
            m_target = target;

            bool loaded = false;

            try
                {
                m_copy      = Utility.CreateToolStripMenuItem( "MenuStrip_Criteria_Copy",
                                                               "ClipboardCopy",
                                                               new EventHandler(target.Copy) );
                m_selectAll = Utility.CreateToolStripMenuItem( "MenuStrip_Criteria_SelectAll",
                                                               "SelectionAll",
                                                               new EventHandler(target.SelectAll) );

                SuspendLayout ();

                Items.Add(m_copy);
                Items.Add (new ToolStripSeparator() );
                Items.Add(m_selectAll);

                ResumeLayout ();

                // This assignment goes through the box's ContextMenuStrip override into
                // m_ContextMenu, which OnMouseUp shows on a right release.
                m_target.ContextMenuStrip = this;

                loaded = true;
                }
            finally
                {
                // If any setup step throws, the half-built menu disposes itself before the
                // exception propagates.
                if ( false == loaded )
                    Dispose (true);
                }
            }

        }


    } //namespace
