/*
 * Holds one section's properties as nullable doubles behind plain get/set pairs, so a single
 * object can serve as the section-properties interface of the Api_3_0, Api_4_0 and Api_5_0
 * namespaces. A null value stays null through every operation here. The one non-trivial method,
 * MirroredAboutYAxis, builds the reflection of the section across its Y axis on a memberwise copy.
 * It negates the X-dependent values, swaps the paired extremes and moduli, and maps the principal
 * angle into its mirror image. The original instance is never modified.
 */
using System;

using PropertyCatalog_ClientApi = Bentley.Structural.PropertyCatalog.Client;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using System.Xml.Serialization;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// A container class to hold one IIsmSectionProperties Implementation 
    /// </summary>
    public class IsmSectionProperties : Api_3_0.IIsmSectionProperties, Api_4_0.IIsmSectionProperties, Api_5_0.IIsmSectionProperties
    {
        // returns a mirror image of "this"

        public IsmSectionProperties MirroredAboutYAxis()
        {
            // MemberwiseClone copies every backing field, so every value not reassigned below
            // carries over unchanged. That covers Area, the XX and YY inertias, the torsion and
            // warping constants and all Y coordinates. Because every field is a double?, the copy
            // holds its own values and writes to it never reach this instance.
            IsmSectionProperties impSps = (IsmSectionProperties)(MemberwiseClone());

            // Reflecting across the Y axis maps x to -x, so the X coordinate of the plastic
            // centroid changes sign; for example 0.05 becomes -0.05, and null stays null.
            impSps.PlasticCentroid_X = (null == PlasticCentroid_X) ?
                (double?)null : -PlasticCentroid_X;

            // The product of inertia integrates x times y over the area, so flipping the sign of x
            // negates it; for example 12.0 becomes -12.0.
            impSps.ProductOfInertia_XY = (null == ProductOfInertia_XY) ?
                (double?)null : -ProductOfInertia_XY;

            // The fibre that sat at the largest X lands at the smallest X after mirroring, so the
            // two YY moduli trade places as they stand, with no change of sign.
            impSps.SectionModulus_YY_MaxX = SectionModulus_YY_MinX;
            impSps.SectionModulus_YY_MinX = SectionModulus_YY_MaxX;
            // Only the X coordinate of the shear center is negated; ShearCenter_Y is copied
            // unchanged by the clone.
            impSps.ShearCenter_X = (null == ShearCenter_X) ?
                (double?)null : -ShearCenter_X;

            // Selects which principal-axis pair is swapped below. It stays false when neither
            // AngleXtoU nor TanAngleXtoU is known, and in that case the V pair is swapped.
            bool expectedToBeZero = false;

            // A negative angle is reflected the same way but kept negative.
            if (null != AngleXtoU) // can do
            {
                // Half a turn expressed in API angle units. For example, if OneRadianInApiUnits
                // returned about 57.2958, halfCircle would be 180.
                double halfCircle = Math.PI * IsmUnits.OneRadianInApiUnits();

                // With halfCircle at 180, a positive angle of 30 maps to 150 and a negative angle
                // of -30 maps to -150. A zero angle keeps its value in the copy and sets the flag
                // instead.
                if (0 == AngleXtoU) // no change... should be zero
                    expectedToBeZero = true;
                else if (AngleXtoU > 0)
                    impSps.AngleXtoU = halfCircle - (double)AngleXtoU;
                else
                    impSps.AngleXtoU = -halfCircle - (double)AngleXtoU;
            }

            // The tangent is negated, matching the angle mapping because tan(180 - a) equals
            // -tan(a); for example 0.577 becomes -0.577.
            if (null != TanAngleXtoU) // can do
            {
                // This overwrites whatever the angle block decided, so when both values are
                // present the tangent alone chooses the swap. With a tangent of 0.2 and an angle
                // of 0, for instance, the flag ends up false.
                expectedToBeZero = (0 == TanAngleXtoU);
                impSps.TanAngleXtoU = (TanAngleXtoU == null) ?
                    (double?)null : -(double)TanAngleXtoU;
            }

            // A nonzero principal angle reverses the direction of V under the reflection, so the V
            // extremes and the UU moduli trade places. A zero angle means U lies along X and is
            // the axis reversed, so the U extremes and the VV moduli trade instead.
            if (false == expectedToBeZero)
                {
                // The values are exchanged exactly as stored; neither the distances nor the moduli
                // change sign.
                impSps.MaxV_FromCentroid = MinV_FromCentroid;
                impSps.MinV_FromCentroid = MaxV_FromCentroid;
                impSps.SectionModulus_UU_MaxV = SectionModulus_UU_MinV;
                impSps.SectionModulus_UU_MinV = SectionModulus_UU_MaxV;
                }
            else
                {
                // Reached only when the flag is true, that is when the deciding value, the tangent
                // if known and otherwise the angle, is zero.
                impSps.MaxU_FromCentroid = MinU_FromCentroid;
                impSps.MinU_FromCentroid = MaxU_FromCentroid;
                impSps.SectionModulus_VV_MaxU = SectionModulus_VV_MinU;
                impSps.SectionModulus_VV_MinU = SectionModulus_VV_MaxU;
                }

            // The caller gets a new instance; this one keeps its unmirrored values.
            return impSps;
        }

        #region IIsmSectionProperties Members

        /// <summary>
        /// Angle from the X axis to the principal U axis in API angle units; MirroredAboutYAxis
        /// maps a value a to halfCircle - a, or to -halfCircle - a when it is negative.
        /// </summary>
        private double? m_AngleXtoU;
        public double? AngleXtoU
        {
            get { return m_AngleXtoU; }
            set { m_AngleXtoU = value; }
        }

        private double? m_Area;
        public double? Area
        {
            get { return m_Area; }
            set { m_Area = value; }
        }

        private double? m_ExternalPerimeter;
        public double? ExternalPerimeter
        {
            get { return m_ExternalPerimeter; }
            set { m_ExternalPerimeter = value; }
        }

        private double? m_InternalPerimeter;
        public double? InternalPerimeter
        {
            get { return m_InternalPerimeter; }
            set { m_InternalPerimeter = value; }
        }

        /// <summary>
        /// Swapped with MinU_FromCentroid by MirroredAboutYAxis only when the principal angle is
        /// zero.
        /// </summary>
        private double? m_MaxU_FromCentroid;
        public double? MaxU_FromCentroid
        {
            get { return m_MaxU_FromCentroid; }
            set { m_MaxU_FromCentroid = value; }
        }

        /// <summary>
        /// Swapped with MinV_FromCentroid by MirroredAboutYAxis whenever the deciding angle value
        /// is nonzero or unknown.
        /// </summary>
        private double? m_MaxV_FromCentroid;
        public double? MaxV_FromCentroid
        {
            get { return m_MaxV_FromCentroid; }
            set { m_MaxV_FromCentroid = value; }
        }

        private double? m_MinU_FromCentroid;
        public double? MinU_FromCentroid
        {
            get { return m_MinU_FromCentroid; }
            set { m_MinU_FromCentroid = value; }
        }

        private double? m_MinV_FromCentroid;
        public double? MinV_FromCentroid
        {
            get { return m_MinV_FromCentroid; }
            set { m_MinV_FromCentroid = value; }
        }

        /// <summary>
        /// The XX and YY moments of inertia are left unchanged by the mirror, since squaring x or y
        /// removes any sign flip.
        /// </summary>
        private double? m_MomentOfInertia_XX;
        public double? MomentOfInertia_XX
        {
            get { return m_MomentOfInertia_XX; }
            set { m_MomentOfInertia_XX = value; }
        }

        private double? m_MomentOfInertia_YY;
        public double? MomentOfInertia_YY
        {
            get { return m_MomentOfInertia_YY; }
            set { m_MomentOfInertia_YY = value; }
        }

        private double? m_MomentOfInertia_UU;
        public double? MomentOfInertia_UU
        {
            get { return m_MomentOfInertia_UU; }
            set { m_MomentOfInertia_UU = value; }
        }

        private double? m_MomentOfInertia_VV;
        public double? MomentOfInertia_VV
        {
            get { return m_MomentOfInertia_VV; }
            set { m_MomentOfInertia_VV = value; }
        }

        /// <summary>
        /// Negated by MirroredAboutYAxis; PlasticCentroid_Y below is copied unchanged.
        /// </summary>
        private double? m_PlasticCentroid_X;
        public double? PlasticCentroid_X
        {
            get { return m_PlasticCentroid_X; }
            set { m_PlasticCentroid_X = value; }
        }

        private double? m_PlasticCentroid_Y;
        public double? PlasticCentroid_Y
        {
            get { return m_PlasticCentroid_Y; }
            set { m_PlasticCentroid_Y = value; }
        }

        private double? m_PlasticSectionModulus_XX;
        public double? PlasticSectionModulus_XX
        {
            get { return m_PlasticSectionModulus_XX; }
            set { m_PlasticSectionModulus_XX = value; }
        }

        private double? m_PlasticSectionModulus_YY;
        public double? PlasticSectionModulus_YY
        {
            get { return m_PlasticSectionModulus_YY; }
            set { m_PlasticSectionModulus_YY = value; }
        }

        private double? m_PlasticSectionModulus_UU;
        public double? PlasticSectionModulus_UU
        {
            get { return m_PlasticSectionModulus_UU; }
            set { m_PlasticSectionModulus_UU = value; }
        }

        private double? m_PlasticSectionModulus_VV;
        public double? PlasticSectionModulus_VV
        {
            get { return m_PlasticSectionModulus_VV; }
            set { m_PlasticSectionModulus_VV = value; }
        }

        private double? m_PolarMomentOfInertia;
        public double? PolarMomentOfInertia
        {
            get { return m_PolarMomentOfInertia; }
            set { m_PolarMomentOfInertia = value; }
        }

        private double? m_PolarMomentOfInertia_ShearCenter;
        public double? PolarMomentOfInertia_ShearCenter
        {
            get { return m_PolarMomentOfInertia_ShearCenter; }
            set { m_PolarMomentOfInertia_ShearCenter = value; }
        }

        private double? m_PolarRadiusOfGyration_ShearCenter;
        public double? PolarRadiusOfGyration_ShearCenter
        {
            get { return m_PolarRadiusOfGyration_ShearCenter; }
            set { m_PolarRadiusOfGyration_ShearCenter = value; }
        }

        private double? m_PolarSectionModulus;
        public double? PolarSectionModulus
        {
            get { return m_PolarSectionModulus; }
            set { m_PolarSectionModulus = value; }
        }

        /// <summary>
        /// The only inertia value whose sign MirroredAboutYAxis changes.
        /// </summary>
        private double? m_ProductOfInertia_XY;
        public double? ProductOfInertia_XY
        {
            get { return m_ProductOfInertia_XY; }
            set { m_ProductOfInertia_XY = value; }
        }

        private double? m_RadiusOfGyration_XX;
        public double? RadiusOfGyration_XX
        {
            get { return m_RadiusOfGyration_XX; }
            set { m_RadiusOfGyration_XX = value; }
        }

        private double? m_RadiusOfGyration_YY;
        public double? RadiusOfGyration_YY
        {
            get { return m_RadiusOfGyration_YY; }
            set { m_RadiusOfGyration_YY = value; }
        }

        private double? m_PolarRadiusOfGyration;
        public double? PolarRadiusOfGyration
        {
            get { return m_PolarRadiusOfGyration; }
            set { m_PolarRadiusOfGyration = value; }
        }

        private double? m_RadiusOfGyration_UU;
        public double? RadiusOfGyration_UU
        {
            get { return m_RadiusOfGyration_UU; }
            set { m_RadiusOfGyration_UU = value; }
        }

        private double? m_RadiusOfGyration_VV;
        public double? RadiusOfGyration_VV
        {
            get { return m_RadiusOfGyration_VV; }
            set { m_RadiusOfGyration_VV = value; }
        }

        private double? m_SectionModulus_XX_Max;
        public double? SectionModulus_XX_Max
        {
            get { return m_SectionModulus_XX_Max; }
            set { m_SectionModulus_XX_Max = value; }
        }

        /// <summary>
        /// The XX moduli are keyed to Y extremes, which the Y-axis reflection leaves in place, so
        /// the mirror does not swap them.
        /// </summary>
        private double? m_SectionModulus_XX_MaxY;
        public double? SectionModulus_XX_MaxY
        {
            get { return m_SectionModulus_XX_MaxY; }
            set { m_SectionModulus_XX_MaxY = value; }
        }

        private double? m_SectionModulus_XX_Min;
        public double? SectionModulus_XX_Min
        {
            get { return m_SectionModulus_XX_Min; }
            set { m_SectionModulus_XX_Min = value; }
        }

        private double? m_SectionModulus_XX_MinY;
        public double? SectionModulus_XX_MinY
        {
            get { return m_SectionModulus_XX_MinY; }
            set { m_SectionModulus_XX_MinY = value; }
        }

        private double? m_SectionModulus_YY_Max;
        public double? SectionModulus_YY_Max
        {
            get { return m_SectionModulus_YY_Max; }
            set { m_SectionModulus_YY_Max = value; }
        }

        /// <summary>
        /// Always swapped with SectionModulus_YY_MinX by MirroredAboutYAxis, whatever the angle.
        /// </summary>
        private double? m_SectionModulus_YY_MaxX;
        public double? SectionModulus_YY_MaxX
        {
            get { return m_SectionModulus_YY_MaxX; }
            set { m_SectionModulus_YY_MaxX = value; }
        }

        private double? m_SectionModulus_YY_Min;
        public double? SectionModulus_YY_Min
        {
            get { return m_SectionModulus_YY_Min; }
            set { m_SectionModulus_YY_Min = value; }
        }

        private double? m_SectionModulus_YY_MinX;
        public double? SectionModulus_YY_MinX
        {
            get { return m_SectionModulus_YY_MinX; }
            set { m_SectionModulus_YY_MinX = value; }
        }

        private double? m_SectionModulus_UU_Max;
        public double? SectionModulus_UU_Max
        {
            get { return m_SectionModulus_UU_Max; }
            set { m_SectionModulus_UU_Max = value; }
        }

        /// <summary>
        /// Swapped with SectionModulus_UU_MinV under the same condition as the V extremes.
        /// </summary>
        private double? m_SectionModulus_UU_MaxV;
        public double? SectionModulus_UU_MaxV
        {
            get { return m_SectionModulus_UU_MaxV; }
            set { m_SectionModulus_UU_MaxV = value; }
        }

        private double? m_SectionModulus_UU_Min;
        public double? SectionModulus_UU_Min
        {
            get { return m_SectionModulus_UU_Min; }
            set { m_SectionModulus_UU_Min = value; }
        }

        private double? m_SectionModulus_UU_MinV;
        public double? SectionModulus_UU_MinV
        {
            get { return m_SectionModulus_UU_MinV; }
            set { m_SectionModulus_UU_MinV = value; }
        }

        private double? m_SectionModulus_VV_Max;
        public double? SectionModulus_VV_Max
        {
            get { return m_SectionModulus_VV_Max; }
            set { m_SectionModulus_VV_Max = value; }
        }

        /// <summary>
        /// Swapped with SectionModulus_VV_MinU only when the principal angle is zero.
        /// </summary>
        private double? m_SectionModulus_VV_MaxU;
        public double? SectionModulus_VV_MaxU
        {
            get { return m_SectionModulus_VV_MaxU; }
            set { m_SectionModulus_VV_MaxU = value; }
        }

        private double? m_SectionModulus_VV_Min;
        public double? SectionModulus_VV_Min
        {
            get { return m_SectionModulus_VV_Min; }
            set { m_SectionModulus_VV_Min = value; }
        }

        private double? m_SectionModulus_VV_MinU;
        public double? SectionModulus_VV_MinU
        {
            get { return m_SectionModulus_VV_MinU; }
            set { m_SectionModulus_VV_MinU = value; }
        }

        private double? m_ShearArea_X;
        public double? ShearArea_X
        {
            get { return m_ShearArea_X; }
            set { m_ShearArea_X = value; }
        }

        private double? m_ShearArea_Y;
        public double? ShearArea_Y
        {
            get { return m_ShearArea_Y; }
            set { m_ShearArea_Y = value; }
        }

        /// <summary>
        /// Negated by MirroredAboutYAxis.
        /// </summary>
        private double? m_ShearCenter_X;
        public double? ShearCenter_X
        {
            get { return m_ShearCenter_X; }
            set { m_ShearCenter_X = value; }
        }

        private double? m_ShearCenter_Y;
        public double? ShearCenter_Y
        {
            get { return m_ShearCenter_Y; }
            set { m_ShearCenter_Y = value; }
        }

        private double? m_StiffnessTorsionConstant;
        public double? StiffnessTorsionConstant
        {
            get { return m_StiffnessTorsionConstant; }
            set { m_StiffnessTorsionConstant = value; }
        }

        private double? m_StressTorsionConstant;
        public double? StressTorsionConstant
        {
            get { return m_StressTorsionConstant; }
            set { m_StressTorsionConstant = value; }
        }

        /// <summary>
        /// Negated by MirroredAboutYAxis. When it is set, its zero test overrides AngleXtoU in
        /// choosing which principal pair to swap.
        /// </summary>
        private double? m_TanAngleXtoU;
        public double? TanAngleXtoU
        {
            get { return m_TanAngleXtoU; }
            set { m_TanAngleXtoU = value; }
        }

        /// <summary>
        /// Copied unchanged by MirroredAboutYAxis, like the other torsion-related constants.
        /// </summary>
        private double? m_WarpingConstant;
        public double? WarpingConstant
        {
            get { return m_WarpingConstant; }
            set { m_WarpingConstant = value; }
        }

        #endregion
    }
}
