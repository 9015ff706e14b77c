/*
 * Hosts a vertical stack of collapsible group panels, each showing one object, or a left and right
 * object paired by display label, in one or two property grids side by side. ShowObjects builds or
 * reuses panels by title, each nested GridPanel creates its ComponentPropertyGrid children, and
 * the outer control, the panels and the grids share state through LastActiveComponentGrid, the
 * shared MultiGridContextMenu and the splitter reset events. Settings are EC instances serialized
 * to XML in the base classes' custom persistent data: the outer control stores the title of the
 * last active panel, and each panel stores the selected and expanded item names of its grids. The
 * grids keep their label column widths in step according to SplitterSizingOption, pass keyboard
 * navigation on to neighbouring panels, and build context menus from IContextMenuCollector
 * objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Security;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.UI.Controls.WinForms.GroupPanel;
using Bentley.UI.Drawing;
using Bentley.UI.Attributes;
using Bentley.Windowing;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// A control capable of holding multiple PropertyGrids
    /// </summary>
    [CLSCompliant(false)]
    public class MultiPropertyGrid : GroupPanelContainer
        {
        #region Private Data

        /// <summary>
        /// Minimum column width applied in the constructor through MinimumColumnWidthOverride;
        /// assigning ColumnWidth replaces it later.
        /// </summary>
        private const int DEFAULT_MINIMUM_WIDTH = 300;
        /// <summary>
        /// Settings schema for the outer control, built lazily on first use by the Schema property
        /// and then shared by every instance of the control.
        /// </summary>
        private static ECSchema                                 s_schema;
        /// <summary>
        /// Name used to form PersistentSettingsKey in ConfigureParentPersistentSettings; null or
        /// empty turns persistence and panel reordering off.
        /// </summary>
        private String                                          m_stateFileName;
        private bool                                            m_mergeState;
        /// <summary>
        /// Grid that last received focus or a right click. SaveSettings records its panel's title,
        /// and the shared context menu only follows selection changes coming from this grid.
        /// </summary>
        private ComponentPropertyGrid                           m_lastActiveComponentPropertyGrid;
        /// <summary>
        /// Set only by SelectGridAndItem and never cleared in this class; while it is non-null,
        /// LoadAndApplySettings stops restoring the saved active grid, so a grid chosen by the
        /// caller is not replaced by stored settings.
        /// </summary>
        private ComponentPropertyGrid                           m_callerSelectedGrid;
        /// <summary>
        /// When true, AttachMouseHandlersForDragDrop paints the grid's edit TextBox in highlight
        /// colours; exposed as SelectionMode.
        /// </summary>
        bool                                        m_propertySelectionModeLeft;
        bool                                        m_propertySelectionModeRight;
    
        /// <summary>
        /// Captions drawn in the left and right halves of the first panel's two-line header; both
        /// are set together by SetDescriptions.
        /// </summary>
        private string                                          m_leftObjectDescription;
        private string                                          m_rightObjectDescription;

        /// <summary>
        /// Timer that delays refreshes requested through RefreshAllPropertyGrids; null when the
        /// constructor's refresh timeout is zero or negative.
        /// </summary>
        private Timer                                   m_refreshTimer;

        /// <summary>
        /// Fallback collector the context menu uses when it opens over the control itself and
        /// neither a panel header nor a grid item supplies a collector.
        /// </summary>
        private IContextMenuCollector               m_offGridMenuCollector;

        /// <summary>
        /// Shared by every ComponentPropertyGrid as its fallback service provider; it holds the
        /// IPropertyValueUIService whose handler routes to PropertyValueUIHandlerDispatcher.
        /// </summary>
        private System.ComponentModel.Design.ServiceContainer   m_serviceContainer;

        /// <summary>
        /// Chooses how grids move their label splitter on resize, header click and selection
        /// change; the constructor sets Proportional.
        /// </summary>
        private SplitterSizingType                              m_splitterSizingOption;
        private bool                                            m_showHeaderToolTips;

        #endregion

        //------------------------------------------------------------
        #region Statics

        static MultiPropertyGrid ()
            {
            }

        /// <summary>
        /// Produces a panel title, which is also the key FindGridPanelByName and the left-to-right
        /// pairing match on. Null gives an empty string, an IECNamed object its DisplayLabel, and
        /// any other object its ToString() result, so two objects with the same label map to the
        /// same title.
        /// </summary>
        internal static String GetPanelLabel (Object obj)
            {
            if (obj == null)
                return String.Empty;

            var dispLabel = obj as IECNamed;
            if (dispLabel != null)

                return dispLabel.DisplayLabel;

            return obj.ToString();
            }

        /// <summary>
        /// True only for an object implementing IDefaultExpand whose DefaultExpand is true; null or
        /// any other object gives false, and ConfigureComponent then closes the newly created
        /// panel.
        /// </summary>
        internal static bool GetPanelDefaultExpand (Object obj)
            {
            IDefaultExpand defaultExpand = obj as IDefaultExpand;
            return (defaultExpand != null && defaultExpand.DefaultExpand);
            }

        //------------------------------------------------------------------------------------
        // @bsimethod
        //------------------------------------------------------------------------------------
        private static ECSchema Schema
            {
            // There's no native equivalent of this
            get
                {
                // Built once on first use; its single Settings class holds one string property,
                // SelectedGrid, which is the only value SaveSettings writes and
                // LoadAndApplySettings reads.
                if (null == s_schema)
                    {
                    s_schema = new ECSchema ("MultiPropertyGridSettings", 1, 0);
                    ECClass ssClass = new ECClass ("Settings");
                    ssClass.Add (new ECProperty ("SelectedGrid", ECObjects.StringType));
                    s_schema.AddClass (ssClass);
                    }

                return s_schema;
                }
            }

        #endregion // Statics

        //------------------------------------------------------------
        #region Public API

        /// <summary>
        /// Returns the height necessary to display all grid items with the first column
        /// occupying all available space.  (Useful for obtaining a height of a multiGrid
        /// in single column mode.)
        /// </summary>
        public int NaturalHeight
            {
            // Delegates to the base container's ideal single-column size and keeps only its
            // height.
            get { return IdealSingleColumnSize.Height; }
            }

        /// <summary>
        /// Selection mode left.
        /// </summary>
        public virtual bool SelectionMode
            {
            // Read by AttachMouseHandlersForDragDrop each time a grid's selection changes, so a
            // new value shows on the next selection change rather than immediately.
            get { return m_propertySelectionModeLeft; }
            set { m_propertySelectionModeLeft = value; }
            }

        /// <summary>
        /// Selection mode right.
        /// </summary>
        public virtual bool SelectionModeRight
            {
            get { return m_propertySelectionModeRight; }
            set { m_propertySelectionModeRight = value; }
            }

        /// <summary>
        /// Handler you can register to be invoked when right clicking the MultiPropertyGrid but not within a node in one of its PropertyGrids.
        /// Register a handler that returns an IECContextMenuCollector (or any of its decendents).  This handler will be asked for a context-menu
        /// relevant to the MPG.  If the returned object is not null, the items will be added to the right-click menu.
        /// </summary>
        public virtual IContextMenuCollector OffGridMenuCollector
            {
            // Consulted by MultiGridContextMenu.OnPopup only when the menu's source control is
            // this MultiPropertyGrid and no header or grid item produced a collector.
            get { return m_offGridMenuCollector; }
            set { m_offGridMenuCollector = value; }
            }

        internal ComponentPropertyGrid LastActiveComponentGrid
            {
            get { return (m_lastActiveComponentPropertyGrid); }
            set
                {
                // Setting the active grid again changes nothing: the menu already follows its
                // selection through OnSelectedGridItemChanged. Null clears the active grid.
                if (value == m_lastActiveComponentPropertyGrid)
                    return;
        
                m_lastActiveComponentPropertyGrid = value;
                if (value == null)
                    return;

                // The context menu is shared by every grid; SetSelectedGridItem accepts the item
                // here because value has just become the last active grid, which is the grid it
                // checks against.
                MultiGridContextMenu gridContextMenu = this.ContextMenu as MultiGridContextMenu;
                if (gridContextMenu != null)
                    gridContextMenu.SetSelectedGridItem (value.SelectedGridItem, value);
                }
            }

        /// <summary>
        /// Specifies fixed size of panel containing property grids
        /// </summary>
        public int ColumnWidth
            {
            get
                {
                // Returns the effective minimum column width from the base container, which need
                // not equal the last value assigned through the setter.
                return MinimumColumnWidth;
                }
            set
                {
                this.MinimumColumnWidthOverride = value;
                }
            }

        /// <summary>
        /// Gets or sets the file name (no path; magic folder) where you want the MultiPropertyGrid to save its
        /// settings.  Without this the settings are discarded.
        /// </summary>
        public virtual String StateFileName
            {
            get { return m_stateFileName; }
            set
                {
                if (value == m_stateFileName)
                    return;
            
                m_stateFileName = value;
                // Reconfigures the persistence key and panel reordering for the new name first,
                // then applies any stored active-grid title through LoadAndApplySettings.
                ConfigureParentPersistentSettings();
                LoadAndApplySettings (GetCustomPersistentData());
                }
            }

        /// <summary>
        /// Gets or sets a Boolean indicating whether to merge a custom configuration.
        /// </summary>
        public virtual bool MergeState
            {
            get { return m_mergeState; }
            set
                {
                if (value == m_mergeState)
                    return;
                
                m_mergeState = value;
                }
            }

        /// <summary>
        /// Read by GridPanel.LeftObjectTitle to label the left half of the two-line header.
        /// </summary>
        internal String LeftObjectDescription
            {
            get { return m_leftObjectDescription; }
            }

        internal String RightObjectDescription
            {
            get { return m_rightObjectDescription; }
            }
        /// <summary>
        /// Gets or sets the behavior of the behavior of the middle divider within the panels.
        /// </summary>
        public SplitterSizingType SplitterSizingOption
            {
            get
                {
                return this.m_splitterSizingOption;
                }

            set
                {
                // Takes effect on the next resize, header click or selection change of each grid;
                // splitter positions already applied are not recomputed here.
                this.m_splitterSizingOption = value;
                }
            }


        /// <summary>
        /// Gets/Sets whether tool tips are shown for GroupPanel headers.
        /// </summary>
        public bool ShowHeaderToolTips
            {
            get
                {
                return this.m_showHeaderToolTips;
                }
            set
                {
                // Applies the flag to panels already present; ConfigureComponent copies it onto
                // every panel it creates or reuses afterwards.
                if (value != this.m_showHeaderToolTips)
                    {
                    this.m_showHeaderToolTips = value;
                    for (int i = 0; i < Controls.Count; i++)
                        {
                        GroupPanel gp = Controls[i] as GroupPanel;
                        if (gp != null)
                            gp.Header.ShowToolTip = this.m_showHeaderToolTips;
                        }
                    }
                }
            }

        #endregion // Public API

        //----------------------------------------
        #region GridPanelRenderer Class

        private sealed class GridPanelRenderer : StandardGroupPanelRenderer
            {
            /// <summary>
            /// Height of the label band at the top of a two-line header: one and a half lines of
            /// 8-point text plus the vertical draw padding. For example, a measured text height of
            /// 13 and a vertical padding of 4 give (int)(19.5 + 4) = 23.
            /// </summary>
            private static readonly int HEADER_SPLIT_LABEL_HEIGHT = (int) ((double) TextRenderer.MeasureText ("Wg", new Font ("Verdana", 8)).Height * (1.5) + HEADER_DRAW_RECTANGLE_PADDING.Vertical);
            /// <summary>
            /// Two-line heights add the label band and a 4-pixel gap to the normal open (26) or
            /// closed (24) header height; a 23-pixel band gives 53 open and 51 closed.
            /// ComputeHeaderBottomHalfClientRectangle subtracts 26 or 24 back out to find where the
            /// lower band starts.
            /// </summary>
            private static readonly int HEADER_HEIGHT_OPEN_TWOLINE = 26 + HEADER_SPLIT_LABEL_HEIGHT + 4;
            private static readonly int HEADER_HEIGHT_CLOSED_TWOLINE = 24 + HEADER_SPLIT_LABEL_HEIGHT + 4;

            /// <summary>
            /// A single renderer is shared by every GridPanel through CreateRenderer, so the band
            /// flag below is state shared by all panels.
            /// </summary>
            private static GridPanelRenderer     s_sharedInstance = null;

            /// <summary>
            /// When true, the drawing and content rectangles describe the lower band of a two-line
            /// header; painting clears it briefly to obtain top-band geometry and restores it at
            /// once.
            /// </summary>
            private bool                            m_useBottomRectangleAsDrawingRectangle;

            public static GridPanelRenderer SharedInstance
                {
                get
                    {
                    if (null == s_sharedInstance)
                        s_sharedInstance = new GridPanelRenderer();

                    return s_sharedInstance;
                    }
                }

            public GridPanelRenderer()
                {
                // The lower band is the default, so every call made outside the short windows in
                // the paint methods sees the lower band.
                this.m_useBottomRectangleAsDrawingRectangle = true;
                }

            public override int ComputePreferredHeaderHeight (GroupHeader header)
                {
                // Any other parent, the headerless state, a panel showing only one object, or a
                // panel that is not first falls back to the base height.
                GridPanel gridPanel = header.Parent as GridPanel;
                if (null == gridPanel || GroupDisplayState.OpenNoHeader == header.DisplayState || !gridPanel.UseTwoLineHeader || !gridPanel.IsFirstGridPanel)
                    return base.ComputePreferredHeaderHeight (header);

                // OpenNoHeader was handled above, so only Open and Closed are expected here; any
                // other display state throws.
                switch (header.DisplayState)
                    {
                    case GroupDisplayState.Open:
                        {
                        return HEADER_HEIGHT_OPEN_TWOLINE;
                        }

                    case GroupDisplayState.Closed:
                        {
                        return HEADER_HEIGHT_CLOSED_TWOLINE;
                        }

                    default:
                        throw new InvalidOperationException ("Invalid DisplayState for ComputePreferredHeaderHeight.");
                    }
                }

            /// <summary>
            /// The base paints the normal header first; for the first two-line panel the label band
            /// is then filled and outlined over its top part.
            /// </summary>
            public override void PaintHeaderBackground (GroupHeader header, System.Windows.Forms.PaintEventArgs args)
                {
                base.PaintHeaderBackground (header, args);

                GridPanel gridPanel = header.Parent as GridPanel;
                if (null == gridPanel || GroupDisplayState.OpenNoHeader == header.DisplayState || !gridPanel.UseTwoLineHeader || !gridPanel.IsFirstGridPanel)
                    return;

                // High-quality smoothing is used for the outline path, and the caller's mode is
                // put back at the end of the method.
                SmoothingMode oldSmoothingMode = args.Graphics.SmoothingMode;
                SmoothingMode newSmoothingMode = SmoothingMode.HighQuality;
                args.Graphics.SmoothingMode = newSmoothingMode;

                Rectangle topHalfClientRectangle = ComputeHeaderTopHalfClientRectangle (header);

                switch (header.DisplayState)
                    {
                    case GroupDisplayState.Open:
                    case GroupDisplayState.Closed:
                        {
                        // The flag is cleared only while the path is built, so the overridden
                        // rectangle methods report top-band geometry during that call; restoring
                        // it right after keeps every other call on the lower band.
                        this.m_useBottomRectangleAsDrawingRectangle = false;

                        GraphicsPath path = CreateHeaderPath_Closed (header);

                        this.m_useBottomRectangleAsDrawingRectangle = true;

                        // Fills the label band with the inactive-tab brush sized to the top band,
                        // then strokes the same path with the closed-header outline colour.
                        using (Brush fillHeaderBrush = BentleyProfessionalColorTableBrushFactory.CreateInactiveTabFillBrush (topHalfClientRectangle))
                            {
                            args.Graphics.FillPath (fillHeaderBrush, path);
                            }

                        using (Pen pen = new Pen (this.GetHeaderStrokeColorClosed (header), 1))
                            {
                            args.Graphics.DrawPath (pen, path);
                            }
                        }
                        break;

                    default:
                        throw new InvalidOperationException ("Invalid DisplayState for PaintHeaderBackground.");
                    }

                // Restores the caller's smoothing mode so later painting on the same Graphics is
                // unaffected.
                args.Graphics.SmoothingMode = oldSmoothingMode;
                }

            public override void PaintHeaderForeground (GroupHeader header, PaintEventArgs args)
                {
                // The base foreground is drawn first, and the divider and the two captions are
                // added only for the first panel showing both objects.
                base.PaintHeaderForeground (header, args);

                GridPanel gridPanel = header.Parent as GridPanel;
                if (null == gridPanel || GroupDisplayState.OpenNoHeader == header.DisplayState || !gridPanel.UseTwoLineHeader || !gridPanel.IsFirstGridPanel)
                    return;

                SmoothingMode oldSmoothingMode = args.Graphics.SmoothingMode;
                SmoothingMode newSmoothingMode = SmoothingMode.HighQuality;
                args.Graphics.SmoothingMode = newSmoothingMode;

                // Takes the top band, shrunk by the draw padding, as the area for the divider and
                // captions, then restores the flag for the lower band.
                this.m_useBottomRectangleAsDrawingRectangle = false;
                Rectangle drawRectangle = ComputeHeaderDrawingRectangle (header);
                this.m_useBottomRectangleAsDrawingRectangle = true;

                const Int32 splitterMarginFromEdge = 2;

                switch (header.DisplayState)
                    {
                    case GroupDisplayState.Open:
                    case GroupDisplayState.Closed:
                        {
                        // The divider sits at half the band's width and each caption is inset 2
                        // pixels from the top. For a 200-pixel band the divider is at x = 100, the
                        // left caption gets 100 pixels, and the right caption starts 2 pixels past
                        // it with 98.
                        Int32 horizontalSplitCenter                          = drawRectangle.Width / 2;
                        Int32 verticalSplitMarginFromTopBottomPaintEdges     = splitterMarginFromEdge;

                        using (Pen pen = new Pen (this.GetHeaderStrokeColorClosed (header), 1))
                            {
                            args.Graphics.DrawLine (pen, horizontalSplitCenter, drawRectangle.Top, horizontalSplitCenter, drawRectangle.Bottom);
                            }

                        Rectangle leftLabelRectangle = drawRectangle;
                        leftLabelRectangle.Width /= 2;
                        leftLabelRectangle.Height -= verticalSplitMarginFromTopBottomPaintEdges;
                        leftLabelRectangle.Y += verticalSplitMarginFromTopBottomPaintEdges;

                        Rectangle rightLabelRectangle = drawRectangle;
                        rightLabelRectangle.X = leftLabelRectangle.Right + splitterMarginFromEdge;
                        rightLabelRectangle.Width -= (leftLabelRectangle.Width + splitterMarginFromEdge);
                        rightLabelRectangle.Height -= verticalSplitMarginFromTopBottomPaintEdges;
                        rightLabelRectangle.Y += verticalSplitMarginFromTopBottomPaintEdges;

                        // Both captions use black 8-point text and the header string format,
                        // vertically centred within their halves.
                        using (Font font = new Font ("Verdana", 8))
                        using (Brush brush = new SolidBrush (Color.Black))
                        using (StringFormat stringFormat = CreateHeaderStringFormat (header))
                            {
                            stringFormat.LineAlignment = StringAlignment.Center;
                            args.Graphics.DrawString (gridPanel.LeftObjectTitle, font, brush, leftLabelRectangle, stringFormat);
                            args.Graphics.DrawString (gridPanel.RightObjectTitle, font, brush, rightLabelRectangle, stringFormat);
                            }
                        }
                        break;

                    default:
                        throw new InvalidOperationException ("Invalid DisplayState for PaintHeaderBackground.");
                    }

                args.Graphics.SmoothingMode = oldSmoothingMode;
                }

            /// <summary>
            /// For the first two-line panel, the mouse counts as over the header only when it is
            /// over the lower band.
            /// </summary>
            protected override bool IsMouseOverHeader (GroupHeader header)
                {
                GridPanel gridPanel = header.Parent as GridPanel;
                if (null == gridPanel || GroupDisplayState.OpenNoHeader == header.DisplayState || !gridPanel.UseTwoLineHeader || !gridPanel.IsFirstGridPanel)
                    return base.IsMouseOverHeader (header);

                Rectangle bottomHalfClientRectangle = ComputeHeaderBottomHalfClientRectangle (header);

                // Control.MousePosition is in screen coordinates, so it is converted to header
                // client coordinates before the test.
                return bottomHalfClientRectangle.Contains (header.PointToClient (Control.MousePosition));
                }

            /// <summary>
            /// Routes drawing geometry to the top or lower band according to the shared flag;
            /// either band is shrunk by HEADER_DRAW_RECTANGLE_PADDING.
            /// </summary>
            protected override Rectangle ComputeHeaderDrawingRectangle (GroupHeader header)
                {
                GridPanel gridPanel = header.Parent as GridPanel;
                if (null == gridPanel || GroupDisplayState.OpenNoHeader == header.DisplayState || !gridPanel.UseTwoLineHeader || !gridPanel.IsFirstGridPanel)
                    return base.ComputeHeaderDrawingRectangle (header);

                if (!this.m_useBottomRectangleAsDrawingRectangle)
                    return DrawingUtilities.ShrinkRectangleByPadding (ComputeHeaderTopHalfClientRectangle (header), HEADER_DRAW_RECTANGLE_PADDING);

                return DrawingUtilities.ShrinkRectangleByPadding (ComputeHeaderBottomHalfClientRectangle (header), HEADER_DRAW_RECTANGLE_PADDING);
                }

            /// <summary>
            /// Same band choice as the drawing rectangle, but shrunk by the draw padding and the
            /// content padding together.
            /// </summary>
            protected override Rectangle ComputeHeaderContentRectangle (GroupHeader header)
                {
                GridPanel gridPanel = header.Parent as GridPanel;
                if (null == gridPanel || GroupDisplayState.OpenNoHeader == header.DisplayState || !gridPanel.UseTwoLineHeader || !gridPanel.IsFirstGridPanel)
                    return base.ComputeHeaderContentRectangle (header);

                if (!this.m_useBottomRectangleAsDrawingRectangle)
                    return DrawingUtilities.ShrinkRectangleByPadding (ComputeHeaderTopHalfClientRectangle (header), HEADER_DRAW_RECTANGLE_PADDING + HEADER_CONTENT_PADDING);

                return DrawingUtilities.ShrinkRectangleByPadding (ComputeHeaderBottomHalfClientRectangle (header), HEADER_DRAW_RECTANGLE_PADDING + HEADER_CONTENT_PADDING);
                }

            /// <summary>
            /// Unlike the other overrides, this checks the parent's first panel rather than the
            /// panel itself, so once the first panel shows two objects the string format of every
            /// panel header is centred.
            /// </summary>
            protected override StringFormat CreateHeaderStringFormat (GroupHeader header)
                {
                GridPanel gridPanel = header.Parent as GridPanel;
                if (null == gridPanel || GroupDisplayState.OpenNoHeader == header.DisplayState)
                    return base.CreateHeaderStringFormat (header);

                MultiPropertyGrid parent = gridPanel.Parent as MultiPropertyGrid;
                if (null == parent || 0 == parent.GroupPanels.Count)
                    return base.CreateHeaderStringFormat (header);

                GridPanel firstGridPanel = parent.GroupPanels[0] as GridPanel;
                if (null == firstGridPanel || !firstGridPanel.UseTwoLineHeader)
                    return base.CreateHeaderStringFormat (header);

                StringFormat stringFormat = base.CreateHeaderStringFormat (header);
                stringFormat.Alignment = StringAlignment.Center;
                return stringFormat;
                }

            /// <summary>
            /// The top band starts at the top of the header and is HEADER_SPLIT_LABEL_HEIGHT tall.
            /// </summary>
            private Rectangle ComputeHeaderTopHalfClientRectangle (GroupHeader header)
                {
                Rectangle headerRectangle = header.ClientRectangle;
                headerRectangle.Height = HEADER_SPLIT_LABEL_HEIGHT;
                return headerRectangle;
                }

            /// <summary>
            /// The lower band starts after the label band and its 4-pixel gap and runs to the
            /// bottom. With a 23-pixel band it starts at y = 27, so an open header of 53 leaves 26
            /// pixels for it.
            /// </summary>
            private Rectangle ComputeHeaderBottomHalfClientRectangle (GroupHeader header)
                {
                Rectangle headerRectangle = header.ClientRectangle;
                switch (header.DisplayState)
                    {
                    case GroupDisplayState.Open:
                        {
                        Int32 openHeaderHeightWithoutSplit = MultiPropertyGrid.GridPanelRenderer.HEADER_HEIGHT_OPEN_TWOLINE - 26;

                        headerRectangle.Y = openHeaderHeightWithoutSplit;
                        headerRectangle.Height -= openHeaderHeightWithoutSplit;
                        }
                        break;

                    case GroupDisplayState.Closed:
                        {
                        Int32 closedHeaderHeightWithoutSplit = MultiPropertyGrid.GridPanelRenderer.HEADER_HEIGHT_CLOSED_TWOLINE - 24;

                        headerRectangle.Y = closedHeaderHeightWithoutSplit;
                        headerRectangle.Height -= closedHeaderHeightWithoutSplit;
                        break;
                        }

                    default:
                        throw new InvalidOperationException ("Invalid DisplayState for ComputeHeaderBottomHalfClientRectangle.");
                    }

                return headerRectangle;
                }
            }

        #endregion


        //------------------------------------------------------------
        #region GridPanel Class

        internal class GridPanel : GroupPanel
            {
            #region Private Data

            private delegate void ParameterlessVoidDelegate();

            /// <summary>
            /// Per-panel settings schema, built once and shared by all panels: a selected item name
            /// and a list of expanded item names for each side, under LHS and RHS property names.
            /// </summary>
            private static ECSchema                             s_schema;

            /// <summary>
            /// Created lazily by ConfigureComponent when the matching object is non-null and
            /// disposed when it becomes null, so callers must check each grid for null.
            /// </summary>
            private ComponentPropertyGrid                       m_leftPropertyGrid;
            private ComponentPropertyGrid                       m_rightPropertyGrid;
            /// <summary>
            /// Owning control; its service container is handed to each grid, so it must be set
            /// before ConfigureComponent first runs.
            /// </summary>
            private MultiPropertyGrid                           m_parentMultiGrid;
            /// <summary>
            /// Captured from GetPanelDefaultExpand at construction; the outer ConfigureComponent
            /// closes the new panel when it is false.
            /// </summary>
            private bool                                        m_expandByDefault;

            /// <summary>
            /// The object displayed by the left property grid; could be null
            /// </summary>
            private Object                                      m_leftPropertyGridObject;

            /// <summary>
            /// The object displayed by the right property grid; could be null
            /// </summary>
            private Object                                      m_rightPropertyGridObject;

            #endregion

            //------------------------------------------------------------

            #region Statics

            static GridPanel ()
                {
                }

            //------------------------------------------------------------------------------------
            // @bsimethod
            //------------------------------------------------------------------------------------
            private static ECSchema Schema
                {
                // There's no native equivalent of this
                get
                    {
                    // The property names here must match the strings used in LoadAndApplySettings
                    // and SaveSettings below.
                    if (null == s_schema)
                        {
                        s_schema = new ECSchema ("GridPanelSettings", 1, 0);
                        ECClass ssClass = new ECClass ("Settings");

                        ssClass.Add (new ECProperty ("LHSSelectedItem", ECObjects.StringType));
                        ssClass.Add (new ECProperty ("LHSExpandedItems", new ECArrayType (ECObjects.StringType)));

                        ssClass.Add (new ECProperty ("RHSSelectedItem", ECObjects.StringType));
                        ssClass.Add (new ECProperty ("RHSExpandedItems", new ECArrayType (ECObjects.StringType)));

                        s_schema.AddClass (ssClass);
                        }

                    return s_schema;
                    }
                }

            #endregion


            //------------------------------------------------------------

            #region Public API

            public ComponentPropertyGrid LeftPropertyGrid
                {
                get { return (m_leftPropertyGrid); }
                }
            
            public ComponentPropertyGrid RightPropertyGrid
                {
                get { return (m_rightPropertyGrid); }
                }

            public Object LeftPropertyGridObject
                {
                set
                    {
                    // Replaces the left object and rebuilds the panel content at once; null
                    // disposes the left grid and may change the title.
                    m_leftPropertyGridObject = value;
                    ConfigureComponent ();
                    }
                }

            public Object RightPropertyGridObject
                {
                set
                    {
                    // Unlike the left setter, assigning null only records the value; the right
                    // grid is disposed the next time ConfigureComponent runs.
                    m_rightPropertyGridObject = value;
                    if (null != value)
                        ConfigureComponent ();
                    }
                }

            /// <summary>
            /// Both sides must hold an object; the renderer draws the split header only when this
            /// is true and the panel is also the first one.
            /// </summary>
            internal bool UseTwoLineHeader
                {
                get { return null != m_leftPropertyGridObject && null != m_rightPropertyGridObject; }
                }

            internal String LeftObjectTitle
                {
                get
                    {
                    // Null when the panel is not hosted directly in a MultiPropertyGrid.
                    MultiPropertyGrid parent = this.Parent as MultiPropertyGrid;
                    if (null == parent)
                        return null;

                    return parent.LeftObjectDescription;
                    }
                }

            internal String RightObjectTitle
                {
                get
                    {
                    MultiPropertyGrid parent = this.Parent as MultiPropertyGrid;
                    if (null == parent)
                        return null;

                    return parent.RightObjectDescription;
                    }
                }

            /// <summary>
            /// Compares with the parent's GroupPanels[0], so the result changes as panels are
            /// reordered, added or removed.
            /// </summary>
            internal bool IsFirstGridPanel
                {
                get
                    {
                    MultiPropertyGrid parent = this.Parent as MultiPropertyGrid;
                    if (null == parent || 0 == parent.GroupPanels.Count)
                        return false;

                    return (this == parent.GroupPanels[0]);
                    }
                }

            internal bool ShouldExpandByDefault
                {
                get
                    {
                    return this.m_expandByDefault;
                    }
                }

            #endregion // Public API

            //------------------------------------------------------------

            #region Creation

            public GridPanel (Object leftObj, Object rightObj, MultiPropertyGrid multiGrid, bool defaultExpand)
                {
                // The fields are set before ConfigureComponent because it reads both objects and
                // the parent's service container.
                m_leftPropertyGrid = null;
                m_rightPropertyGrid = null;
                m_parentMultiGrid = multiGrid;
                m_expandByDefault = defaultExpand;
                m_leftPropertyGridObject = leftObj;
                m_rightPropertyGridObject = rightObj;
                ConfigureComponent ();
                }

            /// <summary>
            /// Every panel shares one renderer instance, which carries the two-line header logic
            /// and its band flag.
            /// </summary>
            protected override IGroupPanelRenderer CreateRenderer()
                {
                return GridPanelRenderer.SharedInstance;
                }

            #endregion

            /// <summary>
            /// When the base announces new settings, this panel's stored selection and expansion
            /// are reapplied before the base handler runs.
            /// </summary>
            protected override void OnNewSettingsAvailable(EventArgs args)
                {
                LoadAndApplySettings(base.GetCustomPersistentData());
                base.OnNewSettingsAvailable(args);
                }

            /// <summary>
            /// Writes this panel's grid state into its custom persistent data after the base
            /// handler runs at the last chance to save.
            /// </summary>
            protected override void OnLastSaveSettingsChance(EventArgs args)
                {
                base.OnLastSaveSettingsChance(args);
                this.SaveSettings();
                }

            //------------------------------------------------------------
            #region Private Methods

            /// <summary>
            /// Configures the innards
            /// </summary>
            private void ConfigureComponent ()
                {
                // Forces the control to be created before grids are added to or removed from the
                // content panel.
                if (!Created)
                    CreateControl();

                // Clean out what's already there
                Control abandonedParent;
                // In the two-grid layout the grids live in a TableLayoutPanel; its child list is
                // cleared first because disposing a control also disposes its children, and the
                // grids are reused.
                if (0 < base.ContentPanel.Controls.Count && base.ContentPanel.Controls[0] is TableLayoutPanel)
                    {
                    abandonedParent = base.ContentPanel.Controls[0];
                    abandonedParent.Controls.Clear();
                    base.ContentPanel.Controls.Clear();
                    abandonedParent.Dispose();
                    }
                else
                    base.ContentPanel.Controls.Clear();

                // The title comes from the left object, else the right, else is empty; the outer
                // control finds and reuses this panel by that title.
                if (null != m_leftPropertyGridObject)
                    this.Title = GetPanelLabel (m_leftPropertyGridObject);
                else if (null != m_rightPropertyGridObject)
                    this.Title = GetPanelLabel (m_rightPropertyGridObject);
                else
                    this.Title = String.Empty;

                if (null != m_leftPropertyGridObject && null == m_leftPropertyGrid)
                    {
                    // A new grid starts one row high less 2 pixels (for a 13-pixel font, 16 - 2 =
                    // 14); with AutoSize its height then follows GetPreferredSize.
                    m_leftPropertyGrid = new ComponentPropertyGrid (this, m_parentMultiGrid, m_parentMultiGrid.m_serviceContainer);
                    m_leftPropertyGrid.Height = m_leftPropertyGrid.GridItemHeight - 2;
                    m_leftPropertyGrid.Dock = DockStyle.Fill;
                    m_leftPropertyGrid.AutoSize = true;
                    }
                else if (null == m_leftPropertyGridObject && null != m_leftPropertyGrid)
                    {
                    // Disposing runs the grid's Dispose override, which detaches its handlers from
                    // the inner grid view and edit box.
                    m_leftPropertyGrid.Dispose ();
                    m_leftPropertyGrid = null;
                    }

                // SelectedObject is assigned even to an existing grid so it shows the new object.
                if (null != m_leftPropertyGridObject && null != m_leftPropertyGrid)
                    m_leftPropertyGrid.SelectedObject = m_leftPropertyGridObject;

                if (null != m_rightPropertyGridObject && null == m_rightPropertyGrid)
                    {
                    m_rightPropertyGrid = new ComponentPropertyGrid (this, m_parentMultiGrid, m_parentMultiGrid.m_serviceContainer);
                    m_rightPropertyGrid.Height = m_rightPropertyGrid.GridItemHeight - 2;
                    m_rightPropertyGrid.Dock = DockStyle.Fill;
                    m_rightPropertyGrid.AutoSize = true;
                    }
                else if (null == m_rightPropertyGridObject && null != m_rightPropertyGrid)
                    {
                    m_rightPropertyGrid.Dispose ();
                    m_rightPropertyGrid = null;
                    }

                if (null != m_rightPropertyGridObject && null != m_rightPropertyGrid)
                    m_rightPropertyGrid.SelectedObject = m_rightPropertyGridObject;

                // Nothing to show; the content panel stays empty.
                if (null == m_leftPropertyGrid && null == m_rightPropertyGrid)
                    return;

                Control base_control = null;

                // A single grid fills the content panel directly; two grids share a two-column
                // table split 50/50.
                if ((null != m_leftPropertyGrid && null == m_rightPropertyGrid) || (null == m_leftPropertyGrid && null != m_rightPropertyGrid))
                    {
                    base_control = (null != m_leftPropertyGrid) ? (Control) m_leftPropertyGrid : (Control) m_rightPropertyGrid;
                    }
                else
                    {
                    TableLayoutPanel tlp = new TableLayoutPanel ();
                    tlp.AutoSize = true;
                    tlp.ColumnCount = 2;
                    tlp.Dock = DockStyle.Fill;
                    tlp.GrowStyle = TableLayoutPanelGrowStyle.AddRows;
                    tlp.ColumnStyles.Add (new ColumnStyle (SizeType.Percent, 50));
                    tlp.ColumnStyles.Add (new ColumnStyle (SizeType.Percent, 50));
                    tlp.Controls.AddRange (new Control[]{ m_leftPropertyGrid, m_rightPropertyGrid });

                    base_control = tlp;
                    }

                base.ContentPanel.Controls.Add (base_control);
                }

            //------------------------------------------------------------------------------------
            // @bsimethod
            //------------------------------------------------------------------------------------
            internal void RefreshGrids ()
                {
                // PropertyGrid.Refresh re-reads and repaints the property values; a missing side
                // is skipped.
                if (null != m_leftPropertyGrid)
                    m_leftPropertyGrid.Refresh ();

                if (null != m_rightPropertyGrid)
                    m_rightPropertyGrid.Refresh ();
                }

            //------------------------------------------------------------------------------------
            // @bsimethod
            //------------------------------------------------------------------------------------
            internal void LoadAndApplySettings ()
                {
                // Reads this panel's own stored data from the base panel and applies it to its
                // grids.
                LoadAndApplySettings (GetCustomPersistentData());
                }

            //------------------------------------------------------------------------------------
            // @bsimethod
            //------------------------------------------------------------------------------------
            private void LoadAndApplySettings (String settingsString)
                {
                // An empty string means no saved state, so the else branch applies default
                // expansion and first-item selection instead.
                if (!String.IsNullOrEmpty (settingsString))
                    {
                    ECInstanceXmlStringReader reader = new ECInstanceXmlStringReader (Schema, settingsString);

                    IECInstance settings = reader.Deserialize ();

                    if (null != LeftPropertyGrid)
                        {
                        String selectedItem = null;
                        String[] expandedItems = null;

                        // Passes null as the default value, so selectedItem stays null when
                        // nothing was stored.
                        selectedItem = ECInstanceHelper.GetInstanceStringValue (settings, "LHSSelectedItem", selectedItem);

                        // Expanded names are copied only when the array value holds at least one
                        // element; otherwise expandedItems stays null.
                        var expandedSection = settings["LHSExpandedItems"] as IECArrayValue;
                        if (null != expandedSection && !expandedSection.IsNull && 0 < expandedSection.Count)
                            {
                            expandedItems = new String[expandedSection.Count];

                            for (int cur = 0; cur < expandedSection.Count; cur++)
                                {
                                expandedItems[cur] = expandedSection[cur].StringValue;
                                }
                            }

                        // The final true collapses any expanded item whose name is not in the
                        // stored list, while listed collapsed items are opened.
                        LeftPropertyGrid.ApplyState (selectedItem, expandedItems, true);
                        }

                    // Same steps for the right grid, using the RHS property names.
                    if (null != RightPropertyGrid)
                        {
                        String selectedItem = null;
                        String[] expandedItems = null;

                        selectedItem = ECInstanceHelper.GetInstanceStringValue (settings, "RHSSelectedItem", selectedItem);

                        var expandedSection = settings["RHSExpandedItems"] as IECArrayValue;
                        if (null != expandedSection && !expandedSection.IsNull && 0 < expandedSection.Count)
                            {
                            expandedItems = new String[expandedSection.Count];

                            for (int cur = 0; cur < expandedSection.Count; cur++)
                                {
                                expandedItems[cur] = expandedSection[cur].StringValue;
                                }
                            }

                        RightPropertyGrid.ApplyState (selectedItem, expandedItems, true);
                        }
                    }
                    else
                    {
                    // Without saved state each grid expands the items flagged to always expand and
                    // selects its first top-level item.
                    if (null != LeftPropertyGrid)
                        {
                        LeftPropertyGrid.ExpandAlwaysExpandedGridItems ();
                        LeftPropertyGrid.SelectFirstGridItem ();
                        }

                    if (null != RightPropertyGrid)
                        {
                        RightPropertyGrid.ExpandAlwaysExpandedGridItems ();
                        RightPropertyGrid.SelectFirstGridItem ();
                        }
                    }
                }
                
            //------------------------------------------------------------------------------------
            // @bsimethod
            //------------------------------------------------------------------------------------
            internal void SaveSettings ()
                {
                // Starts from the stored instance, so values for a side that has no grid keep what
                // was saved before; a fresh Settings instance is created only when nothing is
                // stored yet.
                String persistentData = base.GetCustomPersistentData ();

                IECInstance settings = null;

                if (!String.IsNullOrEmpty (persistentData))
                    {
                    ECInstanceXmlStringReader reader = new ECInstanceXmlStringReader (Schema, persistentData);

                    settings = reader.Deserialize ();
                    }
                else
                    {
                    IECClass ssClass = Schema.GetClass ("Settings");

                    settings = ssClass.CreateInstance ();
                    }

                if (null != LeftPropertyGrid)
                    {
                    // Names are dotted paths built by GetGridItemName, such as "Geometry.Origin";
                    // null when nothing is selected.
                    settings["LHSSelectedItem"].StringValue = LeftPropertyGrid.GetSelectedItem ();

                    var expandedItems = LeftPropertyGrid.GetExpandedItems ();
                    if (null != expandedItems && 0 < expandedItems.Length)
                        {
                        // Each expanded name is written by index into the array value; a null or
                        // empty list clears the stored array instead.
                        var expandedSection = (IECArrayValue) settings["LHSExpandedItems"];
                        for (int cur = 0; cur < expandedItems.Length; cur++)
                            expandedSection[cur].StringValue = expandedItems[cur];
                        }
                    else
                        ((IECArrayValue) settings["LHSExpandedItems"]).Clear ();
                    }

                if (null != RightPropertyGrid)
                    {
                    settings["RHSSelectedItem"].StringValue = RightPropertyGrid.GetSelectedItem ();

                    var expandedItems = RightPropertyGrid.GetExpandedItems ();
                    if (null != expandedItems && 0 < expandedItems.Length)
                        {
                        var expandedSection = (IECArrayValue) settings["RHSExpandedItems"];
                        for (int cur = 0; cur < expandedItems.Length; cur++)
                            expandedSection[cur].StringValue = expandedItems[cur];
                        }
                    else
                        ((IECArrayValue) settings["RHSExpandedItems"]).Clear();
                    }

                // The instance is written as unindented XML into a MemoryStream, the stream is
                // rewound, and its text is read back as the string stored in the panel's
                // persistent data.
                XmlWriterSettings xmlSettings = new XmlWriterSettings();
                xmlSettings.Indent = false;
                using (MemoryStream ms = new MemoryStream ())
                using (XmlWriter xmlWriter = XmlWriter.Create(ms, xmlSettings))
                    {
                    ECInstanceXmlWriter writer = new ECInstanceXmlWriter ();
                    writer.Serialize (xmlWriter, settings);

                    ms.Seek (0, SeekOrigin.Begin);
                    StreamReader sr = new StreamReader (ms);

                    base.SetCustomPersistentData (sr.ReadToEnd());
                    }
                }

            #endregion // Private Methods

            }

        #endregion // GridPanel Class

        //------------------------------------------------------------
        #region ComponentPropertyGrid Class

        internal class ComponentPropertyGrid : PropertyGrid
            {
            #region Private Data

            /// <summary>
            /// Owning control; used for the shared context menu, splitter options, navigation to
            /// other panels and mouse-wheel forwarding.
            /// </summary>
            private MultiPropertyGrid                           m_parentMultiGrid;
            /// <summary>
            /// Panel hosting this grid; its header click refits the splitter and its header
            /// receives the shared context menu.
            /// </summary>
            private GridPanel                                   m_parentPanel;

            // Keep track of drag/drop within the grid
            private bool                                        m_buttonDownInGridItem;
            /// <summary>
            /// Client rectangle of the edit TextBox recorded at mouse down; moving outside it while
            /// armed starts the drag.
            /// </summary>
            private Rectangle                                   m_buttonDownStartDragRectangle;
            /// <summary>
            /// Time of the mouse down in DateTime ticks, compared in HandleMouseUpEvent.
            /// </summary>
            private long                                        m_buttonDownTimeTicks;

            /// <summary>
            /// Set by ApplyState; when true, OnHandleCreated skips the default
            /// expand-and-select-first step.
            /// </summary>
            private bool                                        m_stateRestored;
        
            /// <summary>
            /// Fallback for GetService and the provider handed to the private site.
            /// </summary>
            private IServiceProvider                            m_serviceProvider;
            private ComponentPropertyGridSite                   m_site;

            /// <summary>
            /// Label width captured in OnSizeChanged before a resize and consumed in
            /// OnClientSizeChanged, which resets it to -1; -1 means no width is pending.
            /// </summary>
            private int                                         m_recallColumnWidth;
            /// <summary>
            /// Client width after the last resize handled in the FixedRightColumn or fit modes; -1
            /// until the first such resize.
            /// </summary>
            private int                                         m_previousWidth;
            /// <summary>
            /// Last splitter position this grid applied itself; read by the parent to align the
            /// other grids.
            /// </summary>
            private int                                         m_splitterPosition;
            /// <summary>
            /// Set when the user drags the splitter or presses Ctrl with Left or Right in the grid
            /// view, only in FitLeftColumnRetainSplitterPosition mode; once set and initialisation
            /// is over, SetSplitterPosition stops moving this grid's splitter.
            /// </summary>
            private bool                                        m_splitterSetManually;

            /// <summary>
            /// Stored handler instances, so detaching removes exactly the delegates that were
            /// attached to the inner grid view.
            /// </summary>
            private MouseEventHandler                           m_propertyGridViewMouseMoveHandler;
            private KeyEventHandler                             m_propertyGridViewKeyUpHandler;

            /// <summary>
            /// Raised by SetSplitterPosition for a forced fit or while initialising; the parent
            /// then aligns every grid to one common position.
            /// </summary>
            public EventHandler                                 SplitterPositionStrictReset;
            /// <summary>
            /// Raised for a fit that is not forced; the parent then only widens other grids whose
            /// labels need more room.
            /// </summary>
            public EventHandler                                 SplitterPositionReset;
            #endregion // Private Data

            //--------------------------------

            #region WM Constants
            
            private const Int32 WM_LBUTTONDOWN   = 0x0201;
            /// <summary>
            /// Win32 message numbers; WndProc compares the wParam of WM_PARENTNOTIFY against the
            /// two button-down values.
            /// </summary>
            private const Int32 WM_RBUTTONDOWN   = 0x0204;
            private const Int32 WM_PARENTNOTIFY        = 0x0210;

            #endregion // WM Constants

            //--------------------------------
            #region Public Accessors

            //-----------------------------------------------------
            /// <summary>
            /// Access to the parent panel of this grid.
            /// </summary>
            public GridPanel
            ParentPanel
                {
                get
                    {
                    return m_parentPanel;
                    }
                }
            //-----------------------------------------------------
            /// <summary>
            /// Access to the parent panel of this grid.
            /// </summary>
            internal MultiPropertyGrid
            ParentMultiGrid
                {
                get
                    {
                    return m_parentMultiGrid;
                    }
                }

            //-----------------------------------------------------
            /// <summary>
            /// calculate the height of 1 griditem
            /// </summary>
            internal Int32
            GridItemHeight
                {
                get
                    {
                    // One row is the font height plus 3 pixels; a 13-pixel font gives 16, which
                    // sizing and drop hit-testing both use.
                    return Font.Height + 3;
                    }
                }

            //-----------------------------------------------------
            /// <summary>
            /// Returns the root GridItem from which all others are derived
            /// </summary>
            internal GridItem RootGridItem
                {
                get
                    {
                    // Climbs from the selected item to the top of the tree; null when nothing is
                    // selected, so callers that need the tree do nothing until a selection exists.
                    GridItem start = SelectedGridItem;

                    if (null != start)
                        {
                        while (null != start.Parent)
                            start = start.Parent;
                        }

                    return (start);
                    }
                }

            /// <summary>
            /// Gets the ISite of the ComponentPropertyGrid.
            /// </summary>
            public override System.ComponentModel.ISite Site
                {
                get
                    {
                    // Outside design mode and with no site assigned, the private site is returned
                    // so services come from the given provider.
                    if (DesignMode || base.Site != null)
                        return base.Site;
                    return m_site;
                    }
                set
                    {
                    base.Site = value;
                    }
                }

            public int SplitterPosition
                {
                get
                    {
                    return m_splitterPosition;
                    }
                }

            //-----------------------------------------------------
            /// <summary>
            /// Access to the gridView.labelRatio private variable.
            /// </summary>
            public double LabelRatio
                {
                get
                    {
                    // get the field from PropertyGrid object.
                    try
                        {
                        // Reads the labelRatio field of the base PropertyGrid's internal gridView
                        // through reflection; any failure, such as a field not found, surfaces as
                        // InvalidOperationException with the cause attached.
                        FieldInfo baseFieldInfo = this.GetType().BaseType.GetField ("gridView", BindingFlags.Instance | BindingFlags.NonPublic);
                        Object baseObj = baseFieldInfo.GetValue (this);
                        FieldInfo labelRatioFieldInfo = baseObj.GetType().GetField("labelRatio", BindingFlags.Instance | BindingFlags.Public);
                        Object retValObj = labelRatioFieldInfo.GetValue (baseObj);
                        return (double) retValObj;
                        }
                    catch(Exception e)
                        {
                        throw new InvalidOperationException ("Could not get LabelRatio; reflection error.", e);
                        }
                    }
                set
                    {
                    // change the labelRatio field...
                    try
                        {
                        // get the field from PropertyGrid object.
                        FieldInfo baseFieldInfo = this.GetType().BaseType.GetField ("gridView", BindingFlags.Instance | BindingFlags.NonPublic);
                        Object baseObj = baseFieldInfo.GetValue (this);
                        FieldInfo labelRatioFieldInfo = baseObj.GetType().GetField("labelRatio", BindingFlags.Instance | BindingFlags.Public);
                        labelRatioFieldInfo.SetValue (baseObj, value);

                        // also, must call the GridView.SetConstants method after changing this field. 
                        // this is an internal method on GridView class.
                        MethodInfo SetConstantsMethodInfo = baseObj.GetType().GetMethod("SetConstants", BindingFlags.Instance | BindingFlags.Public);
                        SetConstantsMethodInfo.Invoke ( baseObj, null);
                        }
                    catch(Exception e)
                        {
                        throw new InvalidOperationException ("Could not set LabelRatio; reflection error.",e);
                        }
                    }
                }

            /// <summary>
            /// Invokes the internal view's non-public MoveSplitterTo through reflection;
            /// SetSplitterPosition and OnClientSizeChanged catch the wrapped exception.
            /// </summary>
            public void MoveSplitterTo (int location)
                {
                // Call PropertyGridView.MoveSplitterTo method
                try
                    {
                    FieldInfo baseFieldInfo = this.GetType().BaseType.GetField ("gridView", BindingFlags.Instance | BindingFlags.NonPublic);
                    Object baseObj = baseFieldInfo.GetValue (this);
                    MethodInfo methodInfo = baseObj.GetType().GetMethod("MoveSplitterTo", BindingFlags.Instance | BindingFlags.NonPublic);
                    methodInfo.Invoke (baseObj, new object[] { location });
                    }
                catch(Exception e)
                    {
                    throw new InvalidOperationException ("Could not call MoveSplitterTo; reflection error.",e);
                    }
                }

            /// <summary>
            /// Label column width needed to show every visible label: the widest result from
            /// GetMaxItemLength plus 8, or 0 with no selection. For a widest top-level label of 90
            /// pixels this gives 90 + 14 + 8 = 112.
            /// </summary>
            public int GetLongestVisibleLabelLength ()
                {
                GridItem root = this.SelectedGridItem;

                if (null != root)
                    {
                    while (null != root.Parent)
                        {
                        root = root.Parent;
                        }

                    return (GetMaxItemLength (root.GridItems, true) + 8);
                    }

                return (0);
                }
            /// <summary>
            /// Splitter position that leaves room for the widest visible value: the grid width
            /// minus that value's bold width minus 14. A 300-pixel grid whose widest value is 120
            /// gives 166; 0 with no selection.
            /// </summary>
            public int GetLongestVisibleValueLength ()
                {
                GridItem root = this.SelectedGridItem;

                if (null != root)
                    {
                    while (null != root.Parent)
                        {
                        root = root.Parent;
                        }
                    return this.Width - GetMaxItemLength(root.GridItems, false) - 14;
                    }
                return 0;
                }

            /// <summary>
            /// Acts only in the two fit modes. It refits when forced (FitLeftColumn, or the
            /// splitter was never set by hand) or while initialising; otherwise, if the current
            /// label width already covers the labels, it keeps it and only asks the parent to check
            /// the other grids.
            /// </summary>
            internal void ResetSplitterToFitColumn()
                {
                switch (this.ParentMultiGrid.SplitterSizingOption)
                    {
                    case MultiPropertyGrid.SplitterSizingType.FitLeftColumn:
                    case MultiPropertyGrid.SplitterSizingType.FitLeftColumnRetainSplitterPosition:
                        break;

                    default:
                        return;
                    }

                bool forceFit = (MultiPropertyGrid.SplitterSizingType.FitLeftColumn == this.ParentMultiGrid.SplitterSizingOption);
                forceFit = forceFit || !m_splitterSetManually; //  -not- m_splitterSetManually == "the column is new in display, or split position has NEVER been set by hand" case

                GridItem root = this.SelectedGridItem;

                if (null != root)
                    {
                    while (null != root.Parent)
                        {
                        root = root.Parent;
                        }

                    // Same measure as GetLongestVisibleLabelLength; a negative value is flipped to
                    // positive before use.
                    int newSplitterPosition = GetMaxItemLength (root.GridItems, true) + 8;
                    if (newSplitterPosition < 0)
                        newSplitterPosition = -newSplitterPosition;

                    int curSplitterPosition = -1;
                    try
                        {
                        // Reading the width uses reflection; on failure the exception is swallowed
                        // and -1 stays, which is below any fit, so the splitter is then moved.
                        curSplitterPosition = this.LabelWidth;
                        }
                    catch (InvalidOperationException)
                        {
                        }

                    // A forced fit or initialisation clears the manual flag so SetSplitterPosition
                    // does not refuse the move.
                    if (forceFit || this.m_initializing)
                        m_splitterSetManually = false;

                    if (!forceFit && curSplitterPosition >= newSplitterPosition && !this.m_initializing)
                        {
                        if (SplitterPositionReset != null)
                            SplitterPositionReset.Invoke (this, new EventArgs());
                        return;
                        }
                    
                    // The strict argument equals forceFit, but SetSplitterPosition also raises the
                    // strict event while initialising.
                    this.SetSplitterPosition (newSplitterPosition, true, forceFit);
                    }
                }

            /// <summary>
            /// Moves the splitter unless the user set it by hand after initialisation; positions of
            /// 0 or less are ignored. On success with triggerSplitterResetEvents, it raises
            /// SplitterPositionReset for a non-strict move after initialisation and
            /// SplitterPositionStrictReset otherwise. Reflection failures are swallowed and nothing
            /// is raised.
            /// </summary>
            public void SetSplitterPosition (int splitterLocation, bool triggerSplitterResetEvents, bool triggerStrictFitSplitterResetEvent)
                {
                if (false == this.m_initializing && this.m_splitterSetManually)
                    return;
                   
                if (splitterLocation > 0)
                    {
                    try
                        {
                        this.MoveSplitterTo (splitterLocation);
                        // Recorded only after the move succeeds, so SplitterPosition holds the
                        // last value actually applied.
                        m_splitterPosition = splitterLocation;

                        if (triggerSplitterResetEvents)
                            {
                            if (!this.m_initializing && !triggerStrictFitSplitterResetEvent)
                                {
                                if (SplitterPositionReset != null)
                                    SplitterPositionReset.Invoke (this, new EventArgs ());
                                }
                            else
                                {
                                if (SplitterPositionStrictReset != null)
                                    SplitterPositionStrictReset.Invoke (this, new EventArgs ());
                                }

                            }
                        }
                    catch (InvalidOperationException)
                        {
                        }
                    }
                }

            //-----------------------------------------------------
            #region Private Methods

            private int GetMaxItemLength (GridItemCollection items, bool forLabelColumn)
                {
                // Walks the visible tree: an expanded item with children contributes its
                // children's result instead of its own width. For labels each level adds 14
                // pixels, so a label of 80 under one expanded parent yields 80 + 14 + 14 = 108 at
                // the top. For values only non-null, non-array, non-struct EC values are measured,
                // in bold and trimmed; other rows count 0.
                int maxLength = 0;
                if (null == items || 0 >= items.Count)
                    return maxLength;

                int cur;
                for (cur = 0; cur < items.Count; cur++)
                    {
                    int cursorLength = 0;
                    GridItem gi = items[cur];

                    if (null != gi.GridItems && 0 < gi.GridItems.Count && true == gi.Expanded)
                        {
                        cursorLength = GetMaxItemLength (gi.GridItems, forLabelColumn);
                        }
                    else
                        {
                        if (forLabelColumn)
                            {
                            Size size = TextRenderer.MeasureText(gi.Label, Font);
                            cursorLength = size.Width;
                            }
                        else
                            {
                            if (null != gi.PropertyDescriptor)
                                {
                                // Values come from the EC property behind the descriptor; a
                                // descriptor without one leaves this row at 0.
                                IECPropertyValue pvSelValue = ECMultiInstancePropertyAdapter.GetPropertyValueFromPropertyDescriptor (gi.PropertyDescriptor);
                                if (null != pvSelValue)
                                    {
                                    if (!pvSelValue.IsNull && !pvSelValue.IsArray && !pvSelValue.IsStruct)
                                        {
                                        String value = null;

                                        if (pvSelValue.TryGetStringValue (out value))
                                            {
                                            cursorLength = TextRenderer.MeasureText(value.Trim(), new Font(Font, FontStyle.Bold)).Width;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    if (cursorLength > maxLength)
                        {
                        maxLength = cursorLength;
                        }
                    }

                // The 14 pixels are added once per recursion level, so each nesting depth widens
                // the result by another 14.
                if (forLabelColumn)
                    maxLength += 14;

                return maxLength;
                }

            //-----------------------------------------------------
            /// <summary>
            /// Accessor for the PropertyGridView.labelWidth variable.
            /// </summary>
            public int
            LabelWidth
                {
                get
                    {
                    // get the field from PropertyGrid object.
                    try
                        {
                        // Reads the internal view's non-public labelWidth through reflection;
                        // callers treat the InvalidOperationException as a width they cannot know.
                        FieldInfo baseFieldInfo = this.GetType().BaseType.GetField ("gridView", BindingFlags.Instance | BindingFlags.NonPublic);
                        Object baseObj = baseFieldInfo.GetValue (this);
                        FieldInfo labelWidthFieldInfo = baseObj.GetType().GetField("labelWidth", BindingFlags.Instance | BindingFlags.NonPublic);
                        Object retValObj = labelWidthFieldInfo.GetValue (baseObj);
                        return (int) retValObj;
                        }
                    catch(Exception e)
                        {
                        throw new InvalidOperationException ("Could not get LabelWidth; reflection error.", e);
                        }
                    }
                }

            //-----------------------------------------------------
            #endregion
            #endregion // Public Accessors

            //--------------------------------

            #region Public methods

        private bool m_initializing = true;

            //-----------------------------------------------------
            internal
            ComponentPropertyGrid (GridPanel panel, MultiPropertyGrid multiGrid, IServiceProvider svcprovider)
                {
                m_parentPanel = panel;
                m_parentMultiGrid = multiGrid;
                m_stateRestored = false;
                m_serviceProvider = svcprovider;
                // The private site hands out the shared service container through the Site
                // property.
                this.m_site = new ComponentPropertyGridSite (this, m_serviceProvider);
                m_recallColumnWidth = -1;
                m_previousWidth = -1;
                // No help pane, no toolbar and NoSort, so properties appear in the order their
                // descriptors supply them.
                HelpVisible = false;
                PropertySort = System.Windows.Forms.PropertySort.NoSort;
                ToolbarVisible = false;

                // Clicking the panel header refits the splitter through ResetSplitterToFitColumn.
                if (null != m_parentPanel)
                    m_parentPanel.Header.GroupHeaderClick += Header_GroupHeaderClick;
                }

            private void Header_GroupHeaderClick(GroupHeader sender, HeaderClickEventArgs args)
                {
                ResetSplitterToFitColumn();
                }

            protected override void Dispose (bool disposing)
                {
                if (disposing)
                    {
                    // Removes the handlers attached to the inner grid view and to the first edit
                    // TextBox before the base disposes them.
                    DetachMouseHandlersForPropertyGridViewDragDrop (this);
                    DetachMouseHandlersForDragDrop (this);
                    }

                base.Dispose (disposing);
                }

            public override Size GetPreferredSize (Size proposedSize)
                {
                Size pPSize = base.GetPreferredSize (proposedSize);

                // Keeps the base width but replaces the height with the visible rows plus 3; a
                // root with three collapsed top-level items and 16-pixel rows gives 48 + 3 = 51.
                pPSize.Height = ComputeHeightFromGridItem (this.RootGridItem) + 3;
                return pPSize;
                }

            protected override void WndProc(ref Message message)
                {
                // The base handles the message first. A WM_PARENTNOTIFY whose wParam is a left or
                // right button down reports a click on one of the grid's child windows.
                base.WndProc (ref message);

                if (WM_PARENTNOTIFY == message.Msg && (WM_LBUTTONDOWN == message.WParam.ToInt32() || WM_RBUTTONDOWN == message.WParam.ToInt32()))
                    {
                    int childWindowHandleLongValue = message.LParam.ToInt32 ();

                    // The current preferred height is passed to a delegate queued with
                    // BeginInvoke; when it runs later on the UI thread and the height differs, the
                    // parent lays out again to fit the grid's new content.
                    DeferredLayoutDelegte deferredLayoutDelegate = delegate (int oldHeight)
                            {
                            if (oldHeight != this.PreferredSize.Height)
                                m_parentMultiGrid.PerformLayout ();
                            };

                    BeginInvoke (deferredLayoutDelegate, this.PreferredSize.Height);

                    if (WM_RBUTTONDOWN == message.WParam.ToInt32 ())
                        {
                        // A right click marks the next menu popup as coming from inside a grid and
                        // makes this the active grid, so the menu uses this grid's selection.
                        MultiGridContextMenu multiPropertyGridMenu = m_parentMultiGrid.ContextMenu as MultiGridContextMenu;
                        if (null != multiPropertyGridMenu)
                            multiPropertyGridMenu.WithinPropertyGrid = true;

                        if (this != m_parentMultiGrid.LastActiveComponentGrid)
                            m_parentMultiGrid.LastActiveComponentGrid = this;
                        }
                    }
                }

            private delegate void DeferredLayoutDelegte (int oldHeight);

            /// <summary>
            /// Without restored state, the grid expands its always-expanded items and selects its
            /// first item once its handle exists.
            /// </summary>
            protected override void OnHandleCreated(EventArgs args)
                {
                if (!m_stateRestored)
                    {
                    GridItem rootGridItem = this.RootGridItem;
                    
                    if (null != rootGridItem)
                        {
                        ExpandAlwaysExpandedGridItems (rootGridItem);
                        SelectFirstGridItem ();
                        }
                    }

                // Attaches drag-over, drop, key-up and mouse-move handlers to the internal grid
                // view before the base handler runs.
                AttachMouseHandlersForPropertyGridViewDragDrop (this);

                base.OnHandleCreated (args);
                }

            /// <summary>
            /// Wheel input is handed to the parent; base.OnMouseWheel is not called, so this
            /// control does not raise its own MouseWheel event from here.
            /// </summary>
            protected override void OnMouseWheel (MouseEventArgs args)
                {
                m_parentMultiGrid.InvokeMouseWheelEventHandler (args);
                }

            protected override void OnSelectedGridItemChanged(SelectedGridItemChangedEventArgs args)
                {
                // The order matters: the shared menu takes the new selection (accepted only for
                // the active grid), the edit TextBox gets its handlers and menu again, the header
                // gets the menu, the base raises the event, the parent hook runs for the active
                // grid, and the splitter is refitted last.
                if (null != m_parentMultiGrid.ContextMenu && m_parentMultiGrid.ContextMenu is MultiGridContextMenu)
                    {
                    MultiGridContextMenu multiGridMenu = m_parentMultiGrid.ContextMenu as MultiGridContextMenu;
                    multiGridMenu.SetSelectedGridItem (args.NewSelection, this);
                    }

                MultiGridContextMenu contextMenu = this.m_parentMultiGrid.ContextMenu as MultiGridContextMenu;
                // The menu is read again here; it is null when the parent's ContextMenu is some
                // other type, and that null is passed to the TextBox and the header.
                AttachMouseHandlersForDragDrop (this, contextMenu);

                m_parentPanel.Header.ContextMenu = contextMenu;

                base.OnSelectedGridItemChanged (args);

                if (this == m_parentMultiGrid.LastActiveComponentGrid)
                    {
                    // Only the active grid reports to the parent's virtual hook, so selection
                    // changes in other grids stay silent.
                    m_parentMultiGrid.OnSelectedGridItemChanged (args.NewSelection.PropertyDescriptor);
                    }

                ResetSplitterToFitColumn();
                }

            protected override bool ProcessCmdKey(ref Message msg, Keys key)
                {
                // The key is masked to its key code; code 0x28 moves to the next item and 0x26 to
                // the previous one, crossing into neighbouring panels, and both are consumed even
                // when no move happened.
                if (0x28 == ((Int32) key & (Int32) Keys.KeyCode))
                    {
                    MoveForwardOneItem ();
                    return true;
                    }
                else if (0x26 == ((Int32) key & (Int32) Keys.KeyCode))
                    {
                    MoveBackwardOneItem ();
                    return true;
                    }
                else if (key == (Keys.Back | Keys.Shift | Keys.LButton))
                    {
                    // For this exact key combination, and for plain Tab below, the key is consumed
                    // only when a move happened; at the first or last item of the whole control it
                    // goes on to the base.
                    if (MoveBackwardOneItem())
                        return true;

                    return base.ProcessCmdKey(ref msg, key);
                    }
                else if (key == Keys.Tab)
                    {
                    if (MoveForwardOneItem())
                        return true;

                    return base.ProcessCmdKey(ref msg, key);
                    }

                return base.ProcessCmdKey(ref msg, key);
                }

            protected override object GetService(Type service)
                {
                // The base is asked first; the shared container answers only when the base returns
                // null.
                object result = base.GetService(service);
                if (null != result || null == m_serviceProvider)
                    return result;

                return m_serviceProvider.GetService(service);
                }

            protected override void OnEnter(EventArgs args)
                {
                // Entering a grid makes it the active one, and the parent hook hears about the
                // grid's current selection.
                m_parentMultiGrid.LastActiveComponentGrid = this;
                GridItem selectedGridItem = this.SelectedGridItem;
                if (null != selectedGridItem)
                    {
                    m_parentMultiGrid.OnSelectedGridItemChanged(selectedGridItem.PropertyDescriptor);
                    }

                base.OnEnter (args);
                }

            protected override void OnSizeChanged(EventArgs args)
                {
                // Captures the label width before the base resize logic runs, so
                // OnClientSizeChanged knows the width before the change; a failed read keeps the
                // previous value.
                if (Visible)
                    {
                    try
                        {
                        m_recallColumnWidth = LabelWidth;
                        }
                    catch {}
                    }

                base.OnSizeChanged (args);
                }
            protected override void OnClientSizeChanged(EventArgs args)
                {
                base.OnClientSizeChanged(args);

                // Runs only when a width was captured. The fit modes refit and record the width;
                // FixedLeftColumn puts the splitter back where it was; FixedRightColumn shifts it
                // by the width change so the value column keeps its width; Proportional does
                // nothing here.
                if (Visible && -1 != m_recallColumnWidth)
                    {
                    switch (this.m_parentMultiGrid.SplitterSizingOption)
                        {
                        case MultiPropertyGrid.SplitterSizingType.FitLeftColumn:
                        case MultiPropertyGrid.SplitterSizingType.FitLeftColumnRetainSplitterPosition:
                            ResetSplitterToFitColumn();
                            m_previousWidth = ClientSize.Width;
                            break;

                        case MultiPropertyGrid.SplitterSizingType.FixedLeftColumn:
                            try
                                {
                                MoveSplitterTo(m_recallColumnWidth);
                                m_splitterPosition = m_recallColumnWidth;
                                }
                            catch {}
                            break;

                        case MultiPropertyGrid.SplitterSizingType.FixedRightColumn:
                            if (-1 != m_previousWidth)
                                {
                                try
                                    {
                                    // Example: captured 120, previous width 300 and new width 340
                                    // give 120 + 40 = 160, leaving the value column at its old
                                    // width.
                                    Int32 namingColumnAdjustedWidth = this.m_recallColumnWidth + (this.ClientSize.Width - m_previousWidth);
                                    MoveSplitterTo(namingColumnAdjustedWidth);
                                    m_splitterPosition = namingColumnAdjustedWidth;
                                    }
                                catch {}
                                }

                            m_previousWidth = ClientSize.Width;
                            break;
                        }

                    // Consumes the captured width so the next client-size change needs a new
                    // capture.
                    m_recallColumnWidth = -1;
                    }
                }

            /// <summary>
            /// Selects the first top-level item; does nothing while nothing is selected, because
            /// RootGridItem is then null.
            /// </summary>
            internal void SelectFirstGridItem()
                {
                GridItem gridItem = this.RootGridItem;
                if (null == gridItem || 0 == gridItem.GridItems.Count)
                    return;

                GridItem firstGridItem = gridItem.GridItems[0];
                if (null == firstGridItem)
                    return;

                SelectedGridItem = firstGridItem;
                }

            /// <summary>
            /// Selects the last top-level item itself, not its deepest visible descendant.
            /// </summary>
            internal void SelectLastGridItem()
                {
                GridItem gridItem = this.RootGridItem;
                if (null == gridItem || 0 == gridItem.GridItems.Count)
                    return;

                GridItem gridItemLastChild = gridItem.GridItems[gridItem.GridItems.Count - 1];
                if (null == gridItemLastChild)
                    return;

                SelectedGridItem = gridItemLastChild;
                }

            #endregion // Public methods

            //------------------------------------------------------------

            #region Private Methods

            private GridItem GetNextSibling(GridItem current)
                {
                // Finds current's position under its parent; after the last sibling it climbs and
                // returns the parent's next sibling, so the item after the last child of A is A's
                // next sibling. At the root, which has no parent, the result is null.
                GridItem parent = current.Parent;
                if (null == parent)
                    return null;

                int siblingIndex;
                for (siblingIndex = 0; siblingIndex < parent.GridItems.Count; siblingIndex++)
                    {
                    if (current == parent.GridItems[siblingIndex])
                        break;
                    }

                if (siblingIndex < parent.GridItems.Count - 1)
                    {
                    return parent.GridItems[siblingIndex + 1];
                    }

                return GetNextSibling (parent);
                }

            private GridItem GetNextGridItem(GridItem current)
                {
                GridItem firstChild = null;
                // Pre-order step: an expanded item leads to its first child, otherwise to the next
                // sibling at this or any outer level.
                if (current.Expanded && null != (firstChild = current.GridItems[0]))
                    {
                    return firstChild;
                    }

                GridItem next = null;
                if (null != (next = GetNextSibling(current)))
                    {
                    return next;
                    }

                return null;
                }

            /// <summary>
            /// Moves within this grid, else jumps to the first item of the next panel's left grid
            /// and focuses it; false only past the last item of the last panel.
            /// </summary>
            private bool MoveForwardOneItem()
                {
                GridItem gridItem = this.SelectedGridItem;

                GridItem nextItem;
                if (null != (nextItem = GetNextGridItem(gridItem)))
                    {
                    SelectedGridItem = nextItem;
                    return true;
                    }

                ComponentPropertyGrid otherGridControl;
                if (null != (otherGridControl = m_parentMultiGrid.GetNextPropertyGrid (this, true)))
                    {
                    otherGridControl.SelectFirstGridItem();
                    otherGridControl.Select();
                    return true;
                    }

                return false;
                }

            private GridItem GetPreviousGridItem(GridItem current)
                {
                // Returns the previous sibling, or that sibling's last child when it is expanded
                // (one level down only); for a first child, its parent unless the parent is the
                // root. A first top-level item recurses to the root, whose null parent ends the
                // search with null.
                GridItem parent = current.Parent;
                if (null == parent)
                    return null;

                int siblingIndex;
                for (siblingIndex = 0; siblingIndex < parent.GridItems.Count; siblingIndex++)
                    {
                    if (current == parent.GridItems[siblingIndex])
                        break;
                    }

                if (siblingIndex > 0)
                    {
                    GridItem tempItem = parent.GridItems[siblingIndex - 1];
                    if (tempItem.Expanded && 0 != tempItem.GridItems.Count)
                        {
                        tempItem = tempItem.GridItems[tempItem.GridItems.Count - 1];
                        }
                    return tempItem;
                    }
                else if (0 == siblingIndex && parent.GridItemType != GridItemType.Root)
                    {
                    return parent;
                    }

                return GetPreviousGridItem (parent);
                }

            /// <summary>
            /// Mirror of MoveForwardOneItem, landing on the last top-level item of the previous
            /// panel's left grid.
            /// </summary>
            private bool MoveBackwardOneItem ()
                {
                GridItem gridItem = this.SelectedGridItem;

                GridItem previousItem;
                if (null != (previousItem = GetPreviousGridItem(gridItem)))
                    {
                    SelectedGridItem = previousItem;
                    return true;
                    }

                ComponentPropertyGrid otherGridControl;
                if (null != (otherGridControl = m_parentMultiGrid.GetNextPropertyGrid (this, false)))
                    {
                    otherGridControl.SelectLastGridItem();
                    otherGridControl.Select();
                    return true;
                    }

                return false;
                }

            /// <summary>
            /// Root rows have no height; every other row counts GridItemHeight plus its children
            /// when expanded. A root with two items, one collapsed and one expanded with two
            /// children, at 16 pixels gives 16 + (16 + 32) = 64.
            /// </summary>
            private int ComputeHeightFromGridItem (GridItem root)
                {
                int curHeight = (GridItemType.Root == root.GridItemType) ? 0 : GridItemHeight;

                if (root.Expanded)
                    {
                    foreach (GridItem item in root.GridItems)
                        {
                        curHeight += ComputeHeightFromGridItem (item);
                        }
                    }

                return curHeight;
                }

            /// <summary>
            /// Looks only at top-level items, comparing their dotted names for an exact match.
            /// </summary>
            internal bool DoesNamedItemExist (string namedItem)
                {
                GridItem start = this.RootGridItem;

                if (null != start)
                    {
                    foreach (GridItem item in start.GridItems)
                        {
                        string itemName = GetGridItemName (item);
                        if (null != itemName && itemName == namedItem)
                            return true;
                        }
                    }

                return false;
                }

            /// <summary>
            /// Collects the dotted names of expanded property items depth-first; with Geometry
            /// expanded and its Origin expanded the result is {"Geometry", "Geometry.Origin"}. The
            /// array is empty when nothing is selected.
            /// </summary>
            internal string[] GetExpandedItems ()
                {
                GridItem root = this.RootGridItem;
                List<string> expandedItems = new List<string>();

                if (null != root)
                    {
                    GetExpandedItems (root, expandedItems, null);
                    }

                return expandedItems.ToArray();
                }

            /// <summary>
            /// Descends only through expanded property items; categories and other item types,
            /// together with everything under them, are skipped.
            /// </summary>
            private void GetExpandedItems (GridItem gridItem, List<string> itemNames, string baseName)
                {
                foreach (GridItem child in gridItem.GridItems)
                    {
                    if (child.Expanded && GridItemType.Property == child.GridItemType)
                        {
                        string rawName = child.PropertyDescriptor.DisplayName;
                        string fullName = (null == baseName) ? rawName : string.Format ("{0}.{1}", baseName, rawName);

                        itemNames.Add (fullName);

                        GetExpandedItems (child, itemNames, fullName);
                        }
                    }
                }

            /// <summary>
            /// Non-property items, such as categories, have no name and return null.
            /// </summary>
            private string GetGridItemName (GridItem item)
                {
                if (GridItemType.Property == item.GridItemType)
                    {
                    String result = item.PropertyDescriptor.DisplayName;
                    return (PrependParentName (item, result));
                    }

                return null;
                }

            /// <summary>
            /// Prefixes the display names of property ancestors; the chain stops at the first
            /// parent that is not a property, so a category never appears in the name.
            /// </summary>
            private string PrependParentName (GridItem gridItem, string partialName)
                {
                GridItem parentItem = gridItem.Parent;

                if (null != parentItem && GridItemType.Property == parentItem.GridItemType)
                    {
                    string resultName = string.Format ("{0}.{1}", parentItem.PropertyDescriptor.DisplayName, partialName);

                    return PrependParentName (parentItem, resultName);
                    }

                return partialName;
                }

            internal string GetSelectedItem ()
                {
                GridItem gridItem = this.SelectedGridItem;

                if (null != gridItem)
                    return GetGridItemName (gridItem);

                return null;
                }

            /// <summary>
            /// Visits only the top-level items; a non-zero return from the delegate stops the walk
            /// in this grid.
            /// </summary>
            internal void TraverseGridItems (TraverseDelegate traverseDelegate)
                {
                GridItem rootItem = RootGridItem;
                if (null == rootItem)
                    return;

                foreach (GridItem childItem in rootItem.GridItems)
                    {
                    if (0 != traverseDelegate(this, childItem))
                        break;
                    }
                }

            /// <summary>
            /// An empty selection becomes null. The list is cloned because InExpandList blanks
            /// matched entries, which keeps the caller's array intact. State is marked restored
            /// even without a root, so OnHandleCreated then skips its defaults.
            /// </summary>
            internal void ApplyState (string selectedItem, string[] expandedItems, bool collapseIfNotInExpandList)
                {
                if (String.IsNullOrEmpty (selectedItem))
                    selectedItem = null;

                string[] expandItems = (null == expandedItems) ? null : (string[]) expandedItems.Clone ();

                GridItem start = this.RootGridItem;
                if (null != start)
                    ExpandAndSelectNamedGridItems (start, expandItems, selectedItem, collapseIfNotInExpandList);

                m_stateRestored = true;
                }

            /// <summary>
            /// Exact, case-sensitive match; with removeIfFound the match is set to null, so each
            /// stored name expands at most one item. A null name or list gives false.
            /// </summary>
            private bool InExpandList (string[] expandItems, string itemName, bool removeIfFound)
                {
                if (null != itemName && null != expandItems)
                    {
                    for (int cur = 0; cur < expandItems.Length; cur++)
                        {
                        if (null == expandItems[cur])
                            continue;

                        if (itemName.Equals (expandItems[cur]))
                            {
                            if (removeIfFound)
                                expandItems[cur] = null;
                            return true;
                            }
                        }
                    }

                return false;
                }

            internal void ExpandAlwaysExpandedGridItems ()
                {
                GridItem gridItem = this.RootGridItem;

                if (null != gridItem)
                    ExpandAlwaysExpandedGridItems (gridItem);
                }

            /// <summary>
            /// Expands collapsed items whose descriptor asks for AlwaysExpand, and recurses into
            /// every expanded item, whether it was already open or just opened.
            /// </summary>
            internal void ExpandAlwaysExpandedGridItems (GridItem parentGridItem)
                {
                if (0 == parentGridItem.GridItems.Count)
                    return;

                foreach (GridItem gridItem in parentGridItem.GridItems)
                    {
                    if (gridItem.Expandable)
                        {
                        if (false == gridItem.Expanded)
                            {
                            // Expand the item if it is marked to do so and has children
                            IExpandablePropertyDescriptor expandable = gridItem.PropertyDescriptor as IExpandablePropertyDescriptor;
                            if (null != expandable && expandable.AlwaysExpand)
                                {
                                gridItem.Expanded = true;
                                }
                            }

                        if (gridItem.Expanded)    // it may have been expanded by the caller
                            {
                            ExpandAlwaysExpandedGridItems (gridItem);
                            }
                        }
                    }
                }

            /// <summary>
            /// For each expandable item: a collapsed one listed in expandItems is expanded,
            /// consuming the entry, and then recursed into; an expanded one not listed is collapsed
            /// when collapseIfNotInExpandList is set; any other expanded one is recursed into.
            /// Every item is then checked against selectedItem.
            /// </summary>
            private void ExpandAndSelectNamedGridItems (GridItem parentGridItem, string[] expandItems, string selectedItem, bool collapseIfNotInExpandList)
                {
                string itemName;
                foreach (GridItem gridItem in parentGridItem.GridItems)
                    {
                    itemName = null;

                    if (true == gridItem.Expandable)
                        {
                        if (false == gridItem.Expanded)
                            {
                            if (InExpandList (expandItems, GetGridItemName(gridItem), true))
                                gridItem.Expanded = true;

                            if (true == gridItem.Expanded)    // it may have been expanded by the caller
                                {
                                ExpandAndSelectNamedGridItems (gridItem, expandItems, selectedItem, collapseIfNotInExpandList);
                                }
                            }
                        else if (collapseIfNotInExpandList && false == InExpandList (expandItems, GetGridItemName(gridItem), false))
                            {
                            gridItem.Expanded = false;
                            }
                        else
                            {
                            ExpandAndSelectNamedGridItems (gridItem, expandItems, selectedItem, collapseIfNotInExpandList);
                            }
                        }

                    if (null != selectedItem)
                        {
                        if (null == itemName)
                            itemName = GetGridItemName(gridItem);

                        // The first item at this level whose name matches is selected, and
                        // clearing the local copy stops later siblings at this level from matching
                        // again.
                        if (null != itemName && itemName.Equals (selectedItem))
                            {
                            SelectedGridItem = gridItem;
                            selectedItem = null;
                            }
                        }
                    }
                }

            //------------------------------------------------------------------------------------
            // @bsimethod
            //------------------------------------------------------------------------------------
            private bool AttachMouseHandlersForDragDrop (Control parent, ContextMenu contextMenu)
                {
                // Depth-first search that stops at the first TextBox found, which gets the shared
                // context menu and the drag handlers; returns whether one was found.
                foreach (Control child in parent.Controls)
                    {
                    TextBox tb = child as TextBox;
                    if (null != tb)
                        {
                        tb.ContextMenu = contextMenu;

                        MouseEventHandler h1 = new MouseEventHandler(HandleMouseDownEvent);
                        MouseEventHandler h2 = new MouseEventHandler(HandleMouseMoveEvent);
                        MouseEventHandler h3 = new MouseEventHandler(HandleMouseUpEvent);

                        // Removing before adding keeps a single subscription however often the
                        // selection changes; delegates built from the same method and target
                        // compare equal.
                        tb.MouseDown -= h1;
                        tb.MouseDown += h1;

                        tb.MouseMove -= h2;
                        tb.MouseMove += h2;

                        tb.MouseUp -= h3;
                        tb.MouseUp += h3;

                        // In selection mode the edit box is shown with white text on the highlight
                        // colour.
                        if (m_parentMultiGrid.SelectionMode)
                            {
                            tb.ForeColor = Color.White;
                            tb.BackColor = SystemColors.Highlight;
                            }

                        return true;
                        }

                    if (AttachMouseHandlersForDragDrop(child, contextMenu))
                        {
                        return true;
                        }
                    }

                return false;
                }
            //------------------------------------------------------------------------------------
            // @bsimethod
            //------------------------------------------------------------------------------------
            private bool DetachMouseHandlersForDragDrop (Control parent)
                {
                // Mirror of AttachMouseHandlersForDragDrop for the first TextBox found; it also
                // takes the context menu off the box.
                foreach (Control child in parent.Controls)
                    {
                    TextBox tb = child as TextBox;
                    if (null != tb)
                        {
                        tb.ContextMenu = null;

                        MouseEventHandler h1 = new MouseEventHandler(HandleMouseDownEvent);
                        MouseEventHandler h2 = new MouseEventHandler(HandleMouseMoveEvent);
                        MouseEventHandler h3 = new MouseEventHandler(HandleMouseUpEvent);

                        tb.MouseDown -= h1;
                        tb.MouseMove -= h2;
                        tb.MouseUp -= h3;

                        return true;
                        }

                    if (DetachMouseHandlersForDragDrop(child))
                        {
                        return true;
                        }
                    }

                return false;
                }

            //------------------------------------------------------------------------------------
            // @bsimethod
            //------------------------------------------------------------------------------------
            private bool AttachMouseHandlersForPropertyGridViewDragDrop (Control control)
                {
                // Finds the first descendant whose type name ends in PropertyGridView, enables
                // dropping on it, and attaches the drag, key-up and mouse-move handlers once each.
                foreach (Control child in control.Controls)
                    {
                    Type childType = child.GetType();
                    String typeName = childType.Name;
                    const String PROP_GRID_VIEW_TAIL = "PropertyGridView";
                    if (typeName.EndsWith(PROP_GRID_VIEW_TAIL))
                        {
                        child.AllowDrop = true;

                        DragEventHandler h1 = new DragEventHandler(HandleDragOver);
                        DragEventHandler h2 = new DragEventHandler(HandleDragDrop);

                        // The handler instances are created once and reused so detaching can
                        // remove exactly the same delegates.
                        if (null == m_propertyGridViewMouseMoveHandler)
                            m_propertyGridViewMouseMoveHandler = new MouseEventHandler (this.PropertyGridView_MouseMove);

                        if (null == m_propertyGridViewKeyUpHandler)
                            m_propertyGridViewKeyUpHandler = new KeyEventHandler (this.PropertyGridView_KeyUp);

                        child.DragOver -= h1;
                        child.DragOver += h1;

                        child.DragDrop -= h2;
                        child.DragDrop += h2;

                        child.KeyUp -= this.m_propertyGridViewKeyUpHandler;
                        child.KeyUp += this.m_propertyGridViewKeyUpHandler;

                        child.MouseMove -= this.m_propertyGridViewMouseMoveHandler;
                        child.MouseMove += this.m_propertyGridViewMouseMoveHandler;

                        return true;
                        }

                    if (AttachMouseHandlersForPropertyGridViewDragDrop(child))
                        {
                        return true;
                        }
                    }

                return false;
                }

            /// <summary>
            /// Acts only in FitLeftColumnRetainSplitterPosition mode: Ctrl with Left or Right marks
            /// the splitter as set by hand, and any key-up ends initialisation. In other modes it
            /// returns at once, so m_initializing stays true there.
            /// </summary>
            private void PropertyGridView_KeyUp (Object sender, KeyEventArgs e)
                {
                if (null == this.m_parentMultiGrid || SplitterSizingType.FitLeftColumnRetainSplitterPosition != this.m_parentMultiGrid.SplitterSizingOption)
                    {
                    return;
                    }

                Control inputHandler = sender as Control;
                if (null == inputHandler)
                    return;

                if (Keys.Left == e.KeyCode || Keys.Right == e.KeyCode)
                    {
                    if (e.Control)
                        {
                        this.m_splitterSetManually = true;
                        }
                    }

                m_initializing = false;
                }

            /// <summary>
            /// Same rule for the mouse: a left-button move while the cursor is the vertical split
            /// cursor counts as a manual splitter drag, and any move ends initialisation.
            /// </summary>
            private void PropertyGridView_MouseMove (Object sender, MouseEventArgs e)
                {
                if (null == this.m_parentMultiGrid || SplitterSizingType.FitLeftColumnRetainSplitterPosition != this.m_parentMultiGrid.SplitterSizingOption)
                    return;

                Control inputHandler = sender as Control;
                if (null == inputHandler)
                    return;
                
                if (inputHandler.Cursor == Cursors.VSplit && MouseButtons.Left == e.Button)
                    this.m_splitterSetManually = true;

                m_initializing = false;
                }

            //------------------------------------------------------------------------------------
            // @bsimethod
            //------------------------------------------------------------------------------------
            private bool DetachMouseHandlersForPropertyGridViewDragDrop (Control control)
                {
                // Mirror of the attach method; it also creates the handler instances if none exist
                // yet before removing them.
                foreach (Control child in control.Controls)
                    {
                    Type childType = child.GetType();
                    String typeName = childType.Name;
                    const String PROP_GRID_VIEW_TAIL = "PropertyGridView";
                    if (typeName.EndsWith(PROP_GRID_VIEW_TAIL))
                        {
                        child.AllowDrop = true;

                        DragEventHandler h1 = new DragEventHandler(HandleDragOver);
                        DragEventHandler h2 = new DragEventHandler(HandleDragDrop);
                        
                        if (null == m_propertyGridViewMouseMoveHandler)
                            m_propertyGridViewMouseMoveHandler = new MouseEventHandler (this.PropertyGridView_MouseMove);

                        if (null == m_propertyGridViewKeyUpHandler)
                            m_propertyGridViewKeyUpHandler = new KeyEventHandler (this.PropertyGridView_KeyUp);

                        child.DragOver -= h1;
                        child.DragDrop -= h2;
                        child.KeyUp -= this.m_propertyGridViewKeyUpHandler;
                        child.MouseMove -= this.m_propertyGridViewMouseMoveHandler;

                        return true;
                        }

                    if (DetachMouseHandlersForPropertyGridViewDragDrop(child))
                        {
                        return true;
                        }
                    }

                return false;
                }
            //------------------------------------------------------------------------------------
            // @bsimethod
            //------------------------------------------------------------------------------------
            private void HandleMouseDownEvent (Object sender, MouseEventArgs eventArgs)
                {
                // Only a left press while the selected item's descriptor reports it can be dragged
                // from "PropertyPane" arms a drag.
                if (MouseButtons.Left != eventArgs.Button)
                    {
                    return;
                    }

                GridItem selectedGridItem;

                if (null != (selectedGridItem = this.SelectedGridItem))
                    {
                    Control senderControl;

                    if (null != (senderControl = sender as Control))
                        {
                        IDragSourcePropertyDescriptor dragSourceProperty = selectedGridItem.PropertyDescriptor as IDragSourcePropertyDescriptor;

                        Object obj;
                        // The object is discarded here; HandleMouseMoveEvent asks the descriptor
                        // again when the drag actually starts.
                        if (null != dragSourceProperty && dragSourceProperty.IsDragSource (out obj, "PropertyPane"))
                            {
                            m_buttonDownInGridItem = true;
                            m_buttonDownStartDragRectangle = senderControl.ClientRectangle;
                            m_buttonDownTimeTicks = DateTime.Now.Ticks;
                            }
                        }
                    }
                }

            //------------------------------------------------------------------------------------
            // @bsimethod
            //------------------------------------------------------------------------------------
            private void HandleMouseMoveEvent (Object sender, MouseEventArgs eventArgs)
                {
                // Leaving the recorded rectangle while armed starts a copy drag of the object the
                // descriptor supplies.
                if (m_buttonDownInGridItem && !m_buttonDownStartDragRectangle.Contains(eventArgs.X, eventArgs.Y))
                    {
                    GridItem selectedGridItem;

                    if (null != (selectedGridItem = this.SelectedGridItem))
                        {
                        IDragSourcePropertyDescriptor dragSourceProperty = selectedGridItem.PropertyDescriptor as IDragSourcePropertyDescriptor;

                        Object obj;
                        if (null != dragSourceProperty && dragSourceProperty.IsDragSource (out obj, "PropertyPane"))
                            {
                            DoDragDrop (obj, DragDropEffects.Copy);
                            }
                        }
                    }
                }

            //------------------------------------------------------------------------------------
            // @bsimethod
            //------------------------------------------------------------------------------------
            private void HandleMouseUpEvent (Object sender, MouseEventArgs eventArgs)
                {
                // DateTime ticks are 100-nanosecond units, so the limit of 2 is 200 ns; after a
                // longer press the drag is disarmed, otherwise the rectangle shrinks by 3 pixels
                // at top and bottom and 10 at each side.
                long dragTimer = DateTime.Now.Ticks - m_buttonDownTimeTicks;

                if (dragTimer > 2)
                    {
                    m_buttonDownInGridItem = false;
                    return;
                    }

                m_buttonDownStartDragRectangle.Y      +=  3;
                m_buttonDownStartDragRectangle.Height -=  6;
                m_buttonDownStartDragRectangle.X      +=  10;
                m_buttonDownStartDragRectangle.Width  -=  20;
                }

            //------------------------------------------------------------------------------------
            // @bsimethod
            //------------------------------------------------------------------------------------
            private GridItem FindGridItemAtYCoordinate (int yCoorindate)
                {
                // Hit-testing starts 2 pixels below the top of the grid.
                const int INTERNAL_SPACER = 2;
                int startingY = INTERNAL_SPACER;

                return FindGridItemAtYCoordinate (yCoorindate, ref startingY, this.RootGridItem);
                }

            //------------------------------------------------------------------------------------
            // @bsimethod
            //------------------------------------------------------------------------------------
            private GridItem FindGridItemAtYCoordinate (int yCoorindate, ref int startingY, GridItem gridItem)
                {
                // Each non-root row spans GridItemHeight from startingY and is matched with strict
                // bounds; before each child the sought y grows by 1 for the cell border, so the
                // offset builds up across rows. With 16-pixel rows, y = 10 becomes 11 and falls in
                // the first top-level row, (2, 18).
                int endingY = startingY;

                if (gridItem.GridItemType != GridItemType.Root)
                    endingY += this.GridItemHeight;

                if (yCoorindate > startingY && yCoorindate < endingY)
                    {
                    return (gridItem);
                    }

                if (true == gridItem.Expanded)
                    {
                    foreach (GridItem child in gridItem.GridItems)
                        {
                        yCoorindate += 1;  // add cell border

                        GridItem match = FindGridItemAtYCoordinate (yCoorindate, ref endingY, child);
                        if (null != match)
                            return match;
                        }
                    }

                // startingY is passed by reference, so the next sibling starts where this subtree
                // ended.
                startingY = endingY;
                return null;
                }

            //------------------------------------------------------------------------------------
            // @bsimethod
            //------------------------------------------------------------------------------------
            private IDropTargetPropertyDescriptor FindDropTarget (DragEventArgs dragEventArgs)
                {
                // Retrieve the client coordinates of the mouse position.
                Point targetPoint = new Point(dragEventArgs.X, dragEventArgs.Y);

                // Only the vertical position is used; the point is converted from screen to client
                // coordinates first.
                Point toClient = this.PointToClient (targetPoint);
                GridItem item = FindGridItemAtYCoordinate (toClient.Y);
             
                if (null != item)
                    return item.PropertyDescriptor as IDropTargetPropertyDescriptor;

                return null;
                }

            //------------------------------------------------------------------------------------
            // @bsimethod
            //------------------------------------------------------------------------------------
            private void HandleDragOver (Object sender, DragEventArgs dragEventArgs)
                {
                // Defaults to no effect; Copy is offered only when the row under the cursor has a
                // drop-target descriptor that accepts the data.
                dragEventArgs.Effect = DragDropEffects.None;

                // Determine whether there is dragdrop data that PropertyPane supports.
                IDataObject objCurrentData = dragEventArgs.Data;

                IDropTargetPropertyDescriptor dropTarget = FindDropTarget (dragEventArgs);
                if (null != dropTarget && dropTarget.DraggingOver (objCurrentData))
                    {
                    dragEventArgs.Effect = DragDropEffects.Copy;
                    }
                }

            //------------------------------------------------------------------------------------
            // @bsimethod
            //------------------------------------------------------------------------------------
            private void HandleDragDrop (Object sender, DragEventArgs dragEventArgs)
                {
                // Same lookup as drag-over; the descriptor's Dropped result decides whether the
                // drop is reported as Copy.
                dragEventArgs.Effect = DragDropEffects.None;

                // Determine whether there is dragdrop data that PropertyGrid supports.
                IDataObject objCurrentData = dragEventArgs.Data;

                IDropTargetPropertyDescriptor dropTarget = FindDropTarget (dragEventArgs);
                if (null != dropTarget && dropTarget.Dropped (objCurrentData))
                    {
                    dragEventArgs.Effect = DragDropEffects.Copy;
                    }
                }

            #endregion // Private Methods
            }



        /// <summary>
        /// Helper methods for dealing with menu entries.
        /// </summary>
        public class ContextMenuUtils : System.Collections.Generic.IComparer<IECContextMenuEntry>
            {
            //---------------------------------------------
            #region Public API

            //--------------------------------------------------------------------------------------
            /// <summary>
            /// The method that translates the array of IECContextMenuEntries into System.Windows.Forms.MenuItems and fills into the passed-in MenuColllection.
            /// Obeys all the special methods IECContextMenuEntries can represent, such as BreakBefore, BreakAfter, and ParentMenuEntry.
            /// Sorts by priority, with a higher priority coming first.
            /// </summary>
            /// <param name="contextMenuEntries">The collection of entries to be converted into menu items.</param>
            /// <param name="menuItems">The destination for all the menu items.</param>
            public static void CreateCollectedMenuEntries (ContextMenuEntryArray contextMenuEntries, Menu.MenuItemCollection menuItems)
                {
                // Empty input adds nothing.
                if (contextMenuEntries.Count < 1) return;

                Hashtable parentTable = new Hashtable ();

                // Sorts the caller's array in place, highest priority first; entries already
                // placed as parents are nulled in the array and skipped when the loop reaches
                // them.
                contextMenuEntries.Sort (new ContextMenuUtils());

                for (int cur = 0; cur < contextMenuEntries.Count; cur++)
                    {
                    AddMenuEntryAndParents (contextMenuEntries[cur], parentTable, menuItems, contextMenuEntries, false);
                    }
                }
            #endregion

            //---------------------------------------------
            #region Private Utilities

            //--------------------------------------------------------------------------------------
            /// <summary>
            /// Recursive method that adds the menu entry, unless it's already present, and then does the same thing for its ParentMenuEntry (and theirs, etc.)
            /// </summary>
            private static MenuItem AddMenuEntryAndParents (IECContextMenuEntry entry, Hashtable parentTable, Menu.MenuItemCollection targetMenuItemCollection,
                                                            ContextMenuEntryArray menuEntries, bool needInsert)
                {
                MenuItem returnItem = null;
                if (entry == null) return null;

                // A parent already turned into a menu item receives this entry; a parent still
                // waiting in the array is created first, inserted by priority, and its array slot
                // nulled so the outer loop skips it; a parent in neither place leaves the entry at
                // the current level.
                IECContextMenuEntry parentItem = entry.ParentMenuEntry;
                if (null != parentItem)
                    {
                    MenuItem parentMenuItem = parentTable[parentItem] as MenuItem;
                    if (null != parentMenuItem)
                        targetMenuItemCollection = parentMenuItem.MenuItems;
                    else
                        {
                        int parentIndex = menuEntries.IndexOf (parentItem);
                        if ( -1 != parentIndex)
                            {
                            parentMenuItem = AddMenuEntryAndParents (parentItem, parentTable, targetMenuItemCollection, menuEntries, true);
                            targetMenuItemCollection = parentMenuItem.MenuItems;

                            menuEntries[parentIndex] = null;
                            parentTable[parentItem] = parentMenuItem;
                            }
                        }
                    }

                if (null != targetMenuItemCollection)
                    {
                    // Without insertion the entry is appended. With insertion it goes before the
                    // first SpecialMenuItem of lower priority: inserting priority 5 among items of
                    // 9, 7 and 3 places it at index 2.
                    int menuInsertIndex = targetMenuItemCollection.Count;
                    if (needInsert)
                        {
                        menuInsertIndex = 0;
                        for (; menuInsertIndex < targetMenuItemCollection.Count; menuInsertIndex++)
                            {
                            SpecialMenuItem curItem;
                            if (null != (curItem = targetMenuItemCollection[menuInsertIndex] as SpecialMenuItem))
                                {
                                IECContextMenuEntry curEntry;
                                if (null != (curEntry = curItem.IEContextMenuEntry) && curEntry.Priority < entry.Priority)
                                    break;
                                }
                            }
                        }
            
                    // Separators are plain "-" items placed before and after the entry, and the
                    // index advances so the order stays separator, entry, separator.
                    if (entry.BreakBefore)
                        targetMenuItemCollection.Add (menuInsertIndex++, new MenuItem("-"));

                    targetMenuItemCollection.Add (menuInsertIndex++, returnItem = new SpecialMenuItem (entry));

                    if (entry.BreakAfter)
                        targetMenuItemCollection.Add (menuInsertIndex, new MenuItem("-"));
                    }

                // Recorded so later children of this entry find its submenu instead of creating it
                // again.
                parentTable[entry] = returnItem;

                return returnItem;
                }

            //--------------------------------------------------------------------------------------
            /// <summary>
            /// Compare method for a IECContextMenuEntry.  Sorts by priority, with the higher coming first.
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
            public Int32 Compare (IECContextMenuEntry menuEntry1, IECContextMenuEntry menuEntry2)
                {
                // Null entries sort first. Otherwise the difference puts higher priority first:
                // priority 10 against 5 gives 5 - 10 = -5.
                if (null == menuEntry1)
                    return -1;
                if (null == menuEntry2)
                    return 1;

                return menuEntry2.Priority - menuEntry1.Priority;
                }
            #endregion // Private Utilities
            }
        #endregion // ComponentPropertyGrid Class

        //------------------------------------------------------------
        #region MultiGridContextMenu Class

        internal class MultiGridContextMenu : ContextMenu
            {
            #region Private Data

            private MultiPropertyGrid               m_multiGrid;
            private ComponentPropertyGrid           m_componentGrid;
            /// <summary>
            /// Grid item whose descriptor supplies the collector when the menu opens over a grid;
            /// updated through SetSelectedGridItem.
            /// </summary>
            private GridItem                        m_selectedGridItem;
            /// <summary>
            /// Set by a right click inside a grid and cleared at each popup, so a menu opened on
            /// the control itself counts as off-grid only when no such click preceded it.
            /// </summary>
            private bool                            m_withinPropertyGrid;

            #endregion // Private Data

            //--------------------------------
            #region Public Accessors
            /// <summary>
            /// Gets the selected grid item for this component grid. 
            /// <para>
            /// NOTE: THIS IS MUTABLE &amp; DRIVES THE CONTEXT MENU 
            /// </para>
            /// </summary>
            public GridItem SelectedGridItem
                {
                get { return (m_selectedGridItem); }
                }

            internal ComponentPropertyGrid ComponentGrid
                {
                get { return (m_componentGrid); }
                }

            internal bool WithinPropertyGrid
                {
                get { return (m_withinPropertyGrid); }
                set { m_withinPropertyGrid = value; }
                }
            #endregion // Public Accessors

            //--------------------------------
            #region Public methods

            public MultiGridContextMenu (MultiPropertyGrid multiGrid, ComponentPropertyGrid componentGrid)
                {
                m_multiGrid = multiGrid;
                m_componentGrid = componentGrid;
                m_selectedGridItem = null;
                m_withinPropertyGrid = false;
                }

            #endregion

            //--------------------------------
            #region Overrides

            protected override void OnPopup (EventArgs args)
                {
                // Items are rebuilt at every popup from the source control and the current
                // selection.
                MenuItems.Clear ();

                TextBox sourceTextBox = this.SourceControl as TextBox;

                if (null != sourceTextBox)
                    this.AddStandardMenuItems (sourceTextBox);

                // offGrid is true only when the menu opened over the MultiPropertyGrid itself
                // without a preceding right click inside a grid.
                Boolean offGrid = false;
                MultiPropertyGrid sourceGrid = this.SourceControl as MultiPropertyGrid;
                if (null != sourceGrid)
                    {
                    offGrid = !WithinPropertyGrid;
                    }
                WithinPropertyGrid = false;

                IContextMenuCollector collector;
                GroupHeader groupHeader = this.SourceControl as GroupHeader;
                // Over a panel header, the left grid's selected object serves as the collector;
                // elsewhere, the selected item's descriptor, if any.
                if (null != groupHeader)
                    {
                    GridPanel gridPanel = groupHeader.Parent as GridPanel;
                    collector = gridPanel.LeftPropertyGrid.SelectedObject as IContextMenuCollector;
                    }
                else
                    {
                    collector = (null != m_selectedGridItem)
                                    ? m_selectedGridItem.PropertyDescriptor as IContextMenuCollector
                                    : null;
                    }

                // The off-grid collector is a fallback only when the source control is this
                // MultiPropertyGrid.
                if (null == collector && null != sourceGrid)
                    {
                    collector = sourceGrid.OffGridMenuCollector;
                    }

                if (null != collector)
                    {
                    ContextMenuEntryArray menuEntryArray = new ContextMenuEntryArray ();

                    // The collector receives the "PropertyGrid" context, whether a TextBox is the
                    // source, the off-grid flag and the owning control; its entries then become
                    // menu items in priority order.
                    collector.CollectMenuEntries (menuEntryArray, "PropertyGrid", null != sourceTextBox, offGrid, m_multiGrid);
                    MultiPropertyGrid.ContextMenuUtils.CreateCollectedMenuEntries (menuEntryArray, MenuItems);
                    }

                base.OnPopup (args);
                }

            #endregion // Overrides

            //--------------------------------
            #region Internal methods

            internal void SetSelectedGridItem (GridItem selectedItem, ComponentPropertyGrid componentGrid)
                {
                // Ignored unless the calling grid is the active one, so a selection change in
                // another grid cannot redirect the menu.
                if (componentGrid != m_multiGrid.LastActiveComponentGrid)
                    return;

                m_selectedGridItem = selectedItem;
                m_componentGrid = componentGrid;
                }

            private void AddStandardMenuItems (TextBox sourceControl)
                {
                // Enable rules: Undo needs an undo step and an editable box; Cut needs a selection
                // and an editable box; Copy needs a selection; Paste needs an editable box; Delete
                // needs text and an editable box; SelectAll needs text.
                Boolean haveSelection = (0 != sourceControl.SelectedText.Length);
                Boolean editable      = !sourceControl.ReadOnly;
                Boolean haveText      = (0 != sourceControl.Text.Length);

                MenuItems.Add (new StandardMenuItem ("Undo", StandardMenuAction.Undo, sourceControl, sourceControl.CanUndo && editable));
                MenuItems.Add (new MenuItem ("-"));

                MenuItems.Add (new StandardMenuItem ("Cut", StandardMenuAction.Cut, sourceControl, haveSelection && editable));
                MenuItems.Add (new StandardMenuItem ("Copy", StandardMenuAction.Copy, sourceControl, haveSelection));
                MenuItems.Add (new StandardMenuItem ("Paste", StandardMenuAction.Paste, sourceControl, editable));
                MenuItems.Add (new StandardMenuItem ("Delete", StandardMenuAction.Delete, sourceControl, haveText && editable));
                MenuItems.Add (new MenuItem ("-"));

                MenuItems.Add (new StandardMenuItem ("SelectAll", StandardMenuAction.SelectAll, sourceControl, haveText));
                }

            #endregion
            }

        internal class StandardMenuItem : MenuItem
            {
            StandardMenuAction      m_action;
            TextBox                 m_sourceControl;

            /// <summary>
            /// The key is looked up as a localized string for the label, and the enabled state is
            /// fixed at construction.
            /// </summary>
            internal StandardMenuItem (String key, StandardMenuAction menuAction, TextBox sourceControl, bool enabled) : base (ECObjects.GetLocalizedString(key))
                {
                m_action = menuAction;
                m_sourceControl = sourceControl;
                this.Enabled = enabled;
                }

            protected override void Dispose(bool disposing)
                {
                if (disposing && null != m_sourceControl)
                    {
                    this.m_sourceControl.Dispose();
                    }

                base.Dispose(disposing);
                }

            protected override void OnClick (EventArgs eventArgs)
                {
                switch (m_action)
                    {
                    case StandardMenuAction.Undo:        m_sourceControl.Undo();             break;
                    case StandardMenuAction.Cut:         m_sourceControl.Cut();              break;
                    case StandardMenuAction.Copy:        m_sourceControl.Copy();             break;
                    case StandardMenuAction.Paste:       m_sourceControl.Paste();            break;
                    // Delete calls TextBox.Clear, which removes all the text; its enable rule
                    // likewise asks only for some text.
                    case StandardMenuAction.Delete:      m_sourceControl.Clear();            break;
                    case StandardMenuAction.SelectAll:   m_sourceControl.SelectAll();        break;
                    default:
                        return;
                    }
                }
            }

        internal class SpecialMenuItem : MenuItem
            {
            private IECContextMenuEntry            m_entry;

            public IECContextMenuEntry IEContextMenuEntry
                {
                get { return m_entry; }
                }

            /// <summary>
            /// Label, enabled and checked state are copied from the entry once; a click calls the
            /// entry's Activated.
            /// </summary>
            internal SpecialMenuItem (IECContextMenuEntry entry) : base (entry.DisplayLabel)
                {
                m_entry = entry;

                Enabled = entry.Enabled;
                Checked = entry.Checked;
                }

            protected override void OnClick (EventArgs e)
                {
                m_entry.Activated ();
                }
            }

        /// <summary>
        /// Numbering starts at 1, so a default value of 0 falls to the default branch of OnClick
        /// and does nothing.
        /// </summary>
        internal enum StandardMenuAction
            {
            Undo = 1,
            Cut,
            Copy,
            Paste,
            Delete,
            SelectAll
            }

        #endregion // MultiGridContextMenu Class

        //------------------------------------------------------------

        #region Creation

        /// <summary>
        /// Creates a MultiPropertyGrid component.
        /// </summary>
        public MultiPropertyGrid (IList objectsToDisplay, int refreshTimeout) : this (objectsToDisplay, null, null, refreshTimeout)
            {
            }

        /// <summary>
        /// Creates a MultiPropertyGrid component.
        /// </summary>
        public MultiPropertyGrid (int refreshTimeout) : this (null, null, null, refreshTimeout)
            {
            }

        /// <summary>
        /// Creates a MultiPropertyGrid component.
        /// </summary>
        public MultiPropertyGrid (IList objectsToDisplayLeft, IList objectsToDisplayRight, string stateFileName, int refreshTimeout)
            {
            // Fields first, then persistence, timer, context menu, layout and services; the
            // settings load and ShowObjects run last because they need the menu and the service
            // container.
            m_stateFileName = stateFileName;
            m_mergeState = false;
            m_lastActiveComponentPropertyGrid = null;
            m_callerSelectedGrid = null;
            m_propertySelectionModeLeft = false;
            m_propertySelectionModeRight = false;
            m_leftObjectDescription = null;
            m_rightObjectDescription = null;
            m_splitterSizingOption = SplitterSizingType.Proportional;

            this.Padding = new Padding(0);

            // Minimum column width of 300 unless ColumnWidth replaces it.
            this.MinimumColumnWidthOverride = DEFAULT_MINIMUM_WIDTH;
            ConfigureParentPersistentSettings();

            // A positive timeout creates a timer that RefreshAllPropertyGrids restarts; zero or
            // negative makes refreshes happen at once.
            if (refreshTimeout > 0)
                {
                m_refreshTimer              = new Timer();
                m_refreshTimer.Interval     = refreshTimeout;
                m_refreshTimer.Tick         += new EventHandler(RefreshTimer_Tick);
                }
            else
                {
                m_refreshTimer = null;
                }

            // The menu starts without a grid; grids supply their selection through
            // SetSelectedGridItem.
            ContextMenu = new MultiGridContextMenu (this, null);
            LayoutPreset = GroupLayoutPreset.SingleColumn;
            m_serviceContainer = new System.ComponentModel.Design.ServiceContainer ();
            // The UI service lets grids ask for extra property-value UI items; the handler
            // registered on it routes every request to PropertyValueUIHandlerDispatcher.
            m_serviceContainer.AddService (typeof(IPropertyValueUIService), new MultiPropertyGridPropertyValueUIService ());
            IPropertyValueUIService pvuiService = m_serviceContainer.GetService (typeof(IPropertyValueUIService)) as IPropertyValueUIService;
            pvuiService.AddPropertyValueUIHandler (new PropertyValueUIHandler (PropertyValueUIHandlerDispatcher));

            LoadAndApplySettings (this.GetCustomPersistentData());

            ShowObjects (objectsToDisplayLeft, objectsToDisplayRight);
            }

        #endregion // Creation

        //------------------------------------------------------------

        #region Private Methods

        //------------------------------------------------------------------------------------
        // @bsimethod
        // Disposes calls base class dispose
        //------------------------------------------------------------------------------------
        protected override void Dispose (bool disposing)
            {
            // Settings are saved while the panels still exist, and the IsDisposed check keeps a
            // second call from saving again.
            if (disposing && !IsDisposed)
                {
                SaveSettings ();

                if (null != this.ContextMenu)
                    {
                    this.ContextMenu.Dispose ();
                    }

                if (m_refreshTimer != null)
                    {
                    m_refreshTimer.Dispose();
                    }
                }

            base.Dispose (disposing);
            }

        //------------------------------------------------------------------------------------
        // @bsimethod
        // Called before the control is displayed so that we can restore our state
        //------------------------------------------------------------------------------------
        protected override void OnHandleCreated(EventArgs eventArgs)
            {
            // Reapplies the saved active grid once the handle exists, before the base handler
            // runs.
            LoadAndApplySettings (GetCustomPersistentData());

            base.OnHandleCreated (eventArgs);
            }

        //------------------------------------------------------------------------------------
        // @bsimethod
        //------------------------------------------------------------------------------------
        internal ComponentPropertyGrid GetNextPropertyGrid (ComponentPropertyGrid current, bool forward)
            {
            // The neighbour is found by panel order; the result is null past either end, for a
            // panel not in the list, or on any failure such as a neighbour that is not a
            // GridPanel. The neighbour's left grid is returned, which may itself be null.
            try
                {
                int currentIndex = GroupPanels.IndexOf ((GroupPanel) current.ParentPanel);
                if (-1 == currentIndex)
                    return null;

                int nextIndex = currentIndex + ((forward) ? 1 : -1);
                if (0 > nextIndex || GroupPanels.Count <= nextIndex)
                    return null;

                return ((GridPanel) GroupPanels[nextIndex]).LeftPropertyGrid;
            }
            catch
            {
                return null;
            }
            }

        //------------------------------------------------------------------
        //
        //------------------------------------------------------------------
        private void RefreshTimer_Tick(Object sender, System.EventArgs eventArgs)
            {
            // Stopping makes each RefreshAllPropertyGrids burst produce a single refresh.
            m_refreshTimer.Stop();
            DoRefresh();
            }

        //------------------------------------------------------------------
        //
        //------------------------------------------------------------------
        internal void DoRefresh()
            {
            // Refreshes the grids of every panel, then reapplies the stored active grid.
            foreach (Control child in Controls)
                {
                GridPanel groupPanel = child as GridPanel;

                if (null != groupPanel)
                    groupPanel.RefreshGrids ();
                }

            LoadAndApplySettings (GetCustomPersistentData());
            }

        // Configures the sizes.  
        private void ConfigureComponent (IList objectsToDisplayLeft, IList objectsToDisplayRight)
            {
            // Collects the panels to keep; with no left list nothing is kept, so every panel is
            // removed below.
            List<GroupPanel> panels = new List<GroupPanel>();

            if (null != objectsToDisplayLeft)
                {
                string[] leftObjNames  = ExtractObjectNames (objectsToDisplayLeft);
                string[] rightObjNames = ExtractObjectNames (objectsToDisplayRight);

                // Each left object pairs with the first right object whose label matches;
                // unmatched left objects get no right side, and right objects without a matching
                // left object are not shown.
                for (int cur = 0; cur < objectsToDisplayLeft.Count; cur++)
                    {
                    int foundIndex = 0;
                    Object curLeft = objectsToDisplayLeft[cur];
                    Object curRight = null;
                    if (null != objectsToDisplayRight)
                        {
                        for (int curRightIdx = 0; curRightIdx < objectsToDisplayRight.Count; curRightIdx++)
                            {
                            if (leftObjNames[cur] == rightObjNames[curRightIdx])
                                {
                                curRight = objectsToDisplayRight[curRightIdx];
                                break;
                                }
                            }
                        }

                    // An existing panel is found by title from index 0; it saves its grid state,
                    // swaps in the objects and reapplies the state, so expansion and selection
                    // survive a reload. With duplicate labels every such object maps to the first
                    // panel of that title.
                    GridPanel foundPanel = FindGridPanelByName (out foundIndex, leftObjNames[cur], 0); // dynamic update should be same length & order, but this is only conventional wisdom
                    if (null != foundPanel)
                        {
                        foundPanel.SaveSettings ();
                        foundPanel.LeftPropertyGridObject = curLeft;
                        foundPanel.RightPropertyGridObject = curRight;
                        foundPanel.LoadAndApplySettings ();
                        }
                    else
                        {
                        // A new panel is wired to the splitter events of each grid it created,
                        // closed unless its object asks to expand, and added to the controls.
                        foundPanel = new GridPanel(curLeft, curRight, this, GetPanelDefaultExpand(curLeft));

                        if (null != foundPanel.LeftPropertyGrid)
                            {
                            foundPanel.LeftPropertyGrid.SplitterPositionStrictReset += ComponentPropertyGrid_SplitterPositionStrictReset;
                            foundPanel.LeftPropertyGrid.SplitterPositionReset += ComponentPropertyGrid_CheckSplitterPositionAndReset;
                            }
                        if (null != foundPanel.RightPropertyGrid)
                            {
                            foundPanel.RightPropertyGrid.SplitterPositionStrictReset += ComponentPropertyGrid_SplitterPositionStrictReset;
                            foundPanel.RightPropertyGrid.SplitterPositionReset += ComponentPropertyGrid_CheckSplitterPositionAndReset;
                            }

                        if (!foundPanel.ShouldExpandByDefault)
                            {
                            foundPanel.DisplayState = GroupDisplayState.Closed; // Just in case it came only as an expanded panel when all others are closed.
                            }

                        Controls.Add(foundPanel);
                        }

                    panels.Add (foundPanel);

                    ECMultiInstancePropertyAdapter.CategoryTypeAdapter obj;

                    // Category adapters learn which grid shows them and give the header its
                    // tooltip; a right-side adapter's description replaces the left one.
                    if (null != (obj = curLeft as ECMultiInstancePropertyAdapter.CategoryTypeAdapter))
                        {
                        obj.PropertyGrid = foundPanel.LeftPropertyGrid;
                        foundPanel.Header.ToolTip = obj.Description;
                        }

                    if (null != (obj = curRight as ECMultiInstancePropertyAdapter.CategoryTypeAdapter))
                        {
                        obj.PropertyGrid = foundPanel.RightPropertyGrid;
                        foundPanel.Header.ToolTip = obj.Description;
                        }

                    foundPanel.Header.ShowToolTip = this.m_showHeaderToolTips;
                    }
                }

            // remove the extra 
            this.SuspendLayout();

            // Panels not kept are hidden, removed and disposed; the index steps back because
            // removal shifts later controls down.
            for (int index = 0; index < Controls.Count; index++)
                {
                GroupPanel control = Controls[index] as GroupPanel;
                if (null != control && false == panels.Contains(control))
                    {
                    control.Visible = false;
                    Controls.Remove (control);

                    control.Dispose ();
                    index--;
                    }
                }

            this.ResumeLayout();
            }

        // Whenever any of the grid panels' property grid's LabelWidth is changed, check all other grids to set the width to fit their labels.
        private void ComponentPropertyGrid_CheckSplitterPositionAndReset(object sender, EventArgs e)
            {
            // Ignored until the control is created and visible, after disposal, and outside the
            // two fit modes.
            if (!Created || !Visible || IsDisposed)
                return;

            switch (SplitterSizingOption)
                {
                case SplitterSizingType.FitLeftColumn:
                case SplitterSizingType.FitLeftColumnRetainSplitterPosition:
                    break;

                default:
                    return;
                }

            // Every grid other than the sender is widened if its own labels need more room; none
            // is narrowed.
            for (int index = 0; index < Controls.Count; index++)
                {
                GridPanel curPanel = Controls[index] as GridPanel;
                if (null != curPanel)
                    {
                    if (null != curPanel.LeftPropertyGrid && curPanel.LeftPropertyGrid != sender)
                        CheckAndResetSplitterPosition (curPanel.LeftPropertyGrid, true);

                    if (null != curPanel.RightPropertyGrid && curPanel.RightPropertyGrid != sender)
                        CheckAndResetSplitterPosition (curPanel.RightPropertyGrid, true);
                    }
                }
            }

        /// <summary>
        /// In label mode the splitter only moves right, to the label fit; in value mode it only
        /// moves left, to the value fit. An unreadable label width leaves the grid alone, and no
        /// events are raised, so one reset does not trigger another.
        /// </summary>
        private static void CheckAndResetSplitterPosition (ComponentPropertyGrid componentPropertyGrid, bool fitLabel)
            {
            int newSplitterPosition = fitLabel
                                           ? componentPropertyGrid.GetLongestVisibleLabelLength ()
                                           : componentPropertyGrid.GetLongestVisibleValueLength ();

            bool resetPosition = false;
            int prevSplitterPosition = 0;

            try
                {
                prevSplitterPosition = componentPropertyGrid.LabelWidth;
                }
            catch (InvalidOperationException)
                {
                return; 
                }

            resetPosition = fitLabel
                                ? (newSplitterPosition > prevSplitterPosition)
                                : (newSplitterPosition < prevSplitterPosition);

            if (resetPosition)
                {
                componentPropertyGrid.SetSplitterPosition (newSplitterPosition, false, false);
                }
            }

        /// <summary>
        /// Aligns every grid to one position: start from the sender's position, raise it to each
        /// grid's label fit, then apply it everywhere without events. Example: a sender at 110 and
        /// grids needing 90, 130 and 100 give 130 for all of them.
        /// </summary>
        private void ComponentPropertyGrid_SplitterPositionStrictReset (object sender, EventArgs e)
            {
            if (!Created || !Visible || IsDisposed)
                return;

            switch (SplitterSizingOption)
                {
                case SplitterSizingType.FitLeftColumn:
                case SplitterSizingType.FitLeftColumnRetainSplitterPosition:
                    break;

                default:
                    return;
                }

            ComponentPropertyGrid senderGrid = sender as ComponentPropertyGrid;
            if (null == senderGrid)
                return;

            int newPosition = senderGrid.SplitterPosition;

            for (int index = 0; index < Controls.Count; index++)
                {
                GridPanel curPanel = Controls[index] as GridPanel;
                if (null != curPanel)
                    {
                    if (null != curPanel.LeftPropertyGrid)
                        newPosition = GetCorrectSplitterPosition (curPanel.LeftPropertyGrid, newPosition, true);

                    if (null != curPanel.RightPropertyGrid)
                        newPosition = GetCorrectSplitterPosition (curPanel.RightPropertyGrid, newPosition, true);
                    }
                }

            for (int index = 0; index < Controls.Count; index++)
                {
                GridPanel curPanel = Controls[index] as GridPanel;
                if (null != curPanel)
                    {
                    if (null != curPanel.LeftPropertyGrid)
                        curPanel.LeftPropertyGrid.SetSplitterPosition (newPosition, false, false);

                    if (null != curPanel.RightPropertyGrid)
                        curPanel.RightPropertyGrid.SetSplitterPosition (newPosition, false, false);
                    }
                }
            }

        /// <summary>
        /// Label mode raises the position to the label fit; value mode lowers it to the value fit.
        /// </summary>
        private static int GetCorrectSplitterPosition (ComponentPropertyGrid grid, int newPosition, bool forLabelColumn)
            {
            if (forLabelColumn)
                {
                int labelColumnMinSplitterPosition = grid.GetLongestVisibleLabelLength();
                newPosition = (newPosition < labelColumnMinSplitterPosition) ? labelColumnMinSplitterPosition : newPosition;
                }
            else
                {
                int valueColumnMaxSplitterPosition = grid.GetLongestVisibleValueLength();
                newPosition = (newPosition > valueColumnMaxSplitterPosition) ? valueColumnMaxSplitterPosition : newPosition;
                }

            return newPosition;
            }

        //be sure to call this if user-controlled persistence settings(MergeState, StateFileName) are changed after construction.
        private void ConfigureParentPersistentSettings ()
            {
            // A name turns panel reordering on and sets the key to "MultiPropertyGrid:" followed
            // by the name; no name turns reordering off and clears the key.
            if (!String.IsNullOrEmpty (StateFileName))
                {
                AllowGroupPanelReordering = true;

                PersistentSettingsKey = String.Format ("MultiPropertyGrid:{0:g}", StateFileName);
                }
            else
                {
                AllowGroupPanelReordering = false;
                PersistentSettingsKey = null;
                }
            }

        //------------------------------------------------------------------------------------
        // @bsimethod
        //------------------------------------------------------------------------------------
        private void LoadAndApplySettings (String settingsString)
            {
            // Only the active grid is restored here, since each panel restores its own grids.
            // Nothing happens for empty data or after a caller chose a grid through
            // SelectGridAndItem.
            if (!String.IsNullOrEmpty (settingsString))
                {
                ECInstanceXmlStringReader reader = new ECInstanceXmlStringReader (Schema, settingsString);

                IECInstance settings = reader.Deserialize ();

                // We don't save GroupPanels' states any more, only the last active ComponentGrid
                if (null == m_callerSelectedGrid)
                    {
                    String selectedGridTitle = ECInstanceHelper.GetInstanceStringValue (settings, "SelectedGrid", null);
                    if (null != selectedGridTitle)
                        {
                        int gridPanelIndex;
                        // The stored title is matched against panel titles, and that panel's left
                        // grid becomes active even if its right grid was active when saved.
                        GridPanel gridPanel = FindGridPanelByName (out gridPanelIndex, selectedGridTitle, 0);
                        if (null != gridPanel)
                            {
                            ComponentPropertyGrid sugPanel = gridPanel.LeftPropertyGrid;
                            LastActiveComponentGrid = sugPanel;
                            }
                        }
                    }

                //individual grid selected items are in their grid panel
                }
            }

        //------------------------------------------------------------------------------------
        // @bsimethod
        //------------------------------------------------------------------------------------
        public void SaveSettings ()
            {
            // Builds a fresh instance each time, recording the active panel's title or null, and
            // stores it as unindented XML through the same stream round trip as
            // GridPanel.SaveSettings.
            IECClass ssClass = Schema.GetClass ("Settings");

            IECInstance settings = ssClass.CreateInstance ();

            settings["SelectedGrid"].StringValue = (null != LastActiveComponentGrid) ? LastActiveComponentGrid.ParentPanel.Title : null;

            XmlWriterSettings xmlSettings = new XmlWriterSettings ();
            xmlSettings.Indent = false;

            using (MemoryStream ms = new MemoryStream ())
            using (XmlWriter xmlWriter = XmlWriter.Create (ms, xmlSettings))
                {
                ECInstanceXmlWriter writer = new ECInstanceXmlWriter ();
                writer.Serialize (xmlWriter, settings);

                ms.Seek (0, SeekOrigin.Begin);
                StreamReader sr = new StreamReader (ms);

                SetCustomPersistentData (sr.ReadToEnd ());
                }
            }

        //------------------------------------------------------------------
        /// <summary>
        /// Extracts names from the Component grid display name properties of the objects
        /// in collection objectCollection
        /// Use this instead of display label to support items not derived from IECNamed.
        /// </summary>
        /// <param name="objectCollection"></param>
        /// <returns>Array of names</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        private String[] ExtractObjectNames (IList objectCollection)
            {
            // Null for a null or empty list; ConfigureComponent never indexes such a result
            // because its loops then run zero times.
            if (null == objectCollection || 0 == objectCollection.Count)
                return null;

            String[] stringArray = new String[objectCollection.Count];
            for (int curObj = 0; curObj < objectCollection.Count; curObj++)
                {
                stringArray[curObj] = GetPanelLabel (objectCollection[curObj]);
                }

            return (stringArray);
            }

        /// <summary>
        /// Linear search by Title from startIndex; index stays -1 and the result is null when
        /// nothing matches.
        /// </summary>
        private GridPanel FindGridPanelByName (out int index, String name, int startIndex)
            {
            index = -1;

            for (int cur = startIndex; cur < Controls.Count; cur++)
                {
                GridPanel curPanel = Controls[cur] as GridPanel;
                if (null != curPanel)
                    {
                    if (name == curPanel.Title)
                        {
                        index = cur;
                        return curPanel;
                        }
                    }
                }

            return null;
            }

        #endregion // Private Methods

        //------------------------------------------------------------

        #region Public API

        //------------------------------------------------------------------------------------
        // @bsimethod
        //------------------------------------------------------------------------------------
        [System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public void SetDescriptions (string leftObjectDescription, string rightObjectDescription)
            {
            // Stored for the two-line header; the renderer reads them through the panel each time
            // it paints.
            m_leftObjectDescription = leftObjectDescription;
            m_rightObjectDescription = rightObjectDescription;

            int count = GroupPanels.Count;
            }

        //------------------------------------------------------------------------------------
        // @bsimethod
        //------------------------------------------------------------------------------------
        public virtual void ShowObjects (IList objectsToDisplayLeft, IList objectsToDisplayRight)
            {
            // Saves the active panel's title before panels change, clears the active grid,
            // rebuilds the panels with layout suspended throughout the control tree, then restores
            // the active grid by title and lays out.
            SaveSettings ();

            LastActiveComponentGrid = null;

            Bentley.UI.Controls.WinForms.ControlUtilities.RecursiveSuspendLayout (this);

            ConfigureComponent (objectsToDisplayLeft, objectsToDisplayRight);

            Bentley.UI.Controls.WinForms.ControlUtilities.RecursiveResumeLayout (this, false);

            LoadAndApplySettings (GetCustomPersistentData());

            PerformLayout ();
            }

        public virtual void ShowObjects (IList objectsToDisplay)
            {
            ShowObjects (objectsToDisplay, null);
            }

        /// <summary>
        /// Visits only the left grid of each GridPanel; a stop from the delegate ends the walk in
        /// that grid only, and the next panel is still visited.
        /// </summary>
        public void TraverseGridItems (TraverseDelegate traverseDelegate)
            {
            foreach (GroupPanel groupPanel in GroupPanels)
                {
                GridPanel gridPanel = groupPanel as GridPanel;
                if (null != gridPanel && null != gridPanel.LeftPropertyGrid)
                    gridPanel.LeftPropertyGrid.TraverseGridItems (traverseDelegate);
                }
            }

        /// <summary>
        /// Hook for derived classes, called when the active grid's selection changes or a grid is
        /// entered; it does nothing here.
        /// </summary>
        [SuppressMessage ("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Doubt that this will become a property in the future.")]
        protected virtual void OnSelectedGridItemChanged (PropertyDescriptor selectedProperty)
            {
            }

        /// <summary>
        /// Selects the item, focuses the grid and makes it both the active and the caller-selected
        /// grid, so saved settings no longer override this choice.
        /// </summary>
        internal void SelectGridAndItem (PropertyGrid propertyGrid, GridItem gridItem)
            {
            propertyGrid.SelectedGridItem = gridItem;
            propertyGrid.Select ();
            ComponentPropertyGrid cpGrid = propertyGrid as ComponentPropertyGrid;
            if (null != cpGrid)
                {
                LastActiveComponentGrid = cpGrid;
                m_callerSelectedGrid = cpGrid;
                }
            }

        /// <summary>
        /// With a timer, each call restarts the interval, so a burst of calls refreshes once after
        /// the last one; without a timer the refresh happens immediately.
        /// </summary>
        public void RefreshAllPropertyGrids ()
            {
            if (m_refreshTimer != null)
                {
                if (m_refreshTimer.Enabled)
                    m_refreshTimer.Stop ();
                m_refreshTimer.Start ();
                }
            else
                {
                DoRefresh ();
                }
            }

        //====================================================================================
        // @bsimethod
        //====================================================================================
        private static void PropertyValueUIHandlerDispatcher (ITypeDescriptorContext context, PropertyDescriptor propDescIn, ArrayList valueUIItemList)
            {
            // Maps the descriptor to its EC property value and, when the property has ExtendType
            // custom attributes, lets the matching extended-type handler add UI items; any missing
            // link returns without adding anything.
            IECPropertyValue pvSelectedValue = ECMultiInstancePropertyAdapter.GetPropertyValueFromPropertyDescriptor (propDescIn);
            if (null == pvSelectedValue)
                return;

            IECProperty selProperty;
            if (null != (selProperty = pvSelectedValue.Property))
                {
                var selCustomAttr = selProperty.GetCustomAttributes ("ExtendType");

                if (null != selCustomAttr)
                    {
                    PropertyValueUIHandler propValueHandler = ECPropertyPane.GetExtendedTypePropertyValueUIHandler (selCustomAttr);
                    if (null != propValueHandler)
                        {
                        propValueHandler (context, propDescIn, valueUIItemList);
                        }
                    }
                }
            }

        /// <summary>
        /// Proportional leaves resizing to the grid; FixedLeftColumn keeps the label width;
        /// FixedRightColumn keeps the value width; FitLeftColumn always fits the labels;
        /// FitLeftColumnRetainSplitterPosition fits until the user sets the splitter by hand.
        /// </summary>
        public enum SplitterSizingType
            {
            Proportional,
            FixedLeftColumn,        
            FixedRightColumn,        
            FitLeftColumn,
            FitLeftColumnRetainSplitterPosition,
            }

        /// <summary>
        /// Called for each top-level grid item; a non-zero return stops the walk in that grid.
        /// </summary>
        public delegate int TraverseDelegate (PropertyGrid propertyGrid, GridItem gridItem);

        #endregion // Public API
        }
    }
