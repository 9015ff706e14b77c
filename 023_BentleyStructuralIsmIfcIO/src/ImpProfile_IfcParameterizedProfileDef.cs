/*
 * Chooses a parametric section for the standard profile classes. Import tests the instance's class
 * against a fixed list, in order. On the first match it creates an IfcShapeProfileDef, gives it a
 * parametric section of the matching kind and fills that section's dimensions from the instance.
 * An instance that matches none of the tests gives null, so IfcProfileDef.Import goes on to the
 * composite and custom profile imports.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Structural.Ism.Api;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.IfcIO
{
  partial class ImpProfile
    {
      #region IfcParameterizedProfileDef
      abstract class IfcParameterizedProfileDef : IfcProfileDef
        {
        public static new IfcProfileDef Import (IECInstance profileDef, ImportSession session, ImpPlacement placement, double precision)
          {
          IfcShapeProfileDef def = null;

          // Schemas named IFC2x spell the I-shape class with a lower-case s, so the class name to
          // test is chosen from the schema name first.
          string sIfcIshapeProfileDef = profileDef.ClassDefinition.Schema.Name == "IFC2x" ? "IfcIshapeProfileDef" : "IfcIShapeProfileDef";
          // Asymmetric I-shapes are kept out of this branch so that they reach the custom import,
          // which draws their outline.
          if (IfcSchema.isa(profileDef, sIfcIshapeProfileDef, true) &&
            !IfcSchema.isa(profileDef, "IfcAsymmetricIShapeProfileDef", true))
            {
            def = new IfcShapeProfileDef (profileDef, session, placement, precision);
            // SetParametricSection has to come first, since the dimension call writes into the
            // section it creates; the section enters the ISM model here, at import time.
            def.SetParametricSection (null, IsmParametricShapeKind.I);
            def.SetIShapeDimensions ();
            }
          else if (IfcSchema.isa(profileDef, "IfcLShapeProfileDef", true))
            {
            def = new IfcShapeProfileDef (profileDef, session, placement, precision);
            def.SetParametricSection (null, IsmParametricShapeKind.L);
            def.SetLShapeDimensions ();
            }
          else if (IfcSchema.isa(profileDef, "IfcCircleHollowProfileDef", true))
            {
            // Hollow circles are tested before plain circles, so a hollow instance that would also
            // pass the circle test gets the hollow section.
            def = new IfcShapeProfileDef (profileDef, session, placement, precision);
            def.SetParametricSection (null, IsmParametricShapeKind.HollowCircle);
            def.SetHollowCircleDimensions ();
            }
          else if (IfcSchema.isa(profileDef, "IfcCShapeProfileDef", true))
            {
            def = new IfcShapeProfileDef (profileDef, session, placement, precision);
            // C shapes map to the rounded lipped C kind.
            def.SetParametricSection (null, IsmParametricShapeKind.RoundedLippedC);
            def.SetRoundedLippedCDimensions ();
            }
          else if (IfcSchema.isa(profileDef, "IfcCircleProfileDef", true))
            {
            def = new IfcShapeProfileDef (profileDef, session, placement, precision);
            def.SetParametricSection (null, IsmParametricShapeKind.SolidCircle);
            def.SetSolidCircleDimensions ();
            }
          else if (IfcSchema.isa(profileDef, "IfcRectangleHollowProfileDef", true))
            {
            def = new IfcShapeProfileDef (profileDef, session, placement, precision);
            // Tested ahead of the plain rectangle, so hollow rectangles are matched here first.
            def.SetParametricSection (null, IsmParametricShapeKind.RoundedHollowRectangle);
            def.SetRoundedHollowRectangleDimensions ();
            }
          else if (IfcSchema.isa(profileDef, "IfcTShapeProfileDef", true))
            {
            def = new IfcShapeProfileDef (profileDef, session, placement, precision);
            def.SetParametricSection (null, IsmParametricShapeKind.T);
            def.SetTShapeDimensions ();
            }
          else if (IfcSchema.isa(profileDef, "IfcZShapeProfileDef", true))
            {
            def = new IfcShapeProfileDef (profileDef, session, placement, precision);
            def.SetParametricSection (null, IsmParametricShapeKind.RoundedZ);
            def.SetRoundedZDimensions ();
            }
          else if (IfcSchema.isa(profileDef, "IfcRectangleProfileDef", true) &&
                  !IfcSchema.isa(profileDef, "IfcRoundedRectangleProfileDef", true))
            {
            // Rounded rectangles are kept out here and reach the custom import, which adds the
            // corner arcs.
            def = new IfcShapeProfileDef (profileDef, session, placement, precision);
            def.SetParametricSection (null, IsmParametricShapeKind.SolidRectangle);
            def.SetSolidRectangledimensions ();
            }

          return def;
          }

        protected IfcParameterizedProfileDef (IECInstance profileDef, ImportSession session, ImpPlacement placement, double precision)
          : base (profileDef, session, placement, precision)
          {}
        }
      #endregion
    }
  }
