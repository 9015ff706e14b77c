/*
 * Models a perpendicular tie rebar whose lapped-top rectangle shape is fixed by two dimensions,
 * Depth and Width. The static constructor registers both on a shared property-holder info after
 * the perpendicular-rebar registrations. The dimensions are checked against required and range
 * rules, passed to IsmRebarGeometryBuilder to build the bar shape, and copied from a shadow object
 * when they already match it. An R/S flip reverses the bar and negates its hook directions.
 */
using System;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmLappedTopRectangleTieRebar : IsmPerpendicularRebar, Api_3_0.IIsmLappedTopRectangleTieRebar, Api_4_0.IIsmLappedTopRectangleTieRebar, Api_5_0.IIsmLappedTopRectangleTieRebar
    {
        #region Fields & constructors
        /// <summary>
        /// Shared by all instances and registered under the LappedTopRectangleTieRebar object type.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.LappedTopRectangleTieRebar, "IsmLappedTopRectangleTieRebar");

        static IsmLappedTopRectangleTieRebar()
        {
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// The empty body still forces the static constructor to run, so the property registrations
        /// exist before first use.
        /// </summary>
        public static void InitializeClass()
        {
            // no-op
        }
        #endregion

        #region Methods
        /// <summary>
        /// The two dimensions are added after the base perpendicular-rebar properties, each
        /// editable for Api.V2 through Api.V5.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmPerpendicularRebar.InitializePropertyHolderInfo(info);

            info.AddEcDoubleProperty("Depth", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcDoubleProperty("Width", Api.V2, Api.V5, PropertyEditability.Editable, "L");
        }

        public IsmLappedTopRectangleTieRebar(IECInstance ecInstance, IsmModel ismModel)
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
        /// Both dimensions are required. The range runs from 50 to 5000 times the one-millimetre
        /// API value, a higher lower bound than the grid and layer rebars use.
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
        /// Only lengths are compared, so angleTolerance goes unused here. Both dimensions are
        /// copied only if both match the shadow within lengthTolerance. Otherwise the method
        /// returns false and leaves the values unchanged.
        /// </summary>
        public override bool CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance)
        {
            var shadow = ShadowObject() as IsmLappedTopRectangleTieRebar;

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
        /// Returns null when either dimension is unset. Otherwise the builder gets both dimensions
        /// and a null third argument.
        /// </summary>
        protected override IsmCurve3D GetBarShape()
        {
            IsmCurve3D barShape = null;

            var depth = Depth;
            var width = Width;

            if (depth != null && width != null)
            {
                barShape = IsmRebarGeometryBuilder.LappedTopRectangleTieShape((double)depth, (double)width, null);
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
        /// The value is stored by property name, and the getter's cast passes a null from
        /// GetProperty through as null.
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

        #region IIsmLappedTopRectangleTieRebar Properties
        /// <summary>
        /// Every API version forwards to the same public Depth and Width properties, so all of them
        /// share one stored value.
        /// </summary>
        double? Api_3_0.IIsmLappedTopRectangleTieRebar.Depth { get { return Depth; } set { Depth = value; } }
        double? Api_3_0.IIsmLappedTopRectangleTieRebar.Width { get { return Width; } set { Width = value; } }

        double? Api_4_0.IIsmLappedTopRectangleTieRebar.Depth { get { return Depth; } set { Depth = value; } }
        double? Api_4_0.IIsmLappedTopRectangleTieRebar.Width { get { return Width; } set { Width = value; } }

        double? Api_5_0.IIsmLappedTopRectangleTieRebar.Depth { get { return Depth; } set { Depth = value; } }
        double? Api_5_0.IIsmLappedTopRectangleTieRebar.Width { get { return Width; } set { Width = value; } }
        #endregion
    }
}
