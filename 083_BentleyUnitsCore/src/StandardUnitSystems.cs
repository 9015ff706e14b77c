/*
 * Registers four standard unit systems with a unit manager and returns them by position.
 * Initialize passes a new array in the order none, si, usCustomary, both to the given manager's
 * AddUnitSystems. Each accessor casts a private enum value to int and asks LibraryUnits.Current
 * for the system at that index. So the accessors find these systems only if Initialize ran on the
 * manager that is Current and the systems sit at indices 0 to 3.
 */
namespace Bentley.Units.Core
    {
    public static class StandardUnitSystems
        {
        public static void Initialize(LibraryUnits amanager)
            {
            amanager.AddUnitSystems(InitialUnitSystems());
            }

        public static UnitSystem None 
            {
            get
                {
                return LibraryUnits.Current.UnitSystemAt((int)UnitSystemIndex.None);
                }
            }

        public static UnitSystem Si 
            {
            get
                {
                return LibraryUnits.Current.UnitSystemAt((int)UnitSystemIndex.Si);
                }
            }

        public static UnitSystem UsCustomary 
            {
            get
                {
                return LibraryUnits.Current.UnitSystemAt((int)UnitSystemIndex.UsCustomary);
                }
            }
        public static UnitSystem Both 
            {
            get
                {
                return LibraryUnits.Current.UnitSystemAt((int)UnitSystemIndex.Both);
                }
            }

        /// <summary>
        /// The enum order is the index contract. For example, UsCustomary casts to 2, which must be
        /// the third array entry, "usCustomary".
        /// </summary>
        private enum UnitSystemIndex
            {
            None,
            Si,
            UsCustomary,
            Both
            }

        private static UnitSystem[] InitialUnitSystems()
            {
            UnitSystem[] unitSystems =
	            {
                new UnitSystem("none"), 
                new UnitSystem("si"),
                new UnitSystem("usCustomary"),
                new UnitSystem("both")
	            };
            return unitSystems;
            }
        }
    }
