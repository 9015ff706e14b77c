/*
 * Zone is the abstract base for every docking zone. It keeps a static registry from Guid to zone
 * so that zones can be found by id. It also holds the state shared by docked, floating and
 * auto-hide modes, and it forwards docking, closing, pinning and expanding to abstract or virtual
 * Internal* hooks in derived classes. Resizing goes through a lazily created ResizeIndicator,
 * whose events clamp the new size against this zone's and its siblings' minimum sizes before the
 * bounds are applied. WriteToXml and ReadFromXml save and restore the common attributes, and
 * subclasses read or write their own data between the element's start and end tags.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using Bentley.Windowing.Docking.Controls;

namespace Bentley.Windowing.Docking
{
	/// <summary>
	/// Derived classes supply ownership, state, content checks, minimum sizes, docking targets and
	/// XML content, and override the virtual no-op hooks as they need.
	/// </summary>
	public abstract class Zone : ContainerControl
	{
		private WindowManager _manager;
		/// <summary>
		/// Set by MoveStarted and cleared by MoveEnded; nothing in this class reads it except
		/// IsMoving.
		/// </summary>
		private bool _isMoving;
		public bool IsMoving { get { return _isMoving; } }
		public void MoveStarted() { _isMoving = true; }
		public void MoveEnded() { _isMoving = false; }
		
		#region Constructors
		private ZoneType _zoneType;
		private ZoneHostType _zoneHostType;
		private ZoneContentType _zoneContentType;
		private Guid _zoneId;
		private ResizeIndicator _resizeIndicator;
		private string _originalName;
		private bool _ignoreOnResize;
		private Icon _icon;
		private string _iconName;

		/// <summary>
		/// The owners are protected so that derived classes can set them from InternalUpdateOwner
		/// and InternalReReferenceOwner; this class only reads _dockedOwner and _floatingOwner.
		/// </summary>
		protected ZoneHost _dockedOwner;
		protected ZoneHost _floatingOwner;
		protected ZoneHost _autoHideOwner;
		internal AutoHideExpandedHost _autoHideExpandedHost;
		private AutoHideStrip _autoHideStrip;
		private Tab _expandTab;
        private Size _expandSize;
		private bool _mouseEntered;
		private AutoHideState _autoHideState;
		private Size _lastSize;

        private FormBorderStyle _formBorderStyle = FormBorderStyle.Sizable;
		
		/// <summary>
		/// An empty Guid means a new zone, so a fresh id is made. A given id replaces any zone
		/// already registered under it, so the registry always maps an id to the most recently
		/// built zone.
		/// </summary>
		protected Zone(
			Guid zoneId,
			WindowManager manager,
			ZoneType zoneType,
			ZoneHostType zoneHostType,
			ZoneContentType zoneContentType)
		{
			_manager = manager;
			_zoneType = zoneType;
			_zoneHostType = zoneHostType;
			_zoneContentType = zoneContentType;
			
			if(zoneId == Guid.Empty)
			{
				_zoneId = Guid.NewGuid();
			}
			else
			{
				_zoneId = zoneId;
			}
            //
			// Add zone to the set of all zones
			//
            if (allZones.Contains(_zoneId)) { allZones.Remove(_zoneId); }
			allZones.Add(_zoneId ,this);
		}
		#endregion
		
		#region Public Properties

		#region General Zone

		public Guid Id { get { return _zoneId; } }
		public ZoneType Type { get { return _zoneType; } }
		public ZoneHostType HostType { get { return _zoneHostType; } }
		public ZoneContentType ContentType { get { return _zoneContentType; } }
		public WindowManager WindowManager { get { return _manager; } }

		public virtual bool IsActiveZone { get { return false; } }

		public ZoneHost ParentZone { get { return Parent as ZoneHost; } }
		/// <summary>
		/// Returns the parent panel's own TopZoneHostPanel when it has one, otherwise the parent
		/// panel itself, and null when the parent is not a ZoneHostPanel.
		/// </summary>
		public ZoneHostPanel TopZoneHostPanel
		{
			get
			{
				ZoneHostPanel retVal = Parent as ZoneHostPanel;
				if(retVal != null)
				{
					ZoneHostPanel topZone = retVal.TopZoneHostPanel;
					if(null != topZone)
					{
						retVal = topZone;
					}
				}
				return retVal;
			}
		}

		/// <summary>
		/// Walks up Parent while each parent is a ZoneHost and returns the outermost one; null when
		/// the direct parent is not a ZoneHost.
		/// </summary>
		public ZoneHost RootParentZone
		{
			get
			{
				Zone lastControl = this;
				ZoneHost control;
				ZoneHost retVal = null;
				
				while((control = lastControl.Parent as ZoneHost) != null)
				{
					retVal = control;
					lastControl = control;
				}
				return retVal;
			}
		}

		/// <summary>
		/// Same walk as RootParentZone but through OwnerZone, so it follows ownership rather than
		/// the control tree; null when this zone has no owner.
		/// </summary>
		public ZoneHost RootOwnerZone
		{
			get
			{
				Zone lastControl = this;
				ZoneHost control;
				ZoneHost retVal = null;
				
				while((control = lastControl.OwnerZone) != null)
				{
					retVal = control;
					lastControl = control;
				}
				return retVal;
			}
		}

		public string OriginalName { get { return _originalName; } set { _originalName = value; } }
		public virtual bool IgnoreOnResize 
		{ 
			get { return _ignoreOnResize; } 
			set { _ignoreOnResize = value; }
		}

		public abstract ZoneHost OwnerZone { get; }
		internal virtual void InvalidateCaption() {}
	
		internal void UpdateOwner(ZoneHost newOwner) { InternalUpdateOwner(newOwner); }
		protected abstract void InternalUpdateOwner(ZoneHost newOwner);

		internal void ReReferenceOwner(ZoneHost newOwner) { InternalReReferenceOwner(newOwner); }
		protected abstract void InternalReReferenceOwner(ZoneHost newOwner);

		public ZoneHost DockedOwner { get { return _dockedOwner; } }
		/// <summary>
		/// Only the floating owner knows the floating size; a zone that is not floating reports
		/// Size.Empty.
		/// </summary>
		public virtual Size FloatingSize
		{
			get
			{
				if(_floatingOwner != null)
				{
					return _floatingOwner.GetFloatingSizeForZone(this);
				}
				return Size.Empty;
			}
		}

		internal virtual AutoHideExpandedHost AutoHideExpandedHost
		{
			get { return _autoHideExpandedHost; }
			set { _autoHideExpandedHost = value; }
		}
		internal virtual AutoHideStrip AutoHideStrip
		{
			get { return _autoHideStrip; }
			set { _autoHideStrip = value; }
		}
		public Tab ExpandTab
		{
			get { return _expandTab; }
			set { _expandTab = value; }
		}
		public Size ExpandSize
		{
			get { return _expandSize; }
			set { _expandSize = value; }
		}

		public bool MouseEntered
		{
			get { return _mouseEntered; }
			set { _mouseEntered = value; }
		}

		public virtual bool AutoHideGroup { get { return ZoneState.AutoHideGroup == State; } }

		public AutoHideState AutoHideState { get { return _autoHideState; } }

		internal virtual void NotifyAutoHideStateChanging(AutoHideState autoHideState) {}
		/// <summary>
		/// Overrides must call this base method, or AutoHideState will keep its old value.
		/// </summary>
		internal virtual void NotifyAutoHideStateChanged(AutoHideState autoHideState)
		{
			_autoHideState = autoHideState;
		}
		
		internal Size LastSize
		{
			get { return _lastSize; }
			set { _lastSize = value; }
		}
		
		public abstract ZoneState State { get; set; }

		public virtual bool IsAllowedToExpand() { return false; }
		public virtual bool IsAllowedToCollapse() { return false; }

		public abstract bool HasContent { get; }
		public abstract bool HasVisibleContent { get; }
	
		public abstract bool CanAutoHide { get; }
		internal abstract bool CanAutoHideGroup { get; }	

		internal abstract bool Undockable { get; }
		internal abstract bool Closeable { get; }

		/// <summary>
		/// Only a Vertical host uses the vertical calculation; every other host type, Tabbed
		/// included, uses the horizontal one.
		/// </summary>
		public Size MinimumSize
		{
			get 
			{
				if(HostType == ZoneHostType.Vertical)
				{
					return CalculateMinimumSize(MinimumSizeType.Vertical);
				}
				return CalculateMinimumSize(MinimumSizeType.Horizontal);
			}
		}
		internal Size GetMinimumSize(MinimumSizeType type)
		{
			return CalculateMinimumSize(type);
		}
		protected abstract Size CalculateMinimumSize(MinimumSizeType type);

		public virtual void HideCaption()	{}
		public virtual void ShowCaption()	{}
		public virtual void UpdateCaption()	{}

		public abstract bool UseWindowPosButton { get; }
		public abstract bool Unpinned { get; }

		public FormBorderStyle FormBorderStyle
		{
			get { return _formBorderStyle; }
			set { _formBorderStyle = value; }
		}

		public System.Drawing.Icon Icon
		{
			get { return _icon; }
			set { _icon = value; }
		}
        public string IconName
		{
			get { return _iconName; }
			set { _iconName = value; }
		}

		#endregion
		
		#region Docking
		
		public void DockContent(ZoneContent contentZone, Rectangle approxDestination, ZoneLocationType dockLocation)
		{
			if(contentZone is ZonePanel)
			{
				DockContent(contentZone as ZonePanel, approxDestination, dockLocation);
			}
			else if(contentZone is ZoneToolbar)
			{
				DockContent(contentZone as ZoneToolbar, approxDestination, dockLocation);
			}
		}
		public void DockContent(Zone contentZone, Rectangle approxDestination, ZoneLocationType dockLocation)
		{
			if(contentZone is ZoneContent)
			{
				DockContent(contentZone as ZoneContent, approxDestination, dockLocation);
			}
			else if(contentZone is ZoneHost)
			{
				DockContent(contentZone as ZoneHost, approxDestination, dockLocation);
			}
		}

		/// <summary>
		/// Converts the public DockLocation through dockLocationTranslation by its integer value,
		/// so it can only be given values that index that six-entry table.
		/// </summary>
		protected virtual void DockContent(ZonePanel contentZone, Rectangle approxDestination, DockLocation dockLocation)
		{
			DockContent(contentZone, approxDestination, dockLocationTranslation[(int) dockLocation]);
		}
		/// <summary>
		/// Wraps the content in a new ZonePanel or ZoneToolbar according to its content type; any
		/// other content type docks nothing.
		/// </summary>
		public void DockContent(WindowContent windowContent, Rectangle approxDestination, DockLocation dockLocation)
		{
			if(windowContent.ContentType == WindowContentType.Panel)
			{
				ZonePanel newPanel = new ZonePanel(this.WindowManager, windowContent);
				DockContent(newPanel, approxDestination, dockLocation);
			}
			else if(windowContent.ContentType == WindowContentType.Toolbar)
			{
				ZoneToolbar newToolbar = new ZoneToolbar(this.WindowManager, windowContent);
				DockContent(newToolbar, approxDestination, dockLocationTranslation[(int) dockLocation]);
			}
		}

		public abstract void GenerateDockTargets(WindowContent content, ContentSize sizeInfo, DragDimension contentDimension, TargetCollection dockTargets);
		public abstract void DockContent(ZonePanel contentZone, Rectangle approxDestination, ZoneLocationType dockLocation);
		public abstract void DockContent(ZoneToolbar contentZone, Rectangle approxDestination, ZoneLocationType dockLocation);
        public abstract void DockContent(ZoneHost contentZone, Rectangle approxDestination, ZoneLocationType dockLocation);

        /// <summary>
        /// The content is docked only when the window manager's CheckLayout returns false. It then
        /// goes in as a tab, into the parent when the parent is a tabbed host and into this zone
        /// otherwise, aimed at the content's own screen rectangle. The WindowContent is added to
        /// the manager's Windows collection whether or not it was docked.
        /// </summary>
        public WindowContent TabDockPanel(Control content, Object id, String caption, Size horizontalSize, Size verticalSize)
        {
            WindowContent windowContent = new WindowContent(content, id, caption, WindowContentType.Panel, horizontalSize, verticalSize);

            if (!this.WindowManager.CheckLayout(windowContent))
            {
                ZonePanel panelContainer = new ZonePanel(this.WindowManager, windowContent);

                if (null != ParentZone && ParentZone.HostType == ZoneHostType.Tabbed)
                {
                    ParentZone.DockContent(panelContainer, content.RectangleToScreen(content.Bounds), ZoneLocationType.TabZone);
                }
                else
                {
                    DockContent(panelContainer, content.RectangleToScreen(content.Bounds), ZoneLocationType.TabZone);
                }
            }
            WindowContentCollection windows = this.WindowManager.Windows as WindowContentCollection;
            if (null != windows)
            {
                windows.Add(windowContent);
            }
            return windowContent;
        }
		
		public abstract void FlipDocking();

		#endregion
		
		#region Resizing

		/// <summary>
		/// A Form parent belongs to this zone and is closed and disposed with it. If that form is
		/// also the expanded auto-hide host, the field is cleared first so the form is not closed
		/// twice. After that the zone leaves its auto-hide strip and its owner and is removed from
		/// the registry.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				Form form = Parent as Form;
				if(null != form)
				{
					 if(form == _autoHideExpandedHost)
					 {
						 _autoHideExpandedHost = null;
					 }

					 form.Close();
					 form.Dispose();
				}
				if(null != _autoHideExpandedHost)
				{
					_autoHideExpandedHost.Close();
					_autoHideExpandedHost.Dispose();
					_autoHideExpandedHost = null;
				}
				if(null != _autoHideStrip)
				{
					_autoHideStrip.RemoveTab(this);
					_autoHideStrip = null;
				}
				if(OwnerZone != null)
				{
					OwnerZone.RemoveChild(this, OwnerZone.State);
				}
				allZones.Remove(Id);
			}
			base.Dispose(disposing);
		}
		internal bool HasResizeIndicator { get { return _resizeIndicator != null; } }

		/// <summary>
		/// Setting a dock other than None creates the indicator on first use and wires its events
		/// once. It is then moved to the last child index; WinForms lays out docked children
		/// starting from the last index, so the indicator takes the edge before the other docked
		/// children. Setting None removes and disposes it.
		/// </summary>
		internal DockStyle ResizeIndicatorDock
		{
			get { return (_resizeIndicator != null) ? _resizeIndicator.Dock : DockStyle.None; }
			set
			{
				if(value != DockStyle.None)
				{
					if(_resizeIndicator == null)
					{
						_resizeIndicator = new ResizeIndicator(this);
						_resizeIndicator.ResizeNow += new ResizeEventHandler(ResizeIndicatorResizeNow);
						_resizeIndicator.FixResizeDimension += new FixResizeDimensionEventHandler(ResizeIndicatorFixResizeDimension);
					}
					_resizeIndicator.Dock = value;
					Controls.Add(_resizeIndicator);
					Controls.SetChildIndex(_resizeIndicator, Controls.Count - 1);
				}
				else
				{
					if(_resizeIndicator != null)
					{
						Controls.Remove(_resizeIndicator);
						_resizeIndicator.Dispose();
						_resizeIndicator = null;
					}
				}
			}
		}
		
		//
		// These functions are provided for when the RectangleToScreen(ClientRectangle)
		// is not correct.  Some classes derived from this one need to do some adjustments
		// because of their appearance.

		public virtual System.Drawing.Rectangle DockingRectangle
		{
			get
			{ 
				// Use the client rectangle and exclude the resize indicator region
				Rectangle retVal = RectangleToScreen(ClientRectangle);
				// Only the one side where the indicator is docked is trimmed by 5 pixels. For
				// example, a Top indicator on a screen rectangle at Y=100 with a height of 200
				// moves Y to 105, and since Y changes but Height does not, the rectangle shifts
				// down rather than shrinks.
				if(ResizeIndicatorDock == DockStyle.Top)
				{
					retVal.Y += 5;
				}
				else if(ResizeIndicatorDock == DockStyle.Left)
				{
					retVal.X += 5;
				}
				else if(ResizeIndicatorDock == DockStyle.Bottom)
				{
					retVal.Height -= 5;
				}
				else if(ResizeIndicatorDock == DockStyle.Right)
				{
					retVal.Width -= 5;
				}
				return retVal;
			}
		}

		/// <summary>
		/// When the zone has an owner, the owner decides how the new bounds fit among its children;
		/// only an unowned zone sets Bounds directly.
		/// </summary>
		public virtual void UpdateBounds(Rectangle newBounds)
		{
			if(OwnerZone != null)
			{
				OwnerZone.UpdateChildBounds(this, newBounds);
			}
			else
			{
				Bounds = newBounds;
			}
		}
		/// <summary>
		/// The walk recurses only through Zone controls, and it suspends the first non-Zone control
		/// on each path without descending into it.
		/// </summary>
		protected static void SuspendNonZoneChildrenLayout(Control c)
		{
			if(!(c is Zone))
			{
				c.SuspendLayout();
			}
			else
			{
				foreach(Control control in c.Controls)
				{
					SuspendNonZoneChildrenLayout(control);
				}
			}
		}
		/// <summary>
		/// Mirrors SuspendNonZoneChildrenLayout over the same controls; each resumed control is
		/// laid out once and repainted.
		/// </summary>
		protected static void ResumeNonZoneChildrenLayout(Control c)
		{
			if(!(c is Zone))
			{
				c.ResumeLayout(false);
				c.PerformLayout();
				c.Invalidate();
			}
			else
			{
				foreach(Control control in c.Controls)
				{
					ResumeNonZoneChildrenLayout(control);
				}
			}
		}
		/// <summary>
		/// Content layout is suspended while the bounds change, so content lays out once, at the
		/// final size, rather than at each step of the owner's rearrangement.
		/// </summary>
		private void ResizeIndicatorResizeNow(object sender, ResizeEventArgs e)
		{
			SuspendNonZoneChildrenLayout(this);
			OnResizeIndicatorResizeNow(sender, e);
			ResumeNonZoneChildrenLayout(this);
		}
		/// <summary>
		/// Clamps the proposed size in two stages. First it raises the size to this zone's own
		/// minimum and returns at once. Then, when the zone grows and has resize siblings, it caps
		/// the growth so that no sibling drops below its minimum.
		/// </summary>
		private void ResizeIndicatorFixResizeDimension(object sender, FixResizeDimensionEventArgs e)
		{
			ZoneCollection resizeSiblings = null;
			if(ParentZone != null)
			{
				resizeSiblings = ParentZone.GetResizeSiblings(this);
			}
			if(e.ResizeDimension == ResizeDimension.ResizeHeight)
			{
				if(MinimumSize.Height > e.NewDimension)
				{
					e.NewDimension = MinimumSize.Height;
					return;
				}
			}
			else if(e.ResizeDimension == ResizeDimension.ResizeWidth)
			{
				if(MinimumSize.Width > e.NewDimension)
				{
					e.NewDimension = MinimumSize.Width;
					return;
				}
			}
			//
			// We need to make sure that any sibling zone will not become smaller than
			// their minimum sizes.
			//
			if(resizeSiblings != null)
			{
				if(e.ResizeDimension == ResizeDimension.ResizeHeight)
				{
					// Each sibling is assumed to lose the full growth. A sibling that would fall
					// short cuts the growth by its shortfall, and the loop repeats until one pass
					// makes no change. Example: height 100, proposed 150, sibling 80 with minimum
					// 60. It would drop to 30, which is 30 short, so the growth falls to 20 and
					// the proposal to 120. The next pass leaves the sibling at exactly 60, so the
					// result is 120.
					if(Height < e.NewDimension)
					{
						int lastNewDimension = e.NewDimension;
						do
						{
							e.NewDimension = lastNewDimension;
							int adjustment = lastNewDimension - Height;
							foreach(Zone zone in resizeSiblings)
							{
								int newHeight = zone.Height - adjustment;
								if(newHeight < zone.MinimumSize.Height)
								{
									int fix = adjustment - (zone.MinimumSize.Height - newHeight );
									lastNewDimension = Height + fix;
									adjustment = fix;
								}
							}
						}while(e.NewDimension != lastNewDimension);
					}
				}
				else if(e.ResizeDimension == ResizeDimension.ResizeWidth)
				{
					if(Width < e.NewDimension)
					{
						int lastNewDimension = e.NewDimension;
						do
						{
							e.NewDimension = lastNewDimension;
							int adjustment = lastNewDimension - Width;
							foreach(Zone zone in resizeSiblings)
							{
								int newWidth = zone.Width - adjustment;
								if(newWidth < zone.MinimumSize.Width)
								{
									int fix = adjustment - (zone.MinimumSize.Width - newWidth );
									lastNewDimension = Width + fix;
									adjustment = fix;
								}
							}
						}while(e.NewDimension != lastNewDimension);
					}
				}
			}
		}
		/// <summary>
		/// Changes only the dimension being resized and sends the result through UpdateBounds, so
		/// an owner can still adjust it.
		/// </summary>
		protected virtual void OnResizeIndicatorResizeNow(object sender, ResizeEventArgs e)
		{
			Rectangle bounds = Bounds;
			if(e.ResizeDimension == ResizeDimension.ResizeHeight)
			{
				bounds.Height = e.NewDimension;
			}
			else
			{
				bounds.Width = e.NewDimension;
			}
			UpdateBounds(bounds);
		}

        /// <summary>
        /// A zone hosted directly in a floating host shows and hides that host along with itself.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (Parent is IFloatingHost)
            {
                (Parent as Control).Visible = value;
            }
            base.SetVisibleCore(value);
        }
		#endregion

		public void SetActiveStatus (bool newStatus)
		{
			InternalSetActiveStatus (newStatus);
		}

		protected virtual void InternalSetActiveStatus (bool newStatus)
		{
        }

		#region Closing

		public virtual void SetFocus() {}

		public void CloseZone()
		{
			CloseZone(false);
		}
		/// <summary>
		/// The cancel arguments are created here and never returned, so a caller using this
		/// overload cannot tell whether the close was cancelled.
		/// </summary>
		public void CloseZone(bool userAction)
		{
			CancelEventArgs e = new CancelEventArgs();
			CloseZone(e, userAction);
		}
		/// <summary>
		/// This overload treats the close as a user action; the parameterless one does not.
		/// </summary>
		public void CloseZone(CancelEventArgs e)
		{
			InternalCloseZone(e, true);
		}
		public void CloseZone(CancelEventArgs e, bool userAction)
		{
			InternalCloseZone(e, userAction);
		}
		protected abstract void InternalCloseZone(CancelEventArgs e, bool userAction);

        #endregion
		#region Pinning

		public void Unpin()
		{
			InternalUnpin();
		}
		protected abstract void InternalUnpin();
		
		public void Pin()
		{
			InternalPin();
		}
		protected abstract void InternalPin();

		
		#endregion

		#region Expand/Collapse
		
		public void Expand()
		{
			Expand(true);
		}
		/// <summary>
		/// The parameterless Expand and Collapse both fade; the base hooks do nothing, so only
		/// derived classes that override them react.
		/// </summary>
		public void Expand(bool fade)
		{
			InternalExpand(fade);
		}
		protected virtual void InternalExpand(bool fade) {}

		public void Collapse()
		{
			Collapse(true);
		}
		public void Collapse(bool fade)
		{
			InternalCollapse(fade);
		}
		protected virtual void InternalCollapse(bool fade) {}

		#endregion

		public virtual void RemoveContent() {}
		
		/// <summary>
		/// The element is named after the runtime type, so ReadFromXml only accepts an element
		/// written by a zone of the same concrete class. Enum values are written as integers.
		/// </summary>
		public void WriteToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement(GetType().Name);
			xmlOut.WriteAttributeString("type", ((int) Type).ToString());
			xmlOut.WriteAttributeString("content-type", ((int)ContentType).ToString());
			xmlOut.WriteAttributeString("host-type", ((int) HostType).ToString());
			xmlOut.WriteAttributeString("id", Id.ToString());
			xmlOut.WriteAttributeString("state", ((int)State).ToString());
			xmlOut.WriteAttributeString("dock", ((int)Dock).ToString());
			InternalWriteAttributesToXml(xmlOut);
			xmlOut.WriteEndElement();
		}
		
		/// <summary>
		/// This method reads only id and dock. The zone is re-keyed in the registry under the saved
		/// id, and any zone already registered there is displaced. The attributes must be read
		/// while the reader is still on the start element, before ReadStartElement moves past it to
		/// the child content that InternalReadAttributesFromXml consumes.
		/// </summary>
		public void ReadFromXml(XmlTextReader xmlIn)
		{
			allZones.Remove(_zoneId);
			_zoneId = new Guid(xmlIn.GetAttribute("id"));
            if (allZones.Contains(_zoneId)) { allZones.Remove(_zoneId); }
			allZones.Add(_zoneId , this);
			// Convert.ToInt32 returns 0 for a missing attribute, which gives DockStyle.None.
			Dock = (DockStyle) Convert.ToInt32(xmlIn.GetAttribute("dock"));
			InternalReadElementAttributes(xmlIn);
			
			xmlIn.ReadStartElement(GetType().Name);
			InternalReadAttributesFromXml(xmlIn);
			xmlIn.ReadEndElement();
		}

		protected abstract void InternalWriteAttributesToXml(XmlTextWriter xmlOut);
		protected abstract void InternalReadAttributesFromXml(XmlTextReader xmlIn);
		protected virtual void InternalReadElementAttributes(XmlTextReader xmlIn) {}
		#endregion
		#region Externals
		/// <summary>
		/// Indexed by the integer value of DockLocation, so position 0 maps to FloatingZone,
		/// position 1 to LeftZone, and so on.
		/// </summary>
		private static ZoneLocationType[] dockLocationTranslation = {ZoneLocationType.FloatingZone, ZoneLocationType.LeftZone, ZoneLocationType.RightZone, 
																	ZoneLocationType.TopZone, ZoneLocationType.BottomZone, ZoneLocationType.FillZone};
		/// <summary>
		/// Process-wide map from zone id to zone, filled by the constructor and ReadFromXml and
		/// emptied by Dispose; GetZone returns null for an unknown id.
		/// </summary>
		private static Hashtable allZones = new Hashtable();
		protected static Zone GetZone(Guid zoneId)
		{
			return allZones[zoneId] as Zone;
		}

		/// <summary>
		/// A newly added child is placed at the end of Controls, so the indicator is moved back to
		/// the last index to keep it docked before every other child.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if(_resizeIndicator != null)
			{
				Controls.SetChildIndex(_resizeIndicator, Controls.Count - 1);
			}
		}


		/// <summary>
		/// A None or Fill dock is replaced by the first non-None dock among the ancestor hosts, and
		/// a Fill ancestor counts. If that still gives None and the owner is a ZoneHostPanel, the
		/// owner's dock is used. A Fill zone with no host ancestors stays Fill.
		/// </summary>
		public DockStyle DetermineDockStyle()
		{
			DockStyle dockStyle = this.Dock;
			if(dockStyle == DockStyle.None || DockStyle.Fill == dockStyle)
			{
                for (ZoneHost parentHost = this.ParentZone; parentHost != null; parentHost = parentHost.ParentZone)
                {
                    dockStyle = parentHost.Dock;
                    if (dockStyle != DockStyle.None)
                    {
                        break;
                    }
                }
			}
			// in floating mode, the dock can be bogus.
			if(dockStyle == DockStyle.None && this.OwnerZone != null && this.OwnerZone is ZoneHostPanel)
				dockStyle = this.OwnerZone.Dock;

			return dockStyle;
		}

		#endregion

		/// <summary>
		/// The scheme is taken from the first of these that is not this zone: the root parent, then
		/// the window manager's main zone window, then the root owner. A zone with none of them
		/// falls back to Legacy.
		/// </summary>
		public virtual ColorScheme GetColorScheme ()
		{
			if (null != RootParentZone && this != RootParentZone)
				return RootParentZone.GetColorScheme();
			if (null != this.WindowManager)
				if (null != this.WindowManager.MainZoneWindow && this != this.WindowManager.MainZoneWindow)
					return this.WindowManager.MainZoneWindow.GetColorScheme();
			if (null != RootOwnerZone && this != RootOwnerZone)
				return RootOwnerZone.GetColorScheme();
			return ColorScheme.Legacy;
		}

		/// <summary>
		/// Each known scheme maps to a fixed RGB color; Legacy and any unlisted value use the
		/// system control color.
		/// </summary>
		public virtual Color GetColorSchemeBackColor ()
		{
			ColorScheme colorScheme = GetColorScheme();
			switch (colorScheme)
			{
				case ColorScheme.LightBlue:
					return Color.FromArgb(191, 219, 255);
				case ColorScheme.Silver:
					return Color.FromArgb(230, 230, 238);
				case ColorScheme.DarkGray:
					return Color.FromArgb(83, 83, 83);
				case ColorScheme.MediumBlue:
					return Color.FromArgb(53, 73, 106);
                case ColorScheme.Legacy:
				default:
					return SystemColors.Control;
			}
		}

		/// <summary>
		/// Also refreshes the resize indicator and the expanded auto-hide host, if they exist.
		/// </summary>
		public override void Refresh ()
		{
			if (null != _resizeIndicator)
				_resizeIndicator.Refresh();
			if (null != _autoHideExpandedHost)
				_autoHideExpandedHost.Refresh();
			base.Refresh ();
		}
	}
}
