using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace Bentley.Windowing.Docking
{
    /// <summary>
    /// A class for representing a target for dropping content being dragged
    /// around on the screen. Each zone has targets for docking content to
    /// its left, right, top and bottom. Targets that are "pure" (ZoneLocationType
    /// value of LeftZone, RightZone, TopZone or BottomZone) are drop zones that
    /// can dock content next to the drop zone's borders. Targets that are not
    /// pure (all other ZoneLocationType values) can only dock content either
    /// as a tabbed group or as a floating window.
    /// </summary>
    public class Target
    {
	    #region Data members
	    private Rectangle _targetArea;
		private Rectangle _dockIndicator;
		private ZoneLocationType _type;
		private Zone _parentZone;

		private bool _indicatorDrawn = false;
	    #endregion

	    #region Constructor
	    /// <summary>
	    /// Constructs a target object based on the area of the zone's docking
	    /// rectangle for the side specified (left, right, top or bottom side).
	    /// The target consists of a target area and a dock indicator rectangle
	    /// that describes the area of the rectangle that indicates to the user
	    /// where the content will dock. The parent zone is provided as a convenience
	    /// to make determining where the drop target is in terms of the zone
	    /// dock tree. The ZoneLocationType value specifies the type of location
	    /// the target describes (left, right, top or bottom etc).
	    /// Note that in most cases you will not want to use this constructor.
	    /// Instead, use one of the static factory methods to create
	    /// drop targets.
	    /// </summary>
	    /// <param name="targetArea">The active area of the target</param>
	    /// <param name="dockIndicator">The dock indicator rectangle</param>
	    /// <param name="parentZone">The parent zone of the target</param>
	    /// <param name="type">A ZoneLocationType value</param>
	    public Target(Rectangle targetArea, Rectangle dockIndicator, Zone parentZone, ZoneLocationType type)
	    {
		    _targetArea = targetArea;
		    _dockIndicator = dockIndicator;
		    _type = type;
		    _parentZone = parentZone;
	    }
	    #endregion

	    #region Statics
	    /// <summary>
	    /// Generates a target with dimensions based on the specified zone rectangle,
	    /// content dimension and provided parent zone / zone location type
	    /// </summary>
	    /// <param name="rectangle">The rectangle to use to generate the target</param>
	    /// <param name="contentDimension">The dimensions of the content being docked</param>
	    /// <param name="parentZone">The zone that the target is being generated for</param>
	    /// <param name="type">The zone location type for the target</param>
	    /// <returns>A target object</returns>
	    public static Target LeftDockTarget(Rectangle rectangle, DragDimension contentDimension, Zone parentZone, ZoneLocationType type)
	    {
		    // The left target strip is TARGET_AREA_DIMENSION (30) pixels wide and starts at the
		    // zone's left edge. It is later shifted 15 pixels inward.
		    Rectangle targetArea = rectangle;
            targetArea.Width = Target.TARGET_AREA_DIMENSION;

		    Rectangle indicator;
		    DragDimension dim = contentDimension;
		    // The dragged size is raised to the minimum width and then capped at half the zone
		    // width. With a zone 300 wide, min 50 and dimension 200, the indicator is 150 wide.
		    if (dim.Dimension < dim.MinSize.Width)
		    {
			    dim.Dimension = dim.MinSize.Width;
		    }

		    if (dim.Dimension <= (rectangle.Width / 2))
		    {
			    indicator = new Rectangle(targetArea.X, targetArea.Y,
				    dim.Dimension, targetArea.Height);
		    }
		    else
		    {
			    indicator = new Rectangle(targetArea.X, targetArea.Y, 
				    (rectangle.Width / 2), targetArea.Height);
		    }

		    // When the zone is too short for the content's minimum height, the indicator is
		    // stretched and the target is marked ExpansionZone. For a bottom-docked zone, it grows
		    // upward so it stays on screen.
		    if (indicator.Height < dim.MinSize.Height)
		    {
			    if (parentZone.Dock == DockStyle.Bottom)
			    {
				    indicator.Y -= (dim.MinSize.Height - indicator.Height);
			    }
			    indicator.Height = dim.MinSize.Height;
			    type = type | ZoneLocationType.ExpansionZone;
		    }

		    targetArea.X += Target.TARGET_AREA_PADDING;
		    return new Target(targetArea, indicator, parentZone, type);
	    }

	    /// <summary>
	    /// Generates a target with dimensions based on the specified zone rectangle,
	    /// content dimension and provided parent zone / zone location type
	    /// </summary>
	    /// <param name="rectangle">The rectangle to use to generate the target</param>
	    /// <param name="contentDimension">The dimensions of the content being docked</param>
	    /// <param name="parentZone">The zone that the target is being generated for</param>
	    /// <param name="type">The zone location type for the target</param>
	    /// <returns>A target object</returns>
	    public static Target RightDockTarget(Rectangle rectangle, DragDimension contentDimension, Zone parentZone, ZoneLocationType type)
	    {
		    Rectangle targetArea = rectangle;

		    Rectangle indicator;
		    DragDimension dim = contentDimension;
		    if (dim.Dimension < dim.MinSize.Width)
		    {
			    dim.Dimension = dim.MinSize.Width;
		    }
		    
		    if (dim.Dimension <= (rectangle.Width / 2))
		    {
			    indicator = new Rectangle(
				    (targetArea.Right - dim.Dimension), targetArea.Y,
				    dim.Dimension, targetArea.Height);
		    }
		    else
		    {
			    indicator = new Rectangle(targetArea.Right - (rectangle.Width / 2), 
				    targetArea.Y, 
				    (rectangle.Width / 2), targetArea.Height);
		    }

		    if (indicator.Height < dim.MinSize.Height)
		    {
			    if (parentZone.Dock == DockStyle.Bottom)
			    {
				    indicator.Y -= (dim.MinSize.Height - indicator.Height);
			    }
			    indicator.Height = dim.MinSize.Height;
			    type = type | ZoneLocationType.ExpansionZone;
		    }

		    // The right strip starts 45 pixels (3 × padding) in from the right edge and is 30
		    // wide. For a zone spanning 0–300, it covers 255–285.
		    targetArea.X += (targetArea.Width - (Target.TARGET_AREA_PADDING * 3));
		    targetArea.Width = Target.TARGET_AREA_DIMENSION;
		    return new Target(targetArea, indicator, parentZone, type);
	    }

	    /// <summary>
	    /// Generates a target with dimensions based on the specified zone rectangle,
	    /// content dimension and provided parent zone / zone location type
	    /// </summary>
	    /// <param name="rectangle">The rectangle to use to generate the target</param>
	    /// <param name="contentDimension">The dimensions of the content being docked</param>
	    /// <param name="parentZone">The zone that the target is being generated for</param>
	    /// <param name="type">The zone location type for the target</param>
	    /// <returns>A target object</returns>
	    public static Target TopDockTarget(Rectangle rectangle, DragDimension contentDimension, Zone parentZone, ZoneLocationType type)
	    {
		    Rectangle targetArea = rectangle;
            targetArea.Height = Target.TARGET_AREA_DIMENSION;

		    Rectangle indicator;
		    DragDimension dim = contentDimension;
		    if (dim.Dimension < dim.MinSize.Height)
		    {
			    dim.Dimension = dim.MinSize.Height;
		    }

		    if (dim.Dimension <= (rectangle.Height / 2))
		    {
			    indicator = new Rectangle(targetArea.X, 
				    targetArea.Y, targetArea.Width, dim.Dimension);
		    }
		    else
		    {
			    indicator = new Rectangle(targetArea.X, targetArea.Y, 
				    targetArea.Width, (rectangle.Height / 2));
		    }

		    if (indicator.Width < dim.MinSize.Width)
		    {
			    // For a right-docked zone, the too-narrow indicator grows leftward, mirroring the
			    // bottom case in the left and right targets.
			    if (parentZone.Dock == DockStyle.Right)
			    {
				    indicator.X -= (dim.MinSize.Width - indicator.Width);
			    }
			    indicator.Width = dim.MinSize.Width;
			    type = type | ZoneLocationType.ExpansionZone;
		    }

		    targetArea.Y += Target.TARGET_AREA_PADDING;
		    return new Target(targetArea, indicator, parentZone, type);
	    }

	    /// <summary>
	    /// Generates a target with dimensions based on the specified zone rectangle,
	    /// content dimension and provided parent zone / zone location type
	    /// </summary>
	    /// <param name="rectangle">The rectangle to use to generate the target</param>
	    /// <param name="contentDimension">The dimensions of the content being docked</param>
	    /// <param name="parentZone">The zone that the target is being generated for</param>
	    /// <param name="type">The zone location type for the target</param>
	    /// <returns>A target object</returns>
	    public static Target BottomDockTarget(Rectangle rectangle, DragDimension contentDimension, Zone parentZone, ZoneLocationType type)
	    {
		    Rectangle targetArea = rectangle;

		    Rectangle indicator;
		    DragDimension dim = contentDimension;
		    if (dim.Dimension < dim.MinSize.Height)
		    {
			    dim.Dimension = dim.MinSize.Height;
		    }		    

		    if (dim.Dimension <= (rectangle.Height / 2))
		    {
			    indicator = new Rectangle(targetArea.X, targetArea.Bottom - dim.Dimension, 
				    targetArea.Width, dim.Dimension);
		    }
		    else
		    {
			    indicator = new Rectangle(targetArea.X, targetArea.Bottom - (rectangle.Height / 2), 
				    targetArea.Width, (rectangle.Height / 2));
		    }

		    if (indicator.Width < dim.MinSize.Width)
		    {
			    if (parentZone.Dock == DockStyle.Right)
			    {
				    indicator.X -= (dim.MinSize.Width - indicator.Width);
			    }
			    indicator.Width = dim.MinSize.Width;
			    type = type | ZoneLocationType.ExpansionZone;
		    }

		    // Like the right target, this puts a 30-pixel strip 45 pixels above the bottom edge.
		    targetArea.Y += (targetArea.Height - (Target.TARGET_AREA_PADDING * 3));
		    targetArea.Height = Target.TARGET_AREA_DIMENSION;
		    return new Target(targetArea, indicator, parentZone, type);
	    }
	    #endregion

	    #region Methods
	    internal bool IndicatorDrawn
	    {
		    get {return _indicatorDrawn;}
	    }
		
		/// <summary>
		/// The area of the screen that the target occupies
		/// </summary>
		public Rectangle TargetArea
		{
			get {return _targetArea;}
		}

		/// <summary>
		/// The area of the screen the target can dock into
		/// </summary>
		public Rectangle DockIndicator
		{
			get {return _dockIndicator;}
		}

		/// <summary>
		/// The type of indicator this is
		/// </summary>
		public ZoneLocationType ZoneType
		{
			get {return _type;}
		}

		/// <summary>
		/// The indicator type reduced to its left, right, top, bottom and tab flags
		/// </summary>
		public ZoneLocationType PureLocationType
		{
			get {return (_type & (ZoneLocationType.LeftZone | ZoneLocationType.RightZone | 
				ZoneLocationType.TopZone | ZoneLocationType.BottomZone | ZoneLocationType.TabZone));}
		}

		/// <summary>
		/// Whether the indicator type carries the remainder zone flag
		/// </summary>
		public bool IsRemainderType
		{
			// Remainder targets are shown in the fill-area host and not as standalone symbols.
			get {return ((_type & ZoneLocationType.RemainderZone) != 0);}
		}

		/// <summary>
		/// The parent zone of the indicator
		/// </summary>
		public Zone ParentZone
		{
			get {return _parentZone;}
		}

		/// <summary>
		/// Determines if this target is contained in the specified zone or its
		/// hierarchy (children will return true, ancestors will return false)
		/// </summary>
		/// <param name="zone"></param>
		/// <returns></returns>
		public bool IsInZone(Zone zone)
		{
			// Walks up from this target's parent zone. It is true when the zone is that parent or
			// any ancestor of it.
			for (Zone parent = this.ParentZone; 
				  parent != null; parent = parent.ParentZone)
			{
				if (parent == zone)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Called by the Drag Manager when the mouse moves
		/// </summary>
		/// <param name="screenPos"></param>
		/// <param name="offsetPoint"></param>
		internal void UpdateForMousePosition(Point screenPos, Point offsetPoint, DragIndicator dragIndicator)
		{
			// Only floating targets follow the mouse. Docked targets keep a fixed indicator.
			if (ZoneType == ZoneLocationType.FloatingZone)
			{
				RemoveIndicator(screenPos, dragIndicator);
				// The grab offset is clamped so the cursor stays inside the indicator and clear of
				// the 110-pixel caption-button area on the right. If the indicator is no wider
				// than 110, only the width clamp applies.
				if (offsetPoint.X > _dockIndicator.Width)
				{
					offsetPoint.X = _dockIndicator.Width;
				}
				if (_dockIndicator.Width > MIN_MAX_CLOSE_WIDTH && 
					offsetPoint.X > (_dockIndicator.Width - MIN_MAX_CLOSE_WIDTH))
				{
					offsetPoint.X = _dockIndicator.Width - MIN_MAX_CLOSE_WIDTH;
				}
				if (offsetPoint.Y > _dockIndicator.Height)
				{
					offsetPoint.Y = _dockIndicator.Height;
				}
				_dockIndicator.Offset(
					screenPos.X - offsetPoint.X - _dockIndicator.X, 
					screenPos.Y - offsetPoint.Y - _dockIndicator.Y);
				DrawIndicator(screenPos, dragIndicator);
			}
		}

        /// <summary>
        /// Draws the target on screen as the DockIndicator rectangle
        /// </summary>
        /// <param name="mousePos"></param>
        public virtual void DrawIndicator(Point mousePos, DragIndicator dragIndicator)
        {
            DrawDragIndicator(_dockIndicator, dragIndicator);
            _indicatorDrawn = true;
        }

        /// <summary>
        /// Removes the target from the screen
        /// </summary>
        /// <param name="mousePos"></param>
        public virtual void RemoveIndicator(Point mousePos, DragIndicator dragIndicator)
        {
            if (_indicatorDrawn)
            {
                // The same draw call erases the outline, because Draw receives _indicatorDrawn as
                // true here and acts on that state. The flag is cleared only afterwards.
                DrawDragIndicator(_dockIndicator, dragIndicator);
                _indicatorDrawn = false;
            }
        }

        /// <summary>
        /// Draws the target on screen as the specified rectangle
        /// </summary>
        /// <param name="rectangle"></param>
        protected virtual void DrawDragIndicator(Rectangle rectangle, DragIndicator dragIndicator)
        {
            if (dragIndicator != null)
                dragIndicator.Draw(rectangle, DOCK_INDICATOR_WIDTH, _indicatorDrawn, _type == ZoneLocationType.FloatingZone);

        }

        /// <summary>
        /// Docks the passed in content zone to this target
        /// </summary>
        /// <param name="contentZone"></param>
        public void DockThis(Zone contentZone)
        {
            _parentZone.DockContent(contentZone, this._dockIndicator, _type);
        }
        #endregion

		#region Helpers
		/// <summary>
		/// Sizes in pixels: outline thickness, target strip depth, inward padding, and the width
		/// kept free for the caption buttons.
		/// </summary>
		protected const int DOCK_INDICATOR_WIDTH = 4;
		internal const int TARGET_AREA_DIMENSION = 30;
		protected const int TARGET_AREA_PADDING = 15;
		protected const int MIN_MAX_CLOSE_WIDTH = 110;
		#endregion
    }

    /// <summary>
    /// A typed collection of targets with lookups by screen point
    /// and by location type.
    /// </summary>
    public class TargetCollection : CollectionBase
    {
	    public Target Add(Target newTarget)
	    {
		    List.Add(newTarget);
		    return newTarget;
	    }
	    public Target Insert(int position, Target newTarget)
	    {
		    List.Insert(position, newTarget);
		    return newTarget;
	    }

	    /// <summary>
	    /// Returns the first target whose area holds the point, so insertion order decides which
	    /// one wins where targets overlap.
	    /// </summary>
	    public Target Contains(Point screenPoint)
	    {
		    foreach (Target target in this.List)
		    {
			    if (target.TargetArea.Contains(screenPoint))
			    {
				    return target;
			    }
		    }
		    return null;
	    }

	    public Target Contains(Point screenPoint, ZoneLocationType locationType)
	    {
		    foreach (Target target in this.List)
		    {
			    if (target.ZoneType == locationType)
			    {
				    if (target.TargetArea.Contains(screenPoint))
				    {
					    return target;
				    }
			    }
		    }
		    return null;
	    }

	    public Target ContainsPure(ZoneLocationType locationType)
	    {
		    foreach (Target target in this.List)
		    {
			    if (target.PureLocationType == locationType)
			    {
				    return target;
			    }
		    }
		    return null;
	    }

        public void CopyTo(Target[] targets, int index)
        {
            for (int i = 0; i < Count; i++)
            {
                targets[index + i] = this[i];
            }
        }

	    public Target this[int index]
	    {
		    get {return List[index] as Target;}
	    }

	    public int IndexOf(Target target)
	    {
		    return List.IndexOf(target);
	    }

	    public Target Remove(Target target)
	    {
		    List.Remove(target);
		    return target;
	    }
    }
}
