using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using AltaRel.Geometry;

namespace AltaRel.DrawingControl2d
{
	/// <summary>
	/// A set of drawing primitives
	/// </summary>
	public class Layer
	{
		string m_name;
		LayerDataState m_dataState;
		LayerPresentationState m_presentationState;
		bool m_building;
		LayerBuilder m_buildDelegate;
		bool m_visible;
		List<Item> m_items;
		RectangleF m_bound;
		/// <summary>
		/// This is the shape still being filled by AddShape* calls. It is non-null only between
		/// StartShape and the next primitive or the end of the build.
		/// </summary>
		DrawShape m_activeShape;

		internal Layer(string name, LayerBuilder buildDelegate)
		{
			m_name = name;
			m_dataState = LayerDataState.NeedBuild;
			m_presentationState = LayerPresentationState.Unchanged;
			m_building = false;
			m_buildDelegate = buildDelegate;
			m_items = new List<Item>();
			Geom.SetRectNull(ref m_bound);
			m_activeShape = null;
			m_visible = true;
		}

		/// <summary>
		/// Name of the layer, as passed in to DrawingControl2d::AddLayer
		/// </summary>
		public string Name
		{
			get { return m_name; }
		}

		/// <summary>
		/// When this flag is set, the contents of the layer are visible.  This flag can be
		/// changed at any time.
		/// </summary>
		public bool Visible
		{
			get { return m_visible; }
			set
			{
				if(m_visible != value)
				{
					m_visible = value;
					// Hiding a layer needs a rebuild because CheckRebuild runs the builder only
					// for visible layers. A hidden layer rebuilds as empty.
					m_dataState = LayerDataState.NeedBuild;
				}
			}
		}

		/// <summary>
		/// Build operation delegate for the layer.  If null, the layer is left empty when rebuilt.
		/// Once set, pass to DrawingControl2d::AddLayer or DrawingControl2d::InsertLayer and 
		/// the control will then call the delegate as required to construct the contents of the layer.
		/// </summary>
		public LayerBuilder BuildDelegate
		{
			get { return m_buildDelegate; }
			set
			{
				if(m_buildDelegate != value)
				{
					m_buildDelegate = value;
					m_dataState = LayerDataState.NeedBuild;
				}
			}
		}

		internal LayerDataState DataState
		{
			get { return m_dataState; }
			set { m_dataState = value; }
		}

		internal LayerPresentationState PresentationState
		{
			get { return m_presentationState; }
			set { m_presentationState = value; }
		}

		internal bool HasAnyItems
		{
			get { return m_items.Count > 0; }
		}

		/// <summary>
		/// Should the contents of this layer be taken into account when deciding
		/// how big DrawingControl2d will regard the drawing area as being.  This
		/// always returns true.
		/// </summary>
		public bool SizeImportant
		{
			get { return true; }
		}

		/// <summary>
		/// Call this when e.g. the drawing delegate call-backs might produce different output
		/// then they did the last time the Layer was built.  The layer will be rebuilt at
		/// the next repaint operation.
		/// </summary>
		public void Invalidate()
		{
			m_dataState = LayerDataState.NeedBuild;
		}

		/// <summary>
		/// Called from all AddPrimitive functions to check for validity and
		/// build state
		/// </summary>
		bool OkToAddPrimitive
		{
			// Primitives are accepted only while CheckRebuild is running the build delegate. Calls
			// at any other time are silently ignored.
			get
			{
				if(!m_building)
					return false;

				// Adding any new primitive closes the open shape first, so later AddShape* calls
				// after it are ignored.
				EndShape();
				return true;
			}
		}

		void AddItem(Item item)
		{
			// Marking the layer as Changed makes PreRenderUpdate recompute the set bound and
			// repaint.
			m_presentationState = LayerPresentationState.Changed;
			m_items.Add(item);
		}

		/// <summary>
		/// Add a line to the layer
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		/// the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="penId">The pen to use to output the line.  Top panels GetId method.</param>
		/// <param name="ptA">The starting point of the line.</param>
		/// <param name="ptB">The ending point of the line.</param>
		public void AddLine(object id, int penId, PointF ptA, PointF ptB)
		{
			if(!OkToAddPrimitive)
				return;

			PointF[] points = new PointF[2];
			points[0] = ptA;
			points[1] = ptB;

			Item item = new DrawLine(id, penId, points);
			AddItem(item);
		}

		/// <summary>
		/// Add a set of disjoint lines to the layer
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		/// the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="penId">The pen to use to output the line.  Top panels GetId method.</param>
		/// <param name="points">The points of the set of disjoint lines.  It is an error to pass an odd
		/// numberr of points.</param>
		public void AddLines(object id, int penId, PointF[] points)
		{
            if (!OkToAddPrimitive)
                return;

            // The points are copied so that later edits to the caller's array cannot change the
            // stored primitive.
            PointF[] ptCopy = new PointF[points.Length];
            for (int i = 0; i < points.Length; ++i)
            	ptCopy[i] = points[i];

			Item item = new DrawLines(id, penId, ptCopy);
			AddItem(item);
		}

