/*
 * Imports a profile made of several sub-profiles and turns it into one built-up section. Import
 * brings in each referenced sub-profile with a fresh placement and keeps them in order, and
 * GetShapes appends every sub-profile's shapes to one list. CreateSection asks each sub-profile
 * for its own section through GetSection. Each constant section becomes a component of a new
 * built-up section; any other kind is logged and left out.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Structural.Ism.Api;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.ApiImp;
using System.Linq;
using Bentley.Geometry;
using System.Collections.Generic;

namespace Bentley.Structural.Ism.IfcIO
{
  partial class ImpProfile
  {
      #region class IfcCompositeProfileDef : IfcProfileDef
      class IfcCompositeProfileDef : IfcProfileDef
        {
        List<IfcProfileDef> Profiles = new List<IfcProfileDef> ();

        public static new IfcCompositeProfileDef Import (IECInstance profileDef, ImportSession session, ImpPlacement placement, double precision)
          {
          var me = new IfcCompositeProfileDef (profileDef, session, placement, precision);

          var profiles = session.IfcModel.RefMembers.GetArray (profileDef, "IfcCompositeProfileDef_Profiles", true);
          foreach (var pdef in profiles)
            {
            var def = IfcProfileDef.Import (pdef, session, new ImpPlacement (session), precision);
            me.Profiles.Add (def);
            }

          return me;
          }

        public IfcCompositeProfileDef (IECInstance profileDef, ImportSession session, ImpPlacement placement, double precision)
          : base (profileDef, session, placement, precision)
          {}

        public override void GetShapes (List<ProfileShape> shapes)
          {
          foreach (var def in Profiles)
            def.GetShapes (shapes);
          }

        protected override ImportSection.Data CreateSection (IEnumerable<ProfileShape> shapes)
          {
          var section = Session.IsmModel.AddBuiltUpSection (null);

          double offsetZ = 0.0;

          bool mirrored;
          foreach (var profile in Profiles)
            {
            // Going through GetSection lets a sub-profile reuse a section already stored for its
            // instance.
            var isa = profile.GetSection (out mirrored);

            var constSect = isa.Section as IsmConstantSection;
            if (constSect != null)
              {
              var component = section.AddComponent ();
              component.Section = constSect;
              component.MirrorShapeAboutYAxis = mirrored;
              // Only X and Y of the sub-section offset go to the component; Z is collected
              // separately.
              component.Offset = isa.Offset.FlattenedToXYPlane ();

              // Each component overwrites offsetZ, so the result carries the Z offset of the last
              // constant section.
              offsetZ = isa.Offset.Z;

              // Component from which component placement is measured
              component.PlacementPoint = IsmSectionPlacementPoint.Centroid;
              }
            else
              Session.AddLogMessage(profile.ECProfileDef, Resources.Log_OnlyConstSect);
            }

          // A Z offset within Precision of zero becomes null. With precision 0.001, an offset of
          // 0.0004 gives null, while 0.5 gives (0, 0, 0.5).
          var ret = new ImportSection.Data { Section = section,
                     Offset = (Math.Abs (offsetZ) < Precision ?
                                null :
                                new IsmPoint3D (0, 0, offsetZ)) };

          return ret;
          }
        }
      #endregion
    }
  }
