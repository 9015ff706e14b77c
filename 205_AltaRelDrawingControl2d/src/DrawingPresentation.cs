using System;
using System.Drawing;
using System.Windows.Forms;

using System.Drawing.Drawing2D;


using AltaRel.Geometry;

namespace AltaRel.DrawingControl2d
{
	// ==============================================================
	// Class: DrawingPresentation - Drawing presentation control
	// ==============================================================

	internal class DrawingPresentation
	{

		#region constructor & dispose
		//=======================================================================

		// -----------------------------------------------------------------------
		// Method: constructor
		// -----------------------------------------------------------------------
		public DrawingPresentation(DrawingControl2d control)
		{
			m_control = control;

			m_windowToDrawingMatrix = new Matrix();
			m_drawingToWindowMatrix = new Matrix();
			m_modelToDrawingMatrix = new Matrix();
			m_drawingToModelMatrix = new Matrix();

			// Screen axes keep y pointing down (1). Any other axis setting flips y (-1).
			m_yAxisDirection = (m_control.Drawing.DrawingAxes == DrawingAxes.Screen) ? 1 : -1;

			// ClearDrawData runs before the window and model values are set, because it zeroes
			// drawCentre, which is set again just below.
			ClearDrawData();
			m_windowSize = control.ClientSize;
			m_windowCentre.X = m_windowSize.Width * 0.5f;
			m_windowCentre.Y = m_windowSize.Height * 0.5f;
			m_modelRect = control.Drawing.Layers.Bound;
			m_drawCentre = Geom.MidPoint(m_modelRect);

			InvalidateUnZoomedScale();
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Method: OnControlDispose
		//
		// Called by the DrawingControl that owns this display, when the control 
		// has been or is being disposed
		// -----------------------------------------------------------------------
		internal void OnControlDispose()
		{
			m_windowToDrawingMatrix.Dispose();
			m_drawingToWindowMatrix.Dispose();
			m_modelToDrawingMatrix.Dispose();
			m_drawingToModelMatrix.Dispose();

			RemoveBackBuffer();
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Method: RemoveBackBuffer
		//
		// Disposes the back buffer and the composite buffer
		// -----------------------------------------------------------------------
		private void RemoveBackBuffer()
		{
			m_isBackBufferValid = false;

			if (m_backBuffer != null)
			{
				m_backBuffer.Dispose();
				m_backBuffer = null;
			}

			if (m_compositeBuffer != null)
			{
				m_compositeBuffer.Dispose();
				m_compositeBuffer = null;
			}
		}
		//-----------------------------------------------------------------------

		#endregion

		#region members
		//=======================================================================

		// -----------------------------------------------------------------------
		// Member: Control property (gets the control)
		// -----------------------------------------------------------------------
		internal DrawingControl2d Control
		{
			get
			{
				return m_control;
			}
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Member: DrawingToScreenMatrix (gets the current drawing to window matrix)
		// -----------------------------------------------------------------------
		internal Matrix DrawingToScreenMatrix
		{
			get
			{
				return m_drawingToWindowMatrix;
			}
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Member: ScreenToDrawingMatrix (gets the current window to drawing matrix)
		// -----------------------------------------------------------------------
		internal Matrix ScreenToDrawingMatrix
		{
			get
			{
				return m_windowToDrawingMatrix;
			}
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Member: Rotation (gets the current rotation)
		// -----------------------------------------------------------------------
		internal float Rotation
		{
			get
			{
				return m_rotation;
			}
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Member: YAxisDir (gets the current y axis direction, 1 or -1)
		// -----------------------------------------------------------------------
		internal float YAxisDir
		{
			get
			{
				return m_yAxisDirection;
			}
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Member: ClearDrawData
		//
		// Clears all relevant members relating to the current drawing; the drawing
		// area is blank and any scroll and zoom information is cleared
		// -----------------------------------------------------------------------
		private void ClearDrawData()
		{
			m_windowToDrawingMatrix.Reset();
			m_drawingToWindowMatrix.Reset();
			m_modelToDrawingMatrix.Reset();
			m_drawingToModelMatrix.Reset();

			m_unzoomedScale = 1;
			m_activeScale = 1;
			m_finalScale = 1;
			m_zoomBase = 0;
			m_zoomFactor = 1;
			m_rotation = 0;
			m_drawCentre.X = m_drawCentre.Y = 0;

			m_isDrawingRectValid = false;
			m_isUnZoomedScaleValid = false;
			m_isMatrixValid = false;
			m_hasValidPanAnchor = false;

			m_control.Invalidate();
		}
		//-----------------------------------------------------------------------

		// end members
		#endregion

		#region invalidation
		//=======================================================================		

		// -----------------------------------------------------------------------
		// Member: InvalidateDrawingRect
		//
		// Call to indicate that the drawingRect is no longer valid. 
		// This should happen when:
		//	-	the drawing has been changed in a way that changes its bounding box 
		//	    (when autoscale is set to ByItemSimple or ByItem)
		//  -   autoscale is turned on (autoscale enum value switches to non-zero)
		// -----------------------------------------------------------------------
		private void InvalidateDrawingRect()
		{
			m_isDrawingRectValid = false;
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Member: InvalidateUnZoomedScale
		//
		// Call to indicate that the unZoomedScale is no longer valid.
		// This should happen when:
		//	-	the drawingRect has changed
		//	-	the windowScaleRect has changed (window size or margin changed)
		// -----------------------------------------------------------------------
		private void InvalidateUnZoomedScale()
		{
			m_isUnZoomedScaleValid = false;
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Member: InvalidateMatrix
		//
		// Call to indicate that the current view matrix is no longer valid
		// This should happen when any scale, zoom, pan or rotation changes occur,
		// or when the value of windowCentre is no longer valid
		// -----------------------------------------------------------------------
		private void InvalidateMatrix()
		{
			m_isMatrixValid = false;
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// SetDrawCentre
		//
		// Moves the drawing so that the point m_windowCentre is above the coordinate
		// point (X, Y) in the drawing co ordinate space. The point is clamped to
		// the model rectangle.
		// Returns true if the view has changed, false otherwise
		// -----------------------------------------------------------------------
		private bool SetDrawCentre(PointF point)
		{
			bool motion = false;

			// keep the point inside the model rectangle
			if (point.X < m_modelRect.Left)
				point.X = m_modelRect.Left;
			if (point.X > m_modelRect.Right)
				point.X = m_modelRect.Right;

			if (point.Y < m_modelRect.Top)
				point.Y = m_modelRect.Top;
			if (point.Y > m_modelRect.Bottom)
				point.Y = m_modelRect.Bottom;

			// Motion is reported only for an actual change, so callers can skip redrawing.
			if (point != m_drawCentre)
			{
				m_drawCentre = point;
				motion = true;
				InvalidateMatrix();
			}
			return motion;
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// OnNewMargin
		//
		// Called by the control when a new margin size has been specified
		// -----------------------------------------------------------------------
		public void OnNewMargin()
		{
			InvalidateUnZoomedScale();
			InvalidateBackBuffer(false);
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// OnNewAutoScale
		//
		// Called by the control when a new autoScale has been specified
		// -----------------------------------------------------------------------
		public void OnNewAutoScale()
		{
			InvalidateDrawingRect();
			// Going home also applies the new drawing rect from the new autoscale mode.
			Home();
			InvalidateBackBuffer(false);
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// OnNewDrawingAxes
		//
		// Called by the control when a new drawing axes has been specified
		// -----------------------------------------------------------------------
		public void OnNewDrawingAxes()
		{
			m_yAxisDirection = (Control.Drawing.DrawingAxes == DrawingAxes.Screen) ? 1 : -1;
			InvalidateMatrix();
			InvalidateBackBuffer(false);
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// OnPanWhenZoomedOutDisallowed
		//
		// Called by the control when m_allowPanWhenZoomedOut has become false
		// -----------------------------------------------------------------------
		public void OnPanWhenZoomedOutDisallowed()
		{
			// zoomBase of 0 or below means the whole drawing or more is shown, which is when
			// panning is not allowed.
			if (m_zoomBase <= 0)   // zoomed out
			{
				PanHome();			// so that everything is in view
				InvalidateMatrix();
				InvalidateBackBuffer(false);
			}
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// OnNewPixelMargin
		//
		// Called by the control when the pixel margin has been changed
		// -----------------------------------------------------------------------
		public void OnNewPixelMargin()
		{
			InvalidateUnZoomedScale();
			InvalidateBackBuffer(false);
		}
		//-----------------------------------------------------------------------


		// -----------------------------------------------------------------------
		// OnAdditionalAllowableZoomIncrementsChanged
		//
		// Called by the control when the zoom out limit has been changed
		// -----------------------------------------------------------------------
		public void OnAdditionalAllowableZoomIncrementsChanged()
		{
			// The minimum zoom base is the negative count of extra zoom-out steps.
			float z = -Control.Drawing.AdditionalZoomOutIncrements;
			m_lowZoomBase = z;
			// Only a current zoom below the new limit is pulled up to it.
			if (m_zoomBase < m_lowZoomBase)
			{
				SetZoomFactor(m_lowZoomBase);
				InvalidateMatrix();
				InvalidateBackBuffer(false);
			}
		}
		//-----------------------------------------------------------------------

		// end invalidation
		#endregion

		#region scaling and matrix
		//=======================================================================

		// -----------------------------------------------------------------------
		// GetPanLimitRect
		// -----------------------------------------------------------------------
		private RectangleF GetPanLimitRect()
		{
			//
			// this normally will not get the drawingRect, which has to be valid
			// to make sensible pans... however for some reason there are times
			// during startup when it needs to be forced to valid
			//
			CalcDrawingRect();
			if (m_control.Drawing.AutoScale == AutoScale.None)
				return Geom.MakeRotatedBoundRect(m_modelRect, m_modelToDrawingMatrix);
			else
				return m_drawingRect;
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// CalcDrawingRect
		//
		// Calculates the current drawingRect dependant on the current AutoScale
		// setting. 
		// It calls SetDrawCentre with the current value of drawCentre, which will
		// correctly clip pan in the (possibly new) drawing.
		// If SetDrawCentre returns that the view has not changed, we still 
		// need to assume that it has because the drawingRect has changed - importantly
		// unZoomedScale has become invalid.
		// It does not call Invalidate.
		// -----------------------------------------------------------------------
		private void CalcDrawingRect()
		{
			if (m_isDrawingRectValid)
				return;

			// The flag is set before the work is done because SetZoomedOut calls CalcDrawingRect
			// again. Without this, the nested call would recurse.
			m_isDrawingRectValid = true;

			m_modelToDrawingMatrix.Reset();
			// Rotation is signed by the y axis direction so that the same angle turns the same
			// visual way in both axis conventions.
			m_modelToDrawingMatrix.RotateAt(m_rotation * m_yAxisDirection, Geom.MidPoint(m_modelRect));
			if (m_drawingToModelMatrix != null)
				m_drawingToModelMatrix.Dispose();
			// The inverse is rebuilt from a clone, so the model-to-drawing matrix itself is never
			// inverted. The old inverse is disposed first so its native handle is not leaked.
			m_drawingToModelMatrix = m_modelToDrawingMatrix.Clone();
			m_drawingToModelMatrix.Invert();

			switch (m_control.Drawing.AutoScale)
			{
				case AutoScale.None:
					m_drawingRect = m_modelRect;
					break;

				case AutoScale.Simple:
					m_drawingRect = Geom.MakeRotatedBoundRect(m_modelRect, m_modelToDrawingMatrix);
					break;

				case AutoScale.ByItemSimple:
					m_drawingRect = m_control.Drawing.Layers.GetRotatedBoundSimple(m_modelToDrawingMatrix);
					break;

				case AutoScale.ByItem:
					m_drawingRect = m_control.Drawing.Layers.GetRotatedBound(m_modelToDrawingMatrix);
					break;
			}

			// Panning is not allowed when zoomed out, so a drawCentre that may now lie off-centre
			// for the new rect is replaced by a full zoom-out home.
			if (m_zoomBase <= 0 && !Control.Drawing.AllowPanWhenZoomedOut)
			{
				// can't allow an invalid draw centre, force it to zoom out home
				SetZoomedOut();
			}
			else
			{
				// Re-applying the current centre clamps it into a model rectangle that may have
				// changed.
				SetDrawCentre(m_drawCentre);
			}

			InvalidateUnZoomedScale();
		}
		//-----------------------------------------------------------------------


		// -----------------------------------------------------------------------
		// CheckForZoomPopOut
		//
		// Does nothing: doesnt call CalcMatrix, doesnt change zoom.
		// -----------------------------------------------------------------------
		private void CheckForZoomPopOut()
		{
			return;
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// SetZoomedOut
		//
		// Sets zoomBase to zero, sets drawCentre to the middle of the whole model,
		// invalidates unZoomedScale and matrix
		// -----------------------------------------------------------------------
		private void SetZoomedOut()
		{
			m_zoomBase = 0;
			m_zoomFactor = 1;
			CalcDrawingRect();
			// drawingRect must be valid before PanHome, because PanHome reads its midpoint.
			PanHome();	// sets drawCentre to the centre of the drawing
			InvalidateUnZoomedScale();
			InvalidateMatrix();
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// PanHome
		//
		// Changes drawCentre so that the centre of the drawingRect is at the centre
		// of the window. Does not invalidate the matrix.
		// If we havent set zoomBase to 0, then the drawing will only be in view
		// if unZoomedScale is not greater than 1.0
		// -----------------------------------------------------------------------
		private void PanHome()
		{
			PointF ptDrawingCentre = Geom.MidPoint(m_modelRect);
			PointF ptBoundCentre = Geom.MidPoint(m_drawingRect);
			// No rotation of the offset is needed when the centres coincide, for example with
			// AutoScale.None or an unrotated Simple bound.
			if (ptDrawingCentre == ptBoundCentre)
			{
				m_drawCentre = ptBoundCentre;
				return;
			}

			// The offset between the bound centre and the model centre is measured in rotated
			// drawing space. It is rotated back through drawingToModel, so drawCentre is a
			// model-space point that appears at the bound centre.
			Temp.pt1[0].X = (ptBoundCentre.X - ptDrawingCentre.X);
			Temp.pt1[0].Y = (ptBoundCentre.Y - ptDrawingCentre.Y);
			m_drawingToModelMatrix.TransformVectors(Temp.pt1);
			m_drawCentre.X = (ptDrawingCentre.X + Temp.pt1[0].X);
			m_drawCentre.Y = (ptDrawingCentre.Y + Temp.pt1[0].Y);
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// CalcWindowScaleSize
		//
		// Note - does not use or alter unZoomedScale, zoomFactor, windowToDrawingMatrix
		// or drawingToWindowMatrix
		// -----------------------------------------------------------------------
		private SizeF CalcWindowScaleSize(Drawing drawing)
		{
			SizeF size;
			size = new SizeF();

			// Each margin is taken on both sides. If the window is smaller than twice the margin,
			// the usable size is 0 rather than negative, and the unzoomed scale becomes 0.
			if (m_windowSize.Width > 2 * drawing.PixelMargin.Width)
				size.Width = m_windowSize.Width - 2 * drawing.PixelMargin.Width;
			else
				size.Width = 0;

			if (m_windowSize.Height > 2 * drawing.PixelMargin.Height)
				size.Height = m_windowSize.Height - 2 * drawing.PixelMargin.Height;
			else
				size.Height = 0;

			return size;
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// CalcUnZoomedScale
		//
		// Calculates unZoomedScale to be the maximum value at which the drawingRect
		// fits in the windowScaleRect dependant on aspect ratios, but not taking
		// zoomBase into account (so zoomFactor might not be 1). 
		// This just identifies what scale the drawingRect is from the windowScaleRect, to reproduce
		// the overlap of one onto the other. There is no need to adjust drawCentre.
		// If zoomBase is found to be 0, then the final scale is set and the matrix invalidated
		// to make sure that the right matrix is calculated in CalcMatrix
		// -----------------------------------------------------------------------
		private void CalcUnZoomedScale()
		{
			CalcDrawingRect();	// this is always wanted to have a valid drawingRect for what is about to happen

			if (m_isUnZoomedScaleValid)
				return;

			m_isUnZoomedScaleValid = true;

			float MarginPercentFactor = 1;

			Drawing drawing = m_control.Drawing;
			if (drawing != null)
			{
				// MarginPercent pads the drawing before fitting. For example, 10 gives a factor of
				// 1.1, so a drawing 100 wide is fitted as 110. Zero or negative values add no
				// margin.
				if (drawing.MarginPercent > 0)
					MarginPercentFactor = 1f + drawing.MarginPercent / 100f;
			}

			SizeF drawingSize = m_drawingRect.Size;
			drawingSize.Width *= MarginPercentFactor;
			drawingSize.Height *= MarginPercentFactor;

			// window scale size
			SizeF windowScaleSize = CalcWindowScaleSize(drawing);

			// The smaller of the two axis ratios is used so that both axes fit. For example, a
			// window 800x400 and a drawing 100x100 give min(8, 4) = 4.
			if (drawingSize.Width > 0 && drawingSize.Height > 0)
			{
				float wsf1 = windowScaleSize.Width / drawingSize.Width;
				float wsf2 = windowScaleSize.Height / drawingSize.Height;
				m_unzoomedScale = (wsf1 <= wsf2) ? wsf1 : wsf2;
			}
			// degenerate cases 
			else if (drawingSize.Width > 0)
			{
				m_unzoomedScale = windowScaleSize.Width / drawingSize.Width;
			}
			else if (drawingSize.Height > 0)
			{
				m_unzoomedScale = windowScaleSize.Height / drawingSize.Height;
			}
			else
			{
				m_unzoomedScale = 1;
			}

			// Only at zoomBase 0 does the fitted scale become the active scale. At any other zoom
			// the current on-screen scale is kept, so a resize or rect change does not jump the
			// zoom.
			if (m_zoomBase == 0)
			{
				m_activeScale = m_unzoomedScale;
				m_finalScale = m_activeScale;
				m_isMatrixValid = false;
			}
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// CalcMatrix
		//
		// Calculates the view matrix using windowCentre, drawCentre, unZoomedScale,
		// zoomBase, yAxisDirection & rotation
		// Does not affect drawingRect.
		// -----------------------------------------------------------------------
		private void CalcMatrix()
		{
			// The unzoomed scale is computed first because it can reset the final scale and clear
			// m_isMatrixValid, and that must happen before the validity test below.
			CalcUnZoomedScale(); // always calc first to make sure unZoomedScale is valid
			if (m_isMatrixValid)
				return;
			m_isMatrixValid = true;
			m_windowToDrawingMatrix.Reset();
			m_drawingToWindowMatrix.Reset();
			// An empty drawing rect or a window with a zero dimension leaves both matrices as
			// identity, so nothing is scaled by zero and no singular matrix is inverted.
			if (!Geom.IsRectNull(m_drawingRect) && Geom.IsSizeIn2Dims(m_windowSize))
			{
				m_drawingToWindowMatrix.Translate(m_windowCentre.X, m_windowCentre.Y);
				// A negative y scale flips the axis for upward-y drawings. The operations are
				// prepended, so a drawing point is first shifted by -drawCentre, then rotated,
				// then scaled, then moved to the window centre.
				m_drawingToWindowMatrix.Scale(m_finalScale, m_finalScale * m_yAxisDirection);	//ok - theres an inversion here!
				m_drawingToWindowMatrix.Rotate(m_rotation * m_yAxisDirection);
				m_drawingToWindowMatrix.Translate(-m_drawCentre.X, -m_drawCentre.Y);

				if (m_windowToDrawingMatrix != null)
					m_windowToDrawingMatrix.Dispose();
				// The window-to-drawing matrix is always rebuilt from the forward matrix, so the
				// two stay exact inverses after each recalculation.
				m_windowToDrawingMatrix = m_drawingToWindowMatrix.Clone();
				m_windowToDrawingMatrix.Invert();
			}
		}
		//-----------------------------------------------------------------------

		private bool IsHome { get { return (m_zoomBase == 0 && m_rotation == m_homeRotation); } }

		private bool Pan(PointF ptPanVect)
		{
			// Matching the rule in CalcDrawingRect, the drawing cannot be moved at zoom 0 or below
			// unless panning when zoomed out is allowed.
			if (m_zoomBase <= 0 && !Control.Drawing.AllowPanWhenZoomedOut)
				return false;

			//while we have an rotated UCS, the pan vector is in window coords and needs
			//to be rotated to drawing coords in the right direction
			//this is an inexepensive call
			Temp.pt1[0] = ptPanVect;
			// The pan vector is rotated into model orientation so that clipping against
			// m_modelRect uses model axes when the view is rotated.
			m_drawingToModelMatrix.TransformVectors(Temp.pt1);
			ptPanVect = Temp.pt1[0];

			// first we need to clip the pan vector relative to the model rectangle
			float f;
			if (ptPanVect.X != 0)
			{
				f = 1;
				// Each axis is clipped by shrinking the whole vector by the factor f, not just
				// that component. This keeps the pan direction while stopping drawCentre at the
				// model rectangle edge.
				if (m_drawCentre.X + ptPanVect.X > m_modelRect.Right)
					f = (m_modelRect.Right - m_drawCentre.X) / ptPanVect.X;
				else if (m_drawCentre.X + ptPanVect.X < m_modelRect.Left)
					f = (m_modelRect.Left - m_drawCentre.X) / ptPanVect.X;
				ptPanVect.X *= f;
				ptPanVect.Y *= f;
			}
			if (ptPanVect.Y != 0)
			{
				f = 1;
				// The y clip runs after the x clip, on the vector that has already been scaled.
				// Both constraints end up applied, and each divide is guarded by its own nonzero
				// check.
				if (m_drawCentre.Y + ptPanVect.Y > m_modelRect.Bottom)
					f = (m_modelRect.Bottom - m_drawCentre.Y) / ptPanVect.Y;
				else if (m_drawCentre.Y + ptPanVect.Y < m_modelRect.Top)
					f = (m_modelRect.Top - m_drawCentre.Y) / ptPanVect.Y;
				ptPanVect.X *= f;
				ptPanVect.Y *= f;
			}

			PointF ptNewDrawCentre = m_drawCentre;
			ptNewDrawCentre.X += ptPanVect.X;
			ptNewDrawCentre.Y += ptPanVect.Y;

			return SetDrawCentre(ptNewDrawCentre);
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Method: SetZoomFactor
		//
		// Sets the zoom level. The zoom is stored as m_zoomBase, clamped between
		// m_lowZoomBase and 40. Scale changes by a power of two exactly after every
		// 4 increments/decrements to m_zoomBase:
		//
		// scale = m_activeScale * 2^(m_zoomBase/4)
		//
		// Returns true if the zoom has changed.
		// -----------------------------------------------------------------------
		private bool SetZoomFactor(float factor)
		{
			float minZoom;
			minZoom = m_lowZoomBase;
			if (factor < minZoom)
				factor = minZoom;

			float maxZoom;
			maxZoom = 40;
			if (factor > maxZoom)
				factor = maxZoom;

			bool Changed = false;

			// A move to exactly 0 always counts as a change. Other targets count only if they
			// differ by more than 0.001, so float rounding from ZoomBox logs does not trigger a
			// redraw.
			if (factor == 0 && m_zoomBase != 0)
				Changed = true;
			else if (factor < m_zoomBase - 0.001f)
				Changed = true;
			else if (factor > m_zoomBase + 0.001f)
				Changed = true;

			if (Changed)
			{
				m_zoomBase = factor;
				// Four steps of zoomBase double the scale. For example, zoomBase 4 gives 2,
				// zoomBase 6 gives 2^1.5, about 2.83, and zoomBase -4 gives 0.5.
				m_zoomFactor = (float)Math.Pow(2, m_zoomBase / 4.0);
				// The new final scale is applied right away, but it is built on m_activeScale,
				// which CalcUnZoomedScale only refreshes while zoomBase is exactly 0.
				m_finalScale = m_activeScale * m_zoomFactor;
				// When zoomed out with panning disallowed, the view is re-centred, and the
				// unzoomed scale is recalculated so the whole drawing is in view.
				if (factor <= 0 && !Control.Drawing.AllowPanWhenZoomedOut)
				{
					PanHome();
					InvalidateUnZoomedScale();
				}
				InvalidateMatrix();
			}
			return Changed;
		}
		//-----------------------------------------------------------------------

		// end scaling and matrix
		#endregion

		#region rendering
		//=======================================================================

		// -----------------------------------------------------------------------
		// InvalidateBackBuffer (required when the drawings or window scaling has changed 
		// all background pixels)
		// -----------------------------------------------------------------------
		internal void InvalidateBackBuffer(bool refresh)
		{
			m_isBackBufferValid = false;
			m_control.Invalidate();

			if (refresh)
				m_control.Update();
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// RenderControl
		//
		// -----------------------------------------------------------------------
		public void RenderControl(Graphics graphics)
		{
			//this is called by the paint message.
			//this will first make sure the back buffer is valid and if not then it will render again
			//And then it will copy it to the screen.


			if (!m_isBackBufferValid)
				RenderBackBuffer(graphics);

			if (m_control.Drawing.HasTempItems)
			{
				if (m_useCompositeBufferForTempItemRendering)
				{
					if (m_compositeBuffer == null)
					{
						// The buffer context maximum is made one pixel larger than the client area
						// in each direction. Allocation still uses the exact client rectangle.
						Size s = m_control.ClientSize;
						s.Height += 1;
						s.Width += 1;
						m_graphicManager.MaximumBuffer = s;
						m_compositeBuffer = m_graphicManager.Allocate(graphics, new Rectangle(new Point(), m_control.ClientSize));
					}
					// The composite path copies the clean back buffer and adds overlays on top, so
					// the back buffer stays valid across paints.
					m_backBuffer.Render(m_compositeBuffer.Graphics);
					m_control.Drawing.RenderTempItems(m_compositeBuffer.Graphics);

					m_compositeBuffer.Render(graphics);
				}
				else
				{
					//this method is being used by default.
					m_control.Drawing.RenderTempItems(m_backBuffer.Graphics);

					m_backBuffer.Render(graphics);
					m_isBackBufferValid = false;
				}
			}
			else
			{
				m_backBuffer.Render(graphics);
			}

		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// EnsureBackBuffer
		//
		// -----------------------------------------------------------------------
		private void EnsureBackBuffer(Graphics graphics)
		{
			//this will create a back buffer based on the current situation of the properties.

			if (m_backBuffer == null)
			{
				Size s = m_control.ClientSize;
				s.Height += 1;
				s.Width += 1;
				m_graphicManager.MaximumBuffer = s;
				m_backBuffer = m_graphicManager.Allocate(graphics, new Rectangle(new Point(), m_control.ClientSize));
			}
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// RenderBackBuffer
		// -----------------------------------------------------------------------
		private void RenderBackBuffer(Graphics graphics)
		{
			//this will take the graphic manager, and Allocate a buffer based on the graphics, and stores it to a variable
			//while allocating, it also gives a graphics rectangle of the client size.  
			EnsureBackBuffer(graphics);

			//this will then "render" the drawing to the newly created buffer.  
			//This is like printing the drawing, with the graphics object... 
			Render(m_backBuffer.Graphics);
			m_isBackBufferValid = true;
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Render
		//
		// Renders the drawing into the graphics
		// -----------------------------------------------------------------------
		private void Render(Graphics graphics)
		{
			//First blanks the area 
			graphics.FillRectangle(m_control.Drawing.BackgroundBrush,
				-m_windowSize.Width,
				-m_windowSize.Height,
				m_windowSize.Width * 2 + 1,
				m_windowSize.Height * 2 + 1);

			//Dont call Drawing.Render because there might not be any drawing to render
			//if the sizes are null...
			if (!Geom.IsRectNull(m_modelRect) && Geom.IsSizeIn2Dims(m_windowSize))
			{
				// The matrix must be current before the drawing renders, because it is read
				// through DrawingToScreenMatrix.
				CalcMatrix();
				m_control.Drawing.Render(graphics);
			}
		}
		//-----------------------------------------------------------------------

		// end rendering
		#endregion

		#region setting the view
		//=======================================================================

		// -----------------------------------------------------------------------
		// Method: Home
		//
		// Returns zoom and rotation to their home values (no zoom, no rotation)
		// -----------------------------------------------------------------------
		public bool Home()
		{
			// Home only acts when the zoom or rotation differs from home, and returns whether it
			// did.
			bool b = !IsHome;
			if (b)
			{
				SetZoomFactor(0);	// zoom out to (whole drawing in view)
				SetRotation(m_homeRotation);
			}
			return b;
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Method: Zoom
		//
		// Add the value nDelta to the current value of zoomBase
		// -----------------------------------------------------------------------
		public void Zoom(int nDelta)
		{
			float f = m_zoomBase + nDelta;
			if (SetZoomFactor(f))
				InvalidateBackBuffer(true);
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Method: RotateCCW
		//
		// Rotate the presentation CCW
		// -----------------------------------------------------------------------
		public void RotateCCW()
		{
			SetRotation(m_rotation - 3);
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Method: RotateCW
		//
		// Rotate the presentation CW
		// -----------------------------------------------------------------------
		public void RotateCW()
		{
			SetRotation(m_rotation + 3);
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Method: SetRotation
		//
		// Normalizes the rotation
		// -----------------------------------------------------------------------
		public void SetRotation(float rotation)
		{
			// Rotation is brought into 0 to 360 inclusive. 360 itself is kept, so 360 and 0
			// compare as different.
			for (; rotation < 0; rotation += 360) ;
			for (; rotation > 360; rotation -= 360) ;

			if (m_rotation != rotation)
			{
				m_rotation = rotation;

				m_modelToDrawingMatrix.Reset();
				m_modelToDrawingMatrix.RotateAt(m_rotation * m_yAxisDirection, Geom.MidPoint(m_modelRect));
				if (m_drawingToModelMatrix != null)
					m_drawingToModelMatrix.Dispose();
				m_drawingToModelMatrix = m_modelToDrawingMatrix.Clone();
				m_drawingToModelMatrix.Invert();

				// A rotated drawing has a different bound, so the drawing rect and the fit scale
				// must be recalculated.
				InvalidateDrawingRect();
				InvalidateMatrix();
				InvalidateBackBuffer(false);
			}
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Method: ScrollHorz
		//
		// Scroll the drawing in the direction of the x-axis by the given fraction
		// of the window width. A negative value scrolls in the opposite direction.
		// -----------------------------------------------------------------------
		public void ScrollHorz(float viewFraction)
		{
			// A fraction of the window width in pixels is converted to drawing units. For example,
			// 0.1 of 800 pixels at scale 4 is 20 units.
			System.Drawing.PointF panDir = new PointF(viewFraction * m_windowSize.Width / m_finalScale, 0);
			if (Pan(panDir))
				InvalidateBackBuffer(false);
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Method: ScrollVert
		//
		// Scroll the drawing in the direction of the y-axis
		// -----------------------------------------------------------------------
		public void ScrollVert(float viewFraction)
		{
			// The y scroll is signed by the axis direction so that a positive fraction moves the
			// view the same way on screen in both conventions.
			System.Drawing.PointF panDir = new PointF(0, viewFraction * m_windowSize.Height * m_yAxisDirection / m_finalScale);
			if (Pan(panDir))
				InvalidateBackBuffer(false);
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Method: StartMousePan
		//
		// Notes the point at the start of a mouse pan so that it can be 
		// related to a range of winStartPoints as the pan happens
		// Note that this is in drawing space: the resulting pan points
		// should be in drawing space to allow the drawing to keep up
		// with the pans and zooms.
		// -----------------------------------------------------------------------
		public void StartMousePan()
		{
			// The anchor is the drawing centre when the pan starts, so each delta is measured from
			// the start of the drag and does not add up step by step.
			m_panAnchorDrawingPoint = m_drawCentre;
			m_hasValidPanAnchor = true;
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Method: SetMousePanDelta
		//
		// Given the delta from the start point of a pan in window space, and the
		// anchor point in drawing space noted at the start of the pan, move the
		// drawing by that delta.
		// -----------------------------------------------------------------------
		public void SetMousePanDelta(Point screenDelta)
		{
			// Deltas that arrive without StartMousePan are ignored.
			if (!m_hasValidPanAnchor)
				return;

			// The window delta is converted as a vector, without translation. The new centre is
			// the anchor minus that delta, and the difference from the current centre is panned,
			// so clipping still applies.
			Temp.pt1[0] = screenDelta;
			m_windowToDrawingMatrix.TransformVectors(Temp.pt1);

			PointF p;
			p = m_panAnchorDrawingPoint;
			p.X -= Temp.pt1[0].X;
			p.Y -= Temp.pt1[0].Y;

			PointF newDrawingDelta;
			newDrawingDelta = p;
			newDrawingDelta.X -= m_drawCentre.X;
			newDrawingDelta.Y -= m_drawCentre.Y;

			if (Pan(newDrawingDelta))
				InvalidateBackBuffer(true);
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Method: EndMousePan
		// -----------------------------------------------------------------------
		public void EndMousePan()
		{
			m_hasValidPanAnchor = false;
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Method: ZoomAtPoint
		//
		// Add the value nDelta to the current value of zoomBase, and pan so that 
		// the point point stays in the same place relative to the drawing
		//
		// SetZoomFactor (which stores the old value of scale and the new zoomBase value)
		// is called to set Scale to be larger
		//
		// The set point is chosen as the difference of the point from the windowCentre,
		// and then multiplied by the relative separation of the two scale factors to work out
		// the factor by which the pan vector has to shrink given the zoom, and have
		// its relative distance from the point of interest adjusted accordingly
		// -----------------------------------------------------------------------
		public void ZoomAtPoint(float delta, Point point)
		{
			float oldFinalScale = m_finalScale;

			if (SetZoomFactor(m_zoomBase + delta))
			{
				PointF pointDif;
				pointDif = new PointF();

				// Relative pan in drawing units is (1/old - 1/new), written as (new - old)/(new *
				// old). For example, going from scale 2 to scale 4 gives 2/8 = 0.25 drawing units
				// per window pixel, so the picked point keeps its place on screen.
				float xFact = (m_finalScale - oldFinalScale) / (m_finalScale * oldFinalScale);
				pointDif.X = (point.X - m_windowCentre.X) * xFact;
				// The y offset is multiplied by the y axis direction so that in upward-y drawings
				// a point below the centre still pans toward negative drawing y.
				pointDif.Y = (point.Y - m_windowCentre.Y) * xFact * m_yAxisDirection;
				Pan(pointDif);
				InvalidateBackBuffer(true);
			}
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Method: ZoomBox
		//
		// Works out the scale factor that causes the drawing in rectScreen to fill
		// the window scale size, sets the zoom to that new scale, and calls
		// SetDrawCentre with its middle point.
		// -----------------------------------------------------------------------
		public void ZoomBox(Rectangle rectScreen)
		{
			if (Geom.IsRectNull(m_modelRect))
				return;

			RectangleF rectClip = (RectangleF)rectScreen;
			Temp.pt1[0] = Geom.MidPoint(rectClip);
			m_windowToDrawingMatrix.TransformPoints(Temp.pt1);
			PointF newCentre = Temp.pt1[0];
			Temp.pt1[0].X = rectClip.Width;
			Temp.pt1[0].Y = rectClip.Height;
			m_windowToDrawingMatrix.TransformVectors(Temp.pt1);
			// In a rotated view the transformed box size can have negative components, and these
			// fall to the degenerate cases below.
			SizeF pointSize = new SizeF(Temp.pt1[0]);

			float newScale = 1;
			// working in drawing space now, so we can work out unit to scale factor
			SizeF windowScaleSize = CalcWindowScaleSize(Control.Drawing);

			if (pointSize.Width > 0 && pointSize.Height > 0)
			{
				float wsf1 = windowScaleSize.Width / pointSize.Width;
				float wsf2 = windowScaleSize.Height / pointSize.Height;
				newScale = (wsf1 <= wsf2) ? wsf1 : wsf2;
			}
			else if (pointSize.Width > 0)
			{
				newScale = windowScaleSize.Width / pointSize.Width;
			}
			else if (pointSize.Height > 0)
			{
				newScale = windowScaleSize.Height / pointSize.Height;
			}
			else
			{
				newScale = 1;
			}

			// we now know the base unzoomed ratio; we need the log
			float ratio = newScale / m_unzoomedScale;
			// Four zoom steps double the scale, so zoomBase = 4 * log2(ratio). For example, a box
			// needing 8 times the unzoomed scale gives 4 * 3 = 12, and a ratio below 1 gives a
			// negative zoomBase that SetZoomFactor then clamps to m_lowZoomBase.
			float ratioLog = (float)(4 * Math.Log(ratio, 2));
			bool zoomChanged = SetZoomFactor(ratioLog);

			// position the view in the centre of the box
			bool panChanged = SetDrawCentre(newCentre);

			if (zoomChanged || panChanged)
				InvalidateBackBuffer(false);
		}
		//-----------------------------------------------------------------------

		// end setting the view
		#endregion

		#region changing drawing or window
		//=======================================================================

		// -----------------------------------------------------------------------
		// Method: SetWindowSize
		//
		// Stores the new size of the window and its centre, invalidates
		// unZoomedScale and deletes the back buffer so that it is recreated
		// when painting.
		// Calls Invalidate to cause a new local drawing rendering at the next update.
		// -----------------------------------------------------------------------
		internal void SetWindowSize(System.Drawing.SizeF sizeDraw)
		{
			// Buffers are sized to the client area when they are allocated, so they must be
			// recreated after a resize.
			RemoveBackBuffer();	// wouldnt need to if we recalc every time

			// The matrix is settled for the old size before the window size changes, so that
			// drawCentre and scale reflect the previous layout.
			CalcMatrix();
			m_windowSize = sizeDraw;
			m_windowCentre.X = m_windowSize.Width * 0.5f;
			m_windowCentre.Y = m_windowSize.Height * 0.5f;
			InvalidateUnZoomedScale();
			CheckForZoomPopOut();
			InvalidateBackBuffer(false);
		}
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// Method: SetDrawingSize
		//
		// Sets the size of the drawing to rectNew, and if autoScale is none or
		// simple and the size changed, or autoScale is by item, invalidates the
		// current drawing rectangle and finally calls Invalidate so the back
		// buffer is redrawn in Paint.
		// -----------------------------------------------------------------------
		internal void SetDrawingSize(RectangleF rectNew)
		{
			// ByItem modes depend on item contents, so they are recalculated even when the model
			// rect is unchanged.
			bool invalidate = m_control.Drawing.AutoScale != AutoScale.None && m_control.Drawing.AutoScale != AutoScale.Simple;

			if (rectNew != m_modelRect)
			{
				m_modelRect = rectNew;
				if (m_control.Drawing.AutoScale == AutoScale.None || m_control.Drawing.AutoScale == AutoScale.Simple)
					invalidate = true;
			}
			if (invalidate)
			{
				InvalidateDrawingRect();
				CheckForZoomPopOut();
				InvalidateBackBuffer(false);
			}
		}
		//-----------------------------------------------------------------------

		// end changing drawing or window
		#endregion

		#region retrieving the current pickRect
		//=======================================================================

		// -----------------------------------------------------------------------
		// Method: GetDrawingPickPoint
		//
		// Given a point on the window, CalcMatrix is called to setup the scale
		// factor then this point and the pick tolerance (a vector of PickTolerance
		// in x) are transformed to drawing coords.
		// The drawing pick point is returned,
		// and the pickTolerance in the x dimension is returned.
		// -----------------------------------------------------------------------
		internal PointF GetDrawingPickPoint(Point windowPoint, out float pickTolerance)
		{
			CalcMatrix();
			Temp.pt1[0].X = DrawingPresentation.PickTolerance;
			Temp.pt1[0].Y = 0;
			// The tolerance of 2 pixels is converted as a vector, so only scale and rotation
			// apply. Its length is the tolerance in drawing units, for example 1 at a final scale
			// of 2.
			m_windowToDrawingMatrix.TransformVectors(Temp.pt1);
			pickTolerance = Geom.VectorLength(Temp.pt1[0]);
			Temp.pt1[0] = windowPoint;
			m_windowToDrawingMatrix.TransformPoints(Temp.pt1);
			return Temp.pt1[0];
		}

		internal PointF[] GetDrawingPickPoints(PointF[] windowPoints, out float pickTolerance)
		{
			CalcMatrix();
			Temp.pt1[0].X = DrawingPresentation.PickTolerance;
			Temp.pt1[0].Y = 0;
			m_windowToDrawingMatrix.TransformVectors(Temp.pt1);
			pickTolerance = Geom.VectorLength(Temp.pt1[0]);
			PointF[] pts = new PointF[windowPoints.Length];
			// Points are copied so that the caller's array is not transformed in place.
			for (int i = 0; i < windowPoints.Length; ++i)
			{
				pts[i] = windowPoints[i];
			}

			m_windowToDrawingMatrix.TransformPoints(pts);
			return pts;
		}

		internal Graphics GetBackBufferForHitTest()
		{
			if (m_backBuffer == null)
			{
				// A temporary graphics object from the control is only needed to allocate the
				// buffer, and it is disposed straight afterwards.
				Graphics graphics = m_control.CreateGraphics();
				EnsureBackBuffer(graphics);
				graphics.Dispose();
			}

			CalcMatrix();
			// A hit test needs the drawing-to-window transform applied to the back buffer
			// graphics. This call replaces whatever transform it had before.
			m_backBuffer.Graphics.Transform = m_drawingToWindowMatrix;
			return m_backBuffer.Graphics;
		}

		//-----------------------------------------------------------------------

		#endregion

		#region data members
		//=======================================================================


		internal const float PickTolerance = 2f;

		// -----------------------------------------------------------------------
		// control and rectangle members
		// -----------------------------------------------------------------------
		private DrawingControl2d m_control;

		private SizeF m_windowSize;	// the size of the control window
		private RectangleF m_drawingRect;		// the bounds of the drawing used for scaling

		private RectangleF m_modelRect;			// the size of the model
		private PointF m_windowCentre;			// the centre of the control window in control coordinates
		private PointF m_drawCentre;			// the model point to align with the control window box in drawing units
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// matrix variables
		// -----------------------------------------------------------------------
		private bool m_isMatrixValid;			// true if the current view matrix is valid
		private Matrix m_windowToDrawingMatrix;	// matrix that transforms from control coordinates
		// to drawing coordinates
		private Matrix m_drawingToWindowMatrix;

		private Matrix m_modelToDrawingMatrix;	//tranforms the drawing from model space to top view  
		private Matrix m_drawingToModelMatrix;	//transforms the drawing from top view space to model space
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// scaling variables
		// -----------------------------------------------------------------------
		private bool m_isDrawingRectValid;	// true while drawingRect is valid
		private bool m_isUnZoomedScaleValid;	// true while unZoomedScale is valid

		private float m_unzoomedScale = 1.0F;		// the window-to-draw scale factor with no zooming
		private float m_activeScale = 1.0F;			// the current window scale factor
		private float m_zoomFactor = 1;			// scale factor that relates scale to zoombase:
		// scale = m_activeScale * (2^m_zoomBase/4)
		private float m_finalScale = 1.0F;	// m_activeScale * (2^m_zoomBase/4)  <-used in all matrix calculations
		private float m_zoomBase = 0.0F;			// the exponent of the zoom factor: one unit of zoomBase - which goes up to 40 - is one quarter way from 1 to 2 to 4 to 8 and so on

		private float m_lowZoomBase;	// the minimum amount to zoom out by in view when zooming, be default this is zero
		private float m_rotation;		// the rotation of the map
		private float m_homeRotation;				// the home value for rotation


		// -----------------------------------------------------------------------
		// panning variables
		// -----------------------------------------------------------------------
		private float m_yAxisDirection;			// switch on whether we want y axis to go up or down
		private bool m_hasValidPanAnchor;		// determine if pan is valid and possible
		private PointF m_panAnchorDrawingPoint;	// the anchor point the pan works from
		//-----------------------------------------------------------------------

		// -----------------------------------------------------------------------
		// display body bitmap
		// -----------------------------------------------------------------------
		private BufferedGraphics m_backBuffer;
		private BufferedGraphics m_compositeBuffer;
		private bool m_isBackBufferValid;	// true if the backBuffer is valid
		private BufferedGraphicsContext m_graphicManager = BufferedGraphicsManager.Current;
		private bool m_useCompositeBufferForTempItemRendering;
		//-----------------------------------------------------------------------

		#endregion
	}

}
