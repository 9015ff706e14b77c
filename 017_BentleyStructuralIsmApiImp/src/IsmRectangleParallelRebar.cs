using System;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Parallel bars laid out along a Depth by Width rectangle: the corner bars (zero or four), then the
    /// bars between the corners along the bottom, left, right and top edges.
    /// </summary>
    public class IsmRectangleParallelRebar : IsmParallelRebar, Api_3_0.IIsmRectangleParallelRebar, Api_4_0.IIsmRectangleParallelRebar, Api_5_0.IIsmRectangleParallelRebar
    {
        protected static IsmPropertyHolderInfo s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.RectangleParallelRebar, "IsmRectangleParallelRebar");

        static IsmRectangleParallelRebar()
        {
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        public static void InitializeClass()
        {
        }

        protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmParallelRebar.InitializePropertyHolderInfo(info);

            info.AddEcDoubleProperty("Depth", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcDoubleProperty("Width", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcIntProperty("CornerBarCount", Api.V2, Api.V5, PropertyEditability.Editable);
            info.AddEcIntProperty("LeftBarCount", Api.V2, Api.V5, PropertyEditability.Editable);
            info.AddEcIntProperty("RightBarCount", Api.V2, Api.V5, PropertyEditability.Editable);
            info.AddEcIntProperty("TopBarCount", Api.V2, Api.V5, PropertyEditability.Editable);
            info.AddEcIntProperty("BottomBarCount", Api.V2, Api.V5, PropertyEditability.Editable);
        }

        public IsmRectangleParallelRebar(IECInstance ecInstance, IsmModel ismModel)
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
            checkResults.CheckRange("Depth.Range", this, Depth, 25 * mm, 5000 * mm, "Depth is outside of expected range (warning only)");
            checkResults.CheckNonNull("Width.Required", this, Width, "Width must be set.");
            checkResults.CheckRange("Width.Range", this, Width, 25 * mm, 5000 * mm, "Width is outside of expected range (warning only)");
            checkResults.CheckNonNull("CornerBarCount.Required", this, CornerBarCount, "CornerBarCount must be set.");
            if (CornerBarCount != null && CornerBarCount != 0 && CornerBarCount != 4)
                checkResults.AddError("CornerBarCount.ZeroOrFour", this, "CornerBarCount must be 0 or 4.");
            checkResults.CheckNonNull("LeftBarCount.Required", this, LeftBarCount, "LeftBarCount must be set.");
            checkResults.CheckNonNull("RightBarCount.Required", this, RightBarCount, "RightBarCount must be set.");
            checkResults.CheckNonNull("TopBarCount.Required", this, TopBarCount, "TopBarCount must be set.");
            checkResults.CheckNonNull("BottomBarCount.Required", this, BottomBarCount, "BottomBarCount must be set.");
        }

        /// <summary>
        /// Mirrors the layout across the S axis (x to -x).
        /// </summary>
        protected override void AdjustForFlippedRAxisSAxis()
        {
            AdjustHookAnglesForMirroredPositions(-1.0, 1.0);
        }

        /// <summary>
        /// Turns the layout half a turn (x to -x, y to -y).
        /// </summary>
        protected override void AdjustForFlippedSAxisTAxis()
        {
            AdjustHookAnglesForMirroredPositions(-1.0, -1.0);
        }

        /// <summary>
        /// The bar now at position i is the one that stood where position i lands under the flip; a position
        /// with no such bar (left and right counts differ) keeps its own hook.
        /// </summary>
        private void AdjustHookAnglesForMirroredPositions(double xFactor, double yFactor)
        {
            List<IsmPoint2D> positions = GetBarPositions();
            if (positions == null)
                return;

            double tolerance = 1.0e-9 * (1.0 + Math.Abs((double)Depth) + Math.Abs((double)Width));
            int[] revisedBarIndicesFromOriginalBarIndices = new int[positions.Count];
            for (int i = 0; i < positions.Count; i++)
            {
                revisedBarIndicesFromOriginalBarIndices[i] = i;
                for (int j = 0; j < positions.Count; j++)
                {
                    if (Math.Abs(positions[j].X - xFactor * positions[i].X) <= tolerance && Math.Abs(positions[j].Y - yFactor * positions[i].Y) <= tolerance)
                    {
                        revisedBarIndicesFromOriginalBarIndices[i] = j;
                        break;
                    }
                }
            }
            AdjustHookAnglesForRevisedBarIndices(revisedBarIndicesFromOriginalBarIndices);
        }

        protected override List<double> OutWardHookDirectionsInRadians()
        {
            if (!IsLayoutKnown())
            {
                IsmExceptionHelper.ThrowInternalError("Can't calc hook directions when BarLayout is not known.");
                return null;
            }
            return IsmRebarGeometryBuilder.RectangleHookDirections((int)CornerBarCount, (int)TopBarCount, (int)LeftBarCount, (int)RightBarCount, (int)BottomBarCount);
        }

        protected override List<IsmPoint2D> GetBarPositions()
        {
            if (!IsLayoutKnown())
                return null;
            return IsmRebarGeometryBuilder.RectangleLayout((int)CornerBarCount, (int)TopBarCount, (int)LeftBarCount, (int)RightBarCount, (int)BottomBarCount, (double)Depth, (double)Width);
        }

        private bool IsLayoutKnown()
        {
            return Depth != null && Width != null && CornerBarCount != null && LeftBarCount != null && RightBarCount != null && TopBarCount != null && BottomBarCount != null;
        }

        public override bool CopyShadowDimensions(double tolerance)
        {
            var shadow = ShadowObject() as IsmRectangleParallelRebar;

            if (shadow == null)
                return false;

            if (IsmMath.DoubleEquals(Depth, shadow.Depth, 0, tolerance) && IsmMath.DoubleEquals(Width, shadow.Width, 0, tolerance))
            {
                Depth = shadow.Depth;
                Width = shadow.Width;
                return true;
            }
            return false;
        }

        public override int? GetBarCount()
        {
            if (CornerBarCount == null || LeftBarCount == null || RightBarCount == null || TopBarCount == null || BottomBarCount == null)
                return null;
            return CornerBarCount.Value + LeftBarCount.Value + RightBarCount.Value + TopBarCount.Value + BottomBarCount.Value;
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

        public int? CornerBarCount
        {
            get { return (int?)GetProperty("CornerBarCount"); }
            set { SetProperty("CornerBarCount", value); }
        }

        public int? LeftBarCount
        {
            get { return (int?)GetProperty("LeftBarCount"); }
            set { SetProperty("LeftBarCount", value); }
        }

        public int? RightBarCount
        {
            get { return (int?)GetProperty("RightBarCount"); }
            set { SetProperty("RightBarCount", value); }
        }

        public int? TopBarCount
        {
            get { return (int?)GetProperty("TopBarCount"); }
            set { SetProperty("TopBarCount", value); }
        }

        public int? BottomBarCount
        {
            get { return (int?)GetProperty("BottomBarCount"); }
            set { SetProperty("BottomBarCount", value); }
        }
    }
}
