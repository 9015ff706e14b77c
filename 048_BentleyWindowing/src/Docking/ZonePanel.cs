using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Bentley.Windowing.Docking.Controls;


namespace Bentley.Windowing.Docking
{
  /// <summary>
  /// Content zone for a dockable panel; it can tab, float, auto-hide and offers dock targets on its
  /// four sides.
  /// </summary>
  public class ZonePanel : ZoneContent
  {
    #region public constructors

    /// <summary> Creates a new ZonePanel </summary>
    /// <param name="zoneId"> ID of this zone </param>
    /// <param name="manager"> Window Manager owner of this zone </param>
    /// <param name="windowContent"> WindowContent for layout configuration this zone </param>
    /// <param name="dockedOwnerID"> Docked Owner Zone ID </param>
    /// <param name="floatingOwnerID"> Floating Owner Zone ID </param>
    /// <param name="autoHideOwnerID"> AutoHide Owner Zone ID </param>
    /// <param name="state"> Current state of this zone </param>
    public ZonePanel( Guid zoneId,
                      WindowManager manager,
                      WindowContent windowContent,
                      Guid dockedOwnerID,
                      Guid floatingOwnerID,
                      Guid autoHideOwnerID,
                      ZoneState state )
      : base( zoneId, manager, ZoneContentType.Panel, windowContent, dockedOwnerID, floatingOwnerID, autoHideOwnerID, state )
    {
      // Initialize the assoication between the base caption events and our events
      (Caption as Controls.CaptionFrameBase).CloseClick += new EventHandler( Caption_CloseClick );
      (Caption as Controls.CaptionFrameBase).PinClick += new EventHandler( Caption_PinClick );
      (Caption as Controls.CaptionFrameBase).UndockClick += new EventHandler( Caption_UndockClick );
      (Caption as Controls.CaptionFrameBase).AutoHideClick += new EventHandler( Caption_AutoHideClick );
      (Caption as Controls.CaptionFrameBase).AutoHideGroupClick += new EventHandler( Caption_AutoHideGroupClick );

      // Set initial size if we have a window content
      if (WindowContent != null
          && state == ZoneState.Floating)
      {
        // Only floating panels take their stored size here; docked sizes are set by their host.
        Size = WindowContent.SizeInfo.Floating;
      }
    }


    /// <summary> Creates a new ZonePanel </summary>
    /// <param name="manager"> Window Manager owner of this zone </param>
    /// <param name="windowContent"> WindowContent for layout configuration this zone </param>
    public ZonePanel( WindowManager manager, WindowContent windowContent )
      : this( Guid.NewGuid(), manager, windowContent, Guid.Empty, Guid.Empty, Guid.Empty, ZoneState.Orphaned )
    {
    }

    #endregion


    #region public methods

    /// <summary> Finds the active ZonePanel of the given ContainerControl </summary>
    /// <param name="targetContainer"> ContainerControl owner of ZoneContainers </param>
    public static ZonePanel FindContainersActiveContainerZonePanel( ContainerControl targetContainer )
    {
      // Find out active container control
      Control current = targetContainer.ActiveControl;
      // Descends through nested active containers to reach the innermost focused control.
      while (current != null
             && current is ContainerControl)
      {
        // Try to find zone container inside it
        if (current is ContainerControl
            && (current as ContainerControl).ActiveControl is ContainerControl)
        {
          // Recurse for active container control again
          current = (current as ContainerControl).ActiveControl;
        }
        else
        {
          break;
        }
      }

      // Try to find zone container
      while (current != null)
      {
        if (current is ZonePanel)
        {
          break;
        }
        // Walks up the parents to the nearest ZonePanel; returns null if there is none.
        current = current.Parent;
      }

      // Return the zone container that was found
      return current as ZonePanel;
    }

    #endregion


    #region caption dependent method overrides

    /// <summary> Generates the type of caption that this zone will use </summary>
    protected override CaptionBase GenerateCaption()
    {
      // Create a new container caption
      CaptionPanel caption = new CaptionPanel();

      // Set parameters
      caption.Dock = DockStyle.Top;
      // The pin button shows the current state; an unpinned panel shows it unpinned.
      caption.Pinned = !Unpinned;

      return caption;
    }

    #endregion


    #region docking methods

    /// <summary> Does the docking in a zone panel </summary>
    /// <param name="contentZone"> Content to put into this zone </param>
    /// <param name="approxDestination"> approx destination </param>
    /// <param name="dockLocation"> docking method </param>
    public override void DockContent( ZonePanel contentZone,
                                      Rectangle approxDestination,
                                      ZoneLocationType dockLocation )
    {
      // Create new host from this zone
      ZoneHost newHost = OwnerZone.SubstituteZone( this, dockLocation, approxDestination.Size );

      // Replace this zone panel with the approriate zone host type
      newHost.DockContent( contentZone, approxDestination, dockLocation );
    }


