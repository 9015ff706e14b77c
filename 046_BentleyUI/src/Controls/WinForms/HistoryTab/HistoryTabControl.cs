/*
 * Draws a vertical stack of overlapping rounded tabs, one per history entry, where index 0 is the
 * topmost tab and the last entry is the full-height active tab at the bottom. Geometry, paths and
 * string formats for each entry are cached in a dictionary keyed by the entry object and rebuilt
 * as a whole when the client size or TabMinimumWidth changes; paint and hit-test code index that
 * cache directly. Mouse moves hit-test the tabs from last to first to track the hovered tab and
 * whether the pointer is on its popup indicator. Mouse up turns that state into HistoryTabClicked
 * or HistoryTabPopupMenuRequested. While a requested popup promises a close notification, mouse
 * tracking is frozen until OnPopupClosed runs.
 */
using Bentley.UI.Drawing;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms.HistoryTab
{
    /// <summary>
    /// Represents an tab-based history of elements of some arbitrary type.
    /// Unlike a common tab control, an explicit view is not provided to display the history element represented by the active tab.
    /// The current history element (that represented by the last tab) may be obtained using the LastHistoryEntry property.
    /// </summary>
    /// <typeparam name="HistoryEntryType">
    /// The type of history element to be represented by this tab-based history control.
    /// </typeparam>
    public sealed class HistoryTabControl<HistoryEntryType> : UserControl
        where HistoryEntryType : HistoryEntry
    {
        #region Properties

        public int HistoryEntryCount => m_historyEntries.Count;
        /// <summary>
        /// The setter repaints only on an actual change, and Update after Invalidate forces the
        /// repaint to happen now rather than when the message queue next gets to it.
        /// </summary>
        private bool IsMouseOver
        {
            get
            {
                return m_isMouseOver;
            }

            set
            {
                if (value == m_isMouseOver)
                {
                    return;
                }

                m_isMouseOver = value;

                this.Invalidate();
                this.Update();
            }
        }

        /// <summary>
        /// True only after a popup handler set WillBeNotifiedOnClose and until OnPopupClosed runs,
        /// so the hovered tab stays highlighted while its popup is open.
        /// </summary>
        private bool IgnoreMouseTracking => m_isPopupOpen;

        /// <summary>
        /// Zero or negative values are stored as 1, so setting -5 keeps a width of 1. Any change
        /// rebuilds all cached draw data, because tab widths, paths and text bounds all depend on
        /// it.
        /// </summary>
        public int TabMinimumWidth
        {
            get
            {
                return m_tabMinimumWidth;
            }

            set
            {
                if (value == m_tabMinimumWidth)
                {
                    return;
                }

                m_tabMinimumWidth = value;
                if (m_tabMinimumWidth <= 0)
                {
                    m_tabMinimumWidth = 1;
                }
                UpdateCachedHistoryEntryDrawData();

                this.Invalidate();
            }
        }
        #endregion

        #region Constructor/Destructor

        public HistoryTabControl()
        {
            // The control paints everything itself, double buffered and redrawn on resize, and it
            // can never take focus.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor, false);

            m_historyEntries = new List<HistoryEntryType>();

            m_isMouseOver = false;

            m_cachedHistoryEntryDrawData = new Dictionary<HistoryEntryType, HistoryEntryDrawData>();

            m_hoveredTabIndex = null;
            m_isOverPopupIndicatorOfHoveredTab = false;

            m_isPopupOpen = false;
            m_lastPopupOpenedTabIndex = null;

            m_tabMinimumWidth = DEFAULT_TAB_MINIMUM_WIDTH;

            m_mouseDownInProgress = false;

            // ShowAlways lets the truncated-label tooltip appear even when the owning form is not
            // the active window.
            m_toolTipManager = new ToolTip()
            {
                ShowAlways = true,
            };
        }

        protected override void Dispose(bool alsoDisposeManagedResources)
        {
            if (alsoDisposeManagedResources && null != m_toolTipManager)
            {
                m_toolTipManager.Dispose();
            }
            base.Dispose(alsoDisposeManagedResources);
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// A ReadOnlyControlCollection keeps child controls from being added through Controls, so
        /// nothing can cover the custom-painted tabs.
        /// </summary>
        protected override Control.ControlCollection CreateControlsInstance()
        {
            return new ReadOnlyControlCollection(this);
        }

        protected override void OnMouseEnter(EventArgs args)
        {
            base.OnMouseEnter(args);

            if (IgnoreMouseTracking)
            {
                return;
            }

            // Entering afresh forgets the tab whose popup was last opened, so the next click on
            // its indicator opens the popup again instead of being swallowed.
            m_lastPopupOpenedTabIndex = null;
            IsMouseOver = true;
        }

        protected override void OnMouseLeave(EventArgs args)
        {
            base.OnMouseLeave(args);

            // Tooltips are removed even while a popup is open. The hover flag below is left alone
            // in that case, so the highlight survives.
            m_toolTipManager.RemoveAll();

            if (IgnoreMouseTracking)
            {
                return;
            }

            IsMouseOver = false;
        }

        protected override void OnMouseMove(MouseEventArgs args)
        {
            base.OnMouseMove(args);

            if (IgnoreMouseTracking)
            {
                return;
            }

            // The previous hover state is kept so the control repaints only when the hovered tab
            // or the indicator flag actually changes.
            int? oldHoveredTabIndex = m_hoveredTabIndex;
            bool oldIsOverPopupIndicatorOfHoveredTab = m_isOverPopupIndicatorOfHoveredTab;

            m_hoveredTabIndex = null;

            // Tab faces overlap: each is TAB_HEIGHT tall but only TAB_OFFSET below the previous
            // one (24 and 16 at scale 1), and later tabs are painted on top. Scanning from the
            // last tab backwards makes the visually topmost tab win in the 8 pixel overlap.
            for (int tabIndex = m_historyEntries.Count - 1; 0 <= tabIndex; --tabIndex)
            {
                // With the mouse marked as outside, no tab can become hovered, and the index stays
                // null.
                if (IsMouseOver)
                {
                    var tabFaceBounds = m_cachedHistoryEntryDrawData[m_historyEntries[tabIndex]].TabFaceBounds;
                    if (tabFaceBounds.Contains(args.Location))
                    {
                        m_hoveredTabIndex = tabIndex;
                        break;
                    }
                }
            }

            // Tabs without an indicator have Rectangle.Empty bounds, which contain no point, so
            // the flag is false for them.
            m_isOverPopupIndicatorOfHoveredTab = m_hoveredTabIndex.HasValue && m_cachedHistoryEntryDrawData[m_historyEntries[m_hoveredTabIndex.Value]].PopupIndicatorBounds.Contains(args.Location);

            if ((oldHoveredTabIndex != m_hoveredTabIndex) || (oldIsOverPopupIndicatorOfHoveredTab != m_isOverPopupIndicatorOfHoveredTab))
            {
                this.Invalidate();
                this.Update();
            }

            if (m_hoveredTabIndex.HasValue)
            {
                HistoryEntryType hoveredHistoryEntry = m_historyEntries[m_hoveredTabIndex.Value];
                HistoryEntryDrawData hoveredHistoryEntryDrawData = m_cachedHistoryEntryDrawData[hoveredHistoryEntry];

                // The tooltip is shown only over the text area and only when the label's TextWidth
                // exceeds the text box width, which is the case in which DrawString trims the
                // label with an ellipsis.
                bool shouldShowToolTip = hoveredHistoryEntryDrawData.TabFaceTextBounds.Contains(args.Location) && hoveredHistoryEntry.TextWidth > hoveredHistoryEntryDrawData.TabFaceTextBounds.Width;

                // The tooltip is set only when its text differs, so moving within one tab does not
                // restart the tooltip on every mouse move.
                if (shouldShowToolTip && m_toolTipManager.GetToolTip(this) != hoveredHistoryEntry.DisplayLabel)
                {
                    m_toolTipManager.SetToolTip(this, hoveredHistoryEntry.DisplayLabel);
                }
                else if (!shouldShowToolTip)
                {
                    m_toolTipManager.RemoveAll();
                }
            }
            else
            {
                m_toolTipManager.RemoveAll();
            }
        }

        protected override void OnMouseDown(MouseEventArgs args)
        {
            // Discard any click that follows a request to open a popup, as it is associated with the popup closing rather
            // than the opening of a new history tab.
            m_mouseDownInProgress = true;

            // Raising the base event while m_mouseDownInProgress is true lets OnPopupClosed detect
            // a close that happens during this press and skip resetting the tracking state.
            base.OnMouseDown(args);

            m_mouseDownInProgress = false;
        }

        protected override void OnMouseUp(MouseEventArgs args)
        {
            base.OnMouseUp(args);

            // A release with no hovered tab or outside the control drops the popup suppression, so
            // it cannot carry over to a later click.
            if (!m_hoveredTabIndex.HasValue || !IsMouseOver)
            {
                m_lastPopupOpenedTabIndex = null;
                return;
            }

            // Suppression applies to one tab once. For example, if the popup for tab 2 was opened,
            // m_lastPopupOpenedTabIndex is 2, and the next release over tab 2's indicator finds 2
            // == 2, clears it and returns without raising the event. A further click reopens the
            // popup.
            bool shouldProcessPopup = !m_lastPopupOpenedTabIndex.HasValue || (m_lastPopupOpenedTabIndex.Value != m_hoveredTabIndex.Value);

            // The index is cleared on every path past this point, so no more than one release is
            // ever suppressed.
            m_lastPopupOpenedTabIndex = null;

            if (m_isOverPopupIndicatorOfHoveredTab)
            {
                if (shouldProcessPopup)
                {
                    OnHistoryTabPopupMenuRequested(m_hoveredTabIndex.Value, args.Button);
                    return;
                }

                return;
            }

            if (!m_isOverPopupIndicatorOfHoveredTab)
            {
                // Any release over the tab face outside the indicator raises HistoryTabClicked
                // with the tab's index and the mouse buttons, including clicks on the active tab.
                OnHistoryTabClicked(m_hoveredTabIndex.Value, args.Button);
            }
        }

        protected override void OnClientSizeChanged(EventArgs args)
        {
            base.OnClientSizeChanged(args);

            // Every cached bound and path is derived from ClientRectangle, so the whole cache must
            // be rebuilt after a resize.
            UpdateCachedHistoryEntryDrawData();
        }

        protected override void OnPaintBackground(PaintEventArgs args)
        {
            base.OnPaintBackground(args);

            // Note that there is a corner case we do not handle that leaves parts (the lower right corner region up to
            // the width of the active (last) tab) of the control unpainted, leaving remnants of the control having been
            // in a different state. However, we are only using these within our own panel and that panel is normally
            // composed of other components such that the corner case would never arise in our environment.
            args.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);

            // Tabs are painted from first to last so each later tab's fill covers the lower part
            // of the tab above it. The icons, labels and indicator glyphs come later in OnPaint,
            // which runs after this background pass.
            for (int tabIndex = 0; tabIndex < m_historyEntries.Count; ++tabIndex)
            {
                HistoryEntryType historyEntry = m_historyEntries[tabIndex];
                HistoryEntryDrawData drawData = m_cachedHistoryEntryDrawData[historyEntry];

                // Hover is shown only while the mouse is known to be over the control.
                bool isHoveredTab = IsMouseOver && m_hoveredTabIndex.HasValue && m_hoveredTabIndex.Value == tabIndex;
                bool isOverPopupIndicatorOfHoveredTab = isHoveredTab && m_isOverPopupIndicatorOfHoveredTab;

                bool isActiveTab = (tabIndex == (m_historyEntries.Count - 1));

                // Unlike when working with antialiased drawing, for non-antialiased drawing we seem to need to compute
                // the fill path to be closed in a way different from its associated stroke path.
                args.Graphics.SmoothingMode = SmoothingMode.None;
                {
                    Color backgroundColor = Color.Empty;
                    ColorBlend fillColorBlend = null;

                    // The hover look wins over the active look, except when the pointer is on the
                    // indicator. In that case the face keeps its active or inactive blend, and
                    // only the indicator below gets the hover blend.
                    if (isHoveredTab && !isOverPopupIndicatorOfHoveredTab)
                    {
                        backgroundColor = HOVERED_TAB_BACK_COLOR;
                        fillColorBlend = HOVERED_TAB_FILL_BLEND;
                    }
                    else if (isActiveTab)
                    {
                        backgroundColor = ACTIVE_TAB_BACK_COLOR;
                        fillColorBlend = ACTIVE_TAB_FILL_BLEND;
                    }
                    else
                    {
                        backgroundColor = INACTIVE_TAB_BACK_COLOR;
                        fillColorBlend = INACTIVE_TAB_FILL_BLEND;
                    }

                    // The gradient spans only the tab face height, while the fill path runs on
                    // down to the client bottom. Past the face, the blend's final color is used,
                    // which for every blend here is the matching back color.
                    using (Brush tabFaceFill = ColorUtilities.CreateVerticalLinearGradientBrushFromBlend(drawData.TabFaceBounds, fillColorBlend))
                    {
                        args.Graphics.FillPath(tabFaceFill, drawData.FillPath);
                    }
                    using (Brush backgroundFill = new SolidBrush(backgroundColor))
                    {
                        // This band runs from the bottom of this tab's face to the client bottom
                        // across the full width, and the next tab paints over it. The region below
                        // the last tab therefore ends up in the last tab's back color.
                        args.Graphics.FillRectangle(backgroundFill, new Rectangle(ClientRectangle.Left, drawData.TabFaceBounds.Bottom, ClientRectangle.Width, ClientRectangle.Height - drawData.TabFaceBounds.Bottom));
                    }
                }

                // The indicator is refilled over the tab face with its own blend, so it can be
                // highlighted on its own when hovered.
                if (historyEntry.ShowPopupIndicator)
                {
                    ColorBlend popupIndicatorFillColorBlend = null;
                    if (isOverPopupIndicatorOfHoveredTab)
                    {
                        popupIndicatorFillColorBlend = HOVERED_TAB_FILL_BLEND;
                    }
                    else if (isActiveTab)
                    {
                        popupIndicatorFillColorBlend = ACTIVE_TAB_FILL_BLEND;
                    }
                    else
                    {
                        popupIndicatorFillColorBlend = INACTIVE_TAB_FILL_BLEND;
                    }

                    using (Brush popupMenuFill = ColorUtilities.CreateVerticalLinearGradientBrushFromBlend(drawData.TabFaceBounds, popupIndicatorFillColorBlend))
                    {
                        args.Graphics.FillPath(popupMenuFill, drawData.PopupMenuIndicatorFillPath);
                    }
                }

                // Most of these are rectangles, turn them back on.
                args.Graphics.SmoothingMode = SmoothingMode.HighQuality;

                // Draw the outline of the tab face.
                using (Pen outlinePen = new Pen(TAB_STROKE_COLOR, TAB_STROKE_WIDTH))
                {
                    // The stroke path includes the horizontal baseline from the client edges to
                    // the tab sides, so each tab also draws a separator line across the full
                    // width.
                    args.Graphics.DrawPath(outlinePen, drawData.StrokePath);

                    // This insures a long line rather than a collection of indivudual line pieces. A merge should 
                    // theoretically handle this automatically for 1 px wide paths, but it does not seem to.
                    if (isActiveTab)
                    {
                        // Only the active tab needs a bottom edge. On every other tab, that edge
                        // lies under the next tab's face fill.
                        args.Graphics.DrawLine(outlinePen, drawData.TabFaceBounds.Left, drawData.TabFaceBounds.Bottom, drawData.TabFaceBounds.Right, drawData.TabFaceBounds.Bottom);
                    }

                    if (historyEntry.ShowPopupIndicator)
                    {
                        args.Graphics.SmoothingMode = SmoothingMode.None;
                        using (Pen popupBoundaryPen = new Pen(POPUP_INDICATOR_SEPARATOR_COLOR))
                        {
                            // A half-transparent vertical line at the indicator's left edge
                            // separates it from the label area.
                            args.Graphics.DrawLine(popupBoundaryPen, drawData.PopupIndicatorBounds.Left, drawData.PopupIndicatorBounds.Bottom, drawData.PopupIndicatorBounds.Left, drawData.PopupIndicatorBounds.Top);
                        }
                    }
                }
            }
        }

        protected override void OnPaint(PaintEventArgs args)
        {
            base.OnPaint(args);

            for (int tabIndex = 0; tabIndex < m_historyEntries.Count; ++tabIndex)
            {
                HistoryEntryType historyEntry = m_historyEntries[tabIndex];
                HistoryEntryDrawData drawData = m_cachedHistoryEntryDrawData[historyEntry];

                // Only the last tab with a non-null Icon has non-empty icon bounds, so earlier
                // tabs draw text only.
                if (Rectangle.Empty != drawData.TabFaceIconBounds)
                {
                    args.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                    args.Graphics.DrawImage(historyEntry.Icon, drawData.TabFaceIconBounds);
                }

                if (!string.IsNullOrEmpty(historyEntry.DisplayLabel))
                {
                    using (Brush labelBrush = new SolidBrush(FONT_COLOR))
                    {
	                    // GetFont returns a new Font instance on every call, so each one is
	                    // disposed here after drawing.
	                    using (Font font = GetFont())
	                    {
	                        args.Graphics.DrawString(historyEntry.DisplayLabel, font, labelBrush, drawData.TabFaceTextBounds, drawData.TabFaceStringFormat);
	                    }
                    }
                }

                if (historyEntry.ShowPopupIndicator)
                {
                    args.Graphics.SmoothingMode = SmoothingMode.None;

                    // Centers the 7 by 4 pixel glyph in the indicator and pushes it down 1 pixel.
                    // With 24 by 24 bounds, the glyph starts 8 pixels right of and 11 pixels below
                    // the indicator's corner ((24 - 7) / 2 = 8, (24 - 4) / 2 + 1 = 11).
                    int indicatorIconLeft = drawData.PopupIndicatorBounds.Left + ((drawData.PopupIndicatorBounds.Width - 7) / 2);
                    int indicatorIconTop = drawData.PopupIndicatorBounds.Top + ((drawData.PopupIndicatorBounds.Height - 4) / 2) + 1;
                    using (Pen indicatorPen = new Pen(POPUP_INDICATOR_FILL_COLOR))
                    {
                        // Three shrinking rows plus the center column fill a downward-pointing
                        // triangle 7 pixels wide and 4 tall.
                        args.Graphics.DrawLine(indicatorPen, indicatorIconLeft, indicatorIconTop,     indicatorIconLeft + 6, indicatorIconTop);   // (0, 0) -> (6, 0)
                        args.Graphics.DrawLine(indicatorPen, indicatorIconLeft + 1, indicatorIconTop + 1, indicatorIconLeft + 5, indicatorIconTop + 1);   // (1, 1) -> (5, 1)
                        args.Graphics.DrawLine(indicatorPen, indicatorIconLeft + 2, indicatorIconTop + 2, indicatorIconLeft + 4, indicatorIconTop + 2);   // (2, 2) -> (4, 2)
                        args.Graphics.DrawLine(indicatorPen, indicatorIconLeft + 3, indicatorIconTop,     indicatorIconLeft + 3, indicatorIconTop + 3);   // (3, 0) -> (3, 3)
                    }
                }
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// The new entry becomes the last, active tab. Its draw data exists only after the cache is
        /// rebuilt by a client size change or a TabMinimumWidth change, and UpdateClientSize
        /// changes the height for each added entry.
        /// </summary>
        public void PushHistoryEntry(HistoryEntryType historyEntry)
        {
            m_historyEntries.Add(historyEntry);
            UpdateClientSize();
        }

        /// <summary>
        /// Inserting at index 0 shifts the index of every existing tab by one, including the
        /// hovered and last-popup indexes, which are kept as plain numbers.
        /// </summary>
        public void PushHistoryEntryAtHead(HistoryEntryType historyEntry)
        {
            m_historyEntries.Insert(0, historyEntry);
            UpdateClientSize();
        }

        /// <summary>
        /// Removes entries from the end only. Zero is a no-op, and a negative count or one above
        /// HistoryEntryCount throws. For example, with 5 entries and a count of 2, draw data for
        /// indexes 3 and 4 is disposed and then RemoveRange(3, 2) runs.
        /// </summary>
        public void PopHistoryEntries(int numberOfEntriesToRemove)
        {
            if (0 == numberOfEntriesToRemove)
            {
                return;
            }

            if ((0 > numberOfEntriesToRemove) || (numberOfEntriesToRemove > m_historyEntries.Count))
            {
                throw new IndexOutOfRangeException("numberOfEntriesToRemove");
            }

            // Dispose the cached draw data for the entries to be removed.
            for (int tabIndex = (m_historyEntries.Count - numberOfEntriesToRemove); tabIndex < m_historyEntries.Count; ++tabIndex)
            {
                HistoryEntryType historyEntry = m_historyEntries[tabIndex];
                // The cache is keyed by entry object, so an entry pushed twice shares one slot.
                // After the first disposal removes it, this check skips the second occurrence.
                if (m_cachedHistoryEntryDrawData.ContainsKey(historyEntry))
                {
                    m_cachedHistoryEntryDrawData[historyEntry].Dispose();
                    m_cachedHistoryEntryDrawData.Remove(historyEntry);
                }
            }

            m_historyEntries.RemoveRange(m_historyEntries.Count - numberOfEntriesToRemove, numberOfEntriesToRemove);

            UpdateClientSize();
        }

        public HistoryEntryType PopHistoryEntry()
        {
            // The last entry is read before removal. On an empty history, the list indexer throws
            // before anything is removed.
            HistoryEntryType entry = m_historyEntries[m_historyEntries.Count - 1];
            PopHistoryEntries(1);

            return entry;
        }

        public void PopHistoryEntries()
        {
            // Clearing an empty history returns early, so it does not throw.
            if (0 == m_historyEntries.Count)
            {
                return;
            }
            PopHistoryEntries(m_historyEntries.Count);
        }

        public void PopHistoryEntries(HistoryEntryType entryToRemoveAt)
        {
            // IndexOf finds the first matching entry, and that entry is removed together with
            // everything after it. For example, with A, B, C, D and an argument of B (index 1), 4
            // - 1 = 3 entries are popped, leaving A. An entry that is not found throws.
            int indexOfEntryToRemoveAt = m_historyEntries.IndexOf(entryToRemoveAt);

            if (-1 == indexOfEntryToRemoveAt)
            {
                throw new IndexOutOfRangeException("entryToRemoveAt");
            }

            PopHistoryEntries(m_historyEntries.Count - indexOfEntryToRemoveAt);
        }
        
        /// <summary>
        /// Tabs share one width and step right by TAB_INDENT per index. At scale 1, with 3 tabs, a
        /// client width of 400 and a minimum width of 150, tab 0 gets left 4 and width max(150, 400
        /// - (4 + 36)) = 360 at top 0, and tab 2 gets left 36, width 360 and top 32. At a width of
        /// 180, tab 2's left is clamped to min(36, 180 - 150 - 1) = 29 so its 150-pixel face and
        /// stroke still fit.
        /// </summary>
        private Rectangle ComputeTabFaceBounds(int tabIndex)
        {
            int tabItemLeftX = TAB_INITIAL_INDENT + (tabIndex * TAB_INDENT);
            int tabItemRightX = TAB_INITIAL_INDENT + ((m_historyEntries.Count - tabIndex - 1) * TAB_INDENT);

            int tabLeftX = Math.Max(ClientRectangle.Left, Math.Min(ClientRectangle.Left + tabItemLeftX, ClientRectangle.Width - TabMinimumWidth - (int)TAB_STROKE_WIDTH));
            int tabWidth = Math.Max(TabMinimumWidth, ClientRectangle.Width - (tabItemLeftX + tabItemRightX));

            return new Rectangle(tabLeftX, ClientRectangle.Top + (tabIndex * TAB_OFFSET), tabWidth, TAB_HEIGHT);
        }

        private Rectangle ComputeTabFaceIconBounds(int tabIndex, Rectangle tabFaceBounds)
        {
            // Only the active tab gets an icon area, and only when its entry has an Icon.
            // Otherwise Rectangle.Empty tells later steps to skip it.
            if (tabIndex != m_historyEntries.Count - 1 || m_historyEntries[tabIndex].Icon == null)
            {
                return Rectangle.Empty;
            }

            return new Rectangle(tabFaceBounds.Left + TAB_ICON_PADDING.Left, tabFaceBounds.Top + TAB_ICON_PADDING.Top, TAB_ICON_SIZE.Width, TAB_ICON_SIZE.Height);
        }

        private Rectangle ComputePopupIndicatorBounds(int tabIndex, Rectangle tabFaceBounds)
        {
            HistoryEntryType historyEntry = m_historyEntries[tabIndex];
            if (!historyEntry.ShowPopupIndicator)
            {
                return Rectangle.Empty;
            }

            // The indicator sits at the right edge of the face. It is a full TAB_HEIGHT tall on
            // the last tab but only TAB_OFFSET tall on the others, because the next tab covers the
            // rest of their face.
            return new Rectangle(tabFaceBounds.Right - POPUP_INDICATOR_WIDTH, tabFaceBounds.Top, POPUP_INDICATOR_WIDTH, (tabIndex == m_historyEntries.Count - 1) ? TAB_HEIGHT : TAB_OFFSET);
        }

        private Rectangle ComputeTabFaceTextBounds(Rectangle tabFaceBounds, Rectangle tabIconBounds, Rectangle popupMenuIndicatorBounds)
        {
            // With an icon at scale 1, text starts at face left + 4 + 16 - 2 + 4 = left + 22,
            // because the icon's negative right padding pulls the text 2 pixels back toward the
            // icon. Without an icon, it starts at left + 4.
            int textLeft = ((Rectangle.Empty != tabIconBounds) ? (tabIconBounds.Right + TAB_ICON_PADDING.Right + FONT_PADDING.Left) : (tabFaceBounds.Left + FONT_PADDING.Left));
            int textRight = ((Rectangle.Empty != popupMenuIndicatorBounds) ? (popupMenuIndicatorBounds.Left - FONT_PADDING.Right) : (tabFaceBounds.Right - FONT_PADDING.Right));

            // Text also stops FONT_PADDING short of the indicator when there is one, so labels
            // never run under the drop-down glyph.
            return Rectangle.FromLTRB(textLeft, tabFaceBounds.Top + FONT_PADDING.Top, textRight, tabFaceBounds.Bottom - FONT_PADDING.Bottom);
        }

        /// <summary>
        /// Builds an open outline: baseline from the client left, up the left side, a top-left arc,
        /// across the top, a top-right arc, down the right side, then the baseline to the client
        /// right. The baseline pieces are added only when the face does not touch that edge.
        /// </summary>
        private GraphicsPath CreateTabStrokeGraphicsPath(int tabIndex, Rectangle tabFaceRectangle)
        {
            GraphicsPath graphicsPath = new GraphicsPath();

            // The arc's bounding square is twice ARC_RADIUS, so each 90 degree arc spans exactly
            // ARC_RADIUS of the side it rounds.
            int arcDiameter = ARC_RADIUS << 1;

            if (tabFaceRectangle.Left > 0)
            {
                graphicsPath.AddLine(ClientRectangle.Left, tabFaceRectangle.Bottom, tabFaceRectangle.Left, tabFaceRectangle.Bottom);
            }

            graphicsPath.AddLine(tabFaceRectangle.Left,                              tabFaceRectangle.Bottom,             tabFaceRectangle.Left,                           tabFaceRectangle.Top + ARC_RADIUS      );
            graphicsPath.AddArc(tabFaceRectangle.Left,                               tabFaceRectangle.Top,                arcDiameter,                                     arcDiameter,                  180.0f, 90.0f);
            graphicsPath.AddLine(tabFaceRectangle.Left + ARC_RADIUS,                tabFaceRectangle.Top,               tabFaceRectangle.Right - ARC_RADIUS,           tabFaceRectangle.Top                    );
            graphicsPath.AddArc(tabFaceRectangle.Right - arcDiameter,                tabFaceRectangle.Top,                arcDiameter,                                     arcDiameter,                  270.0f, 90.0f);
            graphicsPath.AddLine(tabFaceRectangle.Right,                             tabFaceRectangle.Top + ARC_RADIUS,   tabFaceRectangle.Right,                          tabFaceRectangle.Bottom                 );

            if (tabFaceRectangle.Right < ClientRectangle.Right)
            {
                graphicsPath.AddLine(tabFaceRectangle.Right, tabFaceRectangle.Bottom, ClientRectangle.Right, tabFaceRectangle.Bottom);
            }

            return graphicsPath;
        }

        private GraphicsPath CreateTabFillGraphicsPath(int tabIndex, Rectangle tabFaceRectangle)
        {
            GraphicsPath graphicsPath = CreateTabStrokeGraphicsPath(tabIndex, tabFaceRectangle);

            // The stroke outline is extended down the right client edge and along the client
            // bottom. CloseFigure then returns to the starting point at the left, so the fill
            // covers everything below the tab's outline.
            graphicsPath.AddLine(ClientRectangle.Right, tabFaceRectangle.Bottom,     ClientRectangle.Right, ClientRectangle.Bottom);
            graphicsPath.AddLine(ClientRectangle.Right, ClientRectangle.Bottom,      ClientRectangle.Left,  ClientRectangle.Bottom);

            graphicsPath.CloseFigure();

            return graphicsPath;
        }

        /// <summary>
        /// Traces the indicator as a rectangle whose top-right corner uses the same arc as the tab
        /// face. The gradient fill then follows the tab's rounded corner exactly.
        /// </summary>
        private GraphicsPath CreatePopupMenuIndicatorFillGraphicsPath(Rectangle popupMenuIndicatorRectangle)
        {
            GraphicsPath graphicsPath = new GraphicsPath();

            int arcDiameter = ARC_RADIUS << 1;

            graphicsPath.AddLine(popupMenuIndicatorRectangle.Left,                              popupMenuIndicatorRectangle.Bottom,             popupMenuIndicatorRectangle.Left,                           popupMenuIndicatorRectangle.Top                                         );
            graphicsPath.AddLine(popupMenuIndicatorRectangle.Left,                              popupMenuIndicatorRectangle.Top,                popupMenuIndicatorRectangle.Right - ARC_RADIUS,           popupMenuIndicatorRectangle.Top                                         );
            graphicsPath.AddArc(popupMenuIndicatorRectangle.Right - arcDiameter,                popupMenuIndicatorRectangle.Top,                arcDiameter,                                     arcDiameter,                                       270.0f, 90.0f);
            graphicsPath.AddLine(popupMenuIndicatorRectangle.Right,                             popupMenuIndicatorRectangle.Top + ARC_RADIUS,   popupMenuIndicatorRectangle.Right,                          popupMenuIndicatorRectangle.Bottom                                      );

            graphicsPath.CloseFigure();

            return graphicsPath;
        }

        private StringFormat CreateTabFaceStringFormat(int tabIndex)
        {
            // The shared GenericDefault is cloned so its settings are never changed. The label is
            // vertically centered only on the active tab, and placed near the top on the others,
            // where just TAB_OFFSET of the face is visible. It never wraps and is trimmed with an
            // ellipsis.
            StringFormat tabFaceStringFormat = (StringFormat.GenericDefault.Clone() as StringFormat);
            tabFaceStringFormat.Alignment = StringAlignment.Near;
            tabFaceStringFormat.LineAlignment = ((tabIndex == m_historyEntries.Count - 1) ? StringAlignment.Center : StringAlignment.Near);
            tabFaceStringFormat.FormatFlags |= StringFormatFlags.NoWrap;
            tabFaceStringFormat.Trimming = StringTrimming.EllipsisCharacter;

            return tabFaceStringFormat;
        }

        /// <summary>
        /// An existing draw data object for the entry is reused. The order of assignments matters:
        /// face bounds come first, the icon and indicator bounds are derived from them, and text
        /// bounds need all three. If an entry appears twice, the later index overwrites the shared
        /// object's fields.
        /// </summary>
        private void UpdateCachedHistoryEntryDrawData(int historyEntryIndex)
        {
            HistoryEntryType historyEntry = m_historyEntries[historyEntryIndex];
            HistoryEntryDrawData historyEntryDrawData = null;

            if (!m_cachedHistoryEntryDrawData.ContainsKey(historyEntry))
            {
                m_cachedHistoryEntryDrawData.Add(historyEntry, historyEntryDrawData = new HistoryEntryDrawData());
            }
            else
            {
                historyEntryDrawData = m_cachedHistoryEntryDrawData[historyEntry];
            }

            historyEntryDrawData.TabFaceBounds = ComputeTabFaceBounds(historyEntryIndex);
            historyEntryDrawData.TabFaceIconBounds = ComputeTabFaceIconBounds(historyEntryIndex, historyEntryDrawData.TabFaceBounds);
            historyEntryDrawData.PopupIndicatorBounds = ComputePopupIndicatorBounds(historyEntryIndex, historyEntryDrawData.TabFaceBounds);
            historyEntryDrawData.TabFaceTextBounds = ComputeTabFaceTextBounds(historyEntryDrawData.TabFaceBounds, historyEntryDrawData.TabFaceIconBounds, historyEntryDrawData.PopupIndicatorBounds);
            historyEntryDrawData.StrokePath = CreateTabStrokeGraphicsPath(historyEntryIndex, historyEntryDrawData.TabFaceBounds);
            historyEntryDrawData.FillPath = CreateTabFillGraphicsPath(historyEntryIndex, historyEntryDrawData.TabFaceBounds);
            historyEntryDrawData.PopupMenuIndicatorFillPath = (Rectangle.Empty != historyEntryDrawData.PopupIndicatorBounds) ? CreatePopupMenuIndicatorFillGraphicsPath(historyEntryDrawData.PopupIndicatorBounds) : null;
            historyEntryDrawData.TabFaceStringFormat = CreateTabFaceStringFormat(historyEntryIndex);
        }

        private void UpdateCachedHistoryEntryDrawData()
        {
            // All old draw data is disposed before the cache is cleared, so any reference to
            // earlier draw data objects is stale after this call.
            foreach (HistoryEntryDrawData drawData in m_cachedHistoryEntryDrawData.Values)
            {
                drawData.Dispose();
            }
            m_cachedHistoryEntryDrawData.Clear();

            for (int historyEntryIndex = 0; historyEntryIndex < m_historyEntries.Count; ++historyEntryIndex)
            {
                UpdateCachedHistoryEntryDrawData(historyEntryIndex);
            }
        }

        private void OnHistoryTabClicked(int historyEntryIndex, MouseButtons mouseButtons)
        {
            // Copying the event to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            HistoryTabClickedDelegate<HistoryEntryType> handlers = HistoryTabClicked;
            if (null == handlers)
            {
                return;
            }

            handlers(this, new HistoryTabClickedEventArgs<HistoryEntryType>(historyEntryIndex, m_historyEntries[historyEntryIndex], mouseButtons));
        }

        private void OnHistoryTabPopupMenuRequested(int historyEntryIndex, MouseButtons mouseButtons)
        {
            HistoryTabPopupMenuRequestedDelegate<HistoryEntryType> handlers = HistoryTabPopupMenuRequested;
            if (null == handlers)
            {
                return;
            }

            // Both bounds come from the cache in client coordinates and are converted to screen
            // coordinates for the event below.
            Rectangle tabFaceBounds = m_cachedHistoryEntryDrawData[m_historyEntries[historyEntryIndex]].TabFaceBounds;
            Rectangle popupIndicatorBounds = m_cachedHistoryEntryDrawData[m_historyEntries[historyEntryIndex]].PopupIndicatorBounds;

            // As the client area of the control is client area inset inward the width of left and right stroke lines
            // to the extent of the stroke weight, the tab bounds are returned with their widths also inset. Return
            // these same bounds to the requester with their widths expanded to account for this offset.
            tabFaceBounds.Width += (int)TAB_STROKE_WIDTH;
            popupIndicatorBounds.Width += (int)TAB_STROKE_WIDTH;

            // The height differs for non-active tabs vs. the active tab, so if not the active tab, expand its height to
            // match the standard tab height of the active tab.
            if (historyEntryIndex != (m_historyEntries.Count - 1))
            {
                tabFaceBounds.Height = TAB_OFFSET;
                popupIndicatorBounds.Height = TAB_OFFSET;
            }

            // OnPopupClosed is handed to the requester as the close callback. It only takes effect
            // if a handler sets WillBeNotifiedOnClose.
            HistoryTabPopupMenuRequestedEventArgs<HistoryEntryType> eventArgs = new HistoryTabPopupMenuRequestedEventArgs<HistoryEntryType>(historyEntryIndex, m_historyEntries[historyEntryIndex], mouseButtons, OnPopupClosed, RectangleToScreen(tabFaceBounds), RectangleToScreen(popupIndicatorBounds));
            handlers(this, eventArgs);

            // Mouse tracking is frozen only when a handler promises to call back on close.
            // Otherwise, hover tracking carries on as usual.
            if (eventArgs.WillBeNotifiedOnClose)
            {
                m_lastPopupOpenedTabIndex = m_hoveredTabIndex;
                m_isPopupOpen = true;
            }
        }

        private void OnPopupClosed(object sender, EventArgs args)
        {
            m_isPopupOpen = false;

            // When the close arrives while OnMouseDown is running, this reset is skipped.
            // m_lastPopupOpenedTabIndex then survives to the following OnMouseUp, which refuses to
            // reopen the same tab's popup.
            if (!m_mouseDownInProgress)
            {
                ResetMouseTrackingDataAndRefresh();
            }
        }

        private void ResetMouseTrackingDataAndRefresh()
        {
            // Mark as no longer hovering and no longer over a popup indicator just in case the mouse does not
            // subsequently move to trigger an update of these flags.
            m_hoveredTabIndex = null;
            m_isOverPopupIndicatorOfHoveredTab = false;

            // If the last popup was triggered by a mouse down, note that we must also assume that the mouse might not
            // have an associated mouse release to reset this flag.
            m_lastPopupOpenedTabIndex = null;

            // Refresh the tab display to be in accord with the current mouse location.
            this.Invalidate();
            this.Update();
        }

        /// <summary>
        /// At scale 1 with 3 entries, the height becomes 24 + 16 * 2 + 1 = 57. With no entries it
        /// collapses to 0, and the width is never changed.
        /// </summary>
        private void UpdateClientSize()
        {
            // Set the control's minimum height, so that we can tell if more than a bottom level tab is available
            if (0 == m_historyEntries.Count)
            {
                ClientSize = new Size(ClientSize.Width, 0);
            }
            else
            {
                // Need one extra pixel to draw the bottom level tab
                ClientSize = new Size(ClientSize.Width, TAB_HEIGHT + (TAB_OFFSET * (m_historyEntries.Count - 1)) + 1);
            }
        }
        #endregion

        /// <summary>
        /// The shared font is created once, using Verdana, and falls back to the default control
        /// font's family if construction throws. Callers get a fresh copy each time and must
        /// dispose it.
        /// </summary>
        private static Font GetFont()
        {
            if (s_font == null)
            {
                try
                {
                    s_font = new Font(FONT_NAME, FONT_SIZE);
                }
                catch
                {
                    s_font = new Font(ControlDefaults.Font.Name, FONT_SIZE);
                }
            }

            return new Font(s_font, s_font.Style);
        }

        /// <summary>
        /// Measures with the same font that OnPaint uses for labels, returning the width in pixels
        /// from TextRenderer.
        /// </summary>
        internal static int ComputeWidthOfTabFaceText(string text)
        {
            using (Font font = GetFont())
            {
                return TextRenderer.MeasureText(text, font).Width;
            }
        }

        #region Constants

        /// <summary>
        /// Pixel sizes are scaled by ControlDefaults.DpiScaleFactor and truncated to int, so at a
        /// scale of 1.5 the arc radius becomes 6.
        /// </summary>
        private static readonly int ARC_RADIUS = (int)(ControlDefaults.DpiScaleFactor * 4.0);
        private static readonly int DEFAULT_TAB_MINIMUM_WIDTH = (int)(ControlDefaults.DpiScaleFactor * 150.0);

        private static readonly int TAB_INITIAL_INDENT = (int)(ControlDefaults.DpiScaleFactor * 4.0);
        private static readonly int TAB_INDENT = (int)(ControlDefaults.DpiScaleFactor * 16.0);
        private static readonly int TAB_HEIGHT = (int)(ControlDefaults.DpiScaleFactor * 24.0);
        private static readonly int TAB_OFFSET = (int)(ControlDefaults.DpiScaleFactor * 16.0);

        private static readonly Size TAB_ICON_SIZE = new Size((int)(ControlDefaults.DpiScaleFactor * 16.0), (int)(ControlDefaults.DpiScaleFactor * 16.0));
        /// <summary>
        /// The top padding centers the icon in the tab height and then adds 1. At scale 1 that is
        /// ((24 - 16) &gt;&gt; 1) + 1 = 5. Static readonly fields initialize in declaration order,
        /// so TAB_HEIGHT and TAB_ICON_SIZE must stay declared above this line.
        /// </summary>
        private static readonly Padding TAB_ICON_PADDING = new Padding(4, ((TAB_HEIGHT - TAB_ICON_SIZE.Height) >> 1) + 1 /* Bias up */, -2, 2);

        private const string FONT_NAME = "Verdana";
        private static readonly float FONT_SIZE = 8.0f;
        private static readonly Color FONT_COLOR = SystemColors.ControlText;
        /// <summary>
        /// Created lazily by GetFont and kept for the life of the process as the template for every
        /// label font.
        /// </summary>
        private static Font s_font = null;

        private static readonly Padding FONT_PADDING = new Padding(4, 2, 2, 2);

        private static readonly Color ACTIVE_TAB_BACK_COLOR = SystemColors.ControlLightLight;
        private static readonly Color INACTIVE_TAB_BACK_COLOR = SystemColors.Control;
        /// <summary>
        /// A hovered tab's body uses the same background color as the active tab.
        /// </summary>
        private static readonly Color HOVERED_TAB_BACK_COLOR = ACTIVE_TAB_BACK_COLOR;

        /// <summary>
        /// These blends read the back color fields above during static initialization, so those
        /// fields must remain declared earlier in the class.
        /// </summary>
        private static readonly ColorBlend ACTIVE_TAB_FILL_BLEND = CreateActiveTabFaceFillColorBlend();
        private static readonly ColorBlend INACTIVE_TAB_FILL_BLEND = CreateInactiveTabFaceFillColorBlend();
        private static readonly ColorBlend HOVERED_TAB_FILL_BLEND = CreateHoveredTabFaceFillColorBlend();
        private const float TAB_STROKE_WIDTH = 1.0f;
        private static readonly Color TAB_STROKE_COLOR = SystemColors.ControlDarkDark;

        private static readonly int POPUP_INDICATOR_WIDTH = (int)(ControlDefaults.DpiScaleFactor * 24.0);
        private static readonly Color POPUP_INDICATOR_FILL_COLOR = SystemColors.ControlText;
        /// <summary>
        /// The separator is the stroke color at half opacity, which keeps it fainter than the tab
        /// outline.
        /// </summary>
        private static readonly Color POPUP_INDICATOR_SEPARATOR_COLOR = Color.FromArgb(128, TAB_STROKE_COLOR);

        /// <summary>
        /// A thin highlight band over the top 10% of the face fades into the active back color,
        /// which fills the rest.
        /// </summary>
        private static ColorBlend CreateActiveTabFaceFillColorBlend()
        {
            ColorBlend colorBlend = new ColorBlend(3);

            colorBlend.Positions[0] = 0.0f;
            colorBlend.Colors[0] = BentleyProfessionalColorTable.SharedInstance.HoveredTabGradientBegin;

            colorBlend.Positions[1] = 0.1f;
            colorBlend.Colors[1] = ACTIVE_TAB_BACK_COLOR;

            colorBlend.Positions[2] = 1.0f;
            colorBlend.Colors[2] = ACTIVE_TAB_BACK_COLOR;

            return colorBlend;
        }

        /// <summary>
        /// Inactive tabs use a darker band over the top 15% of the face, fading into the normal
        /// control color.
        /// </summary>
        private static ColorBlend CreateInactiveTabFaceFillColorBlend()
        {
            ColorBlend colorBlend = new ColorBlend(3);

            colorBlend.Positions[0] = 0.0f;
            colorBlend.Colors[0] = SystemColors.ControlDark;

            colorBlend.Positions[1] = 0.15f;
            colorBlend.Colors[1] = INACTIVE_TAB_BACK_COLOR;

            colorBlend.Positions[2] = 1.0f;
            colorBlend.Colors[2] = INACTIVE_TAB_BACK_COLOR;

            return colorBlend;
        }

        /// <summary>
        /// Uses the same highlight start as the active blend, but with the 15% band depth of
        /// inactive tabs.
        /// </summary>
        private static ColorBlend CreateHoveredTabFaceFillColorBlend()
        {
            ColorBlend colorBlend = new ColorBlend(3);

            colorBlend.Positions[0] = 0.0f;
            colorBlend.Colors[0] = BentleyProfessionalColorTable.SharedInstance.HoveredTabGradientBegin;

            colorBlend.Positions[1] = 0.15f;
            colorBlend.Colors[1] = HOVERED_TAB_BACK_COLOR;

            colorBlend.Positions[2] = 1.0f;
            colorBlend.Colors[2] = HOVERED_TAB_BACK_COLOR;

            return colorBlend;
        }
        #endregion

        #region Data

        /// <summary>
        /// Ordered from oldest at index 0, the topmost tab, to newest at the end, which is the
        /// active tab.
        /// </summary>
        private List<HistoryEntryType> m_historyEntries;
        private bool m_isMouseOver;
        /// <summary>
        /// Keyed by entry object, so the same entry at two indexes shares one draw data object.
        /// </summary>
        private Dictionary<HistoryEntryType, HistoryEntryDrawData> m_cachedHistoryEntryDrawData;
        /// <summary>
        /// Null when the pointer is over no tab, or while the mouse is marked as outside.
        /// </summary>
        private int? m_hoveredTabIndex;
        private bool m_isOverPopupIndicatorOfHoveredTab;
        private bool m_isPopupOpen;
        /// <summary>
        /// Index of the tab whose popup was opened with close notification, used to skip one
        /// reopening click on that tab.
        /// </summary>
        private int? m_lastPopupOpenedTabIndex;
        private ToolTip m_toolTipManager;
        private int m_tabMinimumWidth;
        private bool m_mouseDownInProgress;
        #endregion

        #region Events

        /// <summary>
        /// Raised on mouse up over a tab face outside the popup indicator.
        /// </summary>
        public event HistoryTabClickedDelegate<HistoryEntryType> HistoryTabClicked;
        public event HistoryTabPopupMenuRequestedDelegate<HistoryEntryType> HistoryTabPopupMenuRequested;
        #endregion
    }
}
