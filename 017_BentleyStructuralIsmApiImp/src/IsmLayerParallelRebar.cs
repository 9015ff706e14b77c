/*
 * Models a parallel rebar set laid out as a single row of BarCount bars spanning Width. The static
 * constructor adds these two properties to the shared property-holder info after the
 * parallel-rebar registrations. Bar positions come from IsmRebarGeometryBuilder.LayerLayout, which
 * needs both values, while hook directions need only BarCount. Both flip overrides give
 * AdjustHookAnglesForRevisedBarIndices the same full reversal of bar indices. The three API
 * interface versions forward to the same public properties.
 */
using System;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmLayerParallelRebar : IsmParallelRebar, Api_3_0.IIsmLayerParallelRebar, Api_4_0.IIsmLayerParallelRebar, Api_5_0.IIsmLayerParallelRebar
    {
        /// <summary>
        /// Shared by all instances and registered under the LayerParallelRebar object type.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.LayerParallelRebar, "IsmLayerParallelRebar");

        static IsmLayerParallelRebar()
        {
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// Calling this empty method is enough to force the static constructor to run.
        /// </summary>
        public static void InitializeClass()
        {
            // no-op
        }

        /// <summary>
        /// The base parallel-rebar registrations come first, then BarCount and Width, each editable
        /// from Api.V2 to Api.V5.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmParallelRebar.InitializePropertyHolderInfo(info);

            info.AddEcIntProperty("BarCount", Api.V2, Api.V5, PropertyEditability.Editable);
            info.AddEcDoubleProperty("Width", Api.V2, Api.V5, PropertyEditability.Editable, "L");
        }

        public IsmLayerParallelRebar(IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        #region Standard Checks

        /// <summary>
        /// BarCount is only required to be set and gets no range check. Width must be set and is
        /// range-checked from 25 to 5000 times the one-millimetre API value, as a warning only.
        /// </summary>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);

            double inch = IsmUnitConverter.MillimetersToApi(1);

            checkResults.CheckNonNull("BarCount.Required", this, BarCount, "BarCount must be set.");

            checkResults.CheckNonNull("Width.Required", this, Width, "Width must be set.");
            checkResults.CheckRange("Width.Range", this, Width, 25 * inch, 5000 * inch, "Width is outside of expected range (warning only)");
        }

        #endregion

        #region AdjustForFlipped

        /// <summary>
        /// With a single row, an R/S flip simply reverses the bar order, so a barCount of 4 gives
        /// [3,2,1,0].
        /// </summary>
        protected override void AdjustForFlippedRAxisSAxis()
        {
            // An unset BarCount skips the adjustment. A zero count passes an empty array, and a
            // negative count makes the array allocation throw an OverflowException.
            if (BarCount != null)
            {
                int barCount = (int)BarCount;
                int[] revisedBarIndicesFromOriginalBarIndices = new int[barCount];

                for (int iBar = 0; iBar < barCount; iBar++)
                {
                    revisedBarIndicesFromOriginalBarIndices[iBar] = barCount - iBar - 1;
                }

                AdjustHookAnglesForRevisedBarIndices(revisedBarIndicesFromOriginalBarIndices);
            }
        }

        /// <summary>
        /// This is the same reversal as the R/S flip, because with only one layer, reversing the
        /// layer order changes nothing.
        /// </summary>
        protected override void AdjustForFlippedSAxisTAxis()
        {
            if (BarCount != null)
            {
                int barCount = (int)BarCount;
                int[] revisedBarIndicesFromOriginalBarIndices = new int[barCount];

                for (int iBar = 0; iBar < barCount; iBar++)
                {
                    revisedBarIndicesFromOriginalBarIndices[iBar] = barCount - iBar - 1;
                }

                AdjustHookAnglesForRevisedBarIndices(revisedBarIndicesFromOriginalBarIndices);
            }
        }

        #endregion

        #region ParallelRebar Overrides

        /// <summary>
        /// Only BarCount is needed here. An unset BarCount raises an internal error through the
        /// helper, and the null return is reached only if the helper returns.
        /// </summary>
        protected override List<double> OutWardHookDirectionsInRadians()
        {
            var barCount = this.BarCount;

            if (barCount == null)
            {
                IsmExceptionHelper.ThrowInternalError("Can't calc hook directions when BarLayout is not known.");
                return null;
            }

            return IsmRebarGeometryBuilder.LayerHookDirections((int)barCount);
        }

        /// <summary>
        /// This needs both BarCount and Width and returns null if either is unset, without raising
        /// an error.
        /// </summary>
        protected override List<IsmPoint2D> GetBarPositions()
        {
            List<IsmPoint2D> barPositions = null;

            var barCount = this.BarCount;
            var width = this.Width;

            if (barCount != null && width != null)
            {
                barPositions = IsmRebarGeometryBuilder.LayerLayout((int)barCount, (double)width);
            }

            return barPositions;
        }

        /// <summary>
        /// Only Width is compared and copied. BarCount is never taken from the shadow. The method
        /// returns false and changes nothing when the shadow is missing, is another type, or its
        /// Width differs beyond the tolerance.
        /// </summary>
        public override bool CopyShadowDimensions(double tolerance)
        {
            var shadow = ShadowObject() as IsmLayerParallelRebar;

            if (shadow == null)
                return false;

            if (IsmMath.DoubleEquals(Width, shadow.Width, 0, tolerance))
            {
                Width = shadow.Width;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// The bar count is simply the stored BarCount, null when unset.
        /// </summary>
        public override int? GetBarCount()
        {
            return BarCount;
        }

        #endregion

        #region IsmLayerParallelRebar Properties

        /// <summary>
        /// The value is stored under the name "BarCount", and the cast passes a null from
        /// GetProperty through as null.
        /// </summary>
        public int? BarCount
        {
            get { return (int?)GetProperty("BarCount"); }
            set { SetProperty("BarCount", value); }
        }

        public double? Width
        {
            get { return (double?)GetProperty("Width"); }
            set { SetProperty("Width", value); }
        }

        #endregion

        #region IIsmLayerParallelRebar Properties

        /// <summary>
        /// All three API versions forward to the same public properties and so share one stored
        /// value.
        /// </summary>
        int? Api_3_0.IIsmLayerParallelRebar.BarCount { get { return BarCount; } set { BarCount = value; } }
        double? Api_3_0.IIsmLayerParallelRebar.Width { get { return Width; } set { Width = value; } }

        int? Api_4_0.IIsmLayerParallelRebar.BarCount { get { return BarCount; } set { BarCount = value; } }
        double? Api_4_0.IIsmLayerParallelRebar.Width { get { return Width; } set { Width = value; } }

        int? Api_5_0.IIsmLayerParallelRebar.BarCount { get { return BarCount; } set { BarCount = value; } }
        double? Api_5_0.IIsmLayerParallelRebar.Width { get { return Width; } set { Width = value; } }

        #endregion
    }
}
