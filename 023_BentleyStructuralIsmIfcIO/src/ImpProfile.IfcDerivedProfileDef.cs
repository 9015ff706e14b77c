/*
 * Builds a profile from a parent profile and a Cartesian transform operator. Import looks up the
 * parent and operator references on the instance and imports the parent on its own. It then stores
 * the operator and shifts this profile's placement by the operator's translation; a missing parent
 * or operator is logged and the profile is returned without it. The second constructor makes the
 * same kind of object from a parent that is already imported. GetShapes runs the parent's shapes
 * through the operator, and IsMirrored reports whether that operator flips the X axis.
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
      #region IfcDerivedProfileDef
      class IfcDerivedProfileDef : IfcProfileDef
        {
        public ImpCartesianTransform Operator { get { return m_operator; } }

        /// <summary>
        /// Null when the instance had no operator; GetShapes then leaves the parent's shapes as
        /// they are.
        /// </summary>
        ImpCartesianTransform m_operator;
        string Label;

        public static new IfcDerivedProfileDef Import (IECInstance profileDef, ImportSession session, ImpPlacement placement, double precision)
          {
          var me = new IfcDerivedProfileDef (profileDef, session, placement, precision);
          me.Label = IfcSchema.GetString (((IECValueContainer)profileDef)["Label"], null);

          // The parent is imported with a new ImpPlacement, not with the placement passed in here.
          var parentProfile = session.IfcModel.RefMembers.GetSingle (profileDef, "IfcDerivedProfileDef_ParentProfile", true);
          if (parentProfile != null)
            me.ParentProfile = IfcProfileDef.Import (parentProfile, session, new ImpPlacement (session), precision);
          else
            session.AddLogMessage (profileDef, Resources.Log_MissReqProp, "IfcDerivedProfileDef.ParentProfile");

          var oper = session.IfcModel.RefMembers.GetSingle (profileDef, "IfcDerivedProfileDef_Operator", true);
          if (oper == null)
            {
            session.AddLogMessage (profileDef, Resources.Log_MissReqProp, "IfcDerivedProfileDef.Operator");
            return me;
            }

          var trans = new ImpCartesianTransform (session);
          trans.Import (oper);
          me.SetTransform (trans);
          // Only the translation reaches the placement here; the whole operator is applied to the
          // shapes later, in GetShapes.
          me.Placement.Shift (new IsmPoint3D (me.Operator.T.Translation));

          return me;
          }

        protected IfcDerivedProfileDef (IECInstance profileDef, ImportSession session, ImpPlacement placement, double precision)
          : base (profileDef, session, placement, precision)
          { }

        /// <summary>
        /// Passes null as the instance, so GetSection finds no stored entry for this profile and
        /// stores none.
        /// </summary>
        public IfcDerivedProfileDef (IfcProfileDef parent, ImpCartesianTransform transform, double precision)
          : base (null, parent.Session, parent.Placement, precision)
          {
          this.ParentProfile = parent;
          SetTransform (transform);

          ProfileType = parent.ProfileType;
          ProfileName = parent.ProfileName;
          }

        void SetTransform (ImpCartesianTransform transform)
          { this.m_operator = transform; }

        public override void GetShapes (System.Collections.Generic.List<ProfileShape> shapes)
          {
          // Without a parent nothing is added to the list.
          if (ParentProfile == null)
            return;

          ParentProfile.GetShapes (shapes);
          if (m_operator == null)
            return;

          var result = m_operator.Transform (shapes);
          // Clear empties the whole list, so shapes the caller put in before this call are
          // replaced too, not only the parent's.
          shapes.Clear ();
          shapes.AddRange (result);
          }

        /// <summary>
        /// Not mirrored when the operator is missing, as the parent geometry is then used as it is.
        /// </summary>
        public bool IsMirrored
          {
          get
            {
            if (m_operator != null && m_operator.HasMirroredXAxis ())
              return true;

            return false;
            }
          }
        }
      #endregion
    }
  }
