/*
 * Exposes a fixed set of named kinds of quantity as static read-only properties, and every
 * property looks its value up again on each access instead of storing it. Each getter reads
 * LibraryUnits.Current when it is called and passes GetKindOfQuantity a string key spelled exactly
 * like the property's own name. Because no getter keeps state, the members do not depend on each
 * other and need no particular call order. The result, including what comes back for a key the
 * current library cannot resolve, is decided entirely by GetKindOfQuantity, and no getter checks,
 * converts or caches it.
 */
namespace Bentley.Units.Core
{
    /// <summary>
    /// All members are static and the class declares no fields, so the only shared state any
    /// property reaches is whatever LibraryUnits.Current returns. To add an entry, write one more
    /// getter of the same shape whose string key the library can resolve.
    /// </summary>
    public class StandardKindOfQuantities
    {
        /// <summary>
        /// The property name and its key string are kept in step by hand. Renaming the property
        /// leaves the lookup key as it was, and editing only the string changes which entry is
        /// fetched while callers keep using the old name. Trace: reading ABSORBED_DOSE evaluates
        /// LibraryUnits.Current, calls GetKindOfQuantity("ABSORBED_DOSE") on it and returns that
        /// call's result unchanged.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity ABSORBED_DOSE {
            // Current is read inside the getter and not held in a static field. If Current refers
            // to a different library between two reads of this property, the second read is
            // answered by that other library.
            get { return LibraryUnits.Current.GetKindOfQuantity("ABSORBED_DOSE"); }
        }
        /// <summary>
        /// This key shares a prefix with ABSORBED_DOSE, but the two strings are independent
        /// arguments. The code here does not derive one kind from the other.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity ABSORBED_DOSE_RATE {
            get { return LibraryUnits.Current.GetKindOfQuantity("ABSORBED_DOSE_RATE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ACOUSTIC_IMPEDANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("ACOUSTIC_IMPEDANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity AIR_CHANGE_RATE {
            get { return LibraryUnits.Current.GetKindOfQuantity("AIR_CHANGE_RATE"); }
        }
        /// <summary>
        /// Declaration order has no effect on behaviour because each getter stands alone. FLOW
        /// appearing before AIR_FLOW_PER_CAPITA, or POWER before APPARENT_POWER, creates no
        /// dependency between the entries.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity FLOW {
            get { return LibraryUnits.Current.GetKindOfQuantity("FLOW"); }
        }
        public static Bentley.Units.Core.KindOfQuantity FLOW_PER_CAPITA {
            get { return LibraryUnits.Current.GetKindOfQuantity("FLOW_PER_CAPITA"); }
        }
        /// <summary>
        /// The "AIR_" prefix is part of the literal key and is not built from the FLOW_PER_CAPITA
        /// entry above. Changing that entry's string leaves this lookup untouched.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity AIR_FLOW_PER_CAPITA {
            get { return LibraryUnits.Current.GetKindOfQuantity("AIR_FLOW_PER_CAPITA"); }
        }
        public static Bentley.Units.Core.KindOfQuantity FLOW_PER_AREA {
            get { return LibraryUnits.Current.GetKindOfQuantity("FLOW_PER_AREA"); }
        }
        public static Bentley.Units.Core.KindOfQuantity FLOW_RATE {
            get { return LibraryUnits.Current.GetKindOfQuantity("FLOW_RATE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity AIR_FLOW_RATE {
            get { return LibraryUnits.Current.GetKindOfQuantity("AIR_FLOW_RATE"); }
        }
        /// <summary>
        /// No getter catches anything, so any exception raised while reading Current or during the
        /// lookup reaches the caller of this property directly.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity AMOUNT_OF_SUBSTANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("AMOUNT_OF_SUBSTANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ANGLE_PER_TIME {
            get { return LibraryUnits.Current.GetKindOfQuantity("ANGLE_PER_TIME"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ANGULAR_ACCELERATION {
            get { return LibraryUnits.Current.GetKindOfQuantity("ANGULAR_ACCELERATION"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ANGULAR_CROSS_SECTION {
            get { return LibraryUnits.Current.GetKindOfQuantity("ANGULAR_CROSS_SECTION"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ANGULAR_FREQUENCY {
            get { return LibraryUnits.Current.GetKindOfQuantity("ANGULAR_FREQUENCY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MOMENT_OF_MOMENTUM {
            get { return LibraryUnits.Current.GetKindOfQuantity("MOMENT_OF_MOMENTUM"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ANGULAR_IMPULSE {
            get { return LibraryUnits.Current.GetKindOfQuantity("ANGULAR_IMPULSE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ANGULAR_REPETENCY {
            get { return LibraryUnits.Current.GetKindOfQuantity("ANGULAR_REPETENCY"); }
        }
        /// <summary>
        /// POWER and APPARENT_POWER send different keys. Whether they resolve to the same or
        /// different objects is up to the library, and nothing here compares or relates them.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity POWER {
            get { return LibraryUnits.Current.GetKindOfQuantity("POWER"); }
        }
        public static Bentley.Units.Core.KindOfQuantity APPARENT_POWER {
            get { return LibraryUnits.Current.GetKindOfQuantity("APPARENT_POWER"); }
        }
        public static Bentley.Units.Core.KindOfQuantity AREA {
            get { return LibraryUnits.Current.GetKindOfQuantity("AREA"); }
        }
        /// <summary>
        /// STRESS and the AREA_FORCE entry below are two separate lookups with distinct strings.
        /// Code that needs them to be interchangeable has to rely on how KindOfQuantity compares
        /// its instances, not on anything in this class.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity STRESS {
            get { return LibraryUnits.Current.GetKindOfQuantity("STRESS"); }
        }
        public static Bentley.Units.Core.KindOfQuantity AREA_FORCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("AREA_FORCE"); }
        }
        /// <summary>
        /// AREA_LARGE, AREA_MEDIUM and AREA_SMALL differ only in their key suffix. Any difference
        /// between the results comes from the library entries those keys select.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity AREA_LARGE {
            get { return LibraryUnits.Current.GetKindOfQuantity("AREA_LARGE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity AREA_MEDIUM {
            get { return LibraryUnits.Current.GetKindOfQuantity("AREA_MEDIUM"); }
        }
        public static Bentley.Units.Core.KindOfQuantity AREA_MOMENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("AREA_MOMENT"); }
        }
        /// <summary>
        /// SECOND_MOMENT_OF_AREA, AREA_MOMENT_OF_INERTIA and AREA_MOMENT above each issue their own
        /// lookup with their own string. The class does not tie these three results together.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity SECOND_MOMENT_OF_AREA {
            get { return LibraryUnits.Current.GetKindOfQuantity("SECOND_MOMENT_OF_AREA"); }
        }
        public static Bentley.Units.Core.KindOfQuantity AREA_MOMENT_OF_INERTIA {
            get { return LibraryUnits.Current.GetKindOfQuantity("AREA_MOMENT_OF_INERTIA"); }
        }
        /// <summary>
        /// DIMENSIONLESS and RATIO below are separate keys. Code holding one of them cannot assume
        /// it equals the other just because both are read from this class.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity DIMENSIONLESS {
            get { return LibraryUnits.Current.GetKindOfQuantity("DIMENSIONLESS"); }
        }
        public static Bentley.Units.Core.KindOfQuantity RATIO {
            get { return LibraryUnits.Current.GetKindOfQuantity("RATIO"); }
        }
        public static Bentley.Units.Core.KindOfQuantity AREA_PER_AREA {
            get { return LibraryUnits.Current.GetKindOfQuantity("AREA_PER_AREA"); }
        }
        public static Bentley.Units.Core.KindOfQuantity AREA_SMALL {
            get { return LibraryUnits.Current.GetKindOfQuantity("AREA_SMALL"); }
        }
        public static Bentley.Units.Core.KindOfQuantity AREA_SPRING_CONSTANT {
            get { return LibraryUnits.Current.GetKindOfQuantity("AREA_SPRING_CONSTANT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity AREIC_CHARGE {
            get { return LibraryUnits.Current.GetKindOfQuantity("AREIC_CHARGE"); }
        }
        /// <summary>
        /// Each read of MASS repeats the call into the library. A caller that reads it many times
        /// pays for a lookup each time, while copying it into a local fixes the value from the
        /// library that was current at that moment.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity MASS {
            get { return LibraryUnits.Current.GetKindOfQuantity("MASS"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ATOMIC_WEIGHT {
            get { return LibraryUnits.Current.GetKindOfQuantity("ATOMIC_WEIGHT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MOMENT_OF_FORCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("MOMENT_OF_FORCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity BENDING_MOMENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("BENDING_MOMENT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity BUCKLING_RESISTANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("BUCKLING_RESISTANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity CALORIFIC_VALUE_MASS_BASIS {
            get { return LibraryUnits.Current.GetKindOfQuantity("CALORIFIC_VALUE_MASS_BASIS"); }
        }
        public static Bentley.Units.Core.KindOfQuantity CAPACITANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("CAPACITANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity CARBON_DIOXIDE_EMISSION {
            get { return LibraryUnits.Current.GetKindOfQuantity("CARBON_DIOXIDE_EMISSION"); }
        }
        public static Bentley.Units.Core.KindOfQuantity CHARACTERISTIC_IMPEDANCE_OF_A_MEDIUM {
            get { return LibraryUnits.Current.GetKindOfQuantity("CHARACTERISTIC_IMPEDANCE_OF_A_MEDIUM"); }
        }
        public static Bentley.Units.Core.KindOfQuantity CONCENTRATION_MASS_PER_VOLUME {
            get { return LibraryUnits.Current.GetKindOfQuantity("CONCENTRATION_MASS_PER_VOLUME"); }
        }
        public static Bentley.Units.Core.KindOfQuantity CHLORIDE_CONTENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("CHLORIDE_CONTENT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity COEFFICIENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("COEFFICIENT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity COEFFICIENT_OF_HEAT_TRANSFER {
            get { return LibraryUnits.Current.GetKindOfQuantity("COEFFICIENT_OF_HEAT_TRANSFER"); }
        }
        public static Bentley.Units.Core.KindOfQuantity RECIPROCAL_TEMPERATURE {
            get { return LibraryUnits.Current.GetKindOfQuantity("RECIPROCAL_TEMPERATURE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity COEFFICIENT_OF_THERMAL_EXPANSION {
            get { return LibraryUnits.Current.GetKindOfQuantity("COEFFICIENT_OF_THERMAL_EXPANSION"); }
        }
        public static Bentley.Units.Core.KindOfQuantity COEFFICIENT_SMALL {
            get { return LibraryUnits.Current.GetKindOfQuantity("COEFFICIENT_SMALL"); }
        }
        public static Bentley.Units.Core.KindOfQuantity COMPRESSIBILITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("COMPRESSIBILITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity CONCENTRATION {
            get { return LibraryUnits.Current.GetKindOfQuantity("CONCENTRATION"); }
        }
        public static Bentley.Units.Core.KindOfQuantity CONCENTRATION_MOLE_PER_VOLUME {
            get { return LibraryUnits.Current.GetKindOfQuantity("CONCENTRATION_MOLE_PER_VOLUME"); }
        }
        public static Bentley.Units.Core.KindOfQuantity CONDUCTANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("CONDUCTANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity CONDUCTIVITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("CONDUCTIVITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity COUPLING_RATING {
            get { return LibraryUnits.Current.GetKindOfQuantity("COUPLING_RATING"); }
        }
        public static Bentley.Units.Core.KindOfQuantity CULVERT_COEFFICIENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("CULVERT_COEFFICIENT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity CURRENCY {
            get { return LibraryUnits.Current.GetKindOfQuantity("CURRENCY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity CURRENCY_PER_AREA {
            get { return LibraryUnits.Current.GetKindOfQuantity("CURRENCY_PER_AREA"); }
        }
        public static Bentley.Units.Core.KindOfQuantity CURRENCY_PER_ENERGY {
            get { return LibraryUnits.Current.GetKindOfQuantity("CURRENCY_PER_ENERGY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity RECIPROCAL_LENGTH {
            get { return LibraryUnits.Current.GetKindOfQuantity("RECIPROCAL_LENGTH"); }
        }
        public static Bentley.Units.Core.KindOfQuantity CURRENCY_PER_LENGTH {
            get { return LibraryUnits.Current.GetKindOfQuantity("CURRENCY_PER_LENGTH"); }
        }
        public static Bentley.Units.Core.KindOfQuantity CURRENCY_PER_POWER {
            get { return LibraryUnits.Current.GetKindOfQuantity("CURRENCY_PER_POWER"); }
        }
        public static Bentley.Units.Core.KindOfQuantity CURRENCY_PER_VOLUME {
            get { return LibraryUnits.Current.GetKindOfQuantity("CURRENCY_PER_VOLUME"); }
        }
        public static Bentley.Units.Core.KindOfQuantity CURRENCY_RATE {
            get { return LibraryUnits.Current.GetKindOfQuantity("CURRENCY_RATE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity VOLUME {
            get { return LibraryUnits.Current.GetKindOfQuantity("VOLUME"); }
        }
        /// <summary>
        /// The key keeps all three consecutive underscores, exactly as the property name does. Any
        /// matching the library does sees those three characters, so collapsing them in the string
        /// but not the name, or the reverse, changes which entry is requested.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity DAILY_FLARED_GAS_VOLUME___MSCF {
            get { return LibraryUnits.Current.GetKindOfQuantity("DAILY_FLARED_GAS_VOLUME___MSCF"); }
        }
        public static Bentley.Units.Core.KindOfQuantity DAMPING_COEFFICIENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("DAMPING_COEFFICIENT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity DENSITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("DENSITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity DENSITY_GAS {
            get { return LibraryUnits.Current.GetKindOfQuantity("DENSITY_GAS"); }
        }
        public static Bentley.Units.Core.KindOfQuantity DENSITY_OF_STATES {
            get { return LibraryUnits.Current.GetKindOfQuantity("DENSITY_OF_STATES"); }
        }
        /// <summary>
        /// LENGTH is one plain lookup. The DEPTH, DIAMETER and ELEVATION entries nearby do not fall
        /// back to it; each one sends its own literal string.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity LENGTH {
            get { return LibraryUnits.Current.GetKindOfQuantity("LENGTH"); }
        }
        public static Bentley.Units.Core.KindOfQuantity DEPTH {
            get { return LibraryUnits.Current.GetKindOfQuantity("DEPTH"); }
        }
        public static Bentley.Units.Core.KindOfQuantity DEPTH_LARGE {
            get { return LibraryUnits.Current.GetKindOfQuantity("DEPTH_LARGE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity DEPTH_SMALL {
            get { return LibraryUnits.Current.GetKindOfQuantity("DEPTH_SMALL"); }
        }
        /// <summary>
        /// The DIAMETER variants below differ only in their key suffix, and the class gives the
        /// suffixes no meaning of its own.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity DIAMETER {
            get { return LibraryUnits.Current.GetKindOfQuantity("DIAMETER"); }
        }
        public static Bentley.Units.Core.KindOfQuantity DIAMETER_LARGE {
            get { return LibraryUnits.Current.GetKindOfQuantity("DIAMETER_LARGE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity DIAMETER_LENGTH {
            get { return LibraryUnits.Current.GetKindOfQuantity("DIAMETER_LENGTH"); }
        }
        public static Bentley.Units.Core.KindOfQuantity DIAMETER_SMALL {
            get { return LibraryUnits.Current.GetKindOfQuantity("DIAMETER_SMALL"); }
        }
        public static Bentley.Units.Core.KindOfQuantity DIAMETER_VERY_SMALL {
            get { return LibraryUnits.Current.GetKindOfQuantity("DIAMETER_VERY_SMALL"); }
        }
        public static Bentley.Units.Core.KindOfQuantity DIFFUSIVITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("DIFFUSIVITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity DISCHARGE_PER_PRESSURE_DROP {
            get { return LibraryUnits.Current.GetKindOfQuantity("DISCHARGE_PER_PRESSURE_DROP"); }
        }
        public static Bentley.Units.Core.KindOfQuantity DISPLACEMENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("DISPLACEMENT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity DOSE_EQUIVALENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("DOSE_EQUIVALENT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ELECTRIC_CHARGE {
            get { return LibraryUnits.Current.GetKindOfQuantity("ELECTRIC_CHARGE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ELECTRIC_CURRENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("ELECTRIC_CURRENT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ELECTRIC_CURRENT_DENSITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("ELECTRIC_CURRENT_DENSITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ELECTRIC_DIPOLE_MOMENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("ELECTRIC_DIPOLE_MOMENT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ELECTRIC_FIELD_STRENGTH {
            get { return LibraryUnits.Current.GetKindOfQuantity("ELECTRIC_FIELD_STRENGTH"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ELECTRIC_POLARIZABILITY_OF_MOLECULE {
            get { return LibraryUnits.Current.GetKindOfQuantity("ELECTRIC_POLARIZABILITY_OF_MOLECULE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ELECTRIC_POTENTIAL {
            get { return LibraryUnits.Current.GetKindOfQuantity("ELECTRIC_POTENTIAL"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ELECTRICAL_RESISTANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("ELECTRICAL_RESISTANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ELECTRICAL_RESISTANCE_PER_LENGTH {
            get { return LibraryUnits.Current.GetKindOfQuantity("ELECTRICAL_RESISTANCE_PER_LENGTH"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ELECTROMOTIVE_FORCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("ELECTROMOTIVE_FORCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ELEVATION {
            get { return LibraryUnits.Current.GetKindOfQuantity("ELEVATION"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ENERGY {
            get { return LibraryUnits.Current.GetKindOfQuantity("ENERGY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ENERGY_FLUENCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("ENERGY_FLUENCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity POWER_PER_AREA {
            get { return LibraryUnits.Current.GetKindOfQuantity("POWER_PER_AREA"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ENERGY_FLUENCE_RATE {
            get { return LibraryUnits.Current.GetKindOfQuantity("ENERGY_FLUENCE_RATE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ENERGY_PER_UNIT_VOLUME {
            get { return LibraryUnits.Current.GetKindOfQuantity("ENERGY_PER_UNIT_VOLUME"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ENTHALPY {
            get { return LibraryUnits.Current.GetKindOfQuantity("ENTHALPY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ENTROPY {
            get { return LibraryUnits.Current.GetKindOfQuantity("ENTROPY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity EQUIVALENT_PER_MASS {
            get { return LibraryUnits.Current.GetKindOfQuantity("EQUIVALENT_PER_MASS"); }
        }
        public static Bentley.Units.Core.KindOfQuantity EXPOSURE {
            get { return LibraryUnits.Current.GetKindOfQuantity("EXPOSURE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity EXPOSURE_RATE {
            get { return LibraryUnits.Current.GetKindOfQuantity("EXPOSURE_RATE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity FARADAY_CONSTANT {
            get { return LibraryUnits.Current.GetKindOfQuantity("FARADAY_CONSTANT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity FIRST_RADIATION_CONSTANT {
            get { return LibraryUnits.Current.GetKindOfQuantity("FIRST_RADIATION_CONSTANT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity FLOW_DEPTH {
            get { return LibraryUnits.Current.GetKindOfQuantity("FLOW_DEPTH"); }
        }
        public static Bentley.Units.Core.KindOfQuantity FLOW_TOLERANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("FLOW_TOLERANCE"); }
        }
        /// <summary>
        /// FORCE and FORCE_PER_VOLUME are separate strings. The second is not computed from the
        /// first.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity FORCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("FORCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity FORCE_PER_VOLUME {
            get { return LibraryUnits.Current.GetKindOfQuantity("FORCE_PER_VOLUME"); }
        }
        public static Bentley.Units.Core.KindOfQuantity FRACTION {
            get { return LibraryUnits.Current.GetKindOfQuantity("FRACTION"); }
        }
        public static Bentley.Units.Core.KindOfQuantity RECIPROCAL_TIME {
            get { return LibraryUnits.Current.GetKindOfQuantity("RECIPROCAL_TIME"); }
        }
        /// <summary>
        /// FREQUENCY follows RECIPROCAL_TIME but is looked up with its own key. Whether the two
        /// results are related is decided outside this class.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity FREQUENCY {
            get { return LibraryUnits.Current.GetKindOfQuantity("FREQUENCY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity GYROMAGNETIC_COEFFICIENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("GYROMAGNETIC_COEFFICIENT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity HALL_COEFFICIENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("HALL_COEFFICIENT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity HEADLOSS {
            get { return LibraryUnits.Current.GetKindOfQuantity("HEADLOSS"); }
        }
        public static Bentley.Units.Core.KindOfQuantity HEAT_TRANSFER {
            get { return LibraryUnits.Current.GetKindOfQuantity("HEAT_TRANSFER"); }
        }
        public static Bentley.Units.Core.KindOfQuantity HEAT_TRANSFER_COEFFICIENT_AT_CLEAN_CONDITIONS {
            get { return LibraryUnits.Current.GetKindOfQuantity("HEAT_TRANSFER_COEFFICIENT_AT_CLEAN_CONDITIONS"); }
        }
        public static Bentley.Units.Core.KindOfQuantity HEIGHT {
            get { return LibraryUnits.Current.GetKindOfQuantity("HEIGHT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity HYDRAULIC_CONDUCTIVITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("HYDRAULIC_CONDUCTIVITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ILLUMINANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("ILLUMINANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MOMENTUM {
            get { return LibraryUnits.Current.GetKindOfQuantity("MOMENTUM"); }
        }
        public static Bentley.Units.Core.KindOfQuantity IMPULSE {
            get { return LibraryUnits.Current.GetKindOfQuantity("IMPULSE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity INTRINSIC_NUMBER_DENSITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("INTRINSIC_NUMBER_DENSITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity IONIC_STRENGTH {
            get { return LibraryUnits.Current.GetKindOfQuantity("IONIC_STRENGTH"); }
        }
        public static Bentley.Units.Core.KindOfQuantity KINEMATIC_VISCOSITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("KINEMATIC_VISCOSITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LAND_AREA {
            get { return LibraryUnits.Current.GetKindOfQuantity("LAND_AREA"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LENGTH_LONG {
            get { return LibraryUnits.Current.GetKindOfQuantity("LENGTH_LONG"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LENGTH_PER_LENGTH {
            get { return LibraryUnits.Current.GetKindOfQuantity("LENGTH_PER_LENGTH"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LENGTH_PER_MASS {
            get { return LibraryUnits.Current.GetKindOfQuantity("LENGTH_PER_MASS"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LENGTH_SHORT {
            get { return LibraryUnits.Current.GetKindOfQuantity("LENGTH_SHORT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LEVEL_OF_A_POWER_QUANTITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("LEVEL_OF_A_POWER_QUANTITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LIGHT_EXPOSURE {
            get { return LibraryUnits.Current.GetKindOfQuantity("LIGHT_EXPOSURE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LIGHTING_HEAT_GAIN {
            get { return LibraryUnits.Current.GetKindOfQuantity("LIGHTING_HEAT_GAIN"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LINEAR_ACCELERATION {
            get { return LibraryUnits.Current.GetKindOfQuantity("LINEAR_ACCELERATION"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LINEAR_ELECTRIC_CURRENT_DENSITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("LINEAR_ELECTRIC_CURRENT_DENSITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LINEAR_ENERGY_TRANSFER {
            get { return LibraryUnits.Current.GetKindOfQuantity("LINEAR_ENERGY_TRANSFER"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LINEAR_FORCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("LINEAR_FORCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LINEAR_MOMENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("LINEAR_MOMENT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LINEAR_PER_ANGULAR {
            get { return LibraryUnits.Current.GetKindOfQuantity("LINEAR_PER_ANGULAR"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LINEAR_ROTATIONAL_SPRING_CONSTANT {
            get { return LibraryUnits.Current.GetKindOfQuantity("LINEAR_ROTATIONAL_SPRING_CONSTANT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LINEAR_SPRING_CONSTANT {
            get { return LibraryUnits.Current.GetKindOfQuantity("LINEAR_SPRING_CONSTANT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LINEIC_MASS {
            get { return LibraryUnits.Current.GetKindOfQuantity("LINEIC_MASS"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LOGARITHMIC_MEASURE {
            get { return LibraryUnits.Current.GetKindOfQuantity("LOGARITHMIC_MEASURE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LORENZ_COEFFICIENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("LORENZ_COEFFICIENT"); }
        }
        /// <summary>
        /// TIME is declared in the middle of the list rather than beside the other TIME_ entries.
        /// Its position makes no difference, because every property is resolved only when it is
        /// read.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity TIME {
            get { return LibraryUnits.Current.GetKindOfQuantity("TIME"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LOWER_LIMIT_OF_OUTDOOR_STORAGE {
            get { return LibraryUnits.Current.GetKindOfQuantity("LOWER_LIMIT_OF_OUTDOOR_STORAGE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LUMINANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("LUMINANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LUMINOUS_EFFICACY {
            get { return LibraryUnits.Current.GetKindOfQuantity("LUMINOUS_EFFICACY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LUMINOUS_FLUX {
            get { return LibraryUnits.Current.GetKindOfQuantity("LUMINOUS_FLUX"); }
        }
        public static Bentley.Units.Core.KindOfQuantity LUMINOUS_INTENSITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("LUMINOUS_INTENSITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MAGNETIC_FIELD_STRENGTH {
            get { return LibraryUnits.Current.GetKindOfQuantity("MAGNETIC_FIELD_STRENGTH"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MAGNETIC_FLUX {
            get { return LibraryUnits.Current.GetKindOfQuantity("MAGNETIC_FLUX"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MAGNETIC_INDUCTION {
            get { return LibraryUnits.Current.GetKindOfQuantity("MAGNETIC_INDUCTION"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MAGNETIC_MOMENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("MAGNETIC_MOMENT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MAGNETIC_VECTOR_POTENTIAL {
            get { return LibraryUnits.Current.GetKindOfQuantity("MAGNETIC_VECTOR_POTENTIAL"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MASS_ATTENUATION_COEFFICIENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("MASS_ATTENUATION_COEFFICIENT"); }
        }
        /// <summary>
        /// MASS_RATE and MASS_FLOW_RATE below send different strings. Any equivalence between them
        /// has to come from the library data, not from this code.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity MASS_RATE {
            get { return LibraryUnits.Current.GetKindOfQuantity("MASS_RATE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MASS_FLOW_RATE {
            get { return LibraryUnits.Current.GetKindOfQuantity("MASS_FLOW_RATE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MASS_MOMENT_OF_INERTIA {
            get { return LibraryUnits.Current.GetKindOfQuantity("MASS_MOMENT_OF_INERTIA"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MASS_PER_AREA {
            get { return LibraryUnits.Current.GetKindOfQuantity("MASS_PER_AREA"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MASSIC_ACTIVITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("MASSIC_ACTIVITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MASSIC_OPTICAL_ROTATORY_POWER {
            get { return LibraryUnits.Current.GetKindOfQuantity("MASSIC_OPTICAL_ROTATORY_POWER"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MECHANICAL_IMPEDANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("MECHANICAL_IMPEDANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MOBILITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("MOBILITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MOLAR_ATTENUATION_COEFFICIENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("MOLAR_ATTENUATION_COEFFICIENT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MOLAR_CONDUCTIVITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("MOLAR_CONDUCTIVITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MOLAR_ENTROPY {
            get { return LibraryUnits.Current.GetKindOfQuantity("MOLAR_ENTROPY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MOLAR_MASS {
            get { return LibraryUnits.Current.GetKindOfQuantity("MOLAR_MASS"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MOLAR_OPTICAL_ROTATORY_POWER {
            get { return LibraryUnits.Current.GetKindOfQuantity("MOLAR_OPTICAL_ROTATORY_POWER"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MOLAR_THERMODYNAMIC_ENERGY {
            get { return LibraryUnits.Current.GetKindOfQuantity("MOLAR_THERMODYNAMIC_ENERGY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity MOLAR_VOLUME {
            get { return LibraryUnits.Current.GetKindOfQuantity("MOLAR_VOLUME"); }
        }
        public static Bentley.Units.Core.KindOfQuantity NEUTRON_SOURCE_DENSITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("NEUTRON_SOURCE_DENSITY"); }
        }
        /// <summary>
        /// NONE is an ordinary lookup like every other entry here. The string "NONE" is passed as
        /// the key, and this class gives it no special meaning and does no null handling of its
        /// own.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity NONE {
            get { return LibraryUnits.Current.GetKindOfQuantity("NONE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity NORMAL_MASS_FLOW_RATE {
            get { return LibraryUnits.Current.GetKindOfQuantity("NORMAL_MASS_FLOW_RATE"); }
        }
        /// <summary>
        /// Like the daily flared gas entry, this key contains three consecutive underscores that
        /// must stay character-for-character identical between the name and the string.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity OXYGEN_CONTENT_IN_TREATED_PRODUCED_WATER___PPB {
            get { return LibraryUnits.Current.GetKindOfQuantity("OXYGEN_CONTENT_IN_TREATED_PRODUCED_WATER___PPB"); }
        }
        public static Bentley.Units.Core.KindOfQuantity PARTICLE_FLUENCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("PARTICLE_FLUENCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity PARTICLE_FLUENCE_RATE {
            get { return LibraryUnits.Current.GetKindOfQuantity("PARTICLE_FLUENCE_RATE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity PERCENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("PERCENT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity PERIOD {
            get { return LibraryUnits.Current.GetKindOfQuantity("PERIOD"); }
        }
        public static Bentley.Units.Core.KindOfQuantity PERMEABILITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("PERMEABILITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity PERMEANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("PERMEANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity PERMITTIVITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("PERMITTIVITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity PHOTON_INTENSITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("PHOTON_INTENSITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity PHOTON_IRRADIANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("PHOTON_IRRADIANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity PHOTON_LUMINANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("PHOTON_LUMINANCE"); }
        }
        /// <summary>
        /// SLOPE, PIPE_SLOPE and SIDE_SLOPE further down are three distinct keys. The class does
        /// not relate them to one another.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity SLOPE {
            get { return LibraryUnits.Current.GetKindOfQuantity("SLOPE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity PIPE_SLOPE {
            get { return LibraryUnits.Current.GetKindOfQuantity("PIPE_SLOPE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity PLANE_ANGLE {
            get { return LibraryUnits.Current.GetKindOfQuantity("PLANE_ANGLE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity POLYTROPIC_HEAD {
            get { return LibraryUnits.Current.GetKindOfQuantity("POLYTROPIC_HEAD"); }
        }
        public static Bentley.Units.Core.KindOfQuantity POPULATION {
            get { return LibraryUnits.Current.GetKindOfQuantity("POPULATION"); }
        }
        public static Bentley.Units.Core.KindOfQuantity POPULATION_PER_AREA {
            get { return LibraryUnits.Current.GetKindOfQuantity("POPULATION_PER_AREA"); }
        }
        public static Bentley.Units.Core.KindOfQuantity PRESSURE {
            get { return LibraryUnits.Current.GetKindOfQuantity("PRESSURE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity PRESSURE_COEFFICIENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("PRESSURE_COEFFICIENT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity PRESSURE_HEAD {
            get { return LibraryUnits.Current.GetKindOfQuantity("PRESSURE_HEAD"); }
        }
        public static Bentley.Units.Core.KindOfQuantity PROFILE_SURFACE_AREA_PER_UNIT_OF_LENGTH {
            get { return LibraryUnits.Current.GetKindOfQuantity("PROFILE_SURFACE_AREA_PER_UNIT_OF_LENGTH"); }
        }
        public static Bentley.Units.Core.KindOfQuantity PROFILE_SURFACE_AREA_PER_UNIT_OF_MASS {
            get { return LibraryUnits.Current.GetKindOfQuantity("PROFILE_SURFACE_AREA_PER_UNIT_OF_MASS"); }
        }
        public static Bentley.Units.Core.KindOfQuantity QUANTITY_OF_LIGHT {
            get { return LibraryUnits.Current.GetKindOfQuantity("QUANTITY_OF_LIGHT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity RADIANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("RADIANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity RADIANT_ENERGY_DENSITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("RADIANT_ENERGY_DENSITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity RADIANT_INTENSITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("RADIANT_INTENSITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity RADIATION_ACTIVITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("RADIATION_ACTIVITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity RECIPROCAL_AREA {
            get { return LibraryUnits.Current.GetKindOfQuantity("RECIPROCAL_AREA"); }
        }
        public static Bentley.Units.Core.KindOfQuantity RECIPROCAL_VOLUME {
            get { return LibraryUnits.Current.GetKindOfQuantity("RECIPROCAL_VOLUME"); }
        }
        public static Bentley.Units.Core.KindOfQuantity RELATIVE_FLOW_CHANGE {
            get { return LibraryUnits.Current.GetKindOfQuantity("RELATIVE_FLOW_CHANGE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity RELUCTANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("RELUCTANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity RESISTIVITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("RESISTIVITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity RICHARDSON_CONSTANT {
            get { return LibraryUnits.Current.GetKindOfQuantity("RICHARDSON_CONSTANT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ROTATIONAL_SPEED {
            get { return LibraryUnits.Current.GetKindOfQuantity("ROTATIONAL_SPEED"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ROTATIONAL_SPRING_CONSTANT {
            get { return LibraryUnits.Current.GetKindOfQuantity("ROTATIONAL_SPRING_CONSTANT"); }
        }
        /// <summary>
        /// Each ROUGHNESS_ variant below appends a suffix to the same stem. The lookup receives the
        /// whole literal string and this code does not split or parse it.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity ROUGHNESS {
            get { return LibraryUnits.Current.GetKindOfQuantity("ROUGHNESS"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ROUGHNESS_ABSOLUTE {
            get { return LibraryUnits.Current.GetKindOfQuantity("ROUGHNESS_ABSOLUTE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ROUGHNESS_DARCYWEISBACH {
            get { return LibraryUnits.Current.GetKindOfQuantity("ROUGHNESS_DARCYWEISBACH"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ROUGHNESS_HAZENWILLIAMS {
            get { return LibraryUnits.Current.GetKindOfQuantity("ROUGHNESS_HAZENWILLIAMS"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ROUGHNESS_KUTTERS {
            get { return LibraryUnits.Current.GetKindOfQuantity("ROUGHNESS_KUTTERS"); }
        }
        public static Bentley.Units.Core.KindOfQuantity ROUGHNESS_MANNINGS {
            get { return LibraryUnits.Current.GetKindOfQuantity("ROUGHNESS_MANNINGS"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SCALE {
            get { return LibraryUnits.Current.GetKindOfQuantity("SCALE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SECOND_RADIATION_CONSTANT {
            get { return LibraryUnits.Current.GetKindOfQuantity("SECOND_RADIATION_CONSTANT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SIDE_SLOPE {
            get { return LibraryUnits.Current.GetKindOfQuantity("SIDE_SLOPE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SLOWING_DOWN_DENSITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("SLOWING_DOWN_DENSITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SOLID_ANGLE {
            get { return LibraryUnits.Current.GetKindOfQuantity("SOLID_ANGLE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SOUND_PRESSURE_LEVEL {
            get { return LibraryUnits.Current.GetKindOfQuantity("SOUND_PRESSURE_LEVEL"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SOUND_PRESSURE_LEVEL_ALLOWED {
            get { return LibraryUnits.Current.GetKindOfQuantity("SOUND_PRESSURE_LEVEL_ALLOWED"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SOUND_PRESSURE_LEVEL_AT_NOMINAL_LOAD {
            get { return LibraryUnits.Current.GetKindOfQuantity("SOUND_PRESSURE_LEVEL_AT_NOMINAL_LOAD"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SPECIFIC_ENERGY {
            get { return LibraryUnits.Current.GetKindOfQuantity("SPECIFIC_ENERGY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SPECIFIC_ENTROPY {
            get { return LibraryUnits.Current.GetKindOfQuantity("SPECIFIC_ENTROPY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SPECIFIC_GRAVITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("SPECIFIC_GRAVITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SPECIFIC_HEAT_CAPACITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("SPECIFIC_HEAT_CAPACITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SPECIFIC_VOLUME {
            get { return LibraryUnits.Current.GetKindOfQuantity("SPECIFIC_VOLUME"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SPECIFIC_WEIGHT {
            get { return LibraryUnits.Current.GetKindOfQuantity("SPECIFIC_WEIGHT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SPECTRAL_ANGULAR_CROSS_SECTION {
            get { return LibraryUnits.Current.GetKindOfQuantity("SPECTRAL_ANGULAR_CROSS_SECTION"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SPECTRAL_CONCENTRATION_OF_RADIANT_ENERGY_DENSITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("SPECTRAL_CONCENTRATION_OF_RADIANT_ENERGY_DENSITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SPECTRAL_CONCENTRATION_OF_VIBRATIONAL_MODES {
            get { return LibraryUnits.Current.GetKindOfQuantity("SPECTRAL_CONCENTRATION_OF_VIBRATIONAL_MODES"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SPECTRAL_CROSS_SECTION {
            get { return LibraryUnits.Current.GetKindOfQuantity("SPECTRAL_CROSS_SECTION"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SPRING_CONSTANT {
            get { return LibraryUnits.Current.GetKindOfQuantity("SPRING_CONSTANT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity STRAIN {
            get { return LibraryUnits.Current.GetKindOfQuantity("STRAIN"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SURFACE_DENSITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("SURFACE_DENSITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity SURFACE_TENSION {
            get { return LibraryUnits.Current.GetKindOfQuantity("SURFACE_TENSION"); }
        }
        public static Bentley.Units.Core.KindOfQuantity TANK_VOLUME {
            get { return LibraryUnits.Current.GetKindOfQuantity("TANK_VOLUME"); }
        }
        /// <summary>
        /// TEMPERATURE and TEMPERATURE_CHANGE are fetched with different strings. A caller that
        /// mixes them up gets whichever entry the library holds for the string actually passed.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity TEMPERATURE {
            get { return LibraryUnits.Current.GetKindOfQuantity("TEMPERATURE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity TEMPERATURE_CHANGE {
            get { return LibraryUnits.Current.GetKindOfQuantity("TEMPERATURE_CHANGE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity TEMPERATURE_GRADIENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("TEMPERATURE_GRADIENT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity THERMAL_ADMITTANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("THERMAL_ADMITTANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity THERMAL_CONDUCTANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("THERMAL_CONDUCTANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity THERMAL_CONDUCTIVITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("THERMAL_CONDUCTIVITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity THERMAL_INSULANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("THERMAL_INSULANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity THERMAL_RESISTANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("THERMAL_RESISTANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity THERMAL_TRANSMITTANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("THERMAL_TRANSMITTANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity THOMSON_COEFFICIENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("THOMSON_COEFFICIENT"); }
        }
        /// <summary>
        /// TIME_EXTENDED, TIME_FLOW, TIME_LONG, TIME_SHORT and TIME_VERY_SHORT each perform their
        /// own lookup. None of them reuses the result of TIME.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity TIME_EXTENDED {
            get { return LibraryUnits.Current.GetKindOfQuantity("TIME_EXTENDED"); }
        }
        public static Bentley.Units.Core.KindOfQuantity TIME_FLOW {
            get { return LibraryUnits.Current.GetKindOfQuantity("TIME_FLOW"); }
        }
        public static Bentley.Units.Core.KindOfQuantity TIME_LONG {
            get { return LibraryUnits.Current.GetKindOfQuantity("TIME_LONG"); }
        }
        public static Bentley.Units.Core.KindOfQuantity TIME_SHORT {
            get { return LibraryUnits.Current.GetKindOfQuantity("TIME_SHORT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity TIME_VERY_SHORT {
            get { return LibraryUnits.Current.GetKindOfQuantity("TIME_VERY_SHORT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity TORQUE {
            get { return LibraryUnits.Current.GetKindOfQuantity("TORQUE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity TOTAL_ATOMIC_STOPPING_POWER {
            get { return LibraryUnits.Current.GetKindOfQuantity("TOTAL_ATOMIC_STOPPING_POWER"); }
        }
        public static Bentley.Units.Core.KindOfQuantity TOTAL_MASS_STOPPING_POWER {
            get { return LibraryUnits.Current.GetKindOfQuantity("TOTAL_MASS_STOPPING_POWER"); }
        }
        public static Bentley.Units.Core.KindOfQuantity VAPOR_RESISTANCE {
            get { return LibraryUnits.Current.GetKindOfQuantity("VAPOR_RESISTANCE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity VAPOR_RESISTIVITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("VAPOR_RESISTIVITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity VELOCITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("VELOCITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity VISCOSITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("VISCOSITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity VOLTAGE {
            get { return LibraryUnits.Current.GetKindOfQuantity("VOLTAGE"); }
        }
        /// <summary>
        /// VOLUME_FLOW_RATE and WATER_VOLUME_FLOW_RATE further down are separate keys, and reading
        /// one never triggers a read of the other.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity VOLUME_FLOW_RATE {
            get { return LibraryUnits.Current.GetKindOfQuantity("VOLUME_FLOW_RATE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity VOLUME_LARGE {
            get { return LibraryUnits.Current.GetKindOfQuantity("VOLUME_LARGE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity VOLUME_PER_VOLUME {
            get { return LibraryUnits.Current.GetKindOfQuantity("VOLUME_PER_VOLUME"); }
        }
        public static Bentley.Units.Core.KindOfQuantity VOLUME_PERCENTAGE {
            get { return LibraryUnits.Current.GetKindOfQuantity("VOLUME_PERCENTAGE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity VOLUME_SMALL {
            get { return LibraryUnits.Current.GetKindOfQuantity("VOLUME_SMALL"); }
        }
        public static Bentley.Units.Core.KindOfQuantity VOLUMIC_ACTIVITY {
            get { return LibraryUnits.Current.GetKindOfQuantity("VOLUMIC_ACTIVITY"); }
        }
        public static Bentley.Units.Core.KindOfQuantity VOLUMIC_CHARGE {
            get { return LibraryUnits.Current.GetKindOfQuantity("VOLUMIC_CHARGE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity WATER_VOLUME_FLOW_RATE {
            get { return LibraryUnits.Current.GetKindOfQuantity("WATER_VOLUME_FLOW_RATE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity WEIGHT_PERCENTAGE {
            get { return LibraryUnits.Current.GetKindOfQuantity("WEIGHT_PERCENTAGE"); }
        }
        public static Bentley.Units.Core.KindOfQuantity WEIR_COEFFICIENT {
            get { return LibraryUnits.Current.GetKindOfQuantity("WEIR_COEFFICIENT"); }
        }
        public static Bentley.Units.Core.KindOfQuantity WIDTH {
            get { return LibraryUnits.Current.GetKindOfQuantity("WIDTH"); }
        }
        public static Bentley.Units.Core.KindOfQuantity WOBBE_INDEX {
            get { return LibraryUnits.Current.GetKindOfQuantity("WOBBE_INDEX"); }
        }
        public static Bentley.Units.Core.KindOfQuantity YIELD_STRENGTH {
            get { return LibraryUnits.Current.GetKindOfQuantity("YIELD_STRENGTH"); }
        }
        /// <summary>
        /// This is the last entry. Nothing in the class depends on how complete or how ordered the
        /// list is, so new getters can be inserted anywhere in the class body.
        /// </summary>
        public static Bentley.Units.Core.KindOfQuantity YOUNGS_MODULUS {
            get { return LibraryUnits.Current.GetKindOfQuantity("YOUNGS_MODULUS"); }
        }
    }
}