    /// <summary> Does the docking in a zone panel </summary>
    /// <param name="contentZone"> Content to put into this zone </param>
    /// <param name="approxDestination"> approx destination </param>
    /// <param name="dockLocation"> docking method </param>
    public override void DockContent( ZoneHost contentZone,
                                      Rectangle approxDestination,
                                      ZoneLocationType dockLocation )
    {
      // Create new host from this zone
      ZoneHost newHost = OwnerZone.SubstituteZone( this, dockLocation, approxDestination.Size );

      // Replace this zone panel with the approriate zone host type
      newHost.DockContent( contentZone, approxDestination, dockLocation );
    }


    /// <summary> Does the docking in a zone panel </summary>
    /// <param name="contentZone"> Content to put into this zone </param>
    /// <param name="approxDestination"> approx destination </param>
    /// <param name="dockLocation"> docking method </param>
    public override void DockContent( ZoneToolbar contentZone,
                                      Rectangle approxDestination,
                                      ZoneLocationType dockLocation )
    {
    }

    #endregion


    #region target generation methods

    /// <summary> Generates Dock Targets for the given content </summary>
    /// <param name="content"> Content window that is the source of all the targets </param>
    /// <param name="sizeInfo"> Content window that is the source of all the targets </param>
    /// <param name="contentDimension"> drag dimension </param>
    /// <param name="dockTargets"> Targets Generated </param>
    public override void GenerateDockTargets( WindowContent content,
                                              ContentSize sizeInfo,
                                              DragDimension contentDimension,
                                              TargetCollection dockTargets )
    {
      // if we are not moving this object
      if (!IsMoving)
      {
        // Search for Container Zones
        WindowContentType contentType = content.ContentType;
        Rectangle rect = DockingRectangle;

        // Add tabbed docking targets if applicable
        if (OwnerZone.HostType != ZoneHostType.Tabbed)
        {
          // No tab target inside a tabbed host, since docking there already tabs the content.
          GenerateTabbedDockTarget( rect, contentDimension, dockTargets );
        }
        GenerateVerticalDockTargets( rect, contentType, contentDimension, dockTargets );
        GenerateHorizontalDockTargets( rect, contentType, contentDimension, dockTargets );
      }
    }


    /// <summary> Generates a tabbed dock target </summary>
    /// <param name="rect"> rect </param>
    /// <param name="contentDimension"> content dimensions </param>
    /// <param name="dockTargets"> targets </param>
    private void GenerateTabbedDockTarget( Rectangle rect,
                                           DragDimension contentDimension,
                                           TargetCollection dockTargets )
    {
      // We can only be a target if we are docked
      if (State != ZoneState.Docked)
      {
        return;
      }

      // make TargetDock rect
      rect.Inflate( -4, -17 );
      // For example a 200x150 docking rect at (0,0) becomes (4,4) 192x116 after the inflate and
      // offset; the drawn strip is its top 30 pixels.
      rect.Offset( 0, -13 );
      Rectangle drawRect = new Rectangle( rect.X, rect.Y, rect.Width, 30 );

      // Add our new target
      TargetTabbed horizontalTarget = new TargetTabbed( drawRect, rect, this, ZoneLocationType.TabZone );
      dockTargets.Add( horizontalTarget );
    }


    /// <summary> Generates a horizontal dock target </summary>
    /// <param name="rect"> rect </param>
    /// <param name="contentType"> content type </param>
    /// <param name="contentDimension"> content dimensions </param>
    /// <param name="dockTargets"> targets </param>
    private void GenerateHorizontalDockTargets( Rectangle rect,
                                                WindowContentType contentType,
                                                DragDimension contentDimension,
                                                TargetCollection dockTargets )
    {
      // We can only be a target if we are docked
      if (State != ZoneState.Docked)
      {
        return;
      }

      // Add targets for Left docking
      dockTargets.Add( Target.LeftDockTarget( rect, contentDimension, this, ZoneLocationType.LeftZone ) );
      dockTargets.Add( Target.RightDockTarget( rect, contentDimension, this, ZoneLocationType.RightZone ) );
    }


    /// <summary> Generates vertical targets </summary>
    /// <param name="rect"> client rectangle </param>
    /// <param name="contentType"> content type </param>
    /// <param name="contentDimension"> content dimensions </param>
    /// <param name="dockTargets"> targets </param>
    private void GenerateVerticalDockTargets( Rectangle rect,
                                              WindowContentType contentType,
                                              DragDimension contentDimension,
                                              TargetCollection dockTargets )
    {
      // We can only be a target if we are docked
      if (State != ZoneState.Docked)
      {
        return;
      }

      // Add targets for Top docking
      dockTargets.Add( Target.TopDockTarget( rect, contentDimension, this, ZoneLocationType.TopZone ) );
      dockTargets.Add( Target.BottomDockTarget( rect, contentDimension, this, ZoneLocationType.BottomZone ) );
    }

    #endregion


    #region event handlers

