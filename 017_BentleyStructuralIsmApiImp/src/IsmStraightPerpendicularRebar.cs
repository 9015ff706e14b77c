/*
 * Models a straight perpendicular bar whose shape depends only on a nullable Length, stored
 * through the property-holder machinery. The static constructor registers Length once, after the
 * base class registers its own properties. The shape builder, standards check, shadow copy and
 * axis flip each read Length or the hook directions. Explicit members for the version 3 and 4
 * interfaces forward to the same Length, so every API version sees one value.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Straight perpendicular rebar.
    /// </summary>
    public class IsmStraightPerpendicularRebar : IsmPerpendicularRebar,
        Bentley.Structural.Ism.Api_3_0.IIsmStraightPerpendicularRebar,
        Bentley.Structural.Ism.Api_4_0.IIsmStraightPerpendicularRebar,
        IIsmStraightPerpendicularRebar
    {
        /// <summary>
        /// Shared by all instances and filled once by the static constructor; PropertyHolderInfo
        /// hands it out instead of building a new one per object.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;

        static IsmStraightPerpendicularRebar()
        {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.StraightPerpendicularRebar, "IsmStraightPerpendicularRebar");
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// Forces static class initialization if required.
        /// </summary>
        public static void InitializeClass()
        {
            // Provided so subclasses can cause static initialization of this class.
        }

        /// <summary>
        /// Initializes class-specific portion of PropertyHolderInfo.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            // Base properties are registered before Length, so this class's info holds the
            // inherited properties plus its own.
            IsmPerpendicularRebar.InitializePropertyHolderInfo(info);

            // Registers Length as an editable double for API versions V2 through V5.
            info.AddEcDoubleProperty("Length",
                Api.V2, Api.V5,
                PropertyEditability.Editable,
                "L");
        }

        public IsmStraightPerpendicularRebar(Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);

            // One millimetre in API units, so the range below stays 200 mm to 20000 mm whatever
            // unit the API uses; with metres, mm is 0.001 and the range is 0.2 to 20.
            double mm = IsmUnitConverter.MillimetersToApi(1);

            checkResults.CheckNonNull(
                "Length.Required",
                this,
                this.Length,
                "Length must be set.");
            checkResults.CheckRange(
                "Length.Range",
                this,
                this.Length,
                200 * mm,
                20000 * mm,
                "Length is outside of expected range (warning only)");
        }

        public override bool CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance)
        {
            // A shadow of any other type gives false, and Length is left unchanged.
            IsmStraightPerpendicularRebar shadow = ShadowObject() as IsmStraightPerpendicularRebar;
            if (shadow == null)
            {
                return false;
            }
            
            // Snaps Length to the shadow's value only when the two are within lengthTolerance; for
            // example, 3.0005 against 3.0 with a tolerance of 0.001 becomes 3.0 and returns true.
            if (IsmMath.DoubleEquals(Length, shadow.Length, 0.0, lengthTolerance))
            {
                Length = shadow.Length;
                
                return true;
            }
            else
            {
                return false;
            }
        }

        protected override IsmCurve3D GetBarShape()
        {
            IsmCurve3D curve = null;
            // An unset Length yields a null curve, so no bar shape exists until Length is given.
            if (Length != null)
            {
                curve = IsmRebarGeometryBuilder.StraightShape((double)Length);    
            }
            return curve;
        }

        protected override void InternalAdjustForFlippedRAxisSAxis()
        {
            // Start and end hooks pointed in unit R-axis direction and will be pointing in
            // negative R-axis direction when R,S axes are flipped.
            if (StartHookDirection != null)
            {
                // Adding π reverses the hook direction; for example, π/2 becomes 3π/2 before
                // normalizing and converting back to API units.
                double internalRad = IsmUnitConverter.ApiToInternalAngle((double)StartHookDirection);
                double newInternualRad = IsmMath.NormalizeAngle(internalRad + Math.PI);
                StartHookDirection = IsmUnitConverter.InternalAngleToApi(newInternualRad);
            }

            // Handled on its own because either hook direction may be unset.
            if (EndHookDirection != null)
            {
                double internalRad = IsmUnitConverter.ApiToInternalAngle((double)EndHookDirection);
                double newInternualRad = IsmMath.NormalizeAngle(internalRad + Math.PI);
                EndHookDirection = IsmUnitConverter.InternalAngleToApi(newInternualRad);
            }
        }

        #region IIsmStraightPerpendicularRebar Members
            
        /// <summary>
        /// Null means the property is not set; the standards check reports this under
        /// Length.Required.
        /// </summary>
        public double? Length
        {
            get { return (double?)GetProperty("Length"); }
            set { SetProperty("Length", value); }
        }

        double? Bentley.Structural.Ism.Api_3_0.IIsmStraightPerpendicularRebar.Length
        {
            get { return Length; }
            set { Length = value; }
        }

        double? Bentley.Structural.Ism.Api_4_0.IIsmStraightPerpendicularRebar.Length
        {
            get { return Length; }
            set { Length = value; }
        }

        double? IIsmStraightPerpendicularRebar.Length
        {
            get { return Length; }
            set { Length = value; }
        }
        #endregion
    }
}
