/*
 * Defines the COM-facing contract for a curve support member on top of IIsmSupportMember. It
 * exposes a settable location curve and T axis vector, along with read-only restraint settings for
 * each axis.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    /// <summary>
    /// The Guid fixes the COM interface identifier, so changing it breaks any COM client built
    /// against the current one.
    /// </summary>
    [Guid("953F07E4-AFE0-4A3F-89BE-F99C63899C98")] public interface IIsmCurveSupport: IIsmSupportMember {
        /// <summary>
        /// The new modifier hides the inherited GetInterface, so callers through this type get the
        /// more specific Bentley interface, and ComVisible(false) keeps the member out of the COM
        /// interface.
        /// </summary>
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport GetInterface();
        IIsmPoint3D TAxis { get; set; }
        IIsmCurve3D Location { get; set; }
        INullableIsmFixityDirection RAxisTranslationDirection { get; }
        INullableIsmFixityDirection SAxisTranslationDirection { get; }
        INullableIsmFixityDirection TAxisTranslationDirection { get; }
        /// <summary>
        /// These return a plain IsmFixityDirection instead of a nullable wrapper, so unlike the
        /// three properties above they need no absence check.
        /// </summary>
        IsmFixityDirection EffectiveRAxisTranslationDirection { get; }
        IsmFixityDirection EffectiveSAxisTranslationDirection { get; }
        IsmFixityDirection EffectiveTAxisTranslationDirection { get; }
        INullableDouble RAxisTranslationStiffness { get; }
        INullableDouble SAxisTranslationStiffness { get; }
        INullableDouble TAxisTranslationStiffness { get; }
        /// <summary>
        /// Only the R axis has rotation stiffness and fixity members; the S and T axes have
        /// translation members only.
        /// </summary>
        INullableDouble RAxisRotationStiffness { get; }
        INullableBool RAxisTranslationFixed { get; }
        INullableBool SAxisTranslationFixed { get; }
        INullableBool TAxisTranslationFixed { get; }
        INullableBool RAxisRotationFixed { get; }
        INullableBool RAxisTranslationFullyFixed { get; }
        INullableBool SAxisTranslationFullyFixed { get; }
        INullableBool TAxisTranslationFullyFixed { get; }
        INullableBool RAxisRotationFullyFixed { get; }
        /// <summary>
        /// Takes one tolerance, where the feature types take a proportional and an absolute
        /// tolerance.
        /// </summary>
        bool CopyShadowId(double tolerance);
    }
}
