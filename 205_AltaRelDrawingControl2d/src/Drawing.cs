using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AltaRel.DrawingControl2d
{
	public class Drawing
	{
		// id of the brush which carries the background color
		private const int BackColorBrushId = -14;

		internal Drawing()
		{
			// set the default drawing attributes
			m_autoScale = AutoScale.Simple;
			m_margin = 5.0f;
			m_pixelMargin = new Size(0, 0);
			m_layers = new LayerSet();
			m_pens = new PenSet();
			m_brushes = new BrushSet();
			m_fonts = new FontSet();
			m_allowedNavigation = NavigationFlags.None;
			m_drawingAxes = DrawingAxes.YDown;
			m_defaultTextFormat = StringFormat.GenericDefault;
			m_rotatedTextFormat = (StringFormat)StringFormat.GenericDefault.Clone();	// for text that follows drawing rotation, centering text
			// Centering is applied only to the rotated format; the default format keeps its own
			// alignment.
			m_rotatedTextFormat.Alignment = StringAlignment.Center;
			m_rotatedTextFormat.LineAlignment = StringAlignment.Center;
			m_allowPanWhenZoomedOut = false;
			m_additionalZoomOutIncrements = 0;

			// this defines all of the potential mouse modes available to the user
			MouseMode.InitStatics(this.GetType());
			m_activeMouseMode = MouseMode.Inert;

			// temporary items, shown when there is no DrawingPresentation
			m_tempLayer = new Layer(string.Empty, new LayerBuilder(this.RebuildTempItems));
		}

		internal void CreatePresentation(DrawingControl2d control)
		{
			// a DrawingPresentation object is created and associated
			// with the control showing this drawing
			m_presentation = new DrawingPresentation(control);
		}

		internal void Render(Graphics graphics)
		{
			// all actual drawing of Items are handled through the Layers
			DrawParameters parameters = new DrawParameters(this, graphics);
			m_layers.Render(parameters);
			// EndRender runs after every layer has drawn, closing the pass for the whole drawing.
			parameters.EndRender();
		}

		internal void OnControlDispose()
		{
			// The presentation and layers are released first, then the brushes, pens and fonts
			// they draw with.
			m_presentation.OnControlDispose();
			m_layers.OnControlDispose();
			// create, use and dispose of pens, brushes and fonts
			// through these mechanisms
			m_brushes.OnControlDisposed();
			m_pens.OnControlDisposed();
			m_fonts.OnControlDisposed();
		}

		#region Public Properties

		/// <summary>
		/// checks drawing layers, pens and brushes for changes to content used in drawing,
		/// and invalidates the background image if anything changed.
		/// </summary>
		public void DisplayDataChanges()
		{
			// the only thing which can affect change is if one or more layers show some state
			// changes in their data contents (added or removed items)
			bool anyChange = false;
			// Only a change in layer contents resets the drawing bounds; pen and brush checks
			// below never affect the size.
			if ((m_layers.PreRenderUpdate()))
			{
				// layers indicated some change in contents
				// now reset bounding area, according to AutoScale
				Presentation.SetDrawingSize(m_layers.Bound);
				anyChange = true;
			}

			// also check for any pens or brushes that might have outlived their usefulness
			if (m_pens.PreRenderCheck())
			{
				// pens need to be disposed
				anyChange = true;
			}
			if (m_brushes.PreRenderCheck())
			{
				// brushes need to be disposed
				anyChange = true;
			}
			
			// The back buffer is invalidated at most once, however many of the three checks
			// reported a change.
			if (anyChange)
			{
				// changes to background image
				m_presentation.InvalidateBackBuffer(true);
			}
		}

		//
		// properties of the Drawing class
		// these properties change the appearance and properties of the drawing
		//

		/// <summary>
		/// get the mechanism handling view of the Drawing.
		/// Returns null if there is no view.
		/// </summary>
		internal DrawingPresentation Presentation
		{
			get
			{
				return m_presentation;
			}
		}

		/// <summary>
		/// when the drawing contents change, or something else
		/// (such as window size) change, the drawing might do nothing (as AutoScale.None)
		/// or make the contents fit in the view (as AutoScale.Simple)
		/// </summary>
		public AutoScale AutoScale
		{
			get
			{
				return m_autoScale;
			}
			set
			{
				if (m_autoScale != value)
				{
					m_autoScale = value;
					// Requires CreatePresentation to have run; the presentation is told of the
					// change only when the value actually differs.
					m_presentation.OnNewAutoScale();
				}
			}
		}

		/// <summary>
		/// defines the navigation methods which may be used in the drawing
		/// </summary>
		public NavigationFlags AllowedNavigation
		{
			get
			{
				return m_allowedNavigation;
			}
			set
			{
				if (m_allowedNavigation != value)
				{
					m_allowedNavigation = value;
				}
			}
		}

		/// <summary>
		/// define what axes are used by the drawing
		/// </summary>
		public DrawingAxes DrawingAxes
		{
			get
			{
				return m_drawingAxes;
			}
			set
			{
				if (value != m_drawingAxes)
				{
					m_drawingAxes = value;
					// Requires CreatePresentation to have run; the presentation is told only when
					// the axes actually change.
					m_presentation.OnNewDrawingAxes();
				}
			}
		}

		/// <summary>
		/// allow panning while zoomed out past the point at which the entire contents are visible
		/// </summary>
		public bool AllowPanWhenZoomedOut
		{
			get
			{
				return m_allowPanWhenZoomedOut;
			}
			set
			{
				if (value != m_allowPanWhenZoomedOut)
				{
					m_allowPanWhenZoomedOut = value;
					// Only turning the option off needs action, because a pan already under way
					// must stop; turning it on takes effect on the next pan.
					if (!value)
					{
						// we have to stop the panning right now
						m_presentation.OnPanWhenZoomedOutDisallowed();
					}
				}
			}

		}

		/// <summary>
		/// allow zoom out to proceed past the point at which the entire contents are visible
		/// </summary>
		public int AdditionalZoomOutIncrements
		{
			get
			{
				return m_additionalZoomOutIncrements;
			}
			set
			{
				// Negative counts are folded to positive, so -3 is stored as 3; Math.Abs throws
				// OverflowException for int.MinValue, which has no positive int.
				value = Math.Abs(value);
				if (value != m_additionalZoomOutIncrements)
				{
					m_additionalZoomOutIncrements = value;
					m_presentation.OnAdditionalAllowableZoomIncrementsChanged();
				}
			}

		}

		/// <summary>
		/// determine whether drawing may be rotated
		/// (say no in a Spreadsheet, Excel, where rotation would seem odd)
		/// </summary>
		public bool AllowRotate
		{
			get
			{
				// All bits of the flag must be set for the test to pass.
				return (m_allowedNavigation & NavigationFlags.AllowRotation) == NavigationFlags.AllowRotation;
			}
		}

		/// <summary>
		/// determine whether drawing may be zoomed in to see more detail
		/// (say no in a Spreadsheet, MS Excel, where zoom isn't supported)
		/// </summary>
		public bool AllowZoom
		{
			get
			{
				return (m_allowedNavigation & NavigationFlags.AllowZoom) == NavigationFlags.AllowZoom;
			}
		}

		/// <summary>
		/// determine whether drawing may be panned to see another part of the contents
		/// (as opposed to AutoScale.Simple, where panning would be redundant and excessive)
		/// </summary>
		public bool AllowPan
		{
			get
			{
				return (m_allowedNavigation & NavigationFlags.AllowPan) == NavigationFlags.AllowPan;
			}
		}

		/// <summary>
		/// choose a value as % of actual drawing size to use
		/// as a minimum space between drawing contents and the window edge
		/// </summary>
		public float MarginPercent
		{
			get
			{
				return m_margin;
			}
			set
			{
				if (m_margin != value)
				{
					m_margin = value;
					// Requires CreatePresentation to have run; the value is a percentage of the
					// drawing size, so 5 means 5%.
					m_presentation.OnNewMargin();
				}
			}
		}

		/// <summary>
		/// choose a size in pixels to use
		/// as a minimum space between drawing contents and the window edge
		/// </summary>
		public Size PixelMargin
		{
			get
			{
				return m_pixelMargin;
			}
			set
			{
				if (m_pixelMargin != value)
				{
					m_pixelMargin = value;
					// Requires CreatePresentation to have run; Size compares by width and height,
					// so assigning an equal size does nothing.
					m_presentation.OnNewPixelMargin();
				}
			}
		}

		public Color Background
		{
			get
			{
				// we lie, a little, by coding the back color inside the back color brush
				Brush b = m_brushes.GetObject(BackColorBrushId);
				SolidBrush backColor = b as SolidBrush;
				if (backColor != null)
				{
					return backColor.Color;
				}
				return Color.White;
			}
			set
			{
				// we lie, a little, by coding the back color inside the back color brush
				// back color is not used, but the back color brush is used
				Brush b = m_brushes.GetObject(BackColorBrushId);
				SolidBrush backColor = b as SolidBrush;
				if (backColor != null)
				{
					// An existing solid brush is recoloured in place, so anything already holding
					// this brush object sees the new color.
					backColor.Color = value;
				}
				else
				{
					// A non-solid brush at the reserved id is replaced by a new solid brush.
					backColor = new SolidBrush(value);
					m_brushes.SetObject(BackColorBrushId, backColor);
				}
			}
		}

		public Brush BackgroundBrush
		{
			get
			{
				// we lie, a little, by coding the back color inside the back color brush
				return m_brushes.GetObject(BackColorBrushId);
			}
		}

		/// <summary>
		/// default format to use in DrawString
		/// </summary>
		public StringFormat DefaultStringFormat
		{ 
			get
			{
				return m_defaultTextFormat;
			}
		}

		/// <summary>
		/// default format to use in DrawString, centered, for text that stays put, rotating with axes
		/// </summary>
		public StringFormat RotatedStringFormat
		{ 
			get
			{
				return m_rotatedTextFormat;
			}
		}

		/// <summary>
		/// get Layer collection used in drawing
		/// </summary>
		public LayerSet Layers
		{
			get
			{
				return m_layers;
			}
		}

		/// <summary>
		/// get PenSet used in drawing
		/// </summary>
		public PenSet Pens
		{
			get
			{
				return m_pens;
			}
		}

		/// <summary>
		/// get BrushSet used in drawing
		/// </summary>
		public BrushSet Brushes
		{
			get
			{
				return m_brushes;
			}
		}

		/// <summary>
		/// get FontSet used in drawing
		/// </summary>
		public FontSet Fonts
		{
			get
			{
				return m_fonts;
			}
		}

		/// <summary>
		/// the user can make changes to the drawing through these mechanisms
		/// </summary>
		public MouseMode MouseMode
		{
			get
			{
				return m_activeMouseMode;
			}
			set
			{
				if (value == null)
				{
					value = MouseMode.Inert;
				}
				// The old mode is deactivated before the new one is activated, so both are never
				// active at once; setting the mode already active does nothing.
				if ((value != null) && (value != m_activeMouseMode))
				{
					m_activeMouseMode.Deactivate(this);
					m_activeMouseMode = value;
					m_activeMouseMode.Activate(this);

					// NOTE: this is more or less required for a change of cursor
					// icon in a ControlListControl client window,
					// which doesn't always notice that the cursor involved changes
					Presentation.Control.ShowCursor(CursorIcon.NoChange);
				}
			}
		}

		public Cursor GetModeCursor(int iCur)
		{
			// The index is passed through to the active mode, which decides how it maps to a
			// cursor.
			return m_activeMouseMode.GetCursor(iCur);
		}

		/// <summary>
		/// gets a pen from the pens collection of the drawing, which is used to draw and fill
		/// the Items in the drawing
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public Pen GetPen(int id)
		{
			return m_pens.GetObject(id);
		}

		/// <summary>
		/// gets a brush from the brush collection of the drawing, which is used to draw and fill
		/// the Items in the drawing
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public Brush GetBrush(int id)
		{
			return m_brushes.GetObject(id);
		}

		/// <summary>
		/// gets a pen from the pens collection of the drawing, which is used to draw and fill
		/// the Items in the drawing, if the Item involved is selected
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public Pen GetSelectPen(int id)
		{
			return m_pens.GetSelectObject(id);
		}

		/// <summary>
		/// gets a brush from the brush collection of the drawing, which is used to draw and fill
		/// the Items in the drawing, if the Item involved is selected
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public Brush GetSelectBrush(int id)
		{
			return m_brushes.GetSelectObject(id);
		}

		/// <summary>
		/// gets a font from the font collection of the drawing, which is used to draw text
		/// the Items in the drawing
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public Font GetFont(int id)
		{
			return m_fonts.GetObject(id);
		}

		#endregion

		#region kernel methods to manage the contents of the drawing

		//
		// kernel methods to manage the contents of the drawing
		// these methods are not public, the drawing should use only the higher methods provided
		//

		internal bool FindItemAtPoint(Point screenPoint, Layer[] layers, ItemFoundAtPoint foundItem)
		{
			if ((layers == null) || (layers.Length == 0))
			{
				// there are no layers to inspect
				foundItem.SetNoItemFound(null);
				return false;
			}

			FindItemParameters parameters = new FindItemParameters(this, screenPoint);
			Layer firstLayer = null;
			// Layers are searched in array order and the first hit wins, so earlier entries take
			// priority over later ones; null entries are skipped.
			for (int i = 0; i < layers.Length; ++i)
			{
				Layer layer = layers[i];
				if (layer != null)
				{
					// see if this layer has an Item at the point in question
					Item hitItem = layer.FindItemAtPoint(parameters);
					if (hitItem != null)
					{
						// found one
						foundItem.SetItemFound(hitItem.Id, hitItem.Selected ? FoundItemDrawingState.Selected : FoundItemDrawingState.NotSelected, layer);
						return true;
					}
					else
					{
						// in case we need it later
						firstLayer = layer;
					}
				}
			}
			// Complete is reached only when nothing was hit; a hit returns before it.
			parameters.Complete();

			// no item found, layers vs no layers
			foundItem.SetNoItemFound(firstLayer);
			return false;
		}

		internal void FindItemsInBox(Rectangle rect, Layer[] layers, List<ItemInLayerSubSet> listFound)
		{
			// Corners run top-left, top-right, bottom-right, bottom-left in screen coordinates, so
			// the box is passed as a closed polygon in order around its edge. A rectangle at
			// (10,20) of size 30x40 gives (10,20), (40,20), (40,60), (10,60).
			PointF[] corners = new PointF[4];
			corners[0].X = (float)rect.Left;
			corners[0].Y = (float)rect.Top;
			corners[1].X = (float)rect.Right;
			corners[1].Y = (float)rect.Top;
			corners[2].X = (float)rect.Right;
			corners[2].Y = (float)rect.Bottom;
			corners[3].X = (float)rect.Left;
			corners[3].Y = (float)rect.Bottom;
			FindItemsInPolyParameters parameters = new FindItemsInPolyParameters(this, corners, listFound);
			for (int i = 0; i < layers.Length; ++i)
			{
				Layer layer = layers[i];
				if (layer != null)
				{
					// see if Items in this layer are in the area in question
					parameters.NewLayer(layer);
					layer.FindItemsInPoly(parameters);
				}
			}
		}

		internal bool FindTempItemAtPoint(Point screenPoint, ItemFoundAtPoint foundItem)
		{
			// just here because (until Cursor can be held and drawn as a background image),
			// need to click for some things (like ControlBoxes) before the window shows (clicked on)
			FindItemParameters parameters = new FindItemParameters(this, screenPoint);
			// Only the temp layer is searched, and the match is recorded without a selected or
			// not-selected state.
			Item hitItem = m_tempLayer.FindItemAtPoint(parameters);
			if (hitItem != null)
			{
				// found one
				foundItem.SetItemFound(hitItem.Id, m_tempLayer);
				return true;
			}
			parameters.Complete();

			// no item found, layers vs no layers
			foundItem.SetNoItemFound(m_tempLayer);
			return false;
		}

		internal bool HasTempItems
		{
			get
			{
				// is there anything to draw in the temp layer
				return m_tempLayer.HasAnyItems;
			}
		}

		internal void RenderTempItems(Graphics graphics)
		{
			// used when there's no DrawingPresentation to exist yet
			DrawParameters parameters = new DrawParameters(this, graphics);
			m_tempLayer.Render(parameters);
			// Same pass as Render, but over the temp layer only.
			parameters.EndRender();
		}

		internal void RebuildTempItems(Layer layer)
		{
			// Builder callback handed to the temp layer in the constructor; it adds mouse feedback
			// only when the active mode has some, otherwise the layer is rebuilt empty.
			if ((m_activeMouseMode != null) && (m_activeMouseMode.HasFeedbackToDraw))
			{
				// provide that feedback (if any) now
				m_activeMouseMode.DrawFeedback(layer);
			}
		}

		internal void InvalidateTempItems()
		{
			// forces a build of Items, drawWithFeedback, and a view (background image)
			m_tempLayer.Invalidate();
			// The rebuild comes after Invalidate so the layer is rebuilt from the current mouse
			// feedback.
			m_tempLayer.CheckRebuild();
			m_presentation.Control.Invalidate();
			// make this immediate
			m_presentation.Control.Update();
		}

		internal bool ClearSelectionInAllLayers(Layer[] exceptedLayers)
		{
			// clear any selected items out
			return m_layers.ClearSelectionInAllLayers(exceptedLayers);
		}

		#endregion

		#region member variables

		private DrawingPresentation m_presentation;

		private AutoScale m_autoScale;
		private NavigationFlags m_allowedNavigation;
		private DrawingAxes m_drawingAxes;
		private bool m_allowPanWhenZoomedOut;
		private int m_additionalZoomOutIncrements;
		private float m_margin;
		private Size m_pixelMargin;

		private LayerSet m_layers;
		private Layer m_tempLayer;

		private PenSet m_pens;
		private BrushSet m_brushes;
		private FontSet m_fonts;

		private MouseMode m_activeMouseMode;

		private StringFormat m_defaultTextFormat;
		private StringFormat m_rotatedTextFormat;
		#endregion
	}
}
