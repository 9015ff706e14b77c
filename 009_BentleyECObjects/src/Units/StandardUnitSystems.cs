/*
 * Registers four named unit systems with a units library and exposes each one as a property that
 * looks it up by the same name constant. The properties read from UnitsLibrary.Current, not from
 * the library passed to Initialize, so they find these systems only after Initialize has run
 * against that current library.
 */
namespace Bentley.ECObjects.Units
    {
    public static class StandardUnitSystems
        {
        private const string s_none = "none";
        private const string s_si = "si";
        private const string s_usCustomary = "usCustomary";
        private const string s_both = "both";

        public static void Initialize (UnitsLibrary unitLibrary)
            {
            unitLibrary.AddUnitSystems (InitialUnitSystems ());
            }

        public static UnitSystem None
            {
            get { return UnitsLibrary.Current.GetUnitSystem (s_none); }
            }

        public static UnitSystem Si
            {
            get { return UnitsLibrary.Current.GetUnitSystem (s_si); }
            }

        public static UnitSystem UsCustomary
            {
            get { return UnitsLibrary.Current.GetUnitSystem (s_usCustomary); }
            }

        public static UnitSystem Both
            {
            get { return UnitsLibrary.Current.GetUnitSystem (s_both); }
            }

        /// <summary>
        /// Builds new instances on every call, so each Initialize call hands fresh objects to
        /// AddUnitSystems.
        /// </summary>
        private static UnitSystem[] InitialUnitSystems ()
            {
            return new UnitSystem[]
                {
                    new UnitSystem (s_none),
                    new UnitSystem (s_si),
                    new UnitSystem (s_usCustomary),
                    new UnitSystem (s_both)
                };
            }
        }
    }
