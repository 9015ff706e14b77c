/*
 * Draws text rotated by an angle about an anchor point, offset along the rotated baseline by
 * alignment and across it by a standoff in text heights. PreDraw sets up the graphics transform
 * and returns the text offset for the base class to draw at, and UseDefaultFormat selects the
 * drawing's rotated string format.
 */
using System.Drawing;
using AltaRel.Geometry;

namespace AltaRel.DrawingControl2d
{
  internal class DrawRotatedText : DrawText
  {
    float m_angle;
    float m_standoff;
    RotateTextAlign m_align;

    internal DrawRotatedText(object id, int fontId, int brushId, int backgroundBrushId, PointF point, float angle, string text, RotateTextAlign align, float standoff)
      : base(id, fontId, brushId, backgroundBrushId, point, text, null)
    {
      m_angle = angle;
      m_align = align;
      m_standoff = standoff;
    }

    protected override PointF PreDraw(DrawParameters drawParam)
    {
      PointF screenPoint = drawParam.DrawingToScreen(Point);
      drawParam.UseIdentityMatrixExpectingMods();

      // YAxisDir flips the sign of the angle when the drawing's Y axis runs opposite to the
      // screen's.
      float screenRotation = drawParam.Drawing.Presentation.Rotation + m_angle * drawParam.Drawing.Presentation.YAxisDir;
      float screenTextX=0;
      float screenTextY=0;

      RectangleF box=PixelBox;

  	  // Align away, centre or towards
  	  if(m_align == RotateTextAlign.Away) {
  		  // Away shifts text half its width along positive X, Towards along negative X; Centre
  		  // leaves it.
  		  screenTextX = box.Width*0.5f;
		   }
		  else if(m_align == RotateTextAlign.Towards) {
  			screenTextX = -box.Width*0.5f;
		  }

  	  // Standoff between text and point
  	  screenTextY = box.Height*m_standoff;
      
      // Sort our reversed rotations
      Quadrant quad = (Quadrant)Geom.QuadrantForDegree(screenRotation);
  	  // Text facing into negative X is turned 180 degrees with negated offsets, so it stays
  	  // upright in the same place.
  	  if((quad & Quadrant.X_Neg)==Quadrant.X_Neg) {
  			screenRotation += 180.0f;
  			screenTextX = -screenTextX;
  			screenTextY = -screenTextY;
  		}


      // Position and rotate the graphics
      drawParam.Graphics.TranslateTransform(screenPoint.X,screenPoint.Y);

	    drawParam.Graphics.RotateTransform(screenRotation,System.Drawing.Drawing2D.MatrixOrder.Prepend);

	    // Return the translation for the text
      return new PointF(screenTextX,screenTextY);
    }

    protected override void UseDefaultFormat(Drawing drawing)
    {
      Format = drawing.RotatedStringFormat;
    }

    internal override bool IsPointOnShape(FindItemParameters param)
    {
      // Point hits never find rotated text.
      return false;
    }
  }
}
