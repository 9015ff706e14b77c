using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Bentley.Windowing.Docking
{
	public abstract class ZoneHostPanelBase : ZoneHost
	{
		bool					_reorganizing;
		bool				    _bIsPermanent;
		Size                    _savedSize = new Size ();

        internal Size SavedSize
        {
            get 
            {
                return _savedSize; 
            }
            set
            {
                _savedSize = value;
            }
        }

		protected ZoneHostPanelBase(Guid zoneId, WindowManager manager, ZoneHost owner, ZoneHostType zoneHostType, ZoneContentType zoneContentType) : this (zoneId, manager, owner, zoneHostType, zoneContentType, false)
		{
		}

		protected ZoneHostPanelBase(Guid zoneId, WindowManager manager, ZoneHost owner, ZoneHostType zoneHostType, ZoneContentType zoneContentType, bool isPermanent) : base(zoneId, manager, owner, zoneHostType, zoneContentType)
		{
			_bIsPermanent = isPermanent;
		}

		public override void DockContent(ZoneToolbar contentZone, Rectangle approxDestination, ZoneLocationType dockLocation)
		{
			// Do nothing, since ZoneHostPanel should never contain ZoneToolbars directly
		}

		public override void DockContent(ZonePanel contentZone, Rectangle approxDestination, ZoneLocationType dockLocation)
		{
			Rectangle docRect = Rectangle.Empty;
			int childIndex = -1;

			// A panel that already belongs here is only reordered relative to the child under the
			// drop point. The rectangle is then cleared, so the reorganization redistributes no
			// space for it.
			if (contentZone.OwnerZone == this)
			{
				docRect = RectangleToClient (approxDestination);
				ZoneCollection visibleChildren = GetVisibleContentZones ();
				for (int i = 0; i < visibleChildren.Count; i++)
				{
					if (visibleChildren [i].Bounds.Contains (docRect.Location))
					{
						if (visibleChildren [i] == contentZone)
						{
							break;
						}

						if ((dockLocation & ZoneLocationType.LeftZone) == ZoneLocationType.LeftZone || (dockLocation & ZoneLocationType.TopZone) == ZoneLocationType.TopZone)
						{
							ChildZones.MoveBefore (visibleChildren[i], contentZone);
							break;
						}
						else
						{
							ChildZones.MoveAfter (visibleChildren[i], contentZone);
							break;
						}
					}
				}

				contentZone.Location = docRect.Location;
				docRect = Rectangle.Empty;
			}
			else
			{
				contentZone.UpdateOwner (this);
				contentZone.ShowCaption ();
				// A fill dock takes the whole host size as its rectangle, so with childIndex -1
				// the existing children shrink by that amount, divided among them.
				if (dockLocation == ZoneLocationType.FillZone)
				{
					contentZone.Dock = System.Windows.Forms.DockStyle.Fill;
					docRect.Size = Size;
					Controls.Add (contentZone);
					ChildZones.Add (contentZone);
				}
				else
				{
					docRect = RectangleToClient (approxDestination);
					childIndex = InternalZoneDock (contentZone, dockLocation, docRect);
				}
			}

			InternalReorganizeChildren (childIndex, docRect, ChildReorganizationType.ChildAdded);
		}

		Size ValidateChildSize (Zone childZone, Size newSize)
		{
			if (newSize == Size.Empty)
			{
				return newSize;
			}

			// A child along the stacking axis is clamped to between 1/8 and 7/8 of the panel.
			// Example: a 400 px tall vertical panel limits a child to 50..350 px. The child's own
			// MinimumSize and a fixed floor then apply after that, so they override the 7/8 cap. A
			// zero panel dimension skips clamping. Size.Empty is returned unchanged so callers can
			// tell "no saved size" apart.
			if (HostType == ZoneHostType.Vertical && Height > 0)
			{
				if (newSize.Height > Height * 7 / 8)
				{
					newSize.Height = Height * 7 / 8;
				}

				if (newSize.Height < Height / 8)
				{
					newSize.Height = Height / 8;
				}

				if (newSize.Height < childZone.MinimumSize.Height)
				{
					newSize.Height = childZone.MinimumSize.Height;
				}

                // Zone gets squished when it's too small - added padding for features command zone
                if (newSize.Height < 40)
                {
                    newSize.Height = 40;
                }
            }
			else if (HostType == ZoneHostType.Horizontal && Width > 0)
			{
				if (newSize.Width > Width * 7 / 8)
				{
					newSize.Width = Width * 7 / 8;
				}

				if (newSize.Width < Width / 8)
				{
					newSize.Width = Width / 8;
				}

				if (newSize.Width < childZone.MinimumSize.Width)
				{
					newSize.Width = childZone.MinimumSize.Width;
				}

                // Zone gets squished when it's too small - added padding for features command zone
                if (newSize.Width < 30)
                {
                    newSize.Width = 30;
                }
            }

			return newSize;
		}

		protected override int InternalZoneDock (Zone contentZone, ZoneLocationType dockLocation, Rectangle newBounds)
		{			
			contentZone.Dock = DockStyle.None;
			int index = -1;

			// A drop point at the panel origin, or 5 px off it on either axis, counts as docking
			// at the very start, so the zone is inserted at index 0.
			if (newBounds.Location == new Point (0, 0) || newBounds.Location == new Point (5, 0) || newBounds.Location == new Point (0, 5))
			{
				ChildZones.Insert (0, contentZone);
				Controls.Add (contentZone);
				index = 0;
			}
			else
			{
				ZoneCollection visibleChildren = GetVisibleContentZones ();
				for (int i = 0; i < visibleChildren.Count; i++)
				{
					if (visibleChildren [i].Bounds.Contains (newBounds.Location))
					{
						if (ZoneLocationType.TopZone == dockLocation || ZoneLocationType.LeftZone == dockLocation)
						{
							ChildZones.Insert (i, contentZone);
							index = i;
						}
						else
						{
							ChildZones.InsertAfter (visibleChildren[i], contentZone);
							index = i + 1;
						}

						Controls.Add (contentZone);

						// We want to put the resize indicator on all of the siblings
						// so this will cause that to redock will all of the children
						if (HasResizeIndicator)
						{
							// Assigning the property to itself re-applies the resize indicator
							// docking to all children, including the one just added.
							ResizeIndicatorDock = ResizeIndicatorDock;
						}

						break;
					}
				}

				// No visible child contained the drop point, so the zone is appended at the end.
				if (ChildZones.IndexOf (contentZone) == -1)
				{
					ChildZones.Add (contentZone);
					Controls.Add (contentZone);
					// This index is one past the last visible position and not the zone's actual
					// index. Downstream code only compares it against -1 and 9999 and against loop
					// indexes.
					index = visibleChildren.Count + 1;
					// We want to put the resize indicator on all of the siblings
					// so this will cause that to redock will all of the children
					if (HasResizeIndicator)
					{
						ResizeIndicatorDock = ResizeIndicatorDock;
					}

				}
				else if (ChildZones[contentZone].Zone == null)
				{
					// This occurs when a Zone is created and never has a Zone object set on it
					// It must be hidden attributes and I must restore it.

					ChildZones.ReReference (contentZone);

					Controls.Add (contentZone);

					index = GetVisibleContentZones().IndexOf (contentZone);

					if (HasResizeIndicator)
					{
						ResizeIndicatorDock = ResizeIndicatorDock;
					}
				}
			}
		
			newBounds.Size = ValidateChildSize (contentZone, newBounds.Size);

			contentZone.Bounds = newBounds;

			return index;
		}

		protected override void InternalReDock (Zone previousChild)
		{
			previousChild.UpdateOwner (this);
			previousChild.ShowCaption ();
			int index = ChildZones.IndexOf (previousChild);

			if (index != -1)
			{
				ChildZones.ReReference (previousChild);

				// The size the child had when it was last docked is restored, scaled when
				// proportional sizing is on. The scale factor is LastSize/SavedSize. Example: a
				// saved width of 800 and a current width of 400 halve the restored width.
				Size eachChildSize = ChildZones[previousChild].LastSize;
				if (HostProportionalSizing)
				{
					Rectangle rect = Bounds;

					ZoneHostPanelBase parentZone = ParentZone as ZoneHostPanelBase;
					if (parentZone != null)
					{
						// A SavedSize of zero in the parent gives an infinite or NaN factor here;
						// unlike the child branch below, this branch has no empty-size check.
						double widthFactor  = ((double)parentZone.LastSize.Width)  / ((double)parentZone.SavedSize.Width);
						double heightFactor = ((double)parentZone.LastSize.Height) / ((double)parentZone.SavedSize.Height);

						rect.Width  = (int) (widthFactor  * rect.Width);
						rect.Height = (int) (heightFactor * rect.Height);
						Bounds = rect;
					}

					HostProportionalSizing = false;
				}

				if (ChildProportionalSizing && SavedSize != Size.Empty)
				{
					double widthFactor  = ((double) LastSize.Width)  / ((double) SavedSize.Width);
					double heightFactor = ((double) LastSize.Height) / ((double) SavedSize.Height);

					eachChildSize.Width  = (int) (widthFactor  * eachChildSize.Width);
					eachChildSize.Height = (int) (heightFactor * eachChildSize.Height);
				}
				
				eachChildSize = ValidateChildSize (previousChild, eachChildSize);
				if (eachChildSize != Size.Empty)
				{
					previousChild.Size = eachChildSize;
				}
				
				previousChild.Dock = DockStyle.None;
				
				Controls.Add (previousChild);
				
				int insertIndex;
				
				insertIndex = GetVisibleContentZones().IndexOf(previousChild);
				
				// Cad hosts reorganize with an empty rectangle, so the existing children keep
				// their sizes.
				if (this is ZoneCadBase)
				{
					// Let's not muck with the cad's children when it redocks
					// This can affect the layout of the model space views
					InternalReorganizeChildren (insertIndex, Rectangle.Empty, ChildReorganizationType.ChildAdded);
				}
				else
				{
					InternalReorganizeChildren (insertIndex, previousChild.Bounds, ChildReorganizationType.ChildAdded);
				}
				
				if (!this.Visible && !PreventShowChild)
				{
					Show ();
				}
			}
		}

		public override void GenerateDockTargets (WindowContent content, ContentSize sizeInfo, DragDimension contentDimension, TargetCollection dockTargets)
		{
			// A host that is being dragged offers no targets, either for itself or for its
			// children.
			if (IsMoving)
			{
				// No sense in docking when the zone itself is moving
				// It could be docking into us due to a floating birds eye
				// but this is more trouble than it is worth.
				return;
			}

			WindowContentType contentType = content.ContentType;
			Rectangle rectangle = DockingRectangle;

			// Dock into ourselves

			foreach (Zone child in GetVisibleContentZones ())
			{
				if (!child.IsMoving)
				{
					child.GenerateDockTargets (content, sizeInfo, contentDimension, dockTargets);
				}
			}

			if (HostType == ZoneHostType.Horizontal || HostType == ZoneHostType.TopLeftRightBottom)
			{
				GenerateHorizontalDockTargets (rectangle, contentType, contentDimension, dockTargets);
			}

			if (HostType == ZoneHostType.Vertical || HostType == ZoneHostType.TopLeftRightBottom)
			{
				GenerateVerticalDockTargets (rectangle, contentType, contentDimension, dockTargets);
			}

		}

		protected void GenerateHorizontalDockTargets (Rectangle rectangle, WindowContentType contentType, DragDimension contentDimension, TargetCollection dockTargets)
		{
			dockTargets.Add (Target.LeftDockTarget (rectangle, contentDimension, this, ZoneLocationType.LeftZone));
			dockTargets.Add (Target.RightDockTarget (rectangle, contentDimension, this, ZoneLocationType.RightZone));

			// We can never dock in the middle of a tabbed window
			if (HostType != ZoneHostType.Tabbed)
			{
				Rectangle testRectangle = rectangle;
				testRectangle.Width = 30;

				// Add the center dock targets in between each of the children
				ZoneCollection visibleChildren = GetVisibleContentZones ();
				if (visibleChildren.Count > 1)
				{
					// One between-children target is made for each gap, placed 5 px inside the
					// right edge of the left-hand child. The last child gets none because the
					// outer right target covers it.
					for (int i = 0; i <= visibleChildren.Count - 2; i++)
					{
						Zone child = visibleChildren [i];

						if (!child.IsMoving)
						{
							testRectangle.X = RectangleToScreen (child.Bounds).Right - 5;

							Rectangle closeRectangle = new Rectangle (testRectangle.Right - contentDimension.Dimension / 2, testRectangle.Y, contentDimension.Dimension, testRectangle.Height);

							dockTargets.Add (new Target (testRectangle, closeRectangle, this, ZoneLocationType.RightZone));
						}
					}
				}
			}
		}

		protected void GenerateVerticalDockTargets (Rectangle rectangle, WindowContentType contentType, DragDimension contentDimension, TargetCollection dockTargets)
		{
			dockTargets.Add (Target.TopDockTarget (rectangle, contentDimension, this, ZoneLocationType.TopZone));
			dockTargets.Add (Target.BottomDockTarget (rectangle, contentDimension, this, ZoneLocationType.BottomZone));

			// We can never dock in the middle of a tabbed window
			if (HostType != ZoneHostType.Tabbed)
			{
				Rectangle testRectangle = rectangle;
				testRectangle.Height = 30;

				// Add the center dock targets in between each of the children
				ZoneCollection visibleChildren = GetVisibleContentZones ();
				if (visibleChildren.Count > 1)
				{
					for (int i = 0; i <= visibleChildren.Count - 2; i++)
					{
						Zone child = visibleChildren [i];

						if (!child.IsMoving)
						{
							// This is the same gap targeting as in the horizontal case, on the
							// bottom edge of each child except the last.
							testRectangle.Y = RectangleToScreen (child.Bounds).Bottom - 5;

							Rectangle closeRectangle = new Rectangle (testRectangle.X, testRectangle.Bottom - contentDimension.Dimension / 2, testRectangle.Width, contentDimension.Dimension);
							dockTargets.Add (new Target (testRectangle, closeRectangle, this, ZoneLocationType.BottomZone));
						}
					}
				}
			}
		}

		protected override void InternalReorganizeChildren ()
		{
			InternalReorganizeChildren (-1, Rectangle.Empty, ChildReorganizationType.ResortExisting);
		}

		protected override void InternalShowChild (Zone childZone)
		{
			if (!childZone.Visible)
			{
				_reorganizing = true;
				if (!PreventShowChild)
				{
					childZone.Show ();
				}
				_reorganizing = false;

				if (this is ZoneCadBase)
				{
					// Let's not muck with the cad's children
					// It seems that the BIS already does everything it can to make
					// sure all of the model space views fit without overlapping
					// Reorganizing these views will kill that arrangement which 
					// will not be reconstructed next time the dialog is shown
					InternalReorganizeChildren (GetVisibleContentZones().IndexOf(childZone), Rectangle.Empty, ChildReorganizationType.ResortExisting);
				}
				else
				{
					InternalReorganizeChildren (GetVisibleContentZones().IndexOf(childZone), childZone.Bounds, ChildReorganizationType.ResortExisting);
				}

			}
			else
			{
				childZone.Refresh ();
			}
		}

		protected override void InternalUpdateChildBounds (Zone childZone, Rectangle newBounds)
		{
			// We want to adjust the rectangle of the child zone adjacent to this one so they line up perfectly
			ZoneCollection visibleChildren = GetVisibleContentZones ();
			int index = visibleChildren.IndexOf (childZone);
			int resizeChildIndex = index + 1;

			// The next visible child takes up the change so the shared edge stays aligned. This
			// expects that childZone is not the last visible child; otherwise the index is out of
			// range.
			Zone resizeChild = visibleChildren [resizeChildIndex];
			Rectangle resizeChildBounds = resizeChild.Bounds;

			if (HostType == ZoneHostType.Horizontal)
			{
				resizeChildBounds = Rectangle.FromLTRB (newBounds.Right, resizeChildBounds.Y, resizeChildBounds.Right, resizeChildBounds.Bottom);
			}
			else
			{
				resizeChildBounds = Rectangle.FromLTRB (resizeChildBounds.X, newBounds.Bottom, resizeChildBounds.Right, resizeChildBounds.Bottom);
			}

			base.InternalUpdateChildBounds (childZone, newBounds);
			base.InternalUpdateChildBounds (resizeChild, resizeChildBounds);
		}

		protected void InternalBaseOnResize (EventArgs e)
		{
			base.OnResize (e);
		}

		protected override void OnResize(EventArgs e)
		{
			if (IgnoreOnResize)
			{
				return;
			}

			InternalBaseOnResize (e);
			
			// Skipped on the first resize, when LastSize is still empty, and when there is zero or
			// one child, since a single child fills the panel anyway. LastSize is updated in every
			// case that gets past IgnoreOnResize.
			if (!LastSize.Equals (this.Size) && !LastSize.IsEmpty && ChildZones.Count > 1)
			{
				// This isn't the first time we've been resized and there is more than one child zone
				// so we need to make sure we properly adjust the size of all of our child zones.
				// The rectangle will be used to proportionally size vertical and horizontal child
				// zones based on the new size.
				
				Rectangle childRect = Rectangle.Empty;
				int resizeIndex = -1;

				// This will calculate the delta in neighboring zones
				// You will end up with either a width or height delta
				// Both will never occur since we always resize using the
				// resize indicator
				int width = 0;
				int height = 0;
				
				if (Size.Width > LastSize.Width)
				{
					width = Size.Width - LastSize.Width;
				}
				else
				{
					width = LastSize.Width - Size.Width;
					
					if (width != 0)
					{
						// 9999 marks a shrink. ReorganizeVerticalHorizontalChildren treats it like
						// -1 and keeps every child in the divisor, but leaves the per-child delta
						// positive, so children lose size. Growth leaves -1, which flips the delta
						// negative so children gain size.
						resizeIndex = 9999;
					}
				}

				if (Size.Height > LastSize.Height)
				{
					height = Size.Height - LastSize.Height;
				}
				else
				{
					height = LastSize.Height - Size.Height;

					if (height != 0)
					{
						resizeIndex = 9999;
					}
				}

				childRect = new Rectangle (0, 0, width, height);
				
				InternalReorganizeChildren (resizeIndex, childRect, ChildReorganizationType.ResortExisting);
			}

			LastSize = Size;
		}

		protected override void InternalReorganizeChildren (int newChildIndex, Rectangle childRectangle, ChildReorganizationType reoganizationType)
		{
			// The _reorganizing flag turns nested calls into no-ops; SubstituteZone, ShowChild,
			// HideChild and the owner's ReorganizeChildren can call back into this method while it
			// runs. The flag is reset at the end, so an exception in between would leave later
			// reorganizations suppressed.
			if (!_reorganizing)
			{
				_reorganizing = true;

				if (HasVisibleSizableContent)
				{
					// A non-permanent panel left with one child and not about to receive another
					// hands that child to its owner. A ChildAdded call is excluded because the
					// second child is still on its way in.
					if (ChildZones.Count == 1 && reoganizationType != ChildReorganizationType.ChildAdded && !_bIsPermanent)
					{
						// This panel only has one child and we aren't about to add another one so substitute it down.
						if (ChildZones[0].Zone != null)
						{
							ChildZones[0].Zone.ShowCaption ();
							OwnerZone.SubstituteZone (this, ChildZones[0].Zone);
						}
					}
					else
					{
						if (!Visible && OwnerZone != null)
						{
							OwnerZone.ShowChild (this);
						}

						ReorganizeVerticalHorizontalChildren (newChildIndex, childRectangle, reoganizationType == ChildReorganizationType.ChildAdded);
					}
				}
				else if (!HasVisibleContent)
				{
					// With no visible content, a non-permanent panel with no children detaches and
					// disposes itself. With one hidden child it passes that child to the owner,
					// and otherwise it hides itself in the owner.
					if (ChildZones.Count == 0)
					{
						if (!_bIsPermanent)
						{
							// Sometimes this zone will get the ResortChildren() call before it gets removed.
							// This results in a special light green rectangle being left behind
							// because its never going to get repainted.
							Parent = null;
							Dispose ();
						}
					}
					else if (ChildZones.Count == 1 && !_bIsPermanent && ChildZones[0] != null)
					{
						// The zone host has no visible children and has one child
						// but it is not visible.. so we need to show it so that it will know
						// to ResortChildren() in the parent.  Once resort children is called
						// then the parent will notice that the child is not visible and substitute
						// the non-visible Zone down to be a child of the parent.  Then it will call
						// ResortChildren() on the parent and eventually this one will get the
						// ResortChildren() call again and be able to dispose itself.
						if (OwnerZone != null)
						{
							// The owner is captured first because SubstituteZone replaces this
							// panel, after which OwnerZone may no longer point at the same host.
							ZoneHost owner = OwnerZone;
							if (ChildZones[0].Zone != null)
							{
								OwnerZone.SubstituteZone (this, ChildZones[0].Zone);
							}
							else
							{
								OwnerZone.SubstituteZone (this, ChildZones[0].ZoneId);
							}

							owner.ReorganizeChildren ();
						}
					}
					else if (Visible && OwnerZone != null)
					{
						OwnerZone.HideChild (this);
						OwnerZone.ReorganizeChildren ();
					}
				}

				_reorganizing = false;
			}
		}

		void ReorganizeVerticalHorizontalChildren (int newChildIndex, Rectangle childRect, bool contentAdded)
		{
			if (!HasVisibleContent)
			{
				return;
			}

			int diff = 0;

			ZoneCollection sizableZones = ChildZones.GetVisibleSizableContentZones ();

			// BIS doesn't want captions on windows contained in a floating panel
			// when its the only window docked there
			if (sizableZones.Count == 1 && (this.Parent) is IFloatingHost && !AutoHideGroup)
			{
				sizableZones [0].HideCaption ();
			}
			else
			{
				sizableZones [0].UpdateCaption ();
			}

			if (childRect != Rectangle.Empty)
			{
				// The delta is shared among the children that get resized. For a real new child
				// index the new child is excluded. Example: 3 sizable zones, a new child at index
				// 1 and a 120 px tall childRect give 120 / 2 = 60 px taken from each of the
				// others.
				int divisor = sizableZones.Count;

				if (newChildIndex != -1 && newChildIndex != 9999)
				{
					divisor--;
				}

				if (divisor > 0)
				{
					if (HostType == ZoneHostType.Vertical)
					{
						diff = childRect.Height / divisor;
					}
					else
					{
						diff = childRect.Width / divisor;
					}
				}

				// A -1 index, which means a grow on resize, negates the delta so that subtracting
				// it enlarges each child.
				if (newChildIndex == -1)
				{
					diff = -diff;
				}
			}

			// Every zone but the last is docked to the leading edge, and the last one fills the
			// rest, so the last zone absorbs rounding and leftover space.
			for (int i = 0; i < sizableZones.Count - 1; i++)
			{
				if (HostType == ZoneHostType.Vertical)
				{
					sizableZones[i].Dock = DockStyle.Top;
					sizableZones[i].ResizeIndicatorDock = DockStyle.Bottom;

					// The child at newChildIndex keeps its size unless it still spans the whole
					// panel height. In that case it is shrunk like the others so the panel has
					// room for its siblings.
					if (i != newChildIndex || sizableZones[i].Height == Height)
					{
						Size newSize = sizableZones[i].Size;
						newSize.Height = sizableZones[i].Height - diff;
						newSize = ValidateChildSize (sizableZones[i], newSize);
						sizableZones[i].Size = newSize;
					}
				}
				else
				{
					sizableZones[i].Dock = DockStyle.Left;
					sizableZones[i].ResizeIndicatorDock = DockStyle.Right;

					if (i != newChildIndex || sizableZones[i].Width == Width)
					{
						Size newSize = sizableZones[i].Size;
						newSize.Width = sizableZones[i].Width - diff;
						newSize = ValidateChildSize (sizableZones[i], newSize);
						sizableZones[i].Size = newSize;
					}
				}

				if (Contains (sizableZones[i]))
				{
					// The children collection in the Form is sorted in reverse order for some reason
					// so I have to invert the index to have it sort of work correctly.
					// I also only want to do this if the zone is contained in the controls not if it
					// just has this control as an owner since the login may cause a break down
					Controls.SetChildIndex (sizableZones[i], sizableZones.Count - 1 - i);
				}
			}

			// The last zone should take up the remainning space.
			if (Contains (sizableZones [sizableZones.Count - 1]))
			{
				// Just like the case above we don't want to move this fill zone around
				// inside the parent if the zone hasn't been added to it yet.
				Controls.SetChildIndex (sizableZones [sizableZones.Count - 1], 0);
			}

			sizableZones[sizableZones.Count - 1].Dock = DockStyle.Fill;
			sizableZones[sizableZones.Count - 1].ResizeIndicatorDock = DockStyle.None;

			// The zones are laid out once with docking and then undocked, keeping their computed
			// bounds. That way later resizes are driven by this class and not by the WinForms dock
			// layout. Each zone's bounds are captured before undocking and put back afterwards.
			for (int i = sizableZones.Count - 1; i >= 0; i--)
			{
				sizableZones[i].SuspendLayout ();
				Rectangle capturedBounds = sizableZones [i].Bounds;
				sizableZones[i].Dock = DockStyle.None;
				sizableZones[i].ResumeLayout ();
				// We need to put it back, since the developer may run into an exception
				sizableZones[i].Bounds = capturedBounds;
			}
		}

		protected override Size CalculateMinimumSize (MinimumSizeType type)
		{
			int height = Size.Empty.Height;
			int width  = Size.Empty.Width;

			if (MinimumSizeType.LastSizeOfLoadedChildZones == type)
			{
				// This adds up the saved sizes along the stacking axis and takes the largest size
				// across it. Only child entries with a loaded Zone are counted.
				foreach (ZoneInfoCache info in ChildZones)
				{
					if (info.Zone != null)
					{
						switch (HostType)
						{
							case ZoneHostType.Horizontal:
								if (height < info.LastSize.Height)
								{
									height = info.LastSize.Height;
								}
								width += info.LastSize.Width;
								break;

							case ZoneHostType.Vertical:
								if (width < info.LastSize.Width)
								{
									width = info.LastSize.Width;
								}
								height += info.LastSize.Height;
								break;
						}
					}
				}
			}
			else
			{
				ZoneCollection sizableZones = ChildZones.GetVisibleSizableContentZones ();
				// Need to know max height in horizontal align, max width
				// in vertical align, and max width and height in tabbed align.
				switch (HostType)
				{
					case ZoneHostType.Floating:
						break;

					case ZoneHostType.Horizontal:
						foreach (Zone zone in sizableZones)
						{
							if (height < zone.MinimumSize.Height)
							{
								height = zone.MinimumSize.Height;
							}
							width += zone.MinimumSize.Width;
						}
						break;

					case ZoneHostType.Vertical:
						foreach (Zone zone in sizableZones)
						{
							if (width < zone.MinimumSize.Width)
							{
								width = zone.MinimumSize.Width; 
							} 
							height += zone.MinimumSize.Height;
						}
						break;

					case ZoneHostType.Tabbed:
						foreach (Zone zone in sizableZones)
						{
							if (width < zone.MinimumSize.Width)
							{
								width = zone.MinimumSize.Width;
							}

							if (height < zone.MinimumSize.Height)
							{
								height = zone.MinimumSize.Height;
							}
						}
						break;
				}
			}

			return new Size (width, height);
		}

		internal override ZoneCollection GetResizeSiblings (Zone childZone)
		{
			ZoneCollection siblings = new ZoneCollection ();

			ZoneCollection visibleChildren = ChildZones.GetVisibleSizableContentZones ();

			switch (HostType)
			{
				case ZoneHostType.Vertical:
				case ZoneHostType.Horizontal:
					// Only the following sibling is returned; the last visible child has no
					// following sibling, so this must not be called for it.
					int resizeChildIndex = visibleChildren.IndexOf (childZone) + 1;
					siblings.Add (visibleChildren [resizeChildIndex]);
					break;

				case ZoneHostType.TopLeftRightBottom:
					break;

				case ZoneHostType.Tabbed:
					// Do nothing for this case as you can't resize inbetween tabs.
					break;

				case ZoneHostType.Floating:
					break;
			}

			return siblings;
		}

	}
}
