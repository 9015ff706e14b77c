using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace Bentley.UI.Controls.WinForms.GroupPanel
{
    /// <summary>
    /// Lays out the GroupPanel children of a GroupPanelContainer inside its padded client area. The container
    /// first asks for the size the layout needs, then narrows the area with OverrideLayoutSize when it must show
    /// scrollbars, and sets the scroll offsets that shift every child.
    /// </summary>
    internal abstract class GroupPanelLayoutEngine : LayoutEngine
    {
        /// <summary>When set, the layout uses this size instead of the container's client size.</summary>
        public Size? OverrideLayoutSize { get; set; }

        /// <summary>Vertical offset (zero or negative) added to every child's top.</summary>
        public int VScrollOffset { get; set; }

        /// <summary>Horizontal offset (zero or negative) added to every child's left.</summary>
        public int HScrollOffset { get; set; }

        /// <summary>Size (padding included) the children need in the current layout area.</summary>
        public Size ComputeRequiredLayoutSize(GroupPanelContainer container)
        {
            return Arrange(container, false);
        }

        public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
        {
            GroupPanelContainer gpc = container as GroupPanelContainer;
            if (null != gpc)
                Arrange(gpc, true);
            return false;
        }

        /// <summary>Places the children in the area (without padding) and returns the extent used.</summary>
        protected abstract Size Place(List<GroupPanel> panels, Size area, int gap, int columnWidth, Rectangle[] bounds);

        private Size Arrange(GroupPanelContainer container, bool apply)
        {
            List<GroupPanel> panels = new List<GroupPanel>();
            foreach (GroupPanel gp in container.GroupPanels)
            {
                // A panel hidden by the user takes no room; before the container shows, every panel counts.
                if (container.Visible && !gp.Visible)
                    continue;
                panels.Add(gp);
            }
            if (0 == panels.Count)
                return Size.Empty;

            Padding padding = container.Padding;
            Size layoutSize = OverrideLayoutSize ?? container.ClientSize;
            Size area = new Size(Math.Max(0, layoutSize.Width - padding.Horizontal), Math.Max(0, layoutSize.Height - padding.Vertical));
            Rectangle[] bounds = new Rectangle[panels.Count];
            Size used = Place(panels, area, container.InterGroupPadding, container.MinimumColumnWidth, bounds);

            if (apply)
            {
                for (int i = 0; i < panels.Count; ++i)
                {
                    Rectangle r = bounds[i];
                    r.Offset(padding.Left + HScrollOffset, padding.Top + VScrollOffset);
                    panels[i].Bounds = r;
                }
            }
            return new Size(used.Width + padding.Horizontal, used.Height + padding.Vertical);
        }

        /// <summary>Keeps a length within a panel's minimum and (non-zero) maximum.</summary>
        protected static int Constrain(int value, int minimum, int maximum)
        {
            if (maximum > 0 && value > maximum)
                value = maximum;
            return Math.Max(value, minimum);
        }

        protected static int PanelWidth(GroupPanel gp, int width)
        {
            return Constrain(width, gp.MinimumSize.Width, gp.MaximumSize.Width);
        }

        protected static int PanelHeight(GroupPanel gp, int width)
        {
            return Constrain(gp.GetPreferredSize(new Size(width, 0)).Height, gp.MinimumSize.Height, gp.MaximumSize.Height);
        }
    }

    /// <summary>One column as wide as the area (at least the minimum column width), panels at preferred height.</summary>
    internal class TopDownLayoutEngine : GroupPanelLayoutEngine
    {
        protected override Size Place(List<GroupPanel> panels, Size area, int gap, int columnWidth, Rectangle[] bounds)
        {
            int width = Math.Max(area.Width, columnWidth);
            int y = 0, usedWidth = 0;
            for (int i = 0; i < panels.Count; ++i)
            {
                int w = PanelWidth(panels[i], width);
                bounds[i] = new Rectangle(0, y, w, PanelHeight(panels[i], w));
                y = bounds[i].Bottom + gap;
                usedWidth = Math.Max(usedWidth, w);
            }
            return new Size(usedWidth, y - gap);
        }
    }

    /// <summary>
    /// One column like StrictTopDown; when the panels leave room below, the open panels share it (each up to its
    /// maximum height), so the column fills the area.
    /// </summary>
    internal class TopDownFittedLayoutEngine : TopDownLayoutEngine
    {
        protected override Size Place(List<GroupPanel> panels, Size area, int gap, int columnWidth, Rectangle[] bounds)
        {
            Size used = base.Place(panels, area, gap, columnWidth, bounds);
            List<int> open = new List<int>();
            for (int i = 0; i < panels.Count; ++i)
                if (GroupDisplayState.Closed != panels[i].DisplayState)
                    open.Add(i);
            int spare = area.Height - used.Height;
            if (spare <= 0 || 0 == open.Count)
                return used;

            int[] extra = new int[panels.Count];
            for (int k = 0; k < open.Count; ++k)
            {
                int i = open[k];
                int share = spare / (open.Count - k);
                int h = Constrain(bounds[i].Height + share, 0, panels[i].MaximumSize.Height);
                extra[i] = h - bounds[i].Height;
                spare -= extra[i];
            }
            int shift = 0;
            for (int i = 0; i < panels.Count; ++i)
            {
                bounds[i].Y += shift;
                bounds[i].Height += extra[i];
                shift += extra[i];
            }
            return new Size(used.Width, used.Height + shift);
        }
    }

    /// <summary>One row: each panel at its preferred width (at least the minimum column width) and the area's height.</summary>
    internal class LeftRightLayoutEngine : GroupPanelLayoutEngine
    {
        protected override Size Place(List<GroupPanel> panels, Size area, int gap, int columnWidth, Rectangle[] bounds)
        {
            int x = 0, usedHeight = 0;
            for (int i = 0; i < panels.Count; ++i)
            {
                GroupPanel gp = panels[i];
                int w = PanelWidth(gp, Math.Max(columnWidth, gp.GetPreferredSize(Size.Empty).Width));
                int h = Constrain(Math.Max(area.Height, PanelHeight(gp, w)), gp.MinimumSize.Height, gp.MaximumSize.Height);
                bounds[i] = new Rectangle(x, 0, w, h);
                x = bounds[i].Right + gap;
                usedHeight = Math.Max(usedHeight, h);
            }
            return new Size(x - gap, usedHeight);
        }
    }

    /// <summary>Rows of minimum-column-width panels, left to right, wrapping when a row is full.</summary>
    internal class FlowLayoutEngine : GroupPanelLayoutEngine
    {
        protected override Size Place(List<GroupPanel> panels, Size area, int gap, int columnWidth, Rectangle[] bounds)
        {
            int x = 0, y = 0, rowHeight = 0, usedWidth = 0;
            for (int i = 0; i < panels.Count; ++i)
            {
                int w = PanelWidth(panels[i], columnWidth);
                if (x > 0 && x + w > area.Width)
                {
                    x = 0;
                    y += rowHeight + gap;
                    rowHeight = 0;
                }
                bounds[i] = new Rectangle(x, y, w, PanelHeight(panels[i], w));
                rowHeight = Math.Max(rowHeight, bounds[i].Height);
                usedWidth = Math.Max(usedWidth, bounds[i].Right);
                x = bounds[i].Right + gap;
            }
            return new Size(usedWidth, y + rowHeight);
        }
    }

    /// <summary>Columns of minimum-column-width panels, top to bottom, starting a new column when one is full.</summary>
    internal class TopDownFlowLayoutEngine : GroupPanelLayoutEngine
    {
        protected override Size Place(List<GroupPanel> panels, Size area, int gap, int columnWidth, Rectangle[] bounds)
        {
            int x = 0, y = 0, colWidth = 0, usedHeight = 0;
            for (int i = 0; i < panels.Count; ++i)
            {
                int w = PanelWidth(panels[i], columnWidth);
                int h = PanelHeight(panels[i], w);
                if (y > 0 && y + h > area.Height)
                {
                    y = 0;
                    x += colWidth + gap;
                    colWidth = 0;
                }
                bounds[i] = new Rectangle(x, y, w, h);
                colWidth = Math.Max(colWidth, w);
                usedHeight = Math.Max(usedHeight, bounds[i].Bottom);
                y = bounds[i].Bottom + gap;
            }
            return new Size(x + colWidth, usedHeight);
        }
    }
}
