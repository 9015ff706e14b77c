using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using Bentley.Structural.Ism.Api_5_0;
using IECInstance = Bentley.ECObjects.Instance.IECInstance;


namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    ///   Implements an IsmCustomParallelRebar which may have any bar positions.
    /// </summary>
    public class IsmCustomParallelRebar : IsmParallelRebar, Api_3_0.IIsmCustomParallelRebar, Api_4_0.IIsmCustomParallelRebar, IIsmCustomParallelRebar
    {
        #region Properties

        /// <summary>
        /// Each class keeps its own holder info, and PropertyHolderInfo() returns it.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;

        static IsmCustomParallelRebar()
        {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.CustomParallelRebar, "IsmCustomParallelRebar");
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// The body is empty on purpose. Calling it forces the static constructor to run, which
        /// registers this type's property info.
        /// </summary>
        public static void InitializeClass()
        {
        }

        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            // Inherited properties are registered first, so this type's info also holds those of
            // IsmParallelRebar.
            IsmParallelRebar.InitializePropertyHolderInfo(info);
            // BarPositions is an editable list of 2D points, exposed from API V2 through V5.
            info.AddEcGeometryListProperty("BarPositions", Api.V2, Api.V5, PropertyGeometryType.Point2D,
                                           PropertyCoordinateSystem.None, PropertyEditability.Editable, "L", typeof(IsmPoint2D));
        }

        /// <summary>
        ///   Define the BarPositions relative to the site of this rebar.
        /// </summary>
        /// <remarks>
        ///   x is in the direction of the curve through the bars.
        ///   y is the inward direction of the site.  (Some may be negative)
        /// </remarks>
        public List<IsmPoint2D> BarPositions
        {
            get { return (List<IsmPoint2D>)GetProperty("BarPositions"); }
            set { SetProperty("BarPositions", value); }
        }

        #endregion

        #region Constructors

        public IsmCustomParallelRebar(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel)
        {
        }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        #endregion

        #region Validation

        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);
            // A null BarPositions is reported under the key "BarPositions.Required".
            checkResults.CheckNonNull("BarPositions.Required", this, BarPositions, "BarPositions must be set.");
        }

        #endregion
        protected override void AdjustForFlippedRAxisSAxis()
        {
            List<IsmPoint2D> barPositions = BarPositions;
            if (barPositions == null)
                return;

            for (int i = 0, count = barPositions.Count; i < count; i++)
            {
                IsmPoint2D barPos = barPositions[i];
                // Mirroring the R and S axes reverses the direction along the curve through the
                // bars, so only X is negated. Y is measured inward from the site and keeps its
                // sign.
                barPositions[i] = new IsmPoint2D(-barPos.X, barPos.Y);
            }
            // The edited list is written back through the setter so that the property store
            // receives the change.
            BarPositions = barPositions;
        }

        protected override void AdjustForFlippedSAxisTAxis()
        {
            List<IsmPoint2D> barPositions = BarPositions;
            if (barPositions == null)
                return;

            for (int i = 0, count = barPositions.Count; i < count; i++)
            {
                IsmPoint2D barPos = barPositions[i];
                // Flipping the S and T axes negates both coordinates. For example, (2, 3) becomes
                // (-2, -3).
                barPositions[i] = new IsmPoint2D(-barPos.X, -barPos.Y);
            }
            BarPositions = barPositions;
        }

        #region Inherited from IsmRebar

        public override bool CopyShadowDimensions(double tolerance)
        {
            // The shadow must be of this same type. Otherwise nothing is changed and false is
            // returned.
            IsmCustomParallelRebar shadowObject = ShadowObject() as IsmCustomParallelRebar;
            if (shadowObject == null)
                return false;

            List<IsmPoint2D> barPositions = BarPositions;
            List<IsmPoint2D> shadowBarPositions = shadowObject.BarPositions;
            if (barPositions == null || shadowBarPositions == null)
                return false;

            if (barPositions.Count != shadowBarPositions.Count)
                return false;

            // Positions are compared index by index, so the same points in a different order count
            // as a mismatch.
            for (int i = 0; i < barPositions.Count; i++)
                if (!barPositions[i].Equals(shadowBarPositions[i], 0, tolerance))
                    return false;

            // The shadow positions replace our own only when every one matched within the
            // tolerance. Near-equal values then become identical to the shadow's.
            BarPositions = shadowBarPositions;

            return true;
        }

        public override int? GetBarCount()
        {
            IList<IsmPoint2D> barPositions = BarPositions;
            // Returns null when the positions are unset, so an unknown count stays distinct from
            // an empty list, which gives 0.
            return barPositions == null ? (int?) null : barPositions.Count;
        }

        #endregion

        #region IsmRebar internal members

        protected override List<double> OutWardHookDirectionsInRadians()
        {
            List<IsmPoint2D> barPositions = BarPositions;
            if (barPositions == null)
            {
                // The return below is only reached if the helper returns without throwing.
                IsmExceptionHelper.ThrowInternalError("Can't calc hook directions when BarLayout is not known.");
                return null;
            }

            var result = new List<double>(barPositions.Count);

            foreach (IsmPoint2D barPosition in barPositions)
            {
                double x = barPosition.X;
                double y = barPosition.Y;
                double netHookDirectionInRadians;
                // A bar at the origin has no direction of its own, so it is given PI/2 instead of
                // the 0 that Atan2(0, 0) would return.
                if ((x == 0) && (y == 0))
                    netHookDirectionInRadians = Math.PI/2;
                else
                    netHookDirectionInRadians = Math.Atan2(y, x);

                // Atan2 returns values in (-PI, PI]. This shifts them into [0, 2PI). For example,
                // a bar at (0, -1) gives -PI/2, which becomes 3PI/2.
                if (netHookDirectionInRadians < 0)
                    netHookDirectionInRadians += 2*Math.PI;

                result.Add(netHookDirectionInRadians);
            }

            return result;
        }

        protected override List<IsmPoint2D> GetBarPositions()
        {
            return BarPositions;
        }

        #endregion

        #region Explicit Interface


        /// <summary>
        /// Each API version sees the positions as its own point interface. The setters convert back
        /// to IsmPoint2D before storing.
        /// </summary>
        IList<Api_3_0.IIsmPoint2D> Api_3_0.IIsmCustomParallelRebar.BarPositions
        {
            get { return SC.Cast3(BarPositions); }
            set { BarPositions = SC.Cast(value); }
        }


        IList<Api_4_0.IIsmPoint2D> Api_4_0.IIsmCustomParallelRebar.BarPositions
        {
            get { return SC.Cast4(BarPositions); }
            set { BarPositions = SC.Cast(value); }
        }


        IList<IIsmPoint2D> IIsmCustomParallelRebar.BarPositions
        {
            get { return SC.Cast5(BarPositions); }
            set { BarPositions = SC.Cast(value); }
        }

        #endregion
    }


    /// <summary>
    ///   Implements an IsmCustomPerpendicularRebar which may have any path shape.
    /// </summary>
    public class IsmCustomPerpendicularRebar : IsmPerpendicularRebar, Api_3_0.IIsmCustomPerpendicularRebar, Api_4_0.IIsmCustomPerpendicularRebar, IIsmCustomPerpendicularRebar
    {
        #region Properties

        protected static IsmPropertyHolderInfo s_propertyHolderInfo;

        static IsmCustomPerpendicularRebar()
        {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.CustomPerpendicularRebar, "IsmCustomPerpendicularRebar");
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        public static void InitializeClass()
        {
        }

        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmPerpendicularRebar.InitializePropertyHolderInfo(info);
            // BarShape is a single editable 3D curve, exposed from API V2 through V5.
            info.AddEcGeometryProperty("BarShape", Api.V2, Api.V5, typeof(IsmCurve3D), PropertyGeometryType.Curve3D,
                                       PropertyCoordinateSystem.None, PropertyEditability.Editable, "L");
        }

       

        /// <summary>
        ///   Can be a 3D or planar Curve2D.
        ///   3D curves are defined relative to the site of this rebar with x in the direction of the curve through the bars,
        ///   y in the outward direction of the site, z in the direction of the bar hooks.
        ///   If you supply a planar shape it will be "mapped to 3D" by using the y and z coordinates of your supplied shape
        ///   and rotating it by 90 degrees about the y axis so that the y coordinates map to z and the x coordinates map to x, -x.
        /// </summary>
        public IsmCurve3D BarShape
        {
            get { return (IsmCurve3D)GetProperty("BarShape"); }
            set { ForceSetProperty("BarShape", value); }
        }

        /// <summary>
        ///   Can be null or a planar Curve2D.
        ///   Setting a non-null value to this "converts" to an IsmCurve3D which lies within the YZ plane.
        /// </summary>
        public IsmCurve2D PlanarBarShape
        {
            get { return base.PlanarBarShape; }
            set
            {
                // Assigning null clears BarShape. Any other value is stored as a 3D curve lying in
                // the YZ plane, so PlanarBarShape and BarShape always share one stored value.
                if (value == null)
                    BarShape = null;
                else
                    BarShape = value.MappedToYZPlane();
            }
        }

        #endregion

        #region Constructors

        public IsmCustomPerpendicularRebar(IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        #endregion

        #region Validation

        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);
            // A null BarShape is reported under the key "BarShape.Required".
            checkResults.CheckNonNull("BarShape.Required", this, BarShape, "BarShape must be set.");
        }

        #endregion
        protected override void InternalAdjustForFlippedRAxisSAxis()
        {
            // If you are going to mirror the R axis you want the path to still progress "in the +R direction.  
            // So this is a transformation about the YZPlane, and then about the ZXPlane to get it pointing in the +X direction once again.
            IsmCurve3D barShape = BarShape;
            if (barShape == null)
                return;

            barShape = barShape.MirroredAboutYZPlane();
            barShape = barShape.MirroredAboutZXPlane();
            // The shape is stored before the hook check below, so that check reads the mirrored
            // curve.
            BarShape = barShape;

            // Handle special case.  If only one region is planar and linear we flip the hook directions as well.
            if (barShape.RegionCount == 1 && barShape.IsRegionLinear(0))
                NegateHookDirections();
        }

        #region Inherited from IsmRebar

        public override bool CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance)
        {
            // The shadow must be an IsmCustomPerpendicularRebar. Otherwise no change is made.
            IsmCustomPerpendicularRebar shadowObject = ShadowObject() as IsmCustomPerpendicularRebar;
            if (shadowObject == null)
                return false;

            IsmCurve3D barShape = BarShape;
            IsmCurve3D shadowBarShape = shadowObject.BarShape;
            if (barShape == null || shadowBarShape == null)
                return false;

            // The shadow shape is adopted only when it matches within lengthTolerance. Otherwise
            // this shape is left unchanged and false is returned.
            if (barShape.Equals(shadowBarShape, 0, lengthTolerance))
            {
                BarShape = shadowBarShape;
                return true;
            }
            return false;
        }

        #endregion

        #region IsmRebar internal members

        protected override IsmCurve3D GetBarShape()
        {
            return BarShape;
        }

        #endregion

        #region Explicit Interface


        /// <summary>
        /// Every API version gets the same BarShape and PlanarBarShape. Values set through these
        /// interfaces are converted to the current types first.
        /// </summary>
        Api_3_0.IIsmCurve3D Api_3_0.IIsmCustomPerpendicularRebar.BarShape
        {
            get { return BarShape; }
            set { BarShape = SC.Cast(value); }
        }
        Api_3_0.IIsmCurve2D Api_3_0.IIsmCustomPerpendicularRebar.PlanarBarShape
        {
            get { return PlanarBarShape; }
            set { PlanarBarShape = SC.Cast(value); }
        }
        Api_4_0.IIsmCurve3D Api_4_0.IIsmCustomPerpendicularRebar.BarShape
        {
            get { return BarShape; }
            set { BarShape = SC.Cast(value); }
        }
        Api_4_0.IIsmCurve2D Api_4_0.IIsmCustomPerpendicularRebar.PlanarBarShape
        {
            get { return PlanarBarShape; }
            set { PlanarBarShape = SC.Cast(value); }
        }


        IIsmCurve3D IIsmCustomPerpendicularRebar.BarShape
        {
            get { return BarShape; }
            set { BarShape = SC.Cast(value); }
        }
        IIsmCurve2D IIsmCustomPerpendicularRebar.PlanarBarShape
        {
            get { return PlanarBarShape; }
            set { PlanarBarShape = SC.Cast(value); }
        }

        #endregion
    }
}
