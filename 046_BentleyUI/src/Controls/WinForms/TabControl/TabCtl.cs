/*
 * Draws and hit-tests a strip of tabs, with a row of up to four arrow cells that scroll which tabs
 * are shown. Tabs live in m_oTabs. UpdateAreas splits the client rectangle into m_SBArea and
 * m_TabsArea; EnsureFirst or EnsureLast then picks the index window m_nFirstIndex..m_nLastIndex
 * that fits the tabs width, and UpdateVisibleTabs lays those tabs out into m_aVisible. OnPaint
 * draws from m_aVisible, painting the active tab last, optionally through an off-screen buffer.
 * Mouse handlers track the hot tab, pressed SB value and active tab in fields, raise TabChange,
 * TabDrag, SBClick and TabClosed, and repaint when something changed; most setters relayout only
 * while AutoUpdate is on.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Bentley.UI.Properties;

namespace Bentley.UI.Controls.WinForms.TabControl
{
	// Visual Studio TabControl
	[DefaultEvent("TabChange")]
	public class TabCtl : System.Windows.Forms.Control
	{
		#region Data members
		// Private/Protected Fields
		protected short m_nTopMargin		= 0;
		/// <summary>
		/// Defaults to 2 because the default direction is Top; ShouldPersistBottomMargin and
		/// ResetBottomMargin use 2 for Top and 0 for Bottom, and the Direction setter swaps the top
		/// and bottom margins.
		/// </summary>
		protected short m_nBottomMargin		= 2;
		protected short m_nLeftMargin		= 0;
		protected short m_nRightMargin		= 0;
		protected short m_nHorLineWidth		= 1;
		protected short m_nTabSpacing		= 0;
		/// <summary>
		/// Pixel gap before the first laid-out tab: EnsureFirst and EnsureLast subtract it from the
		/// usable width, and UpdateVisibleTabs adds it to the starting X.
		/// </summary>
		protected short m_nInitTabSpace		= 3;
		protected Tabs m_oTabs;
		/// <summary>
		/// When non-null, OnPaint draws into this buffer and copies it to the screen in one step;
		/// the DoubleBuffer property creates or disposes it.
		/// </summary>
		protected GraphicsBuffer m_oBuffer;

		/// <summary>
		/// Gates relayout and repaint in setters; the TabStyle and Direction setters clear it while
		/// they call other setters, so only one Refresh runs at the end.
		/// </summary>
		protected bool m_bAutoUpdate		= true;
		protected SBPos m_nSBPosition		= SBPos.Left;
		protected bool m_bHorLine			= true;
		protected System.Drawing.Color m_HorLineColor
											= System.Drawing.Color.Black;

		// colors
		protected System.Drawing.Color m_SBHotFore	= System.Drawing.Color.Blue;
		protected System.Drawing.Color m_SBFore		= System.Drawing.Color.Black;
		protected System.Drawing.Color m_SBDisableFore
													= System.Drawing.Color.DarkGray;

		protected System.Drawing.Color m_SBHotBack	= System.Drawing.SystemColors.Control;
		protected System.Drawing.Color m_SBBack		= System.Drawing.SystemColors.Control;
		protected System.Drawing.Color m_SBDisableBack
													= System.Drawing.SystemColors.Control;
		protected System.Drawing.Color m_SepColor	= System.Drawing.Color.DarkGray;

		/// <summary>
		/// Width of one SB cell; m_SBArea is this width times the number of flags set in
		/// m_nSBVisible.
		/// </summary>
		protected short m_nSBWidth					= (short)System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
		/// <summary>
		/// Combined flags; UpdateAreas, OnDraAllSB and SBHitTest each test First, Prev, Next and
		/// Last separately with a bitwise AND, always in that order.
		/// </summary>
		protected SB m_nSBVisible					= SB.All;

		protected System.Windows.Forms.Border3DStyle m_SBBorder
													= Border3DStyle.Adjust;
		protected System.Windows.Forms.Border3DStyle m_SBABorder
													= Border3DStyle.SunkenOuter;
		protected System.Windows.Forms.Border3DStyle m_SBHBorder
													= Border3DStyle.RaisedInner;
		protected System.Windows.Forms.Border3DStyle m_Border
													= Border3DStyle.SunkenOuter;

		internal TabStyle m_nTabStyle				= TabStyle.VisualStudio;
		internal ImageList m_ImageList				= null;
		internal ImageList m_HotImageList			= null;
		internal TabDirection m_nDirection			= TabDirection.Top;

		protected Cursor m_HotCursor				= Cursors.Hand;
		protected Cursor m_Cursor					= Cursors.Default;
		protected Cursor m_SBCursor					= Cursors.Hand;

		protected System.Drawing.Rectangle m_TabsArea;
		protected System.Drawing.Rectangle m_SBArea;

		/// <summary>
		/// Tabs currently laid out, in paint order; when m_bReverseZOrder is set the list runs from
		/// the highest index down, so lower-index tabs are painted over their right neighbours.
		/// </summary>
		protected System.Collections.ArrayList m_aVisible;
		protected int m_nVisibleCount= 0;
		/// <summary>
		/// Both indexes point into m_oTabs.m_List, which also holds tabs whose Visible flag is
		/// false; UpdateVisibleTabs skips those inside the window.
		/// </summary>
		protected int m_nFirstIndex	= 0;
		protected int m_nLastIndex	= 0;
		/// <summary>
		/// True when the tab at m_nLastIndex fits the tabs area; false means it is cut off at the
		/// right edge.
		/// </summary>
		protected bool m_bLastFullyVisible	= false;
		/// <summary>
		/// Whether the window starts at the first Visible tab; OnDrawSB draws First and Prev in the
		/// disabled colors while it is set.
		/// </summary>
		protected bool m_bFirstVisible		= true;
		/// <summary>
		/// Set only when the window ends at the last Visible tab and that tab is fully shown; Next
		/// and Last are then disabled for drawing and for presses.
		/// </summary>
		protected bool m_bLastVisible		= false;

		protected bool m_bReverseZOrder	= true;

		/// <summary>
		/// Tab under the pointer, holding the Hot state; UpdateHot moves or clears it.
		/// </summary>
		protected Tab m_oHTab		= null;
		/// <summary>
		/// Active tab, drawn last so it overlaps its neighbours; it is also hit-tested first.
		/// </summary>
		protected Tab m_oATab		= null;
		protected bool m_tabDragActive= false;
		/// <summary>
		/// SB value under the pointer, or SB.None when the pointer is over the tabs or outside the
		/// control.
		/// </summary>
		protected SB m_nSB			= SB.None;
		/// <summary>
		/// SB value pressed between mouse down and mouse up; while it is set OnMouseMove does
		/// nothing, so hot tracking is frozen during the press.
		/// </summary>
		protected SB m_nDSB			= SB.None;
		protected System.Drawing.Pen m_oSepPen = null;

		// ToolTip
		protected System.Windows.Forms.ToolTip m_toolTip	= null;

		// ClosedIcon
		private System.Windows.Forms.ToolTip m_toolTipClose	= null;
		/// <summary>
		/// Tab whose close-icon tooltip text is currently set, so the text is assigned only once
		/// per tab while the pointer stays on its close icon.
		/// </summary>
		private Tab m_tabToolTip							= null;
		#endregion Data members

		#region Constructors
		// Constructor
		public TabCtl()
		{
			// Set control styles
			this.SetStyle(ControlStyles.Opaque | ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.Selectable, false);

			// Both collections must exist before any layout call, because UpdateVisibleTabs and
			// the Tabs collection both reach back into this control.
			m_aVisible = new ArrayList();
			m_oTabs = new Tabs(this);

			m_oSepPen = new System.Drawing.Pen(System.Drawing.Color.DarkGray, 1.0f);

			m_oBuffer = new GraphicsBuffer();

			// Same color as ResetBackColor restores.
			this.BackColor = System.Drawing.Color.FromArgb( 247, 243, 233 );

			// Set control styles
			this.SetStyle(ControlStyles.Opaque | ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.Selectable, false);

			// Separate tooltip used only for the close icon, independent of the ParentToolTip
			// supplied by the caller.
			m_toolTipClose = new ToolTip();
		}
		#endregion Constructors

		// Events
		public event SBClickEventHandler SBClick;
		public event TabChangeEventHandler TabChange;
		public event TabDragEventHandler TabDrag;
		public event TabClosedEventHandler TabClosed;

		#region Virtual methods
		// Virtual methods
		protected virtual void OnTabClosed(Tab tab)
		{
			// Raised from OnMouseUp after Tab.Close, so handlers see the tab after it was closed.
			if (TabClosed != null)
			{
				TabClosedEventArgs e= new TabClosedEventArgs(tab);
				TabClosed(this, e);
			}
		}

		/// <summary>
		/// Returns true only when a handler set Cancel, and callers then keep the current active
		/// tab; with no handler it returns false, so the change goes ahead. The event args receive
		/// the previous tab first.
		/// </summary>
		protected virtual bool OnTabChange(Tab oTab, Tab oPrevTab)
		{
			if (TabChange != null)
			{
				TabChangeEventArgs e = new TabChangeEventArgs(oPrevTab, oTab);			
				TabChange(this, e);
				return e.Cancel;
			}
			return false;
		}
		/// <summary>
		/// A true result makes ClickScrollButton return before any scrolling.
		/// </summary>
		protected virtual bool OnSBClick(SB nSB)
		{
			if (SBClick != null)
			{
				SBClickEventArgs e = new SBClickEventArgs(nSB);			
				SBClick(this, e);
				return e.Cancel;
			}
			return false;
		}
		/// <summary>
		/// Raised from OnMouseUp when the button is released over a tab other than the active one;
		/// the result only decides whether the control repaints.
		/// </summary>
		protected virtual bool OnTabDrag(Tab oTab, Tab oPrevTab)
		{
			if (TabDrag != null)
			{
				TabDragEventArgs e = new TabDragEventArgs(oPrevTab, oTab);			
				TabDrag(this, e);
				return e.Cancel;
			}
			return false;
		}
		// Paint logic
		protected override void OnPaint(PaintEventArgs e)
		{
			// Draw to buffer if enable
			Graphics g;
			// The buffer is requested at the full client size, so everything drawn below goes into
			// it, and it is copied to e.Graphics at the end.
			if (m_oBuffer != null)
				g = m_oBuffer.RequestBuffer(e.Graphics, this.ClientRectangle.Width,
					this.ClientRectangle.Height);
			else
				g = e.Graphics;

			// draw
			this.OnDrawBackground(g);

			if(m_bHorLine)
				this.OnDrawHorizontalLine(g);

			// Index of the nearest Visible tab before the active one; that tab gets no separator,
			// so no line is drawn against the active tab. With the active tab at index 4 and index
			// 3 hidden, nPrev is 2. With no active tab it is -1, which matches no index, and
			// GetPrevVisible(-1) also returns -1.
			int nPrev = m_oATab == null ? -1 : GetPrevVisible(m_oATab.Index - 1);
			// The active tab is skipped here and drawn after the loop, so it paints over
			// neighbours that overlap it when TabSpacing is negative.
			foreach( Tab oTab in m_aVisible )
			{
				if( oTab != m_oATab )
				{
					oTab.DrawTab( g );
					if( m_oSepPen != null && nPrev != oTab.Index &&
						oTab.Style == TabStyle.VisualStudio )
					{
						this.OnDrawSeparator( g, oTab );
					}	
				}
			}

			// Draw active tab
			if( m_oATab != null )
				m_oATab.DrawTab( g );

			// draw SB
			this.OnDraAllSB( g );
			
			// draw border
			this.OnDrawBorder(g);

			// Copy buffer if autobuffering is enable
			if (g != e.Graphics)
				m_oBuffer.PaintBuffer( e.Graphics, 0, 0);
		}
		/// <summary>
		/// Recomputes the areas for the new size, then relays out from the same first index; any
		/// exception from the relayout is swallowed, so a resize never throws.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			this.UpdateAreas();
			try
			{
				this.EnsureFirst(m_nFirstIndex);
			}
			catch{}
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			// If SB is pressed do nothing
			if( m_nDSB != SB.None ) 
				return;

			bool bUpdate = false;

			// Check SB Hot Rect
			SB nSB = this.SBHitTest(e.X, e.Y);
			// Moving onto an SB cell clears the hot tab, so a tab and a cell are never hot at the
			// same time.
			if( nSB != m_nSB )
			{
				m_nSB = nSB;
				if( nSB != SB.None )
					UpdateHot();

				bUpdate = true;
			}

			// Check Tab Hot rect
			if( m_nSB == SB.None )
			{
				// Tab hot tracking runs only while the pointer is not over a cell.
				if( UpdateHot(e.X, e.Y))
					bUpdate = true;
			}

			// The cursor is SizeAll while a drag is active; otherwise it is m_SBCursor over a
			// cell, the hot-tab cursor over a tab, and m_Cursor elsewhere.
			if (true == m_tabDragActive)
				Cursor = System.Windows.Forms.Cursors.SizeAll;
			else
			{
				// Update cursor shape
				Cursor nNewCursor = m_nSB != SB.None ? m_SBCursor :
					m_oHTab != null ? m_HotCursor : m_Cursor;
				if (Cursor != nNewCursor)
					Cursor = nNewCursor;
			}
			// The parent tooltip text is reassigned only when the hot state changed, not on every
			// move.
			if (null != m_toolTip)
			{
				if (null != HotTab)
				{
					if (bUpdate)
						m_toolTip.SetToolTip(this, HotTab.ToolTipText);
				}
			}

			// The close-icon tooltip is set when the pointer enters a tab's close icon and is
			// cleared and hidden as soon as it leaves.
			if ((null != HotTab) && (true == HotTab.HitTestCloseIcon(new Point(e.X, e.Y))))
			{
				if (m_tabToolTip != HotTab)
				{
					m_toolTipClose.SetToolTip(this, Resources.Close);
					m_tabToolTip = HotTab;
				}
			}
			else
			{
				m_toolTipClose.SetToolTip(this, string.Empty);
				m_toolTipClose.Hide(this);
				m_tabToolTip = null;
			}

			// Any hot change repaints the whole control; otherwise a hot tab that shows a close
			// icon is still repainted on every move.
			if( bUpdate)
				this.Invalidate();
			else
			{
				if (null != HotTab)
				{
					if (HotTab.ShowCloseIcon)
						HotTab.Invalidate();
				}
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			// Presses on First or Prev are ignored only when the window already starts at the
			// first Visible tab and its last tab is fully shown; presses on Next or Last are
			// ignored when m_bLastVisible is set.
			if( m_nSB != SB.None )
			{
				if( m_bFirstVisible )
					if( ( m_nSB == SB.First ) || ( m_nSB == SB.Prev ) )
						if( m_bLastFullyVisible )
							return;
					
				if( m_bLastVisible )
					if( ( m_nSB == SB.Next ) || ( m_nSB == SB.Last ) )
						return;
					
				// Only records the pressed cell; the scroll happens in OnMouseUp, and only when
				// the button is released over the same cell.
				m_nDSB = m_nSB;
				this.Invalidate();
			}
			else				// Tabs
			{
				// A press on a close icon returns at once, so closing never activates the tab; the
				// close itself happens in OnMouseUp.
				Tab oTab = this.HitTest(e.X, e.Y);

				if ((null != oTab) && (true == oTab.HitTestCloseIcon(new Point(e.X, e.Y))))
					return;
				bool bUpdate = false;
				// A press on a different tab asks TabChange and switches the Active state only if
				// the change is not canceled. Any other press, whether on the active tab or on no
				// tab at all, sets the drag flag.
				if ((m_oATab != oTab)
					&& (null != oTab))
				{
					if( !this.OnTabChange(oTab, m_oATab) )
					{
						if( m_oATab != null )
							m_oATab.DisableState(TabState.Active);

						if (null != oTab)
							oTab.EnableState( TabState.Active);

						m_oATab = oTab;

						bUpdate = true;
					}
				}
				else
				{
					m_tabDragActive = true;
				}
				if( oTab != null)
				{
					// Clicking the cut-off last tab scrolls it fully into view through EnsureLast;
					// the check against m_nFirstIndex stops this when that tab is the only one
					// shown.
					if( ( m_bLastFullyVisible == false) && ( m_nFirstIndex != m_nLastIndex) )
						if( oTab.Index == m_nLastIndex )
						{
							EnsureLast(m_nLastIndex);
							bUpdate = true;
						}
				}
				if (true == bUpdate)
					this.Invalidate();
			}
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

			bool bUpdate = false;
			// The click fires only when the release is over the cell that was pressed; either way
			// the press ends and the control repaints to redraw the cell unpressed.
			if( m_nDSB != SB.None )
			{
				SB nSB = this.SBHitTest(e.X, e.Y);
				if( nSB == m_nDSB )
					ClickScrollButton( m_nDSB );

				m_nDSB = SB.None;
				bUpdate = true;
			}
			// A drag ends on any release, before the tab under the pointer is examined.
			m_tabDragActive = false;
			Tab oTab = this.HitTest(e.X, e.Y);
			if (null != oTab)
			{
				// Releasing over a close icon closes the tab and raises TabClosed, then returns
				// without a repaint here.
				if (true == oTab.HitTestCloseIcon(new Point(e.X, e.Y)))
				{
					oTab.Close();
					OnTabClosed(oTab);
					return;
				}
				else if ((m_oATab != oTab) && (!OnTabDrag(oTab, m_oATab)))
					bUpdate = true;
			}
			if( bUpdate == true )
				this.Invalidate();
		}
		/// <summary>
		/// Clears both the hot tab and the hot cell, repainting for each that was set, and hides
		/// the close-icon tooltip.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);

			// Update Tab stuff
			if( this.UpdateHot() )
				this.Invalidate(); 

			// Update SB stuff
			if( m_nSB != SB.None )
			{
				m_nSB = SB.None;
				this.Invalidate();
			}
			m_toolTipClose.Hide(this);
			m_tabToolTip = null;
		}
		/// <summary>
		/// Returns true when the hot tab changed: the Hot state moves from the old tab to the tab
		/// under the point, or is cleared when the point hits no tab. Staying on the same tab
		/// returns false.
		/// </summary>
		protected bool UpdateHot( int X, int Y)
		{
			bool bDraw = false;
			// If hit
			bool bMissed = true;
			Tab oTab = this.HitTest(X, Y);
			if( oTab != null )
			{
				bMissed = false;
				// and it is a new one
				if( oTab != m_oHTab )
				{
					// disable old hot
					if( m_oHTab != null )
						m_oHTab.DisableState(TabState.Hot);
					
					oTab.EnableState(TabState.Hot);
					m_oHTab = oTab;
					bDraw = true;
				}
			}
			if( bMissed )
			{
				if( m_oHTab != null )
				{
					m_oHTab.DisableState(TabState.Hot);
					m_oHTab = null;
					bDraw = true;
				}
			}

			return bDraw;
		}
		/// <summary>
		/// Clears the hot tab and returns true only when there was one to clear.
		/// </summary>
		protected bool UpdateHot()
		{
			if( m_oHTab != null )
			{
				m_oHTab.DisableState(TabState.Hot);
				m_oHTab = null;
				return true;
			}

			return false;
		}

		// Drawing methods
		protected virtual void OnDrawBackground(Graphics g)
		{
			// Fills the whole client area, because the Opaque style stops the base class from
			// painting a background.
			g.FillRectangle( new SolidBrush(BackColor), ClientRectangle);
		}
		protected virtual void OnDrawBorder(Graphics g)
		{
			ControlPaint.DrawBorder3D(g, ClientRectangle, m_Border);
		}
		protected virtual void OnDrawHorizontalLine(Graphics g)
		{
			SolidBrush oLineBrush = new SolidBrush(m_HorLineColor);
			// The line sits just above the tabs area for Top and along its bottom edge otherwise;
			// with m_TabsArea.Y at 3 and a width of 1, a Top line is drawn at y = 2.
			int nLinePos = m_nDirection == TabDirection.Top
				? m_TabsArea.Y - m_nHorLineWidth 
				: m_TabsArea.Bottom;

			g.FillRectangle( oLineBrush, m_TabsArea.X,
				nLinePos, m_TabsArea.Width + 1, m_nHorLineWidth);
			
			// Repaints the stretch of line under the active tab in that tab's active back color,
			// inset 1 pixel at each end, so the tab looks joined to the area below it. For Top,
			// with corner X values of 10 and 60, the fill starts at x = 11 and is 48 wide. Bottom
			// tabs use corner points 3 and 2 instead of 0 and 1.
			if( m_oATab != null )
				if( this.IsTabVisible(m_oATab) )
				{
					Point[] arPoints = m_oATab.Coordinates;

					if (m_nDirection == TabDirection.Top)
						g.FillRectangle( new SolidBrush(m_oATab.ActiveBackColor),
							arPoints[0].X + 1, nLinePos,
							( (arPoints[1].X - arPoints[0].X) - 2), m_nHorLineWidth);
					else
						g.FillRectangle(new SolidBrush(m_oATab.ActiveBackColor),
							arPoints[3].X + 1, nLinePos, 
							((arPoints[2].X - arPoints[3].X) - 2), m_nHorLineWidth);
				}

			// The && terms bind before ||, so the line runs across the SB area only when the
			// margin on the tab side is 0, the same case in which UpdateAreas moves the SB area
			// clear of the line.
			if ((m_nDirection == TabDirection.Top) && (m_nTopMargin == 0) ||
				(m_nDirection == TabDirection.Bottom) && (m_nBottomMargin == 0))
				g.FillRectangle( oLineBrush, m_SBArea.X,
					nLinePos, m_SBArea.Width + 1, m_nHorLineWidth);

			oLineBrush.Dispose();
		}
		protected virtual void OnDrawSeparator(Graphics g, Tab oTab)
		{
			// The separator runs one pixel left of the tab's right edge, taken as the smaller X of
			// corner points 1 and 2, from 2 pixels below the tab top to 4 pixels above its bottom.
			int X = Math.Min(oTab.Coordinates[1].X, oTab.Coordinates[2].X) - 1;

			g.DrawLine( m_oSepPen, X, oTab.Y + 2, X,
				oTab.Y + oTab.Height - 4);
		}
		/// <summary>
		/// Values other than First, Prev, Next and Last draw nothing.
		/// </summary>
		protected virtual void OnDrawSB( Graphics g, SB nSB, int X, int Y, int nWidth, int nHeight)
		{
			switch( nSB )
			{
				case SB.First:
				case SB.Prev:
				case SB.Next:
				case SB.Last:
				{
					Color clFore = m_nSB == nSB ? m_SBHotFore : m_SBFore;
					Color clBack = m_nSB == nSB ? m_SBHotBack : m_SBBack;

					// Disabled colors override hot colors, so a disabled cell never looks hot.
					if( m_bFirstVisible )
						if( nSB == SB.First || nSB== SB.Prev)
						{
							clFore = m_SBDisableFore;
							clBack = m_SBDisableBack;
						}
					
					if( m_bLastVisible )
						if( ( nSB == SB.Next ) || ( nSB == SB.Last ) )
						{
							clFore = m_SBDisableFore;
							clBack = m_SBDisableBack;
						}

					Brush oFore = new SolidBrush(clFore);
					Brush oBack = new SolidBrush(clBack);

					// Fill
					g.FillRectangle( oBack, X, Y, nWidth, nHeight );

					// While pressed, the arrow shifts one pixel right and down. For an unpressed
					// Prev cell at X 0, width 16, height 20, the triangle is (6,10), (10,6),
					// (10,14), pointing left; Next and Last use the mirrored right-pointing
					// triangle.
					int nPressed = m_nDSB == nSB ? 1 : 0;
					Point[] arPoints = null;
					if( nSB == SB.First || nSB == SB.Prev)
					{
						arPoints = new Point[]{
						  new Point( X+nWidth/2-2 + nPressed, Y+nHeight/2+nPressed ),
						  new Point( X+nWidth/2+2 + nPressed, Y+nHeight/2-4+nPressed ),
						  new Point( X+nWidth/2+2 + nPressed, Y+nHeight/2+4+nPressed ) };
					}
					else
					{
						arPoints = new Point[]{
						  new Point( X+nWidth/2-2 + nPressed, Y+nHeight/2-4+nPressed ),
						  new Point( X+nWidth/2+2 + nPressed, Y+nHeight/2+nPressed ),
						  new Point( X+nWidth/2-2 + nPressed, Y+nHeight/2+4+nPressed ) };
					}

					g.FillPolygon( oFore, arPoints );

					// First and Last add a 1-by-7 bar beside the arrow tip. The border is the
					// pressed style while pressed, the hot style while hot, and the normal style
					// otherwise.
					if( nSB == SB.First )
						g.FillRectangle( oFore, X+nWidth/2-2-2 + nPressed, Y+nHeight/2-3+nPressed, 1, 7);
					else
						if( nSB == SB.Last )
							g.FillRectangle( oFore, X+nWidth/2+1+2 + nPressed, Y+nHeight/2-3+nPressed, 1, 7);

					// Draw border
					Border3DStyle nBorder = m_nDSB == nSB ? m_SBABorder :
						m_nSB == nSB ? m_SBHBorder : m_SBBorder;

					ControlPaint.DrawBorder3D( g, X, Y, nWidth, nHeight, nBorder );

					oFore.Dispose();
					oBack.Dispose();
					break;
				}
			}
		}
		/// <summary>
		/// Places the cells left to right in the fixed order First, Prev, Next, Last, skipping any
		/// flag not set; SBHitTest walks the same order, so drawn and hit positions agree.
		/// </summary>
		protected virtual void OnDraAllSB(Graphics g)
		{
			if( m_nSBVisible == SB.None )
				return;

			int X = m_SBArea.X;
			int Y = m_SBArea.Y;
			int nHeight = m_SBArea.Height;
			if( ( m_nSBVisible & SB.First ) == SB.First )
			{
				this.OnDrawSB(g, SB.First, X, Y, m_nSBWidth, nHeight);
				X += m_nSBWidth;
			}
			if( ( m_nSBVisible & SB.Prev ) == SB.Prev )
			{
				this.OnDrawSB(g, SB.Prev, X, Y, m_nSBWidth, nHeight);
				X += m_nSBWidth;
			}
			if( ( m_nSBVisible & SB.Next ) == SB.Next )
			{
				this.OnDrawSB(g, SB.Next, X, Y, m_nSBWidth, nHeight);
				X += m_nSBWidth;
			}
			if( ( m_nSBVisible & SB.Last ) == SB.Last )
				this.OnDrawSB(g, SB.Last, X, Y, m_nSBWidth, nHeight);
		}
		/// <summary>
		/// Prev and Next move the first index by one tab; a result outside the list, such as Prev
		/// at index 0 giving -1, makes EnsureFirst return false and leaves the layout unchanged.
		/// Last anchors the final tab at the right edge through EnsureLast.
		/// </summary>
		protected void ClickScrollButton( SB nSB )
		{
			if( this.OnSBClick(nSB) )
				return;

			switch( nSB )
			{
				case SB.First:		this.EnsureFirst(0);						break;
				case SB.Prev:		this.EnsureFirst(m_nFirstIndex-1);	break;
				case SB.Next:		this.EnsureFirst(m_nFirstIndex+1);	break;
				// to make it fully visible, last needs to have max index
				case SB.Last:		this.EnsureLast(m_oTabs.m_List.Count-1);		break;
			}
		}
		/// <summary>
		/// Border thickness for the current style: the system 3D border width for the two-edge
		/// styles, 0 for Adjust, and the system single border width for the one-edge styles and
		/// anything else.
		/// </summary>
		protected virtual short BorderSize
		{
			get
			{
				short retVal = 0;
				switch(m_Border)
				{
					case (Border3DStyle.Raised):
					case (Border3DStyle.Etched):
					case (Border3DStyle.Bump ):
					case (Border3DStyle.Sunken):
					{
						Size oBorderSize = SystemInformation.Border3DSize;
						retVal = (short)oBorderSize.Width;
						break;
					}
					case (Border3DStyle.Adjust):
						retVal = 0;
						break;
					case (Border3DStyle.RaisedInner):
					case (Border3DStyle.SunkenInner):
					case (Border3DStyle.RaisedOuter):
					case (Border3DStyle.SunkenOuter):
					default:
						retVal = (short)SystemInformation.BorderSize.Width;
						break;
				}
				return retVal;
			}
		}
		/// <summary>
		/// With a 1-pixel border, all four flags set, SBWidth 17, a client area of 200 by 24, Top
		/// direction, margins 0/0/0/2 and a 1-pixel line: SBArea is at X 1, Y 2, 68 wide and 21
		/// high, and TabsArea is at X 69, Y 2, 130 wide and 19 high.
		/// </summary>
		protected virtual void UpdateAreas ()
		{
			// Update areas
			short nBorder = this.BorderSize;
			
			int nBtnSize = 0;
			if( ( m_nSBVisible & SB.First ) == SB.First )
				nBtnSize++;
				
			if( ( m_nSBVisible & SB.Prev) == SB.Prev )
				nBtnSize++;

			if( ( m_nSBVisible & SB.Next) == SB.Next)
				nBtnSize++;
				
			if( ( m_nSBVisible & SB.Last ) == SB.Last )
				nBtnSize++;

			// The SB area moves below or above the line only when the line actually crosses it,
			// which happens when the margin on the tab side is 0, as in OnDrawHorizontalLine.
			m_SBArea.Y = nBorder + (m_nTopMargin == 0 &&
				m_bHorLine && m_nDirection == TabDirection.Top ? m_nHorLineWidth : 0);
			m_SBArea.Height = (this.ClientRectangle.Height - nBorder - m_SBArea.Y) -
				(m_nBottomMargin == 0 && m_bHorLine && m_nDirection == TabDirection.Bottom
				? m_nHorLineWidth : 0);
			m_SBArea.Width = nBtnSize * m_nSBWidth;
			m_SBArea.X = m_nSBPosition == SBPos.Left ? nBorder :
				this.ClientRectangle.Right - m_SBArea.Width - nBorder;

			// The tabs start after the SB area only when the cells are on the left; on the right,
			// the SB width is taken off the tab width instead.
			m_TabsArea.X = nBorder + m_nLeftMargin + (m_nSBPosition == SBPos.Left ? m_SBArea.Width : 0);
			m_TabsArea.Y = nBorder + m_nTopMargin + 
				(m_bHorLine && m_nDirection == TabDirection.Top ? m_nHorLineWidth : 0);

			m_TabsArea.Width = this.ClientRectangle.Width - (nBorder * 2) - m_nRightMargin
				- m_nLeftMargin - m_SBArea.Width;
			m_TabsArea.Height = (this.ClientRectangle.Height - nBorder - m_nBottomMargin -
				m_TabsArea.Y) - (m_bHorLine && m_nDirection == TabDirection.Bottom
				? m_nHorLineWidth : 0);
		}
		/// <summary>
		/// Returns the first index at or after nStartIndex whose tab is Visible, or -1 if there is
		/// none; a start past the end also returns -1.
		/// </summary>
		protected int GetNextVisible(int nStartIndex)
		{
			for( int i = nStartIndex ; i < m_oTabs.Count ; i++ )
				if( ((Tab)m_oTabs.m_List[i]).Visible )
					return i;

			return -1;
		}
		/// <summary>
		/// Returns the first index at or before nStartIndex whose tab is Visible, or -1; a start of
		/// -1 returns -1 without reading the list.
		/// </summary>
		protected int GetPrevVisible(int nStartIndex)
		{
			for( int i = nStartIndex ; i >= 0 ; i-- )
				if( ((Tab)m_oTabs.m_List[i]).Visible )
					return i;

			return -1;
		}
		protected int GetVisibleCount()
		{
			int nCount = 0;
			foreach(Tab oTab in m_oTabs)
				if( oTab.Visible )
					nCount++;

			return nCount;
		}
		/// <summary>
		/// Builds a window that starts at nIndex, or at the next Visible tab after it, and adds
		/// tabs rightward while width remains. With 127 usable pixels and three 50-pixel tabs, the
		/// space left goes 77, 27, then -23, so the last index is 2 and that tab is cut off.
		/// </summary>
		public bool EnsureFirst(int nIndex)
		{
			// An index out of range returns false and keeps the old window; an empty list also
			// marks both ends as reached, so every cell draws disabled.
			if( ( nIndex < 0 ) || nIndex >= m_oTabs.m_List.Count )
			{
				if( m_oTabs.m_List.Count== 0 )
				{
					m_bFirstVisible = true;
					m_bLastVisible = true;
				}

				return false;
			}

			Tab oLast = null;
			int nTryNext = this.GetNextVisible(0);

			// Nothing is laid out at this point; nTryNext records the first Visible tab overall so
			// the loop can tell whether the window starts at the beginning.
			int nSpace = m_TabsArea.Width - m_nInitTabSpace;

			nIndex = this.GetNextVisible(nIndex);
			if( nIndex == -1 )
				return false;
			m_nFirstIndex = nIndex;

			while (nIndex != -1)
			{
				m_nLastIndex = nIndex;
				oLast = (Tab)m_oTabs.m_List[nIndex];

				// An exact fit stops the loop at 0 and still counts the last tab as fully shown.
				nSpace -= oLast.Width + m_nTabSpacing;
				if( nSpace <= 0 )
					break;

				nIndex++;
				nIndex = this.GetNextVisible(nIndex);
				if( (nIndex == -1) && (nTryNext == m_nFirstIndex))
					break;
			}

			// When the tabs run out before the width is used and the window does not start at the
			// first Visible tab, the layout is redone from the right with the final tab anchored
			// at the right edge, so no empty space is left after it.
			if ((-1 == nIndex) && (nTryNext != m_nFirstIndex))
				return EnsureLast(m_oTabs.m_List.Count - 1);

			m_bLastFullyVisible = (nSpace >= 0);
			this.UpdateVisibleTabs();
			return true;
		}
		/// <summary>
		/// Builds a window that ends at nIndex, or at the nearest Visible tab before it, adding
		/// tabs leftward until the width is used up. If every tab back to the start fits, it falls
		/// back to EnsureFirst(0), which may show tabs past nIndex.
		/// </summary>
		public bool EnsureLast(int nIndex)
		{
			if( ( nIndex < 0 ) || nIndex >= m_oTabs.m_List.Count )
			{
				if( m_oTabs.m_List.Count== 0 )
				{
					m_bFirstVisible = true;
					m_bLastVisible = true;
				}

				return false;
			}

			nIndex = this.GetPrevVisible(nIndex);
			if( nIndex == -1 )
				return false;

			m_bLastFullyVisible = true;
			m_nLastIndex = nIndex;
			Tab oLast;
			int nSpace = m_TabsArea.Width - m_nInitTabSpace;
			while( nIndex != -1 )
			{
				oLast = (Tab)m_oTabs.m_List[nIndex];

				nSpace -= oLast.Width + m_nTabSpacing;
				// On overflow the tab that did not fit is dropped, and the next Visible tab after
				// the requested one is shown cut off on the right. With 127 pixels, four 50-pixel
				// tabs and EnsureLast(2), the space goes 77, 27, then -23, giving a first index of
				// 1 and a last index of 3 that is cut off. If no tab follows, the last index stays
				// and counts as fully shown.
				if( nSpace < 0 )
				{
					// This is -1 only when even the requested tab alone is wider than the area;
					// the first index then falls back to the last Visible tab.
					m_nFirstIndex = this.GetNextVisible(nIndex+1);
					m_nLastIndex = this.GetNextVisible(m_nLastIndex+1);
					if (m_nFirstIndex == -1)
						m_nFirstIndex = this.GetPrevVisible(m_oTabs.Count - 1);
					if (m_nLastIndex == -1)
					{
						m_nLastIndex = this.GetPrevVisible(m_oTabs.Count - 1);
					}
					else
						m_bLastFullyVisible = false;
					break;
				}
				else if( nSpace == 0 )
				{
					// An exact fit starts the window at this tab with nothing cut off.
					m_nFirstIndex = nIndex;
					break;
				}

				nIndex--;
				nIndex = this.GetPrevVisible(nIndex);
			}

			if( nIndex == -1 )
				return this.EnsureFirst(0);

			UpdateVisibleTabs();
			return true;
		}
		/// <summary>
		/// Positions each Visible tab in the window left to right from the tabs-area left edge plus
		/// the initial space. Every tab spans the full area height, and X advances by its width
		/// plus TabSpacing, so a negative spacing overlaps neighbours.
		/// </summary>
		protected void UpdateVisibleTabs()
		{
			int nTabX = m_TabsArea.Left + m_nInitTabSpace;
			int nTabY = m_TabsArea.Top;
			int nTabHeight = m_TabsArea.Height;
			Tab oTab = null;
			m_nVisibleCount = 0;
			// Tabs from the previous layout are marked Invisible before the list is cleared; those
			// that remain in the window are reset by Update below.
			for( int i = 0 ;i < m_aVisible.Count ; i++ )
				((Tab) m_aVisible[i]).EnableState(TabState.Invisible);
            
			m_aVisible.Clear();

			for( int i = m_nFirstIndex ; i <= m_nLastIndex; i++ )
			{
				oTab = (Tab)m_oTabs.m_List[i];
				if(  oTab.Visible )
				{
					// Update is passed TabState.Normal, and the active tab then has Active enabled
					// again.
					oTab.Update(nTabX, nTabY, nTabHeight, -1, TabState.Normal);
					if( m_oATab == oTab )
						oTab.EnableState(TabState.Active);

					m_aVisible.Add(oTab);

					m_nVisibleCount++;
					nTabX += oTab.Width + m_nTabSpacing;
				}
			}

			// Both flags drive the disabled look of the cells and the press blocking in
			// OnMouseDown; the last flag also needs the last tab to be fully shown.
			m_bFirstVisible = this.GetNextVisible(0) == m_nFirstIndex;
			m_bLastVisible = this.GetPrevVisible(m_oTabs.m_List.Count - 1) == m_nLastIndex && m_bLastFullyVisible;
			
			if( m_bReverseZOrder )
				m_aVisible.Reverse();
		}
		/// <summary>
		/// Repaints only for tabs currently laid out, or for any change to Visible, which can move
		/// other tabs even when this one is off-screen. A full update relays out through Refresh,
		/// while other changes only invalidate.
		/// </summary>
		internal void TabChanged(Tab oTab, string sProperty, bool bFullUpdate)
		{
			if( m_bAutoUpdate )
				if( m_aVisible.IndexOf(oTab) != -1 ||
					sProperty == "Visible" )
				{
					if( bFullUpdate )
						this.Refresh();
					else
						this.Invalidate();
				}
		}
		internal void TabsChanged()
		{
			if( m_bAutoUpdate )
				this.Refresh();
		}
		/// <summary>
		/// Resets a first index that the collection no longer covers, for example after tabs were
		/// removed, then recomputes the areas and the window before repainting.
		/// </summary>
		public override void Refresh()
		{
			if( m_nFirstIndex < 0 || m_nFirstIndex >= m_oTabs.Count )
				m_nFirstIndex = 0;

			this.UpdateAreas();
			this.EnsureFirst(m_nFirstIndex);
			base.Refresh ();
		}
		/// <summary>
		/// The active tab is tested first because it is drawn on top. The rest are tested from the
		/// end of m_aVisible, the reverse of paint order, so where tabs overlap, the one drawn last
		/// wins.
		/// </summary>
		public Tab HitTest(int X, int Y)
		{
			if( m_oATab != null )
				if( m_oATab.HitTest(X, Y) )
					return m_oATab;

			Tab oTab = null;
			for( int i = m_aVisible.Count - 1 ; i >= 0 ; i-- )
			{
				oTab = (Tab)m_aVisible[i];
				if( oTab.HitTest(X,Y) )
					return oTab;
			}
			return null;
		}
		public Tab HitTest(System.Drawing.Point pos)
		{
			return this.HitTest(pos.X, pos.Y);
		}
		/// <summary>
		/// Each cell claims X values up to and including its right edge, so with the area at X 1
		/// and cells 17 wide, X from 1 to 18 hits the first cell present.
		/// </summary>
		public SB SBHitTest(int X, int Y)
		{
			if( m_SBArea.Contains(X,Y) )
			{
				int nX = m_SBArea.X;
				
				if( ( m_nSBVisible & SB.First ) == SB.First )
				{
					if( X <= nX + m_nSBWidth )
						return SB.First;

					nX += m_nSBWidth;
				}
				
				if( ( m_nSBVisible & SB.Prev) == SB.Prev)
				{
					if( X <= nX + m_nSBWidth )
						return SB.Prev;

					nX += m_nSBWidth;
				}

				if( ( m_nSBVisible & SB.Next) == SB.Next)
				{
					if( X <= nX + m_nSBWidth )
						return SB.Next;

					nX += m_nSBWidth;
				}

				if( ( m_nSBVisible & SB.Last ) == SB.Last )
					if( X <= nX + m_nSBWidth )
						return SB.Last;

			}
			return SB.None;
		}
		public SB SBHitTest(System.Drawing.Point pos)
		{
			return this.SBHitTest(pos.X, pos.Y);
		}
		/// <summary>
		/// Checks the index window and the tab's Visible flag; the Tab overload below instead
		/// checks membership in the current layout list.
		/// </summary>
		public bool IsTabVisible(int nIndex)
		{
			if( nIndex < m_nFirstIndex || nIndex > m_nLastIndex )
				return false;

			return m_oTabs[nIndex].Visible;
		}
		public bool IsTabVisible(Tab oTab)
		{
			return m_aVisible.IndexOf(oTab) != -1;
		}
		public bool ShouldPersistTabs()
		{
			return true;
		}
		#endregion Virtual methods

		#region Properties
		// Properties
		[Editor(typeof(TabsCollectionEditor), typeof(UITypeEditor))]
		[Category("Appearance")]
		public Tabs Tabs
		{
			get { return m_oTabs; }
		}
		[Category("Appearance")]
		[DefaultValue(0)]
		[Bindable(false)]
		public int FirstVisibleTab
		{
			get { return m_nFirstIndex; }
			// Out-of-range values are ignored by EnsureFirst, but the control still invalidates.
			set
			{
				this.EnsureFirst(value);
				if( m_bAutoUpdate )
					this.Invalidate();
			}
		}

		[Browsable(false)]
		public int LastVisibleTab
		{
			get { return m_nLastIndex; }
			set
			{
				this.EnsureLast(value);
				if( m_bAutoUpdate )
					this.Invalidate();
			}
		}

		[Browsable(false)]
		public bool IsLastTabFullyVisible
		{
			get { return m_bLastFullyVisible; }
		}
		[Browsable(false)]
		public int VisibleTabsCount
		{
			get { return m_nVisibleCount; }
		}
		[Browsable(false)]
		public ArrayList VisibleTabs
		{
			get { return m_aVisible;}
		}
		[Browsable(false)]
		public System.Drawing.Rectangle TabsArea
		{
			get { return m_TabsArea;}
		}
		[Browsable(false)]
		public System.Drawing.Rectangle SBArea
		{
			get { return m_SBArea;}
		}
		[Category("Behavior")]
		[Bindable(false)]
		[DefaultValue(true)]
		public bool AutoUpdate
		{
			get { return m_bAutoUpdate;}
			set
			{
				// Turning AutoUpdate back on runs one Refresh, which applies every change made
				// while it was off.
				if( value == m_bAutoUpdate )
					return;
			
				m_bAutoUpdate = value;
				if( m_bAutoUpdate )
					this.Refresh();
			}
		}
		[Category("Appearance")]
		[Bindable(false)]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				if( m_bAutoUpdate )
					this.Invalidate();
			}
		}
		public override void ResetBackColor()
		{
			base.BackColor = System.Drawing.Color.FromArgb( 247, 243, 233 );
		}
		[Category("Appearance")]
		[Bindable(false)]
		public int TopMargin
		{
			get { return m_nTopMargin ;}
			set
			{
				if( m_nTopMargin == value )
					return;

				m_nTopMargin = (short)value;
				if( m_bAutoUpdate )
				{
					this.UpdateAreas();
					this.Refresh();
				}
			}
		}
		/// <summary>
		/// The default top margin depends on direction, 0 for Top and 2 for Bottom, mirroring the
		/// bottom-margin default.
		/// </summary>
		public bool ShouldPersistTopMargin()
		{
			return m_nTopMargin != (m_nDirection == TabDirection.Top ? 0 : 2);
		}
		public void ResetTopMargin()
		{
			this.TopMargin = m_nDirection == TabDirection.Top ? 0 : 2;
		}
		[Category("Appearance")]
		[Bindable(false)]
		[DefaultValue(0)]
		public int LeftMargin
		{
			get { return m_nLeftMargin ;}
			set
			{
				if( m_nLeftMargin == value )
					return;

				m_nLeftMargin = (short)value;
				if( m_bAutoUpdate )
				{
					this.UpdateAreas();
					this.Refresh();
				}
			}
		}
		[Category("Appearance")]
		[DefaultValue(0)]
		[Bindable(false)]
		public int RightMargin
		{
			get { return m_nRightMargin ;}
			set
			{
				if( m_nRightMargin == value )
					return;

				m_nRightMargin = (short)value;
				if( m_bAutoUpdate )
				{
					this.UpdateAreas();
					this.Refresh();
				}
			}
		}

		[Category("Appearance")]
		[Bindable(false)]
		public int BottomMargin
		{
			get { return m_nBottomMargin;}
			set
			{
				if( m_nBottomMargin == value )
					return;

				m_nBottomMargin = (short)value;
				if( m_bAutoUpdate )
				{
					this.UpdateAreas();
					this.Refresh();
				}
			}
		}
		public bool ShouldPersistBottomMargin()
		{
			return m_nBottomMargin != (m_nDirection == TabDirection.Top ? 2 : 0);
		}
		public void ResetBottomMargin()
		{
			this.BottomMargin = m_nDirection == TabDirection.Top ? 2 : 0;
		}
		[Category("Appearance")]
		[Bindable(false)]
		[DefaultValue(true)]
		public bool DrawHorLine
		{
			get { return m_bHorLine;}
			set
			{
				if( m_bHorLine == value )
					return;

				m_bHorLine = value;
				if( m_bAutoUpdate )
				{
					this.Refresh();
				}
			}
		}
		[Category("Appearance")]
		[Bindable(false)]
		[DefaultValue(1)]
		public int HorLineWidth
		{
			get { return m_nHorLineWidth;}
			set
			{
				if( m_nHorLineWidth == value )
					return;

				m_nHorLineWidth = (short)value;
				if( m_bAutoUpdate )
				{
					this.Refresh();
				}
			}
		}
		[Category("Appearance")]
		[Bindable(false)]
		public Color HorLineColor
		{
			get { return m_HorLineColor;}
			set
			{
				m_HorLineColor = value;

				if( m_bAutoUpdate )
				{
					this.Invalidate();
				}
			}
		}
		public bool ShouldPersistHorLineColor()
		{
			return m_HorLineColor != System.Drawing.Color.Black;
		}
		public void ResetHorLineColor()
		{
			m_HorLineColor = System.Drawing.Color.Black;
		}
		[Category("Appearance")]
		[Bindable(false)]
		[DefaultValue(SBPos.Left)]
		public SBPos SBPosition
		{
			get { return m_nSBPosition ;}
			set
			{
				if( m_nSBPosition == value )
					return;

				m_nSBPosition = value;
				if( m_bAutoUpdate )
				{
					this.UpdateAreas();
					this.Refresh();
				}
			}
		}
		[Category("Appearance")]
		[Bindable(false)]
		public short SBWidth
		{
			get { return m_nSBWidth ;}
			set
			{
				if( m_nSBWidth == value )
					return;

				m_nSBWidth = (short)value;
				if( m_bAutoUpdate )
					this.Refresh();
			}
		}
		/// <summary>
		/// The default follows the system vertical scroll bar width, read again at each call.
		/// </summary>
		public bool ShouldPersistSBWidth()
		{
			return m_nSBWidth != SystemInformation.VerticalScrollBarWidth ;
		}
		public void ResetSBWidth()
		{
			m_nSBWidth = (short)SystemInformation.VerticalScrollBarWidth;
		}
		[Category("Appearance")]
		[DefaultValue(Border3DStyle.Adjust)]
		[Bindable(false)]
		public Border3DStyle SBBorderStyle
		{
			get { return m_SBBorder ;}
			set
			{
				if( m_SBBorder == value )
					return;

				m_SBBorder = value;
				if( m_bAutoUpdate )
					this.Refresh();
			}
		}
		[Category("Appearance")]
		[Bindable(false)]
		[DefaultValue(Border3DStyle.RaisedInner)]
		public Border3DStyle SBHotBorderStyle
		{
			get { return m_SBHBorder ;}
			set
			{
				if( m_SBHBorder == value )
					return;

				m_SBHBorder = value;
				if( m_bAutoUpdate )
					this.Invalidate();
			}
		}
		[DefaultValue(Border3DStyle.SunkenOuter)]
		[Bindable(false)]
		[Category("Appearance")]
		public Border3DStyle SBActiveBorderStyle
		{
			get { return m_SBABorder ;}
			set
			{
				if( m_SBABorder == value )
					return;

				m_SBABorder = value;
				if( m_bAutoUpdate )
					this.Invalidate();
			}
		}
		[Category("Appearance")]
		[Bindable(false)]
		public Color SBBackColor
		{
			get { return m_SBBack ;}
			set
			{
				m_SBBack = value;
				if( m_bAutoUpdate )
					this.Invalidate();
			}
		}
		public bool ShouldPersistSBBackColor()
		{
			return m_SBBack != System.Drawing.SystemColors.Control;
		}
		public void ResetSBBackColor()
		{
			m_SBBack = System.Drawing.SystemColors.Control;
		}
		[Category("Appearance")]
		[Bindable(false)]
		public Color SBHotBackColor
		{
			get { return m_SBHotBack ;}
			set
			{
				m_SBHotBack = value;
				if( m_bAutoUpdate )
					this.Invalidate();
			}
		}
		public bool ShouldPersistSBHotBackColor()
		{
			return m_SBHotBack != System.Drawing.SystemColors.Control;
		}
		public void ResetSBHotBackColor()
		{
			m_SBHotBack = System.Drawing.SystemColors.Control;
		}
		[Category("Appearance")]
		[Bindable(false)]
		public Color SBForeColor
		{
			get { return m_SBFore ;}
			set
			{
				m_SBFore = value;
				if( m_bAutoUpdate )
					this.Invalidate();
			}
		}
		public bool ShouldPersistSBForeColor()
		{
			return m_SBFore != System.Drawing.Color.Black;
		}
		public void ResetSBForeColor()
		{
			m_SBFore = System.Drawing.Color.Black;
		}
		[Bindable(false)]
		[Category("Appearance")]
		public Color SBHotForeColor
		{
			get { return m_SBHotFore ;}
			set
			{
				m_SBHotFore = value;
				if( m_bAutoUpdate )
					this.Invalidate();
			}
		}
		public bool ShouldPersistSBHotForeColor()
		{
			return m_SBHotFore != System.Drawing.Color.Blue;
		}
		public void ResetSBHotForeColor()
		{
			m_SBHotFore = System.Drawing.Color.Blue;
		}
		[Category("Appearance")]
		[Bindable(false)]
		public Color SBDisableForeColor
		{
			get { return m_SBDisableFore ;}
			set
			{
				m_SBDisableFore = value;
				if( m_bAutoUpdate )
					this.Invalidate();
			}
		}
		public bool ShouldPersistSBDisableForeColor()
		{
			return m_SBDisableFore != System.Drawing.Color.DarkGray;
		}
		public void ResetSBDisableForeColor()
		{
			m_SBDisableFore = System.Drawing.Color.DarkGray;
		}
		[Bindable(false)]
		[Category("Appearance")]
		public Color SBDisableBackColor
		{
			get { return m_SBDisableBack ;}
			set
			{
				m_SBDisableBack = value;
				if( m_bAutoUpdate )
					this.Invalidate();
			}
		}
		public bool ShouldPersistSBDisableBackColor()
		{
			return m_SBDisableBack != System.Drawing.SystemColors.Control;
		}
		public void ResetSBDisableBackColor()
		{
			m_SBDisableBack = System.Drawing.SystemColors.Control;
		}
		[Category("Appearance")]
		[DefaultValue(SB.All)]
		[Bindable(false)]
		public SB SBVisible
		{
			get { return m_nSBVisible;}
			set
			{
				// The value is stored without an equality check, and Refresh recomputes the areas
				// because the SB area width depends on how many flags are set.
				m_nSBVisible = value;
				if( m_bAutoUpdate )
					this.Refresh();
			}
		}
		[Category("Appearance")]
		[Bindable(false)]
		public Color SeparatorColor
		{
			get { return m_SepColor ;}
			set
			{
				m_SepColor = value;
				// The pen is rebuilt from the new color, so setting a color also creates a pen,
				// and with it turns separators on, even when DrawSeparator was false.
				if( m_oSepPen != null )
					m_oSepPen.Dispose();

				m_oSepPen = new System.Drawing.Pen(m_SepColor, 1.0f);
				if( m_bAutoUpdate )
					this.Invalidate();
			}
		}
		public bool ShouldPersistSeparatorColor()
		{
			return m_SepColor != System.Drawing.Color.DarkGray;
		}
		public void ResetSeparatorColor()
		{
			m_SepColor = System.Drawing.Color.DarkGray;
		}
		[Category("Appearance")]
		[Bindable(false)]
		[DefaultValue(Border3DStyle.SunkenOuter)]
		public Border3DStyle BorderStyle
		{
			get { return m_Border ;}
			set
			{
				if( m_Border == value )
					return;

				m_Border = value;
				if( m_bAutoUpdate )
				{
					this.UpdateAreas();
					this.Refresh();
				}
			}
		}

		[Category("Appearance")]
		[DefaultValue(0)]
		[Bindable(false)]
		public int TabSpacing
		{
			get { return m_nTabSpacing;}
			set
			{
				if( m_nTabSpacing == value )
					return;

				m_nTabSpacing = (short)value;
				if( m_bAutoUpdate )
				{
					this.UpdateAreas();
					this.Refresh();
				}
			}
		}
		[Category("Appearance")]
		[Bindable(false)]
		[DefaultValue(3)]
		public int InitTabSpace
		{
			get { return m_nInitTabSpace;}
			set
			{
				if( m_nInitTabSpace == value )
					return;

				m_nInitTabSpace = (short)value;
				if( m_bAutoUpdate )
				{
					this.Refresh();
				}
			}
		}
		[Category("Appearance")]
		[Bindable(false)]
		[DefaultValue(true)]
		public bool ReverseTabZOrder
		{
			get { return m_bReverseZOrder;}
			set
			{
				m_bReverseZOrder = value;
				if( m_bAutoUpdate )
					this.Refresh();
			}
		}

		[Category("Appearance")]
		[Bindable(false)]
		public Cursor HotTabCursor
		{
			get { return m_HotCursor ;}
			set	{ m_HotCursor = value;}
		}
		public bool ShouldPersistHotTabCursor()
		{
			return m_HotCursor != Cursors.Hand;
		}
		public void ResetHotTabCursor()
		{
			m_HotCursor = Cursors.Hand;
		}
		[Category("Appearance")]
		[Bindable(false)]
		public override Cursor Cursor
		{
			get { return base.Cursor ;}
			set
			{
				base.Cursor = value;
				m_Cursor = value;
			}
		}
		[DefaultValue(true)]
		[Category("Behavior")]
		public bool DoubleBuffer
		{
			// Double buffering is on exactly while the buffer object exists.
			get { return m_oBuffer != null;}
			set
			{
				if( value )
				{
					if( m_oBuffer == null )
						m_oBuffer = new GraphicsBuffer();
				}
				else if( m_oBuffer != null )
				{
					m_oBuffer.Dispose();
					m_oBuffer = null;
				}
			}
		}
		[Category("Appearance")]
		[Bindable(false)]
		[DefaultValue(true)]
		public bool DrawSeparator
		{
			// Separators are on exactly while the pen exists; OnPaint checks for the pen before
			// drawing any separator.
			get { return m_oSepPen != null;}
			set
			{
				if( value )
				{
					if( m_oSepPen == null )
						m_oSepPen = new System.Drawing.Pen(m_SepColor, 1.0f);
				}
				else if( m_oSepPen != null )
				{
					m_oSepPen.Dispose();
					m_oSepPen = null;
				}
			}
		}
		[Bindable(false)]
		[Category("Appearance")]
		[DefaultValue(-1)]
		public int ActiveTab 
		{ 
			get
			{
				if( m_oATab != null )
					return m_oATab.m_nIndex;

				return -1;
			}

			set
			{
				// A failing indexer lookup counts as no tab. Then -1 clears the active tab, after
				// TabChange is raised with a null new tab, and any other invalid index is ignored.
				// Assigning the current index does nothing, and the new tab is not scrolled into
				// view.
				Tab oTab = null;
				try
				{
					oTab = m_oTabs[value];
				}
				catch
				{
					oTab = null;
				}

				if( oTab == null )
				{
					if( value != -1 )
						return;
				}

				if( m_oATab != null )
					if( m_oATab.m_nIndex == value )
						return;

				// if user canceled
				if( OnTabChange(oTab, m_oATab) )
					return;

				if( m_oATab != null )
				{
					m_oATab.DisableState(TabState.Active);
					m_oATab = null;
				}

				m_oATab = oTab;
				if( m_oATab != null )
					m_oATab.EnableState(TabState.Active);

				if( m_bAutoUpdate )
					this.Invalidate();
			}
		}
		[DefaultValue(TabStyle.VisualStudio)]
		[Browsable(true)]
		[Category("Appearance")]
		public TabStyle TabStyle
		{
			get{ return m_nTabStyle;}
			set
			{
				if( m_nTabStyle == value )
					return;
	
				m_nTabStyle = value;

				// AutoUpdate is suspended so the nested TabSpacing and DrawSeparator setters do
				// not each refresh; a spacing of -7 makes each tab overlap its neighbour by 7
				// pixels. AutoUpdate is restored only if it was on, followed by one relayout.
				bool bOldSate = m_bAutoUpdate;
				m_bAutoUpdate = false;

				if( value == TabStyle.Excel || value == TabStyle.InterDev )
				{
					this.TabSpacing = -7;
					this.DrawSeparator = false;
				}
				if( value == TabStyle.VisualStudio )
				{
					this.TabSpacing = 0;
					this.DrawSeparator = true;
				}
				
				m_oTabs.UpdateStyle(value);

				if(bOldSate)
				{
					this.m_bAutoUpdate = true;
					this.UpdateAreas();
					this.Refresh();
				}
			}
		}
		[DefaultValue(TabDirection.Top)]
		[Browsable(true)]
		[Category("Appearance")]
		public TabDirection Direction
		{
			get{ return m_nDirection;}
			set
			{
				if( m_nDirection == value )
					return;
	
				m_nDirection = value;

				bool bOldSate = m_bAutoUpdate;
				m_bAutoUpdate = false;

				// Swaps the margins so the tab-side margin moves with the tabs: Top with top 0 and
				// bottom 2 becomes Bottom with top 2 and bottom 0, matching the
				// direction-dependent defaults.
				int nMargin = m_nTopMargin;
				this.TopMargin = m_nBottomMargin;
				this.BottomMargin = nMargin;

				m_oTabs.UpdateDirection();
				
				if(bOldSate)
				{
					this.m_bAutoUpdate = true;
					this.UpdateAreas();
					this.Refresh();
				}
			}
		}
		[DefaultValue(null)]
		[Browsable(true)]
		[Category("Appearance")]
		public ImageList ImageList
		{
			get{ return m_ImageList;}
			set
			{
				m_ImageList = value;

				if(m_bAutoUpdate)
                    this.Refresh();
			}
		}
		[DefaultValue(null)]
		[Browsable(true)]
		[Category("Appearance")]
		public ImageList HotImageList
		{
			get{ return m_HotImageList;}
			set
			{
				m_HotImageList = value;

				if(m_bAutoUpdate)
					this.Refresh();
			}
		}
		#endregion Properties

		#region Public Fields
		/// <summary>
		/// The tab under the pointer, or null; it is set only while the pointer is not over an SB
		/// cell.
		/// </summary>
		public Tab HotTab
		{
			get{return m_oHTab;}
		}

		#endregion
		public bool TabDragActive
		{
			get
			{
				return m_tabDragActive;
			}
		}
		#region ToolTip
		#region ToolTip
		/// <summary>
		/// A tooltip supplied by the caller; OnMouseMove sets the hot tab's ToolTipText on it
		/// whenever the hot state changes, and null turns those tooltips off.
		/// </summary>
		public System.Windows.Forms.ToolTip ParentToolTip
		{
			get
			{
				return m_toolTip;
			}
			set
			{
				m_toolTip = value;
			}
		}
		#endregion
		#endregion ToolTip

	}
}
