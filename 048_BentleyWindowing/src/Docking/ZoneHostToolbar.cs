using System;
using System.Drawing;
using System.Windows.Forms;

using Bentley.Windowing.Docking.Controls;


namespace Bentley.Windowing.Docking
{
  /// <summary>
  /// Zone host that lays out toolbar zones in a row or column.
  /// </summary>
  public class ZoneHostToolbar : ZoneHost
  {
    /// <summary> last size of host </summary>
    private Size _lastSize;

    /// <summary> permanent toolbar group </summary>
    private bool _bIsPermanent;

    /// <summary> flag marking control as being re-organized to avoid infinite recursion </summary>
    private bool _reorganizing;


    #region constructors

    /// <summary> Creates a new ZoneHostToolbar </summary>
    /// <param name="manager"> Window Manager that owns this zone </param>
    /// <param name="owner"> Owner Window Manager that contains this zone </param>
    /// <param name="zoneHostType"> Orientation of this host </param>
    public ZoneHostToolbar( WindowManager manager,
                            ZoneHost owner,
                            ZoneHostType zoneHostType ) : base( Guid.NewGuid(), manager, owner, zoneHostType, ZoneContentType.Toolbar )
    {
      _bIsPermanent = true;
    }


    /// <summary> Creates a new ZoneHostToolbar </summary>
    /// <param name="zoneId"> ID of Zone </param>
    /// <param name="manager"> Window Manager that owns this zone </param>
    /// <param name="owner"> Owner Window Manager that contains this zone </param>
    /// <param name="zoneHostType"> Orientation of this host </param>
    public ZoneHostToolbar( Guid zoneId,
                            WindowManager manager,
                            ZoneHost owner,
                            ZoneHostType zoneHostType )
      : base( zoneId, manager, owner, zoneHostType, ZoneContentType.Toolbar )
    {
      // If the parent is a toolbar host, then this is a sub-host, thus not permanent
      if (owner is ZoneHostToolbar)
      {
        _bIsPermanent = false;
      }
      else
      {
        _bIsPermanent = true;
      }
    }


    /// <summary> Creates a new ZoneHostToolbar </summary>
    /// <param name="manager"> Window Manager that owns this zone </param>
    /// <param name="owner"> Owner Window Manager that contains this zone </param>
    /// <param name="zoneHostType"> Orientation of this host </param>
    public ZoneHostToolbar( WindowManager manager,
                            ZoneHostToolbar owner,
                            ZoneHostType zoneHostType )
      : this( Guid.NewGuid(), manager, owner, zoneHostType )
    {
    }

    #endregion


    #region public methods

    /// <summary> Determines if this is a permanent Host in an upper MDI window </summary>
    public bool IsPermanent
    {
      get
      {
        return _bIsPermanent;
      }
    }

    #endregion


    #region docking methods

    /// <summary> Docks a content Zone onto this host </summary>
    /// <param name="contentZone"> Zone that is being inserted onto this container </param>
    /// <param name="approxDestination"> Approximate destination </param>
    /// <param name="dockLocation"> Location type indicator </param>
    public override void DockContent( ZoneHost contentZone,
                                      Rectangle approxDestination,
                                      ZoneLocationType dockLocation )
    {
    }

    /// <summary> Docks a content Zone onto this host </summary>
    /// <param name="contentZone"> Zone that is being inserted onto this container </param>
    /// <param name="approxDestination"> Approximate destination </param>
    /// <param name="dockLocation"> Location type indicator </param>
    public override void DockContent( ZoneToolbar contentZone,
                                      Rectangle approxDestination,
                                      ZoneLocationType dockLocation )
    {
      // Toolbars are the only content this host accepts; the ZoneHost and ZonePanel overloads
      // leave the drop unhandled.
      DockHorizontalOrVerticalContent( contentZone,
                                       approxDestination,
                                       dockLocation );
    }


    /// <summary> Docks a content Zone onto this host </summary>
    /// <param name="contentZone"> Zone that is being inserted onto this container </param>
    /// <param name="approxDestination"> Approximate destination </param>
    /// <param name="dockLocation"> Location type indicator </param>
    public override void DockContent( ZonePanel contentZone,
                                      Rectangle approxDestination,
                                      ZoneLocationType dockLocation )
    {
    }


