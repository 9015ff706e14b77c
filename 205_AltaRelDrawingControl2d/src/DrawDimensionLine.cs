/*
 * Draws a dimension line between two drawing points: the segment is offset sideways by a standoff,
 * joined back to the points by optional extension lines, capped by end strokes and labelled with
 * text. The constructor precomputes the midpoint, angle and half length in drawing units. Draw
 * maps these to the screen and draws in a local frame whose origin is the screen midpoint and
 * whose X axis runs along the line. The text box is measured on the first Draw and cached, and its
 * height scales the standoff, stubs and strokes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using AltaRel.Geometry;

namespace AltaRel.DrawingControl2d
{
  internal class DrawDimensionLine : Item
  {
    /// <summary>
    /// Gap between the line end and the text, and the nudge for crowded centre text, as a fraction
    /// of the text height.
    /// </summary>
    const float LineStubSize = 0.6f;

    int m_fontId;
    int m_brushId;
    int m_penId;
    PointF m_centre;
    PointF m_start;
    PointF m_end;
    /// <summary>
    /// Angle from start to end in degrees, in drawing coordinates.
    /// </summary>
    float m_baseAngle;
    /// <summary>
    /// Offset of the line and text from the measured points, in text heights; its sign picks the
    /// side.
    /// </summary>
    float m_standoff;
    float m_halfLength;
    DimLineEndStyle m_endStyle;
    DimLineTextPoint m_textPoint;
    DimLineTextDirection m_textDirection;

    /// <summary>
    /// A value of -1 means no extension lines are drawn.
    /// </summary>
    int m_extensionLinePenId;

    string m_text;

    /// <summary>
    /// Set once the text has been measured, so MeasureString runs only on the first Draw.
    /// </summary>
    bool m_textMeasured;
    RectangleF m_textPixelBox;
    
    internal DrawDimensionLine(object id,int penId,int fontId,int brushId,PointF start,PointF end,string text,float standoff,DimLineEndStyle endStyle,DimLineTextPoint textPoint,DimLineTextDirection textDirection,int extensionLinePenId)
      : base(id)
    {
      // The bound is the axis-aligned box spanned by start and end, whichever order they come in.
      RectangleF bound;
      bound = new RectangleF();

      if(start.X>end.X) {
        bound.X = end.X;
        bound.Width = start.X - end.X;
      }
      else {
        bound.X = start.X;
        bound.Width = end.X - start.X;
      }

      if(start.Y>end.Y) {
        bound.Y = end.Y;
        bound.Height = start.Y - end.Y;
      }
      else {
        bound.Y = start.Y;
        bound.Height = end.Y - start.Y;
      }

      Bound = bound;

      m_fontId = fontId;
      m_brushId = brushId;
      m_penId = penId;

      m_start = start;
      m_end = end;

      m_standoff = standoff;
      m_endStyle = endStyle;
      m_textDirection = textDirection;
      m_textPoint = textPoint;
      m_extensionLinePenId = extensionLinePenId;

      m_text = text;
      m_textMeasured = false;

      m_centre = new PointF((start.X+end.X)*0.5f,(start.Y+end.Y)*0.5f);
      // Atan2 gives the full -180..180 range, so a line drawn right to left gets an angle near 180
      // rather than near 0.
      m_baseAngle = Convert.ToSingle(Math.Atan2(end.Y-start.Y,end.X-start.X)*180.0/Math.PI);
      m_halfLength = Geom.VectorLength(start,end)*0.5f;
    }


    internal override void Draw(DrawParameters drawParam)
    {
      Brush brush;
      Font font;
      Pen pen;

      // Set graphics pens and brushs
      if(Selected) {
        brush = drawParam.Drawing.GetSelectBrush(m_brushId);
        pen = drawParam.Drawing.GetSelectPen(m_penId);
      }
      else {
        brush = drawParam.Drawing.GetBrush(m_brushId);
        pen = drawParam.Drawing.GetPen(m_penId);
      }

      font = drawParam.Drawing.GetFont(m_fontId);

      // Get text size
      if(m_textMeasured==false) {
        // Measure and store text box
        drawParam.UseIdentityMatrix();
        // Measured with the identity matrix so the size is in pixels, not in zoomed drawing units.
        SizeF SizeF = drawParam.Graphics.MeasureString(m_text,font,new PointF(0,0),drawParam.Drawing.RotatedStringFormat);
        // The box is centred on the origin, so offsetting it by the text point centres it there.
        PointF topLeft = new PointF(-SizeF.Width*0.5f,-SizeF.Height*0.5f);
        m_textPixelBox = new RectangleF(topLeft,SizeF);
        m_textMeasured = true;
      }

      // Transform drawing to screen for position, then back to identity
      PointF screenCentre = drawParam.DrawingToScreen(m_centre);

      drawParam.UseIdentityMatrixExpectingMods();
      // YAxisDir flips the sign of the line angle when the drawing's Y axis runs opposite to the
      // screen's.
      float screenRotation = drawParam.Drawing.Presentation.Rotation + m_baseAngle*drawParam.Drawing.Presentation.YAxisDir;

      // Calculate distances
      float screenMidWidth = Geom.VectorLength(drawParam.DrawingToScreenVector(new PointF(m_halfLength,0)));
      // Example: text 12 pixels high with standoff 1.5 puts the line and text 18 pixels off the
      // measured points.
      float screenTextTranslationY = m_textPixelBox.Height*m_standoff;
      float screenTextX = 0;
      float screenTextY = screenTextTranslationY;

      // Only the perpendicular directions turn the text a further 90 degrees, so X and Y offsets
      // are swapped for them.
      bool useRotatingTextTranslation = m_textDirection!=DimLineTextDirection.AlongLine && m_textDirection!=DimLineTextDirection.Inline;
      float screenTextTranslationRotation = 0;
      float lineStubDisp,standoffDisp;
      Quadrant quad;

      if(useRotatingTextTranslation==true) {
        // Displacement is by position, so Y will be length, and rotation will be calculated
        screenTextY = 0;
        screenTextX = screenTextTranslationY;

        lineStubDisp = 0.0f;

        if(m_textDirection == DimLineTextDirection.PerpendicularInside) {
          // Half height plus half width moves the turned text by half its extent, so its edge
          // meets the line, and the standoff sign picks the direction.
          standoffDisp = 0.5f*m_textPixelBox.Height + 0.5f*m_textPixelBox.Width;
          if(m_standoff>0.0f) {
            screenTextX-=standoffDisp;
          }
          else {
            screenTextX+=standoffDisp;
          }
        }
        else if(m_textDirection == DimLineTextDirection.PerpendicularOutside) {
          standoffDisp = 0.5f*m_textPixelBox.Height + 0.5f*m_textPixelBox.Width;
          if(m_standoff>0.0f) {
            screenTextX+=standoffDisp;
          }
          else {
            screenTextX-=standoffDisp;
          }
        }
        else {
          lineStubDisp = LineStubSize*m_textPixelBox.Height;
        }

        // For Start or End the text sits past that end along the line; for Centre it stays at the
        // midpoint.
        if(m_textPoint == DimLineTextPoint.End) {
          screenTextY = screenMidWidth+lineStubDisp;
        }
        else if(m_textPoint == DimLineTextPoint.Start) {
          screenTextY = -(screenMidWidth+lineStubDisp);
        }

        screenTextTranslationRotation = 90.0f;

        // Sort our reversed rotations
        quad = (Quadrant)Geom.QuadrantForDegree(screenRotation+screenTextTranslationRotation);
        // If the turned text would face into negative X, it is turned the other way and both
        // offsets are negated so it lands in the same place without reading upside down.
        if((quad & Quadrant.X_Neg)==Quadrant.X_Neg) {
          screenTextTranslationRotation = -90.0f;
          screenTextX = -screenTextX;
          screenTextY = -screenTextY;
        }
      }
      else {
        if(m_textPoint == DimLineTextPoint.Centre) {
          // Centre text is pushed a further stub away from the line when it is AlongLine, or
          // Inline with a line shorter than the text.
          if(m_textDirection == DimLineTextDirection.AlongLine || (m_textDirection == DimLineTextDirection.Inline && m_textPoint == DimLineTextPoint.Centre && screenMidWidth < m_textPixelBox.Width)) {
            if(m_standoff>0.0f) {
              screenTextY += LineStubSize*m_textPixelBox.Height;
            }
            else {
              screenTextY -= LineStubSize*m_textPixelBox.Height;
            }
          }
        }
        else {
          // Example: half width 50, text height 10 and text width 40 give 50 + 6 + 20 = 76 pixels
          // from the centre.
          screenTextX = screenMidWidth + LineStubSize*m_textPixelBox.Height + 0.5f*m_textPixelBox.Width;
          if(m_textPoint == DimLineTextPoint.Start) {
            screenTextX *= -1.0f;
          }
        }

        // Sort our reversed rotations
        quad = (Quadrant)Geom.QuadrantForDegree(screenRotation);
        // Turning a leftward line by 180 degrees keeps the text upright; negating every local
        // offset keeps the line and text in the same screen place.
        if((quad & Quadrant.X_Neg)==Quadrant.X_Neg) {
          screenRotation += 180.0f;
          screenTextX = -screenTextX;
          screenTextY = -screenTextY;
          screenMidWidth = -screenMidWidth;
          screenTextTranslationY = -screenTextTranslationY;
        }
      }
      // Position and rotate the graphics
      drawParam.Graphics.TranslateTransform(screenCentre.X,screenCentre.Y);

      // Prepend makes the rotation act in the local frame before the translation to the screen
      // centre.
      drawParam.Graphics.RotateTransform(screenRotation,System.Drawing.Drawing2D.MatrixOrder.Prepend);

      PointF lineEnd1 = new PointF(-screenMidWidth,screenTextTranslationY);
      PointF lineEnd2 = new PointF(screenMidWidth,screenTextTranslationY);

      // Draw the extension lines, if present
      if(m_extensionLinePenId!=-1) {
        Pen extensionLinePen = drawParam.Drawing.GetPen(m_extensionLinePenId);

        if(extensionLinePen!=null) {
          // Extension lines run from the measured points on the local X axis out to the offset
          // line.
          PointF pt = new PointF(-screenMidWidth,0);

          drawParam.Graphics.DrawLine(extensionLinePen,pt,lineEnd1);


          pt.X = screenMidWidth;

          drawParam.Graphics.DrawLine(extensionLinePen,pt,lineEnd2);
        }
      }
	    
      // Draw the dim line
      drawParam.Graphics.DrawLine(pen,lineEnd1,lineEnd2);

      // Draw the end line strokes
      DrawLineStrokes(drawParam.Graphics,pen,screenMidWidth,screenTextTranslationY);

      // The dimension line is drawn before this extra turn, so only the text is turned.
      if(useRotatingTextTranslation == true) {
        drawParam.Graphics.RotateTransform(screenTextTranslationRotation,System.Drawing.Drawing2D.MatrixOrder.Prepend);
      }

      // Draw the text
      PointF point = new PointF(screenTextX,screenTextY);
      RectangleF backBox = m_textPixelBox;
      backBox.Offset(point);

      // The background box hides the line and extension strokes beneath the text.
      drawParam.Graphics.FillRectangle(drawParam.Drawing.BackgroundBrush,backBox);
      drawParam.Graphics.DrawString(m_text,font,brush,point,drawParam.Drawing.RotatedStringFormat);
    }

    void DrawLineStrokes(Graphics graphics,Pen linePen,float lineX,float lineY)
    {
      if(m_endStyle == DimLineEndStyle.Simple) {
        return;
      }
      Pen stemPen = linePen;
      // A pen with caps such as arrows is swapped for a plain pen of the same colour and width, so
      // the short end strokes carry no caps.
      if(stemPen.EndCap!=LineCap.NoAnchor || stemPen.StartCap!=LineCap.NoAnchor) {
        stemPen = new Pen(linePen.Color,linePen.Width);
      }

      PointF pt1,pt2;
      pt1 = new PointF();
      pt2 = new PointF();
      
      // strokeLen is half a stroke; each stroke runs from -strokeLen to +strokeLen about the line
      // end.
      float strokeLen = m_textPixelBox.Height*0.4f;

      switch(m_endStyle) {
        case DimLineEndStyle.Bar:
          pt1.X = pt2.X = lineX;
          pt1.Y = lineY + strokeLen;
          pt2.Y = lineY - strokeLen;
          break;

        case DimLineEndStyle.Stroke:
          // Factors 0.5 and 0.87 tilt the stroke about 60 degrees from the line; BackStroke leans
          // the opposite way.
          pt1.X = lineX + strokeLen*0.5f;
          pt1.Y = lineY - strokeLen*0.87f;
          pt2.X = lineX - strokeLen*0.5f;
          pt2.Y = lineY + strokeLen*0.87f;
          break;

        case DimLineEndStyle.BackStroke:
          pt1.X = lineX - strokeLen*0.5f;
          pt1.Y = lineY + strokeLen*0.87f;
          pt2.X = lineX + strokeLen*0.5f;
          pt2.Y = lineY - strokeLen*0.87f;
          break;
      }

      graphics.DrawLine(stemPen,pt1,pt2);

      // Shifting by 2*lineX moves the stroke from +lineX to -lineX, keeping the same slant at the
      // other end.
      pt1.X -= 2.0f*lineX;
      pt2.X -= 2.0f*lineX;
    
      graphics.DrawLine(stemPen,pt1,pt2);
    }

    internal override bool IsPointOnShape(FindItemParameters param)
    {
      // Point hits never find a dimension line.
      return false;
    }

    internal override void DoInPolyTest(FindItemsInPolyParameters param)
    {
    }

    internal override RectangleF GetRotatedBoundRect(Matrix mat)
    {
      // Temp.pt2 is a shared buffer; only start and end are transformed, so the standoff line and
      // text are left out of the bound.
      Temp.pt2[0] = m_start;
      Temp.pt2[1] = m_end;

      mat.TransformPoints(Temp.pt2);

      return Geom.MakeBoundRect(Temp.pt2);
    }
  }
}
