/*
 * Exposes a fixed set of named units as static read-only properties. Each getter asks
 * LibraryUnits.Current for the unit registered under a string key that is spelled exactly like the
 * property's own name, and returns the result as is. The class stores nothing and has no
 * constructor logic, so every read repeats the lookup. Results therefore follow whichever library
 * LibraryUnits.Current refers to at that moment, and any failure inside GetUnit reaches the caller
 * directly. Four properties carry System.Obsolete, which makes the compiler warn at each use while
 * their getters still perform the same lookup as the rest.
 */
using System;

using Bentley.Units;

namespace Bentley.Units.Core
{
    /// <summary>
    /// Provides static properties that expose the units in the standard library.
    /// </summary>
    public class StandardUnits
    {
        /// <summary>
        /// Each read calls LibraryUnits.Current.GetUnit again instead of caching a field. Code that
        /// needs one consistent Unit across a long calculation should read the property once into a
        /// local rather than reading it at every step.
        /// </summary>
        public static Unit METRE_SQUARED
        {
            get 
            {
                // The key is a plain string literal that the compiler never checks against
                // anything. A typo here still builds, and the mistake only shows up when this
                // getter runs and GetUnit receives the wrong name.
                return LibraryUnits.Current.GetUnit("METRE_SQUARED");
            }
        }

