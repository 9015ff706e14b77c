using System;
using System.Drawing;
using System.Windows.Forms;

using Bentley.UI.Controls.WinForms;
using Bentley.UI.Threading;

namespace Bentley.UI.Controls.WinForms.GroupPanel
	{
	/// <summary>
	/// GroupPanel is a base class for creating user interface panels similar to the ones that Microsoft Outlook has on its left hand side.
	/// </summary>
	/// <remarks>
	/// The GroupPanel control is a <see cref="GroupHeader">header</see> and <see cref="GroupContentPanel">content panel</see> combination. It is designed specifically to live in a <see cref="GroupPanelContainer">container control</see>, but may also be used as a standalone.
	/// </remarks>
	public class GroupPanel : ContainerControl
		{
        #region Private Fields

		private Guid							m_id;
		private GroupAutoOpenOptions			m_autoOpenOptions;
		private GroupHeader						m_header;
		private GroupContentPanel				m_contentPanel;
		private IGroupPanelRenderer				m_renderer;
		private string							m_persistentSettingsKey;
		private Rectangle						m_dragInitiateBounds;

        #endregion Private Fields

		/// <summary>
		/// Event is raised before the display state of the group is changed.
		/// </summary>
		public event GroupDisplayStateChangingDelegate GroupDisplayStateChanging;

		/// <summary>
		/// Event is raised after the display state of the group has been changed.
		/// </summary>
		public event GroupDisplayStateChangedDelegate GroupDisplayStateChanged;

		/// <summary>
		/// Event is raised after the user has begun dragging the GroupPanel.
		/// </summary>
		public event EventHandler DragStart;

		/// <summary>
		/// Raised after new settings are available to the GroupPanel, or one of its containers
		/// (another GroupPanel, GroupPanelContainer, Form, etc.).
		/// 
		/// IMPORTANT: THIS EVENT IS DESIGNATED FOR USE INTERNALLY BY COMPONENTS THAT WORK
		///            WITH THE (OPTIONAL) PERSISTENCE API PROVIDED BY THE UI.WINFORMS
		///            CLASS COLLECTION. IF YOU DON'T KNOW WHAT THAT IS, YOU CAN SAFELY ASSUME
		///            YOU DON'T NEED TO KNOW ABOUT THIS EVENT.
		/// </summary>
		public event NewSettingsAvailableDelegate NewSettingsAvailable;

		/// <summary>
		/// Raised as a last chance to set OpenGroupContents(AdjacentGroupPanel) when an AdjacentGroupPanel's parent
		/// (GroupInAGroupContainer) has the possibility of getting destroyed before the AdjacentGroupPanel getting closed.
		/// </summary>
		public event LastSaveSettingsChanceDelegate LastSaveSettingsChance;

		/// <summary>
		/// Raised when the user right-clicks on the GroupHeader.
		/// </summary>
		public event GroupHeaderContextMenuOpeningDelegate GroupHeaderContextMenuOpening;


		/// <summary>
		/// The user's manipulation of a GroupPanel can automatically switch its
		/// <see cref="GroupDisplayState">display state</see> between "open" and
		/// "closed". This property determines the auto-open behavior.
		/// </summary>
		public virtual GroupAutoOpenOptions AutoOpenOptions
			{
			get { return m_autoOpenOptions; }
			set { m_autoOpenOptions = value; }
			}

		/// <summary>
		/// The control that is used as the header for the GroupPanel.
		/// </summary>
		public virtual GroupHeader Header
			{
			get { return m_header; }
			}

		/// <summary>
		/// The control that is used as the content-container for the GroupPanel.
		/// </summary>
		public virtual GroupContentPanel ContentPanel
			{
			get { return m_contentPanel; }
			}

		/// <summary>
		/// Setting DisplayState will change the displayed state of the GroupPanel. The state of
		/// the component determines what is visible and the look and feel of the 
		/// <see cref="ContentPanel">ContentPanel</see>. 
		/// </summary>
		public virtual GroupDisplayState DisplayState
			{
			get { return m_displayState; }
			set { SetDisplayState(value, true); }
			}

		/// <summary>
		/// Sets the actual member variable that sets the display state.
		/// </summary>
		protected virtual void SetDisplayState(GroupDisplayState val, bool updateVisibility)
			{
			// Returning early on an unchanged state skips the renderer reformat and visibility
			// update, so assigning the current state is a no-op.
			if(m_displayState == val)
				return;

			m_displayState = val;

			// The renderer reformats before visibility changes so the header and content already
			// reflect the new state when the content panel is shown or hidden.
			Renderer.ReformatHeaderAndContentPanel(Header, ContentPanel);

			// With updateVisibility false only the stored state and formatting change, and the
			// caller is responsible for ContentPanel.Visible.
			if(updateVisibility)
				{
				switch(m_displayState)
					{
					case GroupDisplayState.Open:
					case GroupDisplayState.OpenNoHeader:
						ContentPanel.Visible = true;
						break;
					case GroupDisplayState.Closed:
						ContentPanel.Visible = false;
						break;
					// Any state other than Open, OpenNoHeader or Closed throws, after
					// m_displayState has already been assigned.
					default:
						throw new InvalidOperationException("Could not determine display state settings for given display state.");
					}
				}
			}
			
		/// <summary>
		/// Renderer determines the look and feel of the GroupPanel at runtime.
		/// </summary>
		public IGroupPanelRenderer Renderer
			{
			get { return m_renderer; }
			set 
				{
				if(value == m_renderer)
					return;

				// Null is rejected only after the equality check, so assigning null while the
				// renderer is already null returns silently.
				if(value == null)
					throw new ArgumentException("Renderer cannot be null.");
				
				m_renderer = value;

				Renderer.ReformatHeaderAndContentPanel(Header, ContentPanel);

				// Invalidate followed by Update forces a synchronous repaint with the new renderer
				// instead of waiting for the next paint message.
				Invalidate();
				Update();
				}
			}

		/// <summary>
		/// ID is a unique key identifying the GroupPanel regardless of where it's placed.
		/// </summary>
		internal Guid ID
			{
			get { return m_id; }
			}

		/// <summary>
		/// Key used to store persistent settings. Defaults to <see cref="Title"/>.
		/// If you don't want persistence support, just don't set a unique key - set
		/// the <see cref="Title">Title</see>.
		/// </summary>
		public string PersistentSettingsKey
			{
			get 
				{
				// Both null and empty fall back to Title, so clearing the key reverts persistence
				// to the header text.
				if(string.IsNullOrEmpty(m_persistentSettingsKey))
					return Title;

				return m_persistentSettingsKey;
				}
			set { m_persistentSettingsKey = value; }
			}

		/// <summary>
		/// Simple header text. If a more complex display object is required, the
		/// Header object can be referenced directly and its own Content property
		/// set.
		/// </summary>
		public virtual string Title
			{
			get { return m_header.Title; }
			set { m_header.Title = value; }
			}

		/// <summary>
		/// If this property is set, Icon is a simple image displayed next to the header title.
		/// If a more complex display object is required, it can be achieved by directly
		/// referencing the Header object and setting its own Content property.
		/// </summary>
		public virtual Bitmap Icon
			{
			get { return m_header.Icon; }
			set { m_header.Icon = value; }
			}

		/// <summary>
		/// Reflects the actual minimum size the GroupPanel can be given its content and its panel display
		/// state. Assigning a MinimumSize will assign a value to the base class property, base.MinimumSize.
		/// </summary>
		public override Size MinimumSize
			{
			get
				{
				Size actualMinimumSize = new Size(0, 0);
				Size headerMinimumSize = Header.MinimumSize;
				Size contentPanelMinimumSize = ContentPanel.MinimumSize;

				// Zero is treated as "no minimum"; otherwise the wider of the two wins, e.g.
				// header 120 and content 80 gives 120.
				if(headerMinimumSize.Width == 0 && contentPanelMinimumSize.Width == 0)
					actualMinimumSize.Width = 0;
				else
					actualMinimumSize.Width = Math.Max(headerMinimumSize.Width, contentPanelMinimumSize.Width);

				switch(DisplayState)
					{
					case GroupDisplayState.Open:
					case GroupDisplayState.OpenNoHeader:
						// Open heights stack, e.g. header 24 plus content 100 gives 124; when
						// Closed only the header height counts.
						if(headerMinimumSize.Height == 0 && contentPanelMinimumSize.Height == 0)
							actualMinimumSize.Height = 0;
						else
							actualMinimumSize.Height = headerMinimumSize.Height + contentPanelMinimumSize.Height;
						break;
					case GroupDisplayState.Closed:
						actualMinimumSize.Height = headerMinimumSize.Height;
						break;
					default:
						throw new InvalidOperationException("Cannot determine MinimumSize for current display state");
					}

				// The value set through the setter acts as a floor on each axis, e.g. base 150x50
				// over computed 120x124 gives 150x124.
				return new Size(Math.Max(base.MinimumSize.Width, actualMinimumSize.Width), Math.Max(base.MinimumSize.Height, actualMinimumSize.Height));
				}
			set
				{
				base.MinimumSize = value;
				}
			}

		/// <summary>
		/// Reflects the actual maximum size the GroupPanel can be given its content and its panel display
		/// state. Assigning a MaximumSize will assign a value to the base class property, base.MaximumSize.
		/// </summary>
		public override Size MaximumSize
			{
			get
				{
				Size actualMaximumSize = new Size(0, 0);
				Size headerMaximumSize = Header.MaximumSize;
				Size contentPanelMaximumSize = ContentPanel.MaximumSize;

				// Zero means unlimited, so a zero width defers to the other side, and two non-zero
				// widths take the narrower, e.g. 300 and 200 gives 200.
				if(headerMaximumSize.Width == 0 && contentPanelMaximumSize.Width == 0)
					actualMaximumSize.Width = 0;
				else if(headerMaximumSize.Width == 0 || contentPanelMaximumSize.Width == 0)
					actualMaximumSize.Width = Math.Max(headerMaximumSize.Width, contentPanelMaximumSize.Width);
				else
					actualMaximumSize.Width = Math.Min(headerMaximumSize.Width, contentPanelMaximumSize.Width);

				switch(DisplayState)
					{
					case GroupDisplayState.Open:
					case GroupDisplayState.OpenNoHeader:
						// An unlimited content height makes the whole open panel unlimited,
						// regardless of the header's maximum height.
						if(contentPanelMaximumSize.Height == 0)
							actualMaximumSize.Height = 0;
						else
							actualMaximumSize.Height = headerMaximumSize.Height + contentPanelMaximumSize.Height;
						break;
					case GroupDisplayState.Closed:
						actualMaximumSize.Height = headerMaximumSize.Height;
						break;
					default:
						throw new InvalidOperationException("Cannot determine MaximumSize for current display state");
					}

				int actualWidth = 0;
				if(actualMaximumSize.Width != 0 && base.MaximumSize.Width != 0) //homogenize the "unlimited width" value
					actualWidth = Math.Min(base.MaximumSize.Width, actualMaximumSize.Width);
				else
					actualWidth = Math.Max(base.MaximumSize.Width, actualMaximumSize.Width);

				// A zero height on either side defers to the other; otherwise the smaller of
				// the two applies.
				return new Size(actualWidth, (actualMaximumSize.Height == 0 || base.MaximumSize.Height == 0) ? 
					Math.Max(base.MaximumSize.Height, actualMaximumSize.Height) : Math.Min(base.MaximumSize.Height, actualMaximumSize.Height));
				}
			set
				{
				base.MaximumSize = value;
				}
			}

		#region Ctor

        protected GroupDisplayState m_displayState;

        /// <summary>
		/// Create a <see cref="GroupPanel"/> object.
		/// </summary>
		public GroupPanel()
			{
			// The panel registers with the manager before anything else; the returned Guid is what
			// later lookups and Dispose use to find it.
			m_id					= GroupPanelManager.Instance.RegisterGroupPanel(this);
			m_autoOpenOptions		= GroupAutoOpenOptions.Always;
			m_displayState			= GroupDisplayState.Open;
			// CreateRenderer is virtual and runs here during construction, before the header and
			// content panel exist, so overrides must not touch them.
			m_renderer				= CreateRenderer();
			m_persistentSettingsKey = null;
			
			// intitial, empty point
			// qualifyer for OnMouseMove drag logic
			m_dragInitiateBounds = Rectangle.Empty;

            SetStyle(ControlStyles.ContainerControl, true);
            Padding = new Padding(0);
            Text = "GroupPanel";

			// The header and content are created but not added to Controls until OnCreateControl.
			m_header = CreateGroupHeader();
			
			m_contentPanel = CreateGroupContentPanel();
			// Content fills the space left after the top-docked header; the header is added last
			// in OnCreateControl so it docks first.
			m_contentPanel.Dock = DockStyle.Fill;

			m_header.GroupHeaderClick += new HeaderClickDelegate(OnGroupHeaderClick);

			m_header.MouseDown += new MouseEventHandler(OnHeaderMouseDown);
			m_header.MouseUp += new MouseEventHandler(OnHeaderMouseUp);
			m_header.MouseMove += new MouseEventHandler(OnHeaderMouseMove);

			m_header.Dock = DockStyle.Top;
			}
		#endregion

		#region Dispose

		protected override void Dispose(bool alsoDisposeManagedResources)
			{
			// The IsDisposed guard keeps a repeated Dispose from unregistering the same ID twice.
			if(!IsDisposed)
				{
				if(alsoDisposeManagedResources)
					GroupPanelManager.Instance.UnregisterGroupPanel(ID);
				}
			base.Dispose(alsoDisposeManagedResources);
			}
		#endregion

		#region CreateControlInstance

		protected override ControlCollection CreateControlsInstance()
			{
			// Replaces the default collection so only one header and one content panel can ever be
			// children.
			return new GroupPanel.GroupPanelControlCollection(this);
			}

		#endregion

		#region OnCreateControl

		/// <summary>
		/// When container controls are created, so are its children. We want to
		/// add our components then.
		/// </summary>
		protected override void OnCreateControl()
			{
			base.OnCreateControl();

			// Children are added only on the first creation; a recreated control keeps its
			// existing children.
			if(0 == Controls.Count)
				{
				// The content panel is added before the header so that, under WinForms reverse
				// z-order docking, the header takes its top strip first and the content fills the
				// rest.
				Controls.Add(ContentPanel);
				Controls.Add(Header);
				}

			// Fixup in the case of OnLoad after EndInit
			ContentPanel.Visible = !(GroupDisplayState.Closed == DisplayState);
			}
		#endregion

		/// <summary>
		/// Computes the preferred size from the header and content panel for the current display state.
		/// </summary>
		/// <param name="proposedSize">Potential size for the <b>GroupPanel</b>'s bounds.</param>
		/// <returns>Returns the preferred size within the bounds of <paramref name="proposedSize"/>.</returns>
		public override Size GetPreferredSize(Size proposedSize)
			{
			// Each preferred size is raised to at least the control's minimum, and the content is
			// offered only the height left below the header, clamped at 0.
			Size headerPreferredSize = ControlUtilities.UnionSizes(Header.GetPreferredSize(proposedSize), Header.MinimumSize);
			Size proposedContentSize = 
				new Size(proposedSize.Width, Math.Max(0, proposedSize.Height - headerPreferredSize.Height));
			Size contentPreferredSize = ControlUtilities.UnionSizes(ContentPanel.GetPreferredSize(proposedContentSize), ContentPanel.MinimumSize);
			
			if(GroupDisplayState.Closed == DisplayState)
				return headerPreferredSize;
			else if(GroupDisplayState.OpenNoHeader == DisplayState)
				return contentPreferredSize;
			else
				{
				Size combinedSize = 
					new Size(Math.Max(headerPreferredSize.Width, contentPreferredSize.Width), 
								headerPreferredSize.Height + contentPreferredSize.Height);
				// Padding is added only in the Open case; Closed and OpenNoHeader return the bare
				// header or content size.
				return combinedSize + this.Padding.Size;
				}
			}

        #region Persistence Management

        #region Settings Object

		private GroupPanelSettings GetSettingsObject()
			{
			// Null from this method means "no persistence": no settings store, no key, or the
			// panel has no owning container.
			if(!PersistentSettingsManager.SettingsExist)
				return null;

			// Can't store it without a unique key.
			if(string.IsNullOrEmpty(PersistentSettingsKey))
				return null;
			
			GroupPanelContainer container = GroupPanelManager.Instance.GetGroupPanelOwner(this.ID);
			if(null == container)
				return null;

			// Retrieve the container settings - auto create if they don't exist.
			GroupPanelContainerSettings containerSettings;
				containerSettings = 
					PersistentSettingsManager.Instance.GetSettingsForGroupPanelContainer(container);
            if (containerSettings == null)
                {
                // A missing container entry is created on demand; if creation still fails nothing
                // is stored.
                containerSettings = PersistentSettingsManager.Instance.CreateOrUpdateSettingsForGroupPanelContainer(container);
                if (containerSettings == null)
                    return null;
                return containerSettings.GetSettingsForGroupPanel(this);
                }
            else
                {
                GroupPanelSettings grouppanelSettings = containerSettings.GetSettingsForGroupPanel(this);
                if (grouppanelSettings == null)
                    {
                    // When the container has settings but none for this panel, the container entry
                    // is refreshed so this panel's settings get created.
                    containerSettings = PersistentSettingsManager.Instance.CreateOrUpdateSettingsForGroupPanelContainer(container);
                    if (containerSettings == null)
                        return null;
                    grouppanelSettings = containerSettings.GetSettingsForGroupPanel(this);
                    }
                return grouppanelSettings;
                }
			}
        #endregion
        #region Data Access

		/// <summary>
		/// Silently does nothing when GetSettingsObject returns null, so callers cannot tell
		/// whether the data was stored.
		/// </summary>
		protected void SetCustomPersistentData(string customPersistentData)
			{
			// No point in doing anything if settings no longer exist.
			GroupPanelSettings settings = GetSettingsObject();
			if(null == settings)
				return;

			settings.CustomPersistentData = customPersistentData;
			}

		/// <summary>
		/// Null means either nothing was stored or persistence is unavailable.
		/// </summary>
		protected string GetCustomPersistentData()
			{
			// No point in doing anything if settings no longer exist.
			GroupPanelSettings settings = GetSettingsObject();
			if(null == settings)
				return null;

			return settings.CustomPersistentData;

			}

        #endregion Data Access

        #endregion Persistence Management

        #region Renderer


        /// <summary>
		/// Creates the renderer for the GroupPanel. The "standard"
		/// appearance so that your additional renderers can effectively subclass
		/// it.
		/// </summary>
		protected virtual IGroupPanelRenderer CreateRenderer()
			{
			// One shared renderer instance is used by all panels unless a subclass overrides this.
			return StandardGroupPanelRenderer.SharedInstance;
			}
        #endregion


        protected virtual GroupHeader CreateGroupHeader()
			{
			return new GroupHeader(this, null, null);
			}

		protected virtual GroupContentPanel CreateGroupContentPanel()
			{
			return new GroupContentPanel(this);
			}

		protected virtual void OnGroupDisplayStateChanging(GroupDisplayStateChangingEventArgs args)
			{
			if(null != GroupDisplayStateChanging)
				GroupDisplayStateChanging(this, args);
			}

		protected virtual void OnGroupDisplayStateChanged(GroupDisplayStateChangedEventArgs args)
			{
			if(null != GroupDisplayStateChanged)
				GroupDisplayStateChanged(this, args);
			}

		protected virtual void OnDragStart(EventArgs args)
			{
			if(null != DragStart)
				DragStart(this, args);
			}

		internal void InvokeOnNewSettingsAvailable()
			{
			OnNewSettingsAvailable(EventArgs.Empty);
			}

		protected virtual void OnNewSettingsAvailable(EventArgs args)
			{
			if(null != NewSettingsAvailable)
				NewSettingsAvailable(this, args);
			}

		internal void InvokeOnLastSaveSettingsChance()
			{
			OnLastSaveSettingsChance(EventArgs.Empty);
			}

		protected virtual void OnLastSaveSettingsChance(EventArgs args)
			{
			if(null != LastSaveSettingsChance)
				LastSaveSettingsChance(this, args);
			}

		internal void EmitGroupHeaderContextMenuOpeningEvent(GroupHeaderContextMenuOpeningEventArgs args)
			{
			OnGroupHeaderContextMenuOpening(args);
			}
		
		protected virtual void OnGroupHeaderContextMenuOpening(GroupHeaderContextMenuOpeningEventArgs args)
			{
			if(null != GroupHeaderContextMenuOpening)
				GroupHeaderContextMenuOpening(this, args);
			}

		#region Event Handlers

		protected virtual void OnGroupHeaderClick(GroupHeader sender, HeaderClickEventArgs args)
			{
			// Only a left-button single click toggles the panel; a double click and other buttons
			// are ignored.
			if(MouseButtons.Left != args.Button)
				return;

			if(!args.WasSingleClick)
				return;
			
			if(GroupAutoOpenOptions.None == AutoOpenOptions)
				return;

			// OpenNoHeader is never toggled by a click, since the toggle only switches between
			// Open and Closed.
			if(GroupDisplayState.OpenNoHeader == DisplayState)
				return;

			// If AutoOpenOptions is set to OpenIndicatorOnly, do nothing unless the 
			// open indicator is actually the target.
			if(GroupAutoOpenOptions.OpenIndicatorOnly == AutoOpenOptions && 
				HeaderClickTarget.OpenIndicator != args.ClickTarget)
				return;

			// Even though the change in size of the content panel may not inherently effect the
			// size of this control (or our parent), other logic may be depending on the size of
			// the group panel which only grows when content panel is open (i.e, the layout of a
			// form container may be affected).
			Control parent = Parent;
			bool haveSuspendedLayout = false;
			// Layout is suspended only on a live parent with a handle, because resuming later goes
			// through BeginInvoke, which needs one.
			if(!(null == parent || parent.IsDisposed || !parent.IsHandleCreated))
				{
				ControlUtilities.RecursiveSuspendLayout(parent);
				haveSuspendedLayout = true;
				}

			// Perform the display state switch.
			GroupDisplayState oldDisplayState = DisplayState, newDisplayState;

            // Any state other than Closed toggles to Closed.
            newDisplayState = (GroupDisplayState.Closed == oldDisplayState) ?
                GroupDisplayState.Open : GroupDisplayState.Closed;
            GroupDisplayStateChangingEventArgs stateChangingArgs = new GroupDisplayStateChangingEventArgs(oldDisplayState, newDisplayState, GroupDisplayStateChangeReason.UserRequest);
            OnGroupDisplayStateChanging(stateChangingArgs);

			// A handler that sets Cancel stops both the state change and the Changed event, but
			// the layout resume below still runs.
			if(!stateChangingArgs.Cancel)
				{
				SetDisplayState(newDisplayState, true);

				GroupDisplayStateChangedEventArgs stateChangedArgs = new GroupDisplayStateChangedEventArgs(oldDisplayState, newDisplayState, GroupDisplayStateChangeReason.UserRequest);
                OnGroupDisplayStateChanged(stateChangedArgs);
				}

			// Resuming is posted to the message queue so the parent lays out once after this click
			// has finished, and the check is repeated because the parent may be gone by then.
			if(haveSuspendedLayout && !(parent.IsDisposed || !parent.IsHandleCreated))
				parent.BeginInvoke((ParameterlessVoidDelegate)delegate()
					{
					if(!(parent.IsDisposed || !parent.IsHandleCreated))
						ControlUtilities.RecursiveResumeLayout(parent);
					});
			}

		protected virtual void OnHeaderMouseDown(object sender, MouseEventArgs args)
			{
			// Arrange a dragging rectangle, so that we can treat clicking with a very
			// tiny amount of movement as just a click and not a drag.
			Size dragInitiationSizeOffset = SystemInformation.DragSize;
			// The rectangle is centred on the press point, e.g. a 4x4 drag size at (10,10) gives a
			// box from (8,8) to (12,12).
			m_dragInitiateBounds = new Rectangle(args.X - dragInitiationSizeOffset.Width / 2,
				args.Y - dragInitiationSizeOffset.Height / 2,
				dragInitiationSizeOffset.Width, dragInitiationSizeOffset.Height);
			}

		protected virtual void OnHeaderMouseUp(object sender, MouseEventArgs args)
			{
			// Clear the dragging rectangle
			m_dragInitiateBounds = Rectangle.Empty;
			}

		protected virtual void OnHeaderMouseMove(object sender, MouseEventArgs args)
			{
			GroupHeader groupHeader = sender as GroupHeader;
			// An empty rectangle means no press is pending or a drag has already started, so one
			// press raises at most one DragStart.
			if(null == groupHeader || !groupHeader.IsMouseDown || Rectangle.Empty == m_dragInitiateBounds)
				return;

			Point location = args.Location;
			// Edges count as inside, so the pointer must leave the box entirely before a drag
			// starts.
			bool isInsideDragBounds = location.X >= m_dragInitiateBounds.Left && location.Y >= m_dragInitiateBounds.Top &&
				location.X <= m_dragInitiateBounds.Right && location.Y <= m_dragInitiateBounds.Bottom;

			if(MouseButtons.Left == args.Button && !isInsideDragBounds)
				{
				// The rectangle is cleared before raising the event so that moves during the drag
				// do not fire DragStart again.
				m_dragInitiateBounds = Rectangle.Empty;

				OnDragStart(EventArgs.Empty);
				}
			}

		#endregion

		protected class GroupPanelControlCollection : ControlCollection
			{
			public GroupPanelControlCollection(Control owner) : base(owner)
				{
				}

			public override void Add(Control value)
				{
				if(null == value)
					return;

				// Each kind is limited to a single instance; any other control type is rejected
				// outright.
				if(value is GroupContentPanel)
					{
					foreach(Control c in this)
						if(c is GroupContentPanel)
							throw new InvalidOperationException("Only one GroupContentPanel control can be added to this control collection.");

					base.Add(value);
					}
				else if(value is GroupHeader)
					{
					foreach(Control c in this)
						if(c is GroupHeader)
							throw new InvalidOperationException("Only one GroupHeader control can be added to this control collection.");

					base.Add(value);
					}
				else
					throw new InvalidOperationException("Only GroupContentPanel and GroupHeader controls can be added to this control collection. Use the Contents property to access the appropriate control container.");
				}
			}

		#region Helper Classes and Interfaces

		private delegate void ParameterlessVoidDelegate();
		#endregion
		}
	}
