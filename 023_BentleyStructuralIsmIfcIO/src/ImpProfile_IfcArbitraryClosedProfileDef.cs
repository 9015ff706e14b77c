/*
 * Imports a closed profile made of an outer curve, with any number of inner curves as holes. The
 * constructor creates the single ProfileShape. Import sets its perimeter from the outer curve
 * reference and adds one hole per inner curve, and GetShapes hands that shape back.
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
      #region Arbitrary
      class IfcArbitraryClosedProfileDef : IfcProfileDef
        {
        ProfileShape Shape;

        public static new IfcArbitraryClosedProfileDef Import (IECInstance profileDef, ImportSession session, ImpPlacement placement, double precision)
          {
          var me = new IfcArbitraryClosedProfileDef (profileDef, session, placement, precision);

          var outerCurve = session.IfcModel.RefMembers.GetSingle (profileDef, "IfcArbitraryClosedProfileDef_OuterCurve", true);
          // A missing outer curve is not logged; the shape is then left without SetPerimeter
          // having run.
          if (outerCurve != null)
            me.Shape.SetPerimeter (outerCurve, precision);

          var innerCurves = session.IfcModel.RefMembers.GetArray (profileDef, "IfcArbitraryProfileDefWithVoids_InnerCurves", true);

          foreach (var curve in innerCurves)
            me.Shape.AddHole (curve, precision);

          return me;
          }

        public IfcArbitraryClosedProfileDef (IECInstance profileDef, ImportSession session, ImpPlacement placement, double precision)
          : base (profileDef, session, placement, precision)
          {
          Shape = new ProfileShape (Session);
          }

        public override void GetShapes (System.Collections.Generic.List<ProfileShape> shapes)
          {
          // Appends without clearing the list, so a caller can gather the shapes of several
          // profiles in one list.
          shapes.Add (Shape);
          }
        }
      #endregion
    }
  }
