using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// COM view of a section's computed properties; every value is nullable, so an absent property
    /// reads as null rather than zero. The Max/Min modulus pairs near the end are aliases of the
    /// MaxY/MinY, MaxX/MinX, MaxV/MinV and MaxU/MinU properties and must stay in step with them.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("E0AFBD68-FC4A-4DB4-921C-84AA07C511C0")]
    public interface IIsmSectionProperties
    {
        /// <summary>
        /// Gets Angle XtoU.
        /// </summary>
        INullableDouble AngleXtoU { get; }

        /// <summary>
        /// Gets Area.
        /// </summary>
        INullableDouble Area { get; }

        /// <summary>
        /// Gets Shear Area X.
        /// </summary>
        INullableDouble ShearArea_X { get; }

        /// <summary>
        /// Gets Shear Area Y.
        /// </summary>
        INullableDouble ShearArea_Y { get; }

        /// <summary>
        /// Gets Tangent of Angle XtoU.
        /// </summary>
        INullableDouble TanAngleXtoU { get; }

        /// <summary>
        /// Gets Moment of Inertia XX.
        /// </summary>
        INullableDouble MomentOfInertia_XX { get; }

        /// <summary>
        /// Gets Moment of Inertia YY.
        /// </summary>
        INullableDouble MomentOfInertia_YY { get; }

        /// <summary>
        /// Gets Product of Inertia XY.
        /// </summary>
        INullableDouble ProductOfInertia_XY { get; }

        /// <summary>
        /// Gets Warping Constant.
        /// </summary>
        INullableDouble WarpingConstant { get; }

        /// <summary>
        /// Gets Polar Moment of Inertia.
        /// </summary>
        INullableDouble PolarMomentOfInertia { get; }

        /// <summary>
        /// Gets Polar Moment of Inertia about shear center.
        /// </summary>
        INullableDouble PolarMomentOfInertia_ShearCenter { get; }

        /// <summary>
        /// Gets Radius of Gyration of Polar Moment of Inertia.
        /// </summary>
        INullableDouble PolarRadiusOfGyration { get; }

        /// <summary>
        /// Gets Stiffness Torsion Constant.
        /// </summary>
        INullableDouble StiffnessTorsionConstant { get; }

        /// <summary>
        /// Gets Shear Center XX.
        /// </summary>
        INullableDouble ShearCenter_X { get; }

        /// <summary>
        /// Gets Shear Center YY.
        /// </summary>
        INullableDouble ShearCenter_Y { get; }

        /// <summary>
        /// Gets Radius of Gyration XX.
        /// </summary>
        INullableDouble RadiusOfGyration_XX { get; }

        /// <summary>
        /// Gets Radius of Gyration YY.
        /// </summary>
        INullableDouble RadiusOfGyration_YY { get; }

        /// <summary>
        /// Gets Section Modulus XX at maximum YY.
        /// </summary>
        INullableDouble SectionModulus_XX_MaxY { get; }

        /// <summary>
        /// Gets Section Modulus XX at minimum YY.
        /// </summary>
        INullableDouble SectionModulus_XX_MinY { get; }

        /// <summary>
        /// Gets Section Modulus YY at maximum XX .
        /// </summary>
        INullableDouble SectionModulus_YY_MaxX { get; }

        /// <summary>
        /// Gets Section Modulus YY at minimum XX .
        /// </summary>
        INullableDouble SectionModulus_YY_MinX { get; }

        /// <summary>
        /// Gets Section Modulus XX at maximum YY .
        /// </summary>
        /// <remarks>
        /// This function is a convenience and has the same result as accessing the property SectionModulus_XX_MaxY.
        /// </remarks>
        INullableDouble SectionModulus_XX_Max { get; }

        /// <summary>
        /// Gets Section Modulus XX at minimum YY .
        /// </summary>
        /// <remarks>
        /// This function is a convenience and has the same result as accessing the property SectionModulus_XX_MinY.
        /// </remarks>
        INullableDouble SectionModulus_XX_Min { get; }

        /// <summary>
        /// Gets Section Modulus YY at maximum XX .
        /// </summary>
        /// <remarks>
        /// This function is a convenience and has the same result as accessing the property SectionModulus_YY_MaxX.
        /// </remarks>
        INullableDouble SectionModulus_YY_Max { get; }

        /// <summary>
        /// Gets Section Modulus YY at minimum XX .
        /// </summary>
        /// <remarks>
        /// This function is a convenience and has the same result as accessing the property SectionModulus_YY_MinX.
        /// </remarks>
        INullableDouble SectionModulus_YY_Min { get; }

        /// <summary>
        /// Gets Principal Moment of Inertia UU.
        /// </summary>
        INullableDouble MomentOfInertia_UU { get; }

        /// <summary>
        /// Gets Principal Moment of Inertia VV.
        /// </summary>
        INullableDouble MomentOfInertia_VV { get; }

        /// <summary>
        /// Gets Principal Radius of Gyration UU.
        /// </summary>
        INullableDouble RadiusOfGyration_UU { get; }

        /// <summary>
        /// Gets Principal Radius of Gyration VV.
        /// </summary>
        INullableDouble RadiusOfGyration_VV { get; }

        /// <summary>
        /// Gets Principal Section Modulus UU at maximum VV.
        /// </summary>
        INullableDouble SectionModulus_UU_MaxV { get; }

        /// <summary>
        /// Gets Principal Section Modulus UU at minimum VV.
        /// </summary>
        INullableDouble SectionModulus_UU_MinV { get; }

        /// <summary>
        /// Gets Principal Section Modulus VV at maximum UU.
        /// </summary>
        INullableDouble SectionModulus_VV_MaxU { get; }

        /// <summary>
        /// Gets Principal Section Modulus VV at minimum UU.
        /// </summary>
        INullableDouble SectionModulus_VV_MinU { get; }

        /// <summary>
        /// Gets Principal Section Modulus UU at maximum VV.
        /// </summary>
        /// <remarks>
        /// This function is a convenience and has the same result as accessing the property SectionModulus_UU_MaxV.
        /// </remarks>
        INullableDouble SectionModulus_UU_Max { get; }

        /// <summary>
        /// Gets Principal Section Modulus UU at minimum VV.
        /// </summary>
        /// <remarks>
        /// This function is a convenience and has the same result as accessing the property SectionModulus_UU_MinV.
        /// </remarks>
        INullableDouble SectionModulus_UU_Min { get; }

        /// <summary>
        /// Gets Principal Section Modulus VV at maximum UU.
        /// </summary>
        /// <remarks>
        /// This function is a convenience and has the same result as accessing the property SectionModulus_VV_MaxU.
        /// </remarks>
        INullableDouble SectionModulus_VV_Max { get; }

        /// <summary>
        /// Gets Principal Section Modulus VV at minimum UU.
        /// </summary>
        /// <remarks>
        /// This function is a convenience and has the same result as accessing the property SectionModulus_VV_MinU.
        /// </remarks>
        INullableDouble SectionModulus_VV_Min { get; }

        /// <summary>
        /// Gets Polar Section Modulus.
        /// </summary>
        INullableDouble PolarSectionModulus { get; }

        /// <summary>
        /// Gets maximum distance of section to centroid along U axis.
        /// </summary>
        INullableDouble MaxU_FromCentroid { get; }

        /// <summary>
        /// Gets minimum distance of section to centroid along U axis.
        /// </summary>
        INullableDouble MinU_FromCentroid { get; }

        /// <summary>
        /// Gets maximum distance of section to centroid along V axis.
        /// </summary>
        INullableDouble MaxV_FromCentroid { get; }

        /// <summary>
        /// Gets minimum distance of section to centroid along V axis.
        /// </summary>
        INullableDouble MinV_FromCentroid { get; }

        /// <summary>
        /// Gets plastic centroid X.
        /// </summary>
        INullableDouble PlasticCentroid_X { get; }

        /// <summary>
        /// Gets plastic centroid Y.
        /// </summary>
        INullableDouble PlasticCentroid_Y { get; }

        /// <summary>
        /// Gets plastic section modulus UU.
        /// </summary>
        INullableDouble PlasticSectionModulus_UU { get; }

        /// <summary>
        /// Gets plastic section modulus VV.
        /// </summary>
        INullableDouble PlasticSectionModulus_VV { get; }

        /// <summary>
        /// Gets plastic section modulus X.
        /// </summary>
        INullableDouble PlasticSectionModulus_XX { get; }

        /// <summary>
        /// Gets plastic section modulus Y.
        /// </summary>
        INullableDouble PlasticSectionModulus_YY { get; }

        /// <summary>
        /// Gets external perimeter.
        /// </summary>
        INullableDouble ExternalPerimeter { get; }

        /// <summary>
        /// Gets internal perimeter.
        /// </summary>
        INullableDouble InternalPerimeter { get; }

        /// <summary>
        /// Gets radius of gyration of polar moment of inertia about shear center.
        /// </summary>
        INullableDouble PolarRadiusOfGyration_ShearCenter { get; }

        /// <summary>
        /// Gets stress torsion constant.
        /// </summary>
        INullableDouble StressTorsionConstant { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties GetInterface();

        #endregion Methods
    }
}