    /// <summary> Handles the Vertical or Horizontal docking for Toolbars </summary>
    /// <param name="contentZone"> Zone being docking </param>
    /// <param name="approxDestination"> Approximate destination </param>
    /// <param name="dockLocation"> Location type indicator </param>
    private void DockHorizontalOrVerticalContent( ZoneToolbar contentZone,
                                                  Rectangle approxDestination,
                                                  ZoneLocationType dockLocation )
    {
      // Empty bounds with index -1 tells the reorganize pass that no new child rectangle needs to
      // widen or heighten this host.
      Rectangle newBounds = Rectangle.Empty;
      int newIndex = -1;

      // Check if the contents owner is us
      if (contentZone.OwnerZone == this)
      {
        // Reposition at the end of our list
        newBounds = RectangleToClient( approxDestination );

        // Compare its location in our list
        ZoneCollection visibles = GetVisibleContentZones();
        for (int i = 0; i < visibles.Count; ++i)
        {
          if (visibles[i].Bounds.Contains( newBounds.Location ))
          {
            // Moving after the zone under the drop point keeps ChildZones order in step with the
            // on-screen order that the layout pass walks.
            ChildZones.MoveAfter( visibles[i], contentZone );
            break;
          }
        }

        // Change it's bounds to the new location, don't change the size
        contentZone.Location = newBounds.Location;

        // Setup so this will no re-organize
        newBounds = Rectangle.Empty;
      }
      else
      {
        // change owner of zone and setup that it is the contents heading for future owner to be us
        contentZone.UpdateOwner( this );
        // Caption is shown before the fill/insert branch so its size is known when
        // InternalZoneDock adds the caption to the bounds.
        contentZone.ShowCaption();

        // Check zone fill value
        if (dockLocation == ZoneLocationType.FillZone)
        {
          // Give the control the anchors for it to fill
          contentZone.Dock = DockStyle.Fill;

          // add control
          Controls.Add( contentZone );

          // add into our collection and set ours as the new parent
          ChildZones.Add( contentZone );
        }
        else
        {
          // Calculate Destination
          newBounds = RectangleToClient( approxDestination );

          // Insert it to the screen
          newIndex = InternalZoneDock( contentZone, dockLocation, newBounds );
        }
      }

      // Reorganize the children for the added zone
      InternalReorganizeChildren( newIndex, newBounds, ChildReorganizationType.ChildAdded );
    }


    /// <summary> This will Dock a Zone into this Host using the specified location </summary>
    /// <param name="contentZone"> Zone to dock </param>
    /// <param name="dockLocation"> Location type indicator </param>
    /// <param name="newBounds"> Bounds to dock zone at </param>
    protected override int InternalZoneDock( Zone contentZone,
                                             ZoneLocationType dockLocation,
                                             Rectangle newBounds )
    {
      contentZone.Dock = DockStyle.None;

      int newIndex = -1;

      // Check whether the bounds start inside our client area
      if (ClientRectangle.Contains( newBounds.Location ))
      {
        // A drop at the client origin goes first, before the visible-zone search could match the
        // first child and insert after it.
        if (newBounds.Location == new Point( 0, 0 ))
        {
          // Insert at the begninging
          ChildZones.Insert( 0, contentZone );

          // add control
          Controls.Add( contentZone );
          newIndex = 0;
        }
        else
        {
          // Compare its location in our list
          ZoneCollection visibles = GetVisibleContentZones();
          for (int i = 0; i < visibles.Count; ++i)
          {
            if (visibles[i].Bounds.Contains( newBounds.Location ))
            {
              ChildZones.InsertAfter( visibles[i], contentZone );
              // Index is counted among visible zones, so a hidden child in ChildZones can make it
              // differ from the ChildZones position.
              newIndex = i + 1;

              // add control
              Controls.Add( contentZone );

              // Setting the property to its own value re-runs its setter so resizer anchors are
              // reapplied for the new child count.
              if (HasResizeIndicator)
              {
                // set appropriate resizer anchors
                ResizeIndicatorDock = ResizeIndicatorDock;
              }

              break;
            }
          }
          // Either the loop found no zone under the point, or the zone is listed but not parented
          // here; both fall back to appending.
          if (ChildZones.IndexOf( contentZone ) == -1
              || contentZone.Parent != this)
          {
            // Couldn't find a good Destination for it, put it at the end
            ChildZones.Add( contentZone );
            // This gives one past the last visible slot (Count + 1), not Count, so it differs from
            // the index used in the other append branch.
            newIndex = visibles.Count + 1;

            // add control
            Controls.Add( contentZone );

            if (HasResizeIndicator)
            {
              // set appropriate resizer anchors
              ResizeIndicatorDock = ResizeIndicatorDock;
            }
          }
        }
      }
      else if ((HostType == ZoneHostType.Vertical && newBounds.Y > 0)
               || (HostType == ZoneHostType.Horizontal && newBounds.X > 0))
      {
        // Couldn't find a good Destination for it, put it at the end
        ChildZones.Add( contentZone );

        // add control
        Controls.Add( contentZone );
        // The zone was just added, so Count - 1 is its visible index, provided it is itself
        // visible.
        newIndex = GetVisibleContentZones().Count - 1;
      }
      else
      {
        // Put it at the begninging
        ChildZones.Insert( 0, contentZone );

        // add control
        Controls.Add( contentZone );
        newIndex = 0;
      }

      // If this is only height, we need to enlarge it so it doesn't change size
      if (contentZone is ZoneContent)
      {
        // Permanent Zones have non-docked Caption
        if (_bIsPermanent)
        {
          // Change height for HorizontalHost to include the Caption at the top
          if (HostType == ZoneHostType.Vertical)
          {
            // For example a 200x28 toolbar with a 12-wide caption in a permanent vertical host
            // becomes 212x28.
            newBounds.Width += (contentZone as ZoneContent).Caption.Width;
          }
          else
          {
            newBounds.Height += (contentZone as ZoneContent).Caption.Height;
          }
        }

        // Created Zones have non-docked Caption
        else
        {
          // Change height for VerticalHost to include the Caption at the left
          if (HostType == ZoneHostType.Vertical)
          {
            newBounds.Height += (contentZone as ZoneContent).Caption.Height;
          }
          else
          {
            newBounds.Width += (contentZone as ZoneContent).Caption.Width;
          }
        }
      }

      // Then set it's bounds
      contentZone.Bounds = newBounds;

      // save the index
      return newIndex;
    }


