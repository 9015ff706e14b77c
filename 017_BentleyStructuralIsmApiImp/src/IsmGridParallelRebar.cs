/*
 * Models a parallel rebar set laid out as a grid: LayerCount layers, each holding BarsPerLayer
 * bars, spanning Depth by Width. The static constructor registers these four values on a shared
 * property-holder info after the base class's registrations, and PropertyHolderInfo hands that
 * shared object to the base class. The geometry overrides pass the four values to
 * IsmRebarGeometryBuilder for bar positions and hook directions. The two flip overrides build a
 * permutation of bar indices and give it to AdjustHookAnglesForRevisedBarIndices. Every property
 * read and write goes through GetProperty and SetProperty by name, and the three API interface
 * versions forward to the same public properties.
 */
using System;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmGridParallelRebar : IsmParallelRebar, Api_3_0.IIsmGridParallelRebar, Api_4_0.IIsmGridParallelRebar, Api_5_0.IIsmGridParallelRebar
    {
        /// <summary>
        /// Shared by every instance of this class and registered under the GridParallelRebar object
        /// type, so property registrations happen once per type, not per object.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.GridParallelRebar, "IsmGridParallelRebar");

        /// <summary>
        /// Runs once, before the type is first used, so the property list is complete before any
        /// instance reads or writes a property.
        /// </summary>
        static IsmGridParallelRebar()
        {
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// The empty body is enough: calling any static member forces the static constructor to
        /// run, which fills s_propertyHolderInfo.
        /// </summary>
        public static void InitializeClass()
        {
            // no-op
        }

        /// <summary>
        /// The base registrations go in first, then the four grid properties, each registered as
        /// editable for Api.V2 through Api.V5.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmParallelRebar.InitializePropertyHolderInfo(info);

            info.AddEcIntProperty("BarsPerLayer", Api.V2, Api.V5, PropertyEditability.Editable);
            info.AddEcIntProperty("LayerCount", Api.V2, Api.V5, PropertyEditability.Editable);
            info.AddEcDoubleProperty("Depth", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcDoubleProperty("Width", Api.V2, Api.V5, PropertyEditability.Editable, "L");
        }

        public IsmGridParallelRebar(IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        #region Standard Checks

        /// <summary>
        /// The base checks run first, and then all four grid values must be non-null. Depth and
        /// Width also get a range check, which the message marks as a warning only.
        /// </summary>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);

            // This holds the API-unit value of one millimetre, so the bounds below are 25 mm to
            // 5000 mm expressed in API units.
            double inch = IsmUnitConverter.MillimetersToApi(1);

            checkResults.CheckNonNull("BarsPerLayer.Required", this, BarsPerLayer, "BarsPerLayer must be set.");
            checkResults.CheckNonNull("LayerCount.Required", this, LayerCount, "LayerCount must be set.");

            checkResults.CheckNonNull("Depth.Required", this, Depth, "Depth must be set.");
            checkResults.CheckRange("Depth.Range", this, Depth, 25 * inch, 5000 * inch, "Depth is outside of expected range (warning only)");

            checkResults.CheckNonNull("Width.Required", this, Width, "Width must be set.");
            checkResults.CheckRange("Width.Range", this, Width, 25 * inch, 5000 * inch, "Width is outside of expected range (warning only)");
        }

        #endregion

        #region AdjustForFlipped

        /// <summary>
        /// For an R/S flip, the bars in each layer are reversed and the layer order is kept. For
        /// example, with 2 layers of 3 bars the array becomes [2,1,0,5,4,3]. The array is indexed
        /// by revised position and holds the original index there.
        /// </summary>
        protected override void AdjustForFlippedRAxisSAxis()
        {
            // If either count is unset, no hook angles are adjusted.
            if (LayerCount != null && BarsPerLayer != null)
            {
                int layers = (int)LayerCount;
                int barsPerLayer = (int)BarsPerLayer;
                // Bars are numbered layer by layer, so index = layer * barsPerLayer + bar. The
                // layer 1, bar 2 case with 3 per layer gives index 5.
                int barCount = layers * barsPerLayer;

                int[] revisedBarIndicesFromOriginalBarIndices = new int[barCount];
                for (int iLayer = 0; iLayer < layers; iLayer++)
                {
                    for (int jBar = 0; jBar < barsPerLayer; jBar++)
                    {
                        int iOldLayer = iLayer;
                        int jOldBar = jBar;

                        int iNewLayer = iLayer;
                        int jNewBar = barsPerLayer - jBar - 1;

                        int revisedIndexFromOriginalIndex = iNewLayer * barsPerLayer + jNewBar;
                        int originalIndex = iOldLayer * barsPerLayer + jOldBar;

                        // The mapping is one-to-one, so each slot of the array is written exactly
                        // once.
                        revisedBarIndicesFromOriginalBarIndices[revisedIndexFromOriginalIndex] = originalIndex;
                    }
                }

                AdjustHookAnglesForRevisedBarIndices(revisedBarIndicesFromOriginalBarIndices);
            }
        }

        /// <summary>
        /// For an S/T flip, both the layer order and the bar order within each layer are reversed,
        /// which reverses the whole index sequence. With 2 layers of 3 bars the array becomes
        /// [5,4,3,2,1,0], because original 0 lands at revised 1 * 3 + 2 = 5.
        /// </summary>
        protected override void AdjustForFlippedSAxisTAxis()
        {
            if (LayerCount != null && BarsPerLayer != null)
            {
                int layers = (int)LayerCount;
                int barsPerLayer = (int)BarsPerLayer;
                int barCount = layers * barsPerLayer;

                int[] revisedBarIndicesFromOriginalBarIndices = new int[barCount];
                for (int iLayer = 0; iLayer < layers; iLayer++)
                {
                    for (int jBar = 0; jBar < barsPerLayer; jBar++)
                    {
                        int iOldLayer = iLayer;
                        int jOldBar = jBar;

                        int iNewLayer = layers - iLayer - 1;
                        int jNewBar = barsPerLayer - jBar - 1;

                        int revisedIndexFromOriginalIndex = iNewLayer * barsPerLayer + jNewBar;
                        int originalIndex = iOldLayer * barsPerLayer + jOldBar;

                        revisedBarIndicesFromOriginalBarIndices[revisedIndexFromOriginalIndex] = originalIndex;
                    }
                }

                AdjustHookAnglesForRevisedBarIndices(revisedBarIndicesFromOriginalBarIndices);
            }
        }

        #endregion

        #region ParallelRebar Overrides

        /// <summary>
        /// The helper raises an internal error if any of the four values is unset. The return after
        /// it is only reached if the helper returns.
        /// </summary>
        protected override List<double> OutWardHookDirectionsInRadians()
        {
            var layerCount = this.LayerCount;
            var barsPerLayer = this.BarsPerLayer;
            var depth = this.Depth;
            var width = this.Width;

            if (layerCount == null || barsPerLayer == null || depth == null || width == null)
            {
                IsmExceptionHelper.ThrowInternalError("Can't calc hook directions when BarLayout is not known.");
                return null;
            }

            return IsmRebarGeometryBuilder.GridHookDirections((int)layerCount, (int)barsPerLayer, (double)depth, (double)width);
        }

        /// <summary>
        /// Unlike the hook directions, a missing value here gives null instead of an error.
        /// </summary>
        protected override List<IsmPoint2D> GetBarPositions()
        {
            List<IsmPoint2D> barPositions = null;

            var layers = this.LayerCount;
            var barsPerLayer = this.BarsPerLayer;
            var depth = this.Depth;
            var width = this.Width;

            if (layers != null && barsPerLayer != null && depth != null && width != null)
            {
                barPositions = IsmRebarGeometryBuilder.GridLayout(
                    (int)layers,
                    (int)barsPerLayer,
                    (double)depth,
                    (double)width
                );
            }

            return barPositions;
        }

        /// <summary>
        /// Depth and Width are copied from the shadow only when both already match it within the
        /// tolerance. The method returns false when the shadow is missing, is not a grid rebar, or
        /// differs in either value, and in those cases nothing is changed.
        /// </summary>
        public override bool CopyShadowDimensions(double tolerance)
        {
            var shadow = ShadowObject() as IsmGridParallelRebar;

            if (shadow == null)
                return false;

            if (IsmMath.DoubleEquals(Depth, shadow.Depth, 0, tolerance)
                && IsmMath.DoubleEquals(Width, shadow.Width, 0, tolerance))
            {
                Depth = shadow.Depth;
                Width = shadow.Width;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// The count is the product of the two values, for example 4 bars per layer in 3 layers
        /// gives 12. It is null if either value is unset.
        /// </summary>
        public override int? GetBarCount()
        {
            var barsPerLayer = BarsPerLayer;
            var layerCount = LayerCount;

            return (barsPerLayer == null || layerCount == null) ? (int?)null : barsPerLayer.Value * layerCount.Value;
        }

        #endregion

        #region IsmGridParallelRebar Properties

        /// <summary>
        /// The value lives in the instance under the name "BarsPerLayer", and the cast passes a
        /// null from GetProperty through as null.
        /// </summary>
        public int? BarsPerLayer
        {
            get { return (int?)GetProperty("BarsPerLayer"); }
            set { SetProperty("BarsPerLayer", value); }
        }

        public double? Depth
        {
            get { return (double?)GetProperty("Depth"); }
            set { SetProperty("Depth", value); }
        }

        public int? LayerCount
        {
            get { return (int?)GetProperty("LayerCount"); }
            set { SetProperty("LayerCount", value); }
        }

        public double? Width
        {
            get { return (double?)GetProperty("Width"); }
            set { SetProperty("Width", value); }
        }

        #endregion

        #region IIsmGridParallelRebar Properties

        /// <summary>
        /// The explicit implementations for API 3.0, 4.0 and 5.0 all forward to the public
        /// properties, so every interface version reads and writes the same stored values.
        /// </summary>
        int? Api_3_0.IIsmGridParallelRebar.BarsPerLayer { get { return BarsPerLayer; } set { BarsPerLayer = value; } }
        double? Api_3_0.IIsmGridParallelRebar.Depth { get { return Depth; } set { Depth = value; } }
        int? Api_3_0.IIsmGridParallelRebar.LayerCount { get { return LayerCount; } set { LayerCount = value; } }
        double? Api_3_0.IIsmGridParallelRebar.Width { get { return Width; } set { Width = value; } }

        int? Api_4_0.IIsmGridParallelRebar.BarsPerLayer { get { return BarsPerLayer; } set { BarsPerLayer = value; } }
        double? Api_4_0.IIsmGridParallelRebar.Depth { get { return Depth; } set { Depth = value; } }
        int? Api_4_0.IIsmGridParallelRebar.LayerCount { get { return LayerCount; } set { LayerCount = value; } }
        double? Api_4_0.IIsmGridParallelRebar.Width { get { return Width; } set { Width = value; } }

        int? Api_5_0.IIsmGridParallelRebar.BarsPerLayer { get { return BarsPerLayer; } set { BarsPerLayer = value; } }
        double? Api_5_0.IIsmGridParallelRebar.Depth { get { return Depth; } set { Depth = value; } }
        int? Api_5_0.IIsmGridParallelRebar.LayerCount { get { return LayerCount; } set { LayerCount = value; } }
        double? Api_5_0.IIsmGridParallelRebar.Width { get { return Width; } set { Width = value; } }

        #endregion
    }
}
