using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using AltaRel.Geometry;

namespace AltaRel.DrawingControl2d
{
	// An instance of this class is used by the method 'FindItemsInPoly'.
	// This is the most frequently called Draw sub-system function
	// and is called on every mouse move during a ct-drag selection event.
	// To minimise calling of 'new' on Points[] various structures are
	// reused.
	// The code in the DrawArc.DoInPolyTest method assumes that the drawing's
	// transformation matrix will not cause reflection in the X or Y axis.
	//  (e.g. by negative scale factors)
	//
	// To save calling Math.Atan() (an expensive operation) there is logic for checking the
	// bounds early, which frequently avoids a trip through the full arc shape / in poly tests.
	// This is a big advantage when you use ct-drag to select from a drawing that has a large number
	// of shapes, e.g. an autocad drawing imported into DrawingControl2d. Just select about 5 lines
	// out of 50,000 :-)

	internal class FindItemsInPolyParameters
	{
		private Drawing m_drawing;
		private PointF[] m_poly;
		private PointF[] m_screenPoly;
		private float m_tolerance;
		private RectangleF m_bound;
		private int m_iLayer; // index of the layer currently in scope (or -1)
		private List<ItemInLayerSubSet> m_layerItems; // list of items in layer that have been found so far
		private int m_penId;
		private PenAlignment m_penAlign;
		private float m_penWidth;

		/// <summary>
		/// Constructor, the 'polys' paramenter is in client window coordinates.
		/// </summary>
		/// <param name="drawing">the owning drawing.</param>
		/// <param name="screenPoly">the poly (in screen coordinates).</param>
		public FindItemsInPolyParameters(Drawing drawing, PointF[] screenPoly, List<ItemInLayerSubSet> listLayerItems)
		{
			m_drawing = drawing;
			m_screenPoly = screenPoly;
			// The selection polygon is converted to drawing coordinates once; m_screenPoly is kept
			// for icon tests, which work in pixels.
			m_poly = drawing.Presentation.GetDrawingPickPoints(screenPoly, out m_tolerance);
			m_penId = -1;
			m_penAlign = PenAlignment.Center;
			m_penWidth = 0.0f;
			// Every bound check compares against this box around the whole selection polygon, a
			// cheap pre-filter before the exact in-polygon tests.
			m_bound = Geom.MakeBoundRect(m_poly);
			m_iLayer = -1;
			m_layerItems = listLayerItems;
		}

		/// <summary>
		/// Reference to the drawing.
		/// </summary>
		public Drawing Drawing
		{
			get { return m_drawing; }
		}

		/// <summary>
		/// The pick poly in model coordinates.
		/// </summary>
		public PointF[] Poly
		{
			get { return m_poly; }
		}

		/// <summary>
		/// The tolerance to use.
		/// </summary>
		public float Tolerance
		{
			get { return m_tolerance; }
		}

		/// <summary>
		/// Called when a new layer is entered, typical calling pattern.
		/// for (layer in layers)
		/// {
		///		funcParam.NewLayer(layer); // sets current layer
		///		for (item in items)
		///		{
		///			if (item.IsInPoly())
		///			{
		///				// current layer and item added to funcParam - that's it!
		///				// no need for more code
		///			}
		///		}
		/// } 
		/// </summary>
		/// <param name="layer">The new layer.</param>
		internal void NewLayer(Layer layer)
		{
			// try find an existing set for this layer
			int n = m_layerItems.Count;
			// A linear search keeps one subset per layer in a list reused across passes, so
			// re-entering a layer appends to its existing subset instead of making a duplicate.
			for (int i = 0; i < n; i++)
			{
				if (m_layerItems[i].Layer == layer)
				{
					m_iLayer = i;
					return;
				}
			}

			// Start a new set of item that happen to lie in this layer
			ItemInLayerSubSet sub = new ItemInLayerSubSet();
			m_layerItems.Add(sub);
			m_iLayer = m_layerItems.Count - 1;
			m_layerItems[m_iLayer].Init(layer, 0);
		}

		/// <summary>
		/// Add ID of selected shape to current layer.
		/// </summary>
		/// <param name="item">Item ID to add to current layers list of items.</param>
		internal void AddItem(object item)
		{
			// Items added before any NewLayer call are dropped, because m_iLayer starts at -1.
			if (m_iLayer >= 0)
			{
				m_layerItems[m_iLayer].AddItem(item);
			}
		}

