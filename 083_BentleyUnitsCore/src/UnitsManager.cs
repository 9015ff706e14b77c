using System.Collections.Generic;

using Bentley.Exceptions;


namespace Bentley.Units.Core
    {
    /// <summary>
    /// Base class for a manager that supplies the default unit, the allowable units and the unit system
    /// for a <see cref="Bentley.Units.Core.KindOfQuantity"/>.
    /// </summary>
    public abstract class UnitsManager
        {
        /// <summary>
        /// given the of kindofquantity,gets unit in default unit system of the kindofquantity
        /// </summary>
        /// <param name="kindOfQuantityName">The name of the <see cref="Bentley.Units.Core.KindOfQuantity"/> for which the defaut <see cref="Bentley.Units.Core.Unit"/> is sought</param>
        public abstract Unit GetUnit (string kindOfQuantityName);

        /// <summary>
        /// given the name of kind of quantity returns  colleciton of all units possible in the given kind of quantity
        /// </summary>
        /// <param name="kindOfQuantityName">The name of the <see cref="Bentley.Units.Core.KindOfQuantity"/> for which the allowable <see cref="Bentley.Units.Core.Unit"/> are sought</param>
        public abstract List<Unit> GetAllowableUnits(string kindOfQuantityName);

        /// <summary>
        /// Gets the unit system of manager, that depends on selected UnitSystem
        /// </summary>
        public abstract UnitSystem GetUnitSystem();

        /// <summary>
        /// queries the unit manager for kind of quantity,gets unit system of manager in which the kind of quantity exist
        /// </summary>
        /// <param name="kindOfQuantityName">The name of the <see cref="Bentley.Units.Core.KindOfQuantity"/> for which the the <see cref="Bentley.Units.Core.UnitSystem"/> is sought</param>
        public abstract UnitSystem  GetUnitSystem(string kindOfQuantityName);
        }
    }