		/// <summary>
		/// Add a poly-line to the layer.
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		/// the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="penId">The pen to use to output the line.  Top panels GetId method.</param>
		/// <param name="points">The points of the set of disjoint lines.</param>
		public void AddPolyline(object id, int penId, PointF[] points)
		{
            if (!OkToAddPrimitive)
                return;

            PointF[] ptCopy = new PointF[points.Length];
            for (int i = 0; i < points.Length; ++i)
            	ptCopy[i] = points[i];

			Item item = new DrawPolyline(id, penId, ptCopy);
			AddItem(item);
		}

		public void AddSinCurve(object id, int penId, float fStart, float fEnd, float fAmplitude, float fWaveLength, float offset , int nDivisions)
		{
			if(!OkToAddPrimitive)
				return;

			Item item = new DrawSinCurve(id,penId, fStart, fEnd, fAmplitude, fWaveLength, offset, nDivisions);
			AddItem(item);
		}

		/// <summary>
		/// Add a polygon to the layer.  The polygon will be regarded as closed, that is, the draw operations will draw a line from the
		/// last point given in the polygon to the start point.  This line will not a have a setting in the id/brushId parameters for
		/// it, so will be drawn as part of the fill operation.
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		/// the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="penId">The pen to use to output the outline of the polygon.  Top panels GetId method.</param>
		/// <param name="brushId">The brush to use to output the polygon, Top panels GetId method.</param>
		/// <param name="points">The points of polygon.</param>
		public void AddPolygon(object id, int penId, int brushId, PointF[] points)
		{
			if(!OkToAddPrimitive)
				return;

            PointF[] ptCopy = new PointF[points.Length];
            for (int i = 0; i < points.Length; ++i)
            	ptCopy[i] = points[i];

			Item item = new DrawPolygon(id, penId, brushId, ptCopy);
			AddItem(item);
		}

		/// <summary>
		/// Add a circle to the layer
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		/// the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="penId">The pen to use to output the line.  Top panels GetId method.</param>
		/// <param name="brushId">The brush to use to output the circle, Top panels GetId method.</param>
		/// <param name="centre">The centre of the circle.</param>
		/// <param name="radius">The radius of the circle.</param>
		public void AddCircle(object id, int penId, int brushId, PointF centre, float radius)
		{
            if (!OkToAddPrimitive)
                return;

			Item item = new DrawCircle(id, penId, brushId, centre, radius);
			AddItem(item);
		}

		public void AddEllipse(Object id, int penId, int brushId, PointF centre, float a, float b)
		{
			if(!OkToAddPrimitive)
				return;

			Item item = new DrawEllipse(id, penId, brushId, centre, a, b);
			AddItem(item);
		}

		/// <summary>
		/// Add an arc to the layer.
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		///	the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="penId">The pen to use to output the line in the arc.  Top panels GetId method.</param>
		/// <param name="box">The box into which the arc will be inscribed.</param>
		/// <param name="startAngle">The start angle of the arc.  See the documentation for Graphics::DrawArc.</param>
		/// <param name="sweepAngle">The sweep angle of the arc.  See the documentation for Graphics::DrawArc.</param>
		public void AddArc(object id, int penId, RectangleF box, float startAngle, float sweepAngle)
		{
            if (!OkToAddPrimitive)
                return;

			Item item = new DrawArc(id, penId, box, startAngle, sweepAngle);
			AddItem(item);			
		}

		/// <summary>
		/// Add an arc to the layer, described by ,start, end and centre points.
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		///	the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="penId">The pen to use to output the arc.  Top panels GetId method.</param>
		/// <param name="centre">The centre of the arc.</param>
		/// <param name="startPoint">The start point of the arc.  This point does not have to lie on the line from
		/// the centre to the arc.  If this point is coincident with the centre, instead of an arc a line will be drawn 
		/// from this point to the end point.</param>
		/// <param name="endPoint">The end point of the arc.  If this point is coincident with the centre, instead of an arc a 
		/// line will be drawn from the start point to this point.</param>
		public void AddArc(object id, int penId, PointF centre, PointF startPoint, PointF endPoint)
		{
            if (!OkToAddPrimitive)
                return;

			RectangleF box = new RectangleF();
            float startAngle = 0.0F;
            float sweepAngle = 0.0F;
            // When ArcFromPoints fails, a straight line from start to end is drawn instead of an
            // arc.
            if(Geom.ArcFromPoints(centre, startPoint, endPoint, ref box, ref startAngle, ref sweepAngle))
            {
				Item item = new DrawArc(id, penId, box, startAngle, sweepAngle);
				AddItem(item);			
				return;
            }
            else
            {
            	// AddLine checks OkToAddPrimitive again. That is harmless because the build is
            	// still in progress.
            	AddLine(id, penId, startPoint, endPoint);
            }
		}

