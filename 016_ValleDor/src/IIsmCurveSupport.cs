/*
 * Describes a support laid along a 3D curve, given by Location and a TAxis direction, with
 * per-axis stiffnesses, fixity flags and translation directions. All other values are read-only,
 * so Location and TAxis are the only properties a caller can set. GetInterface yields the wrapped
 * library interface and is hidden from COM.
 */
namespace ValleDor
{
    using CalteRio;
    using System;
    using System.Runtime.InteropServices;

    [Guid("F3ACC75D-4604-4DC6-8817-F43EE4204494")]
    public interface IIsmCurveSupport : IIsmSupportMember, IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCurveSupport GetInterface();
        bool CopyShadowId(double tolerance);
        /// <summary>
        /// The Effective directions return a plain IsmFixityDirection, so they always carry a
        /// value. The TranslationDirection properties at the end return INullable wrappers instead.
        /// </summary>
        IsmFixityDirection EffectiveRAxisTranslationDirection { get; }
        IsmFixityDirection EffectiveSAxisTranslationDirection { get; }
        IsmFixityDirection EffectiveTAxisTranslationDirection { get; }
        /// <summary>
        /// Stiffness is offered for R rotation and for translation along R, S and T; S and T
        /// rotation have no stiffness member here.
        /// </summary>
        INullableDouble RAxisRotationStiffness { get; }
        INullableDouble RAxisTranslationStiffness { get; }
        INullableDouble SAxisTranslationStiffness { get; }
        INullableDouble TAxisTranslationStiffness { get; }
        /// <summary>
        /// Fixed and FullyFixed are separate flags: translation has both on every axis, and R
        /// rotation has both as well.
        /// </summary>
        INullableBool RAxisTranslationFullyFixed { get; }
        INullableBool SAxisTranslationFullyFixed { get; }
        INullableBool TAxisTranslationFullyFixed { get; }
        INullableBool RAxisRotationFixed { get; }
        INullableBool RAxisRotationFullyFixed { get; }
        INullableBool RAxisTranslationFixed { get; }
        INullableBool SAxisTranslationFixed { get; }
        INullableBool TAxisTranslationFixed { get; }
        IIsmCurve3D Location { get; set; }
        IIsmPoint3D TAxis { get; set; }
        INullableIsmFixityDirection RAxisTranslationDirection { get; }
        INullableIsmFixityDirection SAxisTranslationDirection { get; }
        INullableIsmFixityDirection TAxisTranslationDirection { get; }
    }
}
