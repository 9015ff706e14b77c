namespace Bentley.UI.Controls.WinForms.TabbedToolBox
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// How the items of a tool box tab are shown: a grid of icons, a list of labelled rows, or rows whose
    /// children show as icons under them.
    /// </summary>
    public enum ViewMode
    {
        Icons,
        List,
        BilevelIcons
    }

    /// <summary>A tool box part that can be switched between view modes.</summary>
    public interface IViewMode
    {
        ViewMode ViewMode { get; set; }
    }

    /// <summary>A control that tells the layout commands the size it should be given.</summary>
    public interface ILayoutFormatter
    {
        Size LayoutSize { get; }
    }

    /// <summary>Handles an item's request for its context menu at the given mouse location.</summary>
    public delegate void MenuPopupRequest(object sender, Point location);

    /// <summary>Handles the just-in-time request to fill an item's list of children.</summary>
    public delegate void PopulatingChildren(object sender, List<ToolBoxItemBase> children);

    /// <summary>Handles the activation of a tool box tab (the sender is the tab).</summary>
    public delegate void TabActivated(object sender, EventArgs e);

    /// <summary>Handles a double click on a tool box tab (the sender is the tab).</summary>
    public delegate void TabDoubleClicked(object sender, EventArgs e);

    /// <summary>
    /// The scrolling panel of a ToolBoxTab that holds its items and lays them out with the layout command
    /// of its view mode: a flow of equal cells for icons, stacked rows otherwise.
    /// </summary>
    public class ToolBoxTabPanel : Panel, IViewMode
    {
        private ViewMode m_viewMode = ViewMode.Icons;
        private LayoutCommand m_layoutCommand = new FlowLayoutCommand();

        /// <summary>Gets or sets the view mode; every item in the panel follows it.</summary>
        public ViewMode ViewMode
        {
            get { return m_viewMode; }
            set
            {
                m_viewMode = value;
                m_layoutCommand = (ViewMode.Icons == value) ? (LayoutCommand)new FlowLayoutCommand() : new ListLayoutCommand();
                foreach (Control control in Controls)
                {
                    IViewMode item = control as IViewMode;
                    if (null != item && item.ViewMode != value)
                        item.ViewMode = value;
                }
                PerformLayout();
            }
        }

        /// <summary>Gets the command that arranges the items for the current view mode.</summary>
        public LayoutCommand LayoutCommand
        {
            get { return m_layoutCommand; }
        }

        /// <summary>Gets or sets the icon width the items of the panel are made with.</summary>
        public int PreferredIconWidth { get; set; }

        /// <summary>Gets whether no item of the panel shows an image in list mode, so rows need no image column.</summary>
        public bool ShowLabelOnlyForAllChildTools
        {
            get
            {
                foreach (Control control in Controls)
                {
                    ToolBoxItemBase item = control as ToolBoxItemBase;
                    if (null != item && null != item.Bitmap && item.DisplayImageInListMode)
                        return false;
                }
                return true;
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            m_layoutCommand.DoLayout(Controls, ClientRectangle);
        }
    }
}
