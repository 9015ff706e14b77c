/*
 * Describes a point support for COM clients: its location, its three local axes (R, S, T), and
 * per-axis translation fixity direction, stiffness and fixed flags. Most values come back as
 * nullable wrappers, so an unset value is distinct from false or zero. The Effective properties
 * give plain Bentley enums. Only Location and the R/S axis pair can be set.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    /// <summary>
    /// The Guid fixes this interface's COM identity, so changing it breaks COM clients bound to the
    /// old id.
    /// </summary>
    [Guid("9C5D3212-94F6-4241-9FD2-467FCD9A1CAE")]
    public interface IIsmPointSupport : ZensaTia.IIsmSupportMember
    {
        ZensaTia.IIsmPoint3D Location { get; set; }

        /// <summary>
        /// The axes are read-only here; R and S change only together through SetRAxisSAxis, and T
        /// has no setter.
        /// </summary>
        ZensaTia.IIsmPoint3D RAxis { get; }
        ZensaTia.IIsmPoint3D SAxis { get; }
        ZensaTia.IIsmPoint3D TAxis { get; }

        ZensaTia.INullableIsmFixityDirection RAxisTranslationDirection { get; }
        ZensaTia.INullableIsmFixityDirection SAxisTranslationDirection { get; }
        ZensaTia.INullableIsmFixityDirection TAxisTranslationDirection { get; }

        global::Bentley.Structural.Ism.Api_5_0.IsmFixityDirection EffectiveRAxisTranslationDirection { get; }
        global::Bentley.Structural.Ism.Api_5_0.IsmFixityDirection EffectiveSAxisTranslationDirection { get; }
        global::Bentley.Structural.Ism.Api_5_0.IsmFixityDirection EffectiveTAxisTranslationDirection { get; }

        WellaNor.INullableDouble RAxisTranslationStiffness { get; }
        WellaNor.INullableDouble SAxisTranslationStiffness { get; }
        WellaNor.INullableDouble TAxisTranslationStiffness { get; }
        WellaNor.INullableDouble RAxisRotationStiffness { get; }
        WellaNor.INullableDouble SAxisRotationStiffness { get; }
        WellaNor.INullableDouble TAxisRotationStiffness { get; }

        WellaNor.INullableBool RAxisTranslationFixed { get; }
        WellaNor.INullableBool SAxisTranslationFixed { get; }
        WellaNor.INullableBool TAxisTranslationFixed { get; }
        WellaNor.INullableBool RAxisRotationFixed { get; }
        WellaNor.INullableBool SAxisRotationFixed { get; }
        WellaNor.INullableBool TAxisRotationFixed { get; }

        WellaNor.INullableBool RAxisTranslationFullyFixed { get; }
        WellaNor.INullableBool SAxisTranslationFullyFixed { get; }
        WellaNor.INullableBool TAxisTranslationFullyFixed { get; }
        WellaNor.INullableBool RAxisRotationFullyFixed { get; }
        WellaNor.INullableBool SAxisRotationFullyFixed { get; }
        WellaNor.INullableBool TAxisRotationFullyFixed { get; }

        /// <summary>
        /// ComVisible(false) keeps this member off the COM surface, and new hides the inherited
        /// GetInterface.
        /// </summary>
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmPointSupport GetInterface();

        void SetRAxisSAxis(
            ZensaTia.IIsmPoint3D rAxis,
            ZensaTia.IIsmPoint3D sAxis
        );
        
        /// <summary>
        /// Takes a numeric tolerance and reports its outcome only as a bool.
        /// </summary>
        bool CopyShadowId(double tolerance);
    }
}
