using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// A CURVE SUPPORT is a line support along a curve in Global Cartesian space, typically meant for structural
    /// analysis. Its RAxis runs along the curve, its TAxis is given, and its SAxis completes the right-handed set.
    /// It restrains translation along all three axes and rotation about the RAxis; as on the point support, a zero
    /// stiffness is free and a null (infinite) stiffness is fixed.
    /// </summary>
    public class IsmCurveSupport : IsmSupportMember, Api_3_0.IIsmCurveSupport, Api_4_0.IIsmCurveSupport, Api_5_0.IIsmCurveSupport
    {
        protected static new IsmPropertyHolderInfo s_propertyHolderInfo;

        static IsmCurveSupport()
        {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.CurveSupport, "IsmCurveSupport");
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        public static new void InitializeClass()
        {
        }

        protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmSupportMember.InitializePropertyHolderInfo(info);

            info.AddEcGeometryProperty("Location", Api.V3, Api.V5, typeof(IsmCurve3D), PropertyGeometryType.Curve3D, PropertyCoordinateSystem.Global,
                PropertyEditability.Editable, "L");
            info.AddEcGeometryProperty("TAxis", Api.V3, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector,
                PropertyEditability.Editable, null);

            info.AddEcDoubleProperty("RAxisTranslationStiffness", Api.V3, Api.V5, PropertyEditability.Editable, "F_PER_L2");
            info.AddEcDoubleProperty("SAxisTranslationStiffness", Api.V3, Api.V5, PropertyEditability.Editable, "F_PER_L2");
            info.AddEcDoubleProperty("TAxisTranslationStiffness", Api.V3, Api.V5, PropertyEditability.Editable, "F_PER_L2");
            info.AddEcDoubleProperty("RAxisRotationStiffness", Api.V3, Api.V5, PropertyEditability.Editable, "F_PER_PA");

            info.AddEcEnumProperty("RAxisTranslationDirection", Api.V3, Api.V5, typeof(IsmFixityDirection), PropertyEditability.Editable);
            info.AddEcEnumProperty("SAxisTranslationDirection", Api.V3, Api.V5, typeof(IsmFixityDirection), PropertyEditability.Editable);
            info.AddEcEnumProperty("TAxisTranslationDirection", Api.V3, Api.V5, typeof(IsmFixityDirection), PropertyEditability.Editable);

            info.AddValidator("TAxis", IsmPropertyValidators.ValidateUnitVector);
            info.AddValidator("Location", IsmPropertyValidators.ValidatePositiveLengthCurve3D);

            string infinite = LocalizedStrings.infinite;
            string fixed_ = LocalizedStrings.Fixed;
            string free = LocalizedStrings.Free;
            foreach (string stiffness in new[] { "RAxisTranslationStiffness", "SAxisTranslationStiffness", "TAxisTranslationStiffness", "RAxisRotationStiffness" })
            {
                info.AddValidator(stiffness, IsmPropertyValidators.ValidateNonNegativeDouble);
                info.AddCustomUserStringMapping(stiffness, infinite, fixed_);
                info.AddCustomUserStringMapping(stiffness, "0", free);
            }
        }

        public IsmCurveSupport(ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel)
        {
        }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);

            checkResults.CheckNonNull("Location.Required", this, Location, "Location must be set.");
            checkResults.CheckNonNull("TAxis.Required", this, TAxis, "TAxis must be set.");
        }

        /// <summary>
        /// Get or set the global curve along which this support lies.
        /// </summary>
        public IsmCurve3D Location
        {
            get { return (IsmCurve3D)GetProperty("Location"); }
            set { SetProperty("Location", value); }
        }

        /// <summary>
        /// Get or set the global orientation of the support's TAxis (a unit vector).
        /// </summary>
        public IsmPoint3D TAxis
        {
            get { return (IsmPoint3D)GetProperty("TAxis"); }
            set { SetProperty("TAxis", value); }
        }

        /// <summary>
        /// The axes along the curve: null unless both Location and TAxis are set.
        /// </summary>
        public override IsmAxesOrientation3D AxesOrientation()
        {
            IsmCurve3D location = Location;
            IsmPoint3D tAxis = TAxis;
            if (location == null || tAxis == null)
            {
                return null;
            }
            return IsmAxesOrientation3D.NewFromPathAndTAxis(location, tAxis);
        }

        public IsmFixityDirection? RAxisTranslationDirection
        {
            get { return (IsmFixityDirection?)GetProperty("RAxisTranslationDirection"); }
            set { SetProperty("RAxisTranslationDirection", value); }
        }

        public IsmFixityDirection? SAxisTranslationDirection
        {
            get { return (IsmFixityDirection?)GetProperty("SAxisTranslationDirection"); }
            set { SetProperty("SAxisTranslationDirection", value); }
        }

        public IsmFixityDirection? TAxisTranslationDirection
        {
            get { return (IsmFixityDirection?)GetProperty("TAxisTranslationDirection"); }
            set { SetProperty("TAxisTranslationDirection", value); }
        }

        /// <summary>
        /// Never null: an unset direction counts as ALL_DIRECTIONS.
        /// </summary>
        public IsmFixityDirection EffectiveRAxisTranslationDirection
        {
            get { return RAxisTranslationDirection ?? IsmFixityDirection.ALL_DIRECTIONS; }
        }

        public IsmFixityDirection EffectiveSAxisTranslationDirection
        {
            get { return SAxisTranslationDirection ?? IsmFixityDirection.ALL_DIRECTIONS; }
        }

        public IsmFixityDirection EffectiveTAxisTranslationDirection
        {
            get { return TAxisTranslationDirection ?? IsmFixityDirection.ALL_DIRECTIONS; }
        }

        /// <summary>
        /// Translation stiffnesses per unit length of the support; zero is free, null (infinite) is fixed.
        /// </summary>
        public double? RAxisTranslationStiffness
        {
            get { return (double?)GetProperty("RAxisTranslationStiffness"); }
            set { SetProperty("RAxisTranslationStiffness", value); }
        }

        public double? SAxisTranslationStiffness
        {
            get { return (double?)GetProperty("SAxisTranslationStiffness"); }
            set { SetProperty("SAxisTranslationStiffness", value); }
        }

        public double? TAxisTranslationStiffness
        {
            get { return (double?)GetProperty("TAxisTranslationStiffness"); }
            set { SetProperty("TAxisTranslationStiffness", value); }
        }

        /// <summary>
        /// Rotation stiffness about the curve (RAxis) per unit length; zero is free, null (infinite) is fixed.
        /// </summary>
        public double? RAxisRotationStiffness
        {
            get { return (double?)GetProperty("RAxisRotationStiffness"); }
            set { SetProperty("RAxisRotationStiffness", value); }
        }

        public bool? RAxisTranslationFixed
        {
            get { return ConvertStiffnessToLogicalFixity(RAxisTranslationStiffness); }
            set { RAxisTranslationStiffness = ConvertLogicalFixityToStiffness(value); }
        }

        public bool? SAxisTranslationFixed
        {
            get { return ConvertStiffnessToLogicalFixity(SAxisTranslationStiffness); }
            set { SAxisTranslationStiffness = ConvertLogicalFixityToStiffness(value); }
        }

        public bool? TAxisTranslationFixed
        {
            get { return ConvertStiffnessToLogicalFixity(TAxisTranslationStiffness); }
            set { TAxisTranslationStiffness = ConvertLogicalFixityToStiffness(value); }
        }

        public bool? RAxisRotationFixed
        {
            get { return ConvertStiffnessToLogicalFixity(RAxisRotationStiffness); }
            set { RAxisRotationStiffness = ConvertLogicalFixityToStiffness(value); }
        }

        public bool? RAxisTranslationFullyFixed
        {
            get { return ConvertStiffnessToLogicalFullFixity(RAxisTranslationStiffness); }
            set { RAxisTranslationStiffness = ConvertLogicalFullFixityToStiffness(value); }
        }

        public bool? SAxisTranslationFullyFixed
        {
            get { return ConvertStiffnessToLogicalFullFixity(SAxisTranslationStiffness); }
            set { SAxisTranslationStiffness = ConvertLogicalFullFixityToStiffness(value); }
        }

        public bool? TAxisTranslationFullyFixed
        {
            get { return ConvertStiffnessToLogicalFullFixity(TAxisTranslationStiffness); }
            set { TAxisTranslationStiffness = ConvertLogicalFullFixityToStiffness(value); }
        }

        public bool? RAxisRotationFullyFixed
        {
            get { return ConvertStiffnessToLogicalFullFixity(RAxisRotationStiffness); }
            set { RAxisRotationStiffness = ConvertLogicalFullFixityToStiffness(value); }
        }

        /// <summary>
        /// Only Location is matched against the shadow, with the one given tolerance.
        /// </summary>
        public bool CopyShadowId(double tolerance)
        {
            List<string> geometryPropertyNames = new List<string> { "Location" };
            List<ShadowPropertyTolerance> geometryPropertyTolerances = new List<ShadowPropertyTolerance> { ShadowPropertyTolerance.New(tolerance) };
            return IsmShadowModelUtilities.CopyShadowId(this, geometryPropertyNames, geometryPropertyTolerances);
        }

        Api_3_0.IIsmPoint3D Api_3_0.IIsmCurveSupport.TAxis { get { return TAxis; } set { TAxis = (IsmPoint3D)value; } }
        Api_3_0.IIsmCurve3D Api_3_0.IIsmCurveSupport.Location { get { return Location; } set { Location = (IsmCurve3D)value; } }
        Api_3_0.IsmFixityDirection? Api_3_0.IIsmCurveSupport.RAxisTranslationDirection { get { return SC.Cast3(RAxisTranslationDirection); } }
        Api_3_0.IsmFixityDirection? Api_3_0.IIsmCurveSupport.SAxisTranslationDirection { get { return SC.Cast3(SAxisTranslationDirection); } }
        Api_3_0.IsmFixityDirection? Api_3_0.IIsmCurveSupport.TAxisTranslationDirection { get { return SC.Cast3(TAxisTranslationDirection); } }
        Api_3_0.IsmFixityDirection Api_3_0.IIsmCurveSupport.EffectiveRAxisTranslationDirection { get { return SC.Cast3(EffectiveRAxisTranslationDirection); } }
        Api_3_0.IsmFixityDirection Api_3_0.IIsmCurveSupport.EffectiveSAxisTranslationDirection { get { return SC.Cast3(EffectiveSAxisTranslationDirection); } }
        Api_3_0.IsmFixityDirection Api_3_0.IIsmCurveSupport.EffectiveTAxisTranslationDirection { get { return SC.Cast3(EffectiveTAxisTranslationDirection); } }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmCurveSupport.TAxis { get { return TAxis; } set { TAxis = (IsmPoint3D)value; } }
        Api_4_0.IIsmCurve3D Api_4_0.IIsmCurveSupport.Location { get { return Location; } set { Location = (IsmCurve3D)value; } }
        Api_4_0.IsmFixityDirection? Api_4_0.IIsmCurveSupport.RAxisTranslationDirection { get { return SC.Cast4(RAxisTranslationDirection); } }
        Api_4_0.IsmFixityDirection? Api_4_0.IIsmCurveSupport.SAxisTranslationDirection { get { return SC.Cast4(SAxisTranslationDirection); } }
        Api_4_0.IsmFixityDirection? Api_4_0.IIsmCurveSupport.TAxisTranslationDirection { get { return SC.Cast4(TAxisTranslationDirection); } }
        Api_4_0.IsmFixityDirection Api_4_0.IIsmCurveSupport.EffectiveRAxisTranslationDirection { get { return SC.Cast4(EffectiveRAxisTranslationDirection); } }
        Api_4_0.IsmFixityDirection Api_4_0.IIsmCurveSupport.EffectiveSAxisTranslationDirection { get { return SC.Cast4(EffectiveSAxisTranslationDirection); } }
        Api_4_0.IsmFixityDirection Api_4_0.IIsmCurveSupport.EffectiveTAxisTranslationDirection { get { return SC.Cast4(EffectiveTAxisTranslationDirection); } }

        Api_5_0.IIsmPoint3D Api_5_0.IIsmCurveSupport.TAxis { get { return TAxis; } set { TAxis = (IsmPoint3D)value; } }
        Api_5_0.IIsmCurve3D Api_5_0.IIsmCurveSupport.Location { get { return Location; } set { Location = (IsmCurve3D)value; } }
    }
}
