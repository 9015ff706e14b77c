/*
 * Implements a rebar with exactly one bar as a specialization of the parallel rebar. Its bar
 * layout and outward hook directions come from the single-bar helpers in IsmRebarGeometryBuilder,
 * the bar count is fixed at one, and the cross-section axis-flip adjustments do nothing. Property
 * metadata lives in a static table that the static constructor builds once and every instance
 * reuses. The start and end hook directions appear as single nullable angles but are stored in the
 * base class's list-valued hook properties, converted in both directions. Explicit 3.0, 4.0 and
 * 5.0 interface members forward to these public properties.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmSingleRebar :
        IsmParallelRebar,
        Api_3_0.IIsmSingleRebar,
        Api_4_0.IIsmSingleRebar,
        Api_5_0.IIsmSingleRebar
    {
        #region private variables

        /// <summary>
        /// Metadata table returned by PropertyHolderInfo; it is built by the static constructor
        /// before any instance uses it.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;

        #endregion
        #region static methods

        static IsmSingleRebar()
        {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.SingleRebar, "IsmSingleRebar");
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        public static void InitializeClass()
        {
            // calling this method forces the static constructor to be called
        }

        /// <summary>
        /// Hides the base static method with the same name; it adds no properties, so the
        /// registered set matches the parallel rebar's.
        /// </summary>
        protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmParallelRebar.InitializePropertyHolderInfo(info);
        }

        #endregion
        #region constructication

        public IsmSingleRebar(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel) { }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }
        #endregion
        #region base methods

        /// <summary>
        /// Single rebars add no checks of their own beyond the base checks.
        /// </summary>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);
        }

        #endregion
        #region internal methods

        protected override void AdjustForFlippedRAxisSAxis()
        {
            // single rebars are not effected by flipping their cross section axes in that they are always symmetrical
        }

        protected override void AdjustForFlippedSAxisTAxis()
        {
            // single rebars are not effected by flipping their cross section axes in that they are always symmetrical
        }

        /// <summary>
        /// Hook directions for the single bar, in radians, taken from the geometry builder.
        /// </summary>
        protected override List<double> OutWardHookDirectionsInRadians()
        {
            return IsmRebarGeometryBuilder.SingleBarHookDirections();
        }

        /// <summary>
        /// Returns the bar locations for the shape. The return value is a list of positions relative to the local coordinate axis.
        /// </summary>
        protected override List<IsmPoint2D> GetBarPositions()
        {
            return IsmRebarGeometryBuilder.SingleBarLayout();
        }

        #endregion
        #region CopyShadowDimensions

        /// <summary>
        /// Copies the shadow dimensions onto this rebar.
        /// </summary>
        public override bool CopyShadowDimensions(double tolerance)
        {
            // Copies no dimension values; the result only says whether a shadow single rebar
            // exists. The as-cast gives null when the shadow is absent or of another type, which
            // returns false.
            IsmSingleRebar shadowRebar = ShadowObject() as IsmSingleRebar;
            if (shadowRebar == null)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region IIsmRebar_Basic Members

        /// <summary>
        /// Fixed at one whatever the stored properties hold.
        /// </summary>
        public override Int32? GetBarCount()
        {
            return 1;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Reads the first stored direction; for example, a stored list of 1.57 and 3.14 gives
        /// 1.57, and a null or empty list gives null.
        /// </summary>
        public double? StartHookDirection
        {
            get { return FromInternalHookDirections(this.StartHookDirections); }
            set { this.StartHookDirections = ToInternalHookDirections(value); }
        }

        public double? EndHookDirection
        {
            get { return FromInternalHookDirections(this.EndHookDirections); }
            set { this.EndHookDirections = ToInternalHookDirections(value); }
        }

        /// <summary>
        /// Null becomes a null list rather than an empty one, so clearing the angle clears the
        /// stored directions; any value is wrapped in a one-element list.
        /// </summary>
        private static List<double> ToInternalHookDirections(double? hookDirection)
        {
            if (!hookDirection.HasValue)
                return null;

            return new List<double>() { hookDirection.Value };
        }

        /// <summary>
        /// Entries after the first are ignored, which matches the one-element lists that
        /// ToInternalHookDirections writes.
        /// </summary>
        private static double? FromInternalHookDirections(List<double> hookDirections)
        {
            if (hookDirections == null || hookDirections.Count == 0)
                return null;

            return hookDirections[0];
        }

        #endregion

        #region IIsmSingleRebar Members

        /// <summary>
        /// Each API version's hook-direction members go through the public properties, so
        /// conversion happens in one place.
        /// </summary>
        double? Api_3_0.IIsmSingleRebar.StartHookDirection
        {
            get { return this.StartHookDirection; }
            set { this.StartHookDirection = value; }
        }

        double? Api_3_0.IIsmSingleRebar.EndHookDirection
        {
            get { return this.EndHookDirection; }
            set { this.EndHookDirection = value; }
        }

        #endregion

        #region IIsmSingleRebar Members

        double? Api_4_0.IIsmSingleRebar.StartHookDirection
        {
            get { return this.StartHookDirection; }
            set { this.StartHookDirection = value; }
        }

        double? Api_4_0.IIsmSingleRebar.EndHookDirection
        {
            get { return this.EndHookDirection; }
            set { this.EndHookDirection = value; }
        }
        #endregion
 
        #region IIsmSingleRebar Members

        double? Api_5_0.IIsmSingleRebar.StartHookDirection
        {
            get { return this.StartHookDirection; }
            set { this.StartHookDirection = value; }
        }

        double? Api_5_0.IIsmSingleRebar.EndHookDirection
        {
            get { return this.EndHookDirection; }
            set { this.EndHookDirection = value; }
        }

        #endregion
 
    }
}
