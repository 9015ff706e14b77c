namespace Bentley.ECObjects.Units
    {
    /// <summary>
    /// Provides the standard kinds of quantity from the current units library.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("blah", "42.42")]
    public class StandardKindOfQuantities
        {
        /// <summary>
        /// The absorbed radiation dose per unit mass, in joules per kilogram (J/kg).
        /// </summary>
        public static KindOfQuantity ABSORBED_DOSE { get { return UnitsLibrary.Current.GetKindOfQuantity("ABSORBED_DOSE"); } }
        
        public static KindOfQuantity ABSORBED_DOSE_RATE { get { return UnitsLibrary.Current.GetKindOfQuantity("ABSORBED_DOSE_RATE"); } }
        
        public static KindOfQuantity ACOUSTIC_IMPEDANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("ACOUSTIC_IMPEDANCE"); } }
        
        public static KindOfQuantity AIR_CHANGE_RATE { get { return UnitsLibrary.Current.GetKindOfQuantity("AIR_CHANGE_RATE"); } }
        
        public static KindOfQuantity FLOW { get { return UnitsLibrary.Current.GetKindOfQuantity("FLOW"); } }
        
        public static KindOfQuantity FLOW_PER_CAPITA { get { return UnitsLibrary.Current.GetKindOfQuantity("FLOW_PER_CAPITA"); } }
        
        public static KindOfQuantity AIR_FLOW_PER_CAPITA { get { return UnitsLibrary.Current.GetKindOfQuantity("AIR_FLOW_PER_CAPITA"); } }
        
        public static KindOfQuantity FLOW_PER_AREA { get { return UnitsLibrary.Current.GetKindOfQuantity("FLOW_PER_AREA"); } }
        
        public static KindOfQuantity FLOW_RATE { get { return UnitsLibrary.Current.GetKindOfQuantity("FLOW_RATE"); } }
        
        public static KindOfQuantity AIR_FLOW_RATE { get { return UnitsLibrary.Current.GetKindOfQuantity("AIR_FLOW_RATE"); } }
        
        public static KindOfQuantity AMOUNT_OF_SUBSTANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("AMOUNT_OF_SUBSTANCE"); } }
        
        /// <summary>
        /// angle measured against time, rad/s
        /// </summary>
        public static KindOfQuantity ANGLE_PER_TIME { get { return UnitsLibrary.Current.GetKindOfQuantity("ANGLE_PER_TIME"); } }
        
        /// <summary>
        /// ISO
        /// </summary>
        public static KindOfQuantity ANGULAR_ACCELERATION { get { return UnitsLibrary.Current.GetKindOfQuantity("ANGULAR_ACCELERATION"); } }
        
        public static KindOfQuantity ANGULAR_CROSS_SECTION { get { return UnitsLibrary.Current.GetKindOfQuantity("ANGULAR_CROSS_SECTION"); } }
        
        /// <summary>
        /// 角频率
        /// </summary>
        public static KindOfQuantity ANGULAR_FREQUENCY { get { return UnitsLibrary.Current.GetKindOfQuantity("ANGULAR_FREQUENCY"); } }
        
        /// <summary>
        /// ISO - synonymous with "AngularMomentum"
        /// </summary>
        public static KindOfQuantity MOMENT_OF_MOMENTUM { get { return UnitsLibrary.Current.GetKindOfQuantity("MOMENT_OF_MOMENTUM"); } }
        
        public static KindOfQuantity ANGULAR_IMPULSE { get { return UnitsLibrary.Current.GetKindOfQuantity("ANGULAR_IMPULSE"); } }
        
        public static KindOfQuantity ANGULAR_REPETENCY { get { return UnitsLibrary.Current.GetKindOfQuantity("ANGULAR_REPETENCY"); } }
        
        public static KindOfQuantity POWER { get { return UnitsLibrary.Current.GetKindOfQuantity("POWER"); } }
        
        public static KindOfQuantity APPARENT_POWER { get { return UnitsLibrary.Current.GetKindOfQuantity("APPARENT_POWER"); } }
        
        public static KindOfQuantity AREA { get { return UnitsLibrary.Current.GetKindOfQuantity("AREA"); } }
        
        public static KindOfQuantity STRESS { get { return UnitsLibrary.Current.GetKindOfQuantity("STRESS"); } }
        
        public static KindOfQuantity AREA_FORCE { get { return UnitsLibrary.Current.GetKindOfQuantity("AREA_FORCE"); } }
        
        public static KindOfQuantity AREA_LARGE { get { return UnitsLibrary.Current.GetKindOfQuantity("AREA_LARGE"); } }
        
        public static KindOfQuantity AREA_MEDIUM { get { return UnitsLibrary.Current.GetKindOfQuantity("AREA_MEDIUM"); } }
        
        public static KindOfQuantity AREA_MOMENT { get { return UnitsLibrary.Current.GetKindOfQuantity("AREA_MOMENT"); } }
        
        /// <summary>
        /// ISO
        /// </summary>
        public static KindOfQuantity SECOND_MOMENT_OF_AREA { get { return UnitsLibrary.Current.GetKindOfQuantity("SECOND_MOMENT_OF_AREA"); } }
        
        public static KindOfQuantity AREA_MOMENT_OF_INERTIA { get { return UnitsLibrary.Current.GetKindOfQuantity("AREA_MOMENT_OF_INERTIA"); } }
        
        public static KindOfQuantity DIMENSIONLESS { get { return UnitsLibrary.Current.GetKindOfQuantity("DIMENSIONLESS"); } }
        
        public static KindOfQuantity RATIO { get { return UnitsLibrary.Current.GetKindOfQuantity("RATIO"); } }
        
        public static KindOfQuantity AREA_PER_AREA { get { return UnitsLibrary.Current.GetKindOfQuantity("AREA_PER_AREA"); } }
        
        public static KindOfQuantity AREA_SMALL { get { return UnitsLibrary.Current.GetKindOfQuantity("AREA_SMALL"); } }
        
        public static KindOfQuantity AREA_SPRING_CONSTANT { get { return UnitsLibrary.Current.GetKindOfQuantity("AREA_SPRING_CONSTANT"); } }
        
        public static KindOfQuantity AREIC_CHARGE { get { return UnitsLibrary.Current.GetKindOfQuantity("AREIC_CHARGE"); } }
        
        public static KindOfQuantity MASS { get { return UnitsLibrary.Current.GetKindOfQuantity("MASS"); } }
        
        /// <summary>
        /// ISO - a constant, 1.66 × 10−24 g (dimensionless)
        /// </summary>
        public static KindOfQuantity ATOMIC_WEIGHT { get { return UnitsLibrary.Current.GetKindOfQuantity("ATOMIC_WEIGHT"); } }
        
        /// <summary>
        /// ISO - Synonymous with "Torque".
        /// </summary>
        public static KindOfQuantity MOMENT_OF_FORCE { get { return UnitsLibrary.Current.GetKindOfQuantity("MOMENT_OF_FORCE"); } }
        
        public static KindOfQuantity BENDING_MOMENT { get { return UnitsLibrary.Current.GetKindOfQuantity("BENDING_MOMENT"); } }
        
        public static KindOfQuantity BUCKLING_RESISTANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("BUCKLING_RESISTANCE"); } }
        
        public static KindOfQuantity CALORIFIC_VALUE_MASS_BASIS { get { return UnitsLibrary.Current.GetKindOfQuantity("CALORIFIC_VALUE_MASS_BASIS"); } }
        
        public static KindOfQuantity CAPACITANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("CAPACITANCE"); } }
        
        public static KindOfQuantity CARBON_DIOXIDE_EMISSION { get { return UnitsLibrary.Current.GetKindOfQuantity("CARBON_DIOXIDE_EMISSION"); } }
        
        public static KindOfQuantity CHARACTERISTIC_IMPEDANCE_OF_A_MEDIUM { get { return UnitsLibrary.Current.GetKindOfQuantity("CHARACTERISTIC_IMPEDANCE_OF_A_MEDIUM"); } }
        
        public static KindOfQuantity CONCENTRATION_MASS_PER_VOLUME { get { return UnitsLibrary.Current.GetKindOfQuantity("CONCENTRATION_MASS_PER_VOLUME"); } }
        
        public static KindOfQuantity CHLORIDE_CONTENT { get { return UnitsLibrary.Current.GetKindOfQuantity("CHLORIDE_CONTENT"); } }
        
        public static KindOfQuantity COEFFICIENT { get { return UnitsLibrary.Current.GetKindOfQuantity("COEFFICIENT"); } }
        
        public static KindOfQuantity COEFFICIENT_OF_HEAT_TRANSFER { get { return UnitsLibrary.Current.GetKindOfQuantity("COEFFICIENT_OF_HEAT_TRANSFER"); } }
        
        public static KindOfQuantity RECIPROCAL_TEMPERATURE { get { return UnitsLibrary.Current.GetKindOfQuantity("RECIPROCAL_TEMPERATURE"); } }
        
        public static KindOfQuantity COEFFICIENT_OF_THERMAL_EXPANSION { get { return UnitsLibrary.Current.GetKindOfQuantity("COEFFICIENT_OF_THERMAL_EXPANSION"); } }
        
        public static KindOfQuantity COEFFICIENT_SMALL { get { return UnitsLibrary.Current.GetKindOfQuantity("COEFFICIENT_SMALL"); } }
        
        public static KindOfQuantity COMPRESSIBILITY { get { return UnitsLibrary.Current.GetKindOfQuantity("COMPRESSIBILITY"); } }
        
        public static KindOfQuantity CONCENTRATION { get { return UnitsLibrary.Current.GetKindOfQuantity("CONCENTRATION"); } }
        
        public static KindOfQuantity CONCENTRATION_MOLE_PER_VOLUME { get { return UnitsLibrary.Current.GetKindOfQuantity("CONCENTRATION_MOLE_PER_VOLUME"); } }
        
        public static KindOfQuantity CONDUCTANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("CONDUCTANCE"); } }
        
        public static KindOfQuantity CONDUCTIVITY { get { return UnitsLibrary.Current.GetKindOfQuantity("CONDUCTIVITY"); } }
        
        public static KindOfQuantity COUPLING_RATING { get { return UnitsLibrary.Current.GetKindOfQuantity("COUPLING_RATING"); } }
        
        public static KindOfQuantity CULVERT_COEFFICIENT { get { return UnitsLibrary.Current.GetKindOfQuantity("CULVERT_COEFFICIENT"); } }
        
        /// <summary>
        /// Coming from the Road materialfactoids
        /// </summary>
        public static KindOfQuantity CURRENCY { get { return UnitsLibrary.Current.GetKindOfQuantity("CURRENCY"); } }
        
        public static KindOfQuantity CURRENCY_PER_AREA { get { return UnitsLibrary.Current.GetKindOfQuantity("CURRENCY_PER_AREA"); } }
        
        public static KindOfQuantity CURRENCY_PER_ENERGY { get { return UnitsLibrary.Current.GetKindOfQuantity("CURRENCY_PER_ENERGY"); } }
        
        /// <summary>
        /// Dimensionally equivalent to the inverse of a length, but not conventionally used as a length in applications.
        /// </summary>
        public static KindOfQuantity RECIPROCAL_LENGTH { get { return UnitsLibrary.Current.GetKindOfQuantity("RECIPROCAL_LENGTH"); } }
        
        public static KindOfQuantity CURRENCY_PER_LENGTH { get { return UnitsLibrary.Current.GetKindOfQuantity("CURRENCY_PER_LENGTH"); } }
        
        public static KindOfQuantity CURRENCY_PER_POWER { get { return UnitsLibrary.Current.GetKindOfQuantity("CURRENCY_PER_POWER"); } }
        
        public static KindOfQuantity CURRENCY_PER_VOLUME { get { return UnitsLibrary.Current.GetKindOfQuantity("CURRENCY_PER_VOLUME"); } }
        
        /// <summary>
        /// Coming from the Road materialfactoids. Formerly named MonetaryUnitPerTimeUnit.
        /// </summary>
        public static KindOfQuantity CURRENCY_RATE { get { return UnitsLibrary.Current.GetKindOfQuantity("CURRENCY_RATE"); } }
        
        public static KindOfQuantity VOLUME { get { return UnitsLibrary.Current.GetKindOfQuantity("VOLUME"); } }
        
        public static KindOfQuantity DAILY_FLARED_GAS_VOLUME___MSCF { get { return UnitsLibrary.Current.GetKindOfQuantity("DAILY_FLARED_GAS_VOLUME___MSCF"); } }
        
        public static KindOfQuantity DAMPING_COEFFICIENT { get { return UnitsLibrary.Current.GetKindOfQuantity("DAMPING_COEFFICIENT"); } }
        
        public static KindOfQuantity DENSITY { get { return UnitsLibrary.Current.GetKindOfQuantity("DENSITY"); } }
        
        public static KindOfQuantity DENSITY_GAS { get { return UnitsLibrary.Current.GetKindOfQuantity("DENSITY_GAS"); } }
        
        public static KindOfQuantity DENSITY_OF_STATES { get { return UnitsLibrary.Current.GetKindOfQuantity("DENSITY_OF_STATES"); } }
        
        public static KindOfQuantity LENGTH { get { return UnitsLibrary.Current.GetKindOfQuantity("LENGTH"); } }
        
        public static KindOfQuantity DEPTH { get { return UnitsLibrary.Current.GetKindOfQuantity("DEPTH"); } }
        
        public static KindOfQuantity DEPTH_LARGE { get { return UnitsLibrary.Current.GetKindOfQuantity("DEPTH_LARGE"); } }
        
        public static KindOfQuantity DEPTH_SMALL { get { return UnitsLibrary.Current.GetKindOfQuantity("DEPTH_SMALL"); } }
        
        public static KindOfQuantity DIAMETER { get { return UnitsLibrary.Current.GetKindOfQuantity("DIAMETER"); } }
        
        public static KindOfQuantity DIAMETER_LARGE { get { return UnitsLibrary.Current.GetKindOfQuantity("DIAMETER_LARGE"); } }
        
        public static KindOfQuantity DIAMETER_LENGTH { get { return UnitsLibrary.Current.GetKindOfQuantity("DIAMETER_LENGTH"); } }
        
        public static KindOfQuantity DIAMETER_SMALL { get { return UnitsLibrary.Current.GetKindOfQuantity("DIAMETER_SMALL"); } }
        
        public static KindOfQuantity DIAMETER_VERY_SMALL { get { return UnitsLibrary.Current.GetKindOfQuantity("DIAMETER_VERY_SMALL"); } }
        
        public static KindOfQuantity DIFFUSIVITY { get { return UnitsLibrary.Current.GetKindOfQuantity("DIFFUSIVITY"); } }
        
        public static KindOfQuantity DISCHARGE_PER_PRESSURE_DROP { get { return UnitsLibrary.Current.GetKindOfQuantity("DISCHARGE_PER_PRESSURE_DROP"); } }
        
        public static KindOfQuantity DISPLACEMENT { get { return UnitsLibrary.Current.GetKindOfQuantity("DISPLACEMENT"); } }
        
        /// <summary>
        /// ISO - A quantity used in radiation protection to take into account the association of the quality of the radiation with the spatial distribution of energy in the medium, such that H = NQD, where D is the absorbed dose, Q the quality factor, N the product of any other modifying factors (see ICRU Report 51).
        /// <see cref="http://cie.nist.gov/CIE/special/vim/rpt51.htm"/>
        /// </summary>
        public static KindOfQuantity DOSE_EQUIVALENT { get { return UnitsLibrary.Current.GetKindOfQuantity("DOSE_EQUIVALENT"); } }
        
        public static KindOfQuantity ELECTRIC_CHARGE { get { return UnitsLibrary.Current.GetKindOfQuantity("ELECTRIC_CHARGE"); } }
        
        public static KindOfQuantity ELECTRIC_CURRENT { get { return UnitsLibrary.Current.GetKindOfQuantity("ELECTRIC_CURRENT"); } }
        
        public static KindOfQuantity ELECTRIC_CURRENT_DENSITY { get { return UnitsLibrary.Current.GetKindOfQuantity("ELECTRIC_CURRENT_DENSITY"); } }
        
        public static KindOfQuantity ELECTRIC_DIPOLE_MOMENT { get { return UnitsLibrary.Current.GetKindOfQuantity("ELECTRIC_DIPOLE_MOMENT"); } }
        
        public static KindOfQuantity ELECTRIC_FIELD_STRENGTH { get { return UnitsLibrary.Current.GetKindOfQuantity("ELECTRIC_FIELD_STRENGTH"); } }
        
        public static KindOfQuantity ELECTRIC_POLARIZABILITY_OF_MOLECULE { get { return UnitsLibrary.Current.GetKindOfQuantity("ELECTRIC_POLARIZABILITY_OF_MOLECULE"); } }
        
        public static KindOfQuantity ELECTRIC_POTENTIAL { get { return UnitsLibrary.Current.GetKindOfQuantity("ELECTRIC_POTENTIAL"); } }
        
        public static KindOfQuantity ELECTRICAL_RESISTANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("ELECTRICAL_RESISTANCE"); } }
        
        public static KindOfQuantity ELECTRICAL_RESISTANCE_PER_LENGTH { get { return UnitsLibrary.Current.GetKindOfQuantity("ELECTRICAL_RESISTANCE_PER_LENGTH"); } }
        
        public static KindOfQuantity ELECTROMOTIVE_FORCE { get { return UnitsLibrary.Current.GetKindOfQuantity("ELECTROMOTIVE_FORCE"); } }
        
        public static KindOfQuantity ELEVATION { get { return UnitsLibrary.Current.GetKindOfQuantity("ELEVATION"); } }
        
        public static KindOfQuantity ENERGY { get { return UnitsLibrary.Current.GetKindOfQuantity("ENERGY"); } }
        
        public static KindOfQuantity ENERGY_FLUENCE { get { return UnitsLibrary.Current.GetKindOfQuantity("ENERGY_FLUENCE"); } }
        
        /// <summary>
        /// ISO - W/m2
        /// </summary>
        public static KindOfQuantity POWER_PER_AREA { get { return UnitsLibrary.Current.GetKindOfQuantity("POWER_PER_AREA"); } }
        
        /// <summary>
        /// ISO - W/m2
        /// </summary>
        public static KindOfQuantity ENERGY_FLUENCE_RATE { get { return UnitsLibrary.Current.GetKindOfQuantity("ENERGY_FLUENCE_RATE"); } }
        
        /// <summary>
        /// ISO - J/m3. Also known as volume energy density.
        /// </summary>
        public static KindOfQuantity ENERGY_PER_UNIT_VOLUME { get { return UnitsLibrary.Current.GetKindOfQuantity("ENERGY_PER_UNIT_VOLUME"); } }
        
        public static KindOfQuantity ENTHALPY { get { return UnitsLibrary.Current.GetKindOfQuantity("ENTHALPY"); } }
        
        public static KindOfQuantity ENTROPY { get { return UnitsLibrary.Current.GetKindOfQuantity("ENTROPY"); } }
        
        public static KindOfQuantity EQUIVALENT_PER_MASS { get { return UnitsLibrary.Current.GetKindOfQuantity("EQUIVALENT_PER_MASS"); } }
        
        /// <summary>
        /// ISO - C/kg
        /// </summary>
        public static KindOfQuantity EXPOSURE { get { return UnitsLibrary.Current.GetKindOfQuantity("EXPOSURE"); } }
        
        public static KindOfQuantity EXPOSURE_RATE { get { return UnitsLibrary.Current.GetKindOfQuantity("EXPOSURE_RATE"); } }
        
        /// <summary>
        /// Also Faraday Constant
        /// </summary>
        public static KindOfQuantity FARADAY_CONSTANT { get { return UnitsLibrary.Current.GetKindOfQuantity("FARADAY_CONSTANT"); } }
        
        public static KindOfQuantity FIRST_RADIATION_CONSTANT { get { return UnitsLibrary.Current.GetKindOfQuantity("FIRST_RADIATION_CONSTANT"); } }
        
        public static KindOfQuantity FLOW_DEPTH { get { return UnitsLibrary.Current.GetKindOfQuantity("FLOW_DEPTH"); } }
        
        public static KindOfQuantity FLOW_TOLERANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("FLOW_TOLERANCE"); } }
        
        public static KindOfQuantity FORCE { get { return UnitsLibrary.Current.GetKindOfQuantity("FORCE"); } }
        
        public static KindOfQuantity FORCE_PER_VOLUME { get { return UnitsLibrary.Current.GetKindOfQuantity("FORCE_PER_VOLUME"); } }
        
        /// <summary>
        /// Dimensionless (unity), but not conventionally expressed as a rational number or simply.
        /// </summary>
        public static KindOfQuantity FRACTION { get { return UnitsLibrary.Current.GetKindOfQuantity("FRACTION"); } }
        
        /// <summary>
        /// Dimensionally equivalent to the inverse of a time, but not conventionally used as a frequency in applications - hertz
        /// </summary>
        public static KindOfQuantity RECIPROCAL_TIME { get { return UnitsLibrary.Current.GetKindOfQuantity("RECIPROCAL_TIME"); } }
        
        public static KindOfQuantity FREQUENCY { get { return UnitsLibrary.Current.GetKindOfQuantity("FREQUENCY"); } }
        
        /// <summary>
        /// ISO - synonymous with "GyromagneticRatio"
        /// </summary>
        public static KindOfQuantity GYROMAGNETIC_COEFFICIENT { get { return UnitsLibrary.Current.GetKindOfQuantity("GYROMAGNETIC_COEFFICIENT"); } }
        
        public static KindOfQuantity HALL_COEFFICIENT { get { return UnitsLibrary.Current.GetKindOfQuantity("HALL_COEFFICIENT"); } }
        
        /// <summary>
        /// May be unitless.
        /// </summary>
        public static KindOfQuantity HAZEN_WILLIAMS_ROUGHNESS { get { return UnitsLibrary.Current.GetKindOfQuantity("HAZEN_WILLIAMS_ROUGHNESS"); } }
        
        public static KindOfQuantity HEADLOSS { get { return UnitsLibrary.Current.GetKindOfQuantity("HEADLOSS"); } }
        
        public static KindOfQuantity HEAT_TRANSFER { get { return UnitsLibrary.Current.GetKindOfQuantity("HEAT_TRANSFER"); } }
        
        public static KindOfQuantity HEAT_TRANSFER_COEFFICIENT_AT_CLEAN_CONDITIONS { get { return UnitsLibrary.Current.GetKindOfQuantity("HEAT_TRANSFER_COEFFICIENT_AT_CLEAN_CONDITIONS"); } }
        
        public static KindOfQuantity HEIGHT { get { return UnitsLibrary.Current.GetKindOfQuantity("HEIGHT"); } }
        
        /// <summary>
        /// Units were formerly cited as m/s.
        /// </summary>
        public static KindOfQuantity HYDRAULIC_CONDUCTIVITY { get { return UnitsLibrary.Current.GetKindOfQuantity("HYDRAULIC_CONDUCTIVITY"); } }

        public static KindOfQuantity ILLUMINANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("ILLUMINANCE"); } }
        
        public static KindOfQuantity MOMENTUM { get { return UnitsLibrary.Current.GetKindOfQuantity("MOMENTUM"); } }
        
        public static KindOfQuantity IMPULSE { get { return UnitsLibrary.Current.GetKindOfQuantity("IMPULSE"); } }
        
        public static KindOfQuantity INTRINSIC_NUMBER_DENSITY { get { return UnitsLibrary.Current.GetKindOfQuantity("INTRINSIC_NUMBER_DENSITY"); } }
        
        /// <summary>
        /// ISO - a molal unit, mol/kg
        /// </summary>
        public static KindOfQuantity IONIC_STRENGTH { get { return UnitsLibrary.Current.GetKindOfQuantity("IONIC_STRENGTH"); } }
        
        public static KindOfQuantity KINEMATIC_VISCOSITY { get { return UnitsLibrary.Current.GetKindOfQuantity("KINEMATIC_VISCOSITY"); } }
        
        public static KindOfQuantity KUTTERS_ROUGHNESS { get { return UnitsLibrary.Current.GetKindOfQuantity("KUTTERS_ROUGHNESS"); } }
        
        public static KindOfQuantity LAND_AREA { get { return UnitsLibrary.Current.GetKindOfQuantity("LAND_AREA"); } }
        
        public static KindOfQuantity LENGTH_LONG { get { return UnitsLibrary.Current.GetKindOfQuantity("LENGTH_LONG"); } }
        
        public static KindOfQuantity LENGTH_PER_LENGTH { get { return UnitsLibrary.Current.GetKindOfQuantity("LENGTH_PER_LENGTH"); } }
        
        public static KindOfQuantity LENGTH_PER_MASS { get { return UnitsLibrary.Current.GetKindOfQuantity("LENGTH_PER_MASS"); } }
        
        public static KindOfQuantity LENGTH_SHORT { get { return UnitsLibrary.Current.GetKindOfQuantity("LENGTH_SHORT"); } }
        
        /// <summary>
        /// 量纲一
        /// </summary>
        public static KindOfQuantity LEVEL_OF_A_POWER_QUANTITY { get { return UnitsLibrary.Current.GetKindOfQuantity("LEVEL_OF_A_POWER_QUANTITY"); } }
        
        public static KindOfQuantity LIGHT_EXPOSURE { get { return UnitsLibrary.Current.GetKindOfQuantity("LIGHT_EXPOSURE"); } }
        
        public static KindOfQuantity LIGHTING_HEAT_GAIN { get { return UnitsLibrary.Current.GetKindOfQuantity("LIGHTING_HEAT_GAIN"); } }
        
        public static KindOfQuantity LINEAR_ACCELERATION { get { return UnitsLibrary.Current.GetKindOfQuantity("LINEAR_ACCELERATION"); } }
        
        public static KindOfQuantity LINEAR_ELECTRIC_CURRENT_DENSITY { get { return UnitsLibrary.Current.GetKindOfQuantity("LINEAR_ELECTRIC_CURRENT_DENSITY"); } }
        
        public static KindOfQuantity LINEAR_ENERGY_TRANSFER { get { return UnitsLibrary.Current.GetKindOfQuantity("LINEAR_ENERGY_TRANSFER"); } }
        
        public static KindOfQuantity LINEAR_FORCE { get { return UnitsLibrary.Current.GetKindOfQuantity("LINEAR_FORCE"); } }
        
        public static KindOfQuantity LINEAR_MOMENT { get { return UnitsLibrary.Current.GetKindOfQuantity("LINEAR_MOMENT"); } }
        
        public static KindOfQuantity LINEAR_PER_ANGULAR { get { return UnitsLibrary.Current.GetKindOfQuantity("LINEAR_PER_ANGULAR"); } }
        
        public static KindOfQuantity LINEAR_ROTATIONAL_SPRING_CONSTANT { get { return UnitsLibrary.Current.GetKindOfQuantity("LINEAR_ROTATIONAL_SPRING_CONSTANT"); } }
        
        public static KindOfQuantity LINEAR_SPRING_CONSTANT { get { return UnitsLibrary.Current.GetKindOfQuantity("LINEAR_SPRING_CONSTANT"); } }
        
        public static KindOfQuantity LINEIC_MASS { get { return UnitsLibrary.Current.GetKindOfQuantity("LINEIC_MASS"); } }
        
        /// <summary>
        /// 量纲一
        /// </summary>
        public static KindOfQuantity LOGARITHMIC_MEASURE { get { return UnitsLibrary.Current.GetKindOfQuantity("LOGARITHMIC_MEASURE"); } }
        
        /// <summary>
        /// ISO - a constant, 2.44×10−8 V2/K2 - Wiedemann–Franz law
        /// </summary>
        public static KindOfQuantity LORENZ_COEFFICIENT { get { return UnitsLibrary.Current.GetKindOfQuantity("LORENZ_COEFFICIENT"); } }
        
        public static KindOfQuantity TIME { get { return UnitsLibrary.Current.GetKindOfQuantity("TIME"); } }
        
        public static KindOfQuantity LOWER_LIMIT_OF_OUTDOOR_STORAGE { get { return UnitsLibrary.Current.GetKindOfQuantity("LOWER_LIMIT_OF_OUTDOOR_STORAGE"); } }
        
        public static KindOfQuantity LUMINANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("LUMINANCE"); } }
        
        public static KindOfQuantity LUMINOUS_EFFICACY { get { return UnitsLibrary.Current.GetKindOfQuantity("LUMINOUS_EFFICACY"); } }
        
        public static KindOfQuantity LUMINOUS_FLUX { get { return UnitsLibrary.Current.GetKindOfQuantity("LUMINOUS_FLUX"); } }
        
        public static KindOfQuantity LUMINOUS_INTENSITY { get { return UnitsLibrary.Current.GetKindOfQuantity("LUMINOUS_INTENSITY"); } }
        
        public static KindOfQuantity MAGNETIC_FIELD_STRENGTH { get { return UnitsLibrary.Current.GetKindOfQuantity("MAGNETIC_FIELD_STRENGTH"); } }
        
        public static KindOfQuantity MAGNETIC_FLUX { get { return UnitsLibrary.Current.GetKindOfQuantity("MAGNETIC_FLUX"); } }
        
        public static KindOfQuantity MAGNETIC_INDUCTION { get { return UnitsLibrary.Current.GetKindOfQuantity("MAGNETIC_INDUCTION"); } }
        
        public static KindOfQuantity MAGNETIC_MOMENT { get { return UnitsLibrary.Current.GetKindOfQuantity("MAGNETIC_MOMENT"); } }
        
        public static KindOfQuantity MAGNETIC_VECTOR_POTENTIAL { get { return UnitsLibrary.Current.GetKindOfQuantity("MAGNETIC_VECTOR_POTENTIAL"); } }
        
        /// <summary>
        /// May be unitless.
        /// </summary>
        public static KindOfQuantity MANNINGS_ROUGHNESS { get { return UnitsLibrary.Current.GetKindOfQuantity("MANNINGS_ROUGHNESS"); } }
        
        public static KindOfQuantity MASS_ATTENUATION_COEFFICIENT { get { return UnitsLibrary.Current.GetKindOfQuantity("MASS_ATTENUATION_COEFFICIENT"); } }
        
        public static KindOfQuantity MASS_RATE { get { return UnitsLibrary.Current.GetKindOfQuantity("MASS_RATE"); } }
        
        /// <summary>
        /// ISO
        /// </summary>
        public static KindOfQuantity MASS_FLOW_RATE { get { return UnitsLibrary.Current.GetKindOfQuantity("MASS_FLOW_RATE"); } }
        
        public static KindOfQuantity MASS_MOMENT_OF_INERTIA { get { return UnitsLibrary.Current.GetKindOfQuantity("MASS_MOMENT_OF_INERTIA"); } }
        
        public static KindOfQuantity MASS_PER_AREA { get { return UnitsLibrary.Current.GetKindOfQuantity("MASS_PER_AREA"); } }
        
        /// <summary>
        /// massic = related to unit mass see ISO 80000-1 (2009) Annex C item 4
        /// </summary>
        public static KindOfQuantity MASSIC_ACTIVITY { get { return UnitsLibrary.Current.GetKindOfQuantity("MASSIC_ACTIVITY"); } }
        
        public static KindOfQuantity MASSIC_OPTICAL_ROTATORY_POWER { get { return UnitsLibrary.Current.GetKindOfQuantity("MASSIC_OPTICAL_ROTATORY_POWER"); } }
        
        public static KindOfQuantity MECHANICAL_IMPEDANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("MECHANICAL_IMPEDANCE"); } }
        
        public static KindOfQuantity MOBILITY { get { return UnitsLibrary.Current.GetKindOfQuantity("MOBILITY"); } }
        
        public static KindOfQuantity MOLAR_ATTENUATION_COEFFICIENT { get { return UnitsLibrary.Current.GetKindOfQuantity("MOLAR_ATTENUATION_COEFFICIENT"); } }
        
        public static KindOfQuantity MOLAR_CONDUCTIVITY { get { return UnitsLibrary.Current.GetKindOfQuantity("MOLAR_CONDUCTIVITY"); } }
        
        public static KindOfQuantity MOLAR_ENTROPY { get { return UnitsLibrary.Current.GetKindOfQuantity("MOLAR_ENTROPY"); } }
        
        public static KindOfQuantity MOLAR_MASS { get { return UnitsLibrary.Current.GetKindOfQuantity("MOLAR_MASS"); } }
        
        public static KindOfQuantity MOLAR_OPTICAL_ROTATORY_POWER { get { return UnitsLibrary.Current.GetKindOfQuantity("MOLAR_OPTICAL_ROTATORY_POWER"); } }
        
        public static KindOfQuantity MOLAR_THERMODYNAMIC_ENERGY { get { return UnitsLibrary.Current.GetKindOfQuantity("MOLAR_THERMODYNAMIC_ENERGY"); } }
        
        public static KindOfQuantity MOLAR_VOLUME { get { return UnitsLibrary.Current.GetKindOfQuantity("MOLAR_VOLUME"); } }
        
        public static KindOfQuantity NEUTRON_SOURCE_DENSITY { get { return UnitsLibrary.Current.GetKindOfQuantity("NEUTRON_SOURCE_DENSITY"); } }
        
        /// <summary>
        /// Not any recognized quantity kind. Not associated with any unit of measure.
        /// </summary>
        public static KindOfQuantity NONE { get { return UnitsLibrary.Current.GetKindOfQuantity("NONE"); } }
        
        public static KindOfQuantity NORMAL_MASS_FLOW_RATE { get { return UnitsLibrary.Current.GetKindOfQuantity("NORMAL_MASS_FLOW_RATE"); } }
        
        public static KindOfQuantity OXYGEN_CONTENT_IN_TREATED_PRODUCED_WATER___PPB { get { return UnitsLibrary.Current.GetKindOfQuantity("OXYGEN_CONTENT_IN_TREATED_PRODUCED_WATER___PPB"); } }
        
        public static KindOfQuantity PARTICLE_FLUENCE { get { return UnitsLibrary.Current.GetKindOfQuantity("PARTICLE_FLUENCE"); } }
        
        public static KindOfQuantity PARTICLE_FLUENCE_RATE { get { return UnitsLibrary.Current.GetKindOfQuantity("PARTICLE_FLUENCE_RATE"); } }
        
        /// <summary>
        /// Dimensional analysis yields (unity), but not conventionally expressed as a rational number or simply.
        /// </summary>
        public static KindOfQuantity PERCENT { get { return UnitsLibrary.Current.GetKindOfQuantity("PERCENT"); } }
        
        public static KindOfQuantity PERIOD { get { return UnitsLibrary.Current.GetKindOfQuantity("PERIOD"); } }
        
        public static KindOfQuantity PERMEABILITY { get { return UnitsLibrary.Current.GetKindOfQuantity("PERMEABILITY"); } }
        
        public static KindOfQuantity PERMEANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("PERMEANCE"); } }
        
        public static KindOfQuantity PERMITTIVITY { get { return UnitsLibrary.Current.GetKindOfQuantity("PERMITTIVITY"); } }
        
        public static KindOfQuantity PHOTON_INTENSITY { get { return UnitsLibrary.Current.GetKindOfQuantity("PHOTON_INTENSITY"); } }
        
        public static KindOfQuantity PHOTON_IRRADIANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("PHOTON_IRRADIANCE"); } }
        
        public static KindOfQuantity PHOTON_LUMINANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("PHOTON_LUMINANCE"); } }
        
        /// <summary>
        /// 量纲一
        /// </summary>
        public static KindOfQuantity SLOPE { get { return UnitsLibrary.Current.GetKindOfQuantity("SLOPE"); } }
        
        /// <summary>
        /// 量纲一
        /// </summary>
        public static KindOfQuantity PIPE_SLOPE { get { return UnitsLibrary.Current.GetKindOfQuantity("PIPE_SLOPE"); } }
        
        public static KindOfQuantity PLANE_ANGLE { get { return UnitsLibrary.Current.GetKindOfQuantity("PLANE_ANGLE"); } }
        
        public static KindOfQuantity POLYTROPIC_HEAD { get { return UnitsLibrary.Current.GetKindOfQuantity("POLYTROPIC_HEAD"); } }
        
        public static KindOfQuantity POPULATION { get { return UnitsLibrary.Current.GetKindOfQuantity("POPULATION"); } }
        
        public static KindOfQuantity POPULATION_PER_AREA { get { return UnitsLibrary.Current.GetKindOfQuantity("POPULATION_PER_AREA"); } }
        
        public static KindOfQuantity PRESSURE { get { return UnitsLibrary.Current.GetKindOfQuantity("PRESSURE"); } }
        
        /// <summary>
        /// May be unitless.
        /// </summary>
        public static KindOfQuantity PRESSURE_COEFFICIENT { get { return UnitsLibrary.Current.GetKindOfQuantity("PRESSURE_COEFFICIENT"); } }
        
        public static KindOfQuantity PRESSURE_HEAD { get { return UnitsLibrary.Current.GetKindOfQuantity("PRESSURE_HEAD"); } }
        
        public static KindOfQuantity PROFILE_SURFACE_AREA_PER_UNIT_OF_LENGTH { get { return UnitsLibrary.Current.GetKindOfQuantity("PROFILE_SURFACE_AREA_PER_UNIT_OF_LENGTH"); } }
        
        public static KindOfQuantity PROFILE_SURFACE_AREA_PER_UNIT_OF_MASS { get { return UnitsLibrary.Current.GetKindOfQuantity("PROFILE_SURFACE_AREA_PER_UNIT_OF_MASS"); } }
        
        public static KindOfQuantity QUANTITY_OF_LIGHT { get { return UnitsLibrary.Current.GetKindOfQuantity("QUANTITY_OF_LIGHT"); } }
        
        public static KindOfQuantity RADIANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("RADIANCE"); } }
        
        public static KindOfQuantity RADIANT_ENERGY_DENSITY { get { return UnitsLibrary.Current.GetKindOfQuantity("RADIANT_ENERGY_DENSITY"); } }
        
        public static KindOfQuantity RADIANT_INTENSITY { get { return UnitsLibrary.Current.GetKindOfQuantity("RADIANT_INTENSITY"); } }
        
        public static KindOfQuantity RADIATION_ACTIVITY { get { return UnitsLibrary.Current.GetKindOfQuantity("RADIATION_ACTIVITY"); } }
        
        public static KindOfQuantity REACTIVE_POWER { get { return UnitsLibrary.Current.GetKindOfQuantity("REACTIVE_POWER"); } }
        
        /// <summary>
        /// 倒数面积如单位mm⁻²
        /// </summary>
        public static KindOfQuantity RECIPROCAL_AREA { get { return UnitsLibrary.Current.GetKindOfQuantity("RECIPROCAL_AREA"); } }
        
        /// <summary>
        /// Dimensionally equivalent to the inverse of a volume, but not conventionally used as a volume in applications.
        /// </summary>
        public static KindOfQuantity RECIPROCAL_VOLUME { get { return UnitsLibrary.Current.GetKindOfQuantity("RECIPROCAL_VOLUME"); } }
        
        public static KindOfQuantity RELATIVE_FLOW_CHANGE { get { return UnitsLibrary.Current.GetKindOfQuantity("RELATIVE_FLOW_CHANGE"); } }
        
        public static KindOfQuantity RELUCTANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("RELUCTANCE"); } }
        
        public static KindOfQuantity RESISTIVITY { get { return UnitsLibrary.Current.GetKindOfQuantity("RESISTIVITY"); } }
        
        /// <summary>
        /// ISO - an physical constant, 1.20173 × 106A/(m2 K2) - Richardson's law.
        /// </summary>
        public static KindOfQuantity RICHARDSON_CONSTANT { get { return UnitsLibrary.Current.GetKindOfQuantity("RICHARDSON_CONSTANT"); } }
        
        public static KindOfQuantity ROTATIONAL_SPEED { get { return UnitsLibrary.Current.GetKindOfQuantity("ROTATIONAL_SPEED"); } }
        
        public static KindOfQuantity ROTATIONAL_SPRING_CONSTANT { get { return UnitsLibrary.Current.GetKindOfQuantity("ROTATIONAL_SPRING_CONSTANT"); } }
        
        public static KindOfQuantity ROUGHNESS { get { return UnitsLibrary.Current.GetKindOfQuantity("ROUGHNESS"); } }
        
        public static KindOfQuantity ROUGHNESS_ABSOLUTE { get { return UnitsLibrary.Current.GetKindOfQuantity("ROUGHNESS_ABSOLUTE"); } }
        
        /// <summary>
        /// May be unitless.
        /// </summary>
        public static KindOfQuantity ROUGHNESS_DARCYWEISBACH { get { return UnitsLibrary.Current.GetKindOfQuantity("ROUGHNESS_DARCYWEISBACH"); } }
        
        /// <summary>
        /// May be unitless.
        /// </summary>
        [System.Obsolete("Deprecated because Hazen Williams roughness is unitless.  Use StandardKindOfQuantities.HAZEN_WILLIAMS_ROUGHNESS instead")]
        public static KindOfQuantity ROUGHNESS_HAZENWILLIAMS { get { return UnitsLibrary.Current.GetKindOfQuantity("ROUGHNESS_HAZENWILLIAMS"); } }
        
        [System.Obsolete("Deprecated because Kutters roughness is unitless.  Use StandardKindOfQuantities.KUTTERS_ROUGHNESS instead")]
        public static KindOfQuantity ROUGHNESS_KUTTERS { get { return UnitsLibrary.Current.GetKindOfQuantity("ROUGHNESS_KUTTERS"); } }
        
        [System.Obsolete("Deprecated because Mannings roughness is unitless.  Use StandardKindOfQuantities.MANNINGS_ROUGHNESS instead")]
        public static KindOfQuantity ROUGHNESS_MANNINGS { get { return UnitsLibrary.Current.GetKindOfQuantity("ROUGHNESS_MANNINGS"); } }
        
        public static KindOfQuantity SCALE { get { return UnitsLibrary.Current.GetKindOfQuantity("SCALE"); } }
        
        /// <summary>
        /// ISO - a constant, 1.438 77×10−2 m·K
        /// </summary>
        public static KindOfQuantity SECOND_RADIATION_CONSTANT { get { return UnitsLibrary.Current.GetKindOfQuantity("SECOND_RADIATION_CONSTANT"); } }
        
        public static KindOfQuantity SIDE_SLOPE { get { return UnitsLibrary.Current.GetKindOfQuantity("SIDE_SLOPE"); } }
        
        public static KindOfQuantity SLOWING_DOWN_DENSITY { get { return UnitsLibrary.Current.GetKindOfQuantity("SLOWING_DOWN_DENSITY"); } }
        
        public static KindOfQuantity SOLID_ANGLE { get { return UnitsLibrary.Current.GetKindOfQuantity("SOLID_ANGLE"); } }
        
        public static KindOfQuantity SOUND_PRESSURE_LEVEL { get { return UnitsLibrary.Current.GetKindOfQuantity("SOUND_PRESSURE_LEVEL"); } }
        
        public static KindOfQuantity SOUND_PRESSURE_LEVEL_ALLOWED { get { return UnitsLibrary.Current.GetKindOfQuantity("SOUND_PRESSURE_LEVEL_ALLOWED"); } }
        
        public static KindOfQuantity SOUND_PRESSURE_LEVEL_AT_NOMINAL_LOAD { get { return UnitsLibrary.Current.GetKindOfQuantity("SOUND_PRESSURE_LEVEL_AT_NOMINAL_LOAD"); } }
        
        public static KindOfQuantity SPECIFIC_ENERGY { get { return UnitsLibrary.Current.GetKindOfQuantity("SPECIFIC_ENERGY"); } }
        
        public static KindOfQuantity SPECIFIC_ENTROPY { get { return UnitsLibrary.Current.GetKindOfQuantity("SPECIFIC_ENTROPY"); } }

        public static KindOfQuantity SPECIFIC_GRAVITY { get { return UnitsLibrary.Current.GetKindOfQuantity("SPECIFIC_GRAVITY"); } }
        
        public static KindOfQuantity SPECIFIC_HEAT_CAPACITY { get { return UnitsLibrary.Current.GetKindOfQuantity("SPECIFIC_HEAT_CAPACITY"); } }
        
        public static KindOfQuantity SPECIFIC_VOLUME { get { return UnitsLibrary.Current.GetKindOfQuantity("SPECIFIC_VOLUME"); } }
        
        public static KindOfQuantity SPECIFIC_WEIGHT { get { return UnitsLibrary.Current.GetKindOfQuantity("SPECIFIC_WEIGHT"); } }

        public static KindOfQuantity SPECTRAL_ANGULAR_CROSS_SECTION { get { return UnitsLibrary.Current.GetKindOfQuantity("SPECTRAL_ANGULAR_CROSS_SECTION"); } }
        
        public static KindOfQuantity SPECTRAL_CONCENTRATION_OF_RADIANT_ENERGY_DENSITY { get { return UnitsLibrary.Current.GetKindOfQuantity("SPECTRAL_CONCENTRATION_OF_RADIANT_ENERGY_DENSITY"); } }
        
        public static KindOfQuantity SPECTRAL_CONCENTRATION_OF_VIBRATIONAL_MODES { get { return UnitsLibrary.Current.GetKindOfQuantity("SPECTRAL_CONCENTRATION_OF_VIBRATIONAL_MODES"); } }
        
        public static KindOfQuantity SPECTRAL_CROSS_SECTION { get { return UnitsLibrary.Current.GetKindOfQuantity("SPECTRAL_CROSS_SECTION"); } }
        
        public static KindOfQuantity SPRING_CONSTANT { get { return UnitsLibrary.Current.GetKindOfQuantity("SPRING_CONSTANT"); } }
        
        public static KindOfQuantity STRAIN { get { return UnitsLibrary.Current.GetKindOfQuantity("STRAIN"); } }
        
        public static KindOfQuantity SURFACE_DENSITY { get { return UnitsLibrary.Current.GetKindOfQuantity("SURFACE_DENSITY"); } }
        
        public static KindOfQuantity SURFACE_TENSION { get { return UnitsLibrary.Current.GetKindOfQuantity("SURFACE_TENSION"); } }
        
        public static KindOfQuantity TANK_VOLUME { get { return UnitsLibrary.Current.GetKindOfQuantity("TANK_VOLUME"); } }
        
        public static KindOfQuantity TEMPERATURE { get { return UnitsLibrary.Current.GetKindOfQuantity("TEMPERATURE"); } }
        
        public static KindOfQuantity TEMPERATURE_CHANGE { get { return UnitsLibrary.Current.GetKindOfQuantity("TEMPERATURE_CHANGE"); } }
        
        public static KindOfQuantity TEMPERATURE_GRADIENT { get { return UnitsLibrary.Current.GetKindOfQuantity("TEMPERATURE_GRADIENT"); } }
        
        public static KindOfQuantity THERMAL_ADMITTANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("THERMAL_ADMITTANCE"); } }
        
        public static KindOfQuantity THERMAL_CONDUCTANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("THERMAL_CONDUCTANCE"); } }
        
        public static KindOfQuantity THERMAL_CONDUCTIVITY { get { return UnitsLibrary.Current.GetKindOfQuantity("THERMAL_CONDUCTIVITY"); } }
        
        public static KindOfQuantity THERMAL_INSULANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("THERMAL_INSULANCE"); } }
        
        public static KindOfQuantity THERMAL_RESISTANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("THERMAL_RESISTANCE"); } }
        
        public static KindOfQuantity THERMAL_TRANSMITTANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("THERMAL_TRANSMITTANCE"); } }
        
        public static KindOfQuantity THOMSON_COEFFICIENT { get { return UnitsLibrary.Current.GetKindOfQuantity("THOMSON_COEFFICIENT"); } }
        
        public static KindOfQuantity TIME_EXTENDED { get { return UnitsLibrary.Current.GetKindOfQuantity("TIME_EXTENDED"); } }
        
        public static KindOfQuantity TIME_FLOW { get { return UnitsLibrary.Current.GetKindOfQuantity("TIME_FLOW"); } }
        
        public static KindOfQuantity TIME_LONG { get { return UnitsLibrary.Current.GetKindOfQuantity("TIME_LONG"); } }
        
        public static KindOfQuantity TIME_SHORT { get { return UnitsLibrary.Current.GetKindOfQuantity("TIME_SHORT"); } }
        
        public static KindOfQuantity TIME_VERY_SHORT { get { return UnitsLibrary.Current.GetKindOfQuantity("TIME_VERY_SHORT"); } }
        
        public static KindOfQuantity TORQUE { get { return UnitsLibrary.Current.GetKindOfQuantity("TORQUE"); } }
        
        public static KindOfQuantity TOTAL_ATOMIC_STOPPING_POWER { get { return UnitsLibrary.Current.GetKindOfQuantity("TOTAL_ATOMIC_STOPPING_POWER"); } }
        
        public static KindOfQuantity TOTAL_MASS_STOPPING_POWER { get { return UnitsLibrary.Current.GetKindOfQuantity("TOTAL_MASS_STOPPING_POWER"); } }
        
        public static KindOfQuantity VAPOR_RESISTANCE { get { return UnitsLibrary.Current.GetKindOfQuantity("VAPOR_RESISTANCE"); } }
        
        public static KindOfQuantity VAPOR_RESISTIVITY { get { return UnitsLibrary.Current.GetKindOfQuantity("VAPOR_RESISTIVITY"); } }
        
        /// <summary>
        /// Wind is included here.
        /// </summary>
        public static KindOfQuantity VELOCITY { get { return UnitsLibrary.Current.GetKindOfQuantity("VELOCITY"); } }
        
        public static KindOfQuantity VISCOSITY { get { return UnitsLibrary.Current.GetKindOfQuantity("VISCOSITY"); } }
        
        public static KindOfQuantity VOLTAGE { get { return UnitsLibrary.Current.GetKindOfQuantity("VOLTAGE"); } }
        
        public static KindOfQuantity VOLUME_FLOW_RATE { get { return UnitsLibrary.Current.GetKindOfQuantity("VOLUME_FLOW_RATE"); } }
        
        public static KindOfQuantity VOLUME_LARGE { get { return UnitsLibrary.Current.GetKindOfQuantity("VOLUME_LARGE"); } }
        
        public static KindOfQuantity VOLUME_PER_VOLUME { get { return UnitsLibrary.Current.GetKindOfQuantity("VOLUME_PER_VOLUME"); } }
        
        public static KindOfQuantity VOLUME_PERCENTAGE { get { return UnitsLibrary.Current.GetKindOfQuantity("VOLUME_PERCENTAGE"); } }
        
        public static KindOfQuantity VOLUME_SMALL { get { return UnitsLibrary.Current.GetKindOfQuantity("VOLUME_SMALL"); } }
        
        public static KindOfQuantity VOLUMIC_ACTIVITY { get { return UnitsLibrary.Current.GetKindOfQuantity("VOLUMIC_ACTIVITY"); } }
        
        public static KindOfQuantity VOLUMIC_CHARGE { get { return UnitsLibrary.Current.GetKindOfQuantity("VOLUMIC_CHARGE"); } }
        
        public static KindOfQuantity WATER_VOLUME_FLOW_RATE { get { return UnitsLibrary.Current.GetKindOfQuantity("WATER_VOLUME_FLOW_RATE"); } }
        
        public static KindOfQuantity WEIGHT_PERCENTAGE { get { return UnitsLibrary.Current.GetKindOfQuantity("WEIGHT_PERCENTAGE"); } }
        
        public static KindOfQuantity WEIR_COEFFICIENT { get { return UnitsLibrary.Current.GetKindOfQuantity("WEIR_COEFFICIENT"); } }
        
        public static KindOfQuantity WIDTH { get { return UnitsLibrary.Current.GetKindOfQuantity("WIDTH"); } }
        
        public static KindOfQuantity WOBBE_INDEX { get { return UnitsLibrary.Current.GetKindOfQuantity("WOBBE_INDEX"); } }
        
        public static KindOfQuantity YIELD_STRENGTH { get { return UnitsLibrary.Current.GetKindOfQuantity("YIELD_STRENGTH"); } }
        
        /// <summary>
        /// ISO - Dimensionally equivalent to a pressure, but not conventionally used as a pressure in applications.
        /// </summary>
        public static KindOfQuantity YOUNGS_MODULUS { get { return UnitsLibrary.Current.GetKindOfQuantity("YOUNGS_MODULUS"); } }

        }
    }