		/// <summary>
		/// Add a single dot to the layer (each dot consists of a display element a given number of pixels square, independent
		/// of zoom level - i.e. it will always be drawn the same size.
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		/// the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="brushId">The brush to use to fill the dot.  Top panels GetId method.</param>
		/// <param name="style">The style of the dot.</param>
		/// <param name="point">The drawing coordinates of the dot's centre point.</param>
		public void AddDot(object id, int brushId, DotStyle style, PointF point)
		{
            if (!OkToAddPrimitive)
                return;

			Item item = new DrawDot(id, brushId, style, point);
			AddItem(item);			
		}

		/// <summary>
		/// Add a set of dots to the layer (each dot consists of a display element a given number of pixels square, independent
		/// of zoom level - i.e. it will always be drawn the same size.  This method is significantly more efficient that
		/// calling 'AddDot' once per dot.
		/// </summary>
		///
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		/// the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="brushId">The brush to use to fill the dot.  Top panels GetId method.</param>
		/// <param name="style">The style of the dot.</param>
		/// <param name="points">The drawing coordinates of the dot's centre point.</param>
		public void AddDots(object id, int brushId, DotStyle style, PointF[] points)
		{
            if (!OkToAddPrimitive)
                return;

			// A null or empty array adds nothing. A single point becomes a DrawDot, because
			// DrawDots would be wasted on one point.
			if(points == null || points.Length == 0)
				return;

			Item item;

			if(points.Length == 1)
			{
				item = new DrawDot(id, brushId, style, points[0]);
			}
			else
			{
				item = new DrawDots(id, brushId, style, points);
			}

        	AddItem(item);			
		}

		/// <summary>
		/// Add a text object to a layer.
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		/// the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="fontId">The font to use to draw the text.  Top panels GetId method.</param>
		/// <param name="brushId">The brush to use to draw the text.  Top panels GetId method.</param>
		/// <param name="point">The coordinatesof the upper-left corner of the text string.</param>
		/// <param name="text">The text to draw.</param>
		public void AddText(object id, int fontId, int brushId, PointF point, string text)
		{
			// A background brush id of -1 is the value used when no background is wanted.
			AddText(id, fontId, brushId, -1, point, text, null);
		}

		/// <summary>
		/// Add a text object to a layer.  In this overload, the text is drawn against a
		/// background to make it legible.
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		/// the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="fontId">The font to use to draw the text.  Top panels GetId method.</param>
		/// <param name="brushId">The brush to use to draw the text.  Top panels GetId method.</param>
		/// <param name="backgroundBrushId">The brush to use to draw the background to the text.  Top panels GetId method.</param>
		/// <param name="point">The coordinatesof the upper-left corner of the text string.</param>
		/// <param name="text">The text to draw.</param>
		public void AddText(object id, int fontId, int brushId, int backgroundBrushId, PointF point, string text)
		{
			AddText(id, fontId, brushId, backgroundBrushId, point, text, null);
		}

		/// <summary>
		/// Add a text object to a layer
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		/// the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="fontId">The font to use to draw the text.  Top panels GetId method.</param>
		/// <param name="brushId">The brush to use to draw the text.  Top panels GetId method.</param>
		/// <param name="point">The coordinatesof the upper-left corner of the text string.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="format">The formatting to apply to the text.  See the Graphics::DrawText method.</param>
		public void AddText(object id, int fontId, int brushId, PointF point, string text, StringFormat format)
		{
			AddText(id, fontId, brushId, -1, point, text, format);
		}

		/// <summary>
		/// Add a text object to a layer.  In this overload, the text is drawn against a
		/// background to make it legible.
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		/// the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="fontId">The font to use to draw the text.  Top panels GetId method.</param>
		/// <param name="brushId">The brush to use to draw the text.  Top panels GetId method.</param>
		/// <param name="backgroundBrushId">The brush to use to draw the background to the text.  Top panels GetId method.</param>
		/// <param name="point">The coordinatesof the upper-left corner of the text string.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="format">The formatting to apply to the text.  See the Graphics::DrawText method.</param>
		public void AddText(object id, int fontId, int brushId, int backgroundBrushId, PointF point, string text, StringFormat format)
		{
			if(!OkToAddPrimitive)
				return;

			Item item = new DrawText(id, fontId, brushId, backgroundBrushId, point, text, format);
			AddItem(item);			
		}

		/// <summary>
		/// Add a text string at an arbitrary angle to the layer
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		/// the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="fontId">The font to use to draw the text.  Top panels GetId method.</param>
		/// <param name="brushId">The brush to use to draw the text.  Top panels GetId method.</param>
		/// <param name="point">The starting point of the text string.</param>
		/// <param name="angle">The angle at which the text will be drawn, in degrees.</param>
		/// <param name="text">The text string to draw.</param>
		/// <param name="align">An alignment specifying where the text is supposed to be inside its box (see the RotateTextAlign enumeration).</param>
		/// <param name="standoff">A fixed gap beyond the vertical extent of the text.</param>
		public void AddRotatableText(object id, int fontId, int brushId, PointF point, float angle, string text, RotateTextAlign align, float standoff)
		{
			AddRotatableText(id, fontId, brushId, -1, point, angle, text, align, standoff);
		}