    /// <summary> Re-Docks a child to this Host </summary>
    /// <param name="previousChild"> Child Window re-docking </param>
    protected override void InternalReDock( Zone previousChild )
    {
      // change owner of the contents to us
      previousChild.UpdateOwner( this );
      previousChild.ShowCaption();

      // Locate the zone in our collection
      int index = ChildZones.IndexOf( previousChild );
      // A child not already listed is ignored; re-docking only restores zones this host remembers.
      if (index != -1)
      {
        // Make this child's content zone the active zone
        ChildZones.ReReference( previousChild );

        // Adjust for Visible children
        int i = GetVisibleContentZones().IndexOf( previousChild );

        // set the size in all directions
        Size newSize = ChildZones[previousChild].LastSize;
        // The stored LastSize restores the size the child had before it left this host.
        previousChild.Size = newSize;

        // remove any anchors or docking for new parent
        previousChild.Dock = DockStyle.None;

        // Add it to our children control
        Controls.Add( previousChild );

        // reorganize since we changed it's size
        InternalReorganizeChildren( i, previousChild.Bounds, ChildReorganizationType.ChildAdded );

        // A host hidden because all its children were hidden is shown again once one child
        // returns.
        if (!Visible)
        {
          // show us
          Show();
        }
      }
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
      // If this is a permanent member of the Toolbar Host
      if (_bIsPermanent)
      {
        // Handle the generation of permanent targets
        GeneratePermanentDockTargets( content, sizeInfo, dockTargets );
      }
      else
      {
        // Handle the generation of regular docking zones
        GenerateRowColumnDockTargets( content, sizeInfo, dockTargets );
      }
    }


