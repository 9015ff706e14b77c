/*
 * Draws custom outlines for the asymmetric I, the two crane rail shapes, the ellipse, the rounded
 * rectangle, the trapezium and the U shape. Import picks the builder from the instance's class.
 * Each builder reads the attributes it needs through the session's length units, joins polylines
 * and arcs into one closed curve and stores it as the single shape that GetShapes returns.
 * Sections for these profiles come from the base class, which builds a custom section from that
 * shape. Corner arcs are added only when their radius is above zero, except in the rounded
 * rectangle.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Structural.Ism.Api;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.ApiImp;
using System.Collections.Generic;

namespace Bentley.Structural.Ism.IfcIO
{
  partial class ImpProfile
    {
      #region class IfcParameterizedCustomProfileDef
      class IfcParameterizedCustomProfileDef : IfcProfileDef
        {
        private ImpUnits m_units;
        private IECInstance m_profileDef;
        /// <summary>
        /// The only shape of this profile; each Set method replaces it, and it stays null if none
        /// has run.
        /// </summary>
        ProfileShape m_shape;

        public IfcParameterizedCustomProfileDef (IECInstance profileDef, ImportSession session, ImpPlacement placement, double precision)
          : base (profileDef, session, placement, precision)
          {
          m_profileDef = profileDef;
          m_units = session.Units;
          }

        /// <summary>
        /// The first matching class test wins, and each branch builds the object and then its
        /// outline. A class that passes none of the seven tests gives null, which
        /// IfcProfileDef.Import then logs as not implemented.
        /// </summary>
        public static new IfcParameterizedCustomProfileDef Import (IECInstance profileDef, ImportSession session, ImpPlacement placement, double precision)
          {
          IfcParameterizedCustomProfileDef def = null;

          if (IfcSchema.isa(profileDef, "IfcAsymmetricIShapeProfileDef", true))
            {
            def = new IfcParameterizedCustomProfileDef (profileDef, session, placement, precision);
            def.SetAsymmetricIShape ();
            }
          else if (IfcSchema.isa(profileDef, "IfcCraneRailAShapeProfileDef", true))
            {
            def = new IfcParameterizedCustomProfileDef (profileDef, session, placement, precision);
            def.SetCraneRailAShape ();
            }
          else if (IfcSchema.isa(profileDef, "IfcCraneRailFShapeProfileDef", true))
            {
            def = new IfcParameterizedCustomProfileDef (profileDef, session, placement, precision);
            def.SetCraneRailFShape ();
            }
          else if (IfcSchema.isa(profileDef, "IfcEllipseProfileDef", true))
            {
            def = new IfcParameterizedCustomProfileDef (profileDef, session, placement, precision);
            def.SetElipse ();
            }
          else if (IfcSchema.isa(profileDef, "IfcRoundedRectangleProfileDef", true))
            {
            def = new IfcParameterizedCustomProfileDef (profileDef, session, placement, precision);
            def.SetRoundedRectangle ();
            }
          else if (IfcSchema.isa(profileDef, "IfcTrapeziumProfileDef", true))
            {
            def = new IfcParameterizedCustomProfileDef (profileDef, session, placement, precision);
            def.SetTrapezium ();
            }
          else if (IfcSchema.isa(profileDef, "IfcUShapeProfileDef", true))
            {
            def = new IfcParameterizedCustomProfileDef (profileDef, session, placement, precision);
            def.SetUShape ();
            }

          return def;
          }

        /// <summary>
        /// SetPosition looks up the position relation through ProfileDef, so this override lets it
        /// find the imported instance.
        /// </summary>
        public override IECInstance ProfileDef { get { return m_profileDef; } }

        public override void GetShapes (List<ProfileShape> shapes)
          {
          // Appends the stored shape without clearing the list.
          shapes.Add (m_shape);
          }

        #region Ifc2x3r2 custom0
        /// <summary>
        /// Draws a U whose web lies on the negative X side and whose flanges open towards positive
        /// X, as one chain in this order: outer back, top-right edge arc, top flange inner face,
        /// fillet, web inner face, fillet, bottom flange inner face and bottom-right edge arc.
        /// </summary>
        public void SetUShape ()
          {
          // 1. Member
          double flgThickness = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("FlangeThickness"));
          double depth = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("Depth"));                    // Mandatory
          double flgWidth = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("FlangeWidth"));          // Mandatory
          double edgeRadius = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("EdgeRadius"));          // Optional
          double filletRadius = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("FilletRadius"));      // Optional
          double webThickness = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("WebThickness"));      // Mandatory
          // FlangeSlope goes through the same Length conversion as the dimensions.
          double flgSlope = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("FlangeSlope"));

          // 2. Member
          // flangeWidth/flangeSlopeX = halfWidth - webThickness - filletRadius - edgeRadius
          //  describes the horizontal length of the flange, and
          // flangeSlopeY = halfWidth /2 - webThickness - filletRadius
          double flgSlopeDim = 0.0;
          // With a FlangeSlope of 0 or less, flgSlopeDim stays 0 and the flange inner faces are
          // level.
          if (flgSlope > 0.0)
            {
            double horzFlgLength = flgWidth - webThickness - filletRadius - edgeRadius;
            double horzHalfWidth = flgWidth / 2.0 - webThickness - filletRadius;
            // Example: FlangeWidth 100, WebThickness 10, FilletRadius 5, EdgeRadius 5 and
            // FlangeSlope 0.1 give 80 and 35, so flgSlopeDim = 0.1 * 80 / 35, about 0.229.
            flgSlopeDim = flgSlope * horzFlgLength / horzHalfWidth;
            }

          var shape = new List<IsmCurve2D>();

          // <<Outline>>
          IsmPoint2D[] pts = new IsmPoint2D []
            {
            new IsmPoint2D (flgWidth / 2.0, -depth / 2.0),
            new IsmPoint2D (-flgWidth / 2.0, -depth / 2.0),
            new IsmPoint2D (-flgWidth / 2.0, +depth / 2.0),
            new IsmPoint2D (flgWidth / 2.0, +depth / 2.0),
            };
          // Outer back of the U: with FlangeWidth 100 and Depth 200 the points are (50,-100),
          // (-50,-100), (-50,100), (50,100).
          shape.Add (new IsmPolyline2D (pts, IsmPolylineCreationFlags.None));     // <10 -- 9>

            // <9 -- 8>
          if (edgeRadius > 0.0)
            shape.Add (new IsmCircularArc2D (
              flgWidth / 2.0 - edgeRadius, depth / 2.0,
            edgeRadius, 0.0, -2.0 * Math.PI * 0.25));

          // <<middle strip>>
          IsmPoint2D [] pts2 = new IsmPoint2D []
            {
            new IsmPoint2D (flgWidth / 2.0 - edgeRadius,            depth / 2.0 - edgeRadius), 
            new IsmPoint2D (-flgWidth / 2.0 + webThickness + filletRadius, depth / 2.0 - flgSlopeDim - edgeRadius),                 
            };
          // Top flange inner face, from near the flange tip to where the fillet starts, dropped at
          // the web end by flgSlopeDim. With the numbers above and Depth 200 it runs from (45, 95)
          // to (-35, about 94.77).
          shape.Add (new IsmPolyline2D (pts2, IsmPolylineCreationFlags.None));    // <8 --7>

            // <7 -- 6>
            if (filletRadius > 0.0)
            shape.Add (new IsmCircularArc2D (-flgWidth / 2.0 + webThickness + filletRadius, depth / 2.0 - flgSlopeDim - edgeRadius - filletRadius, filletRadius, 2.0 * Math.PI * 0.25, 2.0 * Math.PI * 0.25));

          IsmPoint2D [] pts3 = new IsmPoint2D []
            {
            new IsmPoint2D (-flgWidth / 2.0 + webThickness,                depth /2.0 - flgSlopeDim - filletRadius),
            new IsmPoint2D (-flgWidth / 2.0 + webThickness,                -depth /2.0 + flgSlopeDim + filletRadius),
            };
          // Web inner face at x = -FlangeWidth/2 + WebThickness, which is -40 in the example,
          // running down between the two fillets.
          shape.Add (new IsmPolyline2D (pts3, IsmPolylineCreationFlags.None));    // <6 --5>

            // <5 -- 4>
            if (filletRadius > 0.0)
            shape.Add (new IsmCircularArc2D (-flgWidth / 2.0 + webThickness + filletRadius, -depth / 2.0 + edgeRadius + filletRadius + flgSlopeDim, filletRadius, Math.PI, 2.0 * Math.PI * 0.25));

          // <<bottom part>>                                                              
          IsmPoint2D [] pts4 = new IsmPoint2D []
          {
            new IsmPoint2D (-flgWidth / 2.0 + webThickness + filletRadius,    -depth / 2.0 + edgeRadius + flgSlopeDim), 
            new IsmPoint2D (flgWidth / 2.0 - edgeRadius,                     -depth / 2.0 + edgeRadius), 
          };
          // Bottom flange inner face, mirroring the top one, from the lower fillet out to near the
          // flange tip.
          shape.Add (new IsmPolyline2D (pts4, IsmPolylineCreationFlags.None));    // <4 -- 3>

            // <3 -- 10>
            if (edgeRadius > 0.0)
              shape.Add (new IsmCircularArc2D (flgWidth / 2.0 - edgeRadius, -depth / 2.0,
              edgeRadius, 2.0 * Math.PI * 0.25, -2.0 * Math.PI * 0.25));

          // The pieces enter the chain in the order they were added, so that order is the walk
          // around the outline.
          IsmCurveChain2D crv = new IsmCurveChain2D (shape.ToArray ());
                     
        m_shape = new ProfileShape (Session);
          // Replaces any shape set before.
          m_shape.SetPerimeter (crv);
          }
        

        /// <summary>
        /// Draws the trapezium as one closed polyline: the bottom edge is centred on the origin,
        /// and the top edge is placed from the bottom-left corner by TopXOffset.
        /// </summary>
        public void SetTrapezium ()
          {
          double topXOffset = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("TopXOffset"));   
          double topXDim = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("TopXDim"));           
          double yDim = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("YDim"));                
          double bottomXDim = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("BottomXDim"));

          // Example: BottomXDim 100, TopXDim 60, TopXOffset 20 and YDim 50 give (-50,-25),
          // (-30,25), (30,25), (50,-25) and back to (-50,-25). A different offset moves the top
          // edge sideways.
          IsmPoint2D [] pts = new IsmPoint2D[]
            {
            new IsmPoint2D (-bottomXDim/ 2.0, -yDim/2), new IsmPoint2D (-bottomXDim/2 + topXOffset, +yDim/2),
            new IsmPoint2D (-bottomXDim/2 + topXOffset + topXDim, +yDim/2),
            new IsmPoint2D (bottomXDim/ 2.0, -yDim/2),
            new IsmPoint2D (-bottomXDim/2.0, -yDim/2), // Need to close profile
            };

          // Unlike the other builders, this perimeter is a single polyline rather than a curve
          // chain.
          IsmPolyline2D plyLine = new IsmPolyline2D (pts, IsmPolylineCreationFlags.None);
          m_shape = new ProfileShape (Session);
          m_shape.SetPerimeter (plyLine);
          }

        /// <summary>
        /// Draws the rounded rectangle clockwise from the top side; each straight side is followed
        /// by the corner arc that joins it to the next side.
        /// </summary>
        public void SetRoundedRectangle ()
          { 
          // Radius - 
          // 0 < radius < dim.X/2 (0 < radius < dim.Y/2)

          double xDim = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("XDim"));
          double yDim = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("YDim"));
          // RoundingRadius is read with 0.0 as a second argument, unlike the two dimensions.
          double radius = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("RoundingRadius"), 0.0);

          var shape = new List<IsmCurve2D>();

          // Example with XDim 100, YDim 60 and radius 10: the top side runs from (-40, 30) to (40,
          // 30).
          IsmPoint2D [] pts = new IsmPoint2D []
        {
            new IsmPoint2D (-xDim/2.0 + radius,  yDim/2.0),
            new IsmPoint2D (+xDim/2.0 - radius,  yDim/2.0),
        };
          shape.Add (new IsmPolyline2D (pts, IsmPolylineCreationFlags.None));

            // Top-right corner, centred at (40, 20) in the example.
            shape.Add (new IsmCircularArc2D (xDim / 2.0 - radius, yDim / 2.0 - radius, radius, 2.0 * Math.PI * 0.25, -2.0 * Math.PI * 0.25));

          IsmPoint2D [] pts1 = new IsmPoint2D []
        {
            new IsmPoint2D (xDim/2.0,  yDim/2.0 - radius),
            new IsmPoint2D (xDim/2.0,  -yDim/2.0 + radius),
        };
          // Right side, from (50, 20) down to (50, -20) in the example.
          shape.Add (new IsmPolyline2D (pts1, IsmPolylineCreationFlags.None));

            // Bottom-right corner, centred at (40, -20).
            shape.Add (new IsmCircularArc2D (xDim / 2.0 - radius, -yDim / 2.0 + radius, radius, 0.0, -2.0 * Math.PI * 0.25));

          IsmPoint2D [] pts2 = new IsmPoint2D []
        {
            new IsmPoint2D (xDim/2.0 - radius,   -yDim/2.0),
            new IsmPoint2D (-xDim/2.0 + radius,  -yDim/2.0)
        };
          // Bottom side, from (40, -30) to (-40, -30).
          shape.Add (new IsmPolyline2D (pts2, IsmPolylineCreationFlags.None));

          // Bottom-left corner, centred at (-40, -20).
          shape.Add (new IsmCircularArc2D (-xDim / 2.0 + radius, -yDim / 2.0 + radius, radius, -2.0 * Math.PI * 0.25, -2.0 * Math.PI * 0.25));

          IsmPoint2D [] pts3 = new IsmPoint2D []
        {
            new IsmPoint2D (-xDim/2.0,  -yDim/2.0 + radius),
            new IsmPoint2D (-xDim/2.0,  yDim/2.0 - radius),
        };
          // Left side, from (-50, -20) up to (-50, 20).
          shape.Add (new IsmPolyline2D (pts3, IsmPolylineCreationFlags.None));

          // Top-left corner, centred at (-40, 20), leading back to the start of the top side.
          shape.Add (new IsmCircularArc2D (-xDim / 2.0 + radius, yDim / 2.0 - radius, radius, 4.0 * Math.PI * 0.25, -2.0 * Math.PI * 0.25));

          // The four corner arcs are added whatever the radius, so with a radius of 0 the chain
          // still holds four arcs of zero radius.
          IsmCurveChain2D crv = new IsmCurveChain2D (shape.ToArray ());
          m_shape = new ProfileShape (Session);
          m_shape.SetPerimeter (crv);
          }

        /// <summary>
        /// Draws the ellipse as one elliptical arc centred on the origin, with SemiAxis1 and
        /// SemiAxis2 as its two semi-axes.
        /// </summary>
        public void SetElipse ()
          {
          double semiAxis1 = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("SemiAxis1"));
          double semiAxis2 = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("SemiAxis2"));

          // The angle arguments evaluate to 0 and 2π, a full turn, so the arc closes on itself.
          IsmEllipticalArc2D crv = new IsmEllipticalArc2D (0, 0, semiAxis1, semiAxis2, 0.0 * 2.0 * Math.PI, 1.0 * 2.0 * Math.PI);
          m_shape = new ProfileShape (Session);
          m_shape.SetPerimeter (crv);
          }

        #endregion

        #region 2x3 C relative
        /// <summary>
        /// Draws the F-shaped crane rail, symmetric about the Y axis and centred vertically on the
        /// origin. The chain runs: top edge, rounded top-right corner, then one polyline down the
        /// right head side, web and base, across the bottom and up the mirrored left side, then the
        /// rounded top-left corner.
        /// </summary>
        public void SetCraneRailFShape ()
          {
          // 1. Member
          double headWidth = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("HeadWidth"));                  // Mandatory
          double webThickness = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("WebThickness"));             // Mandatory
          double radius = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("Radius"));                          // Optional
          double baseDepth1 = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("BaseDepth1"));                 // Mandatory
          double baseDepth2 = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("BaseDepth2"));                 // Mandatory
          double overallHeight = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("OverallHeight"));           // Mandatory
          double headDepth2 = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("HeadDepth2"));                 // Mandatory
          // HeadWidth sets both the head width and the base width in this shape.
          double headDepth3 = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("HeadDepth3"));                 // Mandatory

          // <<Outline>>
          var shape = new List<IsmCurve2D>();

          // Top edge between the two corner arcs; with OverallHeight 100, HeadWidth 60 and Radius
          // 5 it runs from (-25, 50) to (25, 50).
          IsmPoint2D[] pts = new IsmPoint2D[]
            {
            new IsmPoint2D (-headWidth / 2.0 + radius, overallHeight /2.0),
            new IsmPoint2D (+headWidth / 2.0 - radius, overallHeight /2.0),
            };

          shape.Add (new IsmPolyline2D (pts, IsmPolylineCreationFlags.None));   // <14 -- 13>

            if (radius > 0.0)
            shape.Add (new IsmCircularArc2D (headWidth / 2.0 - radius, overallHeight / 2.0 - radius, radius, 2.0 * Math.PI * 0.25, -2.0 * Math.PI * 0.25));   // <13 -- 12>
          // <<Side head profile>>
          IsmPoint2D[] pts1 = new IsmPoint2D[]
            {
            new IsmPoint2D (headWidth / 2.0,  overallHeight / 2.0 - radius),
            new IsmPoint2D (headWidth / 2.0, overallHeight / 2.0 - headDepth3),
            new IsmPoint2D (webThickness / 2.0,  overallHeight / 2.0 - headDepth2),
            new IsmPoint2D (webThickness / 2.0,  -overallHeight / 2.0 + baseDepth2),
            new IsmPoint2D (headWidth / 2.0,  -overallHeight / 2.0 + baseDepth1),
            new IsmPoint2D (headWidth / 2.0,  -overallHeight / 2.0),
            new IsmPoint2D (-headWidth / 2.0,  -overallHeight / 2.0),
            new IsmPoint2D (-headWidth / 2.0,  -overallHeight / 2.0 + baseDepth1),
            new IsmPoint2D (-webThickness / 2.0,  -overallHeight / 2.0 + baseDepth2),
            new IsmPoint2D (-webThickness / 2.0,  overallHeight / 2.0 - headDepth2),
            new IsmPoint2D (-headWidth / 2.0,  overallHeight / 2.0 - headDepth3),
            new IsmPoint2D (-headWidth / 2.0,  overallHeight / 2.0 - radius),
            };
          // Walks down the right side and then up the left side. Example, adding WebThickness 20,
          // HeadDepth2 30, HeadDepth3 20, BaseDepth1 15 and BaseDepth2 25: (30,45), (30,30),
          // (10,20), (10,-25), (30,-35), (30,-50), (-30,-50), then back up the left side in mirror
          // image.
          shape.Add (new IsmPolyline2D (pts1, IsmPolylineCreationFlags.None));

            // <6 -- 5>
            if (radius > 0.0)
            shape.Add (new IsmCircularArc2D (-headWidth / 2.0 + radius, overallHeight / 2.0 - radius, radius, Math.PI, -2.0 * Math.PI * 0.25));

          // Only the two top corners of the head are rounded; every other corner of the outline is
          // sharp.
          IsmCurveChain2D crv = new IsmCurveChain2D (shape.ToArray ());

          m_shape = new ProfileShape (Session);
          m_shape.SetPerimeter (crv);
          }

        /// <summary>
        /// Draws the A-shaped crane rail in the same way as the F shape, but its base widens in two
        /// steps, first to BaseWidth4 and then to BaseWidth2, instead of reusing HeadWidth.
        /// </summary>
        public void SetCraneRailAShape ()
          {
          // 1. Member
          double headWidth = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("HeadWidth"));                 // Mandatory
          double radius = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("Radius"));                         // Optional
          double baseWidth2 = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("BaseWidth2"));                 // Mandatory
          double baseWidth4 = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("BaseWidth4"));                 // Mandatory
          double webThickness = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("WebThickness"));             // Mandatory
          double baseDepth2 = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("BaseDepth2"));                 // Mandatory
          double baseDepth3 = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("BaseDepth3"));                 // Mandatory
          double baseDepth1 = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("BaseDepth1"));                 // Mandatory
          double overallHeight = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("OverallHeight"));           // Mandatory
          double headDepth2 = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("HeadDepth2"));                 // Mandatory
          double headDepth3 = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("HeadDepth3"));                 // Mandatory

          var shape = new List<IsmCurve2D>();

          // <<Outline>>
          IsmPoint2D [] pts = new IsmPoint2D []
            {
            new IsmPoint2D (-headWidth/2.0 + radius, overallHeight/2.0),
            new IsmPoint2D ( headWidth/2.0 - radius, overallHeight/2.0),
          };
          shape.Add (new IsmPolyline2D (pts, IsmPolylineCreationFlags.None));   // <11 -- 10>

            if (radius > 0.0)
            shape.Add (new IsmCircularArc2D (headWidth / 2.0 - radius, overallHeight / 2.0 - radius, radius, 2.0 * Math.PI * 0.25, -2.0 * Math.PI * 0.25)); // <10 -- 9>
                                                                                                                                                          // <<Side head profile>>
          IsmPoint2D [] pts1 = new IsmPoint2D []
            {
            new IsmPoint2D (headWidth /2.0,       overallHeight/2.0-radius),
            new IsmPoint2D (headWidth /2.0,       overallHeight/2.0-headDepth3),
            new IsmPoint2D (webThickness/2.0,     overallHeight/2.0-headDepth2),
            new IsmPoint2D (webThickness/2.0,     -overallHeight/2.0 + baseDepth2),
            new IsmPoint2D (baseWidth4/2.0,       -overallHeight/2.0 + baseDepth3),
            new IsmPoint2D (baseWidth2/2.0,       -overallHeight/2.0 + baseDepth1),
            new IsmPoint2D (baseWidth2/2.0,       -overallHeight/2.0),
            new IsmPoint2D (-baseWidth2/2.0,      -overallHeight/2.0),
            new IsmPoint2D (-baseWidth2/2.0,      -overallHeight/2.0 + baseDepth1),
            new IsmPoint2D (-baseWidth4/2.0,      -overallHeight/2.0 + baseDepth3),
            new IsmPoint2D (-webThickness/2.0,    -overallHeight/2.0 + baseDepth2),
            new IsmPoint2D (-webThickness/2.0,    overallHeight/2.0 - headDepth2),
            new IsmPoint2D (-headWidth /2.0,      overallHeight/2.0 - headDepth3),
            new IsmPoint2D (-headWidth/2.0,   overallHeight/2.0-radius),
            };
          // Going down the right side, the base points are the web foot at BaseDepth2, BaseWidth4
          // at BaseDepth3 and BaseWidth2 at BaseDepth1. Example with OverallHeight 100,
          // WebThickness 20, BaseDepth2 30, BaseWidth4 80, BaseDepth3 20, BaseWidth2 120 and
          // BaseDepth1 10: (10,-20), (40,-30), (60,-40), then (60,-50).
          shape.Add (new IsmPolyline2D (pts1, IsmPolylineCreationFlags.None));

            // <0 --11>
            if (radius > 0.0)
            shape.Add (new IsmCircularArc2D (-headWidth / 2.0 + radius, overallHeight / 2.0 - radius, radius, Math.PI, -2.0 * Math.PI * 0.25));

          // As in the F shape, only the two top corners of the head are rounded.
          IsmCurveChain2D crv = new IsmCurveChain2D (shape.ToArray ());
          m_shape = new ProfileShape (Session);
          m_shape.SetPerimeter (crv);
          }
        #endregion

        #region 2x3 M relative
        public void SetAsymmetricIShape ()
          {
          // 1. Member
          double topFlangeWidth = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("TopFlangeWidth"));             // Optional
          double topFlangeThickness = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("TopFlangeThickness"));     // Optional
          double topFlangeFilletRadius = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("TopFlangeFilletRadius")); // Optional 
          double webThickness = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("WebThickness"));                  // Mandatory
          double filletRadius = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("FilletRadius"));             // Optional
          double flangeThickness = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("FlangeThickness"));            // Mandatory
          double overallWidth = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("OverallWidth"));              // Mandatory
          double overallDepth = m_units.Length(((IECValueContainer)m_profileDef).GetPropertyValue("OverallDepth"));              // Mandatory
         
          // A top flange thickness or width of 0 falls back to the bottom flange value. With
          // FlangeThickness 15 and OverallWidth 200, and both top values read as 0, the top flange
          // is 15 thick and 200 wide.
          if (topFlangeThickness == 0)
            topFlangeThickness = flangeThickness;
          if (topFlangeWidth == 0)
            topFlangeWidth = overallWidth;

          var shape = new List<IsmCurve2D>();
          // <<Outline>>
          IsmPoint2D [] pts = new IsmPoint2D []
            {
            new IsmPoint2D (-webThickness/2.0 - topFlangeFilletRadius, overallDepth/2.0 - topFlangeThickness),    
            new IsmPoint2D (-topFlangeWidth/2.0,                         overallDepth/2.0 - topFlangeThickness),    // Point 1
            new IsmPoint2D (-topFlangeWidth/2.0,                         overallDepth/2.0),    // Point 0
            new IsmPoint2D (topFlangeWidth/2.0,                        overallDepth/2.0),    // Point 9
            new IsmPoint2D (topFlangeWidth/2.0,                        overallDepth/2.0 - topFlangeThickness),    // Point 8
            new IsmPoint2D (topFlangeFilletRadius + webThickness/2.0,  overallDepth/2.0 - topFlangeThickness),    // Point 7
            };
          // Starts under the top flange at the left fillet, goes out to the left tip, across the
          // top and back under the right side to the right fillet. With OverallDepth 300,
          // WebThickness 10, a top flange 200 by 15 and TopFlangeFilletRadius 0, the points are
          // (-5,135), (-100,135), (-100,150), (100,150), (100,135), (5,135).
          shape.Add (new IsmPolyline2D (pts, IsmPolylineCreationFlags.None));    // <1 -- 0 -- 9 -- 8 -- 7>

            // <7 -- 6>
            if (topFlangeFilletRadius > 0.0)
              shape.Add (new IsmCircularArc2D (
                topFlangeFilletRadius + webThickness / 2.0,
                overallDepth / 2.0 - topFlangeThickness - topFlangeFilletRadius,
                topFlangeFilletRadius, 2.0 * Math.PI * 0.25, 2.0 * Math.PI * 0.25));

          IsmPoint2D [] pts1 = new IsmPoint2D []
            {
            new IsmPoint2D (webThickness/2.0,                       overallDepth/2.0 - topFlangeThickness - topFlangeFilletRadius), // Point 6
            new IsmPoint2D (webThickness/2.0,                       -overallDepth/2.0 + flangeThickness + filletRadius),   // Point 5
            };
          // Right web face, from the top flange fillet down to the bottom fillet; with
          // FilletRadius 12 and the numbers above it runs from (5,135) to (5,-123).
          shape.Add (new IsmPolyline2D (pts1, IsmPolylineCreationFlags.None));   // <6 -- 5>

            // <5 -- 4>
            if (filletRadius > 0.0)
              shape.Add (new IsmCircularArc2D (
                webThickness / 2.0 + filletRadius,
                -overallDepth / 2.0 + flangeThickness + filletRadius,
                filletRadius, Math.PI, 2.0 * Math.PI * 0.25));

          IsmPoint2D [] pts2 = new IsmPoint2D []
            {
            new IsmPoint2D (webThickness/2.0 + filletRadius,        -overallDepth/2.0 + flangeThickness),                  // Point 4
            new IsmPoint2D (overallWidth/2.0,                      -overallDepth/2.0 + flangeThickness),                  // Point 3
            new IsmPoint2D (overallWidth/2.0,                      -overallDepth/2.0),                            // Point 2
            new IsmPoint2D (-overallWidth/2.0,                     -overallDepth/2.0),                            // Point 1
            new IsmPoint2D (-overallWidth/2.0,                     -overallDepth/2.0 + flangeThickness),                  // Point 0
            new IsmPoint2D (-webThickness/2.0 - filletRadius,      -overallDepth/2.0 + flangeThickness),
          };
          // Bottom flange, from the right fillet out to the tip, down, across the full
          // OverallWidth and back to the left fillet. With FilletRadius 12 it starts at (17,-135)
          // and ends at (-17,-135).
          shape.Add (new IsmPolyline2D (pts2, IsmPolylineCreationFlags.None));

            // <0 -- 11>
            if (filletRadius > 0.0)
              shape.Add (new IsmCircularArc2D (
                -webThickness / 2.0 - filletRadius,
                -overallDepth / 2.0 + flangeThickness + filletRadius,
                filletRadius, -2.0 * Math.PI * 0.25, 2.0 * Math.PI * 0.25));


          IsmPoint2D [] pts3 = new IsmPoint2D []
            {
            new IsmPoint2D (-webThickness/2.0,                     -overallDepth/2.0 + flangeThickness + filletRadius),                   // Point 11
            new IsmPoint2D (-webThickness/2.0,                     overallDepth /2.0 - topFlangeFilletRadius - topFlangeThickness),     // Point 10 
            };
          // Left web face, walked upwards from (-5,-123) to (-5,135) in the example.
          shape.Add (new IsmPolyline2D (pts3, IsmPolylineCreationFlags.None));

            // <10 -- 1>
            if (topFlangeFilletRadius > 0.0)
              shape.Add (new IsmCircularArc2D (
                -webThickness / 2.0 - topFlangeFilletRadius,
                overallDepth / 2.0 - topFlangeThickness - topFlangeFilletRadius,
                topFlangeFilletRadius, 0.0, 2.0 * Math.PI * 0.25));

          // Fillet arcs are added only for radii above zero; with zero radii the polylines meet
          // end to end.
          IsmCurveChain2D crv = new IsmCurveChain2D (shape.ToArray ());

          m_shape = new ProfileShape (Session);
          m_shape.SetPerimeter (crv);
          }
        #endregion
        }
      #endregion
    }
  }