		/// <summary>
		/// Add a text string at an arbitrary angle to the layer.  In this overload, the text is drawn against a
		/// background to make it legible.
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		/// the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="fontId">The font to use to draw the text.  Top panels GetId method.</param>
		/// <param name="brushId">The brush to use to draw the text.  Top panels GetId method.</param>
		/// <param name="backgroundBrushId">The brush to use to draw the background to the text.  Top panels GetId method.</param>
		/// <param name="point">The starting point of the text string.</param>
		/// <param name="angle">The angle at which the text will be drawn, in degrees.</param>
		/// <param name="text">The text string to draw.</param>
		/// <param name="align">An alignment specifying where the text is supposed to be inside its box (see the RotateTextAlign enumeration).</param>
		/// <param name="standoff">A fixed gap beyond the vertical extent of the text.</param>
		public void AddRotatableText(object id, int fontId, int brushId, int backgroundBrushId, PointF point, float angle, string text, RotateTextAlign align, float standoff)
		{
			if(!OkToAddPrimitive)
				return;

			Item item = new DrawRotatedText(id, fontId, brushId, backgroundBrushId, point, angle, text, align, standoff);
			AddItem(item);			
		}

		/// <summary>
		/// Add a simple dimension line consisting of a line with textual dimension in the centre, and
		/// a fixed style of arrow head.
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		/// the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="penId">The pen to use to draw the line of the dimension.  Top panels GetId method.</param>
		/// <param name="fontId">The font to use to draw the text.  Top panels GetId method.</param>
		/// <param name="brushId">The brush to use to draw the text.  Top panels GetId method.</param>
		/// <param name="start">The point at which the dimension line starts, e.g on a point on the axis a beam.</param>
		/// <param name="end">The point at which the dimension line ends.</param>
		/// <param name="text">The text to be placed in the dimension line.</param>
		/// <param name="standoff">The vertical standoff of the dimension line from the start and end points.</param>
		public void AddDimensionLine(object id, int penId, int fontId, int brushId, PointF start, PointF end, string text, float standoff)
		{
			if(!OkToAddPrimitive)
				return;

			Item item = new DrawDimensionLine(id, penId, fontId, brushId, start, end, text, standoff, DimLineEndStyle.Simple, DimLineTextPoint.Centre, DimLineTextDirection.Inline, -1);
			AddItem(item);			
		}

		/// <summary>
		/// Add a stroked dimension line, which consists of a line with a horizontal cross-bar at each end,
		/// and the textual dimension to the right of the end.
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		/// the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="penId">The pen to use to draw the line of the dimension.  Top panels GetId method.</param>
		/// <param name="fontId">The font to use to draw the text.  Top panels GetId method.</param>
		/// <param name="brushId">The brush to use to draw the text.  Top panels GetId method.</param>
		/// <param name="start">The point at which the dimension line starts, e.g on a point on the axis a beam.</param>
		/// <param name="end">The point at which the dimension line ends.</param>
		/// <param name="text">The text to be placed in the dimension line.</param>
		/// <param name="standoff">The vertical standoff of the dimension line from the start and end points.</param>
		public void AddStrokedDimensionLine(object id, int penId, int fontId, int brushId, PointF start, PointF end, string text, float standoff)
		{
			if(!OkToAddPrimitive)
				return;

			Item item = new DrawDimensionLine(id, penId, fontId, brushId, start, end, text, standoff, DimLineEndStyle.Stroke, DimLineTextPoint.End, DimLineTextDirection.Inline, -1);
			AddItem(item);			
		}

		/// <summary>
		/// Add a customizable dimension line.
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		/// the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="penId">The pen to use to draw the line of the dimension.  Top panels GetId method.</param>
		/// <param name="fontId">The font to use to draw the text.  Top panels GetId method.</param>
		/// <param name="brushId">The brush to use to draw the text.  Top panels GetId method.</param>
		/// <param name="start">The point at which the dimension line starts, e.g on a point on the axis a beam.</param>
		/// <param name="end">The point at which the dimension line ends.</param>
		/// <param name="text">The text to be placed in the dimension line.</param>
		/// <param name="standoff">The vertical standoff of the dimension line from the start and end points.</param>
		/// <param name="endStyle">The style of line-end.</param>
		/// <param name="textPoint">The location of the text in the Dimension line.</param>
		/// <param name="textDirection">The direction of the text - ignored if the line is vertical.</param>
		public void AddDimensionLine(object id, int penId, int fontId, int brushId, PointF start, PointF end, string text, float standoff, DimLineEndStyle endStyle,
			DimLineTextPoint textPoint, DimLineTextDirection textDirection)
		{
			if(!OkToAddPrimitive)
				return;

			Item item = new DrawDimensionLine(id, penId, fontId, brushId, start, end, text, standoff, endStyle, textPoint, textDirection, -1);
			AddItem(item);			
		}