    /// <summary> Sets this Zone as the active window on the window manager </summary>
    /// <param name="newStatus"> Now Active or not? </param>
    protected override void InternalSetActiveStatus( bool newStatus )
    {
      // We were set to active
      if (newStatus)
      {
        // Check for an already active zone
        ZoneContent oldActive = WindowManager.ActiveZone;

        // Set us as the active zone and return last active zone, if any
        WindowManager.ActiveZone = this;

        // cause old active zone to repaint
        if (oldActive != null)
        {
          // Repaints the old active zone's caption so it stops drawing as active.
          oldActive.InvalidateCaption();
        }
      }
        // we were removed from being the active window
      else
      {
        // Check if we were the active zone
        if (WindowManager.ActiveZone == this)
        {
          // Clears the active zone only if it is this panel, so leaving a panel cannot clear
          // another panel that just became active.
          WindowManager.ActiveZone = null;
        }
      }

      // Cause the caption to repaint
      if (Caption != null
          && Caption.Visible)
      {
        Caption.Invalidate();
      }
      else if (Parent != null
               && Parent is ZoneHost)
      {
        // When the panel's own caption is hidden, the host draws the caption, so the host is
        // repainted instead.
        ZoneHost host = Parent as ZoneHost;
        host.InvalidateCaption();
      }
    }


    /// <summary> Handle the content entering </summary>
    /// <param name="sender"> object causing event </param>
    /// <param name="e"> arguments to event </param>
    protected override void OnContentEnter( object sender, EventArgs e )
    {
      SetActiveStatus( true );
    }


    /// <summary> Handle the content leaving </summary>
    /// <param name="sender"> object causing event </param>
    /// <param name="e"> arguments to event </param>
    protected override void OnContentLeave( object sender, EventArgs e )
    {
      SetActiveStatus( false );
    }

    #endregion


    #region caption event handlers

    /// <summary> Handles the closing event in the caption </summary>
    /// <param name="sender"> object that fired this event </param>
    /// <param name="e"> arguments of this event </param>
    private void Caption_CloseClick( object sender, EventArgs e )
    {
      CloseZone( true );
    }


    /// <summary> Handles the pinning event in the caption </summary>
    /// <param name="sender"> object that fired this event </param>
    /// <param name="e"> arguments of this event </param>
    private void Caption_PinClick( object sender, EventArgs e )
    {
      if (Caption != null)
      {
        // Pinned here reflects the state before the click takes effect, so a pinned caption means
        // the panel is auto-hidden and gets pinned back.
        if ((Caption as Controls.CaptionFrameBase).Pinned)
        {
          // Check if we are pinning just a group
          if (TopZoneHostPanel != null
              && TopZoneHostPanel.AutoHideGroup)
          {
            TopZoneHostPanel.PinGroup();
          }
          else
          {
            // Pin ourselves
            Pin();
          }
        }
        else
        {
          Unpin();
        }
      }
    }


    /// <summary> Handles the undock event in the caption </summary>
    /// <param name="sender"> object that fired this event </param>
    /// <param name="e"> arguments of this event </param>
    private void Caption_UndockClick( object sender, EventArgs e )
    {
      FlipDocking();
    }


    /// <summary> Handles the auto-hide event in the caption </summary>
    /// <param name="sender"> object that fired this event </param>
    /// <param name="e"> arguments of this event </param>
    private void Caption_AutoHideClick( object sender, EventArgs e )
    {
      Unpin();
    }


    /// <summary> Handles the auto-hide event in the caption </summary>
    /// <param name="sender"> object that fired this event </param>
    /// <param name="e"> arguments of this event </param>
    private void Caption_AutoHideGroupClick( object sender, EventArgs e )
    {
      // Hides the whole group when the top host allows it, otherwise only this panel.
      if (TopZoneHostPanel != null
          && TopZoneHostPanel.CanAutoHideGroup)
      {
        // Hide the entire group
        TopZoneHostPanel.UnpinGroup();
      }
      else
      {
        Unpin();
      }
    }

    #endregion


    #region overridden Min/Max methods

    /// <summary> Calculates the minimum size of the host and any children defined </summary>
    /// <param name="type"> Minimum size type </param>
    protected override System.Drawing.Size CalculateMinimumSize( MinimumSizeType type )
    {
      // Packaged Minimum
      if (WindowContent == null)
      {
        // Without content there is no minimum size.
        return Size.Empty;
      }

      // Get our contents minimum size
      Size outer = WindowContent.GetMinimumSize( type );

      // Add our bounds if needed
      if (Caption != null
          && outer.Height > 0)
      {
        // Add our caption for the default size type or when the caption is shown
        if (type == default( MinimumSizeType )
            || Caption.Visible)
        {
          // Caption height is added only when the content has a height of its own, and only for
          // the default type or a visible caption.
          outer.Height += Caption.Height;
        }
      }

      // Return the outer size
      return outer;
    }

    #endregion
  }
}
