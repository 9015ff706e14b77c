/*
 * IsmSteel exposes a steel material stored in an EC instance through typed, nullable properties
 * for stiffness, strength, thermal expansion and unit mass. A static constructor fills one shared
 * property holder info, first with the base material properties and then with the steel ones, and
 * every instance returns that same object. Each property getter and setter goes through the base
 * GetProperty/SetProperty by property name. StandardsCheck runs the base check and then adds range
 * warnings for five of the values. The explicit members for the three API interface versions
 * forward to the public properties, so every version reads and writes the same values.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.Api_3_0;
using Bentley.Structural.Ism.Api_4_0;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.ECObjects.Schema;

namespace Bentley.Structural.Ism.ApiImp
{
    public partial class IsmSteel : IsmMaterialImp, Api_3_0.IIsmSteel, Api_4_0.IIsmSteel, Api_5_0.IIsmSteel
    {
        // If these change, the VBSA model file must also change.
        #region Property holder info
        protected static IsmPropertyHolderInfo s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.Steel, "IsmSteel");

        /// <summary>
        /// Runs once, before the first use of the type, so s_propertyHolderInfo is populated before
        /// any instance asks for it.
        /// </summary>
        static IsmSteel()
        {
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// The body is empty, but calling any static method triggers the static constructor, so
        /// calling this forces the property registration to happen at a chosen point.
        /// </summary>
        public static void InitializeClass() { }

        /// <summary>
        /// Base material properties are registered before the steel ones, so the info holds both
        /// sets.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmMaterialImp.InitializePropertyHolderInfo(info);
            // UnitMass and UnitMassForLoads are registered with Api.V4 as the second version
            // argument, while the other five use Api.V5; the Api_5_0 interface block below
            // forwards only those five.
            info.AddEcDoubleProperty("UnitMass", Api.V1, Api.V4,
                PropertyEditability.Editable, "M_PER_L3");
            info.AddEcDoubleProperty("UnitMassForLoads", Api.V1, Api.V4,
                PropertyEditability.Editable, "M_PER_L3");
            info.AddEcDoubleProperty("ElasticModulus", Api.V1, Api.V5,
                PropertyEditability.Editable, "F_PER_L2");
            // The unit argument is null because the ratio has no dimension.
            info.AddEcDoubleProperty("PoissonsRatio", Api.V1, Api.V5,
                PropertyEditability.Editable, null);
            info.AddEcDoubleProperty("TensileStrength", Api.V1, Api.V5,
                PropertyEditability.Editable, "F_PER_L2");
            info.AddEcDoubleProperty("ThermalExpansionCoefficient", Api.V1, Api.V5,
                PropertyEditability.Editable, "ONE_PER_K");
            info.AddEcDoubleProperty("YieldStress", Api.V1, Api.V5,
                PropertyEditability.Editable, "F_PER_L2");
        }

        public static readonly double DefaultUnitMass = 7850.0;
        #endregion

        /// <summary>
        /// No steel-specific state is set here; all property access goes through the base class by
        /// name.
        /// </summary>
        public IsmSteel(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel)
        {
        }

        #region Properties
        public double? ElasticModulus
        {
            // The cast gives null when GetProperty returns null and unboxes a boxed double; any
            // other boxed type would throw InvalidCastException.
            get { return (double?)GetProperty("ElasticModulus"); }
            set { SetProperty("ElasticModulus", value); }
        }

        public double? PoissonsRatio
        {
            get { return (double?)GetProperty("PoissonsRatio"); }
            set { SetProperty("PoissonsRatio", value); }
        }

        public double? TensileStrength
        {
            get { return (double?)GetProperty("TensileStrength"); }
            set { SetProperty("TensileStrength", value); }
        }

        public double? ThermalExpansionCoefficient
        {
            get { return (double?)GetProperty("ThermalExpansionCoefficient"); }
            set { SetProperty("ThermalExpansionCoefficient", value); }
        }

        public double? UnitMass
        {
            get { return (double?)GetProperty("UnitMass"); }
            set { SetProperty("UnitMass", value); }
        }

        public double? UnitMassForLoads
        {
            get { return (double?)GetProperty("UnitMassForLoads"); }
            set { SetProperty("UnitMassForLoads", value); }
        }

        public double? YieldStress
        {
            get { return (double?)GetProperty("YieldStress"); }
            set { SetProperty("YieldStress", value); }
        }

        #endregion

        /// <summary>
        /// Every instance returns the one static info, so registration happens once per type, not
        /// once per object.
        /// </summary>
        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        /// <summary>
        /// Base material checks run first; the range checks that follow only add results to
        /// checkResults.
        /// </summary>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);

            // Conversion factors from Gemini to Api units.
            double psiToApi = IsmUnitConverter.PsiToApi(1000.0);
            // Each factor is the API-unit value of one source unit, so multiplying a bound by it
            // converts that bound, provided the conversion is linear.
            double mPerCfToApi = IsmUnitConverter.PmcfToApi(1.0);
            // An expansion coefficient is per degree, so its factor is the inverse of the
            // temperature factor: a bound of 5.5e-6 per Rankine becomes 5.5e-6 divided by the API
            // size of one Rankine.
            double perRankinToApi = 1.0 / IsmUnitConverter.RankineToApi(1.0);

            // NOTE: These are the range numbers from Gemini. EC units are probably different!
            checkResults.CheckRange("ElasticModulus.Range", this, this.ElasticModulus, 27000.0 * psiToApi, 30000.0 * psiToApi,
                "ElasticModulus is outside of expected range (warning only)");
            // The ratio is dimensionless, so its bounds of 0.20 to 0.40 are used without
            // conversion.
            checkResults.CheckRange("PoissonsRatio.Range", this, this.PoissonsRatio,  0.20, 0.40,
                "PoissonsRatio is outside of expected range (warning only)");
            // psiToApi converts 1000 psi, so these bounds are in thousands of psi: 25.0 * psiToApi
            // is 25,000 psi, and the upper bound is 115,000 psi, both in API units.
            checkResults.CheckRange("TensileStrength.Range", this, this.TensileStrength, 25.0 * psiToApi, 115.0 * psiToApi,
                "TensileStrength is outside of expected range (warning only)");
            checkResults.CheckRange("ThermalExpansionCoefficient.Range", this, this.ThermalExpansionCoefficient, 5.5e-6 * perRankinToApi, 7.5e-6 * perRankinToApi,
                "ThermalExpansionCoefficient is outside of expected range (warning only)");
            // Same scaling as above: yield stress is expected between 25,000 and 80,000 psi.
            checkResults.CheckRange("YieldStress.Range", this, this.YieldStress, 25.0 * psiToApi, 80.0 * psiToApi,
                "YieldStress is outside of expected range (warning only)");
        }

        #region IIsmSteel Members
        /// <summary>
        /// The Api_3_0 members are explicit, so they are reached only through that interface type;
        /// each one forwards to the public property and shares its storage.
        /// </summary>
        double? Api_3_0.IIsmSteel.ElasticModulus
        {
            get
            {
                return ElasticModulus;
            }
            set
            {
                ElasticModulus = value;
            }
        }

        double? Api_3_0.IIsmSteel.PoissonsRatio
        {
            get
            {
                return PoissonsRatio;
            }
            set
            {
                PoissonsRatio = value;
            }
        }

        double? Api_3_0.IIsmSteel.TensileStrength
        {
            get
            {
                return TensileStrength;
            }
            set
            {
                TensileStrength = value;
            }
        }

        double? Api_3_0.IIsmSteel.ThermalExpansionCoefficient
        {
            get
            {
                return ThermalExpansionCoefficient;
            }
            set
            {
                ThermalExpansionCoefficient = value;
            }
        }

        double? Api_3_0.IIsmSteel.YieldStress
        {
            get
            {
                return YieldStress;
            }
            set
            {
                YieldStress = value;
            }
        }

        /// <summary>
        /// Unit mass is part of the Api_3_0 and Api_4_0 interfaces, and both forward to the same
        /// stored UnitMass.
        /// </summary>
        double? Api_3_0.IIsmSteel.UnitMass
        {
            get
            {
                return UnitMass;
            }
            set
            {
                UnitMass = value;
            }
        }

        double? Api_3_0.IIsmSteel.UnitMassForLoads
        {
            get
            {
                return UnitMassForLoads;
            }
            set
            {
                UnitMassForLoads = value;
            }
        }

        #endregion

        #region IIsmSteel Members


        /// <summary>
        /// The Api_4_0 members mirror the Api_3_0 block, so a value set through one version is read
        /// back unchanged through the other.
        /// </summary>
        double? Api_4_0.IIsmSteel.ElasticModulus
        {
            get
            {
                return ElasticModulus;
            }
            set
            {
                ElasticModulus = value;
            }
        }

        double? Api_4_0.IIsmSteel.PoissonsRatio
        {
            get
            {
                return PoissonsRatio;
            }
            set
            {
                PoissonsRatio = value;
            }
        }

        double? Api_4_0.IIsmSteel.TensileStrength
        {
            get
            {
                return TensileStrength;
            }
            set
            {
                TensileStrength = value;
            }
        }

        double? Api_4_0.IIsmSteel.ThermalExpansionCoefficient
        {
            get
            {
                return ThermalExpansionCoefficient;
            }
            set
            {
                ThermalExpansionCoefficient = value;
            }
        }

        double? Api_4_0.IIsmSteel.YieldStress
        {
            get
            {
                return YieldStress;
            }
            set
            {
                YieldStress = value;
            }
        }

        double? Api_4_0.IIsmSteel.UnitMass
        {
            get
            {
                return UnitMass;
            }
            set
            {
                UnitMass = value;
            }
        }

        double? Api_4_0.IIsmSteel.UnitMassForLoads
        {
            get
            {
                return UnitMassForLoads;
            }
            set
            {
                UnitMassForLoads = value;
            }
        }

        #endregion

        #region IIsmSteel Members


        /// <summary>
        /// The Api_5_0 block forwards only the five properties registered up to Api.V5; UnitMass
        /// and UnitMassForLoads are not exposed through this interface.
        /// </summary>
        double? Api_5_0.IIsmSteel.ElasticModulus
        {
            get
            {
                return ElasticModulus;
            }
            set
            {
                ElasticModulus = value;
            }
        }

        double? Api_5_0.IIsmSteel.PoissonsRatio
        {
            get
            {
                return PoissonsRatio;
            }
            set
            {
                PoissonsRatio = value;
            }
        }

        double? Api_5_0.IIsmSteel.TensileStrength
        {
            get
            {
                return TensileStrength;
            }
            set
            {
                TensileStrength = value;
            }
        }

        double? Api_5_0.IIsmSteel.ThermalExpansionCoefficient
        {
            get
            {
                return ThermalExpansionCoefficient;
            }
            set
            {
                ThermalExpansionCoefficient = value;
            }
        }

        /// <summary>
        /// As in the other blocks, setting null through this interface passes null to SetProperty
        /// for YieldStress.
        /// </summary>
        double? Api_5_0.IIsmSteel.YieldStress
        {
            get
            {
                return YieldStress;
            }
            set
            {
                YieldStress = value;
            }
        }

        #endregion
    }
}