        /// <summary>
        /// The property name and the key literal are tied together only by hand. Renaming the
        /// property leaves the key unchanged, and editing the key leaves the name unchanged. Every
        /// getter in this class keeps the two identical, and new entries should follow that
        /// pattern.
        /// </summary>
        public static Unit ACRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ACRE");
            }
        }

        /// <summary>
        /// The property is static and has no setter, so callers write StandardUnits.METRE_CUBED
        /// without creating an instance. The only way the returned unit can change at run time is
        /// through what LibraryUnits.Current itself returns.
        /// </summary>
        public static Unit METRE_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_CUBED");
            }
        }

        /// <summary>
        /// Fetched by its full compound key. This class does not build compound units from simpler
        /// ones such as ACRE and FOOT; it only returns what the library already holds under the
        /// name ACRE_FOOT.
        /// </summary>
        public static Unit ACRE_FOOT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ACRE_FOOT");
            }
        }

        /// <summary>
        /// Rate units are plain lookups like all the others. No arithmetic on volume or time
        /// happens in this class, so any conversion factor comes from the Unit object that GetUnit
        /// returns.
        /// </summary>
        public static Unit METRE_CUBED_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_CUBED_PER_SECOND");
            }
        }

        /// <summary>
        /// ACRE_FOOT_PER_DAY, ACRE_FOOT_PER_HOUR and ACRE_FOOT_PER_MINUTE differ only in their time
        /// suffix. Choosing the property with the wrong suffix still compiles and quietly fetches a
        /// different unit.
        /// </summary>
        public static Unit ACRE_FOOT_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ACRE_FOOT_PER_DAY");
            }
        }

        /// <summary>
        /// Hour variant of the ACRE_FOOT rate keys, with its own key distinct from the day and
        /// minute variants.
        /// </summary>
        public static Unit ACRE_FOOT_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ACRE_FOOT_PER_HOUR");
            }
        }

        /// <summary>
        /// Minute variant of the ACRE_FOOT rate keys; like its siblings, it is looked up
        /// independently on each read.
        /// </summary>
        public static Unit ACRE_FOOT_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ACRE_FOOT_PER_MINUTE");
            }
        }

        /// <summary>
        /// ACRE_INCH has its own key, separate from ACRE_FOOT. Nothing here relates the two; any
        /// relation between them lives in the library's data.
        /// </summary>
        public static Unit ACRE_INCH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ACRE_INCH");
            }
        }

        /// <summary>
        /// Hour variant of the ACRE_INCH rates. It is resolved on each access, just as ACRE_INCH
        /// itself is.
        /// </summary>
        public static Unit ACRE_INCH_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ACRE_INCH_PER_HOUR");
            }
        }

        /// <summary>
        /// Minute variant of the ACRE_INCH rates; its key differs from the hour variant only in the
        /// last word.
        /// </summary>
        public static Unit ACRE_INCH_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ACRE_INCH_PER_MINUTE");
            }
        }

        /// <summary>
        /// The getter adds no null check and no exception handling. The caller receives GetUnit's
        /// result, or its exception, exactly as produced.
        /// </summary>
        public static Unit AMPERE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("AMPERE");
            }
        }

        /// <summary>
        /// RADIAN is one of several angle keys in this class, alongside ANGLE_MINUTE,
        /// ANGLE_QUADRANT, ANGLE_SECOND, DEGREE, GRADIAN and REVOLUTION. Each key is fetched
        /// separately.
        /// </summary>
        public static Unit RADIAN
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("RADIAN");
            }
        }

        /// <summary>
        /// Note that the key is ANGLE_MINUTE and not MINUTE. MINUTE further down is a separate key,
        /// so the two properties fetch different units.
        /// </summary>
        public static Unit ANGLE_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ANGLE_MINUTE");
            }
        }

        /// <summary>
        /// ANGLE_QUADRANT is looked up like any other key; this class computes nothing about
        /// angles.
        /// </summary>
        public static Unit ANGLE_QUADRANT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ANGLE_QUADRANT");
            }
        }

        /// <summary>
        /// ANGLE_SECOND and SECOND are distinct keys, and swapping them compiles without complaint.
        /// The prefix is the only thing that separates them at the call site.
        /// </summary>
        public static Unit ANGLE_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ANGLE_SECOND");
            }
        }

        /// <summary>
        /// KILOPASCAL and KILOPASCAL_GAUGE are separate keys. The class does not convert between
        /// absolute and gauge pressure; it only fetches the unit stored under the requested name.
        /// </summary>
        public static Unit KILOPASCAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOPASCAL");
            }
        }

        /// <summary>
        /// ATMOSPHERE is fetched by name; it is not derived from PASCAL or any other pressure
        /// property in this class.
        /// </summary>
        public static Unit ATMOSPHERE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ATMOSPHERE");
            }
        }

        /// <summary>
        /// BAR has a gauge counterpart, BAR_GAUGE, directly below. The two share nothing here
        /// beyond the shape of their keys.
        /// </summary>
        public static Unit BAR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("BAR");
            }
        }

        /// <summary>
        /// Gauge form of BAR. Reading it performs its own lookup, independent of whether BAR has
        /// been read before.
        /// </summary>
        public static Unit BAR_GAUGE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("BAR_GAUGE");
            }
        }

        /// <summary>
        /// Pressure-per-length key. BAR_PER_KILOMETRE and POUND_FORCE_PER_INCH_SQUARED_PER_FOOT are
        /// looked up separately, and nothing here links them to this one.
        /// </summary>
        public static Unit PASCAL_PER_METRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("PASCAL_PER_METRE");
            }
        }

        /// <summary>
        /// BAR_PER_KILOMETRE is a single stored key. It is not built from BAR and KILOMETRE at run
        /// time.
        /// </summary>
        public static Unit BAR_PER_KILOMETRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("BAR_PER_KILOMETRE");
            }
        }

        /// <summary>
        /// BARYE is a plain lookup. Like every getter here, it depends on LibraryUnits.Current
        /// being available when it is read.
        /// </summary>
        public static Unit BARYE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("BARYE");
            }
        }

        /// <summary>
        /// JOULE is a separate key from KILOJOULE, MEGAJOULE, GIGAJOULE and WATT_SECOND, all
        /// defined in this class. Each one is fetched by its own name.
        /// </summary>
        public static Unit JOULE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("JOULE");
            }
        }

        /// <summary>
        /// BTU, KILOBTU and ONE_PER_BTU each have their own entry; this class derives none of them
        /// from the others.
        /// </summary>
        public static Unit BTU
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("BTU");
            }
        }

        /// <summary>
        /// Note the key says DEGREE_KELVIN and not DELTA_DEGREE_KELVIN.
        /// WATT_PER_METRE_PER_DEGREE_CELSIUS further down follows the same wording. Either spelling
        /// fetches only what the library stores under that exact name.
        /// </summary>
        public static Unit WATT_PER_METRE_PER_DEGREE_KELVIN
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("WATT_PER_METRE_PER_DEGREE_KELVIN");
            }
        }

        /// <summary>
        /// This is the longest key pattern in the class. Every word of the literal must match the
        /// library's name; one misplaced PER makes it a different key.
        /// </summary>
        public static Unit BTU_INCH_PER_FOOT_SQUARED_PER_HOUR_PER_DEGREE_FAHRENHEIT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("BTU_INCH_PER_FOOT_SQUARED_PER_HOUR_PER_DEGREE_FAHRENHEIT");
            }
        }

        /// <summary>
        /// This key uses DELTA_DEGREE_KELVIN, unlike WATT_PER_METRE_PER_DEGREE_KELVIN above, so the
        /// two families of keys are not spelled consistently. Copy an existing literal exactly
        /// rather than retyping it.
        /// </summary>
        public static Unit WATT_PER_METRE_SQUARED_PER_DELTA_DEGREE_KELVIN
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("WATT_PER_METRE_SQUARED_PER_DELTA_DEGREE_KELVIN");
            }
        }

        /// <summary>
        /// The Fahrenheit counterpart in the heat-transfer keys, also spelled with DELTA; it is
        /// fetched independently of the Kelvin one.
        /// </summary>
        public static Unit BTU_PER_FOOT_SQUARED_PER_HOUR_PER_DELTA_DEGREE_FAHRENHEIT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("BTU_PER_FOOT_SQUARED_PER_HOUR_PER_DELTA_DEGREE_FAHRENHEIT");
            }
        }

        /// <summary>
        /// KILOWATT and WATT, MEGAWATT and GIGAWATT are four distinct keys. No prefix scaling
        /// happens in this class.
        /// </summary>
        public static Unit KILOWATT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOWATT");
            }
        }

        /// <summary>
        /// BTU_PER_HOUR and KILOBTU_PER_HOUR are distinct keys, each looked up on every read.
        /// </summary>
        public static Unit BTU_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("BTU_PER_HOUR");
            }
        }

        /// <summary>
        /// Power-per-length key. It has the same lookup path as every other property here.
        /// </summary>
        public static Unit WATT_PER_METRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("WATT_PER_METRE");
            }
        }

        /// <summary>
        /// The BTU per-hour-per-length key, resolved on each access.
        /// </summary>
        public static Unit BTU_PER_HOUR_PER_FOOT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("BTU_PER_HOUR_PER_FOOT");
            }
        }

        /// <summary>
        /// The volumetric power-density key; it is not composed from WATT and METRE_CUBED at run
        /// time.
        /// </summary>
        public static Unit WATT_PER_METRE_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("WATT_PER_METRE_CUBED");
            }
        }

        /// <summary>
        /// BTU per hour per cubic foot, looked up by name on each read.
        /// </summary>
        public static Unit BTU_PER_HOUR_PER_FOOT_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("BTU_PER_HOUR_PER_FOOT_CUBED");
            }
        }

        /// <summary>
        /// Power-per-area key. Note that WATT_PER_METRE_SQUARED_PER_DELTA_DEGREE_KELVIN is a
        /// longer, different key.
        /// </summary>
        public static Unit WATT_PER_METRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("WATT_PER_METRE_SQUARED");
            }
        }

        /// <summary>
        /// BTU per hour per square foot, fetched on every access.
        /// </summary>
        public static Unit BTU_PER_HOUR_PER_FOOT_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("BTU_PER_HOUR_PER_FOOT_SQUARED");
            }
        }

        /// <summary>
        /// Energy-per-month key. Any month length that might be behind it lives in the library, not
        /// in this class.
        /// </summary>
        public static Unit GIGAJOULE_PER_MONTH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GIGAJOULE_PER_MONTH");
            }
        }

        /// <summary>
        /// BTU_PER_MONTH is a single key, looked up like GIGAJOULE_PER_MONTH.
        /// </summary>
        public static Unit BTU_PER_MONTH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("BTU_PER_MONTH");
            }
        }

        /// <summary>
        /// Specific-energy key. KILOJOULE_PER_KILOGRAM is a separate key for a similar-looking
        /// name.
        /// </summary>
        public static Unit MEGAJOULE_PER_KILOGRAM
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MEGAJOULE_PER_KILOGRAM");
            }
        }

        /// <summary>
        /// BTU per pound-mass, fetched by its literal name.
        /// </summary>
        public static Unit BTU_PER_POUND_MASS
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("BTU_PER_POUND_MASS");
            }
        }


        /// <summary>
        /// Obsolete without the error flag, so code that uses it still compiles, with a warning,
        /// and the getter still returns whatever is stored under the old key. The message points to
        /// JOULE_PER_KILOGRAM_DELTA_DEGREE_KELVIN, which is defined a few members below. Migrating
        /// a caller changes the key passed to GetUnit, so check that stored values keep their
        /// meaning.
        /// </summary>
        [System.Obsolete("The Dimension for this unit is incorrect consider using JOULE_PER_KILOGRAM_DELTA_DEGREE_KELVIN which is equivalent but in the correct dimension")]
        public static Unit JOULE_PER_KILOGRAM_PER_DELTA_DEGREE_KELVIN
        {
            get
            {
                return LibraryUnits.Current.GetUnit("JOULE_PER_KILOGRAM_PER_DELTA_DEGREE_KELVIN");
            }
        }

        /// <summary>
        /// Obsolete only as a warning, like the property above. Its message names
        /// BTU_PER_POUND_MASS_PER_DELTA_DEGREE_RANKINE, defined just below, as the replacement. The
        /// getter keeps fetching the Fahrenheit-based key unchanged.
        /// </summary>
        [System.Obsolete("The Dimension for this unit is incorrect consider using BTU_PER_POUND_MASS_PER_DELTA_DEGREE_RANKINE which is equivalent but in the correct dimension")]
        public static Unit BTU_PER_POUND_MASS_PER_DELTA_DEGREE_FAHRENHEIT
        {
            get
            {
                return LibraryUnits.Current.GetUnit("BTU_PER_POUND_MASS_PER_DELTA_DEGREE_FAHRENHEIT");
            }
        }

        /// <summary>
        /// This is the replacement named by two Obsolete messages, on
        /// JOULE_PER_KILOGRAM_PER_DELTA_DEGREE_KELVIN and
        /// JOULE_PER_KILOGRAM_PER_DELTA_DEGREE_CELSIUS. Its key drops the PER between KILOGRAM and
        /// DELTA, which is the only spelling difference from the obsolete Kelvin key, so it is easy
        /// to mistype.
        /// </summary>
        public static Unit JOULE_PER_KILOGRAM_DELTA_DEGREE_KELVIN
        {
            get
            {
                return LibraryUnits.Current.GetUnit("JOULE_PER_KILOGRAM_DELTA_DEGREE_KELVIN");
            }
        }

        /// <summary>
        /// This is the replacement named by the Obsolete message on
        /// BTU_PER_POUND_MASS_PER_DELTA_DEGREE_FAHRENHEIT. It uses Rankine where that key uses
        /// Fahrenheit.
        /// </summary>
        public static Unit BTU_PER_POUND_MASS_PER_DELTA_DEGREE_RANKINE
        {
            get
            {
                return LibraryUnits.Current.GetUnit("BTU_PER_POUND_MASS_PER_DELTA_DEGREE_RANKINE");
            }
        }


        /// <summary>
        /// Molar-energy key; it is fetched by name with no derivation from KILOJOULE.
        /// </summary>
        public static Unit KILOJOULE_PER_KILOMOLE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOJOULE_PER_KILOMOLE");
            }
        }

        /// <summary>
        /// BTU per pound-mole, looked up on each access.
        /// </summary>
        public static Unit BTU_PER_POUND_MOLE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("BTU_PER_POUND_MOLE");
            }
        }

        /// <summary>
        /// Molar heat-capacity key. KILOJOULE_PER_KILOMOLE_PER_DELTA_DEGREE_KELVIN further down is
        /// a separate key with a different prefix.
        /// </summary>
        public static Unit JOULE_PER_KILOMOLE_PER_DELTA_DEGREE_KELVIN
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("JOULE_PER_KILOMOLE_PER_DELTA_DEGREE_KELVIN");
            }
        }

        /// <summary>
        /// This key is spelled with DELTA_DEGREE_RANKINE and PER between each part, unlike the
        /// non-obsolete mass-based key above.
        /// </summary>
        public static Unit BTU_PER_POUND_MOLE_PER_DELTA_DEGREE_RANKINE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("BTU_PER_POUND_MOLE_PER_DELTA_DEGREE_RANKINE");
            }
        }

        /// <summary>
        /// PERSON and CAPITA are separate keys, and so are CUSTOMER, EMPLOYEE, GUEST, PASSENGER,
        /// RESIDENT and STUDENT. This class treats none of them as interchangeable.
        /// </summary>
        public static Unit PERSON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("PERSON");
            }
        }

        /// <summary>
        /// CAPITA is one of several headcount keys. HUNDRED_CAPITA and THOUSAND_CAPITA further down
        /// are fetched separately.
        /// </summary>
        public static Unit CAPITA
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("CAPITA");
            }
        }

        /// <summary>
        /// METRE is looked up like any other key; nothing in this class marks it as a base unit.
        /// </summary>
        public static Unit METRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE");
            }
        }

        /// <summary>
        /// CENTIMETRE is a stored key, not METRE scaled by a prefix in code.
        /// </summary>
        public static Unit CENTIMETRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("CENTIMETRE");
            }
        }

        /// <summary>
        /// CENTIMETRE_CUBED and ONE_PER_CENTIMETRE_CUBED are both defined here, each with its own
        /// key.
        /// </summary>
        public static Unit CENTIMETRE_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("CENTIMETRE_CUBED");
            }
        }

        /// <summary>
        /// The velocity key. FOOT_PER_SECOND, INCH_PER_SECOND and CENTIMETRE_PER_SECOND are
        /// separate entries.
        /// </summary>
        public static Unit METRE_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_PER_SECOND");
            }
        }

        /// <summary>
        /// Centimetre-per-day key, resolved on each read.
        /// </summary>
        public static Unit CENTIMETRE_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("CENTIMETRE_PER_DAY");
            }
        }

        /// <summary>
        /// Centimetre-per-hour key, distinct from the day, minute and second variants.
        /// </summary>
        public static Unit CENTIMETRE_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("CENTIMETRE_PER_HOUR");
            }
        }

        /// <summary>
        /// VERTICAL_PER_HORIZONTAL and HORIZONTAL_PER_VERTICAL further down are different keys.
        /// Picking the wrong one compiles and fetches the other unit.
        /// </summary>
        public static Unit VERTICAL_PER_HORIZONTAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("VERTICAL_PER_HORIZONTAL");
            }
        }

        /// <summary>
        /// CENTIMETRE_PER_METRE is a ratio key fetched by name. This class does not compute ratios.
        /// </summary>
        public static Unit CENTIMETRE_PER_METRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("CENTIMETRE_PER_METRE");
            }
        }

        /// <summary>
        /// Centimetre-per-minute key.
        /// </summary>
        public static Unit CENTIMETRE_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("CENTIMETRE_PER_MINUTE");
            }
        }

        /// <summary>
        /// Centimetre-per-second key. Like all the others, it is not cached.
        /// </summary>
        public static Unit CENTIMETRE_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("CENTIMETRE_PER_SECOND");
            }
        }

        /// <summary>
        /// CENTIMETRE_SQUARED is a single stored key.
        /// </summary>
        public static Unit CENTIMETRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("CENTIMETRE_SQUARED");
            }
        }

        /// <summary>
        /// METRE_TO_THE_FOURTH and METRE_TO_THE_SIXTH are separate keys, spelled out in words
        /// rather than with digits.
        /// </summary>
        public static Unit METRE_TO_THE_FOURTH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_TO_THE_FOURTH");
            }
        }

        /// <summary>
        /// Fourth-power centimetre key. CENTIMETRE_TO_THE_SIXTH follows the same naming.
        /// </summary>
        public static Unit CENTIMETRE_TO_THE_FOURTH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("CENTIMETRE_TO_THE_FOURTH");
            }
        }

        /// <summary>
        /// Sixth-power metre key, fetched by name on every access.
        /// </summary>
        public static Unit METRE_TO_THE_SIXTH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_TO_THE_SIXTH");
            }
        }

        /// <summary>
        /// Sixth-power centimetre key.
        /// </summary>
        public static Unit CENTIMETRE_TO_THE_SIXTH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("CENTIMETRE_TO_THE_SIXTH");
            }
        }

        /// <summary>
        /// PASCAL_SECOND is a viscosity-style key. CENTIPOISE and
        /// MILLINEWTON_SECOND_PER_METRE_SQUARED are looked up separately.
        /// </summary>
        public static Unit PASCAL_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("PASCAL_SECOND");
            }
        }

        /// <summary>
        /// CENTIPOISE is a stored key and is not derived from PASCAL_SECOND.
        /// </summary>
        public static Unit CENTIPOISE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("CENTIPOISE");
            }
        }

        /// <summary>
        /// Area-per-time key. STOKE and CENTISTOKE are separate entries.
        /// </summary>
        public static Unit METRE_SQUARED_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_SQUARED_PER_SECOND");
            }
        }

        /// <summary>
        /// CENTISTOKE is looked up independently of STOKE.
        /// </summary>
        public static Unit CENTISTOKE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("CENTISTOKE");
            }
        }

        /// <summary>
        /// CUSTOMER is a headcount key with the same lookup path as PERSON.
        /// </summary>
        public static Unit CUSTOMER
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("CUSTOMER");
            }
        }

        /// <summary>
        /// Angular-rate key. RADIAN_PER_HOUR and RADIAN_PER_MINUTE appear much further down rather
        /// than next to it, because the order of properties in this class has no effect on
        /// behaviour.
        /// </summary>
        public static Unit RADIAN_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("RADIAN_PER_SECOND");
            }
        }

        /// <summary>
        /// Cycle-per-hour key. HERTZ and CYCLE_PER_SECOND are different keys even though their
        /// names look related.
        /// </summary>
        public static Unit CYCLE_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("CYCLE_PER_HOUR");
            }
        }

        /// <summary>
        /// Cycle-per-minute key. REVOLUTION_PER_MINUTE is a separate entry.
        /// </summary>
        public static Unit CYCLE_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("CYCLE_PER_MINUTE");
            }
        }

        /// <summary>
        /// CYCLE_PER_SECOND and HERTZ each have their own key; the class does not treat them as the
        /// same unit.
        /// </summary>
        public static Unit CYCLE_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("CYCLE_PER_SECOND");
            }
        }

        /// <summary>
        /// HOUR is a time key. MINUTE, SECOND, MILLISECOND, DAY and YEAR are each fetched by name.
        /// </summary>
        public static Unit HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("HOUR");
            }
        }

        /// <summary>
        /// DAY is looked up by name. Any day length behind it lives in the library's data, not in
        /// this class.
        /// </summary>
        public static Unit DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("DAY");
            }
        }

        /// <summary>
        /// DECIMETRE is a stored key, with no prefix arithmetic in this class.
        /// </summary>
        public static Unit DECIMETRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("DECIMETRE");
            }
        }

        /// <summary>
        /// DEGREE, with no suffix, is distinct from DEGREE_CELSIUS, DEGREE_FAHRENHEIT and the other
        /// temperature keys. Which unit it fetches depends only on the library entry named DEGREE.
        /// </summary>
        public static Unit DEGREE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("DEGREE");
            }
        }

        /// <summary>
        /// DEGREE_CELSIUS and DELTA_DEGREE_CELSIUS are separate keys. Callers choose between an
        /// absolute reading and a difference by choosing the property; this class does nothing to
        /// tell the two apart.
        /// </summary>
        public static Unit DEGREE_CELSIUS
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("DEGREE_CELSIUS");
            }
        }

        /// <summary>
        /// Absolute Fahrenheit key. For temperature differences, DELTA_DEGREE_FAHRENHEIT below is a
        /// different entry.
        /// </summary>
        public static Unit DEGREE_FAHRENHEIT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("DEGREE_FAHRENHEIT");
            }
        }

        /// <summary>
        /// Absolute Kelvin key. DELTA_DEGREE_KELVIN and RECIPROCAL_DELTA_DEGREE_KELVIN are separate
        /// lookups.
        /// </summary>
        public static Unit DEGREE_KELVIN
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("DEGREE_KELVIN");
            }
        }

        /// <summary>
        /// Angular-rate key with DEGREE as its angle part. It is not a temperature rate despite
        /// sharing the DEGREE word.
        /// </summary>
        public static Unit DEGREE_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("DEGREE_PER_HOUR");
            }
        }

        /// <summary>
        /// Degree-per-minute key, fetched independently of the hour and second forms.
        /// </summary>
        public static Unit DEGREE_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("DEGREE_PER_MINUTE");
            }
        }

        /// <summary>
        /// Degree-per-second key.
        /// </summary>
        public static Unit DEGREE_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("DEGREE_PER_SECOND");
            }
        }

        /// <summary>
        /// Absolute Rankine key. DELTA_DEGREE_RANKINE is a separate entry.
        /// </summary>
        public static Unit DEGREE_RANKINE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("DEGREE_RANKINE");
            }
        }

        /// <summary>
        /// Difference-of-temperature key. Swapping it with DEGREE_CELSIUS compiles without
        /// complaint, so check the property name at each call site.
        /// </summary>
        public static Unit DELTA_DEGREE_CELSIUS
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("DELTA_DEGREE_CELSIUS");
            }
        }

        /// <summary>
        /// Fahrenheit difference key.
        /// </summary>
        public static Unit DELTA_DEGREE_FAHRENHEIT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("DELTA_DEGREE_FAHRENHEIT");
            }
        }

        /// <summary>
        /// Kelvin difference key. DELTA_DEGREE_KELVIN_PER_METRE builds on the same wording but is a
        /// separate key.
        /// </summary>
        public static Unit DELTA_DEGREE_KELVIN
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("DELTA_DEGREE_KELVIN");
            }
        }

        /// <summary>
        /// Temperature-gradient key; it is not composed from DELTA_DEGREE_KELVIN and METRE at run
        /// time.
        /// </summary>
        public static Unit DELTA_DEGREE_KELVIN_PER_METRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("DELTA_DEGREE_KELVIN_PER_METRE");
            }
        }

        /// <summary>
        /// Rankine difference key. The molar and mass-based Rankine keys above use this same
        /// DELTA_DEGREE_RANKINE wording.
        /// </summary>
        public static Unit DELTA_DEGREE_RANKINE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("DELTA_DEGREE_RANKINE");
            }
        }

        /// <summary>
        /// DOLLAR is looked up like any physical unit; the class gives it no special handling.
        /// </summary>
        public static Unit DOLLAR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("DOLLAR");
            }
        }

        /// <summary>
        /// POUND_FORCE and POUND are distinct keys. KILOPOUND_FORCE is separate again.
        /// </summary>
        public static Unit POUND_FORCE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_FORCE");
            }
        }

        /// <summary>
        /// DYNE is a force key, fetched by name.
        /// </summary>
        public static Unit DYNE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("DYNE");
            }
        }

        /// <summary>
        /// EMPLOYEE is a headcount key.
        /// </summary>
        public static Unit EMPLOYEE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("EMPLOYEE");
            }
        }

        /// <summary>
        /// FOOT and US_SURVEY_FOOT are two different keys. Callers pick between them by property,
        /// and nothing here reconciles the two.
        /// </summary>
        public static Unit FOOT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT");
            }
        }

        /// <summary>
        /// FOOT_CUBED has an inverse entry, ONE_PER_FOOT_CUBED, which is also defined in this
        /// class.
        /// </summary>
        public static Unit FOOT_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_CUBED");
            }
        }

        /// <summary>
        /// Volume-per-area-per-time key. Several similar flux keys below, in litres, gallons and
        /// cubic feet, are each fetched separately.
        /// </summary>
        public static Unit LITRE_PER_METRE_SQUARED_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("LITRE_PER_METRE_SQUARED_PER_DAY");
            }
        }

        /// <summary>
        /// Cubic foot per acre per second, a single compound key.
        /// </summary>
        public static Unit FOOT_CUBED_PER_ACRE_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_CUBED_PER_ACRE_PER_SECOND");
            }
        }

        /// <summary>
        /// Cubic-foot-per-day key.
        /// </summary>
        public static Unit FOOT_CUBED_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_CUBED_PER_DAY");
            }
        }

        /// <summary>
        /// Minute form of the cubic-foot-per-square-foot key.
        /// </summary>
        public static Unit FOOT_CUBED_PER_FOOT_SQUARED_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_CUBED_PER_FOOT_SQUARED_PER_MINUTE");
            }
        }

        /// <summary>
        /// Second form of the same key; it differs from the line above only in the final word.
        /// </summary>
        public static Unit FOOT_CUBED_PER_FOOT_SQUARED_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_CUBED_PER_FOOT_SQUARED_PER_SECOND");
            }
        }

        /// <summary>
        /// Mile-squared form; a separate entry from the foot-squared forms.
        /// </summary>
        public static Unit FOOT_CUBED_PER_MILE_SQUARED_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_CUBED_PER_MILE_SQUARED_PER_SECOND");
            }
        }

        /// <summary>
        /// Cubic-foot-per-minute key.
        /// </summary>
        public static Unit FOOT_CUBED_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_CUBED_PER_MINUTE");
            }
        }

        /// <summary>
        /// Specific-volume key. FOOT_CUBED_PER_POUND_MASS is its separately stored neighbour.
        /// </summary>
        public static Unit METRE_CUBED_PER_KILOGRAM
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_CUBED_PER_KILOGRAM");
            }
        }

        /// <summary>
        /// Cubic foot per pound-mass, looked up by name.
        /// </summary>
        public static Unit FOOT_CUBED_PER_POUND_MASS
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_CUBED_PER_POUND_MASS");
            }
        }

        /// <summary>
        /// Molar-volume key. METRE_CUBED_PER_KILOMOLE further down is a different key.
        /// </summary>
        public static Unit METRE_CUBED_PER_MOLE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_CUBED_PER_MOLE");
            }
        }

        /// <summary>
        /// Cubic foot per pound-mole.
        /// </summary>
        public static Unit FOOT_CUBED_PER_POUND_MOLE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_CUBED_PER_POUND_MOLE");
            }
        }

        /// <summary>
        /// FOOT_CUBED_PER_SECOND is one of many flow keys; each is fetched on read.
        /// </summary>
        public static Unit FOOT_CUBED_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_CUBED_PER_SECOND");
            }
        }

        /// <summary>
        /// The key literal ends in H20, and it must match the library's stored name character for
        /// character. Keep this exact spelling when editing.
        /// </summary>
        public static Unit METRE_CUBED_PER_SECOND_PER_SQUARE_ROOT_METRE_H20
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_CUBED_PER_SECOND_PER_SQUARE_ROOT_METRE_H20");
            }
        }

        /// <summary>
        /// This key also ends in H20, not H2O, while FOOT_OF_H2O_CONVENTIONAL below spells it H2O.
        /// The two spellings belong to different keys, so copy them exactly.
        /// </summary>
        public static Unit FOOT_CUBED_PER_SECOND_PER_SQUARE_ROOT_FOOT_H20
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_CUBED_PER_SECOND_PER_SQUARE_ROOT_FOOT_H20");
            }
        }

        /// <summary>
        /// INCH_MILE is a single key. It is not built from INCH and MILE in code.
        /// </summary>
        public static Unit INCH_MILE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_MILE");
            }
        }

        /// <summary>
        /// FOOT_FOOT is a stored key in its own right, looked up like the others.
        /// </summary>
        public static Unit FOOT_FOOT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_FOOT");
            }
        }

        /// <summary>
        /// FOOT_HORIZONTAL_PER_FOOT_VERTICAL and FOOT_VERTICAL_PER_FOOT_HORIZONTAL further down are
        /// distinct keys whose words appear in reverse order.
        /// </summary>
        public static Unit FOOT_HORIZONTAL_PER_FOOT_VERTICAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_HORIZONTAL_PER_FOOT_VERTICAL");
            }
        }

        /// <summary>
        /// FOOT_MILE is looked up by name.
        /// </summary>
        public static Unit FOOT_MILE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_MILE");
            }
        }

        /// <summary>
        /// This key spells H2O with the letter O, unlike the two H20 flow keys above.
        /// </summary>
        public static Unit FOOT_OF_H2O_CONVENTIONAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_OF_H2O_CONVENTIONAL");
            }
        }

        /// <summary>
        /// The digits in FOOT_PER_1000_FOOT are part of the key string; ONE_PER_THOUSAND_FOOT
        /// spells its number out in words instead.
        /// </summary>
        public static Unit FOOT_PER_1000_FOOT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_PER_1000_FOOT");
            }
        }

        /// <summary>
        /// Foot-per-day key.
        /// </summary>
        public static Unit FOOT_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_PER_DAY");
            }
        }

        /// <summary>
        /// FOOT_PER_FOOT is a ratio key, separate from METRE_PER_METRE.
        /// </summary>
        public static Unit FOOT_PER_FOOT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_PER_FOOT");
            }
        }

        /// <summary>
        /// Foot-per-hour key.
        /// </summary>
        public static Unit FOOT_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_PER_HOUR");
            }
        }

        /// <summary>
        /// Foot-per-inch ratio key.
        /// </summary>
        public static Unit FOOT_PER_INCH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_PER_INCH");
            }
        }

        /// <summary>
        /// Foot-per-mile ratio key.
        /// </summary>
        public static Unit FOOT_PER_MILE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_PER_MILE");
            }
        }

        /// <summary>
        /// Foot-per-minute key.
        /// </summary>
        public static Unit FOOT_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_PER_MINUTE");
            }
        }

        /// <summary>
        /// Length-per-angle key. METRE_PER_DEGREE and METRE_PER_REVOLUTION are looked up
        /// separately.
        /// </summary>
        public static Unit METRE_PER_RADIAN
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_PER_RADIAN");
            }
        }

        /// <summary>
        /// Foot per revolution, fetched by name.
        /// </summary>
        public static Unit FOOT_PER_REVOLUTION
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_PER_REVOLUTION");
            }
        }

        /// <summary>
        /// Foot-per-second key.
        /// </summary>
        public static Unit FOOT_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_PER_SECOND");
            }
        }

        /// <summary>
        /// FOOT_POUNDAL is an energy-style key; it is not related to POUND_FORCE anywhere in this
        /// class.
        /// </summary>
        public static Unit FOOT_POUNDAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_POUNDAL");
            }
        }

        /// <summary>
        /// FOOT_SQUARED and THOUSAND_FOOT_SQUARED are separate keys.
        /// </summary>
        public static Unit FOOT_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_SQUARED");
            }
        }

        /// <summary>
        /// Thermal-resistance key in Kelvin wording. METRE_SQUARED_DELTA_DEGREE_CELSIUS_PER_WATT
        /// further down is a different key.
        /// </summary>
        public static Unit METRE_SQUARED_DELTA_DEGREE_KELVIN_PER_WATT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_SQUARED_DELTA_DEGREE_KELVIN_PER_WATT");
            }
        }

        /// <summary>
        /// Thermal-resistance key in BTU and Fahrenheit wording.
        /// </summary>
        public static Unit FOOT_SQUARED_HOUR_DELTA_DEGREE_FAHRENHEIT_PER_BTU
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_SQUARED_HOUR_DELTA_DEGREE_FAHRENHEIT_PER_BTU");
            }
        }

        /// <summary>
        /// Square-foot-per-second key.
        /// </summary>
        public static Unit FOOT_SQUARED_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_SQUARED_PER_SECOND");
            }
        }

        /// <summary>
        /// FOOT_TO_THE_FOURTH follows the spelled-out power naming used for METRE and INCH.
        /// </summary>
        public static Unit FOOT_TO_THE_FOURTH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_TO_THE_FOURTH");
            }
        }

        /// <summary>
        /// Sixth-power foot key.
        /// </summary>
        public static Unit FOOT_TO_THE_SIXTH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_TO_THE_SIXTH");
            }
        }

        /// <summary>
        /// FOOT_VERTICAL_PER_FOOT_HORIZONTAL mirrors FOOT_HORIZONTAL_PER_FOOT_VERTICAL above with
        /// the words reversed.
        /// </summary>
        public static Unit FOOT_VERTICAL_PER_FOOT_HORIZONTAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("FOOT_VERTICAL_PER_FOOT_HORIZONTAL");
            }
        }

        /// <summary>
        /// GALLON with no suffix and GALLON_IMPERIAL are separate keys. This class leaves the
        /// choice between them to whoever picks the property.
        /// </summary>
        public static Unit GALLON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GALLON");
            }
        }

        /// <summary>
        /// Imperial gallon key. Its rate forms for day, minute and second follow directly below.
        /// </summary>
        public static Unit GALLON_IMPERIAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GALLON_IMPERIAL");
            }
        }

        /// <summary>
        /// Imperial gallon per day.
        /// </summary>
        public static Unit GALLON_IMPERIAL_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GALLON_IMPERIAL_PER_DAY");
            }
        }

        /// <summary>
        /// Imperial gallon per minute.
        /// </summary>
        public static Unit GALLON_IMPERIAL_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GALLON_IMPERIAL_PER_MINUTE");
            }
        }

        /// <summary>
        /// Imperial gallon per second.
        /// </summary>
        public static Unit GALLON_IMPERIAL_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GALLON_IMPERIAL_PER_SECOND");
            }
        }

        /// <summary>
        /// Gallon per acre per day.
        /// </summary>
        public static Unit GALLON_PER_ACRE_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GALLON_PER_ACRE_PER_DAY");
            }
        }

        /// <summary>
        /// Gallon per acre per minute; its key differs from the line above only in the time word.
        /// </summary>
        public static Unit GALLON_PER_ACRE_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GALLON_PER_ACRE_PER_MINUTE");
            }
        }

        /// <summary>
        /// Gallon-per-day key. GALLON_PER_DAY_PER_PERSON is a longer, separate key.
        /// </summary>
        public static Unit GALLON_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GALLON_PER_DAY");
            }
        }

        /// <summary>
        /// Per-person flow key in litres. PERSON appears inside the key string, but nothing here
        /// links it to the PERSON property.
        /// </summary>
        public static Unit LITRE_PER_SECOND_PER_PERSON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("LITRE_PER_SECOND_PER_PERSON");
            }
        }

        /// <summary>
        /// Per-person flow key in gallons.
        /// </summary>
        public static Unit GALLON_PER_DAY_PER_PERSON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GALLON_PER_DAY_PER_PERSON");
            }
        }

        /// <summary>
        /// Gallon per square foot per day.
        /// </summary>
        public static Unit GALLON_PER_FOOT_SQUARED_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GALLON_PER_FOOT_SQUARED_PER_DAY");
            }
        }

        /// <summary>
        /// Gallon per square foot per minute.
        /// </summary>
        public static Unit GALLON_PER_FOOT_SQUARED_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GALLON_PER_FOOT_SQUARED_PER_MINUTE");
            }
        }

        /// <summary>
        /// Gallon per square mile per day.
        /// </summary>
        public static Unit GALLON_PER_MILE_SQUARED_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GALLON_PER_MILE_SQUARED_PER_DAY");
            }
        }

        /// <summary>
        /// Gallon per square mile per minute.
        /// </summary>
        public static Unit GALLON_PER_MILE_SQUARED_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GALLON_PER_MILE_SQUARED_PER_MINUTE");
            }
        }

        /// <summary>
        /// GALLON_PER_MINUTE is fetched by name, as is GALLON_PER_SECOND below.
        /// </summary>
        public static Unit GALLON_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GALLON_PER_MINUTE");
            }
        }

        /// <summary>
        /// PSI appears in the key exactly as written. The square-root part is only part of the
        /// name; this class does no square-root math.
        /// </summary>
        public static Unit GALLON_PER_MINUTE_PER_SQUARE_ROOT_PSI
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GALLON_PER_MINUTE_PER_SQUARE_ROOT_PSI");
            }
        }

        /// <summary>
        /// Gallon-per-second key.
        /// </summary>
        public static Unit GALLON_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GALLON_PER_SECOND");
            }
        }

        /// <summary>
        /// GIGAJOULE is a stored key, not JOULE scaled in code.
        /// </summary>
        public static Unit GIGAJOULE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GIGAJOULE");
            }
        }

        /// <summary>
        /// GIGANEWTON_SECOND_PER_KILOGRAM is a single compound key.
        /// </summary>
        public static Unit GIGANEWTON_SECOND_PER_KILOGRAM
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GIGANEWTON_SECOND_PER_KILOGRAM");
            }
        }

        /// <summary>
        /// This is the longer key with PER_METRE added to the one above; both are looked up
        /// separately.
        /// </summary>
        public static Unit GIGANEWTON_SECOND_PER_KILOGRAM_PER_METRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GIGANEWTON_SECOND_PER_KILOGRAM_PER_METRE");
            }
        }

        /// <summary>
        /// GIGAWATT is a stored key.
        /// </summary>
        public static Unit GIGAWATT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GIGAWATT");
            }
        }

        /// <summary>
        /// GIGAWATT_HOUR is distinct from GIGAJOULE even though both name amounts of energy.
        /// </summary>
        public static Unit GIGAWATT_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GIGAWATT_HOUR");
            }
        }

        /// <summary>
        /// GRADIAN is one of the angle keys.
        /// </summary>
        public static Unit GRADIAN
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GRADIAN");
            }
        }

        /// <summary>
        /// KILOGRAM is looked up by name like GRAM, MILLIGRAM and MICROGRAM; no prefix is applied
        /// in code.
        /// </summary>
        public static Unit KILOGRAM
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM");
            }
        }

        /// <summary>
        /// GRAIN is a mass key, fetched on read.
        /// </summary>
        public static Unit GRAIN
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GRAIN");
            }
        }

        /// <summary>
        /// Long compound key; every segment, including INCH_HG_CONVENTIONAL, must match the
        /// library's name exactly.
        /// </summary>
        public static Unit GRAIN_FORCE_PER_HOUR_PER_FOOT_SQUARED_PER_INCH_HG_CONVENTIONAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GRAIN_FORCE_PER_HOUR_PER_FOOT_SQUARED_PER_INCH_HG_CONVENTIONAL");
            }
        }

        /// <summary>
        /// Mass-flux key in milligrams per hour per square metre.
        /// </summary>
        public static Unit MILLIGRAM_PER_HOUR_PER_METRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIGRAM_PER_HOUR_PER_METRE_SQUARED");
            }
        }

        /// <summary>
        /// Grain-mass flux key. It says GRAIN_MASS here while the key above says GRAIN_FORCE, so
        /// the two keys differ in more than their units.
        /// </summary>
        public static Unit GRAIN_MASS_PER_HOUR_PER_FOOT_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GRAIN_MASS_PER_HOUR_PER_FOOT_SQUARED");
            }
        }

        /// <summary>
        /// KILOGRAM_PER_KILOGRAM is a ratio key, separate from GRAIN_MASS_PER_POUND_MASS.
        /// </summary>
        public static Unit KILOGRAM_PER_KILOGRAM
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_PER_KILOGRAM");
            }
        }

        /// <summary>
        /// Grain-mass per pound-mass ratio key.
        /// </summary>
        public static Unit GRAIN_MASS_PER_POUND_MASS
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GRAIN_MASS_PER_POUND_MASS");
            }
        }

        /// <summary>
        /// GRAM is a stored key.
        /// </summary>
        public static Unit GRAM
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GRAM");
            }
        }

        /// <summary>
        /// Density key. GRAM_PER_CENTIMETRE_CUBED, KILOGRAM_PER_LITRE and the other density keys
        /// are each fetched by name.
        /// </summary>
        public static Unit KILOGRAM_PER_METRE_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_PER_METRE_CUBED");
            }
        }

        /// <summary>
        /// Gram per cubic centimetre.
        /// </summary>
        public static Unit GRAM_PER_CENTIMETRE_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GRAM_PER_CENTIMETRE_CUBED");
            }
        }

        /// <summary>
        /// Milligram-per-second key.
        /// </summary>
        public static Unit MILLIGRAM_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIGRAM_PER_SECOND");
            }
        }

        /// <summary>
        /// Gram-per-day key.
        /// </summary>
        public static Unit GRAM_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GRAM_PER_DAY");
            }
        }

        /// <summary>
        /// Gram-per-hour key.
        /// </summary>
        public static Unit GRAM_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GRAM_PER_HOUR");
            }
        }

        /// <summary>
        /// POUND_PER_ACRE is placed among the gram keys; order in this class carries no meaning,
        /// since each getter stands alone.
        /// </summary>
        public static Unit POUND_PER_ACRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_PER_ACRE");
            }
        }

        /// <summary>
        /// Gram-per-square-metre key.
        /// </summary>
        public static Unit GRAM_PER_METRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GRAM_PER_METRE_SQUARED");
            }
        }

        /// <summary>
        /// Gram-per-minute key.
        /// </summary>
        public static Unit GRAM_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GRAM_PER_MINUTE");
            }
        }

        /// <summary>
        /// Gram-per-second key.
        /// </summary>
        public static Unit GRAM_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GRAM_PER_SECOND");
            }
        }

        /// <summary>
        /// GUEST is a headcount key.
        /// </summary>
        public static Unit GUEST
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("GUEST");
            }
        }

        /// <summary>
        /// HECTARE is a stored area key; KILOGRAM_PER_HECTARE and PERSON_PER_HECTARE are separate
        /// keys.
        /// </summary>
        public static Unit HECTARE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("HECTARE");
            }
        }

        /// <summary>
        /// HECTOPASCAL is its own key, not PASCAL scaled in code.
        /// </summary>
        public static Unit HECTOPASCAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("HECTOPASCAL");
            }
        }

        /// <summary>
        /// HERTZ is distinct from CYCLE_PER_SECOND, as noted above.
        /// </summary>
        public static Unit HERTZ
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("HERTZ");
            }
        }

        /// <summary>
        /// HORIZONTAL_PER_VERTICAL is the reverse-order counterpart of VERTICAL_PER_HORIZONTAL.
        /// </summary>
        public static Unit HORIZONTAL_PER_VERTICAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("HORIZONTAL_PER_VERTICAL");
            }
        }

        /// <summary>
        /// HORSEPOWER has an inverse key, ONE_PER_HORSEPOWER, which is fetched separately.
        /// </summary>
        public static Unit HORSEPOWER
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("HORSEPOWER");
            }
        }

        /// <summary>
        /// HUNDRED_CAPITA is a separate key from CAPITA; no factor of one hundred is applied here.
        /// </summary>
        public static Unit HUNDRED_CAPITA
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("HUNDRED_CAPITA");
            }
        }

        /// <summary>
        /// INCH and US_SURVEY_INCH are distinct keys.
        /// </summary>
        public static Unit INCH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH");
            }
        }

        /// <summary>
        /// INCH_CUBED and ONE_PER_INCH_CUBED each have their own entry.
        /// </summary>
        public static Unit INCH_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_CUBED");
            }
        }

        /// <summary>
        /// INCH_FOOT is looked up by name.
        /// </summary>
        public static Unit INCH_FOOT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_FOOT");
            }
        }

        /// <summary>
        /// INCH_METRE mixes two systems within one key; it is still a single lookup.
        /// </summary>
        public static Unit INCH_METRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_METRE");
            }
        }

        /// <summary>
        /// INCH_OF_H2O comes in three keys that differ only in their temperature suffix: 32, 39_2
        /// and 60. Choosing the wrong one compiles and fetches a different unit.
        /// </summary>
        public static Unit INCH_OF_H2O_AT_32_FAHRENHEIT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_OF_H2O_AT_32_FAHRENHEIT");
            }
        }

        /// <summary>
        /// The 39_2 in this key is written with an underscore in place of a decimal point, and it
        /// must stay in that exact form to match.
        /// </summary>
        public static Unit INCH_OF_H2O_AT_39_2_FAHRENHEIT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_OF_H2O_AT_39_2_FAHRENHEIT");
            }
        }

        /// <summary>
        /// The 60 suffix variant of the water-column keys.
        /// </summary>
        public static Unit INCH_OF_H2O_AT_60_FAHRENHEIT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_OF_H2O_AT_60_FAHRENHEIT");
            }
        }

        /// <summary>
        /// INCH_OF_HG at 32, at 60 and CONVENTIONAL are three separate keys.
        /// </summary>
        public static Unit INCH_OF_HG_AT_32_FAHRENHEIT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_OF_HG_AT_32_FAHRENHEIT");
            }
        }

        /// <summary>
        /// The 60 suffix variant of the mercury-column keys.
        /// </summary>
        public static Unit INCH_OF_HG_AT_60_FAHRENHEIT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_OF_HG_AT_60_FAHRENHEIT");
            }
        }

        /// <summary>
        /// CONVENTIONAL variant; the grain-force keys in this class reference this same
        /// INCH_HG_CONVENTIONAL wording.
        /// </summary>
        public static Unit INCH_OF_HG_CONVENTIONAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_OF_HG_CONVENTIONAL");
            }
        }

        /// <summary>
        /// Inch-per-day key.
        /// </summary>
        public static Unit INCH_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_PER_DAY");
            }
        }

        /// <summary>
        /// Inch-per-degree key; DEGREE here is the angle word, as in INCH_PER_RADIAN.
        /// </summary>
        public static Unit INCH_PER_DEGREE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_PER_DEGREE");
            }
        }

        /// <summary>
        /// Inch-per-foot ratio key.
        /// </summary>
        public static Unit INCH_PER_FOOT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_PER_FOOT");
            }
        }

        /// <summary>
        /// Inch-per-hour key.
        /// </summary>
        public static Unit INCH_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_PER_HOUR");
            }
        }

        /// <summary>
        /// This key uses DEGREE_CELSIUS without DELTA, matching the Fahrenheit key that follows.
        /// </summary>
        public static Unit MILLIMETRE_PER_HOUR_PER_DEGREE_CELSIUS
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_PER_HOUR_PER_DEGREE_CELSIUS");
            }
        }

        /// <summary>
        /// Inch per hour per degree Fahrenheit, also without DELTA.
        /// </summary>
        public static Unit INCH_PER_HOUR_PER_DEGREE_FAHRENHEIT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_PER_HOUR_PER_DEGREE_FAHRENHEIT");
            }
        }

        /// <summary>
        /// Inch-per-minute key.
        /// </summary>
        public static Unit INCH_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_PER_MINUTE");
            }
        }

        /// <summary>
        /// Inch-per-radian key.
        /// </summary>
        public static Unit INCH_PER_RADIAN
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_PER_RADIAN");
            }
        }

        /// <summary>
        /// Inch-per-revolution key.
        /// </summary>
        public static Unit INCH_PER_REVOLUTION
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_PER_REVOLUTION");
            }
        }

        /// <summary>
        /// Inch-per-second key.
        /// </summary>
        public static Unit INCH_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_PER_SECOND");
            }
        }

        /// <summary>
        /// Long compound key; it is fetched as one name with no parsing of its parts.
        /// </summary>
        public static Unit INCH_POUND_FORCE_PER_SECOND_INCH_FAHRENHEIT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_POUND_FORCE_PER_SECOND_INCH_FAHRENHEIT");
            }
        }

        /// <summary>
        /// INCH_SQUARED is a stored key.
        /// </summary>
        public static Unit INCH_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_SQUARED");
            }
        }

        /// <summary>
        /// Inverse-style compound of the grain-force key above, with its own entry.
        /// </summary>
        public static Unit INCH_SQUARED_INCH_HG_CONVENTIONAL_HOUR_PER_GRAIN_MASS
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_SQUARED_INCH_HG_CONVENTIONAL_HOUR_PER_GRAIN_MASS");
            }
        }

        /// <summary>
        /// Area ratio in millimetres over metres.
        /// </summary>
        public static Unit MILLIMETRE_SQUARED_PER_METRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_SQUARED_PER_METRE_SQUARED");
            }
        }

        /// <summary>
        /// Area ratio in inches over feet.
        /// </summary>
        public static Unit INCH_SQUARED_PER_FOOT_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_SQUARED_PER_FOOT_SQUARED");
            }
        }

        /// <summary>
        /// Fourth-power inch key.
        /// </summary>
        public static Unit INCH_TO_THE_FOURTH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_TO_THE_FOURTH");
            }
        }

        /// <summary>
        /// Sixth-power inch key.
        /// </summary>
        public static Unit INCH_TO_THE_SIXTH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("INCH_TO_THE_SIXTH");
            }
        }

        /// <summary>
        /// Obsolete as a warning only. Its message names JOULE_PER_KILOGRAM_DELTA_DEGREE_KELVIN as
        /// the replacement, the same target named for the obsolete Kelvin form above, so two
        /// obsolete properties share one replacement. The getter still fetches the Celsius-based
        /// key.
        /// </summary>
        [System.Obsolete("The Dimension for this unit is incorrect consider using JOULE_PER_KILOGRAM_DELTA_DEGREE_KELVIN which is equivalent but in the correct dimension")]
        public static Unit JOULE_PER_KILOGRAM_PER_DELTA_DEGREE_CELSIUS
        {
            get
            {
                return LibraryUnits.Current.GetUnit("JOULE_PER_KILOGRAM_PER_DELTA_DEGREE_CELSIUS");
            }
        }

        /// <summary>
        /// Energy-per-volume key. JOULE_PER_METRE_CUBED, KILOJOULE_PER_METRE_CUBED and
        /// MEGAJOULE_PER_METRE_CUBED are separate keys.
        /// </summary>
        public static Unit KILOWATT_HOUR_PER_METRE_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOWATT_HOUR_PER_METRE_CUBED");
            }
        }

        /// <summary>
        /// Joule per cubic metre.
        /// </summary>
        public static Unit JOULE_PER_METRE_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("JOULE_PER_METRE_CUBED");
            }
        }

        /// <summary>
        /// KILOBTU is a stored key, not BTU scaled in code.
        /// </summary>
        public static Unit KILOBTU
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOBTU");
            }
        }

        /// <summary>
        /// KILOBTU_PER_HOUR is distinct from BTU_PER_HOUR.
        /// </summary>
        public static Unit KILOBTU_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOBTU_PER_HOUR");
            }
        }

        /// <summary>
        /// KILOGRAM_FORCE and KILOGRAM are separate keys, and confusing them still compiles.
        /// </summary>
        public static Unit KILOGRAM_FORCE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_FORCE");
            }
        }

        /// <summary>
        /// Force-times-area key in pound-force and square feet.
        /// </summary>
        public static Unit POUND_FORCE_FOOT_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_FORCE_FOOT_SQUARED");
            }
        }

        /// <summary>
        /// Force-times-area key in kilogram-force and square metres.
        /// </summary>
        public static Unit KILOGRAM_FORCE_METRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_FORCE_METRE_SQUARED");
            }
        }

        /// <summary>
        /// KILOGRAM_FORCE_PER_CENTIMETRE_SQUARED has a GAUGE counterpart directly below.
        /// </summary>
        public static Unit KILOGRAM_FORCE_PER_CENTIMETRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_FORCE_PER_CENTIMETRE_SQUARED");
            }
        }

        /// <summary>
        /// Gauge form; it is looked up independently of the absolute key above.
        /// </summary>
        public static Unit KILOGRAM_FORCE_PER_CENTIMETRE_SQUARED_GAUGE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_FORCE_PER_CENTIMETRE_SQUARED_GAUGE");
            }
        }

        /// <summary>
        /// Kilogram-force per square metre.
        /// </summary>
        public static Unit KILOGRAM_FORCE_PER_METRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_FORCE_PER_METRE_SQUARED");
            }
        }

        /// <summary>
        /// Kilogram per cubic centimetre.
        /// </summary>
        public static Unit KILOGRAM_PER_CENTIMETRE_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_PER_CENTIMETRE_CUBED");
            }
        }

        /// <summary>
        /// Kilogram-per-day key.
        /// </summary>
        public static Unit KILOGRAM_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_PER_DAY");
            }
        }

        /// <summary>
        /// Kilogram per cubic decimetre; KILOGRAM_PER_LITRE is a separate key.
        /// </summary>
        public static Unit KILOGRAM_PER_DECIMETRE_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_PER_DECIMETRE_CUBED");
            }
        }

        /// <summary>
        /// Kilogram-per-hectare key.
        /// </summary>
        public static Unit KILOGRAM_PER_HECTARE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_PER_HECTARE");
            }
        }

        /// <summary>
        /// Kilogram-per-hour key.
        /// </summary>
        public static Unit KILOGRAM_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_PER_HOUR");
            }
        }

        /// <summary>
        /// The key is KILOWATTHOUR written as one word. Elsewhere in this class the words are
        /// separated, as in KILOWATT_HOUR, so this spelling must be kept as written.
        /// </summary>
        public static Unit KILOGRAM_PER_KILOWATTHOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_PER_KILOWATTHOUR");
            }
        }

        /// <summary>
        /// Kilogram-per-litre key.
        /// </summary>
        public static Unit KILOGRAM_PER_LITRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_PER_LITRE");
            }
        }

        /// <summary>
        /// Kilogram-per-metre key.
        /// </summary>
        public static Unit KILOGRAM_PER_METRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_PER_METRE");
            }
        }

        /// <summary>
        /// Kilogram per metre per second.
        /// </summary>
        public static Unit KILOGRAM_PER_METRE_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_PER_METRE_PER_SECOND");
            }
        }

        /// <summary>
        /// Kilogram-per-square-metre key.
        /// </summary>
        public static Unit KILOGRAM_PER_METRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_PER_METRE_SQUARED");
            }
        }

        /// <summary>
        /// Kilogram-per-millimetre key.
        /// </summary>
        public static Unit KILOGRAM_PER_MILLIMETRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_PER_MILLIMETRE");
            }
        }

        /// <summary>
        /// Kilogram-per-minute key.
        /// </summary>
        public static Unit KILOGRAM_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_PER_MINUTE");
            }
        }

        /// <summary>
        /// Kilogram-per-second key.
        /// </summary>
        public static Unit KILOGRAM_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOGRAM_PER_SECOND");
            }
        }

        /// <summary>
        /// KILOJOULE is its own entry.
        /// </summary>
        public static Unit KILOJOULE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOJOULE");
            }
        }

        /// <summary>
        /// KILOJOULE_PER_KILOGRAM is separate from MEGAJOULE_PER_KILOGRAM above.
        /// </summary>
        public static Unit KILOJOULE_PER_KILOGRAM
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOJOULE_PER_KILOGRAM");
            }
        }

        /// <summary>
        /// Kilojoule-based molar heat-capacity key; JOULE_PER_KILOMOLE_PER_DELTA_DEGREE_KELVIN
        /// above is a different key.
        /// </summary>
        public static Unit KILOJOULE_PER_KILOMOLE_PER_DELTA_DEGREE_KELVIN
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOJOULE_PER_KILOMOLE_PER_DELTA_DEGREE_KELVIN");
            }
        }

        /// <summary>
        /// Kilojoule per cubic metre.
        /// </summary>
        public static Unit KILOJOULE_PER_METRE_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOJOULE_PER_METRE_CUBED");
            }
        }

        /// <summary>
        /// KILOMETRE is a stored key.
        /// </summary>
        public static Unit KILOMETRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOMETRE");
            }
        }

        /// <summary>
        /// Kilometre-per-hour key.
        /// </summary>
        public static Unit KILOMETRE_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOMETRE_PER_HOUR");
            }
        }

        /// <summary>
        /// KILOMETRE_SQUARED; the PER_KILOMETRE_SQUARED keys in this class are separate entries.
        /// </summary>
        public static Unit KILOMETRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOMETRE_SQUARED");
            }
        }

        /// <summary>
        /// Mole per cubic metre; its kilomole counterpart follows.
        /// </summary>
        public static Unit MOLE_PER_METRE_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MOLE_PER_METRE_CUBED");
            }
        }

        /// <summary>
        /// Kilomole per cubic metre.
        /// </summary>
        public static Unit KILOMOLE_PER_METRE_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOMOLE_PER_METRE_CUBED");
            }
        }

        /// <summary>
        /// Mole-per-second key.
        /// </summary>
        public static Unit MOLE_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MOLE_PER_SECOND");
            }
        }

        /// <summary>
        /// Kilomole-per-second key.
        /// </summary>
        public static Unit KILOMOLE_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOMOLE_PER_SECOND");
            }
        }

        /// <summary>
        /// KILONEWTON is a stored key, not NEWTON scaled in code.
        /// </summary>
        public static Unit KILONEWTON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILONEWTON");
            }
        }

        /// <summary>
        /// Newton per cubic metre.
        /// </summary>
        public static Unit NEWTON_PER_METRE_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("NEWTON_PER_METRE_CUBED");
            }
        }

        /// <summary>
        /// Kilonewton per cubic foot mixes systems within one key.
        /// </summary>
        public static Unit KILONEWTON_PER_FOOT_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILONEWTON_PER_FOOT_CUBED");
            }
        }

        /// <summary>
        /// Kilonewton per cubic metre.
        /// </summary>
        public static Unit KILONEWTON_PER_METRE_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILONEWTON_PER_METRE_CUBED");
            }
        }

        /// <summary>
        /// Gauge counterpart of KILOPASCAL, fetched separately.
        /// </summary>
        public static Unit KILOPASCAL_GAUGE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOPASCAL_GAUGE");
            }
        }

        /// <summary>
        /// KILOPOUND_FORCE is distinct from POUND_FORCE.
        /// </summary>
        public static Unit KILOPOUND_FORCE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOPOUND_FORCE");
            }
        }

        /// <summary>
        /// KILOWATT_HOUR with the words separated; compare KILOGRAM_PER_KILOWATTHOUR above.
        /// </summary>
        public static Unit KILOWATT_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOWATT_HOUR");
            }
        }

        /// <summary>
        /// Kilowatt-hour per cubic foot.
        /// </summary>
        public static Unit KILOWATT_HOUR_PER_FOOT_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOWATT_HOUR_PER_FOOT_CUBED");
            }
        }

        /// <summary>
        /// Kilowatt-hour per million gallon.
        /// </summary>
        public static Unit KILOWATT_HOUR_PER_MILLION_GALLON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOWATT_HOUR_PER_MILLION_GALLON");
            }
        }

        /// <summary>
        /// Kilowatt-hour per million litre.
        /// </summary>
        public static Unit KILOWATT_HOUR_PER_MILLION_LITRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KILOWATT_HOUR_PER_MILLION_LITRE");
            }
        }

        /// <summary>
        /// KIP_FORCE_PER_INCH_SQUARED is a single key.
        /// </summary>
        public static Unit KIP_FORCE_PER_INCH_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KIP_FORCE_PER_INCH_SQUARED");
            }
        }

        /// <summary>
        /// KIP_PER_FOOT_CUBED is spelled without FORCE, unlike the key above.
        /// </summary>
        public static Unit KIP_PER_FOOT_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KIP_PER_FOOT_CUBED");
            }
        }

        /// <summary>
        /// KNOT and KNOT_INTERNATIONAL are separate keys. Which one a caller gets depends only on
        /// the property chosen.
        /// </summary>
        public static Unit KNOT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KNOT");
            }
        }

        /// <summary>
        /// The INTERNATIONAL variant, looked up by its own name.
        /// </summary>
        public static Unit KNOT_INTERNATIONAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("KNOT_INTERNATIONAL");
            }
        }

        /// <summary>
        /// LITRE is a stored key, with THOUSAND_LITRE and MILLION_LITRE as separate entries.
        /// </summary>
        public static Unit LITRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("LITRE");
            }
        }

        /// <summary>
        /// Litre-per-day key.
        /// </summary>
        public static Unit LITRE_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("LITRE_PER_DAY");
            }
        }

        /// <summary>
        /// Litre per hectare per day.
        /// </summary>
        public static Unit LITRE_PER_HECTARE_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("LITRE_PER_HECTARE_PER_DAY");
            }
        }

        /// <summary>
        /// Litre-per-hour key.
        /// </summary>
        public static Unit LITRE_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("LITRE_PER_HOUR");
            }
        }

        /// <summary>
        /// Litre per square kilometre per day.
        /// </summary>
        public static Unit LITRE_PER_KILOMETRE_SQUARED_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("LITRE_PER_KILOMETRE_SQUARED_PER_DAY");
            }
        }

        /// <summary>
        /// Litre per square metre per second; the per-day form appears above.
        /// </summary>
        public static Unit LITRE_PER_METRE_SQUARED_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("LITRE_PER_METRE_SQUARED_PER_SECOND");
            }
        }

        /// <summary>
        /// Litre-per-minute key.
        /// </summary>
        public static Unit LITRE_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("LITRE_PER_MINUTE");
            }
        }

        /// <summary>
        /// This key abbreviates SEC and KPA, unlike most keys here, which spell words out. It must
        /// stay in this form to match.
        /// </summary>
        public static Unit LITRE_PER_SEC_PER_SQUARE_ROOT_KPA
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("LITRE_PER_SEC_PER_SQUARE_ROOT_KPA");
            }
        }

        /// <summary>
        /// Litre-per-second key.
        /// </summary>
        public static Unit LITRE_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("LITRE_PER_SECOND");
            }
        }

        /// <summary>
        /// LONG_TON and SHORT_TON are separate mass keys.
        /// </summary>
        public static Unit LONG_TON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("LONG_TON");
            }
        }

        /// <summary>
        /// Force form of LONG_TON, with its own key.
        /// </summary>
        public static Unit LONG_TON_FORCE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("LONG_TON_FORCE");
            }
        }

        /// <summary>
        /// LUMEN is a photometric key.
        /// </summary>
        public static Unit LUMEN
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("LUMEN");
            }
        }

        /// <summary>
        /// LUX is its own key; LUMEN_PER_FOOT_SQUARED below is separate.
        /// </summary>
        public static Unit LUX
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("LUX");
            }
        }

        /// <summary>
        /// Lumen per square foot.
        /// </summary>
        public static Unit LUMEN_PER_FOOT_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("LUMEN_PER_FOOT_SQUARED");
            }
        }

        /// <summary>
        /// MEGA_LITRE_PER_DAY has an underscore after MEGA, while MILLION_LITRE_PER_DAY is a
        /// separate key with different wording.
        /// </summary>
        public static Unit MEGA_LITRE_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MEGA_LITRE_PER_DAY");
            }
        }

        /// <summary>
        /// MEGAGRAM is a stored key.
        /// </summary>
        public static Unit MEGAGRAM
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MEGAGRAM");
            }
        }

        /// <summary>
        /// MEGAJOULE is a stored key.
        /// </summary>
        public static Unit MEGAJOULE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MEGAJOULE");
            }
        }

        /// <summary>
        /// Megajoule per cubic metre.
        /// </summary>
        public static Unit MEGAJOULE_PER_METRE_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MEGAJOULE_PER_METRE_CUBED");
            }
        }

        /// <summary>
        /// Meganewton second per square metre.
        /// </summary>
        public static Unit MEGANEWTON_SECOND_PER_METRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MEGANEWTON_SECOND_PER_METRE_SQUARED");
            }
        }

        /// <summary>
        /// MEGAPASCAL has a GAUGE counterpart directly below.
        /// </summary>
        public static Unit MEGAPASCAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MEGAPASCAL");
            }
        }

        /// <summary>
        /// Gauge form of MEGAPASCAL.
        /// </summary>
        public static Unit MEGAPASCAL_GAUGE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MEGAPASCAL_GAUGE");
            }
        }

        /// <summary>
        /// MEGAWATT is a stored key.
        /// </summary>
        public static Unit MEGAWATT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MEGAWATT");
            }
        }

        /// <summary>
        /// MEGAWATT_HOUR is distinct from MEGAJOULE.
        /// </summary>
        public static Unit MEGAWATT_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MEGAWATT_HOUR");
            }
        }

        /// <summary>
        /// Cubic-metre-per-day key.
        /// </summary>
        public static Unit METRE_CUBED_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_CUBED_PER_DAY");
            }
        }

        /// <summary>
        /// Cubic metre per hectare per day.
        /// </summary>
        public static Unit METRE_CUBED_PER_HECTARE_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_CUBED_PER_HECTARE_PER_DAY");
            }
        }

        /// <summary>
        /// Cubic-metre-per-hour key.
        /// </summary>
        public static Unit METRE_CUBED_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_CUBED_PER_HOUR");
            }
        }

        /// <summary>
        /// Cubic metre per square kilometre per day.
        /// </summary>
        public static Unit METRE_CUBED_PER_KILOMETRE_SQUARED_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_CUBED_PER_KILOMETRE_SQUARED_PER_DAY");
            }
        }

        /// <summary>
        /// METRE_CUBED_PER_KILOMOLE is separate from METRE_CUBED_PER_MOLE above.
        /// </summary>
        public static Unit METRE_CUBED_PER_KILOMOLE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_CUBED_PER_KILOMOLE");
            }
        }

        /// <summary>
        /// Cubic metre per square metre per day.
        /// </summary>
        public static Unit METRE_CUBED_PER_METRE_SQUARED_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_CUBED_PER_METRE_SQUARED_PER_DAY");
            }
        }

        /// <summary>
        /// Cubic-metre-per-minute key.
        /// </summary>
        public static Unit METRE_CUBED_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_CUBED_PER_MINUTE");
            }
        }

        /// <summary>
        /// METRE_HORIZONTAL_PER_METRE_VERTICAL is not marked obsolete, unlike
        /// MILLIMETRE_HORIZONTAL_PER_METRE_VERTICAL further down.
        /// </summary>
        public static Unit METRE_HORIZONTAL_PER_METRE_VERTICAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_HORIZONTAL_PER_METRE_VERTICAL");
            }
        }

        /// <summary>
        /// METRE_KILOMETRE is a single key.
        /// </summary>
        public static Unit METRE_KILOMETRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_KILOMETRE");
            }
        }

        /// <summary>
        /// METRE_METRE is a stored key, like FOOT_FOOT.
        /// </summary>
        public static Unit METRE_METRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_METRE");
            }
        }

        /// <summary>
        /// Water-column key in metres, spelled H2O.
        /// </summary>
        public static Unit METRE_OF_H2O_CONVENTIONAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_OF_H2O_CONVENTIONAL");
            }
        }

        /// <summary>
        /// Metre-per-centimetre ratio key.
        /// </summary>
        public static Unit METRE_PER_CENTIMETRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_PER_CENTIMETRE");
            }
        }

        /// <summary>
        /// Metre-per-day key.
        /// </summary>
        public static Unit METRE_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_PER_DAY");
            }
        }

        /// <summary>
        /// Metre-per-degree key, where DEGREE is the angle word.
        /// </summary>
        public static Unit METRE_PER_DEGREE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_PER_DEGREE");
            }
        }

        /// <summary>
        /// Metre-per-hour key.
        /// </summary>
        public static Unit METRE_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_PER_HOUR");
            }
        }

        /// <summary>
        /// Metre-per-kilometre ratio key.
        /// </summary>
        public static Unit METRE_PER_KILOMETRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_PER_KILOMETRE");
            }
        }

        /// <summary>
        /// METRE_PER_METRE is separate from FOOT_PER_FOOT and the other ratio keys.
        /// </summary>
        public static Unit METRE_PER_METRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_PER_METRE");
            }
        }

        /// <summary>
        /// Metre-per-minute key.
        /// </summary>
        public static Unit METRE_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_PER_MINUTE");
            }
        }

        /// <summary>
        /// Metre-per-revolution key.
        /// </summary>
        public static Unit METRE_PER_REVOLUTION
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_PER_REVOLUTION");
            }
        }

        /// <summary>
        /// Celsius-worded counterpart of the Kelvin thermal-resistance key above; each has its own
        /// entry.
        /// </summary>
        public static Unit METRE_SQUARED_DELTA_DEGREE_CELSIUS_PER_WATT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_SQUARED_DELTA_DEGREE_CELSIUS_PER_WATT");
            }
        }

        /// <summary>
        /// Reverse-order counterpart of METRE_HORIZONTAL_PER_METRE_VERTICAL.
        /// </summary>
        public static Unit METRE_VERTICAL_PER_METRE_HORIZONTAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("METRE_VERTICAL_PER_METRE_HORIZONTAL");
            }
        }

        /// <summary>
        /// MICROGRAM is a stored key.
        /// </summary>
        public static Unit MICROGRAM
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MICROGRAM");
            }
        }

        /// <summary>
        /// Microgram-per-day key.
        /// </summary>
        public static Unit MICROGRAM_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MICROGRAM_PER_DAY");
            }
        }

        /// <summary>
        /// Microgram per square foot per day.
        /// </summary>
        public static Unit MICROGRAM_PER_FOOT_SQUARED_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MICROGRAM_PER_FOOT_SQUARED_PER_DAY");
            }
        }

        /// <summary>
        /// Microgram-per-hour key.
        /// </summary>
        public static Unit MICROGRAM_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MICROGRAM_PER_HOUR");
            }
        }

        /// <summary>
        /// Microgram-per-litre key; MILLIGRAM_PER_LITRE is separate.
        /// </summary>
        public static Unit MICROGRAM_PER_LITRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MICROGRAM_PER_LITRE");
            }
        }

        /// <summary>
        /// Microgram per square metre per day.
        /// </summary>
        public static Unit MICROGRAM_PER_METRE_SQUARED_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MICROGRAM_PER_METRE_SQUARED_PER_DAY");
            }
        }

        /// <summary>
        /// Microgram per square metre per second.
        /// </summary>
        public static Unit MICROGRAM_PER_METRE_SQUARED_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MICROGRAM_PER_METRE_SQUARED_PER_SECOND");
            }
        }

        /// <summary>
        /// Microgram-per-minute key.
        /// </summary>
        public static Unit MICROGRAM_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MICROGRAM_PER_MINUTE");
            }
        }

        /// <summary>
        /// Microgram-per-second key.
        /// </summary>
        public static Unit MICROGRAM_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MICROGRAM_PER_SECOND");
            }
        }

        /// <summary>
        /// MICROINCH is a stored key.
        /// </summary>
        public static Unit MICROINCH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MICROINCH");
            }
        }

        /// <summary>
        /// MICROMETRE is a stored key.
        /// </summary>
        public static Unit MICROMETRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MICROMETRE");
            }
        }

        /// <summary>
        /// MILE and US_SURVEY_MILE are distinct keys.
        /// </summary>
        public static Unit MILE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILE");
            }
        }

        /// <summary>
        /// Mile-per-hour key.
        /// </summary>
        public static Unit MILE_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILE_PER_HOUR");
            }
        }

        /// <summary>
        /// MILE_SQUARED is separate from the PER_MILE_SQUARED keys.
        /// </summary>
        public static Unit MILE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILE_SQUARED");
            }
        }

        /// <summary>
        /// MILLIBAR is its own key, not BAR scaled in code.
        /// </summary>
        public static Unit MILLIBAR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIBAR");
            }
        }

        /// <summary>
        /// MILLIFOOT is a stored key.
        /// </summary>
        public static Unit MILLIFOOT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIFOOT");
            }
        }

        /// <summary>
        /// MILLIGRAM is a stored key.
        /// </summary>
        public static Unit MILLIGRAM
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIGRAM");
            }
        }

        /// <summary>
        /// Milligram-per-day key.
        /// </summary>
        public static Unit MILLIGRAM_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIGRAM_PER_DAY");
            }
        }

        /// <summary>
        /// Milligram per square foot per day.
        /// </summary>
        public static Unit MILLIGRAM_PER_FOOT_SQUARED_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIGRAM_PER_FOOT_SQUARED_PER_DAY");
            }
        }

        /// <summary>
        /// Milligram-per-hour key.
        /// </summary>
        public static Unit MILLIGRAM_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIGRAM_PER_HOUR");
            }
        }

        /// <summary>
        /// Milligram-per-litre key.
        /// </summary>
        public static Unit MILLIGRAM_PER_LITRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIGRAM_PER_LITRE");
            }
        }

        /// <summary>
        /// Milligram per square metre per day.
        /// </summary>
        public static Unit MILLIGRAM_PER_METRE_SQUARED_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIGRAM_PER_METRE_SQUARED_PER_DAY");
            }
        }

        /// <summary>
        /// Milligram per square metre per second.
        /// </summary>
        public static Unit MILLIGRAM_PER_METRE_SQUARED_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIGRAM_PER_METRE_SQUARED_PER_SECOND");
            }
        }

        /// <summary>
        /// Milligram-per-minute key.
        /// </summary>
        public static Unit MILLIGRAM_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIGRAM_PER_MINUTE");
            }
        }

        /// <summary>
        /// MILLIINCH is spelled with a double I, and that spelling must be kept to match.
        /// </summary>
        public static Unit MILLIINCH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIINCH");
            }
        }

        /// <summary>
        /// MILLIMETRE is a stored key.
        /// </summary>
        public static Unit MILLIMETRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE");
            }
        }

        /// <summary>
        /// Obsolete only as a warning. The getter still returns whatever is stored under this key,
        /// so existing callers keep working. The message states that this unit cannot be converted
        /// to any other slope or inverse-slope unit, so converting it elsewhere should not be
        /// relied on.
        /// </summary>
        [System.Obsolete("This inverse slope unit can not be converted to any other slope or inverse slope unit.")]
        public static Unit MILLIMETRE_HORIZONTAL_PER_METRE_VERTICAL
        {
            get
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_HORIZONTAL_PER_METRE_VERTICAL");
            }
        }

        /// <summary>
        /// Millimetre-kilometre key.
        /// </summary>
        public static Unit MILLIMETRE_KILOMETRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_KILOMETRE");
            }
        }

        /// <summary>
        /// Millimetre-metre key.
        /// </summary>
        public static Unit MILLIMETRE_METRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_METRE");
            }
        }

        /// <summary>
        /// Millimetre-mile key.
        /// </summary>
        public static Unit MILLIMETRE_MILE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_MILE");
            }
        }

        /// <summary>
        /// Water-column key in millimetres.
        /// </summary>
        public static Unit MILLIMETRE_OF_H2O_CONVENTIONAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_OF_H2O_CONVENTIONAL");
            }
        }

        /// <summary>
        /// Mercury-column key at the 32 suffix, in millimetres.
        /// </summary>
        public static Unit MILLIMETRE_OF_HG_AT_32_FAHRENHEIT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_OF_HG_AT_32_FAHRENHEIT");
            }
        }

        /// <summary>
        /// Millimetre-per-day key.
        /// </summary>
        public static Unit MILLIMETRE_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_PER_DAY");
            }
        }

        /// <summary>
        /// Millimetre-per-degree key, where DEGREE is the angle word.
        /// </summary>
        public static Unit MILLIMETRE_PER_DEGREE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_PER_DEGREE");
            }
        }

        /// <summary>
        /// Millimetre-per-hour key; MILLIMETRE_PER_HOUR_PER_DEGREE_CELSIUS above is separate.
        /// </summary>
        public static Unit MILLIMETRE_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_PER_HOUR");
            }
        }

        /// <summary>
        /// Millimetre-per-metre ratio key.
        /// </summary>
        public static Unit MILLIMETRE_PER_METRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_PER_METRE");
            }
        }

        /// <summary>
        /// Millimetre-per-minute key.
        /// </summary>
        public static Unit MILLIMETRE_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_PER_MINUTE");
            }
        }

        /// <summary>
        /// Millimetre-per-radian key.
        /// </summary>
        public static Unit MILLIMETRE_PER_RADIAN
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_PER_RADIAN");
            }
        }

        /// <summary>
        /// Millimetre-per-revolution key.
        /// </summary>
        public static Unit MILLIMETRE_PER_REVOLUTION
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_PER_REVOLUTION");
            }
        }

        /// <summary>
        /// MILLIMETRE_SQUARED is a stored key.
        /// </summary>
        public static Unit MILLIMETRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_SQUARED");
            }
        }

        /// <summary>
        /// Fourth-power millimetre key.
        /// </summary>
        public static Unit MILLIMETRE_TO_THE_FOURTH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_TO_THE_FOURTH");
            }
        }

        /// <summary>
        /// Sixth-power millimetre key.
        /// </summary>
        public static Unit MILLIMETRE_TO_THE_SIXTH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_TO_THE_SIXTH");
            }
        }

        /// <summary>
        /// The vertical-over-horizontal form is not marked obsolete, unlike its
        /// horizontal-over-vertical counterpart above.
        /// </summary>
        public static Unit MILLIMETRE_VERTICAL_PER_METRE_HORIZONTAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLIMETRE_VERTICAL_PER_METRE_HORIZONTAL");
            }
        }

        /// <summary>
        /// MILLINEWTON is a stored key.
        /// </summary>
        public static Unit MILLINEWTON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLINEWTON");
            }
        }

        /// <summary>
        /// Millinewton second per square metre; it is fetched independently of PASCAL_SECOND and
        /// CENTIPOISE.
        /// </summary>
        public static Unit MILLINEWTON_SECOND_PER_METRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLINEWTON_SECOND_PER_METRE_SQUARED");
            }
        }

        /// <summary>
        /// MILLION_GALLON is a stored key; ONE_PER_MILLION_GALLON is separate.
        /// </summary>
        public static Unit MILLION_GALLON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLION_GALLON");
            }
        }

        /// <summary>
        /// Imperial million-gallon-per-day key.
        /// </summary>
        public static Unit MILLION_GALLON_IMPERIAL_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLION_GALLON_IMPERIAL_PER_DAY");
            }
        }

        /// <summary>
        /// Million-gallon-per-day key without IMPERIAL.
        /// </summary>
        public static Unit MILLION_GALLON_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLION_GALLON_PER_DAY");
            }
        }

        /// <summary>
        /// MILLION_LITRE is a stored key.
        /// </summary>
        public static Unit MILLION_LITRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLION_LITRE");
            }
        }

        /// <summary>
        /// Million-litre-per-day key, distinct from MEGA_LITRE_PER_DAY above.
        /// </summary>
        public static Unit MILLION_LITRE_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLION_LITRE_PER_DAY");
            }
        }

        /// <summary>
        /// MILLISECOND is a stored key.
        /// </summary>
        public static Unit MILLISECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MILLISECOND");
            }
        }

        /// <summary>
        /// The time key MINUTE, distinct from ANGLE_MINUTE.
        /// </summary>
        public static Unit MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("MINUTE");
            }
        }

        /// <summary>
        /// NEWTON is a stored key.
        /// </summary>
        public static Unit NEWTON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("NEWTON");
            }
        }

        /// <summary>
        /// NEWTON_METRE is a single key.
        /// </summary>
        public static Unit NEWTON_METRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("NEWTON_METRE");
            }
        }

        /// <summary>
        /// Newton metre per radian; the per-degree form follows directly.
        /// </summary>
        public static Unit NEWTON_METRE_PER_RADIAN
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("NEWTON_METRE_PER_RADIAN");
            }
        }

        /// <summary>
        /// Newton metre per degree.
        /// </summary>
        public static Unit NEWTON_METRE_PER_DEGREE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("NEWTON_METRE_PER_DEGREE");
            }
        }

        /// <summary>
        /// Newton metre squared.
        /// </summary>
        public static Unit NEWTON_METRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("NEWTON_METRE_SQUARED");
            }
        }

        /// <summary>
        /// POUND_FORCE_PER_INCH is placed between newton keys; the order of properties here has no
        /// effect.
        /// </summary>
        public static Unit POUND_FORCE_PER_INCH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_FORCE_PER_INCH");
            }
        }

        /// <summary>
        /// Newton-per-metre key.
        /// </summary>
        public static Unit NEWTON_PER_METRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("NEWTON_PER_METRE");
            }
        }

        /// <summary>
        /// Newton-per-square-metre key, separate from PASCAL.
        /// </summary>
        public static Unit NEWTON_PER_METRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("NEWTON_PER_METRE_SQUARED");
            }
        }

        /// <summary>
        /// Newton-per-millimetre key.
        /// </summary>
        public static Unit NEWTON_PER_MILLIMETRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("NEWTON_PER_MILLIMETRE");
            }
        }

        /// <summary>
        /// Newton per square millimetre.
        /// </summary>
        public static Unit NEWTON_PER_MILLIMETRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("NEWTON_PER_MILLIMETRE_SQUARED");
            }
        }

        /// <summary>
        /// Newton-per-radian key.
        /// </summary>
        public static Unit NEWTON_PER_RADIAN
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("NEWTON_PER_RADIAN");
            }
        }

        /// <summary>
        /// NONE is looked up like any other key; this class gives it no special meaning and does
        /// not return null for it itself.
        /// </summary>
        public static Unit NONE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("NONE");
            }
        }

        /// <summary>
        /// ONE_OVER_SLOPE uses OVER, unlike the ONE_PER keys that follow.
        /// </summary>
        public static Unit ONE_OVER_SLOPE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_OVER_SLOPE");
            }
        }

        /// <summary>
        /// ONE_PER keys are inverse units, each fetched by its own name rather than by inverting a
        /// base unit in code.
        /// </summary>
        public static Unit ONE_PER_METRE_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_METRE_CUBED");
            }
        }

        /// <summary>
        /// Inverse acre-foot key.
        /// </summary>
        public static Unit ONE_PER_ACRE_FOOT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_ACRE_FOOT");
            }
        }

        /// <summary>
        /// Inverse acre-inch key.
        /// </summary>
        public static Unit ONE_PER_ACRE_INCH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_ACRE_INCH");
            }
        }

        /// <summary>
        /// Inverse pascal key.
        /// </summary>
        public static Unit ONE_PER_PASCAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_PASCAL");
            }
        }

        /// <summary>
        /// Inverse bar key.
        /// </summary>
        public static Unit ONE_PER_BAR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_BAR");
            }
        }

        /// <summary>
        /// Inverse megajoule key.
        /// </summary>
        public static Unit ONE_PER_MEGAJOULE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_MEGAJOULE");
            }
        }

        /// <summary>
        /// Inverse BTU key.
        /// </summary>
        public static Unit ONE_PER_BTU
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_BTU");
            }
        }

        /// <summary>
        /// Inverse cubic centimetre key.
        /// </summary>
        public static Unit ONE_PER_CENTIMETRE_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_CENTIMETRE_CUBED");
            }
        }

        /// <summary>
        /// Inverse day key.
        /// </summary>
        public static Unit ONE_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_DAY");
            }
        }

        /// <summary>
        /// Inverse metre key.
        /// </summary>
        public static Unit ONE_PER_METRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_METRE");
            }
        }

        /// <summary>
        /// Inverse foot key.
        /// </summary>
        public static Unit ONE_PER_FOOT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_FOOT");
            }
        }

        /// <summary>
        /// Inverse cubic foot key.
        /// </summary>
        public static Unit ONE_PER_FOOT_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_FOOT_CUBED");
            }
        }

        /// <summary>
        /// Inverse square metre key.
        /// </summary>
        public static Unit ONE_PER_METRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_METRE_SQUARED");
            }
        }

        /// <summary>
        /// Inverse square foot key.
        /// </summary>
        public static Unit ONE_PER_FOOT_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_FOOT_SQUARED");
            }
        }

        /// <summary>
        /// Inverse gallon key; ONE_PER_IMPERIAL_GALLON is separate.
        /// </summary>
        public static Unit ONE_PER_GALLON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_GALLON");
            }
        }

        /// <summary>
        /// Inverse kilowatt key.
        /// </summary>
        public static Unit ONE_PER_KILOWATT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_KILOWATT");
            }
        }

        /// <summary>
        /// Inverse horsepower key.
        /// </summary>
        public static Unit ONE_PER_HORSEPOWER
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_HORSEPOWER");
            }
        }

        /// <summary>
        /// Inverse hour key.
        /// </summary>
        public static Unit ONE_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_HOUR");
            }
        }

        /// <summary>
        /// The key is worded IMPERIAL_GALLON, while the gallon keys above put IMPERIAL after
        /// GALLON. Copy the exact order when editing.
        /// </summary>
        public static Unit ONE_PER_IMPERIAL_GALLON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_IMPERIAL_GALLON");
            }
        }

        /// <summary>
        /// Inverse cubic inch key.
        /// </summary>
        public static Unit ONE_PER_INCH_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_INCH_CUBED");
            }
        }

        /// <summary>
        /// Inverse kilometre key.
        /// </summary>
        public static Unit ONE_PER_KILOMETRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_KILOMETRE");
            }
        }

        /// <summary>
        /// Inverse kilowatt-hour key.
        /// </summary>
        public static Unit ONE_PER_KILOWATT_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_KILOWATT_HOUR");
            }
        }

        /// <summary>
        /// Inverse litre key.
        /// </summary>
        public static Unit ONE_PER_LITRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_LITRE");
            }
        }

        /// <summary>
        /// Inverse mile key.
        /// </summary>
        public static Unit ONE_PER_MILE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_MILE");
            }
        }

        /// <summary>
        /// Inverse millimetre key.
        /// </summary>
        public static Unit ONE_PER_MILLIMETRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_MILLIMETRE");
            }
        }

        /// <summary>
        /// Inverse million-gallon key.
        /// </summary>
        public static Unit ONE_PER_MILLION_GALLON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_MILLION_GALLON");
            }
        }

        /// <summary>
        /// Inverse million-litre key.
        /// </summary>
        public static Unit ONE_PER_MILLION_LITRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_MILLION_LITRE");
            }
        }

        /// <summary>
        /// Inverse minute key.
        /// </summary>
        public static Unit ONE_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_MINUTE");
            }
        }

        /// <summary>
        /// Inverse tonne key; no TONNE property appears in this class, only this inverse.
        /// </summary>
        public static Unit ONE_PER_TONNE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_TONNE");
            }
        }

        /// <summary>
        /// Inverse short-ton key.
        /// </summary>
        public static Unit ONE_PER_SHORT_TON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_SHORT_TON");
            }
        }

        /// <summary>
        /// Inverse thousand-foot key, with the number in words, unlike FOOT_PER_1000_FOOT.
        /// </summary>
        public static Unit ONE_PER_THOUSAND_FOOT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_THOUSAND_FOOT");
            }
        }

        /// <summary>
        /// Inverse thousand-gallon key.
        /// </summary>
        public static Unit ONE_PER_THOUSAND_GALLON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_THOUSAND_GALLON");
            }
        }

        /// <summary>
        /// Inverse thousand-litre key.
        /// </summary>
        public static Unit ONE_PER_THOUSAND_LITRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_THOUSAND_LITRE");
            }
        }

        /// <summary>
        /// Inverse cubic yard key.
        /// </summary>
        public static Unit ONE_PER_YARD_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_YARD_CUBED");
            }
        }

        /// <summary>
        /// Inverse year key.
        /// </summary>
        public static Unit ONE_PER_YEAR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("ONE_PER_YEAR");
            }
        }

        /// <summary>
        /// PARTS_PER_MILLION and PARTS_PER_BILLION are separate keys.
        /// </summary>
        public static Unit PARTS_PER_MILLION
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("PARTS_PER_MILLION");
            }
        }

        /// <summary>
        /// Parts-per-billion key.
        /// </summary>
        public static Unit PARTS_PER_BILLION
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("PARTS_PER_BILLION");
            }
        }

        /// <summary>
        /// PASCAL is a stored key, separate from NEWTON_PER_METRE_SQUARED.
        /// </summary>
        public static Unit PASCAL
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("PASCAL");
            }
        }

        /// <summary>
        /// PASSENGER is a headcount key.
        /// </summary>
        public static Unit PASSENGER
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("PASSENGER");
            }
        }

        /// <summary>
        /// PERCENT_PERCENT, PERCENT_SLOPE and UNITLESS_PERCENT are three different keys, and
        /// swapping one for another compiles without complaint.
        /// </summary>
        public static Unit PERCENT_PERCENT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("PERCENT_PERCENT");
            }
        }

        /// <summary>
        /// Slope percentage key, distinct from PERCENT_PERCENT.
        /// </summary>
        public static Unit PERCENT_SLOPE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("PERCENT_SLOPE");
            }
        }

        /// <summary>
        /// Population-density key per square metre.
        /// </summary>
        public static Unit PERSON_PER_METRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("PERSON_PER_METRE_SQUARED");
            }
        }

        /// <summary>
        /// Person-per-acre key.
        /// </summary>
        public static Unit PERSON_PER_ACRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("PERSON_PER_ACRE");
            }
        }

        /// <summary>
        /// Person-per-square-foot key.
        /// </summary>
        public static Unit PERSON_PER_FOOT_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("PERSON_PER_FOOT_SQUARED");
            }
        }

        /// <summary>
        /// Person-per-hectare key.
        /// </summary>
        public static Unit PERSON_PER_HECTARE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("PERSON_PER_HECTARE");
            }
        }

        /// <summary>
        /// Person per square kilometre.
        /// </summary>
        public static Unit PERSON_PER_KILOMETRE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("PERSON_PER_KILOMETRE_SQUARED");
            }
        }

        /// <summary>
        /// Person per square mile.
        /// </summary>
        public static Unit PERSON_PER_MILE_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("PERSON_PER_MILE_SQUARED");
            }
        }

        /// <summary>
        /// POUND is a mass-style key, distinct from POUND_FORCE.
        /// </summary>
        public static Unit POUND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND");
            }
        }

        /// <summary>
        /// POUND_FOOT is a single key.
        /// </summary>
        public static Unit POUND_FOOT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_FOOT");
            }
        }

        /// <summary>
        /// Pound-force per cubic foot.
        /// </summary>
        public static Unit POUND_FORCE_PER_FOOT_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_FORCE_PER_FOOT_CUBED");
            }
        }

        /// <summary>
        /// Pound-force per square foot.
        /// </summary>
        public static Unit POUND_FORCE_PER_FOOT_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_FORCE_PER_FOOT_SQUARED");
            }
        }

        /// <summary>
        /// POUND_FORCE_PER_INCH_SQUARED has a GAUGE counterpart directly below.
        /// </summary>
        public static Unit POUND_FORCE_PER_INCH_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_FORCE_PER_INCH_SQUARED");
            }
        }

        /// <summary>
        /// Gauge form, looked up separately.
        /// </summary>
        public static Unit POUND_FORCE_PER_INCH_SQUARED_GAUGE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_FORCE_PER_INCH_SQUARED_GAUGE");
            }
        }

        /// <summary>
        /// Pressure-per-length key in pound-force per square inch per foot.
        /// </summary>
        public static Unit POUND_FORCE_PER_INCH_SQUARED_PER_FOOT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_FORCE_PER_INCH_SQUARED_PER_FOOT");
            }
        }

        /// <summary>
        /// This key uses POUND_MASS, while several neighbours use POUND alone, so the two spellings
        /// are different keys.
        /// </summary>
        public static Unit POUND_MASS_PER_FOOT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_MASS_PER_FOOT");
            }
        }

        /// <summary>
        /// Pound-mass per square foot.
        /// </summary>
        public static Unit POUND_MASS_PER_FOOT_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_MASS_PER_FOOT_SQUARED");
            }
        }

        /// <summary>
        /// Pound-mass per square inch.
        /// </summary>
        public static Unit POUND_MASS_PER_INCH_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_MASS_PER_INCH_SQUARED");
            }
        }

        /// <summary>
        /// Pound-mole per cubic foot.
        /// </summary>
        public static Unit POUND_MOLE_PER_FOOT_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_MOLE_PER_FOOT_CUBED");
            }
        }

        /// <summary>
        /// Pound-per-day key.
        /// </summary>
        public static Unit POUND_PER_DAY
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_PER_DAY");
            }
        }

        /// <summary>
        /// Pound per cubic foot, separate from POUND_FORCE_PER_FOOT_CUBED.
        /// </summary>
        public static Unit POUND_PER_FOOT_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_PER_FOOT_CUBED");
            }
        }

        /// <summary>
        /// Pound-per-gallon key.
        /// </summary>
        public static Unit POUND_PER_GALLON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_PER_GALLON");
            }
        }

        /// <summary>
        /// Pound-per-hour key.
        /// </summary>
        public static Unit POUND_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_PER_HOUR");
            }
        }

        /// <summary>
        /// Pound per imperial gallon.
        /// </summary>
        public static Unit POUND_PER_IMPERIAL_GALLON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_PER_IMPERIAL_GALLON");
            }
        }

        /// <summary>
        /// Pound per cubic inch.
        /// </summary>
        public static Unit POUND_PER_INCH_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_PER_INCH_CUBED");
            }
        }

        /// <summary>
        /// Pound per million gallon.
        /// </summary>
        public static Unit POUND_PER_MILLION_GALLON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_PER_MILLION_GALLON");
            }
        }

        /// <summary>
        /// Pound-per-minute key.
        /// </summary>
        public static Unit POUND_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_PER_MINUTE");
            }
        }

        /// <summary>
        /// Pound-per-second key.
        /// </summary>
        public static Unit POUND_PER_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("POUND_PER_SECOND");
            }
        }

        /// <summary>
        /// Radian-per-hour key; RADIAN_PER_SECOND sits far above.
        /// </summary>
        public static Unit RADIAN_PER_HOUR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("RADIAN_PER_HOUR");
            }
        }

        /// <summary>
        /// Radian-per-minute key.
        /// </summary>
        public static Unit RADIAN_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("RADIAN_PER_MINUTE");
            }
        }

        /// <summary>
        /// RECIPROCAL keys use that word rather than ONE_PER. Each is fetched by its own name.
        /// </summary>
        public static Unit RECIPROCAL_DELTA_DEGREE_KELVIN
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("RECIPROCAL_DELTA_DEGREE_KELVIN");
            }
        }

        /// <summary>
        /// Reciprocal Celsius difference key.
        /// </summary>
        public static Unit RECIPROCAL_DELTA_DEGREE_CELSIUS
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("RECIPROCAL_DELTA_DEGREE_CELSIUS");
            }
        }

        /// <summary>
        /// Reciprocal Fahrenheit difference key.
        /// </summary>
        public static Unit RECIPROCAL_DELTA_DEGREE_FAHRENHEIT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("RECIPROCAL_DELTA_DEGREE_FAHRENHEIT");
            }
        }

        /// <summary>
        /// Reciprocal Rankine difference key.
        /// </summary>
        public static Unit RECIPROCAL_DELTA_DEGREE_RANKINE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("RECIPROCAL_DELTA_DEGREE_RANKINE");
            }
        }

        /// <summary>
        /// RESIDENT is a headcount key.
        /// </summary>
        public static Unit RESIDENT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("RESIDENT");
            }
        }

        /// <summary>
        /// REVOLUTION is an angle key.
        /// </summary>
        public static Unit REVOLUTION
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("REVOLUTION");
            }
        }

        /// <summary>
        /// Revolution-per-minute key, distinct from CYCLE_PER_MINUTE.
        /// </summary>
        public static Unit REVOLUTION_PER_MINUTE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("REVOLUTION_PER_MINUTE");
            }
        }

        /// <summary>
        /// The time key SECOND, distinct from ANGLE_SECOND.
        /// </summary>
        public static Unit SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("SECOND");
            }
        }

        /// <summary>
        /// SHORT_TON is a mass key; its force form follows.
        /// </summary>
        public static Unit SHORT_TON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("SHORT_TON");
            }
        }

        /// <summary>
        /// Force form of SHORT_TON.
        /// </summary>
        public static Unit SHORT_TON_FORCE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("SHORT_TON_FORCE");
            }
        }

        /// <summary>
        /// Short ton per cubic foot.
        /// </summary>
        public static Unit SHORT_TON_PER_FOOT_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("SHORT_TON_PER_FOOT_CUBED");
            }
        }

        /// <summary>
        /// The US and SI side-weir keys are separate. This class does not derive one from the
        /// other.
        /// </summary>
        public static Unit SIDE_WEIR_COEFFICIENT_US
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("SIDE_WEIR_COEFFICIENT_US");
            }
        }

        /// <summary>
        /// SI variant of the side-weir key.
        /// </summary>
        public static Unit SIDE_WEIR_COEFFICIENT_SI
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("SIDE_WEIR_COEFFICIENT_SI");
            }
        }

        /// <summary>
        /// Slug per cubic foot.
        /// </summary>
        public static Unit SLUG_PER_FOOT_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("SLUG_PER_FOOT_CUBED");
            }
        }

        /// <summary>
        /// STOKE is a stored key.
        /// </summary>
        public static Unit STOKE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("STOKE");
            }
        }

        /// <summary>
        /// STUDENT is a headcount key.
        /// </summary>
        public static Unit STUDENT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("STUDENT");
            }
        }

        /// <summary>
        /// THOUSAND_CAPITA is separate from CAPITA and HUNDRED_CAPITA.
        /// </summary>
        public static Unit THOUSAND_CAPITA
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("THOUSAND_CAPITA");
            }
        }

        /// <summary>
        /// Thousand-square-foot key.
        /// </summary>
        public static Unit THOUSAND_FOOT_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("THOUSAND_FOOT_SQUARED");
            }
        }

        /// <summary>
        /// Thousand-gallon key.
        /// </summary>
        public static Unit THOUSAND_GALLON
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("THOUSAND_GALLON");
            }
        }

        /// <summary>
        /// Thousand-litre key.
        /// </summary>
        public static Unit THOUSAND_LITRE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("THOUSAND_LITRE");
            }
        }

        /// <summary>
        /// TORR is a stored pressure key.
        /// </summary>
        public static Unit TORR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("TORR");
            }
        }

        /// <summary>
        /// UNITLESS_PERCENT is separate from PERCENT_PERCENT and PERCENT_SLOPE.
        /// </summary>
        public static Unit UNITLESS_PERCENT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("UNITLESS_PERCENT");
            }
        }

        /// <summary>
        /// UNITLESS_UNIT is separate from NONE.
        /// </summary>
        public static Unit UNITLESS_UNIT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("UNITLESS_UNIT");
            }
        }

        /// <summary>
        /// UOR is fetched by its literal name like every other key.
        /// </summary>
        public static Unit UOR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("UOR");
            }
        }

        /// <summary>
        /// UOR_CUBED is its own key, not UOR raised to a power in code.
        /// </summary>
        public static Unit UOR_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("UOR_CUBED");
            }
        }

        /// <summary>
        /// UOR_SQUARED is its own key.
        /// </summary>
        public static Unit UOR_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("UOR_SQUARED");
            }
        }

        /// <summary>
        /// Counterpart to FOOT with a different key.
        /// </summary>
        public static Unit US_SURVEY_FOOT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("US_SURVEY_FOOT");
            }
        }

        /// <summary>
        /// Counterpart to INCH with a different key.
        /// </summary>
        public static Unit US_SURVEY_INCH
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("US_SURVEY_INCH");
            }
        }

        /// <summary>
        /// Counterpart to MILE with a different key.
        /// </summary>
        public static Unit US_SURVEY_MILE
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("US_SURVEY_MILE");
            }
        }

        /// <summary>
        /// VOLT is a stored key.
        /// </summary>
        public static Unit VOLT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("VOLT");
            }
        }

        /// <summary>
        /// WATT is a stored key.
        /// </summary>
        public static Unit WATT
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("WATT");
            }
        }

        /// <summary>
        /// Watt per Kelvin difference.
        /// </summary>
        public static Unit WATT_PER_DELTA_DEGREE_KELVIN
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("WATT_PER_DELTA_DEGREE_KELVIN");
            }
        }

        /// <summary>
        /// Celsius-worded thermal-conductivity key, without DELTA, like its Kelvin counterpart near
        /// the top.
        /// </summary>
        public static Unit WATT_PER_METRE_PER_DEGREE_CELSIUS
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("WATT_PER_METRE_PER_DEGREE_CELSIUS");
            }
        }

        /// <summary>
        /// Celsius heat-transfer key, with DELTA, like its Kelvin counterpart near the top.
        /// </summary>
        public static Unit WATT_PER_METRE_SQUARED_PER_DELTA_DEGREE_CELSIUS
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("WATT_PER_METRE_SQUARED_PER_DELTA_DEGREE_CELSIUS");
            }
        }

        /// <summary>
        /// WATT_SECOND is separate from JOULE.
        /// </summary>
        public static Unit WATT_SECOND
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("WATT_SECOND");
            }
        }

        /// <summary>
        /// The US weir key, separate from SIDE_WEIR_COEFFICIENT_US.
        /// </summary>
        public static Unit WEIR_COEFFICIENT_US
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("WEIR_COEFFICIENT_US");
            }
        }

        /// <summary>
        /// The SI weir key.
        /// </summary>
        public static Unit WEIR_COEFFICIENT_SI
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("WEIR_COEFFICIENT_SI");
            }
        }

        /// <summary>
        /// YARD is a stored key.
        /// </summary>
        public static Unit YARD
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("YARD");
            }
        }

        /// <summary>
        /// YARD_CUBED has an inverse entry, ONE_PER_YARD_CUBED.
        /// </summary>
        public static Unit YARD_CUBED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("YARD_CUBED");
            }
        }

        /// <summary>
        /// YARD_SQUARED is a stored key.
        /// </summary>
        public static Unit YARD_SQUARED
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("YARD_SQUARED");
            }
        }

        /// <summary>
        /// YEAR is the last entry. A new property can go anywhere in the class, since no getter
        /// depends on another or on its position.
        /// </summary>
        public static Unit YEAR
        {
            get 
            {
                return LibraryUnits.Current.GetUnit("YEAR");
            }
        }
        
    }
}
