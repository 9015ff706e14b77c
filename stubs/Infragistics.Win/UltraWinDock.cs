// Stands in for Infragistics.Win.UltraWinDock (Infragistics WinForms suite, not served): the dock
// manager with its docked panes. The designer code already nests each pane's control in a
// DockableWindow inside a WindowDockingArea; EndInit docks those areas to the side and size of
// their DockAreaPane, and Show/Close show and hide them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
    public enum DockedLocation { Floating, DockedLeft, DockedRight, DockedBottom, DockedTop }
    public enum ChildPaneStyle { HorizontalSplit, VerticalSplit, TabGroup, SlidingGroup }
    public enum CaptionStyle { Default, Standard, Office2003, VisualStudio2005, WindowsVista, Office2007, Office2007Minimal }
    public enum DragIndicatorStyle { Default, None, VisualStudio2005, WindowsVista, Office2007 }
    public enum DragWindowStyle { Default, Outline, OutlineWithIndicators, LayeredWindow, LayeredWindowWithIndicators }
    public enum WindowStyle { Default, Office2000, OfficeXP, VisualStudio2005, WindowsVista, Office2003, Office2007, Standard }

    public delegate void BeforeDockChangeEventHandler(object sender, BeforeDockChangeEventArgs e);

    public class BeforeDockChangeEventArgs : CancelEventArgs
    {
        public BeforeDockChangeEventArgs(DockablePaneBase pane) { Pane = pane; }
        public DockablePaneBase Pane { get; }
    }

    public abstract class DockablePaneBase
    {
        public Size Size { get; set; }
        public string Text { get; set; }
        public DockAreaPane DockAreaPane { get; internal set; }
    }

    /// <summary>A pane holding one control.</summary>
    public class DockableControlPane : DockablePaneBase
    {
        /// <summary>
        /// All five arguments are ignored; the pane's place comes only from the DockAreaPane whose
        /// Panes take it.
        /// </summary>
        public DockableControlPane(Guid id, Guid parentId, int parentIndex, Guid dockedParentId, int dockedIndex) { }

        public Control Control { get; set; }
        public Rectangle OriginalControlBounds { get; set; }
        internal UltraDockManager Manager { get; set; }

        public bool Closed { get { return DockAreaPane != null && DockAreaPane.Closed; } }

        /// <summary>Shows the pane's docking area.</summary>
        public void Show()
        {
            // Show and Close act on the whole docking area, so every pane sharing it appears or
            // hides together, unlike Infragistics, which shows or closes the one pane; a pane with
            // no area is left as it is.
            if (DockAreaPane != null)
            {
                DockAreaPane.Closed = false;
            }
        }

        /// <summary>Hides the pane's docking area.</summary>
        public void Close()
        {
            if (DockAreaPane != null)
            {
                DockAreaPane.Closed = true;
            }
        }
    }

    public class DockablePanesCollection : IEnumerable<DockablePaneBase>
    {
        private readonly List<DockablePaneBase> mPanes = new List<DockablePaneBase>();
        private readonly DockAreaPane mOwner;

        internal DockablePanesCollection(DockAreaPane owner) { mOwner = owner; }

        public void AddRange(DockablePaneBase[] panes)
        {
            foreach (DockablePaneBase pane in panes)
            {
                pane.DockAreaPane = mOwner;
                mPanes.Add(pane);
            }
        }

        public IEnumerator<DockablePaneBase> GetEnumerator() { return mPanes.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return mPanes.GetEnumerator(); }
    }

    /// <summary>
    /// A group of panes docked to one side. Its Size and Closed state act on the docking area that
    /// holds its controls once the manager has placed it.
    /// </summary>
    public class DockAreaPane : DockablePaneBase
    {
        private Size mSize;
        private bool mClosed;

        public DockAreaPane(DockedLocation location, Guid id)
        {
            DockedLocation = location;
            Panes = new DockablePanesCollection(this);
        }

        public DockedLocation DockedLocation { get; }
        public ChildPaneStyle ChildPaneStyle { get; set; }
        public Guid DockedBefore { get; set; }
        public DockablePanesCollection Panes { get; }

        internal Control Area { get; set; }

        public new Size Size
        {
            get { return Area != null ? Area.Size : mSize; }
            set
            {
                mSize = value;
                if (Area != null)
                {
                    Area.Size = value;
                }
            }
        }

        public bool Closed
        {
            get { return mClosed; }
            set
            {
                mClosed = value;
                if (Area != null)
                {
                    Area.Visible = !value;
                }
            }
        }

        internal void Place()
        {
            DockableControlPane first = Panes.OfType<DockableControlPane>().FirstOrDefault(p => p.Control != null);
            Control area = first == null ? null : first.Control.Parent;
            while (area != null && !(area is WindowDockingArea))
            {
                area = area.Parent;
            }

            Area = area ?? (first == null ? null : first.Control.Parent);
            if (Area == null)
            {
                return;
            }

            // Floating falls into the default case and docks to the bottom edge, whereas
            // Infragistics shows a floating pane in its own window.
            switch (DockedLocation)
            {
                case DockedLocation.DockedLeft: Area.Dock = DockStyle.Left; break;
                case DockedLocation.DockedRight: Area.Dock = DockStyle.Right; break;
                case DockedLocation.DockedTop: Area.Dock = DockStyle.Top; break;
                default: Area.Dock = DockStyle.Bottom; break;
            }

            Area.Size = mSize;
            Area.Visible = !mClosed;
            // ChildPaneStyle is ignored: every control fills the same area, so panes sharing an
            // area overlap instead of being split or tabbed as Infragistics shows them.
            foreach (DockableControlPane pane in Panes.OfType<DockableControlPane>())
            {
                if (pane.Control != null)
                {
                    pane.Control.Dock = DockStyle.Fill;
                    if (pane.Control.Parent != null && pane.Control.Parent != Area)
                    {
                        pane.Control.Parent.Dock = DockStyle.Fill;
                    }
                }
            }
        }
    }

    public class DockAreasCollection : IEnumerable<DockAreaPane>
    {
        private readonly List<DockAreaPane> mAreas = new List<DockAreaPane>();
        public void AddRange(DockAreaPane[] areas) { mAreas.AddRange(areas); }
        public IEnumerator<DockAreaPane> GetEnumerator() { return mAreas.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return mAreas.GetEnumerator(); }
    }

    /// <summary>Places the docked panes of its host control and finds a pane by its control.</summary>
    public class UltraDockManager : Component, ISupportInitialize
    {
        public UltraDockManager() { }
        public UltraDockManager(IContainer container) { container?.Add(this); }

        public DockAreasCollection DockAreas { get; } = new DockAreasCollection();
        public Control HostControl { get; set; }
        public bool AnimationEnabled { get; set; }
        public UIElementBorderStyle BorderStyleUnpinnedTabArea { get; set; }
        public UIElementButtonStyle CaptionButtonStyle { get; set; }
        public CaptionStyle CaptionStyle { get; set; }
        public bool CompressUnpinnedTabs { get; set; }
        public DragIndicatorStyle DragIndicatorStyle { get; set; }
        public DragWindowStyle DragWindowStyle { get; set; }
        public bool ShowCloseButton { get; set; }
        public DefaultableBoolean ShowMenuButton { get; set; }
        public Infragistics.Win.UltraWinTabs.TabStyle UnpinnedTabStyle { get; set; }
        public WindowStyle WindowStyle { get; set; }
        public Appearance UnpinnedTabAreaAppearance { get; } = new Appearance();

        /// <summary>
        /// Never raised by this stub, which offers the user no dragging or redocking.
        /// </summary>
        public event BeforeDockChangeEventHandler BeforeDockChange;

        public void BeginInit() { }

        public void EndInit()
        {
            foreach (DockAreaPane area in DockAreas)
            {
                area.Place();
            }
        }

        /// <summary>The pane holding the control, or null.</summary>
        public DockableControlPane PaneFromControl(Control control)
        {
            return DockAreas.SelectMany(a => a.Panes).OfType<DockableControlPane>().FirstOrDefault(p => p.Control == control);
        }

        /// <summary>Hides every docked pane.</summary>
        public void HideAll()
        {
            foreach (DockAreaPane area in DockAreas)
            {
                area.Closed = true;
            }
        }
    }

    /// <summary>The strip that holds the tabs of unpinned panes; the stand-in has none, so it stays empty.</summary>
    public class UnpinnedTabArea : Control
    {
        public UnpinnedTabArea() { Size = Size.Empty; Visible = false; }
        public UltraDockManager Owner { get; set; }
    }

    /// <summary>The flyout of an unpinned pane; unused by the stand-in.</summary>
    public class AutoHideControl : Control
    {
        public AutoHideControl() { Size = Size.Empty; Visible = false; }
        public UltraDockManager Owner { get; set; }
    }

    /// <summary>The area along one side that holds docked windows.</summary>
    public class WindowDockingArea : Panel
    {
        public UltraDockManager Owner { get; set; }
    }

    /// <summary>The window of one docked pane.</summary>
    public class DockableWindow : Panel
    {
        public DockableWindow() { Dock = DockStyle.Fill; }
        public UltraDockManager Owner { get; set; }
    }
}