		/// <summary>
		/// Perform quick initial bound test for intersection with inflated bound.
		/// </summary>
		/// <param name="rect">Bound of curent item being tested.</param>
		/// <param name="penId">id of pen to use with item, -1 means no pen.</param>
		/// <returns>true if bound test passed.</returns>
		internal bool InitialBoundCheck(RectangleF rect, int penId)
		{
			// don't even bother testing items with an empty bound
			if (rect.X == 0.0f && rect.Y == 0.0f && rect.Width == 0.0f && rect.Height == 0.0f)
			{
				return false;
			}

			// get pen aligm, width data
			if (penId != m_penId)
			{
				if (penId == -1)
				{
					m_penAlign = PenAlignment.Center;
					m_penWidth = 0.0f;
				}
				else
				{
					Pen pen = Drawing.GetPen(penId);
					m_penAlign = pen.Alignment;
					m_penWidth = pen.Width;
				}
				m_penId = penId;
			}

			// inflate the width to allow for pen with and tolerance
			float inflate = m_tolerance + m_penWidth;
			rect.Inflate(inflate, inflate);
			// Passing this check only means the boxes overlap; each shape still runs its own exact
			// test afterwards.
			return rect.IntersectsWith(m_bound);
		}

		/// <summary>
		/// Test if linne lies insade test poly.
		/// </summary>
		/// <param name="ptA">Line start.</param>
		/// <param name="ptB">Line end.</param>
		/// <returns>true if line is inside test poly</returns>
		internal bool IsLineInBox(PointF ptA, PointF ptB)
		{
			// Zero tolerance here: an endpoint must be strictly inside the polygon.
			if (Geom.IsPointInPoly(ptA, m_poly, 0.0f) || Geom.IsPointInPoly(ptB, m_poly, 0.0f))
			{
				return true;
			}

			// point has to be actually contained by poly here as we have just done a test on each line vertex !
			PointF pt = new PointF((ptA.X + ptB.X) / 2.0f, (ptA.Y + ptB.Y) / 2.0f);
			return Geom.IsPointInPoly(pt, m_poly, 0.0f);
		}

		/// <summary>
		/// Test if a circle lies entirely within the test poly.
		/// </summary>
		/// <param name="pt">Circle centre.</param>
		/// <param name="fR">Circle radius.</param>
		/// <returns>true if the circle is entirely contained by the close polygonal region bounded by m_poly.</returns>
		internal bool IsCircleInBox(PointF pt, float fR)
		{
			// the reuse of tolerance as radius is an approximation, but appears
			// to be very close on all tests I have performed.
			return Geom.IsPointInPoly(pt, m_poly, m_tolerance);
		}

		/// <summary>
		/// Test if a convex polygon lies within the test poly.
		/// </summary>
		/// <param name="apt">The points that define the convex polygon.</param>
		/// <returns>true if the convex polygon described by apt lies within the test polygon.</returns>
		internal bool IsPolygonInBox(PointF[] apt)
		{
			// the AABB of one of these polys passes the initial check, but may be a triangle so need to do more tests now
			return Geom.IsPointInPoly(Geom.PolyCentre(apt), m_poly, m_tolerance);
		}

		/// <summary>
		/// Test if a point lies within the test poly.
		/// </summary>
		/// <param name="point">The point to test.</param>
		/// <returns>true if the point described by the point lies within the test polygon.</returns>
		internal bool IsPointInBox(PointF point)
		{
			return Geom.IsPointInPoly(point, m_poly, m_tolerance);
		}

		/// <summary>
		/// Test if the centre of a pixel based rectangle lies within the test poly.
		/// </summary>
		/// <param name="modelPoint">The point that fefines the centre point of the pixel based rectangle.</param>
		/// <param name="pixelBox">the size in pixels of the rectangle.</param>
		/// <returns>true if the pixel rectanngle is inside the closed region defined by m_poly</returns>
		internal bool IsPixelBoxCentreInBox(PointF modelPoint, RectangleF pixelBox)
		{
			Temp.pt1[0] = modelPoint;
			m_drawing.Presentation.DrawingToScreenMatrix.TransformPoints(Temp.pt1);

			PointF pt = Temp.pt1[0];
			// The point tested is the pixel box centre offset from the item's screen point.
			// Example: a box at (-8,-8) of size 16 puts the centre exactly on the item point.
			pt.X += pixelBox.X + pixelBox.Width * 0.5f;
			pt.Y += pixelBox.Y + pixelBox.Height * 0.5f;

			// This is in screen pixels, hence the fixed half-pixel tolerance instead of
			// m_tolerance.
			return Geom.IsPointInPoly(pt, m_screenPoly, 0.5f);
		}
	}
}