		/// <summary>
		/// Add a customizable dimension line, including witness lines at the ends.
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		/// the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="penId">The pen to use to draw the line of the dimension.  Top panels GetId method.</param>
		/// <param name="fontId">The font to use to draw the text.  Top panels GetId method.</param>
		/// <param name="brushId">The brush to use to draw the text.  Top panels GetId method.</param>
		/// <param name="start">The point at which the dimension line starts, e.g on a point on the axis a beam.</param>
		/// <param name="end">The point at which the dimension line ends.</param>
		/// <param name="text">The text to be placed in the dimension line.</param>
		/// <param name="standoff">The vertical standoff of the dimension line from the start and end points.</param>
		/// <param name="endStyle">The style of line-end.</param>
		/// <param name="textPoint">The location of the text in the Dimension line.</param>
		/// <param name="textDirection">The direction of the text - ignored if the line is vertical.</param>
		/// <param name="extensionLinePenId">If >= 0, the pen to use to draw the witness lines, which extend from the vertical start
		///	and end positions, to the standoff height.</param>
		public void AddDimensionLine(object id, int penId, int fontId, int brushId, PointF start, PointF end, string text, float standoff, DimLineEndStyle endStyle,
			DimLineTextPoint textPoint, DimLineTextDirection textDirection, int extensionLinePenId)
		{
            if (!OkToAddPrimitive)
                return;

			Item item = new DrawDimensionLine(id, penId, fontId, brushId, start, end, text, standoff, endStyle, textPoint, textDirection, extensionLinePenId);
			AddItem(item);			
		}

		/// <summary>
		/// Add a box to the layer that will be drawn in screen-pixels.  This is here for the public functions
		/// that add drawing area dimensions, which need to be applied to the screen and not the drawing area.
		/// </summary>
		/// <param name="rectangle">The box to draw.</param>
		public void AddScreenBox(Rectangle rectangle)
		{
			if(!OkToAddPrimitive)
				return;

			Item item = new DrawScreenBox(rectangle);
			AddItem(item);			
		}

		/// <summary>
		/// Shape edits need both an active build and an open shape. Otherwise they are silently
		/// dropped.
		/// </summary>
		bool OkToAddToShape
		{
			get { return m_building && m_activeShape != null; }
		}

		void EndShape()
		{
			if(m_activeShape != null)
			{
				// BuildComplete finalises the path. It must run before the reference is dropped,
				// or the shape keeps an unfinished path.
				m_activeShape.BuildComplete();
				m_activeShape = null;
			}
		}

		/// <summary>
		/// Start a path shape, within which you can specify an area consisting of lines and
		/// arcs.  When done, the interior of the shape will be filled with the brush with
		/// id 'brushId', and its outline drawn with the pen with id 'penId'.
		/// </summary>
		/// <param name="id">Id to be passed back by e.g. DrawingControl2d::GetItemAtCursor.  It can be anything
		/// the application likes - typically it will be an index into an application specific array
		/// that records details about the item.</param>
		/// <param name="penId">The pen to use to draw the line of the shape.  Top panels GetId method.</param>
		/// <param name="brushId">The brush to use to draw the line of the shape.  Top panels GetId method.</param>
		public void StartShape(object id, int penId, int brushId)
		{
            if (!OkToAddPrimitive)
                return;

            // StartShape ends any previous shape before starting the new one. OkToAddPrimitive
            // already closed it, so this second call does nothing.
            EndShape();
			m_activeShape = new DrawShape(id, penId, brushId);
			// The shape is in the item list as soon as it starts. Later path edits change that
			// same object.
			AddItem(m_activeShape);
		}

		/// <summary>
		/// Add a line to an active shape.  This method will produce an error condition if called
		/// outside StartShape/AddPrimitive operations, i.e. when there is no active shape.
		/// </summary>
		/// <param name="pointA">Start of the line.</param>
		/// <param name="pointB">End of the line.</param>
		public void AddShapeLine(PointF pointA, PointF pointB)
		{
			if(!OkToAddToShape)
				return;

			m_activeShape.Path.AddLine(pointA, pointB);
		}

		/// <summary>
		/// Add a set of connected lines to the current shape.
		/// </summary>
		/// <param name="points">Points on the lines.</param>
		public void AddShapePolyLine(PointF[] points)
		{
			if(!OkToAddToShape)
				return;

			m_activeShape.Path.AddLines(points);
		}

