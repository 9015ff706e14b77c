using Bentley.UI.Drawing;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms.TabbedToolBox
{
    /// <summary>
    /// Custom MouseEventArgs for ToolBoxTab class (needed to pass the OriginalSender).
    /// </summary>
    public sealed class ToolBoxTabMouseEventArgs : MouseEventArgs
    {
        // the item that originated the mouse event
        private ToolBoxItemBase m_originalSender;
        // is the originating item's parent control a ToolBoxTabPanel
        private bool m_isOriginalSenderAChildInAPanel;
        // can the originating item be opened as a toolbox
        private bool m_canOriginalSenderBeOpenedAsToolbox;
        // can the originating item be set as the task root
        private bool m_canOriginalSenderBeSetAsTaskRoot;

        /// <summary>
        /// Returns or sets the OriginalSender of the given SubTool (sender property does not return the original sender).
        /// </summary>
        public Bentley.UI.Controls.WinForms.TabbedToolBox.ToolBoxItemBase OriginalSender
        {
            set
            {
                this.m_originalSender = value;
            }
            get
            {
                return this.m_originalSender;
            }
        }

        /// <summary>
        /// Returns or sets if the OriginalSender's Parent Control is an ToolBoxTabPanel.
        /// </summary>
        public bool IsOriginalSenderAChildInAPanel
        {
            set
            {
                this.m_isOriginalSenderAChildInAPanel = value;
            }
            get
            {
                return this.m_isOriginalSenderAChildInAPanel;
            }
        }

        /// <summary>
        /// Returns or sets if the OriginalSender can 1) be set as the new task root level or 2) handle item_MouseDown() to send this "context" toolbox.
        /// </summary>
        public bool CanOriginalSenderBeOpenedAsToolbox
        {
            set
            {
                this.m_canOriginalSenderBeOpenedAsToolbox = value;
            }
            get
            {
                return this.m_canOriginalSenderBeOpenedAsToolbox;
            }
        }

        /// <summary>
        /// Returns or sets if the OriginalSender can be set as the new task root level.
        /// </summary>
        public bool CanOriginalSenderBeSetAsTaskRoot
        {
            set
            {
                this.m_canOriginalSenderBeSetAsTaskRoot = value;
            }
            get
            {
                return this.m_canOriginalSenderBeSetAsTaskRoot;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="button">identifies which mouse button is being reported in the MouseEventArgs</param> 
        /// <param name="clicks">the number of clicks</param>
        /// <param name="x">the x coordinate of the click</param>
        /// <param name="y">the y coordinate of the click</param>
        /// <param name="delta">delta</param>
        /// <param name="originalSender">identifies the ToolBoxItemBase originating </param> 
        public ToolBoxTabMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta, ToolBoxItemBase originalSender)
            : base(button, clicks, x, y, delta)
        {
            this.OriginalSender = originalSender;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="originalArgs">existing MouseEventArgs to be utilized for event sending</param>
        /// <param name="originalSender">identifies the ToolBoxItemBase originating </param> 
        public ToolBoxTabMouseEventArgs(MouseEventArgs originalArgs, ToolBoxItemBase originalSender)
            : this(originalArgs.Button, originalArgs.Clicks, originalArgs.X, originalArgs.Y, originalArgs.Delta, originalSender)
        {
        }
    }

    /// <summary>
    /// Implementation of the ToolBoxTab for tabbed toolbox.
    /// </summary>
    [Serializable]
    public class ToolBoxTab : Panel, IViewMode
    {
        /// <summary>
        /// Used as both width and height of the corner arc's bounding box, so the visible corner
        /// radius is half this value.
        /// </summary>
        const int TAB_ARC_RADIUS = 8;

        const string TAB_FONT_NAME = "Segoe UI";
        const int TAB_FONT_SIZE = 8;

        /// <summary>
        /// Tab caption height.
        /// </summary>
        Rectangle m_headerRect;
        
        /// <summary>
        /// Tab icon.
        /// </summary>
        Image m_tabImage;
        
        /// <summary>
        /// Is the tab being pressed.
        /// </summary>
        bool m_isMouseDown;
        
        /// <summary>
        /// Is the tab currently selected.
        /// </summary>
        bool m_isSelected;
        
        /// <summary>
        /// Is the mouse currently over the tab.
        /// </summary>
        bool m_isMouseOver;

        // brushes and pens to speed up in-loop processing time
        Dictionary<ToolBoxTabHeaderState, Brush>        m_fillBrushes;
        Dictionary<ToolBoxTabHeaderState, Brush>        m_textBrushes;
        Dictionary<ToolBoxTabHeaderState, Pen>          m_upperStrokePens; 
        Dictionary<ToolBoxTabHeaderState, Pen>          m_lowerStrokePens;
        Dictionary<ToolBoxTabHeaderState, Font>         m_fonts;

        // cached path for painting
        GraphicsPath                                    m_upperPath;
        GraphicsPath                                    m_lowerPath;
        GraphicsPath                                    m_completePath;

        // controls table/m_toolBoxItemBaseCollectionHasChildren
        bool                                            m_toolBoxItemBaseCollectionHasChildren;

        // tab path
        string                                          m_toolPath;

        /// <summary>
        /// Gets or sets the full path to the tool.
        /// </summary>
        public string ToolPath
        {
            get { return this.m_toolPath; }
            set { this.m_toolPath = value; }
        }

        /// <summary>
        /// Handles the tool-tip for this ToolboxTab in case CaptionText exceeds Tab Size.
        /// </summary>
        ToolTip                                         m_toolTip;

        // current view mode of the tab
        ViewMode                                        m_viewMode;

        // panel holding the sub-items of the tab
        ToolBoxTabPanel                                 m_childContainer;

        // handler for system user preference changes
        UserPreferenceChangedEventHandler               m_SystemUserPreferencesChangedHandler;
        
        /// <summary>
        /// Tab icon.
        /// </summary>
        public Image TabImage
        {
            get { return m_tabImage; }
            set
            {
                if (m_tabImage != null)
                {
                    m_tabImage.Dispose();
                }
                if (value != null)
                {
                    // clone the image to prevent accidental disposal
                    m_tabImage = value.Clone() as Image;
                }
                else
                    m_tabImage = null;
            }
        }

        /// <summary>
        /// Show/hide the tab header.
        /// </summary>
        public bool ShowHeader
        {
            get { return m_ShowHeader; }
            set 
            { 
                m_ShowHeader = value;
                // The child panel sits below the header when it is shown and moves to the top when
                // it is hidden; the panel's height is not changed here.
                m_childContainer.Top = (m_ShowHeader) ? m_headerRect.Bottom : 0;
            }
        }

        /// <summary>
        /// Is the tab currently mouse downed.
        /// </summary>
        public bool MouseDownInControl
        {
            get { return m_isMouseDown; }
            set { m_isMouseDown = value; }
        }

        /// <summary>
        /// Is the tab currently mouse over something.
        /// </summary>
        public bool MouseOverInControl
        {
            get { return m_isMouseOver; }
            set { m_isMouseOver = value; }
        }
        /// <summary>
        /// Hover takes precedence: a selected tab under the mouse is ReHovered, and an unselected
        /// one is Hovered.
        /// </summary>
        protected virtual ToolBoxTabHeaderState CurrentState 
        {
            get 
            {
                if (m_isMouseOver && m_isSelected)
                    return ToolBoxTabHeaderState.ReHovered;
                else if (m_isMouseOver && !m_isSelected)
                    return ToolBoxTabHeaderState.Hovered;
                else if (m_isSelected)
                    return ToolBoxTabHeaderState.Active;
                else
                    return ToolBoxTabHeaderState.Inactive;
            }
        }

        /// <summary>
        /// Every cached GDI object is released here, and the static SystemEvents subscription is
        /// removed; otherwise that static event would keep this control alive after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_tabImage != null)
                {
                    m_tabImage.Dispose();
                    m_tabImage = null;
                }
                if (null != m_fillBrushes)
                {
                    foreach (Brush brush in m_fillBrushes.Values)
                    {
                        if (null != brush)
                            brush.Dispose();
                    }
                    m_fillBrushes = null;
                }
                if (null != m_textBrushes)
                {
                    foreach (Brush brush in m_textBrushes.Values)
                    {
                        if (null != brush)
                            brush.Dispose();
                    }
                    m_textBrushes = null;
                }
                if (null != m_upperStrokePens)
                {
                    foreach (Pen pen in m_upperStrokePens.Values)
                    {
                        if (null != pen)
                            pen.Dispose();
                    }
                    m_upperStrokePens = null;
                }
                if (null != m_lowerStrokePens)
                {
                    foreach (Pen pen in m_lowerStrokePens.Values)
                    {
                        if (null != pen)
                            pen.Dispose();
                    }
                    m_lowerStrokePens = null;
                }
                if (null != m_fonts)
                {
                    // Two states share each font instance, so each font is disposed twice;
                    // Font.Dispose tolerates repeated calls.
                    foreach (Font font in m_fonts.Values)
                    {
                        if (null != font)
                            font.Dispose();
                    }
                    m_fonts = null;
                }
                if (null != this.m_upperPath)
                {
                    this.m_upperPath.Dispose();
                    this.m_upperPath = null;
                }
                if (null != this.m_lowerPath)
                {
                    this.m_lowerPath.Dispose();
                    this.m_lowerPath = null;
                }
                if (null != this.m_completePath)
                {
                    this.m_completePath.Dispose();
                    this.m_completePath = null;
                }

                if (null != this.m_toolTip)
                {
                    this.m_toolTip.Dispose();
                    this.m_toolTip = null;
                }
                if (null != this.m_SystemUserPreferencesChangedHandler)
                {
                    SystemEvents.UserPreferenceChanged -= this.m_SystemUserPreferencesChangedHandler;
                    this.m_SystemUserPreferencesChangedHandler = null;
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            // Brushes and paths depend on the client width, so both are rebuilt on every resize
            // before repainting.
            ConfigureBrushesAndPens();
            ConfigurePaths();
            this.Invalidate();
        }
        #region --- IViewMode Members

        /// <summary>
        /// Gets or Sets the current view-mode for the tab.
        /// </summary>
        public ViewMode ViewMode
        {
            get { return this.m_viewMode; }
            // The view mode is passed on to the child panel so the tab and its items stay in the
            // same mode.
            set { this.m_viewMode = m_childContainer.ViewMode = value; }
        }
        #endregion

        #region --- m_toolBoxItemBaseCollectionHasChildren property implementation

        /// <summary>
        /// Returns true if any of the ToolBoxItemBase(s) contained by this tab have children.
        /// </summary>
        public bool ToolBoxItemBaseCollectionHasChildren
        {
            get
            {
                return m_toolBoxItemBaseCollectionHasChildren;
            }
        }

        #endregion

        /// <summary>
        /// Gets or Sets the tab current selected status.
        /// </summary>
        public virtual bool IsSelected
        {
            get
            {
                return this.m_isSelected;
            }
            set
            {
                // Work is done only when the selection actually changes, so setting the same value
                // again does not refocus or repaint.
                if (value != this.m_isSelected)
                {
                    this.m_isSelected = value;

                    foreach ( Control ctl in m_childContainer.Controls )
                    {
                        // Items are hidden while the tab is unselected, which collapses the list
                        // under a closed tab.
                        ctl.Visible = m_isSelected;
                    }
                    if (this.m_isSelected)
                        this.Select();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Return the internal panel which contains the sub-items for this tab.
        /// </summary>
        public ToolBoxTabPanel TabPanel
        {
            get { return m_childContainer; }
        }

        /// <summary>
        /// Return the sub-items contained in this tab.
        /// </summary>
        public Control this[int index]
        {
            get
            {
                try
                {
                    // An index out of range gives null instead of throwing.
                    return m_childContainer.Controls[index];
                } catch { return null; }
            }
        }

        /// <summary>
        /// Returns or sets the HeaderRect
        /// </summary>
        public Rectangle HeaderRect
        {
            get 
            { 
                return this.m_headerRect; 
            }
            set 
            { 
                this.m_headerRect = value;
                this.Invalidate();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged (e);

            if (null == m_childContainer)
                return;

            // The child panel fills the client area below the header; the header height is taken
            // from HeaderRect even when the header is hidden.
            m_childContainer.Size = new Size(this.ClientRectangle.Width,
                                             this.ClientRectangle.Height - HeaderRect.Height);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter (e);
            m_isMouseOver = true;
            this.Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave (e);
            m_isMouseOver = false;
            this.Invalidate();
        }
      
        #region Methods
     
        /// <summary>
        /// Create an empty tab.
        /// </summary>
        /// <param name="mode">View mode to be used. Normal or large.</param>
        public ToolBoxTab(ViewMode mode, int iconWidth) : this(string.Empty, mode, iconWidth) { }

        private int m_iconWidth = 24;
        private bool m_ShowHeader = true;

        /// <summary>
        /// Create a new tab.
        /// </summary>
        /// <param name="caption">Title text of the tab.</param>
        /// <param name="mode">View mode to be used. Normal or large.</param>
        public ToolBoxTab(string caption, ViewMode mode, int iconWidth)
        {
            this.Text = caption;
            this.Margin = new Padding(0, 0, 0, 1);
            m_viewMode = mode;
            m_iconWidth = iconWidth;
            Initialize();

            // The handler is kept in a field so that Dispose can unsubscribe the same delegate
            // instance from the static event.
            this.m_SystemUserPreferencesChangedHandler = new UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);
            SystemEvents.UserPreferenceChanged += m_SystemUserPreferencesChangedHandler;
            // Brushes and pens are built before the fonts and paths, and all three follow
            // Initialize, because they read the header rectangle it sets.
            ConfigureBrushesAndPens();
            ConfigureFonts();
            ConfigurePaths();
        }

        protected void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            // Only visual style and color changes alter the themed colors, so other preference
            // changes do not trigger a rebuild.
            if ( (UserPreferenceCategory.VisualStyle == e.Category) || (UserPreferenceCategory.Color == e.Category) )
            {
                ConfigureBrushesAndPens();
                ConfigurePaths();
            }
        }
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus (e);
            // Focus is handed to the item panel so keyboard input reaches the items rather than
            // the header.
            m_childContainer.Focus();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp (e);
            m_isMouseDown = false;
            this.Invalidate();
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // don't capture the tab before we know what they clicked on, so we can use the child toolTip when the tab appropriately shifts Z-order (see bottom of this method)
            if (e.Location.Y > this.m_childContainer.Bounds.Y + this.m_childContainer.Bounds.Height)
                return;

            Bentley.UI.Controls.WinForms.TabbedToolBox.ToolBoxTabMouseEventArgs toolBoxTabMouseEventArgs = null;

            // Arguments that are already ToolBoxTabMouseEventArgs keep their original sender and
            // flags untouched.
            if (e is Bentley.UI.Controls.WinForms.TabbedToolBox.ToolBoxTabMouseEventArgs)       // ToolBox tabs from ToolBoxCtrls.winform.m_toolBoxHost.TabbedToolBoxCtrl class pass sender as ToolBoxTabMouseEventArgs    
            {
                toolBoxTabMouseEventArgs = e as Bentley.UI.Controls.WinForms.TabbedToolBox.ToolBoxTabMouseEventArgs;
            } else {
                // to be safe, we want to make sure the originalsender gets set correctly
                toolBoxTabMouseEventArgs = new Bentley.UI.Controls.WinForms.TabbedToolBox.ToolBoxTabMouseEventArgs(e, null);
                // A press on the tab itself has no sender item and is reported as openable as a
                // toolbox and settable as task root.
                toolBoxTabMouseEventArgs.IsOriginalSenderAChildInAPanel = false;
                toolBoxTabMouseEventArgs.CanOriginalSenderBeOpenedAsToolbox = true;
                toolBoxTabMouseEventArgs.CanOriginalSenderBeSetAsTaskRoot = true;
            }

            // Listeners of MouseDown always receive a ToolBoxTabMouseEventArgs, whatever argument
            // type came in.
            base.OnMouseDown(toolBoxTabMouseEventArgs);
            m_isMouseDown = true;
            this.Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Mouse-over is recomputed from the pointer position, so hover stays correct even when
            // MouseLeave is missed while the mouse is captured.
            bool currentStateMouseOver = this.ClientRectangle.Contains(new Point(e.X, e.Y));
            if (currentStateMouseOver != m_isMouseOver)
            {
                m_isMouseOver = currentStateMouseOver;
                this.Invalidate();
            }
        }

        private int PreferredIconWidth
        {
            get
            {
                return m_iconWidth;
            }
        }

        protected virtual void ConfigureFonts()
        {
            if (null != m_fonts)
            {
                foreach (Font font in m_fonts.Values)
                {
                    if (null != font)
                        font.Dispose();
                }
            }

            m_fonts = new Dictionary<ToolBoxTabHeaderState, Font>();
            Font newFont = null;
            try
            {
                // Segoe UI may be missing, so creating the font falls back to the default control
                // font name at the same size.
                newFont = new Font(TAB_FONT_NAME, TAB_FONT_SIZE);
            }
            catch
            {
                newFont = new Font(ControlDefaults.Font.Name, TAB_FONT_SIZE);
            }
            // The plain font is shared by Hovered and Inactive and the bold one by Active and
            // ReHovered, so selected tabs always show a bold caption.
            this.m_fonts.Add(ToolBoxTabHeaderState.Hovered, newFont);
            this.m_fonts.Add(ToolBoxTabHeaderState.Inactive, newFont);
            try
            {
                newFont = new Font(TAB_FONT_NAME, TAB_FONT_SIZE, FontStyle.Bold);
            }
            catch
            {
                newFont = new Font(ControlDefaults.Font.Name, TAB_FONT_SIZE, FontStyle.Bold);
            }
            this.m_fonts.Add(ToolBoxTabHeaderState.Active, newFont);
            this.m_fonts.Add(ToolBoxTabHeaderState.ReHovered, newFont);
        }

        protected virtual void ConfigurePaths()
        {
            Rectangle fillRect = this.ClientRectangle;
            // Paths cover only the header strip, not the whole tab.
            fillRect.Height = m_headerRect.Height;
            // Shrinking by one pixel at top and bottom, and one at the right, keeps the
            // anti-aliased strokes inside the client area. For a 23-pixel header the strip is 21
            // pixels high, starting at y=1.
            fillRect.Inflate(0, -1);
            fillRect.Width -= 1;	// |_|
            if (null != m_upperPath)
            {
                m_upperPath.Dispose();
            }
            m_upperPath = new GraphicsPath();
            // The upper path runs up the left side, around both rounded corners and down the right
            // side, leaving the bottom edge open so it can be stroked in a different color.
            m_upperPath.AddLine(fillRect.Left, fillRect.Bottom, fillRect.Left, fillRect.Top + TAB_ARC_RADIUS);
            m_upperPath.AddArc(fillRect.Left, fillRect.Top, TAB_ARC_RADIUS, TAB_ARC_RADIUS, 180f, 90f);
            m_upperPath.AddLine(fillRect.Left + TAB_ARC_RADIUS, fillRect.Top, fillRect.Right - TAB_ARC_RADIUS, fillRect.Top);
            m_upperPath.AddArc(fillRect.Right - TAB_ARC_RADIUS, fillRect.Top, TAB_ARC_RADIUS, TAB_ARC_RADIUS, 270f, 90f);
            m_upperPath.AddLine(fillRect.Right, fillRect.Top + TAB_ARC_RADIUS, fillRect.Right, fillRect.Bottom);
            
            if (null != m_lowerPath)
            {
                m_lowerPath.Dispose();
            }
            m_lowerPath = new GraphicsPath();
            m_lowerPath.AddLine(fillRect.Right, fillRect.Bottom, fillRect.Left, fillRect.Bottom);

            if (null != m_completePath)
            {
                m_completePath.Dispose();
            }
            m_completePath = new GraphicsPath();
            m_completePath.AddPath(m_upperPath, false);
            // The bottom line is added in reverse and joined to the upper outline to close the
            // shape that FillPath fills.
            m_completePath.AddPath(m_lowerPath, true);
        }


        protected virtual void ConfigureBrushesAndPens()
        {
            Rectangle fillRect = Rectangle.Inflate(this.ClientRectangle, -1, 0);
            fillRect.Height = m_headerRect.Height;
            // The factory brushes take the rectangle as their gradient bounds, so an empty header
            // keeps the previous brushes instead of building invalid ones.
            if (0 == fillRect.Width || 0 == fillRect.Height)
                return;

            if (null != m_fillBrushes)
            {
                foreach (Brush brush in m_fillBrushes.Values)
                {
                    if (null != brush)
                        brush.Dispose();
                }
            }

            m_fillBrushes = new Dictionary<ToolBoxTabHeaderState, Brush>();
            m_fillBrushes.Add(ToolBoxTabHeaderState.Active, BentleyProfessionalColorTableBrushFactory.CreateActiveTabFillBrush(fillRect));
            m_fillBrushes.Add(ToolBoxTabHeaderState.Hovered, BentleyProfessionalColorTableBrushFactory.CreateHoveredTabFillBrush(fillRect));
            m_fillBrushes.Add(ToolBoxTabHeaderState.ReHovered, BentleyProfessionalColorTableBrushFactory.CreateRehoveredTabFillBrush(fillRect));
            m_fillBrushes.Add(ToolBoxTabHeaderState.Inactive, BentleyProfessionalColorTableBrushFactory.CreateInactiveTabFillBrush(fillRect));

            if (null != m_textBrushes)
            {
                foreach (Brush brush in m_textBrushes.Values)
                {
                    if (null != brush)
                        brush.Dispose();
                }
            }
   
            m_textBrushes = new Dictionary<ToolBoxTabHeaderState, Brush>();
            m_textBrushes.Add(ToolBoxTabHeaderState.Active, new SolidBrush(Color.FromKnownColor(KnownColor.ActiveCaptionText)));
            m_textBrushes.Add(ToolBoxTabHeaderState.ReHovered, new SolidBrush(Color.FromKnownColor(KnownColor.ActiveCaptionText)));
            m_textBrushes.Add(ToolBoxTabHeaderState.Hovered, new SolidBrush(Color.Black));
            m_textBrushes.Add(ToolBoxTabHeaderState.Inactive, new SolidBrush(Color.Black));

            if (null != m_upperStrokePens)
            {
                foreach (Pen pen in m_upperStrokePens.Values)
                {
                    if (null != pen)
                        pen.Dispose();
                }
            }

            m_upperStrokePens = new Dictionary<ToolBoxTabHeaderState, Pen>();
            // Each upper stroke is a slightly darker shade of its state's gradient color, and the
            // lower stroke uses a stronger darkening of the same color, so the bottom edge reads
            // darker.
            m_upperStrokePens.Add(ToolBoxTabHeaderState.Active, new Pen(ColorUtilities.MutateColorHSB(BentleyProfessionalColorTable.SharedInstance.ActiveTabGradientEnd, 0, 0, -0.1)));
            Color hoveredBottomColor = BentleyProfessionalColorTable.SharedInstance.HoveredTabGradientEnd;
            m_upperStrokePens.Add(ToolBoxTabHeaderState.Hovered, new Pen(ColorUtilities.MutateColorHSB(hoveredBottomColor, 0, 0, -0.1)));
            Color hoveredTopColor = BentleyProfessionalColorTable.SharedInstance.HoveredTabGradientBegin;
            m_upperStrokePens.Add(ToolBoxTabHeaderState.ReHovered, new Pen(ColorUtilities.MutateColorHSB(hoveredTopColor, 0, 0, -0.1)));
            m_upperStrokePens.Add(ToolBoxTabHeaderState.Inactive, new Pen(ColorUtilities.MutateColorHSB(BentleyProfessionalColorTable.SharedInstance.InactiveTabGradientEnd, 0, 0, -0.1)));

            if (null != m_lowerStrokePens)
            {
                foreach (Pen pen in m_lowerStrokePens.Values)
                {
                    if (null != pen)
                        pen.Dispose();
                }
            }
            m_lowerStrokePens = new Dictionary<ToolBoxTabHeaderState, Pen>();
            m_lowerStrokePens.Add(ToolBoxTabHeaderState.Active, new Pen(ColorUtilities.MutateColorHSB(BentleyProfessionalColorTable.SharedInstance.ActiveTabGradientEnd, 0, 0, -0.25)));
            m_lowerStrokePens.Add(ToolBoxTabHeaderState.Hovered, new Pen(ColorUtilities.MutateColorHSB(BentleyProfessionalColorTable.SharedInstance.HoveredTabGradientEnd, 0, 0, -0.25)));
            m_lowerStrokePens.Add(ToolBoxTabHeaderState.ReHovered, new Pen(ColorUtilities.MutateColorHSB(BentleyProfessionalColorTable.SharedInstance.HoveredTabGradientBegin, 0, 0, -0.25)));
            m_lowerStrokePens.Add(ToolBoxTabHeaderState.Inactive, new Pen(ColorUtilities.MutateColorHSB(BentleyProfessionalColorTable.SharedInstance.InactiveTabGradientEnd, 0, 0, -0.25)));
        }

        private void DoPainting(PaintEventArgs e)
        {
            ToolBoxTabHeaderState headerState = CurrentState;
            StringFormat stringFormat = new StringFormat();
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            Rectangle drawRect = this.ClientRectangle;
            drawRect.Height = m_headerRect.Height;

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The dictionary lookups require every header state to have a brush and pens, so
            // ConfigureBrushesAndPens must have filled all four keys before the first paint.
            e.Graphics.FillPath(m_fillBrushes[headerState], m_completePath);
            e.Graphics.DrawPath(m_lowerStrokePens[headerState], m_lowerPath);
            e.Graphics.DrawPath(m_upperStrokePens[headerState], m_upperPath);
            e.Graphics.SmoothingMode = SmoothingMode.Default;
            if (null != m_tabImage)
            {
                if (m_isSelected)
                {
                    // The icon highlight is drawn only on a selected tab and sits just around the
                    // 16-pixel icon at x=6.
                    Rectangle highlightRect = new Rectangle(5,
                                            4,
                                            17,
                                            drawRect.Height - 7);
                    using (Brush iconHighlightBrush =
                        BentleyProfessionalColorTableBrushFactory.CreateTabIconHighlightFillBrush(highlightRect))
                    {
                        e.Graphics.FillRectangle(iconHighlightBrush, highlightRect);
                    }
                }
                // The icon is vertically centered and nudged down one pixel. For a 23-pixel
                // header, (23-16)/2+1 gives y=4.
                Rectangle r = new Rectangle(6,
                                            (drawRect.Height - 16) / 2 + 1,
                                            16,
                                            16);
                e.Graphics.DrawImage(m_tabImage, r);
            }

            // The caption starts at x=25, to the right of the icon area, whether or not an icon is
            // present.
            drawRect.X = 25;
            drawRect.Width -= 25;
            
            Font font = m_fonts[headerState];
            SizeF stringSize = e.Graphics.MeasureString(this.Text, font, int.MaxValue, stringFormat);
            Rectangle textRect = drawRect;
            // The caption is centered on its measured height and then lifted by three pixels.
            textRect.Y = ((drawRect.Height - (int)stringSize.Height) / 2) - 3;        
            e.Graphics.DrawString(this.Text, font, m_textBrushes[headerState], textRect, stringFormat);
            // The tooltip shows the full caption only when the caption is wider than its space and
            // gets trimmed with an ellipsis.
            m_toolTip.Active = stringSize.Width > textRect.Width;
            stringFormat.Dispose();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
			base.OnPaint (e);
            if (this.ShowHeader)
            {
                DoPainting(e);
            }
        }

        #region - add methods to add sub-items

        /// <summary>
        /// Add sub-item to the tab.
        /// </summary>
        /// <param name="caption">The text printed next to the icon.</param>
        /// <param name="mode">View mode to be used. If none given, default from tab is used.</param>
        /// <param name="iconWidth">the width of the icon - used for binding the icons to the controls (such that a form can have multiple toolboxes with different icon sizes).</param>
        /// <returns>The item index, or -1 on error.</returns>
        public int AddItem(string caption, ViewMode mode, int iconWidth)
        {
            ToolBoxItemBase tmpItem = new ToolBoxItemBase(caption, mode, iconWidth);
            return AddItem(tmpItem);
        }

        /// <summary>
        /// Add an item to tab.
        /// </summary>
        /// <param name="item">Item to add to the tab.</param>
        /// <returns>The item index, or -1 on error.</returns>
        public int AddItem(ToolBoxItemBase item)
        {
            // New items are visible only while the tab is selected, which matches the IsSelected
            // setter that toggles item visibility.
            item.Visible = this.m_isSelected;
            item.Dock = DockStyle.Top;
            item.ClientSize = new Size(this.ClientRectangle.Width, item.PreferredHeight);
            #region Subscribe to ToolBoxItemBase events (clicks, double-clicks, mouseenter, etc)
            // Pressing an item is routed through item_MouseDown, so the tab raises its own
            // MouseDown carrying the item as the original sender.
            item.MouseDown += new MouseEventHandler(item_MouseDown);
            #endregion
            m_childContainer.Controls.Add(item);
            int index = m_childContainer.Controls.IndexOf(item);
            // A selected tab grows by the item's height so the new item is visible; this uses
            // Parent, which must be set by then.
            if (this.IsSelected)
            {
                // handle bottom locked hb
                this.Parent.SuspendLayout();
                this.ClientSize = new Size(this.ClientSize.Width,
                                            this.ClientSize.Height + item.ClientRectangle.Height);
                this.Parent.ResumeLayout();
            }
            return index;
        }

        #endregion

        #region --- m_toolBoxItemBaseCollectionHasChildren property additions       
        /// <summary>
        /// Create the toolTip for this ToolBoxTab
        /// </summary>
        private void CreateToolTip()
        {
            m_toolTip = new ToolTip();
            m_toolTip.ShowAlways = true;
            // The tooltip text is fixed to the caption at creation, so a later caption change is
            // not reflected in it.
            m_toolTip.SetToolTip(this, this.Text);
            m_toolTip.Active = false;
        }

        /// <summary>
        /// Will loop through the child controls (m_childContainer) of this ToolboxTab and evaluate if any of them have children (should be called after the first child is added and each time a child is removed).
        /// </summary>
        /// <returns></returns>
        private bool AnyToolBoxItemHasChildren()
        {
            foreach (Control control in m_childContainer.Controls)
            {
                ToolBoxItemBase child = control as ToolBoxItemBase;
                if (null != child)
                {
                    if (child.ContainsChildren)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Event handler for the ToolBoxTabPanel.ControlAdded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolBoxTabPanel_ControlAdded(object sender, ControlEventArgs e)
        {
            // Once the flag is true it stays true as more controls are added; only a removal
            // forces a full rescan.
            if (!m_toolBoxItemBaseCollectionHasChildren)
            {
                m_toolBoxItemBaseCollectionHasChildren = this.AnyToolBoxItemHasChildren();
            }
        }

        /// <summary>
        /// Event handler for the ToolBoxTabPanel.ControlRemoved
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolBoxTabPanel_ControlRemoved(object sender, ControlEventArgs e)
        {
            m_toolBoxItemBaseCollectionHasChildren = false; // reset this value to ensure accurate AnyToolBoxItemHasChildren() evaluation in next method
            m_toolBoxItemBaseCollectionHasChildren = this.AnyToolBoxItemHasChildren();
        }


        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Initializes a ToolBoxTab instance.
        /// </summary>
        private void Initialize()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            this.SuspendLayout();

            TextBox tmp = new TextBox();
            // The header height follows the text box height for the system font, but is never less
            // than 23 pixels.
            this.ClientSize = new Size(this.ClientRectangle.Width, Math.Max(23, tmp.PreferredHeight));
            // The header rectangle is captured here, before the child panel is added, and is not
            // recalculated on resize.
            m_headerRect = this.ClientRectangle;
            tmp.Dispose();

            m_childContainer = new ToolBoxTabPanel();
            m_childContainer.SuspendLayout();
            m_childContainer.DockPadding.Top = 1;
            m_childContainer.AutoScroll = true;
            m_childContainer.Location = new Point(0, m_headerRect.Height);
            m_childContainer.ViewMode = m_viewMode;
            m_childContainer.PreferredIconWidth = PreferredIconWidth;
            m_childContainer.MouseDown += new MouseEventHandler(m_childContainer_MouseDown);
            m_childContainer.ControlAdded += new ControlEventHandler(toolBoxTabPanel_ControlAdded);
            m_childContainer.ControlRemoved += new ControlEventHandler(toolBoxTabPanel_ControlRemoved);
            this.Controls.Add(m_childContainer);
            CreateToolTip();

            m_isMouseDown = false;
            m_isSelected = false;
            m_childContainer.ResumeLayout(false);
            this.ResumeLayout(true);
        }

        #endregion   

        private void m_childContainer_MouseDown(object sender, MouseEventArgs e)
        {
            // Presses on empty panel space are handled as presses on the tab itself.
            OnMouseDown(e);
        }

        private void item_MouseDown(object sender, MouseEventArgs e)
        {
            ToolBoxTabMouseEventArgs toolBoxTabMouseEventArgs = null;
            ToolBoxItemBase item = sender as ToolBoxItemBase;
            
            if (!(e is ToolBoxTabMouseEventArgs))
            {
                // to be safe, we want to make sure the originalsender gets set correctly
                toolBoxTabMouseEventArgs = new ToolBoxTabMouseEventArgs(e, item);
                toolBoxTabMouseEventArgs.IsOriginalSenderAChildInAPanel = false;
                // An item can be opened as a toolbox or set as task root only when it has
                // children.
                toolBoxTabMouseEventArgs.CanOriginalSenderBeOpenedAsToolbox = item.ContainsChildren;
                toolBoxTabMouseEventArgs.CanOriginalSenderBeSetAsTaskRoot = item.ContainsChildren;
            } else {
                toolBoxTabMouseEventArgs = e as ToolBoxTabMouseEventArgs;
            }

             // Calling base.OnMouseDown here raises the tab's MouseDown directly, skipping this
             // class's override and its header-position check and pressed state.
             base.OnMouseDown(toolBoxTabMouseEventArgs);

            // ensure subtools can work their interactive magic (if we're dealing with the left button)
            if (MouseButtons.Left == e.Button)
            {
                // Scrolling the pressed item into view keeps it fully visible for any interaction
                // that follows the left button press.
                this.ScrollControlIntoView(sender as Control);
            }
        }




        /// <summary>
        /// Checks if the ItemPath is found in the Tab - Used to check if name of item used for keyinMapping is unique
        /// </summary>
        /// <param name="itemPath"></param>
        /// <returns></returns>
        public bool ContainsItemPath(string itemPath)
        {
            // Every control in the panel is cast to ToolBoxItemBase, so any other kind of child
            // would throw here.
            foreach (ToolBoxItemBase unitsItem in this.m_childContainer.Controls)
            {
                if (0 == unitsItem.ToolPath.CompareTo(itemPath))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Determines the tab's calculated height based on selected view mode and size of child controls
        /// </summary>
        /// <returns></returns>
        public int CalculateHeight()
        {
            // calculate height for header and buttons
            if (null == m_childContainer)
                return 0;
            int height = 0;

            // An unselected tab takes only its header height, because its items are hidden.
            if (this.IsSelected)
                height = m_childContainer.LayoutCommand.FitHeight(m_childContainer.Controls);

            return height + this.HeaderRect.Height;
        }
        #endregion

        #region Enumerations
        /// <summary>
        /// ToolBoxTabHeaderState of ToolBoxTab.
        /// </summary>
        protected enum ToolBoxTabHeaderState
        {
            Active,
            Hovered,
            ReHovered,
            Inactive
        }

        #endregion
    }
}
