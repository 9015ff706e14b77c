/*
 * Represents a standard profile whose geometry comes from an ISM parametric section rather than
 * from drawn curves. SetParametricSection creates the section. One of the Set...Dimensions methods
 * then reads the instance's attributes, converts each through the session's length units and
 * passes them to the section. CreateSection returns that section, and GetShapes reads the
 * perimeter back from the section's shape, so SetParametricSection must run before any of these,
 * as the parameterized import ensures.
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
      #region class IfcShapeProfileDef
      class IfcShapeProfileDef : IfcProfileDef
        {
        IECInstance m_profileDef;
        /// <summary>
        /// Created in the ISM model by SetParametricSection; the dimension setters, CreateSection
        /// and GetShapes all work on it.
        /// </summary>
        IsmParametricSection m_section;
        private ImpUnits m_sessionUnits;

        public IfcShapeProfileDef (IECInstance profileDef, ImportSession session, ImpPlacement placement, double precision)
          : base (profileDef, session, placement, precision)
          {
          m_profileDef = profileDef;
          m_sessionUnits = session.Units;
          }

        /// <summary>
        /// Returns the instance so that SetPosition can look up its position relation.
        /// </summary>
        public override IECInstance ProfileDef { get { return m_profileDef; } }

        public void SetParametricSection (string id, IsmParametricShapeKind shapeKind)
          {
          m_section = Session.IsmModel.AddParametricSection (id, shapeKind);
          }


        public void SetHollowCircleDimensions ()
          {
          // Radius is doubled into a diameter, 50 becoming 100, while the wall thickness is passed
          // as read.
          m_section.SetHollowCircleDimensions (2.0 * m_sessionUnits.Length(m_profileDef["Radius"]), m_sessionUnits.Length(m_profileDef["WallThickness"]));
          }

        public void SetLShapeDimensions ()
          {
          m_section.SetLShapeDimensions (m_sessionUnits.Length(m_profileDef["Depth"]), m_sessionUnits.Length(m_profileDef["Width"]), m_sessionUnits.Length(m_profileDef["Thickness"]));
          }

        public void SetIShapeDimensions ()
          {
          // The section takes depth, flange thickness, width and web thickness, in that order.
          m_section.SetIShapeDimensions (m_sessionUnits.Length(m_profileDef["OverallDepth"]), m_sessionUnits.Length(m_profileDef["FlangeThickness"]), m_sessionUnits.Length(m_profileDef["OverallWidth"]), m_sessionUnits.Length(m_profileDef["WebThickness"]));
          }

        public void SetRoundedHollowRectangleDimensions ()
          {
          // YDim goes first and XDim second, as in the solid rectangle setter below.
          m_section.SetRoundedHollowRectangleDimensions (m_sessionUnits.Length(m_profileDef["YDim"]), m_sessionUnits.Length(m_profileDef["XDim"]), m_sessionUnits.Length(m_profileDef["WallThickness"]), m_sessionUnits.Length(m_profileDef["InnerFilletRadius"]));
          }

        public void SetRoundedLippedCDimensions ()
          {
          m_section.SetRoundedLippedCDimensions (m_sessionUnits.Length(m_profileDef["Depth"]), m_sessionUnits.Length(m_profileDef["Width"]), m_sessionUnits.Length(m_profileDef["Girth"]), m_sessionUnits.Length(m_profileDef["WallThickness"]), m_sessionUnits.Length(m_profileDef["InternalFilletRadius"]));
          }

        public void SetRoundedZDimensions ()
          {
          m_section.SetRoundedZDimensions (m_sessionUnits.Length(m_profileDef["Depth"]), m_sessionUnits.Length(m_profileDef["FlangeWidth"]), m_sessionUnits.Length(m_profileDef["WebThickness"]), m_sessionUnits.Length(m_profileDef["FilletRadius"]));
          }

        public void SetSolidCircleDimensions ()
          {
          m_section.SetSolidCircleDimensions (2.0 * m_sessionUnits.Length(m_profileDef["Radius"]));
          }

        public void SetSolidRectangledimensions ()
          {
          m_section.SetSolidRectangleDimensions (m_sessionUnits.Length(m_profileDef["YDim"]), m_sessionUnits.Length(m_profileDef["XDim"]));
          }

        public void SetTShapeDimensions ()
          {
          // The two web values are WebThickness plus and minus WebSlope, both read as lengths: a
          // thickness of 10 and a slope of 2 give 12 and 8.
          m_section.SetTShapeDimensions (m_sessionUnits.Length(m_profileDef["Depth"]), m_sessionUnits.Length(m_profileDef["FlangeThickness"]), m_sessionUnits.Length(m_profileDef["FlangeWidth"]), m_sessionUnits.Length(m_profileDef["WebThickness"]) + m_sessionUnits.Length(m_profileDef["WebSlope"]), m_sessionUnits.Length(m_profileDef["WebThickness"]) - m_sessionUnits.Length(m_profileDef["WebSlope"]));
          }

        protected override ImportSection.Data CreateSection (System.Collections.Generic.IEnumerable<ProfileShape> shapes)
          {
          // The section made at import is handed back with no offset.
          var result = new ImportSection.Data { Section = m_section, Offset = null };
          return result;
          }

        public override void GetShapes (System.Collections.Generic.List<ProfileShape> shapes)
          {
          var shape = new ProfileShape (Session);

          // The perimeter comes from surface 0 of the section's shape, so the outline follows the
          // dimensions set at import.
          var perim = m_section.Shape.Surface (0).Perimeter;
          shape.SetPerimeter (perim);
            shapes.Add (shape);
          }
        }
      #endregion
    }
  }