		/// <summary>
		/// Add an arc to an active shape.  This method will produce an error condition if called
		/// outside StartShape/AddPrimitive operations, i.e. when there is no active shape.
		/// </summary>
		/// <param name="rect">The box into which the arc will be inscribed.</param>
		/// <param name="startAngle">The start angle of the arc, as for the drawing method Graphics::DrawArc.</param>
		/// <param name="sweepAngle">The sweep angle of the arc, as for the drawing method Graphics::DrawArc.</param>
		public void AddShapeArc(RectangleF rect, float startAngle, float sweepAngle)
		{
            if (!OkToAddToShape)
                return;

			m_activeShape.Path.AddArc(rect, startAngle, sweepAngle);
		}

		/// <summary>
		/// Adds an arc to an active shape, described by its start, end and centre points.  This method will produce
		/// an error condition if called outside StartShape/AddPrimitive operations, i.e. when there is no
		/// active shape.
		/// </summary>
		/// <param name="centre">The centre of the arc.</param>
		/// <param name="startPoint">The start of the arc.  This point does not have to lie on
		/// a line drawn from the centre - it will!</param>
		/// <param name="endPoint">The end of the arc.  This point does not have to lie on
		/// a line drawn from the centre - it will!</param>
		public void AddShapeArc(PointF centre, PointF startPoint, PointF endPoint)
		{
			if(!OkToAddToShape)
				return;

			RectangleF box = new RectangleF();
            float startAngle = 0.0F;
            float sweepAngle = 0.0F;
            if(Geom.ArcFromPoints(centre, startPoint, endPoint, ref box, ref startAngle, ref sweepAngle))
            {
				m_activeShape.Path.AddArc(box, startAngle, sweepAngle);		
				return;
            }
            else
            {
            	m_activeShape.Path.AddLine(startPoint, endPoint);
            }
		}

		/// <summary>
		/// Add a line end with a fillet between it and the next line - a fillet is an arc that just touches
		/// the end of the second line.  This method will produce an error condition if called
		/// outside StartShape/AddPrimitive operations, i.e. when there is no
		/// active shape.
		/// </summary>
		/// <param name="a">End of the first line.</param>
		/// <param name="b">Start of the second line.</param>
		/// <param name="c">End of the second line.</param>
		/// <param name="radius">Radius of the fillet between the lines.</param>
		public void AddShapeFillet(PointF a, PointF b, PointF c, float radius)
		{
			if(!OkToAddToShape)
				return;

			RectangleF arcBox = new RectangleF();
			float arcStart = 0.0F;
			float arcSweep = 0.0F;
			PointF lineEnd = new PointF();
			PointF nextLineStart = new PointF();
 
			// On success the path runs a -> lineEnd, then the fillet arc, then nextLineStart -> c,
			// so the corner at b is rounded off.
			if(Geom.FilletFromPoints(a, b, c, radius, ref arcBox, ref arcStart, ref arcSweep, ref lineEnd, ref nextLineStart))
			{
				m_activeShape.Path.AddLine(a, lineEnd);
				m_activeShape.Path.AddArc(arcBox, arcStart, arcSweep);
				m_activeShape.Path.AddLine(nextLineStart, c);
			}
			else
			{
				/* Invalid configuration, so just draw lines */
				m_activeShape.Path.AddLine(a, b);
				m_activeShape.Path.AddLine(b, c);
			}
		}

		/// <summary>
		/// Add a circle to an active shape.  This method will produce an error condition if called
		/// outside StartShape/AddPrimitive operations, i.e. when there is no
		/// active shape.
		/// </summary>
		/// <param name="centre">The centre of the circle.</param>
		/// <param name="radius">The radius of the centre.</param>
		public void AddCircleToShape(System.Drawing.PointF centre, float radius)
		{
			if(!OkToAddToShape)
				return;

			// A full 360 degree arc inside the square around the centre adds a closed circle to
			// the current figure.
			RectangleF box = new RectangleF(centre.X - radius, centre.Y - radius, 2.0F * radius, 2.0F * radius);
			m_activeShape.Path.AddArc(box, 0.0F, 360.0F);
		}

		/// <summary>
		/// Add an ellipse to an active shape.  This method will produce an error condition if called
		/// outside StartShape/AddPrimitive operations, i.e. when there is no
		/// active shape.
		/// </summary>
		/// <param name="centre">The centre of the ellipse.</param>
		/// <param name="a">The major axis</param>
		/// <param name="b">The minor axis</param>
		public void AddEllipseToShape(PointF centre, float a, float b)
		{
            if (!OkToAddToShape)
                return;

			RectangleF box = new RectangleF(centre.X - a, centre.Y-b, 2.0F * a, 2.0F * b);
			m_activeShape.Path.AddArc(box, 0.0F, 360.0F);
		}