    /// <summary> Generates Dock Targets for the given Toolbar in a non-permanent host </summary>
    /// <param name="content"> Content window that is the source of all the targets </param>
    /// <param name="sizeInfo"> Content window that is the source of all the targets </param>
    /// <param name="dockTargets"> Targets Generated </param>
    private void GenerateRowColumnDockTargets( WindowContent content,
                                               ContentSize sizeInfo,
                                               TargetCollection dockTargets )
    {
      // Get the type of content being dragged
      WindowContentType contentType = content.ContentType;
      Rectangle rect = Rectangle.Empty;
      Rectangle screen = Rectangle.Empty;

      // Check if the Content Type is a toolbar
      if (contentType == WindowContentType.Toolbar)
      {
        // Add a new target for every visible zone in our list
        foreach (Zone visiblesChild in GetVisibleContentZones())
        {
          // A zone being dragged gets no target of its own, but the target values from the
          // previous iteration are still added below.
          if (visiblesChild.IsMoving == false)
          {
            // Size of newly created dest is exact replica of the zone
            if (HostType == ZoneHostType.Horizontal)
            {
              screen = new Rectangle( visiblesChild.Location, sizeInfo.Horizontal );
              screen.X += visiblesChild.Width;

              rect = screen;
              // The 30-pixel strip sits at the trailing edge of the child, so the indicator marks
              // insertion after it.
              rect.Width = 30;
              rect.X -= rect.Width;
            }
            else
            {
              screen = new Rectangle( visiblesChild.Location, sizeInfo.Vertical );
              screen.Y += visiblesChild.Height;

              rect = screen;
              rect.Height = 30;
              rect.Y -= rect.Height;
            }
          }

          // Calculate the rectangle used for the insertion indicator
          screen = RectangleToScreen( screen );
          rect = RectangleToScreen( rect );
          dockTargets.Add( new Target( rect, screen, this, ZoneLocationType.Other ) );
        }


        // Add an ending docking zone to end of list
        // Size of newly created dest is exact replica of the zone
        if (HostType == ZoneHostType.Horizontal)
        {
          // The closing target is sized for the host's orientation.
          screen = new Rectangle( Point.Empty, sizeInfo.Horizontal );

          rect = screen;
          rect.Width = 30;
        }
        else
        {
          screen = new Rectangle( Point.Empty, sizeInfo.Vertical );

          rect = screen;
          rect.Height = 30;
        }

        // Calculate the rectangle used for the insertion indicator
        screen = RectangleToScreen( screen );
        rect = RectangleToScreen( rect );
        dockTargets.Add( new Target( rect, screen, this, ZoneLocationType.Other ) );
      }
    }


    /// <summary> Generates Dock Targets for the given Toolbar in a permanent host </summary>
    /// <param name="content"> Content window that is the source of all the targets </param>
    /// <param name="sizeInfo"> Content window that is the source of all the targets </param>
    /// <param name="dockTargets"> Targets Generated </param>
    private void GeneratePermanentDockTargets( WindowContent content,
                                               ContentSize sizeInfo,
                                               TargetCollection dockTargets )
    {
      // Tell all visible children to generate their docking targets
      foreach (Zone visiblesChild in GetVisibleContentZones())
      {
        // Children add their own targets first, so they precede the host's row and column targets
        // in the collection.
        if (visiblesChild.IsMoving == false)
        {
          // Allow our children to generate docking targets as needed
          visiblesChild.GenerateDockTargets( content, sizeInfo, DragDimension.Empty, dockTargets );
        }
      }

      // Get the type of content being dragged
      WindowContentType contentType = content.ContentType;
      Rectangle rect = Rectangle.Empty;
      Rectangle screen = Rectangle.Empty;

      // Check if the Content Type is a toolbar
      if (contentType == WindowContentType.Toolbar)
      {
        // Add a new target for every visible zone in our list
        foreach (Zone visiblesChild in GetVisibleContentZones())
        {
          if (visiblesChild.IsMoving == false)
          {
            #region Get toolbar dimensions for this zone
            // Size of newly created dest is exact replica of the zone
            switch (Dock)
            {
              case System.Windows.Forms.DockStyle.Top:
                screen = new Rectangle( visiblesChild.Location, sizeInfo.Horizontal );

                rect = screen;
                rect.Height = 30;
                rect.Width = Width;
                break;

              case System.Windows.Forms.DockStyle.Left:
                screen = new Rectangle( visiblesChild.Location, sizeInfo.Vertical );

                rect = screen;
                rect.Width = 30;
                rect.Height = Height;
                break;

              case System.Windows.Forms.DockStyle.Right:
                // Aligns the proposed toolbar's right edge with the child's right edge, for
                // example a child with Right 120 and a 28-wide toolbar gives X 92.
                screen = new Rectangle( new Point( visiblesChild.Right - sizeInfo.Vertical.Width, visiblesChild.Top ), sizeInfo.Vertical );

                rect = screen;
                // The 30-pixel strip is moved to the inner edge of the proposed rectangle.
                rect.X += rect.Width - 30;
                rect.Width = 30;
                rect.Height = Height;
                break;

              case System.Windows.Forms.DockStyle.Bottom:
                screen = new Rectangle( new Point( visiblesChild.Left, visiblesChild.Bottom - sizeInfo.Horizontal.Height ), sizeInfo.Horizontal );

                rect = screen;
                rect.Y += rect.Height - 30;
                rect.Height = 30;
                rect.Width = Width;
                break;
            }
            #endregion
          }

          // Calculate the rectangle used for the insertion indicator
          screen = RectangleToScreen( screen );
          rect = RectangleToScreen( rect );
          dockTargets.Add( new Target( rect, screen, this, ZoneLocationType.Other ) );
        }


        // Add an end target for the end of the list
        #region Get toolbar dimensions for this zone
        switch (Dock)
        {
          case System.Windows.Forms.DockStyle.Top:
            // The end target is placed just outside the host, beyond its height, where a new row
            // would appear.
            screen = new Rectangle( new Point( 0, Height ), sizeInfo.Horizontal );

            rect = screen;
            rect.Height = 30;
            rect.Width = Width;
            break;

          case System.Windows.Forms.DockStyle.Left:
            screen = new Rectangle( new Point( Width, 0 ), sizeInfo.Vertical );

            rect = screen;
            rect.Width = 30;
            rect.Height = Height;
            break;

          case System.Windows.Forms.DockStyle.Right:
            Size size = sizeInfo.Vertical;
            // Negative X puts the end target to the left of a right-docked host, outside its
            // client area.
            screen = new Rectangle( new Point( -size.Width, 0 ), sizeInfo.Vertical );

            rect = screen;
            rect.X += rect.Width - 30;
            rect.Width = 30;
            rect.Height = Height;
            break;

          case System.Windows.Forms.DockStyle.Bottom:
            screen = new Rectangle( new Point( 0, -sizeInfo.Horizontal.Height ), sizeInfo.Horizontal );

            rect = screen;
            rect.Y += rect.Height - 30;
            rect.Height = 30;
            rect.Width = Width;
            break;
        }
        #endregion

        // Calculate the rectangle used for the insertion indicator
        screen = RectangleToScreen( screen );
        rect = RectangleToScreen( rect );
        dockTargets.Add( new Target( rect, screen, this, ZoneLocationType.Other ) );
      }
    }

