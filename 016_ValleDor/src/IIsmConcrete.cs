/*
 * Concrete material usable by curve, surface, feature and piping members. It exposes compressive
 * strength with its test type, tensile strength and elastic modulus each paired with a calculation
 * mode, first-load values, Poisson's ratio, thermal expansion and two unit masses. All of these
 * are read-only nullable wrappers, so any may be unset.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("E6C41C59-A85F-4BCA-831F-11797D1350F5")]
    public interface IIsmConcrete : IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmPipingMemberMaterial
    {
        INullableIsmConcreteCompressiveStrengthTest CompressiveStrengthTest { get; }
        INullableDouble CompressiveStrength { get; }
        /// <summary>
        /// Each INullableIsmConcretePropertyCalc sits directly above the Specified value it is
        /// paired with by name.
        /// </summary>
        INullableIsmConcretePropertyCalc TensileStrengthCalc { get; }
        INullableDouble SpecifiedTensileStrength { get; }
        INullableIsmConcretePropertyCalc ElasticModulusCalc { get; }
        INullableDouble SpecifiedElasticModulus { get; }
        INullableDouble FirstLoadCompressiveStrength { get; }
        INullableDouble FirstLoadSpecifiedElasticModulus { get; }
        INullableDouble FirstLoadSpecifiedTensileStrength { get; }
        INullableDouble PoissonsRatio { get; }
        INullableDouble ThermalExpansionCoefficient { get; }
        INullableDouble UnitMass { get; }
        INullableDouble UnitMassForLoads { get; }
        /// <summary>
        /// Back-reference to the decks whose IIsmCompositeDeck.Concrete refers the other way.
        /// </summary>
        IList_IIsmCompositeDeck_ UsedByCompositeDecks { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmConcrete GetInterface();
    }
}