		/// <summary>
		/// Indicates that the path started by StartShape has a 'hole' - an area in which nothing
		/// should be drawn - visible in it.  The area is delimited as for the outer area, i.e.
		/// with lines and arcs.  This method will produce an error condition if called
		/// outside StartShape/AddPrimitive operations, i.e. when there is no
		/// active shape.
		/// </summary>
		public void StartShapeHole()
		{
			if(!OkToAddToShape)
				return;

			// Closing the current figure and opening a new one keeps the hole as a separate
			// figure. How it fills depends on the path's fill mode.
			m_activeShape.Path.CloseFigure();
			m_activeShape.Path.StartFigure();
		}

		/// <summary>
		/// Clears managed portions of all primitives store in the layer.
		/// </summary>
		internal void DisposeManagedItemData()
		{
			foreach(Item item in m_items)
			{
				item.DisposeManaged();
			}
		}

		/// <summary>
		/// Re-builds the drawing primitives in the layer on demand if they are not
		/// already valid
		/// </summary>
		internal void CheckRebuild()
		{
			if(m_dataState == LayerDataState.NeedBuild)
			{
				// Every exception from the build delegate is swallowed. The layer is still marked
				// Built with whatever items were added before the failure.
				try
				{
					m_building = true;
					// This remembers whether old items existed, so that going from some items to
					// none still counts as a change.
					bool haveItem = (m_items.Count > 0);
					// Old items are disposed before the list is cleared. Otherwise their managed
					// data would be lost without disposal.
					DisposeManagedItemData();
					m_items.Clear();
					if(m_buildDelegate != null && m_visible)
						m_buildDelegate(this);
					// EndShape finalises a shape that was left open when the delegate returned.
					EndShape();
					bool haveItem2 = (m_items.Count > 0);

					/* Flag change in presentation state if the primitives actually changed */
					if(haveItem || haveItem2)
					{
						m_presentationState = LayerPresentationState.Changed;

						/* Calculate drawing bound */
						int len = m_items.Count;
						// The bound starts as a null rectangle, so that Geom.Union grows it only
						// from real item bounds.
						Geom.SetRectNull(ref m_bound);
						for(int i = 0; i < len; i++)
						{
							Item item = m_items[i];
							m_bound = Geom.Union(m_bound, item.Bound);
						}
					}
				}
				catch
				{
				}

				// This is set after the try/catch, so a failing builder is not retried on every
				// repaint. Call Invalidate to retry.
				m_dataState = LayerDataState.Built;
				m_building = false;
			}
		}

		/// <summary>
		/// Render the contents of the layer on screen
		/// </summary>
		/// <param name="param">The set of drawing parameters to use</param>
		internal void Render(DrawParameters param)
		{
			foreach(Item p in m_items)
			{
				p.Draw(param);
			}

			// After a render the layer counts as drawn until new items or a selection change mark
			// it Changed again.
			m_presentationState = LayerPresentationState.Unchanged;
		}

		/// <summary>
		/// Get the drawing bound of the primitives in the layer.
		/// </summary>
		public RectangleF Bound
		{
			get { return m_bound; }
		}

		/// <summary>
		/// Get the bounding rectangle of the layer after the shape is rotated.  This uses only the overall layer
		/// extent, so the bound rect is only a conservative estimate.
		/// </summary>
		/// <param name="mat">The rotation matrix.</param>
		/// <returns></returns>
		internal RectangleF GetRotatedBoundSimple(Matrix mat)
		{
			// Each item's axis-aligned bound is rotated as a box. For a diagonal line, rotating
			// its box gives a wider result than rotating the line itself.
			int len = m_items.Count;
			RectangleF rect = new RectangleF();
			Geom.SetRectNull(ref rect);

			for(int i = 0; i < len; i++)
			{
				Item item = m_items[i];
				rect = Geom.Union(rect, Geom.MakeRotatedBoundRect(item.Bound, mat));
			}

			return rect;
		}

		/// <summary>
		/// Get the bounding rectangle of the layer after the shape is rotated.  This method applies the
		/// rotation to each primitive in the layer, and thus returns a tight bound rect.
		/// </summary>
		/// <param name="mat">The rotation matrix.</param>
		/// <returns></returns>
		internal RectangleF GetRotatedBound(Matrix mat)
		{
			int len = m_items.Count;
			RectangleF rect = new RectangleF();
			Geom.SetRectNull(ref rect);

			for(int i = 0; i < len; i++)
			{
				Item item = m_items[i];
				rect = Geom.Union(rect, item.GetRotatedBoundRect(mat));
			}

			return rect;
		}

		/// <summary>
		/// Find the first item in the visual at a given point.
		/// </summary>
		/// <param name="param">The set of parameters defining where to look.</param>
		/// <returns>The Id of the item at the cursor position, or null of there is none.</returns>
		internal Item FindItemAtPoint(FindItemParameters param)
		{
			for(int i = 0; i < m_items.Count; i++)
			{
				Item item = m_items[i];

                /* Must have tag for 'clickability' */
                if(item == null || item.Id == null)
					continue;

				// The first match in list order is returned, which is the item drawn earliest. A
				// later item drawn on top does not win.
				if(m_items[i].IsPointOnShape(param))
					return m_items[i];
			}

			return null;
		}

