namespace Bentley.UI.Controls.WinForms.TabbedToolBox
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;

    using Bentley.UI.Drawing;

    using Microsoft.Win32;

    using Bentley.General;

    /// <summary>
    /// The base class for ActiveBar, MetroStrip, ToolBoxSeparator, ToolBoxGroupButton, ToolBoxItem, and ToolBox.
    /// </summary>
    /// <remarks>This class contains some common methods and properties.</remarks>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[Serializable]
    public class ToolBoxItemBase : Control, IViewMode, ILayoutFormatter
    {
        /// <summary>
        /// The distance the mouse has to move after a MouseDown before the menu changes.
        /// </summary>
        private const int POPUP_THRESHOLD = 10;

        /// <summary>
        /// The time in ms the mouse has to stay still after a MouseDown before the menu changes.
        /// </summary>
        private const int PUPOP_TIMEOUT = 250;

        private bool m_hasChildren;
        private string m_commandString;
        private string m_toolPath;
        private string m_parentToolPath;
        private string m_toolTipText;
        private bool m_isMouseOver;
        private bool m_isMouseDown;
        private bool m_isSelected;
        private ToolTip m_toolTip;
        private Bitmap m_bitMap;
        private Bitmap m_arrowImage;
        private ViewMode m_viewMode;
        private int m_keyStroke;
        private int m_iconWidth;
        private bool m_numPadKey;
        private bool m_displayImageInListMode;
        private System.Windows.Forms.Timer m_menuPopupTimer;
        private bool m_isPopupMenuOpen;

        /// <summary>
        /// List of the children that will emerge after the control is clicked in the ToolBoxTab.
        /// </summary>
        private List<ToolBoxItemBase> m_children;

        /// <summary>
        /// Controls used in bilevel mode
        /// </summary>
        private GradientFillPanel m_pnlPosMapLegendContainer;
        private GradientFillPanel m_pnlChildrenContainerContainer;
        private System.Windows.Forms.FlowLayoutPanel m_pnlChildrenContainer;
        private System.Windows.Forms.Label m_lblPosMapLegend;
        private System.Windows.Forms.Panel m_pnlBilevelContainer;

        /// <summary>
        /// Gets the width of the position mapping emblem in list-view mode.
        /// </summary>
        public static int PosMapEmblemGradientWidth
        {
            get { return 15; }
        }

        /// <summary>
        /// Occurs when Selected property is changed.
        /// </summary>
        public event EventHandler SelectedChanged;

        /// <summary>
        /// Occurs when the ToolBoxItemBase has requested a context-sensitive popup menu.
        /// </summary>
        public event MenuPopupRequest MenuPopupRequest;

        /// <summary>
        /// Occurs when a just-in-time population of ToolBoxItemBase children is requested.
        /// </summary>
        public event PopulatingChildren PopulatingChildren;

        #region << c'tors, d'tor >>

        /// <summary>
        /// Initializes a new instance of ToolBoxItemBase class.
        /// </summary>
        /// <param name="caption">The caption of the ToolBoxItemBase.</param>
        /// <param name="mode">The view mode of this item.</param>
        /// <param name="iconWidth">Width of the icons in the tree item.</param>
        public ToolBoxItemBase(string caption, ViewMode mode, int iconWidth)
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            this.m_viewMode = mode;
            this.m_iconWidth = iconWidth;

            this.m_children = new List<ToolBoxItemBase>();

            this.m_displayImageInListMode = true;

            // The item is never smaller than one icon cell (the icon width plus 4) in either
            // direction.
            this.MinimumSize = new Size(this.IconGradientWidth, this.IconGradientWidth);
            this.Margin = new Padding(1);

            this.Text = caption;

            this.m_toolTipText = null;
            this.CreateToolTip();
        }

        /// <summary>
        /// Initializes a new instance of ToolBoxItemBase class.
        /// </summary>
        /// <param name="mode">The view mode of this item.</param>
        /// <param name="iconWidth">Width of the icons in the tree item.</param>
        public ToolBoxItemBase(ViewMode mode, int iconWidth)
            : this(string.Empty, mode, iconWidth)
        {
        }

        /// <summary>
        /// Disposes any internally created members.
        /// </summary>
        /// <param name="disposing">True if disposing of managed resources, false otherwise.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // free other managed objects that implement
                // IDisposable only

                if (this.m_bitMap != null)
                {
                    this.m_bitMap.Dispose();
                    this.m_bitMap = null;
                }

                if (this.m_arrowImage != null)
                {
                    this.m_arrowImage.Dispose();
                    this.m_arrowImage = null;
                }

                if (this.m_toolTip != null)
                {
                    this.m_toolTip.Dispose();
                    this.m_toolTip = null;
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// True if the tool should show a position mapping keystroke emblem.
        /// </summary>
        /// <remarks>
        /// This property returns true if there is a position mapping key stroke for this item.
        /// </remarks>
        protected bool HasPositionMappingEmblem
        {
            get
            {
                return this.m_keyStroke > 0;
            }
        }

        /// <summary>
        /// Gets the FlowLayoutPanel used to host children in bilevel view mode.
        /// </summary>
        public System.Windows.Forms.FlowLayoutPanel BiLevelChildContainer
        {
            get
            {
                return this.m_pnlChildrenContainer;
            }
        }

        /// <summary>
        /// Gets whether the tool should draw the position mapping emblem as disabled (if it has one).
        /// </summary>
        /// <remarks>
        /// This property returns true if the item's tool box parent is assigned and has position mapping disabled.
        /// </remarks>
        protected bool IsPositionMappingEmblemDisabled
        {
            get
            {
                ToolBox toolBox = this.ToolBoxParent;
                return toolBox != null && !toolBox.PositionMappingEnabled;
            }
        }

        /// <summary>
        /// Gets and sets whether the item "should" have an image rendered in it.  Often these will be set for some items and not for others.  For instance,
        /// tasks will have images but commands won't.  Still in list mode sometimes you don't want images for child tools, so we can't do it off of the 
        /// assumption that every tool might need an image.
        /// </summary>
        public bool DisplayImageInListMode
        {
            get
            {
                return this.m_displayImageInListMode;
            }

            set
            {
                this.m_displayImageInListMode = value;
                // Turning list-mode images on or off changes the preferred height, so the minimum
                // height follows it.
                this.MinimumSize = new Size(this.MinimumSize.Width, this.PreferredHeight);
            }
        }

        /// <summary>
        /// Gets or sets tool box view mode type.
        /// </summary>
        public ViewMode ViewMode
        {
            get
            {
                return this.m_viewMode;
            }

            set
            {
                this.m_viewMode = value;
                // Changing the view mode rebuilds the item completely: child controls are disposed
                // and cleared, and in bilevel mode the children are loaded again through
                // PopulatingChildren.
                this.OnCreateControl();
            }
        }

        /// <summary>
        /// Gets the drawing area that should be reserved for the control.
        /// </summary>
        public Size LayoutSize
        {
            get
            {
                // This is the width of the ToolBoxItemBase which is got from the ToolBoxTabPanel. 
                if (ViewMode.List == this.m_viewMode || ViewMode.BilevelIcons == this.m_viewMode)
                {
                    // In list and bilevel modes the width comes from the parent, so a parent must
                    // be assigned before layout or painting.
                    return new Size(this.Parent.ClientRectangle.Width, this.PreferredHeight);
                }
                else if (ViewMode.Icons == this.ViewMode)
                {
                    // Icon mode gives a square cell whose side is the preferred height.
                    return new Size(this.PreferredHeight, this.PreferredHeight);
                }
                else
                {
                    return this.Size;
                }
            }
        }

        /// <summary>
        /// Gets or sets the command name of the item.
        /// </summary>
        public string CommandString
        {
            get
            {
                return this.m_commandString;
            }

            set
            {
                this.m_commandString = value;
            }
        }

        /// <summary>
        /// Gets or sets the toolpath of the item. This value associated with the taskRoot of the item.
        /// The toolpath of the item is used in the ToolBox.Load() method.
        /// </summary>
        public string ToolPath
        {
            get
            {
                return this.m_toolPath;
            }

            set
            {
                this.m_toolPath = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the item is selected or not. If it is true, the item is drawn like it is clicked in the ToolBoxTab.
        /// </summary>
        public bool Selected
        {
            get
            {
                return this.m_isSelected;
            }

            set
            {
                // SelectedChanged fires only on an actual change, never when the same value is
                // assigned again.
                if (value == this.m_isSelected)
                {
                    return;
                }

                this.m_isSelected = value;
                this.OnSelectedChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the parent toolpath of the item.
        /// </summary>
        public string ParentToolPath
        {
            get
            {
                return this.m_parentToolPath;
            }

            set
            {
                this.m_parentToolPath = value;
            }
        }

        /// <summary>
        /// Gets or sets the tooltip text of the item. This text is displayed as a tooltip.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                // An empty or null tooltip text falls back to the caption, so assigning null
                // restores the default.
                if (!string.IsNullOrEmpty(this.m_toolTipText))
                {
                    return this.m_toolTipText;
                }

                return this.Text;
            }

            set
            {
                this.m_toolTipText = value;
                // Existing tooltip associations are removed before the tooltip is set again, so
                // only one text is attached to the control.
                this.m_toolTip.RemoveAll();
                this.m_toolTip.SetToolTip(this, this.ToolTipText);
            }
        }

        /// <summary>
        /// Gets or sets if a hot-spot exists that a context menu should be popped up at.
        /// </summary>
        public bool ContainsChildren
        {
            get
            {
                return this.m_hasChildren;
            }

            set
            {
                this.m_hasChildren = value;
            }
        }

        /// <summary>
        /// Gets or sets item icon.
        /// </summary>
        public Bitmap Bitmap
        {
            get
            {
                return this.m_bitMap;
            }

            set
            {
                // Assigning null removes the icon, and the size is left unchanged.
                if (this.m_bitMap != null)
                {
                    this.m_bitMap.Dispose();
                    this.m_bitMap = null;
                }

                if (value != null)
                {
                    // The control keeps its own copy and disposes it when the image is replaced or
                    // the control is disposed. The caller still owns the bitmap it passed in.
                    this.m_bitMap = value.Clone() as Bitmap;
                    // Only the height is adjusted to the mode's preferred height; the width is
                    // kept.
                    this.ClientSize = new Size(this.ClientRectangle.Width, this.PreferredHeight);
                }
            }
        }

        /// <summary>
        /// Sets this.Bitmap based on an icon.
        /// </summary>
        public Icon Icon
        {
            set
            {
                if (null == value)
                {
                    this.Bitmap = null;
                    return;
                }

                // The icon is converted once here, and the Bitmap setter then stores a copy of
                // that conversion.
                this.Bitmap = value.ToBitmap();
            }
        }

        /// <summary>
        /// Gets arrow image.
        /// </summary>
        private Bitmap ArrowImage
        {
            get
            {
                if (this.m_arrowImage == null)
                {
                    // The arrow is a 5 by 9 triangle pointing right. It is built once, cached, and
                    // disposed with the control.
                    this.m_arrowImage = new Bitmap(5, 9);

                    Point[] arrowHeadPoints = new Point[]
                    {
                            new Point(0, 0),
                            new Point(4, 4),
                            new Point(0, 8)
                    };

                    using (var g = Graphics.FromImage(this.m_arrowImage))
                    {
                        g.FillPolygon(Brushes.Black, arrowHeadPoints);
                    }
                }

                return this.m_arrowImage;
            }
        }

        /// <summary>
        /// Gets the preferred height of the item needed by the current view mode.
        /// </summary>
        public int PreferredHeight
        {
            get
            {
                switch (this.m_viewMode)
                {
                    case ViewMode.BilevelIcons:
                        {
                            // In bilevel mode each child cell is the icon width plus 6 px. This is
                            // also the height when there is nothing to lay out.
                            int cellWidth = this.m_iconWidth + 6;

                            // no need for a container
                            if (this.m_children.Count == 0)
                            {
                                return cellWidth;
                            }

                            // might not be parented yet
                            // If this is 0, there's -no- situation where we'll have a usable width of 0 to divide up
                            // so just return the minimum value.
                            if (this.Parent == null || this.Parent.Width == 0)
                            {
                                return cellWidth;
                            }

                            // The height depends on the width of the children container, so it is
                            // only meaningful after OnCreateControl has built the bilevel panels
                            // for a non-empty child list.
                            int containerWidth = this.m_pnlChildrenContainerContainer.Width;
                            int row;
                            int cellTotalWidth;

                            try
                            {
                                // number of cells per row, then one cell height per row needed
                                row = (int)Math.Floor((double)containerWidth / (double)cellWidth);
                                // Rows needed are the child count divided by the cells per row,
                                // rounded up, and each row is one cell high. For example, with
                                // m_iconWidth 24 the cell is 30; a 100 px container fits 3 cells
                                // per row, so 7 children need 3 rows, giving a height of 90.
                                cellTotalWidth = cellWidth * ((this.m_children.Count + row - 1) / row);
                            }
                            catch (ArithmeticException)
                            {
                                // guard against a container too narrow to hold a single cell
                                cellTotalWidth = cellWidth;
                            }

                            return cellTotalWidth;
                        }

                    case ViewMode.Icons:
                        {
                            return this.m_iconWidth + 4;
                        }
                    case ViewMode.List:
                        {
                            if (this.m_displayImageInListMode)
                            {
                                return this.m_iconWidth + 4;
                            }

                            Size textRegion = TextRenderer.MeasureText(this.Text, this.Font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.SingleLine);
                            // Without an image, a list row is the single-line text height plus 7
                            // px.
                            return textRegion.Height + 7;
                        }
                    default:
                        {
                            // Any mode not handled above is rejected rather than given a guessed
                            // size.
                            throw new InvalidOperationException("Unknown ViewMode");
                        }
                }
            }
        }

        /// <summary>
        /// Gets or sets the keystroke for position mapped tools, zero if none.
        /// </summary>
        /// <remarks>
        /// If the ToolBoxItemBase has a valid hotstroke, the paint events will draw a graphic legend.
        /// </remarks>
        public int KeyStroke
        {
            get { return this.m_keyStroke; }
            set
            {
                if (value != this.m_keyStroke)
                {
                    this.m_keyStroke = value;

                    // refresh the display
                    if (this.m_pnlPosMapLegendContainer != null && this.m_lblPosMapLegend != null)
                    {
                        if (this.m_keyStroke > 0)
                        {
                            ColorBlend effectDetails = new ColorBlend(2);
                            effectDetails.Positions[0] = 0.0f;
                            effectDetails.Colors[0] = BentleyProfessionalColorTable.SharedInstance.ActivePositionMappingEmblemGradientBegin;
                            effectDetails.Positions[1] = 1.0f;
                            effectDetails.Colors[1] = BentleyProfessionalColorTable.SharedInstance.ActivePositionMappingEmblemGradientEnd;
                            this.m_pnlPosMapLegendContainer.Blend = effectDetails;
                            // The keystroke value is shown as the character with that code. Zero
                            // or a negative value means no emblem.
                            this.m_lblPosMapLegend.Text = ((char)m_keyStroke).ToString();
                        }
                        else
                        {
                            this.m_pnlPosMapLegendContainer.Blend = null;
                            this.m_lblPosMapLegend.Text = string.Empty;
                        }
                    }

                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the item is associated with a numeric key pad keystroke.
        /// </summary>
        public bool NumPadKey
        {
            get { return this.m_numPadKey; }
            set { this.m_numPadKey = value; }
        }

        /// <summary>
        /// Gets the list of the children of the item.
        /// </summary>
        public List<ToolBoxItemBase> ChildItems
        {
            get
            {
                return this.m_children;
            }
        }

        /// <summary>
        /// Gets the tool box the item belongs to.
        /// </summary>
        public ToolBox ToolBoxParent
        {
            get
            {
                Control control = this.Parent;
                // This walks all ancestors, not just the direct parent, and gives null when no
                // ToolBox encloses the item.
                while (control != null && !(control is ToolBox))
                {
                    control = control.Parent;
                }

                return control as ToolBox;
            }
        }

        /// <summary>
        /// Raises the SelectedChanged event.
        /// </summary>
        /// <param name="args">An EventArgs that contains the event data.</param>
        protected void OnSelectedChanged(EventArgs args)
        {
            if (this.SelectedChanged != null)
            {
                this.SelectedChanged(this, args);
            }
        }

        /// <summary>
        /// Raises the MenuPopupRequest event.
        /// </summary>
        /// <param name="location">mouse location</param>
        protected void OnMenuPopupRequest(Point location)
        {
            if (this.MenuPopupRequest != null)
            {
                this.MenuPopupRequest(this, location);
            }
        }

        /// <summary>
        /// Raises the PopulatingChildren event.
        /// </summary>
        protected void OnPopulatingChildren()
        {
            if (this.PopulatingChildren != null)
            {
                this.PopulatingChildren(this, this.ChildItems);
            }
        }

        /// <summary>
        /// Registers a pop-up menu to provide a hot-spot.
        /// </summary>
        /// <param name="menu">The menu to hook into.</param>
        public void RegisterPopupMenu(ContextMenuStrip menu)
        {
            // The item stays drawn as pressed until the menu's Closed event fires.
            this.m_isPopupMenuOpen = true;
            menu.Closed += new ToolStripDropDownClosedEventHandler(this.PopupMenuClosed);
            this.Invalidate();
        }

        /// <summary>
        /// Event handler.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected void PopupMenuClosed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            this.m_isPopupMenuOpen = false;
            this.Invalidate();
        }

        /// <summary>
        /// Registers a context menu; resets the pressed and hover states of the item.
        /// </summary>
        /// <param name="menu">The menu to hook into.</param>
        public void RegisterContextMenu(ContextMenu menu)
        {
            // Only the visual state is reset; the menu itself is not kept or hooked.
            this.m_isMouseDown = false;
            this.m_isMouseOver = false;
            this.Invalidate();
        }

        #region handle mouse

        private Point? m_lastMouseDownCoord = null;

        /// <summary>
        /// Raises the System.Windows.Forms.Control.MouseEnter event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            this.m_isMouseOver = true;

            // Update tool top
            this.m_toolTip.RemoveAll();
            this.m_toolTip.SetToolTip(this, this.ToolTipText);

            this.Invalidate();
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.MouseLeave event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            this.m_isMouseOver = false;
            this.Invalidate();
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.MouseDown event.
        /// </summary>
        /// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Press-and-hold and drag detection only applies to left presses on items that have
            // children. Any timer still running from an earlier press is stopped and replaced.
            if (MouseButtons.Left == e.Button && this.m_hasChildren)
            {
                this.m_lastMouseDownCoord = e.Location;
                if (this.m_menuPopupTimer != null)
                {
                    this.m_menuPopupTimer.Stop();
                    this.m_menuPopupTimer = null;
                }

                this.m_menuPopupTimer = new System.Windows.Forms.Timer();
                this.m_menuPopupTimer.Interval = PUPOP_TIMEOUT;
                this.m_menuPopupTimer.Tick += new EventHandler(this.menuPopupTimer_Tick);
                this.m_menuPopupTimer.Start();
            }

            // Pressed state is set for every button, not only the left one.
            this.m_isMouseDown = true;
            base.OnMouseDown(e);
            this.Invalidate();
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.MouseUp event.
        /// </summary>
        /// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the event data.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.m_lastMouseDownCoord = null;
            if (this.m_menuPopupTimer != null)
            {
                this.m_menuPopupTimer.Stop();
                this.m_menuPopupTimer = null;
            }

            // MouseUp is passed on only while the pointer is still over the item, so releasing
            // outside it does not count as a click.
            if (this.m_isMouseOver)
            {
                base.OnMouseUp(e);
            }

            this.m_isMouseDown = false;
            // Hover is cleared on release even if the pointer is still inside. It is set again by
            // the next MouseMove or MouseEnter.
            this.m_isMouseOver = false;
            this.Invalidate();
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.MouseMove event.
        /// </summary>
        /// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Hover is recomputed from the position because, during a press, MouseMove keeps
            // arriving while the pointer is outside the item.
            bool mouseOver = this.ClientRectangle.Contains((e.X), (e.Y));
            if (mouseOver != this.m_isMouseOver)
            {
                this.m_isMouseOver = mouseOver;
                this.Invalidate();
            }

            if (this.m_lastMouseDownCoord != null)
            {
                double deltaX = e.Location.X - this.m_lastMouseDownCoord.Value.X;
                double deltaY = e.Location.Y - this.m_lastMouseDownCoord.Value.Y;
                double hypotenuse = Math.Sqrt((deltaX * deltaX) + (deltaY * deltaY));
                // This uses straight-line distance from the press point. Moving 6 px across and 8
                // px down gives exactly 10 and opens the menu. The request always uses the
                // original press point, not the current position.
                if (hypotenuse >= POPUP_THRESHOLD)
                {
                    if (this.m_menuPopupTimer != null)
                    {
                        this.m_menuPopupTimer.Stop();
                        this.m_menuPopupTimer = null;
                    }

                    this.OnMenuPopupRequest(this.m_lastMouseDownCoord.Value);
                    // Clearing the press point makes each press raise at most one request, whether
                    // from dragging or from the timer.
                    this.m_lastMouseDownCoord = null;
                }
            }
        }

        #endregion handle mouse

        private void CreateToolTip()
        {
            this.m_toolTip = new ToolTip();

            // show the tool tip even when the form is not active
            this.m_toolTip.ShowAlways = true;
            this.m_toolTip.SetToolTip(this, this.ToolTipText);
        }

        private int IconGradientWidth
        {
            get
            {
                return m_iconWidth + 4;
            }
        }

        private Stream GetResourceStream(string resourceName)
        {
            try
            {
                Assembly a = Assembly.GetExecutingAssembly();
                return a.GetManifestResourceStream(resourceName);
            }
            catch
            {
                // Any failure while getting a resource stream gives null instead of an exception.
                return null;
            }
        }

        private Bitmap GetImageResource(string resouceName)
        {
            try
            {
                // A missing resource or undecodable image gives null instead of an exception.
                return Image.FromStream(this.GetResourceStream(resouceName)) as Bitmap;
            }
            catch
            {
                return null;
            }
        }

        private Icon GetIconResource(string resouceName)
        {
            try
            {
                // A missing or invalid icon resource gives null, and callers skip drawing in that
                // case.
                return new Icon(GetResourceStream(resouceName));
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void PaintArrow(PaintEventArgs e, Rectangle rect)
        {
            if (!this.ContainsChildren)
            {
                return;
            }

            // The arrow sits 1 px in from the right edge and is vertically centred, nudged down 2
            // px.
            Rectangle imageRect = new Rectangle(rect.Width - this.ArrowImage.Width - 1,
                                                (rect.Height - this.ArrowImage.Height) / 2 + 2,
                                                this.ArrowImage.Width,
                                                this.ArrowImage.Height);

            // Painting is skipped when the arrow lies outside the invalidated area.
            if (!imageRect.IntersectsWith(e.ClipRectangle))
            {
                return;
            }

            e.Graphics.DrawImage(this.ArrowImage, imageRect);
        }

        private bool AnyChildNeedsToolImage()
        {
            ToolBoxTabPanel pnl = this.Parent as ToolBoxTabPanel;
            return (!pnl.ShowLabelOnlyForAllChildTools);
        }

        private bool AnyItemHasChildren()
        {
            // The grandparent is expected to be the tab; any other arrangement counts as having no
            // expandable items.
            ToolBoxTab tab = this.Parent.Parent as ToolBoxTab;
            if (null == tab)
            {
                return false;
            }

            return tab.ToolBoxItemBaseCollectionHasChildren;
        }

        /// <summary>
        /// Handles drawing a legend emblem for a position mapping shortcut.
        /// </summary>
        /// <param name="g">drawing device</param>
        /// <param name="rect">drawing rectangle for the whole item (no icon width breakout, it is calculated)</param>
        private void DrawPositionMapEmblem(Graphics g, Rectangle rect)
        {
            if (!this.HasPositionMappingEmblem)
            {
                return;
            }

            using (Font f = new Font(ControlDefaults.Font, FontStyle.Regular))
            {
                string keyString = ((char)this.m_keyStroke).ToString();
                SizeF size = g.MeasureString(keyString, f);

                // The emblem is 13 px high and at least 7 px wide, widening to fit the measured
                // character. It is anchored to the bottom-left corner of the given rectangle.
                int ofsLeft = Math.Max(7, (int)Math.Ceiling(size.Width) - 1);
                int ofsTop = 13;

                Rectangle reg = new Rectangle(rect.Left - 1,
                    rect.Bottom - ofsTop,
                    ofsLeft,
                    ofsTop);

                ToolBox toolBox = this.ToolBoxParent;

                // With no enclosing toolbox the emblem is drawn as enabled.
                bool isPosMapEnabled = toolBox == null || toolBox.PositionMappingEnabled;
                string emblemName = isPosMapEnabled ? "Bentley.UI.Controls.PositionMappingAid.ico" : "Bentley.UI.Controls.PositionMappingAidDisabled.ico";
                using (Icon icon = this.GetIconResource(emblemName))
                {
                    // If the resource cannot be loaded, only the letter is drawn.
                    if (icon != null)
                    {
                        using (Image nativeImage = icon.ToBitmap())
                        {
                            // draw the emblem
                            g.DrawImage(nativeImage, reg);
                        }
                    }
                }

                // draw the letter
                using (SolidBrush b = new SolidBrush(isPosMapEnabled ? BentleyProfessionalColorTable.SharedInstance.ActivePositionMappingTextColor : BentleyProfessionalColorTable.SharedInstance.InactivePositionMappingTextColor))
                {
                    Rectangle rectText = new Rectangle(reg.Left, reg.Top, reg.Width, reg.Height);
                    g.DrawString(keyString, f, b, rectText);
                }
            }
        }

        /// <summary>
        /// Handles drawing the item as it is in list mode
        /// </summary>
        /// <param name="e">drawing arguments</param>
        /// <param name="rect">drawing rectangle</param>
        private void PaintItem(PaintEventArgs e, Rectangle rect)
        {
            bool toolNeedsIcon = true;
            Graphics g = e.Graphics;
            StringFormat fmt = new StringFormat();

            fmt.LineAlignment = StringAlignment.Center;
            fmt.Trimming = StringTrimming.EllipsisCharacter;
            fmt.FormatFlags = StringFormatFlags.NoWrap;

            // Render the ToolBoxItemBase in list mode
            if (ViewMode.List == this.ViewMode)
            {
                toolNeedsIcon = this.AnyChildNeedsToolImage();
                bool anyItemHasChildren = this.AnyItemHasChildren();

                if (anyItemHasChildren)
                {
                    // Need to shrink the width of the ToolBoxItem if the ToolBoxTab has children to hold the arrow image
                    rect.Width = rect.Width - this.ClientRectangle.Height;
                }
            }

            // Draw icon if it is in list mode or icon mode
            if (toolNeedsIcon)
            {
                if (this.Bitmap != null && (ViewMode.List != this.ViewMode || this.DisplayImageInListMode))
                {
                    // draw icon
                    Rectangle iconRect = rect;
                    iconRect.Y += 1;

                    // An icon whose width differs from the configured icon width is drawn scaled
                    // into a square of that width. A matching icon is drawn at its own size.
                    if (this.Bitmap.Width != this.m_iconWidth)
                    {
                        iconRect.Width = iconRect.Height = this.m_iconWidth;
                    }
                    else
                    {
                        iconRect.Width = this.Bitmap.Width;
                        iconRect.Height = this.Bitmap.Height;
                    }

                    iconRect.X += 2;
                    iconRect.Y += 1;
                    g.DrawImage(this.Bitmap, iconRect);

                    // adjust offset of text, and cut out the width consumed by the icon from the remaining space
                    rect.X += this.m_iconWidth;
                    rect.Width -= this.m_iconWidth;

                    if (ViewMode.Icons == this.ViewMode)
                    {
                        Rectangle posMapRect = new Rectangle(iconRect.Left - 1, rect.Top, rect.Width, rect.Height);
                        this.DrawPositionMapEmblem(g, posMapRect);
                    }

                    if (ViewMode.Icons == this.ViewMode && m_hasChildren)
                    {
                        Point[] arrowHeadPoints = new Point[3];
                        int right = rect.Right + 1;
                        int bottom = rect.Bottom;
                        arrowHeadPoints[0] = new Point(right - 4, bottom - 6);
                        arrowHeadPoints[1] = new Point(right - 4, bottom);
                        arrowHeadPoints[2] = new Point(right - 1, bottom - 3);

                        // need to erase the underlying color over the drop arrow, since the buttons are semi-transparent
                        if (!this.m_isSelected && !this.m_isMouseOver && !this.m_isMouseDown)
                        {
                            using (SolidBrush b = new SolidBrush(Color.FromKnownColor(KnownColor.Control)))
                            {
                                g.FillRectangle(b, new Rectangle(right - 5, bottom - 6, 5, 6));
                            }
                        }

                        using (SolidBrush b = new SolidBrush(Color.Black))
                        {
                            g.FillPolygon(b, arrowHeadPoints);
                        }
                    }
                }
                else
                {
                    // reserve the icon column
                    rect.X += this.m_iconWidth;
                    rect.Width -= this.m_iconWidth;
                }
            }

            // Draw the position mapping keystroke in list view mode.  The strip always offsets the tool text.
            if (ViewMode.List == this.ViewMode)
            {
                // If we don't have any children needing icons, the position mapping strip starts at the left edge.
                Rectangle posGrad = new Rectangle(rect.Left + 3, rect.Top, 15, rect.Height);
                // When no child tool shows an image, the keystroke strip starts at the left edge
                // instead of after the icon margin.
                if (!this.AnyChildNeedsToolImage())
                {
                    posGrad = new Rectangle(rect.Left, rect.Top, 15, rect.Height);
                }

                // The caption always shifts by the strip width, even without a keystroke, so
                // captions line up across rows.
                rect.X += PosMapEmblemGradientWidth;
                if (this.HasPositionMappingEmblem)
                {
                    // draw the keystroke letter since we're in a mode where we should do so
                    using (Font f = new Font(ControlDefaults.Font, FontStyle.Regular))
                    {
                        string str = ((char)this.m_keyStroke).ToString();
                        using (SolidBrush b = new SolidBrush(this.IsPositionMappingEmblemDisabled ? BentleyProfessionalColorTable.SharedInstance.InactivePositionMappingTextColor : BentleyProfessionalColorTable.SharedInstance.ActivePositionMappingTextColor))
                        {
                            StringFormat fmt2 = new StringFormat(fmt);
                            fmt2.Alignment = StringAlignment.Center;

                            Rectangle textRegion = new Rectangle(posGrad.Left, posGrad.Top + 1, posGrad.Width, posGrad.Height - 1);
                            g.DrawString(str, f, b, textRegion, fmt2);
                        }
                    }
                }
            }

            // draw item text (which may be empty when caption is trimmed off)
            // Space out the text from the previously drawn image
            Rectangle textArea = rect;
            // Taken together, these adjustments move the caption 8 px right of the strip and make
            // it 12 px narrower than the remaining area.
            textArea.X += 4;
            textArea.Y += 1;
            textArea.Inflate(-4, 0);
            textArea.Width -= 4;

            if (ViewMode.List == this.ViewMode)
            {
                // Only list mode draws the caption; icon mode shows just the image.
                g.DrawString(this.Text, ControlDefaults.Font, SystemBrushes.ControlText, textArea, fmt);
            }

            fmt.Dispose();
        }

        /// <summary>
        /// Updates the position mapping legend in bilevel mode whenever the control is invalidated.
        /// </summary>
        /// <param name="args">An InvalidateEventArgs that contains the event data.</param>
        protected override void OnInvalidated(InvalidateEventArgs args)
        {
            base.OnInvalidated(args);

            // Items in bilevel mode display the position mapping legend in a separate panel.
            if (ViewMode.BilevelIcons == this.m_viewMode)
            {
                if (this.m_pnlPosMapLegendContainer == null)
                {
                    return;
                }

                // Enabled or disabled colours are re-evaluated on every invalidate, because the
                // parent toolbox's PositionMappingEnabled can change without this item being told.
                if (this.HasPositionMappingEmblem)
                {
                    ColorBlend effectDetails = new ColorBlend(2);
                    effectDetails.Positions[0] = 0.0f;
                    effectDetails.Colors[0] = this.IsPositionMappingEmblemDisabled ? BentleyProfessionalColorTable.SharedInstance.InactivePositionMappingEmblemGradientBegin : BentleyProfessionalColorTable.SharedInstance.ActivePositionMappingEmblemGradientBegin;
                    effectDetails.Positions[1] = 1.0f;
                    effectDetails.Colors[1] = this.IsPositionMappingEmblemDisabled ? BentleyProfessionalColorTable.SharedInstance.InactivePositionMappingEmblemGradientEnd : BentleyProfessionalColorTable.SharedInstance.ActivePositionMappingEmblemGradientEnd;
                    this.m_pnlPosMapLegendContainer.Blend = effectDetails;
                    this.m_lblPosMapLegend.Text = ((char)this.m_keyStroke).ToString();
                }
                else
                {
                    this.m_pnlPosMapLegendContainer.Blend = null;
                    this.m_lblPosMapLegend.Text = string.Empty;
                }
            }

        }

        /// <summary>
        /// Utility method to travel up the parent tree and return the first item of the matching type that's found.  This is only used by the ToolBoxItemBase.
        /// </summary>
        /// <param name="c">
        /// The control to start from.  If the control itself is of the type, it is returned.
        /// </param>
        /// <param name="t">The type to find in a parent tree</param>
        protected static Control FindFirstParentOfType(Control c, System.Type t)
        {
            if (c == null)
            {
                return null;
            }

            // The starting control itself counts as a match, not only its ancestors.
            if (t.IsInstanceOfType(c))
            {
                return c;
            }

            return ToolBoxItemBase.FindFirstParentOfType(c.Parent, t);
        }

        /// <summary>
        /// Paints the background, continuing the gradient of the nearest GradientFillPanel parent if there is one.
        /// </summary>
        /// <param name="e">A System.Windows.Forms.PaintEventArgs that contains the event data.</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            // Erase the control with the back color first.
            e.Graphics.Clear(this.BackColor);

            // Just in case there /isn't/ a gradient
            GradientFillPanel control = FindFirstParentOfType(this, typeof(GradientFillPanel)) as GradientFillPanel;
            if (control != null && control.Blend != null)
            {
                // Get coordinates based on the parent.
                Rectangle boundContext = new Rectangle(
                    -this.Left,
                    -this.Top,
                    this.Parent.Width,
                    this.Parent.Height);

                // The brush rectangle is placed at the negated control offset, so this item
                // continues the gradient of the panel behind it instead of restarting it at its
                // own top-left corner.
                using (LinearGradientBrush b = new LinearGradientBrush(boundContext, System.Drawing.Color.Empty, System.Drawing.Color.Empty, control.BlendMode))
                {
                    b.InterpolationColors = control.Blend;

                    // Be sure to use the control's clip rectangle
                    e.Graphics.FillRectangle(b, e.ClipRectangle);
                }
            }
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.Paint event.
        /// </summary>
        /// <param name="e">A System.Windows.Forms.PaintEventArgs that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Any exception raised while painting is swallowed, so the item is left partly drawn
            // instead of the error propagating.
            try
            {
                Graphics g = e.Graphics;
                Rectangle clientRect = e.ClipRectangle;
                Size arrayDim = this.LayoutSize;

                // The painted area is inset 1 px on every side of the layout size, leaving room
                // for the border rectangle.
                Rectangle clipRectangle = new Rectangle(1, 1, arrayDim.Width - 2, arrayDim.Height - 2);

                if (clipRectangle.IntersectsWith(clientRect))
                {
                    if (ViewMode.List == this.ViewMode)
                    {
                        // draw the extra chunk for the icons
                        Rectangle filled = new Rectangle(0, 0, this.IconGradientWidth, arrayDim.Height);
                        // The shaded image margin is painted only when child tools show images;
                        // otherwise the row starts directly with the strip.
                        if (this.AnyChildNeedsToolImage())
                        {
                            // fill the image margin
                            using (Brush b = BentleyProfessionalColorTableBrushFactory.CreateMenuImageMarginFillBrush(filled))
                            {
                                g.FillRectangle(b, filled);
                            }
                        }

                        // position mapping emblem strip
                        if (this.HasPositionMappingEmblem)
                        {
                            Rectangle strip = new Rectangle(
                                filled.Right,
                                filled.Top,
                                ToolBoxItemBase.PosMapEmblemGradientWidth,
                                filled.Height);
                            if (!this.AnyChildNeedsToolImage())
                            {
                                strip = new Rectangle(0, 0, ToolBoxItemBase.PosMapEmblemGradientWidth, filled.Height);
                                filled = new Rectangle(0 - this.IconGradientWidth, 0, this.IconGradientWidth, filled.Height);
                            }

                            using (Brush b = this.IsPositionMappingEmblemDisabled
                                ? BentleyProfessionalColorTableBrushFactory.CreateInactivePositionMappingEmblemFillBrush(strip)
                                : BentleyProfessionalColorTableBrushFactory.CreateActivePositionMappingEmblemFillBrush(strip))
                            {
                                g.FillRectangle(b, strip);
                            }

                            using (Pen p = new Pen(this.IsPositionMappingEmblemDisabled 
                                ? BentleyProfessionalColorTable.SharedInstance.InactivePositionMappingEmblemGradientBegin
                                : BentleyProfessionalColorTable.SharedInstance.ActivePositionMappingEmblemGradientBegin))
                            {
                                // guarantee a visual separator between the gradient strip and the text as text is drawn after this
                                g.DrawLine(p, strip.Left, strip.Top, strip.Left, strip.Bottom);
                            }
                        }
                    }

                    Rectangle rect = clipRectangle;

                    // determine the states
                    Brush fillColor = null;
                    Pen borderColor = null;

                    // State order: selected with hover, then pressed or menu open, then selected,
                    // then hover. The first three share the pressed look, and an unselected idle
                    // item gets no fill or border.
                    if (this.m_isSelected && this.m_isMouseOver)
                    {
                        fillColor = BentleyProfessionalColorTableBrushFactory.CreateButtonPressedFillBrush(rect);
                        borderColor = new Pen(BentleyProfessionalColorTable.SharedInstance.ButtonPressedBorder);
                    }
                    else if (this.m_isMouseDown || this.m_isPopupMenuOpen)
                    {
                        fillColor = BentleyProfessionalColorTableBrushFactory.CreateButtonPressedFillBrush(rect);
                        borderColor = new Pen(BentleyProfessionalColorTable.SharedInstance.ButtonPressedBorder);
                    }
                    else if (this.m_isSelected)
                    {
                        fillColor = BentleyProfessionalColorTableBrushFactory.CreateButtonPressedFillBrush(rect);
                        borderColor = new Pen(BentleyProfessionalColorTable.SharedInstance.ButtonPressedBorder);
                    }
                    else if (this.m_isMouseOver)
                    {
                        fillColor = BentleyProfessionalColorTableBrushFactory.CreateButtonSelectedFillBrush(rect);
                        borderColor = new Pen(BentleyProfessionalColorTable.SharedInstance.ButtonSelectedBorder);
                    }

                    if (fillColor != null)
                    {
                        g.FillRectangle(fillColor, rect);
                        fillColor.Dispose();
                    }

                    if (null != borderColor)
                    {
                        g.DrawRectangle(borderColor, rect);
                        borderColor.Dispose();
                    }

                    // Paint item
                    this.PaintItem(e, clipRectangle);

                    // Paint arrow
                    if (this.ViewMode == ViewMode.List)
                    {
                        // The side arrow is drawn only in list mode. Icon mode draws its own
                        // corner arrow in PaintItem.
                        this.PaintArrow(e, clipRectangle);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Load data for ToolBoxItemBase children. This method must be called if you use the ToolBoxItemBase.Items property.
        /// </summary>
        /// <returns>The numbers of children.</returns>
        public int LoadChildren()
        {
            // Children are requested only while the list is empty. A handler that leaves it empty
            // causes the event to be raised again on the next call.
            if (this.m_children.Count > 0)
            {
                return this.m_children.Count;
            }

            // Handlers fill the list passed with the event, which is the same list as ChildItems.
            this.OnPopulatingChildren();

            return this.m_children.Count;
        }

        /// <summary>
        /// Creates controls if the control is created.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Make sure this particular control is emptied since we're resetting the layout.
            Controls.Clear();

            // Dispose all of the child controls before we drop them.
            foreach (ToolBoxItemBase child in this.m_children)
            {
                // Children are disposed before the list is cleared. The cleared list makes the
                // next LoadChildren call raise PopulatingChildren again instead of reusing these
                // instances.
                child.Dispose();
            }

            this.m_children.Clear();

            // Only bilevel mode hosts child controls; other modes paint everything themselves.
            if (this.m_viewMode != ViewMode.BilevelIcons)
            {
                return;
            }

            this.SuspendLayout();

            if (this.LoadChildren() == 0)
            {
                this.ResumeLayout(false);
                return;
            }

            ColorBlend effectDetails = null;
            if (this.HasPositionMappingEmblem)
            {
                effectDetails = new ColorBlend(2);
                effectDetails.Positions[0] = 0.0F;
                effectDetails.Colors[0] = BentleyProfessionalColorTable.SharedInstance.ActivePositionMappingEmblemGradientBegin;
                effectDetails.Positions[1] = 1.0F;
                effectDetails.Colors[1] = BentleyProfessionalColorTable.SharedInstance.ActivePositionMappingEmblemGradientEnd;
            }

            this.m_pnlPosMapLegendContainer = new GradientFillPanel(effectDetails, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);

            // Create control panel in bilevel mode
            this.m_pnlChildrenContainer = new System.Windows.Forms.FlowLayoutPanel();
            ColorBlend effectDetails2 = new ColorBlend(2);
            effectDetails2.Positions[0] = 0.0F;
            effectDetails2.Colors[0] = ColorUtilities.MutateBrighter(Color.FromKnownColor(KnownColor.ButtonFace), 0.09375 / 4);
            effectDetails2.Positions[1] = 1.0F;
            effectDetails2.Colors[1] = ColorUtilities.MutateBrighter(Color.FromKnownColor(KnownColor.ButtonFace), -(0.09375 / 2.4));
            this.m_pnlChildrenContainerContainer = new GradientFillPanel(effectDetails2, System.Drawing.Drawing2D.LinearGradientMode.Vertical);

            this.m_pnlBilevelContainer = new System.Windows.Forms.Panel();
            this.m_pnlPosMapLegendContainer.SuspendLayout();
            this.m_pnlChildrenContainer.SuspendLayout();
            this.m_pnlChildrenContainerContainer.SuspendLayout();
            this.m_pnlBilevelContainer.SuspendLayout();

            this.m_lblPosMapLegend = new System.Windows.Forms.Label();
            this.m_lblPosMapLegend.BackColor = System.Drawing.Color.Transparent;
            this.m_lblPosMapLegend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lblPosMapLegend.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblPosMapLegend.Padding = new System.Windows.Forms.Padding(0);
            this.m_lblPosMapLegend.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            if (this.HasPositionMappingEmblem)
            {
                this.m_lblPosMapLegend.Text = ((char)this.m_keyStroke).ToString();
            }

            this.m_pnlPosMapLegendContainer.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_pnlPosMapLegendContainer.DrawVerticalEdgeHighlighting = true;
            this.m_pnlPosMapLegendContainer.Margin = new System.Windows.Forms.Padding(0);
            // The legend strip has a fixed width of PosMapEmblemGradientWidth and is never shorter
            // than one icon cell.
            this.m_pnlPosMapLegendContainer.MinimumSize = new Size(PosMapEmblemGradientWidth, IconGradientWidth);
            this.m_pnlPosMapLegendContainer.MaximumSize = new Size(PosMapEmblemGradientWidth, int.MaxValue);
            // A press on the legend strip is treated as a press on the empty part of the bilevel
            // area.
            this.m_pnlPosMapLegendContainer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BlankChildArea_MouseDown);
            this.m_pnlPosMapLegendContainer.Padding = new System.Windows.Forms.Padding(0);
            this.m_pnlPosMapLegendContainer.Controls.Add(this.m_lblPosMapLegend);

            this.m_pnlChildrenContainer.BackColor = System.Drawing.Color.Transparent;
            this.m_pnlChildrenContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlChildrenContainer.FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;
            this.m_pnlChildrenContainer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BlankChildArea_MouseDown);

            // Skin children and add to child panel.
            foreach (ToolBoxItemBase c in this.m_children)
            {
                // Children are always shown as icons inside the bilevel panel. Setting ViewMode on
                // a child also runs that child's own rebuild.
                c.ViewMode = ViewMode.Icons;
                this.m_pnlChildrenContainer.Controls.Add(c);
                // A press on a child is forwarded through this item's MouseDown event, carrying
                // the child as the original sender.
                c.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ChildItem_MouseDown);
            }

            this.m_pnlChildrenContainerContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlChildrenContainerContainer.Margin = new System.Windows.Forms.Padding(0);
            this.m_pnlChildrenContainerContainer.Padding = new System.Windows.Forms.Padding(0);
            this.m_pnlChildrenContainerContainer.Controls.Add(this.m_pnlChildrenContainer);

            this.m_pnlBilevelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlBilevelContainer.Controls.Add(this.m_pnlChildrenContainerContainer);
            this.m_pnlBilevelContainer.Controls.Add(this.m_pnlPosMapLegendContainer);

            // The panel tree is built off-screen first and then attached as this control's only
            // child.
            this.Controls.Clear();
            this.Controls.Add(this.m_pnlBilevelContainer);

            this.m_pnlBilevelContainer.ResumeLayout(false);
            this.m_pnlChildrenContainerContainer.ResumeLayout(false);
            this.m_pnlChildrenContainer.ResumeLayout(false);
            this.m_pnlPosMapLegendContainer.ResumeLayout(false);

            this.ResumeLayout(true);
        }

        /// <summary>
        /// Clicks on a portion of the control that doesn't have an item in bilevel mode
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void BlankChildArea_MouseDown(object sender, MouseEventArgs e)
        {
            // No child is the original sender here. In bilevel mode the item itself is reported as
            // the sender, and it may be opened as a toolbox or set as the task root.
            ToolBoxTabMouseEventArgs e2 = new ToolBoxTabMouseEventArgs(e, null);

            e2.IsOriginalSenderAChildInAPanel = false;

            if (ViewMode.BilevelIcons == this.m_viewMode)
            {
                e2.OriginalSender = this;
                e2.CanOriginalSenderBeOpenedAsToolbox = true;
                e2.CanOriginalSenderBeSetAsTaskRoot = true;
            }
            else
            {
                e2.CanOriginalSenderBeOpenedAsToolbox = false;
                e2.CanOriginalSenderBeSetAsTaskRoot = false;
            }

            // Calling base.OnMouseDown raises the MouseDown event with the richer arguments but
            // skips this class's override. A press in the blank area therefore starts no pop-up
            // timer and sets no pressed state.
            base.OnMouseDown(e2);
        }

        /// <summary>
        /// Clicks a child item that resides in bilevel mode.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the event data.</param>
        private void ChildItem_MouseDown(object sender, MouseEventArgs e)
        {
            var tb = sender as ToolBoxItemBase;
            ToolBoxTabMouseEventArgs e2 = new ToolBoxTabMouseEventArgs(e, tb);

            e2.IsOriginalSenderAChildInAPanel = true;
            // A child can be opened as a toolbox or become the task root only if it has children
            // of its own and its tool path differs from this item's. This avoids reopening the
            // same level.
            e2.CanOriginalSenderBeOpenedAsToolbox = tb.ContainsChildren && (tb.ToolPath != this.ToolPath);
            e2.CanOriginalSenderBeSetAsTaskRoot = tb.ContainsChildren && (tb.ToolPath != this.ToolPath);

            base.OnMouseDown(e2);
        }

        private void menuPopupTimer_Tick(object sender, EventArgs e)
        {
            // The timer is one-shot: it is stopped and dropped on its first tick, so a long hold
            // raises at most one request from this path.
            this.m_menuPopupTimer.Stop();
            this.m_menuPopupTimer = null;

            if (this.m_lastMouseDownCoord != null)
            {
                // request the popup only if the mouse has stayed still with the left button held down
                if (NativeMethods.GetCursorPos().Equals(this.PointToScreen(this.m_lastMouseDownCoord.Value)) && MouseButtons.Left == Control.MouseButtons)
                {
                    this.OnMenuPopupRequest(this.m_lastMouseDownCoord.Value);
                    this.m_lastMouseDownCoord = null;
                }
            }
        }
    }

}
