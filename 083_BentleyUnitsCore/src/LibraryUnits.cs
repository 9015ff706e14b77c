#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;

using Bentley.Exceptions;
#endregion
namespace Bentley.Units.Core
    {
    /// <summary>
    /// Maintains a cache or database of unit elements. Unit have associations with other Unit and with Dimension, as well other associations.
    /// </summary>
    /// <remarks>
    /// This class is intended for loading once and then unloading at the end of a session. It is not meant as a constant data source.
    /// Dictionary members are not thread-safe.
    /// </remarks>    
    public class LibraryUnits
        {
        /// <summary>
        /// Accesses the singleton instance of LibraryUnits.        
        /// </summary>
        /// <returns>current instance of the singleton LibraryUnits</returns>
        public static LibraryUnits Current
            {
            // The outer check avoids taking the lock after creation; the inner check stops two
            // threads that both saw null from each building an instance.
            get
                {
                if (CurrentManager == null)
                    {
                    lock (syncRoot)
                        {
                        if (CurrentManager == null)
                            {
                            CurrentManager = new LibraryUnits();
                            }
                        }
                    }

                return CurrentManager;
                }
            }

        // Collections are not synchronized because the LibraryUnits class is not intended for adding, using or removing components
        // from multiple threads.
        // The static method that returns the Current LibraryUnits does use the syncRoot to prevent simultaneous access 
        // to that particular piece of logic.
        private LibraryUnits()
            {
            // Each call installs an empty dictionary; every Add and Get below assumes these are
            // non-null.
            InitializeDimensions();
            InitializeUnitSystems();
            InitializeUnits();
            InitializeKindOfQuantity();
            }

        /// <summary>
        /// Add a dimension to the collection
        /// </summary>
        /// <param name="adimension">Dimension to add</param>
        public void AddDimension(Dimension adimension)
            {
            // Names are dictionary keys compared ordinally, so "Length" and "length" are distinct
            // Dimensions.
            if (adimension == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("adimension", "Can not add a Null Dimension to the Library"));
                }

            if (m_rgdimension.ContainsKey(adimension.Name))
                {
                // A duplicate name throws rather than replacing, so callers look up by name before
                // adding.
                throw ThrowingPolicy.Apply(new ArgumentException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "A Dimension with the name '{0}' has already been added to the Library.", adimension.Name)));
                }

            m_rgdimension.Add(adimension.Name, adimension);
            }

        /// <summary>
        ///  Adds the elements of the specified array to the end of the dictionary.
        /// </summary>
        /// <param name="argdimension">dimensions to add</param>
        public void AddDimensions(Dimension[] argdimension)
            {
            // Stops at the first null or duplicate; elements added before it stay in the Library.
            foreach (Dimension mydimension in argdimension)
                {
                AddDimension(mydimension);
                }
            }

        /// <summary>
        /// Adds the elements of the specified array to the end of the dictionary.
        /// </summary>
        /// <param name="dimensionDictionary">array of dimension to add</param>
        public void AddDimensions(Dictionary<string, Dimension> dimensionDictionary)
            {
            foreach (KeyValuePair<string, Dimension> kvPair in dimensionDictionary)
                {
                // The dictionary's keys are ignored; each value is stored under its own Name.
                AddDimension(kvPair.Value);
                }
            }

        /// <summary>
        /// Add a unit to this dictionary of units.
        /// </summary>
        public void AddUnit(Unit aunit)
            {
            if (aunit == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("aunit", "Can not add a Null Unit to the Library."));                
                }

            if (m_rgunit.ContainsKey(aunit.Name))
                {
                throw ThrowingPolicy.Apply(new ArgumentException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "A Unit with the name '{0}' has already been added to the Library.", aunit.Name)));
                }

            m_rgunit.Add(aunit.Name, aunit);
            }

        /// <summary>
        /// Add an array of units to this dictionary.
        /// </summary>
        public void AddUnits(Unit[] argunit)
            {
            foreach (Unit myunit in argunit)
                {
                AddUnit(myunit);
                }
            }

        /// <summary>
        /// Adds the elements of the specified IDictionary object to the end of the dictionary units.
        /// </summary>
        /// <param name="unitDictionary">Unit dictionary to add to this object</param>
        public void AddUnits(Dictionary<string, Unit> unitDictionary)
            {
            foreach (KeyValuePair<string, Unit> kvPair in unitDictionary)
                {
                AddUnit(kvPair.Value);
                }
            }

        /// <summary>
        /// Add a unit system to this dictionary of units, unitssystem.
        /// </summary>
        public void AddUnitSystem(UnitSystem aunitsystem)
            {
            // There is no null or duplicate check here; a duplicate name surfaces as the
            // ArgumentException from Dictionary.Add, not through ThrowingPolicy.
            m_rgunitsystem.Add(aunitsystem.Name, aunitsystem);
            }

        /// <summary>
        /// Add an array of unit systems to this dictionary, unitsystem.
        /// </summary>
        public void AddUnitSystems(UnitSystem[] argunitsystem)
            {
            foreach (UnitSystem myunitsystem in argunitsystem)
                {
                AddUnitSystem(myunitsystem);
                }
            }

        /// <summary>
        /// defines the kind of quantity and associatex with a unit
        /// </summary>
        /// <param name="kindofquantity">KindOfQuantity to add to dictionary</param>
        public void AddKindOfQuantity(KindOfQuantity kindofquantity)
            {
            if (kindofquantity == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("kindofquantity", "Can not add a Null KindOfQuantity to the Library."));
                }

            if (m_rgkindofquantity.ContainsKey(kindofquantity.Name))
                {
                throw ThrowingPolicy.Apply(new ArgumentException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "A KindOfQuantity with the name '{0}' has already been added to the Library.", kindofquantity.Name)));
                }

            m_rgkindofquantity.Add(kindofquantity.Name, kindofquantity);
            }

        /// <summary>
        /// Adds the elements of the specified KindOfQuantity array to this dictionary.
        /// </summary>
        /// <param name="argkindOfQuantity">array of KindOfQuantity to add to this object</param>
        public void AddKindOfQuantities(KindOfQuantity[] argkindOfQuantity)
            {
            foreach (KindOfQuantity mykindofquantity in argkindOfQuantity)
                {
                AddKindOfQuantity(mykindofquantity);
                }
            }

        /// <summary>
        /// Adds the elements of the specified KindOfQuantity array to this dictionary.
        /// </summary>
        /// <param name="kindOfQuantityDictionary">Dictionary of KindOfQuantity to add to this object</param>
        public void AddKindOfQuantities(Dictionary<string, KindOfQuantity> kindOfQuantityDictionary)
            {
            foreach (KeyValuePair<string, KindOfQuantity> kvPair in kindOfQuantityDictionary)
                {
                AddKindOfQuantity(kvPair.Value);
                }
            }

        /// <summary>
        /// Returns a list of available dimensions.
        /// </summary>
        public IList AvailableDimensions()
            {
            // A copy, so changes to the returned list do not touch the Library.
            ArrayList thedimensions = new ArrayList();

            foreach (Dimension myDimension in m_rgdimension.Values)
                {
                thedimensions.Add(myDimension);
                }

            return (IList)thedimensions;
            }

        /// <summary>
        /// Clear all collections.
        /// </summary>
        public void Clear()
            {
            // The singleton stays alive with empty collections. Afterward, "none" is gone, so the
            // next AddMissingUnit re-runs StandardUnitSystems.Initialize.
            m_rgdimension.Clear();
            m_rgunit.Clear();
            m_rgunitsystem.Clear();
            m_rgkindofquantity.Clear();
            }

        /// <summary>
        /// Get a dimension.
        /// </summary>
        /// <param name="dimensionName">Name of dimension</param>
        /// <returns>Dimension with given name, otherwise null if a dimension with the given name was not found</returns>
        public Dimension GetDimension(string dimensionName)
            {
            // A null name makes ContainsKey throw ArgumentNullException instead of returning null.
            if (m_rgdimension.ContainsKey(dimensionName))
                {
                return m_rgdimension[dimensionName];
                }

            return null;
            }

        /// <summary>
        /// Get a unit for a unique unit name.
        /// </summary>
        /// <param name="unitName">Name of unit to get</param>
        /// <returns>Unit if the name is valid and in the collection; null otherwise.</returns>
        public Unit GetUnit(string unitName)
            {
            if (m_rgunit.ContainsKey(unitName))
                {
                return m_rgunit[unitName];
                }

            return null;
            }

        /// <summary>
        /// Get a unit system given of unit system.
        /// </summary>
        /// <param name="unitSystemName">Name of unit system to get</param>
        /// <returns>Unit system with given name, otherwise NULL if a unit system with the give name was not found</returns>
        public UnitSystem GetUnitSystem(string unitSystemName)
            {
            UnitSystem myunitsystem = null;

            // A null name throws ArgumentNullException here as well; an unknown name leaves
            // myunitsystem null.
            m_rgunitsystem.TryGetValue(unitSystemName, out myunitsystem);
            
            return myunitsystem;
            }

        /// <summary>
        /// query for unitsystem in unitsystem dictionary.
        /// </summary>
        /// <param name="aunitsystemindex">the Enum option in numeric in which the unit is existing, in the library</param>
        /// <returns>a unit system in the Library, or null if the index is not one of the known unit systems</returns>
        internal UnitSystem UnitSystemAt(int aunitsystemindex)
            {
            // Indexes 0 to 3 map to fixed names. A matching index whose system is not loaded
            // throws KeyNotFoundException, while any other index returns null.
            if (aunitsystemindex == 0 ) 
                {
                return m_rgunitsystem["none"];
                }
            
            if (aunitsystemindex == 1)
                {
                return m_rgunitsystem["si"];
                }

            if (aunitsystemindex == 2)
                {
                return m_rgunitsystem["usCustomary"];
                }

            if (aunitsystemindex == 3)
                {
                return m_rgunitsystem["both"];
                }

            return null;
            }

        /// <summary>
        /// returns the kind of quantity by searching for its name as key in the dictionary
        /// </summary>
        /// <param name="KOQName">Name of the requested kind of quantity</param>
        /// <returns>the requested kind of quantity, otherwise NULL if a kind of quantity with the give name was not found </returns>
        public KindOfQuantity GetKindOfQuantity(string KOQName)
            {
            if (m_rgkindofquantity.ContainsKey(KOQName))
                {
                return m_rgkindofquantity[KOQName];
                }

            return null;
            }

       

        /// <summary>
        /// Returns a collection of kind of quantities.
        /// </summary>
        public Dictionary<string,KindOfQuantity>.ValueCollection GetKindOfQuantityCollection()
            {
            // These are live views: they reflect later additions, and adding during enumeration
            // throws InvalidOperationException.
            return m_rgkindofquantity.Values;
            }

        /// <summary>
        /// Returns a collection of dimensions.
        /// </summary>
        public Dictionary<string, Dimension>.ValueCollection GetDimensionCollection()
            {
            return m_rgdimension.Values;
            }


        /// <summary>
        /// Returns a collection of units.
        /// </summary>
        public Dictionary<string, Unit>.ValueCollection GetUnitCollection()
            {
            return m_rgunit.Values;
            }


        /// <summary>
        /// Initializes the collection of dimensions.
        /// </summary>
        protected virtual void InitializeDimensions()
            {
            // Replaces any existing dictionary, discarding its contents.
            m_rgdimension = new Dictionary<string, Dimension>();
            }

        /// <summary>
        /// Initializes the collection of units.
        /// </summary>
        protected virtual void InitializeUnits()
            {
            m_rgunit = new Dictionary<string, Unit>();
            }

        /// <summary>
        /// Initializes the collection of unit systems.
        /// </summary>
        protected virtual void InitializeUnitSystems()
            {
            m_rgunitsystem = new Dictionary<string, UnitSystem>();
            }

        /// <summary>
        /// Initializes the collection of kind of quantity.
        /// </summary>
        protected virtual void InitializeKindOfQuantity()
            {
            m_rgkindofquantity = new Dictionary<string, KindOfQuantity>();
            }

        private static LibraryUnits CurrentManager;

        private static object syncRoot = new object();

        private Dictionary<string, Dimension> m_rgdimension;

        private Dictionary<string, Unit> m_rgunit;

        private Dictionary<string, UnitSystem> m_rgunitsystem;

        private Dictionary<string, KindOfQuantity> m_rgkindofquantity;
        }
    }
