/*
 * Holds three analytic solids (a skewed cone, a sphere and a torus or pipe section) as plain
 * records that compute no geometry. Each constructor stores its arguments in private fields that
 * no member changes afterwards, and the matching Get method returns them through out parameters in
 * the same order. Consumers either call the getter directly or pass an AbstractDDHandler to
 * DispatchToDDHandler, which calls the handler back with the shape itself so the handler can then
 * read it through the getter.
 */
using System;
using System.ComponentModel;

using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;


namespace Bentley.GeometryNET.Basic {
    //! Analytic geometry conforming to type @ref ISkewedCone.
    [Serializable] public class SkewedCone: ISkewedCone
    {
        /// <summary>
        /// Gives the center of the first cross section and the frame whose xy plane holds the
        /// circle of radius mRadiusA.
        /// </summary>
        private IPlacement mPlacement;
        /// <summary>
        /// Free point rather than a height along z, so the second circle can sit off the axis and
        /// the cone can skew.
        /// </summary>
        private DPoint3d   mCenterB;
        private Double mRadiusA;
        private Double mRadiusB;
        /// <summary>
        /// When true the end caps are closed, making a solid instead of an open surface.
        /// </summary>
        private bool   mbSolidFlag;

        //! Initialize data.
        public SkewedCone
            ([Description("Center and orientation")]
            IPlacement placement, 
            [Description("center at final cross section")]
            DPoint3d centerB, 
            [Description("radius in xy plane at origin.")]
            Double radiusA, 
            [Description("radius parallel to xy plane at centerB")]
            Double radiusB,
            [Description("true for closed caps")]
            bool bSolidFlag) 
        {
            // Values are stored as given with no range check, so a null placement or zero or
            // negative radii pass through unchanged.
            mPlacement = placement;
            mCenterB=centerB;
            mRadiusA=radiusA;
            mRadiusB=radiusB;
            mbSolidFlag = bSolidFlag;
        }

        //! Return requested data.
        public void GetSkewedCone
            ([Description("Center and orientation")]
            out IPlacement placement, 
            [Description("center at final cross section")]
            out DPoint3d centerB, 
            [Description("radius in xy plane at origin.")]
            out Double radiusA, 
            [Description("radius parallel to xy plane at centerB")]
            out Double radiusB,
            [Description("true for closed caps")]
            out bool bSolidFlag) 
        {
            // Hands back the same IPlacement reference the object holds, so caller and cone share
            // that placement.
            placement = mPlacement;
            centerB = mCenterB;
            radiusA = mRadiusA;
            radiusB = mRadiusB;
            bSolidFlag = mbSolidFlag;
            }
        //! Dispatch to the handler's ISkewedCone method

        public virtual void DispatchToDDHandler(AbstractDDHandler handler) 
        {
            // Double dispatch: this has static type SkewedCone, so overload resolution picks the
            // handler overload that accepts this shape.
            handler.DDHandle (this);
        }

    }

    //! Analytic sphere.
    [Serializable] public class Sphere: ISphere
    {
        private IPlacement mPlacement;
        private Double mRadius;

        //! Initialize data.
        public Sphere
            ([Description("Center and orientation")]
            IPlacement placement, 
            [Description("Sphere radius.") ]
            Double radius) 
        {
            mPlacement = placement;
            mRadius=radius;
        }

        //! Return requested data.
        public void GetSphere
            ([Description("Center and orientation")]
            out IPlacement placement, 
            [Description("Sphere radius.") ]
            out Double radius) 
        {
            placement = mPlacement;
            radius = mRadius;
        }

        /// <summary>
        /// Same callback pattern as the cone, selecting the handler's sphere overload.
        /// </summary>
        public virtual void DispatchToDDHandler(AbstractDDHandler handler) 
        {
            handler.DDHandle (this);
        }
    }

    //! Torus or section torus.
    [Serializable] public class TorusPipe: ITorusPipe
    {
        private IPlacement mPlacement;
        /// <summary>
        /// Elbow radius, from the torus center to the centerline of the pipe.
        /// </summary>
        private Double     mRadiusA;
        /// <summary>
        /// Pipe radius, measured around that centerline.
        /// </summary>
        private Double     mRadiusB;
        /// <summary>
        /// Start and sweep are measured in the placement's xy plane and fix which arc of the elbow
        /// the pipe follows; a smaller sweep gives a section torus.
        /// </summary>
        private Angle mStartAngle;
        private Angle mSweepAngle;
        private bool   mbSolidFlag;
        
        //! Initialize data.
        public TorusPipe
            ([Description("Center and orientation")]
            IPlacement placement, 
            [Description("Elbow radius") ]
            Double radiusA, 
            [Description("Pipe radius")]
            Double radiusB,
            [Description("Start angle in xy plane") ]
            Angle startAngle, 
            [Description("Sweep angle in xy plane")]
            Angle sweepAngle,
            [Description("true for closed caps")]
            bool bSolidFlag) 
        {
            // As with the cone, angles and radii are kept exactly as passed, with no normalization
            // or validation.
            mPlacement = placement;
            mRadiusA=radiusA;
            mRadiusB=radiusB;
            mStartAngle = startAngle;
            mSweepAngle = sweepAngle;
            mbSolidFlag = bSolidFlag;
        }

        //! Return requested data.
        public void GetTorusPipe
            ([Description("Center and orientation")]
            out IPlacement placement, 
            [Description("Elbow radius") ]
            out Double radiusA, 
            [Description("Pipe radius")]
            out Double radiusB,
            [Description("Start angle in xy plane") ]
            out Angle startAngle, 
            [Description("Sweep angle in xy plane")]
            out Angle sweepAngle,
            [Description("true for closed caps")]
            out bool bSolidFlag) 
        {
            placement = mPlacement;
            radiusA = mRadiusA;
            radiusB = mRadiusB;
            startAngle = mStartAngle;
            sweepAngle = mSweepAngle;
            bSolidFlag = mbSolidFlag;
        }

        public virtual void DispatchToDDHandler(AbstractDDHandler handler) 
        {
            handler.DDHandle (this);
        }
    }
}
