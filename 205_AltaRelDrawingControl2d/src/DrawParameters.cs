using System;
using System.Drawing;

namespace AltaRel.DrawingControl2d
{
	/// <summary>
	/// The DrawParameters object is made available to item that enter into
	/// the draw phase. It supplies an open Graphics object along with
	/// special control functions that provide backup or enhanced drawing 
	/// capabilities for items that draw special feedback or do other 
	/// extraordinary things (such as modifying the Graphics Transform). 
	/// 
	/// Normally, all points issued to Graphics are drawing coordinates,
	/// that are the proper client coordinates of the drawing as defined
	/// by the application-specific stuff provided elsewhere. 
	/// 
	/// Unless they have a really special reason to do so, client could
	/// only play games with the Transform if they know for sure that
	/// they don't need the transform. The latter will be true only if
	/// they convert all their coordinates with DrawingToScreen, which
	/// is generally quite a bit slower than letting the graphics do it
	/// automatically. 
	/// 
	/// To support that special case, however, we provide the following
	/// mechanisms. It involves something of a trade-off -- entering
	/// transform mode is relatively costly while leaving it is 
	/// especially slow. 
	/// 
	/// However, if client code does not need to modify the transform matrix
	/// but does need to do some drawing after some point along the way, 
	/// they can invoke UseTransformMatrix and continue to draw using
	/// drawing coordinates. Either way, after completing the drawing 
	/// (inside or outside an event function), code should invoke EndRender()
	/// to ensure that the matrix is restored to its default at the end of
	/// the draw cycle. If no other method has been called that changed the
	/// transform matrix, EndRender() involves a trivial amount of work. 
	/// </summary>
	internal class DrawParameters
	{
		//
		// Private types
		//
		
		// Indicates which transform is currently in effect 
		enum Transform { DrawingToScreen, Identity, Other }; 
		
		//
		// Fields
		//
		
		private Transform       m_currentTransform; 
		
		private Drawing			m_drawing;
		private Graphics        m_graphics;
		private System.Drawing.Drawing2D.Matrix    m_drawingToScreenMatrix; 
		
		//
		// Ctor 
		//
		
		public DrawParameters(Drawing drawing, Graphics graphics)
		{
			m_drawing = drawing; 
			m_graphics = graphics; 
			
			// Set up a drawing coordinate to screen coordinate matrix. 
			m_drawingToScreenMatrix = drawing.Presentation.DrawingToScreenMatrix; 
			// Construction leaves the Graphics in drawing-to-screen mode, which matches
			// m_currentTransform.
			m_graphics.Transform = m_drawingToScreenMatrix; 
			m_currentTransform = Transform.DrawingToScreen; 
		}
		
		//
		// Public interface
		//
		public void UseTransformMatrix()
		{
		
			// Selectively skip this operation when the matrix is already
			// conditioned.
			if (m_currentTransform != Transform.DrawingToScreen)
			{
				m_graphics.Transform = m_drawingToScreenMatrix; 
				m_currentTransform = Transform.DrawingToScreen; 
			}
		}
		
		public void UseIdentityMatrix()
		{
			// Processing after this point does no transformation at all
			// (the matrix is identity)
			if (m_currentTransform != Transform.Identity)
			{
				m_graphics.ResetTransform(); 
				m_currentTransform = Transform.Identity;
			}
		}
		
		public void UseIdentityMatrixExpectingMods()
		{
			// Processing after this point does no transformation at all
			// (the matrix is identity), but client code might change that. 
			if (m_currentTransform != Transform.Identity)
			{
				m_graphics.ResetTransform(); 
			}
			// Other forces the next UseTransformMatrix or UseIdentityMatrix call to reapply,
			// because the client may have changed the matrix.
			m_currentTransform = Transform.Other;
		}
		
		public System.Drawing.PointF DrawingToScreen(System.Drawing.PointF point)
		{
			// The buffer is returned by value, so the caller never holds a reference to Temp.pt1.
			Temp.pt1[0] = point; 
			m_drawingToScreenMatrix.TransformPoints(Temp.pt1); 
			return Temp.pt1[0]; 
		}
		
		public void DrawingToScreenUsingParamArray(System.Drawing.PointF[] points)
		{ 
			// This transforms the caller's array in place.
			m_drawingToScreenMatrix.TransformPoints(points); 
		}
		
		public System.Drawing.PointF DrawingToScreenVector(System.Drawing.PointF point)
		{
			Temp.pt1[0] = point; 
			// TransformVectors ignores translation, so this maps sizes and offsets rather than
			// positions.
			m_drawingToScreenMatrix.TransformVectors(Temp.pt1); 
			return Temp.pt1[0]; 
		}
		
		public System.Drawing.PointF[] DrawingToScreen(System.Drawing.PointF[] points)
		{
			// Make a copy of the points that we were handed
			System.Drawing.PointF[] newPoints = new System.Drawing.PointF[points.Length]; 
			// The caller's array stays in drawing coordinates.
			points.CopyTo(newPoints, 0);
			
			// Map points into screen coordinates
			m_drawingToScreenMatrix.TransformPoints(newPoints);
			
			// Return the fresh array
			return newPoints; 
		}
		
		/// <summary>
		/// EndRender is ordinarily invoked by calling function after that
		/// code has completely finished rendering.  (Client code must always
		/// invoke EndRender when it is finished issuing graphic commands,
		/// to ensure that the Transform matrix has been restored to its 
		/// default state.)
		/// 
		/// The point of calling EndRender even if no work is yet finished is
		/// that the caller may want to change the state of the object and
		/// continue to draw. EndRender ensures that the state of the 
		/// matrix is known, so that the transform can be adjusted
		/// as directed by calling methods that are either known in advance
		/// to require the matrix or that are not known. 
		/// </summary>
		public void EndRender()
		{
			// This is cheap when the transform is still drawing-to-screen.
			UseTransformMatrix(); 
		}
		
		public Drawing Drawing
		{ get { return m_drawing; } }
		
		public Graphics Graphics
		{ get { return m_graphics; } }
	} // end class DrawParameters
}