		/// <summary>
		/// Find all items in an arbitrary polygonal box
		/// </summary>
		/// <param name="param">The coordinates that form the vertices of the polygon</param>
		internal void FindItemsInPoly(FindItemsInPolyParameters param)
		{
			for(int i = 0; i < m_items.Count; i++)
			{
				Item item = m_items[i];

                /* Must have tag for 'clickability' */
                if(item == null || item.Id == null)
					continue;

				m_items[i].DoInPolyTest(param);				
			}
		}

		/// <summary>
		/// Get an enumerator list of all the currently selected item ids 
		/// </summary>
		public List<Object> SelectedItemIds
		{
			get
			{
				List<Object> items = new List<Object>();
				foreach(Item item in m_items)
				{
					if(item.Selected)
					{
						// Items can share an id, so duplicates are filtered. Contains makes this
						// O(n squared) in the number of selected items.
						if(!items.Contains(item.Id))
							items.Add(item.Id);
					}
				}

				return items;
			}
		}

		/// <summary>
		/// Clear all selected items in the layer
		/// </summary>
		/// <returns>True if there was some change to the selected items</returns>
		public bool ClearSelection()
		{
			bool changed = false;
			foreach(Item item in m_items)
			{
				if(item.Selected)
				{
					item.Selected = false;
					changed = true;
				}
			}

			if(changed)
				m_presentationState = LayerPresentationState.Changed;

			return changed;
		}

		/// <summary>
		/// Clear current selection, add a single item to the selection list
		/// </summary>
		/// <param name="id">Id of item to add to the selection list</param>
		/// <returns>True if there was some change to the selected items</returns>
		public bool SetSelection(object id)
		{
			if(id == null)
				return ClearSelection();

			bool changed = false;
			foreach(Item item in m_items)
			{
				// object.Equals is used so that boxed value ids, such as ints, compare by value
				// and not by reference.
				if(object.Equals(item.Id, id))
				{
					if(!item.Selected)
					{
						item.Selected = true;
						changed = true;
					}
				}
				else
				{
					if(item.Selected)
					{
						item.Selected = false;
						changed = true;
					}
				}
			}

			if(changed)
				m_presentationState = LayerPresentationState.Changed;

			return changed;
		}

		/// <summary>
		/// Clear set of selected items, set selection based on
		/// an explicit item id list
		/// </summary>
		/// <param name="ids">List of item ids to select</param>
		/// <returns>True if there was some change to the selected items</returns>
		public bool SetSelection(List<object> ids)
		{
			if(ids == null || ids.Count == 0)
				return ClearSelection();

			// A single id goes through the single-id overload, which uses object.Equals directly.
			if(ids.Count == 1)
				return SetSelection(ids[0]);

			bool changed = false;
			foreach(Item item in m_items)
			{
				// List.Contains uses Equals, so boxed value ids match by value here too.
				if(ids.Contains(item.Id))
				{
					if(!item.Selected)
					{
						item.Selected = true;
						changed = true;
					}
				}
				else
				{
					if(item.Selected)
					{
						item.Selected = false;
						changed = true;
					}
				}
			}

			if(changed)
				m_presentationState = LayerPresentationState.Changed;

			return changed;
		}

		/// <summary>
		/// Add a single item to the current selection list
		/// </summary>
		/// <param name="id">Id of item to add to selection list</param>
		/// <returns>True if there was some change to the selected items</returns>
		public bool AddToSelection(object id)
		{
			bool changed = false;
			foreach(Item item in m_items)
			{
				if(object.Equals(item.Id, id))
				{
					if(!item.Selected)
					{
						item.Selected = true;
						changed = true;
					}
				}
			}

			if(changed)
				m_presentationState = LayerPresentationState.Changed;

			return changed;
		}

		/// <summary>
		/// This adds every item whose id is in idSet and never deselects anything. idSet must not
		/// be null.
		/// </summary>
		public bool AddToSelection(List<object> idSet)
		{
			bool changed = false;
			foreach(Item item in m_items)
			{
				if(!item.Selected)
				{
					if(idSet.Contains(item.Id))
					{
						item.Selected = true;
						changed = true;
					}
				}
			}

			if(changed)
				m_presentationState = LayerPresentationState.Changed;

			return changed;
		}

		/// <summary>
		/// Toggle the selection of a single item
		/// </summary>
		/// <param name="id">Id of item to add to the selection list</param>
		/// <returns>True if there was some change to the selected items</returns>
		public bool ToggleSelection(object id)
		{
			bool changed = false;
			foreach(Item item in m_items)
			{
				// Every item with a matching id flips on its own, so items sharing an id that were
				// in mixed states stay mixed.
				if(object.Equals(item.Id, id))
				{
					item.Selected = !item.Selected;
					changed = true;
				}
			}

			if(changed)
				m_presentationState = LayerPresentationState.Changed;

			return changed;
		}
	}
}
