/*
 * Models a perpendicular tie rebar with an open U shape fixed by two dimensions, Depth and Width.
 * Both are registered on a shared property-holder info after the perpendicular-rebar properties.
 * They are checked as required and for range, passed to IsmRebarGeometryBuilder.OpenUTieShape to
 * build the bar shape, and copied from a shadow object only when they already match it. An R/S
 * flip reverses the bar and negates its hook directions.
 */
using System;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmOpenUTieRebar : IsmPerpendicularRebar, Api_3_0.IIsmOpenUTieRebar, Api_4_0.IIsmOpenUTieRebar, Api_5_0.IIsmOpenUTieRebar
    {
        #region Fields & constructors
        /// <summary>
        /// Shared by all instances and registered under the OpenUTieRebar object type.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.OpenUTieRebar, "IsmOpenUTieRebar");

        static IsmOpenUTieRebar()
        {
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// Calling this empty method makes the static constructor run, so the properties are
        /// registered before use.
        /// </summary>
        public static void InitializeClass()
        {
            // no-op
        }
        #endregion

        #region Methods
        /// <summary>
        /// The base perpendicular-rebar properties go first, then Depth and Width, each editable
        /// for Api.V2 through Api.V5.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmPerpendicularRebar.InitializePropertyHolderInfo(info);

            info.AddEcDoubleProperty("Depth", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcDoubleProperty("Width", Api.V2, Api.V5, PropertyEditability.Editable, "L");
        }

        public IsmOpenUTieRebar(IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }
        #endregion

        #region StandardsCheck
        /// <summary>
        /// Both dimensions must be set. Each is range-checked from 50 to 5000 times the
        /// one-millimetre API value, with out-of-range values reported as a warning only.
        /// </summary>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);

            double inch = IsmUnitConverter.MillimetersToApi(1);

            checkResults.CheckNonNull("Depth.Required", this, Depth, "Depth must be set.");
            checkResults.CheckRange("Depth.Range", this, Depth, 50 * inch, 5000 * inch, "Depth is outside of expected range (warning only)");

            checkResults.CheckNonNull("Width.Required", this, Width, "Width must be set.");
            checkResults.CheckRange("Width.Range", this, Width, 50 * inch, 5000 * inch, "Width is outside of expected range (warning only)");
        }
        #endregion

        #region QACopy
        /// <summary>
        /// Only length tolerance applies and angleTolerance is not used. Both dimensions must match
        /// the shadow within lengthTolerance before either is copied, so a mismatch returns false
        /// with nothing changed.
        /// </summary>
        public override bool CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance)
        {
            var shadow = ShadowObject() as IsmOpenUTieRebar;

            if (shadow == null)
                return false;

            if (IsmMath.DoubleEquals(Depth, shadow.Depth, 0, lengthTolerance) && IsmMath.DoubleEquals(Width, shadow.Width, 0, lengthTolerance))
            {
                Depth = shadow.Depth;
                Width = shadow.Width;
                return true;
            }
            else
                return false;
        }
        #endregion

        #region Rebar overrides
        /// <summary>
        /// Returns null when either dimension is unset. Unlike the lapped-top tie, the builder
        /// takes only the two dimensions.
        /// </summary>
        protected override IsmCurve3D GetBarShape()
        {
            IsmCurve3D barShape = null;

            var depth = Depth;
            var width = Width;

            if (depth != null && width != null)
            {
                barShape = IsmRebarGeometryBuilder.OpenUTieShape((double)depth, (double)width);
            }

            return barShape;
        }
        #endregion

        #region AdjustForFlipped
        protected override void InternalAdjustForFlippedRAxisSAxis()
        {
            // both axes are perpendicular to the bar:
            // flip the bar's start and end
            // adjust hook direction i.e. keep pointing outwards
            FlipBarStartAndEnd();
            NegateHookDirections();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The value is stored by property name, and the cast passes a null from GetProperty
        /// through as null.
        /// </summary>
        public double? Depth
        {
            get { return (double?)GetProperty("Depth"); }
            set { SetProperty("Depth", value); }
        }

        public double? Width
        {
            get { return (double?)GetProperty("Width"); }
            set { SetProperty("Width", value); }
        }
        #endregion

        #region IIsmOpenUTieRebar Properties
        /// <summary>
        /// All three API versions forward to the public properties, so they share one stored Depth
        /// and one stored Width.
        /// </summary>
        double? Api_3_0.IIsmOpenUTieRebar.Depth { get { return Depth; } set { Depth = value; } }
        double? Api_3_0.IIsmOpenUTieRebar.Width { get { return Width; } set { Width = value; } }

        double? Api_4_0.IIsmOpenUTieRebar.Depth { get { return Depth; } set { Depth = value; } }
        double? Api_4_0.IIsmOpenUTieRebar.Width { get { return Width; } set { Width = value; } }

        double? Api_5_0.IIsmOpenUTieRebar.Depth { get { return Depth; } set { Depth = value; } }
        double? Api_5_0.IIsmOpenUTieRebar.Width { get { return Width; } set { Width = value; } }
        #endregion
    }
}
