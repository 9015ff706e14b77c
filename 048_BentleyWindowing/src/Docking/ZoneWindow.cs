/*
 * Hosts docked panel zones around an optional fill control, with four auto-hide strips along its
 * edges that are created on first need or read back from XML. While a panel is dragged,
 * GenerateDockTargets asks each visible top, left, right and bottom zone for its own targets and
 * narrows a screen rectangle past each of them. It then adds remainder and floating targets on
 * this window itself. Docking adds the zone to Controls, sets its dock side from the location
 * flags, records it in ChildZones and moves the strips back to the end of the z-order. Pinning and
 * unpinning move content between this window and the strip that matches the zone's dock side,
 * using sizes recorded in ChildZones.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Bentley.Windowing.Docking
{
	public class ZoneWindow: ZoneHost
	{
		/// <summary>
		/// When set, the fill control is expected at Controls index 0, so z-order calculations for
		/// docked zones add one to allow for it.
		/// </summary>
		Control		 _fillControl;
		ContainerControl _parentControl;

		/// <summary>
		/// All four strips stay null until CreateAutoHideStrips runs or XML is read; the code tests
		/// only the left strip to decide whether the set exists.
		/// </summary>
		AutoHideStrip	_topAutoHideStrip;
		AutoHideStrip	_bottomAutoHideStrip;
		AutoHideStrip	_leftAutoHideStrip;
		AutoHideStrip	_rightAutoHideStrip;

		/// <summary>
		/// Each window gets a new Guid as its id and has no parent zone.
		/// </summary>
		public ZoneWindow( WindowManager manager ): base( Guid.NewGuid(), manager, null, ZoneHostType.TopLeftRightBottom, ZoneContentType.Panel  )
		{
		}

		/// <summary>
		/// This overload also fills and attaches to the given container.
		/// </summary>
		public ZoneWindow( WindowManager manager, ContainerControl parentControl ): this( manager )
		{
			SetParentControl( parentControl );
		}


		public virtual bool DesktopCompositionEnabled
		{
			get 
			{ 
				return false;
			}
		}

		void SetParentControl( ContainerControl parentControl )
		{
			_parentControl = parentControl;
			Dock = DockStyle.Fill;
			Parent = _parentControl;

			// Index 0 is the front of the parent's z-order. WinForms lays out docked controls from
			// the last index toward index 0, so this Fill window receives whatever space its
			// siblings leave.
			_parentControl.Controls.SetChildIndex( this, 0 );			
		}

		/// <summary>
		/// Creates the four auto-hide strips (left, right, top, bottom) and adds them to this window.
		/// </summary>
		public void	CreateAutoHideStrips()
		{
			// The order of these Add calls sets the strips' z-order relative to one another, and
			// so which strip claims the corners during docking layout.
			_leftAutoHideStrip = new AutoHideStrip( WindowManager, this, DockStyle.Left );
			Controls.Add(_leftAutoHideStrip);
			_rightAutoHideStrip = new AutoHideStrip( WindowManager, this, DockStyle.Right);
			Controls.Add(_rightAutoHideStrip);
			_topAutoHideStrip = new AutoHideStrip( WindowManager, this, DockStyle.Top);
			Controls.Add(_topAutoHideStrip);
			_bottomAutoHideStrip = new AutoHideStrip( WindowManager, this, DockStyle.Bottom);
			Controls.Add(_bottomAutoHideStrip);
		}

		public Control ParentControl
		{
			get
			{
				return _parentControl;
			}
		}

		/// <summary>
		/// The 'Fill' control for this ZoneHost.  This control will 'fill' in any area remaining after all of the Zones have been DOCKed into this ZoneHost.
		/// This control cannot be configured after the dock is complete... meaning the user can't "float" it or dock the control in this ZoneHost.
		/// adding a control to this property of the ZoneWindow will place it on the ZoneWindow as a fill control.
		/// </summary>
		public Control FillControl
		{
			get 
			{
				return _fillControl;
			}
			set 
			{
				// The control is docked Fill and added as a child; InternalReadAttributesFromXml
				// later moves it to index 0.
				_fillControl = value;
				_fillControl.Dock = DockStyle.Fill;
				Controls.Add( _fillControl );		
			}
		}

		/// <summary>
		/// Nothing is done here; the layout of child zones comes from their Dock settings.
		/// </summary>
		protected override void InternalReorganizeChildren() 
		{
		}

		public override void GenerateDockTargets(WindowContent content, ContentSize sizeInfo, DragDimension contentDimension, TargetCollection dockTargets)
		{
			// Returns without adding targets while this window itself is being moved.
			if (IsMoving)
				return; // no point in docking on self, perhaps during construction
			WindowContentType type = content.ContentType;
			// Only panel content gets targets from this window; other content types add nothing.
			if (type == WindowContentType.Panel)
			{
				// The rectangle starts as the screen area inside the strips. Each Generate call
				// below trims away the zones docked on its side, in the order top, left, right,
				// bottom.
				Rectangle remainDockingRect = CalculateRemainingRectangle();
				// CAUTION, contained in these next methods is logic to adjust remainDockingRect.Y and remainDockingRect.Height etc.
				GenerateTopDockTargets(content, sizeInfo, contentDimension, dockTargets, ref remainDockingRect);
				GenerateLeftDockTargets(content, sizeInfo, contentDimension, dockTargets, ref remainDockingRect);
				GenerateRightDockTargets(content, sizeInfo, contentDimension, dockTargets, ref remainDockingRect);
				GenerateBottomDockTargets(content, sizeInfo, contentDimension, dockTargets, ref remainDockingRect);
				// After going through all docked content zones, (T,L,R,B) remainDockingRect will now represent the area on the dockwindow where contentzones have 
				// not been docked... minus auto hide tabs.  Make a docking target zone for remainDockingRect
				if (!CalculateRemainingRectangle().Equals(remainDockingRect))
				{
					// means something was subtract from remainDockingRect's size, reduce the rectangle a 2 pixel border so that it MUST
					// snap to the T,B,L,R REMAINDER ZONE target rectangle and not the FLOATING ZONE target rectangle
					remainDockingRect.Inflate( -2, -2 );
					GenerateMyDockTargets(content, dockTargets, contentDimension,  remainDockingRect, ZoneLocationType.RemainderZone);
				}
				// get the remaining rectangle (the area inside the auto-hide strips) again
				remainDockingRect = CalculateRemainingRectangle();
				Rectangle hostDockingRect = new Rectangle(System.Drawing.Point.Empty, ClientRectangle.Size);
				if (remainDockingRect != RectangleToScreen(hostDockingRect))
				{
					remainDockingRect.Inflate( 2, 2 );
				}
				GenerateMyDockTargets(content, dockTargets, contentDimension,  remainDockingRect, ZoneLocationType.FloatingZone); 
			}
		}

		/// <summary>
		/// The result is in screen coordinates. Example: the client area on screen is
		/// (0,0,800,600), the left and bottom strips measure 24 and the others 0. That gives
		/// (24,0,776,576).
		/// </summary>
		protected virtual  Rectangle CalculateRemainingRectangle()
		{
			if (_leftAutoHideStrip == null)
			{
				CreateAutoHideStrips();
			}

			Rectangle remainDockingRect = RectangleToScreen(ClientRectangle);

			remainDockingRect 
				= new Rectangle(remainDockingRect.Left + _leftAutoHideStrip.ClientRectangle.Width, 
				remainDockingRect.Top + _topAutoHideStrip.ClientRectangle.Height, 
				remainDockingRect.Width - _leftAutoHideStrip.ClientRectangle.Width - _rightAutoHideStrip.ClientRectangle.Width, 
				remainDockingRect.Height -  _topAutoHideStrip.ClientRectangle.Height - _bottomAutoHideStrip.ClientRectangle.Height);

			return remainDockingRect;
		}

		private void GenerateTopDockTargets(WindowContent content, ContentSize sizeInfo, DragDimension contentDimension, TargetCollection dockTargets, ref Rectangle remainDockingRect)
		{
			// Zones that are being moved are skipped. A zone offers its own targets only for
			// content that can dock horizontally, but it always pushes the rectangle's top down to
			// its bottom edge while keeping the rectangle's bottom fixed. Example: Y 0 and Height
			// 600 with a zone ending at 80 gives Y 80 and Height 520.
			ZoneCollection topCollection = GetVisibleContentZones(DockStyle.Top);
			foreach (Zone topContent in topCollection)
			{
				if (!topContent.IsMoving)
				{
					if (content.CanDockHorizontally)
					{
						topContent.GenerateDockTargets(content, sizeInfo, contentDimension, dockTargets);
					}
					Rectangle topRect = topContent.RectangleToScreen(topContent.ClientRectangle);
					if (remainDockingRect.Y < topRect.Bottom)
					{
						remainDockingRect.Height -= (topRect.Bottom - remainDockingRect.Y);
						remainDockingRect.Y = topRect.Bottom;
					}
				}
			}
		}

		private void GenerateLeftDockTargets(WindowContent content, ContentSize sizeInfo, DragDimension contentDimension, TargetCollection dockTargets, ref Rectangle remainDockingRect)
		{
			// This mirrors the top case on the horizontal axis: the left edge moves right to the
			// zone's right edge and the width shrinks by the same amount, keeping the right edge
			// fixed.
			ZoneCollection leftCollection = GetVisibleContentZones(DockStyle.Left);
			foreach (Zone leftContent in leftCollection)
			{
				if (!leftContent.IsMoving)
				{
					if (content.CanDockVertically)
					{
						leftContent.GenerateDockTargets(content, sizeInfo, contentDimension, dockTargets);
					}
					Rectangle leftRect = leftContent.RectangleToScreen(leftContent.ClientRectangle);
					if (remainDockingRect.X < leftRect.Right)
					{
						remainDockingRect.Width -= (leftRect.Right - remainDockingRect.X);
						remainDockingRect.X = leftRect.Right;
					}
				}
			}
		}

		private void GenerateRightDockTargets(WindowContent content, ContentSize sizeInfo, DragDimension contentDimension, TargetCollection dockTargets, ref Rectangle remainDockingRect)
		{
			// Only the width is reduced, so X stays put and the right edge moves in to the zone's
			// left edge. Example: Right 800 with a zone starting at 650 takes 150 off the width.
			ZoneCollection rightCollection = GetVisibleContentZones(DockStyle.Right);
			foreach (Zone rightContent in rightCollection)
			{
				if (!rightContent.IsMoving)
				{
					if (content.CanDockVertically)
					{
						rightContent.GenerateDockTargets(content, sizeInfo, contentDimension, dockTargets);
					}
					Rectangle rightRect = rightContent.RectangleToScreen(rightContent.ClientRectangle);
					if (remainDockingRect.Right > rightRect.Left)
					{
						remainDockingRect.Width -= (remainDockingRect.Right - rightRect.Left);
					}
				}
			}
		}

		private void GenerateBottomDockTargets(WindowContent content, ContentSize sizeInfo, DragDimension contentDimension, TargetCollection dockTargets, ref Rectangle remainDockingRect)
		{
			// Only the height is reduced, so the rectangle's bottom rises to the zone's top and Y
			// is unchanged.
			ZoneCollection bottomCollection = GetVisibleContentZones(DockStyle.Bottom);
			foreach (Zone bottomContent in bottomCollection)
			{
				if (!bottomContent.IsMoving)
				{
					if (content.CanDockHorizontally)
					{
						bottomContent.GenerateDockTargets(content, sizeInfo, contentDimension, dockTargets);
					}
					Rectangle bottomRect = bottomContent.RectangleToScreen(bottomContent.ClientRectangle);
					if (remainDockingRect.Bottom > bottomRect.Top)
					{
						remainDockingRect.Height -= (remainDockingRect.Bottom - bottomRect.Top);
					}
				}
			}
		}

		/// <summary>
		/// Every target shares the same rectangle. Content that docks horizontally gets top and
		/// bottom targets, content that docks vertically gets left and right targets, and the
		/// modifier is ORed into each location so InternalZoneDock can recognise a remainder drop.
		/// </summary>
		private void GenerateMyDockTargets(WindowContent content, TargetCollection dockTargets, DragDimension contentDimension, Rectangle rect, ZoneLocationType modifier)
		{
			if (content.CanDockHorizontally)
			{
				dockTargets.Add( Target.TopDockTarget(rect, contentDimension, this, ZoneLocationType.TopZone|modifier) );
			}
			if (content.CanDockVertically)
			{
				dockTargets.Add( Target.LeftDockTarget(rect, contentDimension, this, ZoneLocationType.LeftZone|modifier) );
			}
			if (content.CanDockVertically)
			{
				dockTargets.Add( Target.RightDockTarget(rect, contentDimension, this, ZoneLocationType.RightZone|modifier) );
			}
			if (content.CanDockHorizontally)
			{
				dockTargets.Add( Target.BottomDockTarget(rect, contentDimension, this, ZoneLocationType.BottomZone|modifier) );
			}
		}

		/// <summary>
		/// Layout is suspended while the zone moves. NotifyDockChanged runs in the finally block
		/// after ResumeLayout, so it fires even when docking throws.
		/// </summary>
		public override void DockContent( ZonePanel contentZone, Rectangle approxDestination, ZoneLocationType dockLocation )
		{
			SuspendLayout();
			try
			{
				contentZone.NotifyDockChanging( this, true );

				// A zone already owned by this window is first removed as a child, passing the
				// current State, before it is docked again.
				if (this == contentZone.OwnerZone)
					RemoveChild(contentZone, base.State);
    
				contentZone.UpdateOwner(this);
				contentZone.ShowCaption();

				// approxDestination is in screen coordinates and is converted to client
				// coordinates to become the zone's Bounds.
				InternalZoneDock( contentZone, dockLocation, RectangleToClient(approxDestination) );
			}
			finally
			{
				ResumeLayout();
				contentZone.NotifyDockChanged( this, true );
			}
		}

		protected override int InternalZoneDock( Zone contentZone, ZoneLocationType dockLocation, Rectangle newBounds )
		{
			// add directly to controls collection, because dock operations don't use Manager/Docker
			Controls.Add(contentZone);
			// Controls.Add places the zone at the last index. That index is what gets returned
			// unless the drop is a remainder drop.
			int newIndex = this.Controls.Count - 1;
			
			// A remainder drop moves the zone to the lowest index after the fill control, so it is
			// laid out after the docked zones and sits against the remaining space rather than the
			// window edge.
			if ((dockLocation & ZoneLocationType.RemainderZone) == ZoneLocationType.RemainderZone)
			{
				// 0 is the FillControl (or in a ToolWindow 1 is the FillControl and 0 is the ToolStripWindowPanel)
				if (null == _fillControl)
				{
					newIndex = 0;
				}
				else
				{
					newIndex = 1;
				}
				this.Controls.SetChildIndex(contentZone, newIndex);
			}
			// dock mode is set in zone collection
			switch (dockLocation & (ZoneLocationType.LeftZone | ZoneLocationType.RightZone|ZoneLocationType.TopZone| ZoneLocationType.BottomZone))
			{
				case(ZoneLocationType.TopZone):
					contentZone.Dock = DockStyle.Top;
					contentZone.ResizeIndicatorDock = DockStyle.Bottom;
					break;
				case(ZoneLocationType.LeftZone):
					contentZone.Dock = DockStyle.Left;
					contentZone.ResizeIndicatorDock = DockStyle.Right;
					break;
				case(ZoneLocationType.RightZone):
					contentZone.Dock = DockStyle.Right;
					contentZone.ResizeIndicatorDock = DockStyle.Left;
					break;
				case(ZoneLocationType.BottomZone):
					contentZone.Dock = DockStyle.Bottom;
					contentZone.ResizeIndicatorDock = DockStyle.Top;
					break;
				default:
					// should never happen
					contentZone.Dock = DockStyle.Left;
					contentZone.ResizeIndicatorDock = DockStyle.Right;
					break;
			}
			// Inserting remainder drops at the front of ChildZones matches the low z-order they
			// were just given.
			if ((dockLocation & ZoneLocationType.RemainderZone) == ZoneLocationType.RemainderZone)
			{
				ChildZones.Insert(0,contentZone,contentZone.Dock);
			}
			else
			{
				ChildZones.Add( contentZone, contentZone.Dock );
			}
			// LastSize recorded here is what InternalReDock and InternalUnpinZone later restore.
			contentZone.Bounds    = newBounds;
			contentZone.LastSize = newBounds.Size;

			// After the strips exist, each is moved to the last index in turn. All four end up
			// above every zone in index order and are laid out first along the outer edges.
			if (_leftAutoHideStrip == null)
			{
				CreateAutoHideStrips();
			}

			// restore four hosts (auto-hide strips) to proper zorder
			Controls.SetChildIndex(_leftAutoHideStrip, Controls.Count - 1);
			Controls.SetChildIndex(_rightAutoHideStrip, Controls.Count - 1);
			Controls.SetChildIndex(_topAutoHideStrip, Controls.Count - 1);
			Controls.SetChildIndex(_bottomAutoHideStrip, Controls.Count - 1);

			return newIndex;
		}

		protected override void InternalShowChild(Zone childZone)
		{
			// This holds the last index before any reordering.
			int autoHideStripZorder = Controls.Count - 1;
			try
			{
				this.SuspendLayout();
				if (null != GetVisibleContentZones())
				{ 
					// The zone's position among visible zones, plus one for a fill control,
					// becomes its z-order. A zone missing from that list gives -1, which without a
					// fill control skips the move.
					int zOrder = GetVisibleContentZones().IndexOf(childZone);
					if (null != _fillControl)
					{
						zOrder ++;
					}
					if (zOrder >= 0)
					{
						Controls.SetChildIndex(childZone, zOrder);
					}
					
					// keep the zone below the 4 auto-hide strips
					if ((Controls.IndexOf(childZone) == autoHideStripZorder) && (autoHideStripZorder>=4))
					{
						// A zone left at the last index, above the strips, is moved four places
						// lower. Example: with 9 controls and the zone at 8, it goes to 4. This
						// needs at least four controls below it.
						Controls.SetChildIndex(childZone, autoHideStripZorder-4);
					}
				}
			}
			finally
			{
				this.ResumeLayout();
			}
			// The base handling runs only after layout has resumed.
			base.InternalShowChild(childZone);
		}

		/// <summary>
		/// Toolbar zones are not docked by this window; the call has no effect.
		/// </summary>
		public override void DockContent( ZoneToolbar contentZone, Rectangle approxDestination, ZoneLocationType dockLocation )
		{
		}

		/// <summary>
		/// Owner and caption are always updated. The size, dock and z-order restore runs only when
		/// ChildZones still has an entry for the zone.
		/// </summary>
		protected override void InternalReDock(Zone previousChild)
		{
			if (previousChild is ZoneContent)
			{
				(previousChild as ZoneContent).NotifyDockChanging( this, true );
			}

			previousChild.UpdateOwner(this);
			previousChild.ShowCaption();

			int index = ChildZones.IndexOf(previousChild);
			if (index != -1)
			{
				this.SuspendLayout();
				try
				{
					// The size recorded in ChildZones is preferred. When that size is empty, the
					// zone's current client size is used, and that becomes both LastSize and Size.
					ChildZones.ReReference(previousChild);

					// We need to use last size recorded by the Zone that is DOCKing
					if (Size.Empty != ChildZones[previousChild].LastSize)
					{
						previousChild.LastSize = ChildZones[previousChild].LastSize;
					}
					else
					{
						previousChild.LastSize = previousChild.ClientRectangle.Size;
					}
					previousChild.Size = previousChild.LastSize;
					// This is actually what the ZoneCollection maintains
					previousChild.Dock = ChildZones[previousChild].Filter;

					// enforce minimum expanded size before redocking
					if (previousChild.Width < previousChild.MinimumSize.Width)
						previousChild.Width = previousChild.MinimumSize.Width;

					// Together with the width check above, this raises each dimension to
					// MinimumSize, so a zone recorded smaller than that comes back at its minimum.
					if (previousChild.Height < previousChild.MinimumSize.Height)
						previousChild.Height = previousChild.MinimumSize.Height;
		
					// The z-order is the zone's position among visible zones, shifted by one when
					// a fill control holds index 0.
					int zOrder = GetVisibleContentZones().IndexOf(previousChild); 
					if (null != _fillControl)
					{
						zOrder = zOrder + 1;
					}
					//if we're re-docked that means the pane is visible
					//and the resize indicator needs to be ordered properly
					switch( previousChild.Dock )
					{
						case DockStyle.Top:
							previousChild.ResizeIndicatorDock = DockStyle.Bottom;
							break;
						case DockStyle.Left:
							previousChild.ResizeIndicatorDock = DockStyle.Right;
							break;
						case DockStyle.Right:
							previousChild.ResizeIndicatorDock = DockStyle.Left;
							break;
						case DockStyle.Bottom:
							previousChild.ResizeIndicatorDock = DockStyle.Top;
							break;
						default:
							// should never happen
							previousChild.ResizeIndicatorDock = DockStyle.Right;
							break;
					}

					// The zone is hidden while it is added and placed, and shown in the finally
					// block after layout resumes, so it appears only at its final position.
					previousChild.Visible = false;
					Controls.Add( previousChild );
					Controls.SetChildIndex( previousChild, zOrder );
				}
				finally
				{
					ResumeLayout();
					previousChild.Visible = true;
				}
			}
			
			// Only ZoneContent zones receive the dock-changed notification, matching the changing
			// notification sent at the start.
			if (previousChild is ZoneContent)
			{
				(previousChild as ZoneContent).NotifyDockChanged( this, true );
			}
		}

		/// <summary>
		/// override method from ZoneHost to add the code relevant for ZoneWindows
		/// </summary>
		/// <param name="xmlOut"></param>
		protected override void InternalWriteAttributesToXml(XmlTextWriter xmlOut)
		{
			// When auto-hide is supported, the strips are created if missing, so all four are
			// always written, in the order left, top, right, bottom.
			base.InternalWriteAttributesToXml(xmlOut);
			if ( WindowManager.AutoHideSupported)
			{
				if (_leftAutoHideStrip == null)
				{
					CreateAutoHideStrips();
				}
				_leftAutoHideStrip.WriteToXml(xmlOut);
				_topAutoHideStrip.WriteToXml(xmlOut);
				_rightAutoHideStrip.WriteToXml(xmlOut);
				_bottomAutoHideStrip.WriteToXml(xmlOut);
			}
		}


		protected override void InternalReadAttributesFromXml(XmlTextReader xmlIn)
		{
			base.InternalReadAttributesFromXml(xmlIn);
			if ( WindowManager.AutoHideSupported)
			{
				// Exactly four AutoHideStrip elements are read. Each strip's id, host type and
				// dock come from the current element's attributes before ReadStartElement moves
				// past it. Any dock other than Top, Bottom or Left fills the right slot. When the
				// next node is InnerZones, the strip reads its contents and the end element is
				// consumed.
				for (int i = 0; i < 4; i++)
				{
					AutoHideStrip autoHideStrip = new AutoHideStrip( new System.Guid(xmlIn.GetAttribute("id")), WindowManager, this, (ZoneHostType)System.Convert.ToInt32(xmlIn.GetAttribute("host-type")), ZoneContentType.Panel, (DockStyle)System.Convert.ToInt32(xmlIn.GetAttribute("dock")));
					xmlIn.ReadStartElement( "AutoHideStrip" );
					switch (autoHideStrip.Dock)
					{
						case DockStyle.Top:
							_topAutoHideStrip = autoHideStrip;
							Controls.Add(_topAutoHideStrip);
							break;
						case DockStyle.Bottom:
							_bottomAutoHideStrip = autoHideStrip;
							Controls.Add(_bottomAutoHideStrip);
							break;
						case DockStyle.Left:
							_leftAutoHideStrip = autoHideStrip;
							Controls.Add(_leftAutoHideStrip);
							break;
						case DockStyle.Right:
						default:
							_rightAutoHideStrip = autoHideStrip;
							Controls.Add(_rightAutoHideStrip);
							break;
					}
					if (xmlIn.Name == "InnerZones")
					{
						autoHideStrip.ReadAttributesFromXml( xmlIn );
						xmlIn.ReadEndElement();
					}

				}
				// If no strip with Left dock was read, CreateAutoHideStrips builds a fresh set of
				// four.
				if (_leftAutoHideStrip == null)
				{
					CreateAutoHideStrips();
				}
			}
			// IMPORTANT: If we have a FillControl, it has to be at a zorder of 0
			//  This is so that all dock children will ZOrder from 0 to Count-1
			if (null != _fillControl)
			{
				Controls.SetChildIndex(_fillControl,0);
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded (e);
		}

		/// <summary>
		/// Only the fill control and the strips that exist are refreshed before the base refresh.
		/// </summary>
		public override void Refresh()
		{
			if (null != _fillControl)
			{
				_fillControl.Refresh();
			}
			if (null != _topAutoHideStrip)
			{
				_topAutoHideStrip.Refresh();
			}
			if (null != _bottomAutoHideStrip)
			{
				_bottomAutoHideStrip.Refresh();
			}
			if (null != _leftAutoHideStrip)
			{
				_leftAutoHideStrip.Refresh();
			}
			if (null != _rightAutoHideStrip)
			{
				_rightAutoHideStrip.Refresh();
			}
			base.Refresh();
		}

		/// <summary>
		/// Returning Size.Empty for every type means this window imposes no minimum size derived
		/// from its children.
		/// </summary>
		protected override Size CalculateMinimumSize(MinimumSizeType type)
		{
			// undo anything that has already been calculated in this window
			return Size.Empty;
		}

		/// <summary>
		/// Only visible zones with a lower index than childZone are checked, and only those docked
		/// perpendicular to it are returned. Example: a Left zone at index 3, with zones 0 to 2
		/// docked Top, Left and Bottom, gets the Bottom zone then the Top zone. A zone not in the
		/// list gives -1, and the result is empty.
		/// </summary>
		internal override ZoneCollection GetResizeSiblings(Zone childZone)
		{
			ZoneCollection resizeSiblings = new ZoneCollection();
			ZoneCollection zones = GetVisibleContentZones();
			int zOrder = zones.IndexOf( childZone );
			for (int i = zOrder-1; i >= 0; i--)
			{	
				// make sure that the zone is perpendicular to the childZone
				if ((childZone.Dock == DockStyle.Left || childZone.Dock == DockStyle.Right) 
					&& (zones[i].Dock == DockStyle.Top || zones[i].Dock == DockStyle.Bottom))
				{
					resizeSiblings.Add( zones[i] );
				}
				else if ((childZone.Dock == DockStyle.Top || childZone.Dock == DockStyle.Bottom) 
					&& (zones[i].Dock == DockStyle.Left || zones[i].Dock == DockStyle.Right))
				{
					resizeSiblings.Add( zones[i] );
				}
			}
			return resizeSiblings;
		}

		/// <summary>
		/// The fill control's client area in screen coordinates, or Rectangle.Empty when there is
		/// no fill control.
		/// </summary>
		public Rectangle FillRectangle
		{
			get 
			{ 
				Rectangle rect= Rectangle.Empty;
				if (null != _fillControl)
				{
					rect = this._fillControl.RectangleToScreen(_fillControl.ClientRectangle);
				}
				return rect;
			}
		}

		/// <summary>
		/// The strip is chosen from the zone's DetermineDockStyle. Fill, None or any other style
		/// returns null.
		/// </summary>
		public AutoHideStrip DetermineAutoHideStrip(Zone contentZone)
		{		
			if (_leftAutoHideStrip == null)
			{
				CreateAutoHideStrips();
			}
			AutoHideStrip autoHideStrip = null;
			DockStyle dockStyle = contentZone.DetermineDockStyle();
			switch (dockStyle)
			{
				case DockStyle.Top:
					autoHideStrip =_topAutoHideStrip;
					break;
				case DockStyle.Left:
					autoHideStrip = _leftAutoHideStrip;
					break;
				case DockStyle.Right:
					autoHideStrip = _rightAutoHideStrip;
					break;
				case DockStyle.Bottom:
					autoHideStrip =_bottomAutoHideStrip;
					break;
			}
			return autoHideStrip;
		}

		/// <summary>
		/// A zone with a matching strip has its current size stored in its ChildZones entry so it
		/// can be restored later. Otherwise the zone is first re-docked from its ChildZones entry,
		/// and its strip is looked up again. If there is still no strip, it stays docked and the
		/// method returns.
		/// </summary>
		protected override void InternalUnpinZone(Zone contentZone)
		{
			AutoHideStrip autoHideStrip = DetermineAutoHideStrip(contentZone);
			
			// CAUTION, once the zone is removed from the pin-based zone collection,
			// there is a means to identify the zone's last dock size
			if (autoHideStrip != null)
			{
				int index = ChildZones.IndexOf(contentZone);
				if (index != -1)
				{
					ChildZones[contentZone].LastSize = contentZone.Size;
				}
			}
			else
			{
				contentZone.UpdateOwner(this);
				contentZone.ShowCaption();
				int index = ChildZones.IndexOf(contentZone);
				if (index != -1)
				{
					this.SuspendLayout();
					try
					{
						ChildZones.ReReference(contentZone);
						contentZone.LastSize = ChildZones[contentZone].LastSize;
						contentZone.Size = ChildZones[contentZone].LastSize;
						contentZone.Dock = ChildZones[contentZone].Filter;
					}
					finally
					{
						this.ResumeLayout();
					}
				}
				autoHideStrip = DetermineAutoHideStrip(contentZone);
				if (null == autoHideStrip)
				{
					return;
				}
			}
			// For a tabbed host panel, the host is set to AutoHide and each contained content that
			// is not yet unpinned is detached from its parent host and handed to the strip. Any
			// other zone is treated as a single ZoneContent: it is hidden, detached and unpinned
			// between the changing and changed notifications.
			if (contentZone is ZoneHostPanel && contentZone.HostType == ZoneHostType.Tabbed)
			{
				ZoneHost zoneHost = contentZone as ZoneHost;
				zoneHost.State = ZoneState.AutoHide;
				ZoneCollection zones = zoneHost.GetAllContentZones();
				if (null != zones)
				{ 
					foreach (ZoneContent zoneContent in zones)
					{
						if (!zoneContent.Unpinned)
						{
							if (zoneContent.ParentZone != null)
							{
								ZoneHost parentZoneHost = zoneContent.ParentZone;
								parentZoneHost.Controls.Remove(zoneContent);
								parentZoneHost.ReorganizeChildren();
							}
							autoHideStrip.UnpinZone(zoneContent);
						}
					}		
				}	
			}
			else
			{
				ZoneContent zoneContent = contentZone as ZoneContent;		
				zoneContent.NotifyAutoHideStateChanging(AutoHideState.UnpinnedCollapsed);		
				zoneContent.Visible = false;
				if (zoneContent.ParentZone != null)
				{
					ZoneHost parentZoneHost = zoneContent.ParentZone;
					parentZoneHost.Controls.Remove(zoneContent);
					parentZoneHost.ReorganizeChildren();
				}
				autoHideStrip.UnpinZone(zoneContent);	
				zoneContent.NotifyAutoHideStateChanged(AutoHideState.UnpinnedCollapsed);	
			}
		}

		/// <summary>
		/// The strip the zone already has is preferred, then the one matching its dock side. With
		/// neither, nothing happens. For a tabbed host panel, only contents still unpinned are
		/// pinned back and set to Docked. A single content is pinned between the Pinned
		/// notifications.
		/// </summary>
		protected override void InternalPinZone(Zone contentZone)
		{
			AutoHideStrip autoHideStrip = contentZone.AutoHideStrip;
			if (autoHideStrip == null)
			{
				autoHideStrip = DetermineAutoHideStrip(contentZone);
				if (autoHideStrip  == null)
				{
					return;
				}
			}
			if (contentZone is ZoneHostPanel && contentZone.HostType == ZoneHostType.Tabbed)
			{
				ZoneHost zoneHost = contentZone as ZoneHost;
				zoneHost.State = ZoneState.Docked;
				ZoneCollection zones = zoneHost.GetAllContentZones();
				if (null != zones)
				{ 
					foreach (ZoneContent zoneContent in zones)
					{
						if (zoneContent.Unpinned)
						{
							autoHideStrip.PinZone(zoneContent);
							zoneContent.State = ZoneState.Docked; // fires state changed event
						}
					}		
				}	
			}
			else
			{
				ZoneContent zoneContent = contentZone as ZoneContent;
				zoneContent.NotifyAutoHideStateChanging(AutoHideState.Pinned);	
				autoHideStrip.PinZone(zoneContent);
				zoneContent.State = ZoneState.Docked;		
				zoneContent.NotifyAutoHideStateChanged(AutoHideState.Pinned);	
			}
		}
	}
}
