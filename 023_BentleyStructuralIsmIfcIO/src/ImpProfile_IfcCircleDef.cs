/*
 * Defines the circle and rectangle profiles, each able to draw its outline and to make a matching
 * parametric section. The circle reads its radius from the instance, and for the hollow class also
 * its wall thickness; when built directly it gets both from SetRadius. Whether a wall thickness is
 * set decides between a solid and a hollow circle, in GetShapes as well as in CreateSection. The
 * rectangle reads its two dimensions, draws a four-point outline centred on the origin and makes a
 * solid rectangle section. Both sections are returned with no offset.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Structural.Ism.Api;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Geometry;
using System.Collections.Generic;

namespace Bentley.Structural.Ism.IfcIO
{
  partial class ImpProfile
  {
      #region class IfcCircleProfileDef -> IfcParameterizedProfileDef
      class IfcCircleProfileDef : IfcParameterizedProfileDef
        {
        double Radius;
        /// <summary>
        /// Null for a solid circle; a value makes GetShapes add an inner hole and makes
        /// CreateSection choose a hollow circle.
        /// </summary>
        double? WallThickness;

        public static new IfcCircleProfileDef Import (IECInstance profileDef, ImportSession session, ImpPlacement placement, double precision)
          {
          var profile = new IfcCircleProfileDef (profileDef, session, placement, precision);
          profile.Radius = session.Units.Length(((IECValueContainer)profileDef)["Radius"], 2.0);


          if (IfcSchema.isa(profileDef, "IfcCircleHollowProfileDef", true))
            {  
            profile.WallThickness = session.Units.Length(((IECValueContainer)profileDef)["WallThickness"], 0.0);
            }
          return profile;
          }

        public IfcCircleProfileDef (IECInstance profileDef, ImportSession session, ImpPlacement placement, double precision)
          : base (profileDef, session, placement, precision)
          { }

        public void SetRadius (double radius, double innerRadius)
          {
          Radius = radius;
          // The inner radius is kept only when it lies above the precision and below the outer
          // radius. Radius 50 with inner radius 40 gives a wall of 10, while an inner radius of 0
          // or 60 leaves WallThickness as it was, which is null on a new object.
          if (innerRadius > Precision && innerRadius < radius)
            WallThickness = radius - innerRadius;
          }

        public override void GetShapes (System.Collections.Generic.List<ProfileShape> shapes)
          {
          var shape = new ProfileShape (Session);
          // Centred on the origin, with angles from 0 to a full turn, so the arc closes on itself.
          var circ = new IsmCircularArc3D (
            new IsmPoint3D (0, 0, 0),
            Radius,
            new IsmPoint3D (1, 0, 0),
            new IsmPoint3D (0, 0, 1),
            0,
            Angle.TWOPI.Radians);
          shape.Perimiter = circ;
          if (WallThickness != null)
            {
            // The hole radius is Radius minus the wall, e.g. 50 - 10 = 40, with the same centre
            // and angles as the outline.
            var hole = new IsmCircularArc3D (
              new IsmPoint3D (0, 0, 0),
              Radius - WallThickness.Value,
              new IsmPoint3D (1, 0, 0),
              new IsmPoint3D (0, 0, 1),
              0,
              Angle.TWOPI.Radians);
            shape.AddHole (hole);
            }
          shapes.Add (shape);
          }

        protected override ImportSection.Data CreateSection (System.Collections.Generic.IEnumerable<ProfileShape> shapes)
          {
          IsmParametricSection section;

          if (WallThickness == null)
            {
            section = Session.IsmModel.AddParametricSection (null, IsmParametricShapeKind.SolidCircle);
            // The section is sized by diameter, so the radius is doubled: 50 becomes 100.
            section.SetSolidCircleDimensions (2.0 * Radius);
            }
          else
            {
            section = Session.IsmModel.AddParametricSection (null, IsmParametricShapeKind.HollowCircle);
            // Passes the outer diameter and the wall thickness itself, not the inner radius.
            section.SetHollowCircleDimensions (2.0 * Radius, WallThickness.Value);
            }

          return new ImportSection.Data { Section = section, Offset = null };
          }
        }
      #endregion
    #region IfcParameterizedProfileDef IfcRectangleProfileDef

      class IfcRectangleProfileDef : IfcParameterizedProfileDef
        {
        double XDim;
        double YDim;

        public static new IfcRectangleProfileDef Import (IECInstance profileDef, ImportSession session, ImpPlacement placement, double precision)
          {
          return new IfcRectangleProfileDef (profileDef, session, placement, precision)
            {
              XDim = session.Units.Length(((IECValueContainer)profileDef)["XDim"], 2.0),
              YDim = session.Units.Length(((IECValueContainer)profileDef)["YDim"], 4.0)
            };
          }

        protected IfcRectangleProfileDef (IECInstance profileDef, ImportSession session, ImpPlacement placement, double precision)
          : base (profileDef, session, placement, precision)
          {}

        public override void GetShapes (System.Collections.Generic.List<ProfileShape> shapes)
          {
          var p = new IsmPoint2D [4];
          // Corners go counter-clockwise from bottom-left around the origin: XDim 2 and YDim 4
          // give (-1,-2), (1,-2), (1,2), (-1,2).
          p [0] = new IsmPoint2D (-XDim / 2.0, -YDim / 2.0);
          p [1] = new IsmPoint2D (+XDim / 2.0, -YDim / 2.0);
          p [2] = new IsmPoint2D (+XDim / 2.0, +YDim / 2.0);
          p [3] = new IsmPoint2D (-XDim / 2.0, +YDim / 2.0);

          var shape = new ProfileShape (Session);
            shape.SetPerimeter (p);

            shapes.Add (shape);
          }

        protected override ImportSection.Data CreateSection (IEnumerable<ProfileShape> shapes)
          {
          var section = Session.IsmModel.AddParametricSection (null, IsmParametricShapeKind.SolidRectangle);
          // YDim is passed first and XDim second.
          section.SetSolidRectangleDimensions (YDim, XDim);

          return new ImportSection.Data { Section = section, Offset = null };
          }

        }
      #endregion
    }
  }
