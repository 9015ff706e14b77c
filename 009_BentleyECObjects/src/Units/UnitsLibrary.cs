using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Units
    {
    /// <summary>
    /// Holds a list of <see cref="Unit"/>s, <see cref="UnitSystem"/>s, and other constructs associated with units.
    /// The UnitsLibrary is a singleton that is accessed through the <see cref="Current"/> property. Call <see cref="Reset"/> when
    /// you want to force the library to reload the next time it's accessed.
    /// </summary>
    public class UnitsLibrary
        {
        private static object syncRoot = new Object();
        private static UnitsLibrary CurrentManager = null;
        private static volatile bool s_initialized = false;
        private Dictionary<string, Dimension> m_dimensions;
        private Dictionary<string, Unit> m_units;
        private Dictionary<string, UnitSystem> m_unitSystems;
        private Dictionary<string, KindOfQuantity> m_kindOfQuantities;

        private IECSchema m_unitsSchema = null;
        private IECSchema m_dimensionSchema = null;
        private IECSchema m_kindOfQuantitySchema = null;
        /// <summary>
        /// The versioned names are passed to LocateSchema with Latest matching during
        /// initialization and in the lazy getters.
        /// </summary>
        private static string s_koqSchemaName = "KindOfQuantity_Schema.01.01";
        private static string s_dimensionSchemaName = "Dimension_Schema.01.00";
        private static string s_unitSchemaName = "Units_Schema.01.00";


        /// <summary>
        /// Gets the current <see cref="UnitsLibrary"/>, creating and initializing it on first access.
        /// </summary>
        public static UnitsLibrary Current
            {
            get
                {

                // The outer check skips the lock once the library is fully initialized. The inner check handles
                // a thread that waited on the lock while another thread was creating the instance.
                if (!s_initialized)
                    {
                    lock (syncRoot)
                        {
                        if (CurrentManager == null)
                            {
                            // Each Add method needs its dictionary, and that dictionary is created
                            // only in the matching Initialize method. Anything that adds to a
                            // collection must therefore run after that collection's Initialize
                            // step. Unit systems are set up first, then dimensions, units and
                            // kinds of quantity.
                            CurrentManager = new UnitsLibrary();
                            try
                                {
                                CurrentManager.InitializeUnitSystems();
                                CurrentManager.InitializeDimensions();
                                CurrentManager.InitializeUnits();
                                CurrentManager.InitializeKindOfQuantity();
                                }
                            catch
                                {
                                CurrentManager = null;
                                throw;
                                }
                            s_initialized = true;
                            }
                        }
                    }

                return CurrentManager;
                }
            }

        /// <summary>
        /// Releases the current library, so it will be reinitialized the next time it is accessed.
        /// </summary>
        public static void Reset()
            {
            if (CurrentManager != null)
                {
                lock (syncRoot)
                    {
                    if (CurrentManager != null)
                        {
                        // The caches are emptied before the instance is dropped. Code that still
                        // holds the old instance then sees empty collections rather than stale
                        // entries.
                        CurrentManager.ClearCaches();
                        s_initialized = false;
                        CurrentManager = null;
                        }
                    }
                }
            }

        /// <summary>
        /// Clears the loaded units, unit systems, dimensions etc without reinitializing the library.
        /// </summary>
        public static void ClearLibrary()
        {
            // The instance is kept. Its dictionaries stay usable, so items can be added again, but
            // lookups return null until they are.
            lock (syncRoot)
            {
                if (CurrentManager != null)
                {
                    CurrentManager.ClearCaches();
                }
            }
        }


        /// <summary>
        /// Unit systems come from no schema, so only their dictionary is emptied. The three schema
        /// references are set to null so that the lazy getters locate the schemas again on their
        /// next access.
        /// </summary>
        private void ClearCaches()
            {
            m_dimensions.Clear();
            StandardDimensionSchema = null;
            m_units.Clear();
            StandardUnitSchema = null;
            m_unitSystems.Clear();

            m_kindOfQuantities.Clear();
            StandardKindOfQuantitySchema = null;
            }

        private UnitsLibrary ()
            {
            // These policies are registered each time a library is constructed, so they are
            // registered again after every Reset.
            UnitSpecificationInconsistentExceptionPolicy inconsistentUnitSpecPolicy = new UnitSpecificationInconsistentExceptionPolicy();
            ExceptionPolicyConfiguration.AddHandlingPolicy(UnitSpecificationInconsistentExceptionPolicy.PolicyName, inconsistentUnitSpecPolicy);

            UnitsComponentDoesNotExistExceptionPolicy componentDoesNotExistPolicy = new UnitsComponentDoesNotExistExceptionPolicy();
            ExceptionPolicyConfiguration.AddHandlingPolicy(UnitsComponentDoesNotExistExceptionPolicy.PolicyName, componentDoesNotExistPolicy);
            }

        /// <summary>
        /// Creates the <see cref="Schema.Dimension"/> instances during initialization. 
        /// </summary>
        private void InitializeDimensions()
            {
            m_dimensions = new Dictionary<string, Dimension>();
            // The schema is located by name with the latest matching version. If it is missing,
            // initialization stops with an exception.
            StandardDimensionSchema = ECObjects.LocateSchema(s_dimensionSchemaName, SchemaMatchType.Latest, null, null);
            if (StandardDimensionSchema == null)
                {
                throw ThrowingPolicy.Apply(new EnvironmentalException("Unit Initialization failed because the schema {0} could not be found.", s_dimensionSchemaName));
                }

            // A duplicate name among the loaded definitions makes AddDimension throw, which aborts
            // initialization.
            this.AddDimensions(UnitInitialization.LoadDimensionDefinitions(StandardDimensionSchema).Values);
            }

        /// <summary>
        /// Creates the <see cref="Schema.Unit"/> instances during initialization. 
        /// </summary>
        private void InitializeUnits()
            {
            m_units = new Dictionary<string, Unit>();
            StandardUnitSchema = ECObjects.LocateSchema(s_unitSchemaName, SchemaMatchType.Latest, null, null);

            if (StandardUnitSchema == null)
                {
                throw ThrowingPolicy.Apply(new EnvironmentalException("Unit Initialization failed because the schema {0} could not be found.", s_unitSchemaName));
                }
                        
            // A duplicate name among the loaded definitions makes AddUnit throw, which aborts
            // initialization.
            this.AddUnits(UnitInitialization.LoadUnitDefinitions(StandardUnitSchema).Values);
            }

        /// <summary>
        /// Creates the <see cref="UnitSystem"/> instances during initialization. 
        /// </summary>
        private void InitializeUnitSystems()
            {
            m_unitSystems = new Dictionary<string, UnitSystem>();
            // This step fills m_unitSystems through the library passed in, so the dictionary must
            // exist before the call.
            StandardUnitSystems.Initialize(this);
            }

        /// <summary>
        /// Creates the <see cref="KindOfQuantity"/> instances during initialization. 
        /// </summary>
        private void InitializeKindOfQuantity()
            {
            m_kindOfQuantities = new Dictionary<string, KindOfQuantity>();
            StandardKindOfQuantitySchema = ECObjects.LocateSchema(s_koqSchemaName, SchemaMatchType.Latest, null, null);

            if (StandardKindOfQuantitySchema == null)
                {
                throw ThrowingPolicy.Apply(new EnvironmentalException("Unit Initialization failed because the schema {0} could not be found.", s_koqSchemaName));
                }

            // A duplicate name among the loaded definitions makes AddKindOfQuantity throw, which
            // aborts initialization.
            this.AddKindOfQuantities(UnitInitialization.LoadKindOfQuantityDefinitions(StandardKindOfQuantitySchema).Values);
            }

        #region Dimensions
        /// <summary>
        /// Adds the specified <see cref="Dimension"/> to our internal Dimensions; a duplicate name is rejected.
        /// </summary>
        /// <param name="dimension"><see cref="Dimension"/> to add</param>
        public void AddDimension(Dimension dimension)
            {
            if (dimension == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("dimension", "Can not add a Null Dimension to the Library"));

            // Names are keys under the default string comparer, so they are case-sensitive.
            // "Length" and "LENGTH" are two different entries.
            if (m_dimensions.ContainsKey(dimension.Name))
                throw ThrowingPolicy.Apply(new ArgumentException(string.Format(CultureInfo.InvariantCulture, "A Dimension with the name '{0}' has already been added to the Library.", dimension.Name)));

            m_dimensions.Add(dimension.Name, dimension);
            }

        /// <summary>
        /// Adds the specified collection of <see cref="Dimension"/> instances to the Dimensions.
        /// </summary>
        /// <param name="dimensions">Collection of Dimensions to add.</param>
        public void AddDimensions(IEnumerable<Dimension> dimensions)
            {
            if (dimensions == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("dimensions"));

            // Adding stops at the first null or duplicate. Items added before it stay in the
            // library, and nothing is rolled back.
            foreach (Dimension dimension in dimensions)
                {
                AddDimension(dimension);
                }
            }
        #endregion Dimensions

        #region Units
        /// <summary>
        /// Adds the specified <see cref="Unit"/> to our internal Units; a duplicate name is rejected.
        /// </summary>
        /// <param name="unit"><see cref="Unit"/> to add</param>
        public void AddUnit(Unit unit)
            {
            if (unit == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("unit", "Can not add a Null Unit to the Library."));

            // Units are keyed by name alone, so two units with the same name cannot both exist
            // even if they differ otherwise.
            if (m_units.ContainsKey(unit.Name))
                throw ThrowingPolicy.Apply(new ArgumentException(string.Format(CultureInfo.InvariantCulture, "A Unit with the name '{0}' has already been added to the Library.", unit.Name)));
                
            m_units.Add(unit.Name, unit);
            }

        /// <summary>
        /// Adds the specified collection of <see cref="Unit"/> instances to the Units.
        /// </summary>
        /// <param name="units">Collection of <see cref="Unit"/> to add.</param>
        public void AddUnits(IEnumerable<Unit> units)
            {
            if (units == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("units"));

            // Adding stops at the first null or duplicate. Earlier units remain added.
            foreach (Unit unit in units)
                {
                AddUnit(unit);
                }
            }
        #endregion Units

        #region UnitSystems
        /// <summary>
        /// Adds the specified <see cref="UnitSystem"/> to the Library.
        /// </summary>
        /// <param name="unitSystem">The <see cref="UnitSystem"/> to add.</param>
        public void AddUnitSystem(UnitSystem unitSystem)
            {
            if (unitSystem == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitSystem"));

            // Unit system names are keyed case-sensitively, like the other collections.
            if (m_unitSystems.ContainsKey(unitSystem.Name))
                throw ThrowingPolicy.Apply(new ArgumentException(string.Format(CultureInfo.InvariantCulture, "A UnitSystem with the name '{0}' has already been added to the Library.", unitSystem.Name)));

            m_unitSystems.Add(unitSystem.Name, unitSystem);
            }

        /// <summary>
        /// Adds a set of <see cref="UnitSystem"/> to the Library.
        /// </summary>
        /// <param name="unitSystems">The set of <see cref="UnitSystem"/> instances to add.</param>
        public void AddUnitSystems(IEnumerable<UnitSystem> unitSystems)
            {
            if (unitSystems == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitSystems"));

            // Adding stops at the first null or duplicate. Earlier unit systems remain added.
            foreach (UnitSystem unitSystem in unitSystems)
                {
                AddUnitSystem(unitSystem);
                }
            }
        #endregion UnitSystems

        #region KindOfQuantities
        /// <summary>
        /// Adds the specified <see cref="KindOfQuantity"/> to the Library; a duplicate name is rejected.
        /// </summary>
        /// <param name="kindOfQuantity">The <see cref="KindOfQuantity"/> to add.</param>
        public void AddKindOfQuantity(KindOfQuantity kindOfQuantity)
        {
            if (kindOfQuantity == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("kindOfQuantity", "Can not add a Null KindOfQuantity to the Library."));

            // A repeated name throws instead of replacing the existing entry.
            if (m_kindOfQuantities.ContainsKey(kindOfQuantity.Name))
                throw ThrowingPolicy.Apply(new ArgumentException(string.Format(CultureInfo.InvariantCulture, "A KindOfQuantity with the name '{0}' has already been added to the Library.", kindOfQuantity.Name)));

            m_kindOfQuantities.Add(kindOfQuantity.Name, kindOfQuantity);
        }

        /// <summary>
        /// Adds a set of <see cref="KindOfQuantity"/> to the Library.
        /// </summary>
        /// <param name="kindOfQuantities">The set of <see cref="KindOfQuantity"/> instances to add.</param>
        public void AddKindOfQuantities(IEnumerable<KindOfQuantity> kindOfQuantities)
        {
            if (kindOfQuantities == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("kindOfQuantities"));

            // Adding stops at the first null or duplicate. Earlier entries remain added.
            foreach (KindOfQuantity kindOfQuantity in kindOfQuantities)
            {
                AddKindOfQuantity(kindOfQuantity);
            }
        }
        #endregion KindOfQuantities

        #region GetMethods
        /// <summary>
        /// Gets a <see cref="Schema.Dimension"/> with the specified name.  If no such <see cref="Schema.Dimension"/> exists, it returns null.
        /// </summary>
        /// <param name="dimensionName">The name of the <see cref="Schema.Dimension"/> sought.</param>
        public Dimension GetDimension(string dimensionName)
            {
            Dimension dim;
            // A null name makes TryGetValue throw ArgumentNullException. An unknown name leaves
            // dim at its default of null, which is returned after logging.
            if (!m_dimensions.TryGetValue(dimensionName, out dim))
                {
                LogMissingElement("Dimension", dimensionName);
                }

            return dim;
            }

        /// <summary>
        /// Gets a <see cref="Unit"/> with the specified name.  If no such <see cref="Unit"/> exists, it returns null.
        /// </summary>
        /// <param name="unitName">The name of the <see cref="Unit"/> sought.</param>
        public Unit GetUnit(string unitName)
            {
            Unit unit;
            // A null name throws from TryGetValue. An unknown name returns null after logging.
            if (!m_units.TryGetValue(unitName, out unit))
                {
                LogMissingElement("Unit", unitName);
                }

            return unit;
            }

        /// <summary>
        /// Gets a <see cref="UnitSystem"/> with the specified name. If no such <see cref="UnitSystem"/> exists, it returns null.
        /// </summary>
        /// <param name="unitSystemName">The name of the <see cref="UnitSystem"/> sought.</param>
        public UnitSystem GetUnitSystem(string unitSystemName)
            {
            UnitSystem unitSystem = null;
            // A null name throws from TryGetValue. An unknown name returns null after logging.
            if (!m_unitSystems.TryGetValue(unitSystemName, out unitSystem))
                {
                LogMissingElement("UnitSystem", unitSystemName);
                }

            return unitSystem;
            }

        /// <summary>
        /// Gets a <see cref="KindOfQuantity"/> with the specified name. If no such <see cref="KindOfQuantity"/> exists, it returns null.
        /// </summary>
        /// <param name="kindOfQuantityName">The name of the <see cref="KindOfQuantity"/> sought.</param>
        public KindOfQuantity GetKindOfQuantity(string kindOfQuantityName)
            {
            KindOfQuantity koq;
            // A null name throws from TryGetValue. An unknown name returns null after logging.
            if (!m_kindOfQuantities.TryGetValue(kindOfQuantityName, out koq))
                {
                LogMissingElement("KindOfQuantity", kindOfQuantityName);
                }

            return koq;
        }
        #endregion GetMethods

        #region Logging
        private static void LogMissingElement(string elementType, string elementName)
            {
            // A full stack trace is captured on every failed lookup so the log shows the caller.
            // Frequent misses therefore add noticeable cost.
            StackTrace trace = new StackTrace();
            string message = String.Format(CultureInfo.CurrentCulture, "The {0} '{1}' was not found in the library. \nStackTrace:\n{2}", elementType, elementName, trace.ToString());
            // A miss is logged at info level only. The caller still has to handle the null result.
            ECObjects.Logger.info(message);
            }
        #endregion Logging

        #region Properties

        /// <summary>
        /// Gets the Schema.KindOfQuantities defined in this Library.
        /// </summary>
        /// <value>
        /// The KindOfQuantities.
        /// </value>
        public IEnumerable<KindOfQuantity> KindOfQuantities
            {
            // This returns the live value collection, not a copy. Adding or clearing while a
            // caller enumerates it makes the enumeration throw InvalidOperationException.
            get { return m_kindOfQuantities.Values; }
            }

        /// <summary>
        /// Gets the Schema.Dimensions defined in this Library.
        /// </summary>
        /// <value>
        /// The Dimensions.
        /// </value>
        public IEnumerable<Dimension> Dimensions
            {
            // This is a live view of the dictionary values and reflects later adds and clears.
            get { return m_dimensions.Values; }
            }

        /// <summary>
        /// Gets the Units defined in this Library.
        /// </summary>
        /// <value>
        /// The Units are in this enumerable.
        /// </value>
        public IEnumerable<Unit> Units
            {
            // This is a live view of the dictionary values and reflects later adds and clears.
            get { return m_units.Values; }
            }




        /// <summary>
        /// Gets the schema that defines the standard ECXA units
        /// </summary>
        public IECSchema StandardUnitSchema
            {
            get
                {
                // After ClearCaches the reference is null, so the schema is located again here.
                // The result can still be null if the schema cannot be found.
                if (m_unitsSchema == null)
                    {
                    m_unitsSchema = ECObjects.LocateSchema(s_unitSchemaName, SchemaMatchType.Latest, null, null);
                    }
                return m_unitsSchema;
                }
            // This setter is private and is used only by initialization and ClearCaches.
            private set
                {
                m_unitsSchema = value;
                }

            }


        /// <summary>
        /// Gets the schema that defines the standard ECXA KindOfQuantities
        /// </summary>
        public IECSchema StandardKindOfQuantitySchema
            {
            get
                {
                // The schema is located lazily on first use after a clear. The result is null if
                // the schema cannot be found.
                if (m_kindOfQuantitySchema == null)
                    {
                    m_kindOfQuantitySchema = ECObjects.LocateSchema(s_koqSchemaName, SchemaMatchType.Latest, null, null);
                    }
                return m_kindOfQuantitySchema;
                }
            private set
                {
                m_kindOfQuantitySchema = value;
                }
            }

        /// <summary>
        /// Gets the schema that defines the standard ECXA dimensions
        /// </summary>
        public IECSchema StandardDimensionSchema
            {
            get
                {
                // The schema is located lazily on first use after a clear. The result is null if
                // the schema cannot be found.
                if (m_dimensionSchema == null)
                    {
                    m_dimensionSchema = ECObjects.LocateSchema(s_dimensionSchemaName, SchemaMatchType.Latest, null, null);
                    }
                return m_dimensionSchema;
                }
            private set
                {
                m_dimensionSchema = value;
                }
            }

        #endregion Properties
        }
    }