    #endregion


    #region child reorgnization methods

    /// <summary> Reorganizes the children of this host </summary>
    protected override void InternalReorganizeChildren()
    {
      // -1 with an empty rectangle means no child changed, so only existing children are re-laid.
      InternalReorganizeChildren( -1, Rectangle.Empty, ChildReorganizationType.ResortExisting );
    }


    /// <summary> Shows the child zone specified </summary>
    /// <param name="childZone"> Zone to go visible </param>
    protected override void InternalShowChild( Zone childZone )
    {
      // A zone that is already visible is skipped so its size is not added to the host twice.
      if (childZone.Visible == false)
      {
        base.InternalShowChild( childZone );

        // Organize since we have a new zone
        InternalReorganizeChildren( GetVisibleContentZones().IndexOf( childZone ),
                                    childZone.Bounds,
                                    ChildReorganizationType.ChildAdded );
      }
    }


    /// <summary> Hides the child zone specified </summary>
    /// <param name="childZone"> Zone to go hide </param>
    protected override void InternalHideChild( Zone childZone )
    {
      // Only zones that are actually visible are hidden, so a hidden child's size is never
      // subtracted twice.
      if (childZone.Visible == true)
      {
        base.InternalHideChild( childZone );

        // Organize since we removed a zone
        InternalReorganizeChildren( -1, childZone.Bounds, ChildReorganizationType.ChildRemoved );
      }
    }


