/*
 * Describes a piping anchor support for each local axis, R, S and T. It exposes nullable fixity
 * directions, each with an effective counterpart that is not nullable. It also exposes nullable
 * translation and rotation stiffnesses and nullable fixed and fully-fixed flags, all read-only,
 * plus access to the underlying API support.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("990F81DD-A50F-4D71-B349-3FA9CD3F9515")]
    public interface IIsmPipingAnchorSupport : ValleDor.IIsmPipingSupport
    {
        /// <summary>
        /// These directions are nullable and may be unset, while the Effective properties below
        /// return a plain IsmFixityDirection, so they always yield a definite value.
        /// </summary>
        ValleDor.INullableIsmFixityDirection RAxisTranslationDirection { get; }


        ValleDor.INullableIsmFixityDirection SAxisTranslationDirection { get; }


        ValleDor.INullableIsmFixityDirection TAxisTranslationDirection { get; }


        Bentley.Structural.Ism.Api_7_0.IsmFixityDirection EffectiveRAxisTranslationDirection { get; }


        Bentley.Structural.Ism.Api_7_0.IsmFixityDirection EffectiveSAxisTranslationDirection { get; }


        Bentley.Structural.Ism.Api_7_0.IsmFixityDirection EffectiveTAxisTranslationDirection { get; }


        /// <summary>
        /// Stiffness is split into translation and rotation for each axis, and each value is
        /// wrapped as a nullable double, so an absent value stays distinct from zero.
        /// </summary>
        CalteRio.INullableDouble RAxisTranslationStiffness { get; }


        CalteRio.INullableDouble SAxisTranslationStiffness { get; }


        CalteRio.INullableDouble TAxisTranslationStiffness { get; }


        CalteRio.INullableDouble RAxisRotationStiffness { get; }


        CalteRio.INullableDouble SAxisRotationStiffness { get; }


        CalteRio.INullableDouble TAxisRotationStiffness { get; }


        CalteRio.INullableBool RAxisTranslationFixed { get; }


        CalteRio.INullableBool SAxisTranslationFixed { get; }


        CalteRio.INullableBool TAxisTranslationFixed { get; }


        CalteRio.INullableBool RAxisRotationFixed { get; }


        CalteRio.INullableBool SAxisRotationFixed { get; }


        CalteRio.INullableBool TAxisRotationFixed { get; }


        /// <summary>
        /// The fully-fixed flags are a separate set from the fixed flags above, and this interface
        /// sets no relation between the two.
        /// </summary>
        CalteRio.INullableBool RAxisTranslationFullyFixed { get; }


        CalteRio.INullableBool SAxisTranslationFullyFixed { get; }


        CalteRio.INullableBool TAxisTranslationFullyFixed { get; }


        CalteRio.INullableBool RAxisRotationFullyFixed { get; }


        CalteRio.INullableBool SAxisRotationFullyFixed { get; }


        CalteRio.INullableBool TAxisRotationFullyFixed { get; }


        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingAnchorSupport GetInterface();
        #endregion
    }
}
#pragma warning restore 1591
