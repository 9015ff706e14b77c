/*
 * Models a concrete material whose values live in an EC instance and are read and written by
 * property name. The static constructor builds one shared property-holder info that lists
 * concrete's doubles (with unit tags), enums and a reverse reference list to composite decks.
 * PropertyHolderInfo hands that info back so GetProperty and SetProperty can resolve names.
 * Private nullable properties wrap those calls, and three explicit interface sets for API 3.0, 4.0
 * and the current version forward to them, converting enum and list types through SC.
 * StandardsCheck adds range warnings with limits converted into API units, and IsUsed also counts
 * composite decks that refer to this concrete.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
    {
    /// <summary>
    /// Represents a Structural Modeling Study concrete
    /// </summary>
    public class IsmConcrete : IsmMaterialImp, Api_3_0.IIsmConcrete, Api_4_0.IIsmConcrete, IIsmConcrete
        {
        #region Static members

        /// <summary>
        /// One schema shared by every IsmConcrete instance; it is filled once by the static
        /// constructor and returned by PropertyHolderInfo.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;

        static IsmConcrete ()
            {
            // Ties the schema to the Concrete object type and to the EC class name "IsmConcrete".
            s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.Concrete, "IsmConcrete");
            // Runs inside the static constructor, so the schema is complete before any instance
            // can look up a property by name.
            InitializePropertyHolderInfo (s_propertyHolderInfo);
            }

        /// <summary>
        /// The body is empty, but calling any static member makes the runtime run the static
        /// constructor first, so calling this builds the schema at a chosen moment.
        /// </summary>
        public static void InitializeClass ()
            {
            }

        /// <summary>
        /// Protected and static so a derived holder can register the concrete properties into its
        /// own info and then add more.
        /// </summary>
        protected static void InitializePropertyHolderInfo (IsmPropertyHolderInfo info)
            {
            // Base material properties are registered first, so the concrete properties are added
            // after them in the same info.
            IsmMaterialImp.InitializePropertyHolderInfo (info);

            // Each double is registered for API versions V1 through V5 as editable, with a unit
            // tag string; the same pattern holds through ThermalExpansionCoefficient.
            info.AddEcDoubleProperty ("UnitMass", Api.V1, Api.V5, PropertyEditability.Editable, "M_PER_L3");
            info.AddEcDoubleProperty ("UnitMassForLoads", Api.V1, Api.V5, PropertyEditability.Editable, "M_PER_L3");
            info.AddEcDoubleProperty ("CompressiveStrength", Api.V1, Api.V5, PropertyEditability.Editable, "F_PER_L2");
            info.AddEcDoubleProperty ("FirstLoadCompressiveStrength", Api.V1, Api.V5, PropertyEditability.Editable, "F_PER_L2");
            info.AddEcDoubleProperty ("FirstLoadSpecifiedElasticModulus", Api.V1, Api.V5, PropertyEditability.Editable, "F_PER_L2");
            info.AddEcDoubleProperty ("FirstLoadSpecifiedTensileStrength", Api.V1, Api.V5, PropertyEditability.Editable, "F_PER_L2");
            // Poisson's ratio is dimensionless, so it is the one double registered with a null
            // unit tag.
            info.AddEcDoubleProperty ("PoissonsRatio", Api.V1, Api.V5, PropertyEditability.Editable, null);
            info.AddEcDoubleProperty ("SpecifiedElasticModulus", Api.V1, Api.V5, PropertyEditability.Editable, "F_PER_L2");
            info.AddEcDoubleProperty ("SpecifiedTensileStrength", Api.V1, Api.V5, PropertyEditability.Editable, "F_PER_L2");
            info.AddEcDoubleProperty("ThermalExpansionCoefficient", Api.V1, Api.V5, PropertyEditability.Editable, "ONE_PER_K");
            // Enum properties carry their enum type instead of a unit tag.
            info.AddEcEnumProperty("CompressiveStrengthTest", Api.V1, Api.V5, typeof(IsmConcreteCompressiveStrengthTest), PropertyEditability.Editable);
            // ElasticModulusCalc and TensileStrengthCalc share the IsmConcretePropertyCalc enum
            // type.
            info.AddEcEnumProperty("ElasticModulusCalc", Api.V1, Api.V5, typeof(IsmConcretePropertyCalc), PropertyEditability.Editable);
            info.AddEcEnumProperty("TensileStrengthCalc", Api.V1, Api.V5, typeof(IsmConcretePropertyCalc), PropertyEditability.Editable);
            // The reverse reference list starts at V2, not V1, is readable but not editable and
            // optional, and is backed by the "IsmCompositeDeck_Concrete" relationship with entries
            // typed as IsmCompositeDeck.
            info.AddReverseReferenceListPropertyWithEcClass(
                    "UsedByCompositeDecks",
                    Api.V2,
                    Api.V5,
                    "IsmCompositeDeck_Concrete",
                    PropertyEditability.Readable,
                    ReferenceRequirement.Optional,
                    typeof(IsmCompositeDeck));
            }

        #endregion

        /// <summary>
        /// Adds no state of its own; every value is read from and written to the ecInstance handled
        /// by the base.
        /// </summary>
        public IsmConcrete (IECInstance ecInstance, IsmModel ismModel) : base (ecInstance, ismModel)
            {}

        #region IIsmConcrete Members

        /// <summary>
        /// Each private accessor casts the object from GetProperty to a nullable type, so a null
        /// result stays null; the versioned interface members below all funnel through these.
        /// </summary>
        private Double? CompressiveStrength
            {
            get { return (Double?) GetProperty ("CompressiveStrength"); }
            set {SetProperty ("CompressiveStrength", value);}
            }
        /// <summary>
        /// Stored as the class's own enum type; each interface version converts it to and from its
        /// own enum in the explicit members below.
        /// </summary>
        private IsmConcreteCompressiveStrengthTest? CompressiveStrengthTest
            {
            get { return (IsmConcreteCompressiveStrengthTest?) GetProperty ("CompressiveStrengthTest"); }
            set { SetProperty ("CompressiveStrengthTest", value); }
            }

        private IsmConcretePropertyCalc? ElasticModulusCalc
            {
            get { return (IsmConcretePropertyCalc?) GetProperty ("ElasticModulusCalc"); }
            set {SetProperty ("ElasticModulusCalc", value);}
            }
        private Double? FirstLoadCompressiveStrength
            {
            get { return (Double?) GetProperty ("FirstLoadCompressiveStrength"); }
            set {SetProperty ("FirstLoadCompressiveStrength", value);}
            }

        private Double? FirstLoadSpecifiedElasticModulus
            {
            get { return (Double?)GetProperty ("FirstLoadSpecifiedElasticModulus"); }
            set { SetProperty ("FirstLoadSpecifiedElasticModulus", value); }
            }

        private Double? FirstLoadSpecifiedTensileStrength
            {
            get { return (Double?) GetProperty ("FirstLoadSpecifiedTensileStrength"); }
            set {SetProperty ("FirstLoadSpecifiedTensileStrength", value);}
            }

        private Double? PoissonsRatio
            {
            get { return (Double?) GetProperty ("PoissonsRatio"); }
            set {SetProperty ("PoissonsRatio", value);}
            }

        private Double? SpecifiedElasticModulus
            {
            get { return (Double?) GetProperty ("SpecifiedElasticModulus"); }
            set {SetProperty ("SpecifiedElasticModulus", value);}
            }

        private Double? SpecifiedTensileStrength
            {
            get { return (Double?) GetProperty ("SpecifiedTensileStrength"); }
            set {SetProperty ("SpecifiedTensileStrength", value);}
            }
        private IsmConcretePropertyCalc? TensileStrengthCalc
            {
            get { return (IsmConcretePropertyCalc?) GetProperty ("TensileStrengthCalc"); }
            set {SetProperty ("TensileStrengthCalc", value);}
            }
        private Double? ThermalExpansionCoefficient
            {
            get { return (Double?) GetProperty ("ThermalExpansionCoefficient"); }
            set {SetProperty ("ThermalExpansionCoefficient", value);}
            }

        /// <summary>
        /// Unlike the other values, UnitMass and UnitMassForLoads are public and have no explicit
        /// per-version forwarders below.
        /// </summary>
        public Double? UnitMass
            {
            get { return (Double?) GetProperty ("UnitMass"); }
            set {SetProperty ("UnitMass", value);}
            }

        public Double? UnitMassForLoads
            {
            get { return (Double?) GetProperty ("UnitMassForLoads"); }
            set {SetProperty ("UnitMassForLoads", value);}
            }

        /// <summary>
        /// There is no setter because the property is registered as readable only; IsUsed calls
        /// Count on the result directly, with no null check.
        /// </summary>
        private List<IsmCompositeDeck> UsedByCompositeDecks
            {
            get
                {
                // Looks up the list by the name registered as a reverse reference list in
                // InitializePropertyHolderInfo.
                return GetNeverNullListProperty<IsmCompositeDeck>
                    (
                    "UsedByCompositeDecks"
                    );
                }
            }

        #endregion

        // ================================================================================
        // IPropertyHolder
        // ================================================================================

        #region IPropertyHolder Members

        protected override IsmPropertyHolderInfo PropertyHolderInfo ()
            {
            // Returns the static schema, so the base class resolves property names against the
            // concrete's registrations.
            return s_propertyHolderInfo;
            }

        #endregion

        #region IIsmObject Members

        /// <summary>
        /// Runs the base material checks first, then adds one range check per concrete value; every
        /// message says the result is a warning only.
        /// </summary>
        public override void StandardsCheck (IsmStandardsCheckResults checkResults)
            {
            base.StandardsCheck (checkResults);
            // Stress limits are written as multiples of 1000 psi; for example, compressive
            // strength from 1 to 15 becomes 1000 psi to 15000 psi expressed in API units.
            Double psi1000InApi = IsmUnitConverter.PsiToApi (1000);
            // Unit mass limits are written as multiples of PmcfToApi(1), so 75 to 170 in that unit
            // becomes the range in API units.
            Double pmcf = IsmUnitConverter.PmcfToApi(1);
            // Thermal expansion is a per-degree value, so its limits are divided by the API size
            // of one Rankine; if RankineToApi(1) returned 5/9, r1 would be 1.8 and 3e-6 would
            // become 5.4e-6.
            Double r1 = 1.0 / IsmUnitConverter.RankineToApi (1);

            // Elastic modulus is checked from 2000 to 7000 thousand psi, that is 2,000,000 to
            // 7,000,000 psi in API units; the first-load modulus below uses the same limits.
            checkResults.CheckRange ("SpecifiedElasticModulus.Range", this, SpecifiedElasticModulus, 2000 * psi1000InApi, 7000 * psi1000InApi,
                                        "SpecifiedElasticModulus is outside of expected range (warning only)");
            checkResults.CheckRange ("FirstLoadSpecifiedElasticModulus.Range", this, FirstLoadSpecifiedElasticModulus, 2000 * psi1000InApi, 7000 * psi1000InApi,
                                        "FirstLoadSpecifiedElasticModulus is outside of expected range (warning only)");
            // Poisson's ratio needs no conversion, so the raw limits .05 and .3 are used.
            checkResults.CheckRange ("PoissonsRatio.Range", this, PoissonsRatio, .05, .3,
                                        "PoissonsRatio is outside of expected range (warning only)");
            checkResults.CheckRange ("CompressiveStrength.Range", this, CompressiveStrength, 1 * psi1000InApi, 15 * psi1000InApi,
                                        "CompressiveStrength is outside of expected range (warning only)");
            checkResults.CheckRange ("FirstLoadCompressiveStrength.Range", this, FirstLoadCompressiveStrength, 1 * psi1000InApi, 15 * psi1000InApi,
                                        "FirstLoadCompressiveStrength is outside of expected range (warning only)");
            // Tensile strength limits are .2 to 1 thousand psi, that is 200 to 1000 psi, with the
            // same limits for the first-load value.
            checkResults.CheckRange ("SpecifiedTensileStrength.Range", this, SpecifiedTensileStrength, .2 * psi1000InApi, 1 * psi1000InApi,
                                        "SpecifiedTensileStrength is outside of expected range (warning only)");
            checkResults.CheckRange ("FirstLoadSpecifiedTensileStrength.Range", this, FirstLoadSpecifiedTensileStrength, .2 * psi1000InApi, 1 * psi1000InApi,
                                        "FirstLoadSpecifiedTensileStrength is outside of expected range (warning only)");
            // The limits are 3e-6 to 9e-6 per Rankine, scaled by r1 into API units.
            checkResults.CheckRange ("ThermalExpansionCoefficient.Range", this, ThermalExpansionCoefficient, 3e-6*r1, 9e-6*r1,
                                        "ThermalExpansionCoefficient is outside of expected range (warning only)");

            // Both unit mass values share the 75 to 170 range.
            checkResults.CheckRange("UnitMass.Range", this, UnitMass, 75 * pmcf, 170 * pmcf,
                                        "UnitMass is outside of expected range (warning only)");
            checkResults.CheckRange("UnitMassForLoads.Range", this, UnitMassForLoads, 75 * pmcf, 170 * pmcf,
                                        "UnitMassForLoads is outside of expected range (warning only)");
            }

        /// <summary>
        /// Because of short-circuit evaluation, the deck list is read only when the base reports
        /// the material unused; one or more referring decks count as use.
        /// </summary>
        public override bool IsUsed ()
            {
            return base.IsUsed() || UsedByCompositeDecks.Count > 0;
            }

        #endregion

        #region Api_3_0.IIsmConcrete Members

        /// <summary>
        /// The API 3.0 doubles pass straight through to the private accessors.
        /// </summary>
        Double? Api_3_0.IIsmConcrete.CompressiveStrength
            {
            get { return CompressiveStrength; }
            set { CompressiveStrength = value; }
            }

        /// <summary>
        /// Enums go out through SC.Cast3 to the 3.0 enum type and come back through SC.Cast to the
        /// class's own type, so reads and writes share one stored value.
        /// </summary>
        Api_3_0.IsmConcreteCompressiveStrengthTest? Api_3_0.IIsmConcrete.CompressiveStrengthTest
            {
            get { return SC.Cast3 (CompressiveStrengthTest); }
            set { CompressiveStrengthTest = SC.Cast (value); }
            }

        Api_3_0.IsmConcretePropertyCalc? Api_3_0.IIsmConcrete.ElasticModulusCalc
            {
            get { return SC.Cast3 (ElasticModulusCalc); }
            set { ElasticModulusCalc = SC.Cast (value); }
            }

        Double? Api_3_0.IIsmConcrete.FirstLoadCompressiveStrength
            {
            get { return FirstLoadCompressiveStrength; }
            set { FirstLoadCompressiveStrength = value; }
            }

        Double? Api_3_0.IIsmConcrete.FirstLoadSpecifiedElasticModulus
            {
            get { return FirstLoadSpecifiedElasticModulus; }
            set { FirstLoadSpecifiedElasticModulus = value; }
            }

        Double? Api_3_0.IIsmConcrete.FirstLoadSpecifiedTensileStrength
            {
            get { return FirstLoadSpecifiedTensileStrength; }
            set { FirstLoadSpecifiedTensileStrength = value; }
            }

        Double? Api_3_0.IIsmConcrete.PoissonsRatio
            {
            get { return PoissonsRatio; }
            set { PoissonsRatio = value; }
            }

        Double? Api_3_0.IIsmConcrete.SpecifiedElasticModulus
            {
            get { return SpecifiedElasticModulus; }
            set { SpecifiedElasticModulus = value; }
            }

        Double? Api_3_0.IIsmConcrete.SpecifiedTensileStrength
            {
            get { return SpecifiedTensileStrength; }
            set { SpecifiedTensileStrength = value; }
            }

        Api_3_0.IsmConcretePropertyCalc? Api_3_0.IIsmConcrete.TensileStrengthCalc
            {
            get { return SC.Cast3 (TensileStrengthCalc); }
            set { TensileStrengthCalc = SC.Cast (value); }
            }

        Double? Api_3_0.IIsmConcrete.ThermalExpansionCoefficient
            {
            get { return ThermalExpansionCoefficient; }
            set { ThermalExpansionCoefficient = value; }
            }

        /// <summary>
        /// The deck list is read only and converted to the 3.0 interface list by SC.Cast3.
        /// </summary>
        IList<Api_3_0.IIsmCompositeDeck> Api_3_0.IIsmConcrete.UsedByCompositeDecks
            {
            get { return SC.Cast3 (UsedByCompositeDecks); }
            }

        #endregion

        #region Api_4_0.IIsmConcrete Members

        /// <summary>
        /// The API 4.0 members repeat the 3.0 pattern, with SC.Cast4 on reads.
        /// </summary>
        Double? Api_4_0.IIsmConcrete.CompressiveStrength
            {
            get { return CompressiveStrength; }
            set { CompressiveStrength = value; }
            }

        /// <summary>
        /// A value written through one interface version can be read through any other, because all
        /// of them store into the same property.
        /// </summary>
        Api_4_0.IsmConcreteCompressiveStrengthTest? Api_4_0.IIsmConcrete.CompressiveStrengthTest
            {
            get { return SC.Cast4 (CompressiveStrengthTest); }
            set { CompressiveStrengthTest = SC.Cast (value); }
            }

        Api_4_0.IsmConcretePropertyCalc? Api_4_0.IIsmConcrete.ElasticModulusCalc
            {
            get { return SC.Cast4 (ElasticModulusCalc); }
            set { ElasticModulusCalc = SC.Cast (value); }
            }

        Double? Api_4_0.IIsmConcrete.FirstLoadCompressiveStrength
            {
            get { return FirstLoadCompressiveStrength; }
            set { FirstLoadCompressiveStrength = value; }
            }

        Double? Api_4_0.IIsmConcrete.FirstLoadSpecifiedElasticModulus
            {
            get { return FirstLoadSpecifiedElasticModulus; }
            set { FirstLoadSpecifiedElasticModulus = value; }
            }

        Double? Api_4_0.IIsmConcrete.FirstLoadSpecifiedTensileStrength
            {
            get { return FirstLoadSpecifiedTensileStrength; }
            set { FirstLoadSpecifiedTensileStrength = value; }
            }

        Double? Api_4_0.IIsmConcrete.PoissonsRatio
            {
            get { return PoissonsRatio; }
            set { PoissonsRatio = value; }
            }

        Double? Api_4_0.IIsmConcrete.SpecifiedElasticModulus
            {
            get { return SpecifiedElasticModulus; }
            set { SpecifiedElasticModulus = value; }
            }

        Double? Api_4_0.IIsmConcrete.SpecifiedTensileStrength
            {
            get { return SpecifiedTensileStrength; }
            set { SpecifiedTensileStrength = value; }
            }

        Api_4_0.IsmConcretePropertyCalc? Api_4_0.IIsmConcrete.TensileStrengthCalc
            {
            get { return SC.Cast4 (TensileStrengthCalc); }
            set { TensileStrengthCalc = SC.Cast (value); }
            }

        Double? Api_4_0.IIsmConcrete.ThermalExpansionCoefficient
            {
            get { return ThermalExpansionCoefficient; }
            set { ThermalExpansionCoefficient = value; }
            }

        /// <summary>
        /// Converts the deck list to the 4.0 interface list on every read.
        /// </summary>
        IList<Api_4_0.IIsmCompositeDeck> Api_4_0.IIsmConcrete.UsedByCompositeDecks
            {
            get { return SC.Cast4 (UsedByCompositeDecks); }
            }

        #endregion

        #region IIsmConcrete Members 

        /// <summary>
        /// The current-version members follow the same forwarding, with SC.Cast5 on reads.
        /// </summary>
        Double? IIsmConcrete.CompressiveStrength
            {
            get { return CompressiveStrength; }
            set { CompressiveStrength = value; }
            }

        /// <summary>
        /// The enum still goes through SC.Cast5 and SC.Cast, like the older versions.
        /// </summary>
        IsmConcreteCompressiveStrengthTest? IIsmConcrete.CompressiveStrengthTest
            {
            get { return SC.Cast5 (CompressiveStrengthTest); }
            set { CompressiveStrengthTest = SC.Cast (value); }
            }

        IsmConcretePropertyCalc? IIsmConcrete.ElasticModulusCalc
            {
            get { return SC.Cast5 (ElasticModulusCalc); }
            set { ElasticModulusCalc = SC.Cast (value); }
            }

        Double? IIsmConcrete.FirstLoadCompressiveStrength
            {
            get { return FirstLoadCompressiveStrength; }
            set { FirstLoadCompressiveStrength = value; }
            }

        Double? IIsmConcrete.FirstLoadSpecifiedElasticModulus
            {
            get { return FirstLoadSpecifiedElasticModulus; }
            set { FirstLoadSpecifiedElasticModulus = value; }
            }

        Double? IIsmConcrete.FirstLoadSpecifiedTensileStrength
            {
            get { return FirstLoadSpecifiedTensileStrength; }
            set { FirstLoadSpecifiedTensileStrength = value; }
            }

        Double? IIsmConcrete.PoissonsRatio
            {
            get { return PoissonsRatio; }
            set { PoissonsRatio = value; }
            }

        Double? IIsmConcrete.SpecifiedElasticModulus
            {
            get { return SpecifiedElasticModulus; }
            set { SpecifiedElasticModulus = value; }
            }

        Double? IIsmConcrete.SpecifiedTensileStrength
            {
            get { return SpecifiedTensileStrength; }
            set { SpecifiedTensileStrength = value; }
            }

        /// <summary>
        /// Shares its enum conversion with ElasticModulusCalc because both properties use
        /// IsmConcretePropertyCalc.
        /// </summary>
        IsmConcretePropertyCalc? IIsmConcrete.TensileStrengthCalc
            {
            get { return SC.Cast5 (TensileStrengthCalc); }
            set { TensileStrengthCalc = SC.Cast (value); }
            }

        Double? IIsmConcrete.ThermalExpansionCoefficient
            {
            get { return ThermalExpansionCoefficient; }
            set { ThermalExpansionCoefficient = value; }
            }

        /// <summary>
        /// Read only, with no setter, matching the readable-only registration of
        /// UsedByCompositeDecks.
        /// </summary>
        IList<IIsmCompositeDeck> IIsmConcrete.UsedByCompositeDecks
            {
            // Converts the list from GetNeverNullListProperty into the current interface list type
            // on each read.
            get { return SC.Cast5 (UsedByCompositeDecks); }
            }

        #endregion
        }
    }