    /// <summary> This occurs when the control is resized </summary>
    /// <param name="e"> Arguments to event </param>
    protected override void OnResize( EventArgs e )
    {
      // The first resize only records the size; an empty _lastSize skips the layout pass.
      base.OnResize( e );

      // Only perform if we have something to expand to and that our host isn't expanding
      if (!_lastSize.Equals( (Size) Size )
          && !_lastSize.IsEmpty
          && ChildZones.Count > 1)
      {
        // Make a rect for our host being resized
        Rectangle indicateResize = Rectangle.Empty;

        // Setup a default index
        int resizeIndex = -1;

        // Find out if we expanded or contracted
        if (HostType == ZoneHostType.Horizontal)
        {
          // Check if we are larger than last size
          if (Size.Width > _lastSize.Width)
          {
            indicateResize = new Rectangle( 0, 0, Size.Width - _lastSize.Width, Size.Height );
          }
          else
          {
            indicateResize = new Rectangle( 0, 0, _lastSize.Width - Size.Width, Size.Height );
            // 9999 is an index past any child, used when the host shrinks; its meaning depends on
            // the layout pass that receives it.
            resizeIndex = 9999;
          }
        }
        else
        {
          // Check if we are larger than last size
          if (Size.Height > _lastSize.Height)
          {
            indicateResize = new Rectangle( 0, 0, Size.Width, Size.Height - _lastSize.Height );
          }
          else
          {
            indicateResize = new Rectangle( 0, 0, Size.Width, _lastSize.Height - Size.Height );
            resizeIndex = 9999;
          }
        }

        // Reorganize all of our children
        InternalReorganizeChildren( resizeIndex, indicateResize, ChildReorganizationType.ResortExisting );
      }

      // Save our size in case we are resized
      _lastSize = Size;
    }


    /// <summary> Substitutes one zone with another zone in this Host </summary>
    /// <param name="zoneToReplace"> Zone that belongs to this Group </param>
    /// <param name="dockLocation"> Docking Type </param>
    /// <param name="expandSize"> The amount this host should expand by </param>
    protected override ZoneHost InternalSubstituteZone( Zone zoneToReplace,
                                                        ZoneLocationType dockLocation,
                                                        Size expandSize )
    {
      // Only substitute for all except Rows and Columns
      if (zoneToReplace is ZoneToolbar
          || zoneToReplace is ZoneHostToolbar)
      {
        ZoneHostToolbar newHost = null;

        if (HostType == ZoneHostType.Vertical)
        {
          // A replaced toolbar gets wrapped in a host of the opposite orientation, making a
          // sub-row inside a column or a sub-column inside a row.
          newHost = new ZoneHostToolbar( WindowManager, this, ZoneHostType.Horizontal );
        }
        else if (HostType == ZoneHostType.Horizontal)
        {
          newHost = new ZoneHostToolbar( WindowManager, this, ZoneHostType.Vertical );
        }

        // Substitute the current Zone with it's direction and type in new Row or Column
        if (newHost != null)
        {
          // Changing the zone does not affect this size since the zone replaced is new to us
          InternalSubstituteZone( zoneToReplace, newHost, Size.Empty );

          // Make the new host our size when re-distributing
          if (HostType == ZoneHostType.Vertical)
          {
            // The new host matches this host's cross-axis size so it fills the row or column it
            // replaces.
            newHost.Width = Width;
          }
          else if (HostType == ZoneHostType.Horizontal)
          {
            newHost.Height = Height;
          }

          // Now add the toolbar back into the zone we just created
          newHost.DockContent( zoneToReplace, RectangleToScreen( zoneToReplace.Bounds ), ZoneLocationType.Other );
        }

        // Return the new host just created
        return newHost;
      }

      // Nothing done in this case
      return null;
    }


