using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AltaRel.DrawingControl2d
{
  public delegate void AddItemEventHandler(AddItemEventArgs args);
  public delegate void AddItemFeedbackDrawer(Layer layer);
  public delegate void AddItemMoveOverEventHandler(AddItemMoveOverEventArgs args);
  public delegate void DragItemEventHandler(DragItemEventArgs args);
  public delegate void DragItemFeedbackDrawer(Layer layer);
  public delegate void DragSelectedItemEventHandler(DragSelectedItemEventArgs args);
  public delegate void LayerBuilder(Layer layer);
  public delegate void MouseAutoSelectEventHandler(AutoSelectionEventArgs args);
  public delegate void MouseOnItemEventHandler(MouseOnItemEventArgs args);

  // Public enums
  public enum AddItemRevisitPoint
  {
    /// <summary>
    /// What happens to a point that does not complete the item: cancel, rewind, revisit or ignore,
    /// with the first four trying completion first.
    /// </summary>
    CompleteIfValidElseCancel,
    CompleteIfValidElseRewind,
    CompleteIfValidElseRevisit,
    CompleteIfValidElseIgnore,
    Cancel,
    Rewind,
    Revisit,
    Ignore
  }

  public enum AutoScale
  {
    None,
    Simple,
    ByItemSimple,
    ByItem,
  }

  public enum MouseAddFlags
  {
    None					= 0,
    ItemGuides		= 0x01,
    ToolTip				= 0x40,
    MoveForFeedback = 0x80,
  }

  public enum MouseDragFlags
  {
    None					= 0,
    DragItem			= 0x01,
    ToolTip 			= 0x40,
    MoveForFeedback = 0x80,
  }

  public enum MousePickFlags
  {
    None					= 0x0,
    LClick				= 0x1,
    LDClick				= 0x2,
    RClick				= 0x4,
    RDClick				= 0x8,
    MoveOver			= 0x20,
    ToolTip				= 0x40,
    MoveForFeedback = 0x80,

    /// <summary>
    /// Flags that need mouse move handling rather than clicks.
    /// </summary>
    _MoveEvent			= MoveOver | ToolTip | MoveForFeedback,

    /// <summary>
    /// Auto select flags include the click flag, so setting them also picks on that button.
    /// </summary>
    AutoSelectOnLButton		= LClick | 0x100,
    AutoSelectOnRButton		= RClick | 0x200,
    AutoSelectAllowMulti	= 0x400,

    // Names used by the control and the modes for the same bits.
    ClickLeft			= LClick,
    DblClickLeft		= LDClick,
    ClickRight			= RClick,
    DblClickRight		= RDClick,
    Temporary			= MoveForFeedback,	// dropped while the mode shows no feedback
    AutoSelOnMouseBoxMask	= AutoSelectOnLButton,	// a left-button box selects
    LButton_LDrag		= 0x800			// the mode captures a left-button drag
  }

  internal enum MousePointFind
  {
    NotFound,
    Found,
    FoundWithPoint
  }

  public enum CapturedMouseType
  {
    Nothing				= 0,
    Box					= 1,
    PanLButton			= 2,
    PanMButton			= 3,
    ZoomBox				= 4,
    DragItem			= 5,
    DragSelected		= 6,
  }

  public enum DrawingAxes
  {
    YDown		= 0,
    YUp			= 1,
    Screen		= YDown,
    Far			= YUp,
  }

  public enum NavigationFlags
  {
    None			= 0,
    AllowRotation	= 0x1,
    AllowPan		= 0x2,
    AllowZoom		= 0x4,
    AllowAll		= AllowRotation|AllowPan|AllowZoom,
    All			= AllowAll
  }
  public enum FoundItemDrawingState
  {
    Unknown,
    Selected,
    UnSelected,
    NotSelected = UnSelected
  }

  public enum DotStyle
  {
    Point,
    SmallRect,
    MediumRect,
    LargeRect,
    SmallCircle,
    MediumCircle,
    LargeCircle
  }

  public enum MouseModeType
  {
    Inert,			// Nothing happens
    Select,			// mouse click selects item
    Pan,
    ZoomPt,			// mouse button (+ shift) zooms in/out
    ZoomBox,		// box zooms drawing
    ZoomItem,		// zooms drawing on found item
    AddItem,		// mouse button adds item
    DragItem,		// moving items
  }

  public enum DimLineEndStyle
  {
    Simple,
    Stroke,
    BackStroke,
    Bar
  }

  public enum DimLineTextDirection
  {
    Inline,
    AlongLine,
    PerpendicularInside,
    PerpendicularOutside,
    PerpendicularCentre
  }

  public enum DimLineTextPoint
  {
    Centre,
    Start,
    End
  }

  public enum RotateTextAlign
  {
    Away,
    Centre,
    Towards
  }

  public enum SelectionChange
  {
    Cleared,
    Added,
    Toggled,
    Set
  }

  internal enum AddPointResult
  {
    NoChange,		// Nothing changes
    Complete,		// Add item completes and terminates add operation
    Cancel,			// Add item aborts and terminates add operation
    PointListChanged,	// Add item changes item and displays it
  }

  internal enum LayerPresentationState
  {
    Unchanged,
    Changed
  }

  internal enum IndirectDragState
  {
    Browsing,
    Committed,
    Dragging
  }
  public enum Draggable
  {
    No,
    Yes,
    Indirect
  }
  internal enum LayerDataState
  {
    NeedBuild,         // layer data state
    Built
  }

  // Quadrant flags
  [FlagsAttribute]
  internal enum Quadrant
  {
    None,
    X_Pos			= 0x01,
    X_Neg			= 0x02,
    X_Zero			= 0x04,

    X_Flags			= X_Pos | X_Neg | X_Zero,

    Y_Pos			= 0x08,
    Y_Neg			= 0x10,
    Y_Zero			= 0x20,

    Y_Flags			= Y_Pos | Y_Neg | Y_Zero,
  }
}
