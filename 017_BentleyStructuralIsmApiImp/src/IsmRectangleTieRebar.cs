using System;

using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// A closed rectangular tie whose shape is built from Depth and Width. Both must be set before
    /// a shape exists.
    /// </summary>
    public class IsmRectangleTieRebar : IsmPerpendicularRebar, Api_3_0.IIsmRectangleTieRebar, Api_4_0.IIsmRectangleTieRebar, Api_5_0.IIsmRectangleTieRebar
    {
        protected static IsmPropertyHolderInfo s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.RectangleTieRebar, "IsmRectangleTieRebar");

        static IsmRectangleTieRebar()
        {
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        public static void InitializeClass()
        {
        }

        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmPerpendicularRebar.InitializePropertyHolderInfo(info);

            info.AddEcDoubleProperty("Depth", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcDoubleProperty("Width", Api.V2, Api.V5, PropertyEditability.Editable, "L");
        }

        public IsmRectangleTieRebar(IECInstance ecInstance, IsmModel ismModel)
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

            double mm = IsmUnitConverter.MillimetersToApi(1);

            checkResults.CheckNonNull("Depth.Required", this, Depth, "Depth must be set.");
            checkResults.CheckRange("Depth.Range", this, Depth, 50 * mm, 5000 * mm, "Depth is outside of expected range (warning only)");

            checkResults.CheckNonNull("Width.Required", this, Width, "Width must be set.");
            checkResults.CheckRange("Width.Range", this, Width, 50 * mm, 5000 * mm, "Width is outside of expected range (warning only)");
        }

        public override bool CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance)
        {
            var shadow = ShadowObject() as IsmRectangleTieRebar;

            if (shadow == null)
                return false;

            if (IsmMath.DoubleEquals(Depth, shadow.Depth, 0, lengthTolerance) && IsmMath.DoubleEquals(Width, shadow.Width, 0, lengthTolerance))
            {
                Depth = shadow.Depth;
                Width = shadow.Width;
                return true;
            }
            return false;
        }

        protected override IsmCurve3D GetBarShape()
        {
            var depth = Depth;
            var width = Width;

            if (depth == null || width == null)
                return null;
            return IsmRebarGeometryBuilder.RectangleTieShape((double)depth, (double)width, null);
        }

        protected override void InternalAdjustForFlippedRAxisSAxis()
        {
            FlipBarStartAndEnd();
            NegateHookDirections();
        }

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
    }
}