    /// <summary> Reorganizes the horizontal and vertical children </summary>
    /// <param name="newChildIndex"> The index for the new child that is not oragnized properly </param>
    /// <param name="childRectangle"> The diminsions of the child that has been added/removed in </param>
    /// <param name="reoganizationType"> The type of reorganization that is taking place </param>
    protected override void InternalReorganizeChildren( int newChildIndex,
                                                        Rectangle childRectangle,
                                                        ChildReorganizationType reoganizationType )
    {
      // Owner calls made below can reach back into this method; the flag stops that re-entry and
      // the finally block always clears it.
      if (_reorganizing == false)
      {
        try
        {
          _reorganizing = true;

          // get our bounds
          Rectangle changeBounds = Bounds;

          // Set appropriate bounds if we recieved a new child
          if (reoganizationType == ChildReorganizationType.ChildAdded)
          {
            // Adjust for the either added width
            if (HostType == ZoneHostType.Horizontal)
            {
              // On add, the host grows by the child's extent on the stacking axis before the owner
              // lays out again.
              changeBounds.Width += childRectangle.Width;
            }
            else
            {
              changeBounds.Height += childRectangle.Height;
            }

            // Update our new bounds
            OwnerZone.UpdateChildBounds( this, changeBounds );
          }

          // We have children
          if (HasVisibleContent)
          {
            // We are a saved zone inside a single host group with only one ChildZone that was not just being added
            if (ChildZones.Count == 1
                && reoganizationType != ChildReorganizationType.ChildAdded
                && !_bIsPermanent)
            {
              // Replace this useless host with it's twin child since it only has 1 child left
              OwnerZone.SubstituteZone( this, ChildZones[0].Zone );
            }
            else
            {
              // Ensure we are visible
              if (!Visible)
              {
                OwnerZone.ShowChild( this );
              }

              // Reorganize our children
              ReorganizeVerticalHorizontalChildren( newChildIndex, childRectangle, (reoganizationType == ChildReorganizationType.ChildAdded) );
            }
          }

            // We have no Visible Children
          else
          {
            // We have no children
            if (ChildZones.Count == 0)
            {
              // If we are not permanent, remove our self
              if (!_bIsPermanent)
              {
                // Remove ourselves
                Parent = null;
                // An empty sub-host detaches from its parent and disposes of itself; nothing may
                // use this instance after this call.
                base.Dispose();
              }
            }
              // We have one hidden child
            else if (ChildZones.Count == 1
                     && !_bIsPermanent)
            {
              // Restore this last content zone to it's original parent
              if (OwnerZone != null)
              {
                // With the only child hidden, the zone is restored by id to the owner that held
                // this host.
                OwnerZone.SubstituteZone( this, ChildZones[0].ZoneId );
              }
            }
              // We have more than 1 hidden child
            else
            {
              // make sure we aren't visible
              if (Visible)
              {
                OwnerZone.HideChild( this );
              }
            }
          }


          // Set appropriate bounds if we Removed a child
          if (reoganizationType == ChildReorganizationType.ChildRemoved)
          {
            // Adjust for the either added width
            if (HostType == ZoneHostType.Horizontal)
            {
              // On remove, the shrink happens after children have been dealt with, and only if an
              // owner still exists.
              changeBounds.Width -= childRectangle.Width;
            }
            else
            {
              changeBounds.Height -= childRectangle.Height;
            }

            // Update our new bounds
            if (OwnerZone != null)
            {
              OwnerZone.UpdateChildBounds( this, changeBounds );
            }
          }


          // Allow our owner host to reorganize his children because we have changed our margins
          if (OwnerZone != null)
          {
            // The owner re-lays out its children because this host's size or presence may have
            // changed.
            OwnerZone.ReorganizeChildren();
          }
        }
        finally
        {
          _reorganizing = false;
        }
      }
    }


    /// <summary> Reorganizes the children in this horizontal/vertical layout order </summary>
    /// <param name="newChildIndex"> index of new child </param>
    /// <param name="childRect"> rectangle child covered </param>
    /// <param name="contentAdded"> flag indicating whether content is being added/removed </param>
    private void ReorganizeVerticalHorizontalChildren( int newChildIndex,
                                                       Rectangle childRect,
                                                       bool contentAdded )
    {
      ZoneCollection visibles = GetVisibleContentZones();

      int max = 0;

      // now go layout Zones in our new width
      for (int i = 0; i < visibles.Count; ++i)
      {
        // Redock and set location for current zone
        if (HostType == ZoneHostType.Vertical)
        {
          visibles[i].Dock = DockStyle.None;
          visibles[i].ResizeIndicatorDock = DockStyle.None;
          // Children are stacked edge to edge from the origin; the index and rectangle arguments
          // do not affect this layout.
          visibles[i].Location = new Point( 0, max );

          max += visibles[i].Height;
        }
        else
        {
          visibles[i].Dock = DockStyle.None;
          visibles[i].ResizeIndicatorDock = DockStyle.None;
          visibles[i].Location = new Point( max, 0 );

          max += visibles[i].Width;
        }
      }
    }


    /// <summary> Calculates the minimum size of the host and any children defined </summary>
    /// <param name="type"> Minimum size type </param>
    /// <returns></returns>
    protected override System.Drawing.Size CalculateMinimumSize( MinimumSizeType type )
    {
      // A toolbar host has no minimum size
      return Size.Empty;
    }


    /// <summary> Gets any member zones that need to be resized with a specific zone changes dimensions </summary>
    /// <param name="childZone"> Child Zone in this parent Zone </param>
    internal override ZoneCollection GetResizeSiblings( Zone childZone )
    {
      // A Toolbar host does not have to update other parent zones within it
      return new ZoneCollection();
    }

    #endregion
  }
}
