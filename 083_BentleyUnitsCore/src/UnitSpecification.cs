using System;
using System.Collections.Generic;
using System.Text;

using Bentley.Exceptions;

namespace Bentley.Units.Core
    {
    /// <summary>
    /// Records which unit and allowable units apply to a class property, a kind of quantity or a
    /// dimension. Names and resolved objects are kept side by side. Objects are looked up lazily
    /// from LibraryUnits.Current by name.
    /// </summary>
    public class UnitSpecification
        {
        #region Private members

        private string m_className;
        private string m_propertyName;
        private string m_kindOfQuantityName;
        private KindOfQuantity m_kindOfQuantity;
        private string m_dimensionName;
        private Dimension m_dimension;
        private Unit m_unit;
        private List<Unit> m_allowableUnits;

        #endregion

        #region Public members

        /// <summary>
        /// The DimensionName property of this object.
        /// </summary>
        public string DimensionName 
            {
            get
                {
                return m_dimensionName;
                }
            set
                {
                // Clearing the cached object makes the next Dimension read look up the new name.
                m_dimensionName = value;
                m_dimension = null;
                }
            }

        /// <summary>
        /// The Dimension property of this object.  Either this property or KindOfQuantity must be non-null.
        /// </summary>
        public Dimension Dimension 
            {
            get
                {
                // A name lookup wins over the unit's dimension. A non-null result is cached until
                // DimensionName is set again.
                if (null == m_dimension && m_dimensionName != null)
                    {
                    m_dimension = LibraryUnits.Current.GetDimension(m_dimensionName);
                    }
                else if (null == m_dimension && m_unit != null)
                    {
                    // See if we can get the Dimension from the Unit.
                    m_dimension = m_unit.Dimension;
                    }
                return m_dimension;
                }
            set
                {
                // Null is ignored, so a dimension cannot be cleared through this setter; set
                // DimensionName instead.
                if (null != value)
                    {
                    m_dimension = value;
                    m_dimensionName = m_dimension.Name;
                    }
                }
            }

        /// <summary>
        /// The ClassName property of this object.  Either this property or PropertyName, 
        /// or KindOfQuantity, or dimension and Unit must be non-null.
        /// </summary>
        public string ClassName 
            {
            get
                {
                return m_className;
                }
            set
                {
                m_className = value;
                }
            }

        /// <summary>
        /// The PropertyName property of this object.  Either this property or ClassName, 
        /// or KindOfQuantity, or dimension and Unit must be non-null.
        /// </summary>
        public string PropertyName 
            {
            get
                {
                return m_propertyName;
                }
            set
                {
                m_propertyName = value;
                }
            }

        /// <summary>
        /// The KindOfQuantityName property of this object.
        /// </summary>
        public string KindOfQuantityName 
            {
            get
                {
                return m_kindOfQuantityName;
                }
            set
                {
                m_kindOfQuantityName = value;
                m_kindOfQuantity = null;
                }
            }


        /// <summary>
        /// Gets the base KindOfQuantity of this object's KindOfQuantity.
        /// </summary>
        public KindOfQuantity BaseKindOfQuantity
            {
            get
                {
                // Reads through the lazy getter, so this may trigger a lookup by name.
                if (null != KindOfQuantity)
                    {
                    return KindOfQuantity.BaseKindOfQuantity;
                    }

                return null;
                }
            }

        /// <summary>
        /// Gets or sets the KindOfQuantity property of this object.
        /// </summary>
        public KindOfQuantity KindOfQuantity
            {
            get
                {
                // A null lookup result is not cached, so an unknown name is looked up again on
                // every read.
                if (null == m_kindOfQuantity && m_kindOfQuantityName != null)
                    {
                    m_kindOfQuantity = LibraryUnits.Current.GetKindOfQuantity(m_kindOfQuantityName);
                    }
                return m_kindOfQuantity;
                }
            set
                {
                // Null is ignored. Setting a kind of quantity also replaces the dimension with the
                // kind's dimension.
                if (null != value)
                    {
                    m_kindOfQuantity = value;
                    m_kindOfQuantityName = m_kindOfQuantity.Name;
                    Dimension = m_kindOfQuantity.Dimension;
                    }
                }
            }

        /// <summary>
        /// Gets or sets the default Unit property of this object.
        /// </summary>
        public Unit Unit 
            {
            get
                {
                return m_unit;
                }
            set
                {
                // Null is ignored. Setting a unit replaces the dimension with the unit's, so when
                // both a kind and a unit are set, the later assignment decides the dimension.
                if (null != value)
                    {
                    m_unit = value;
                    Dimension = m_unit.Dimension;
                    }
                }
            }

        /// <summary>
        /// Null when no allowable units were given. The list is stored as passed, not copied.
        /// </summary>
        public List<Unit> AllowableUnits
            {
            get
                {
                return m_allowableUnits;
                }
            set
                {
                m_allowableUnits = value;
                }
            }

        #endregion

        #region Private methods

        /// <summary>
        /// Sets fields directly, so no lookup happens and the kind name is not checked.
        /// </summary>
        private static UnitSpecification CreateClass(string className, string kindOfQuantityName)
            {
            UnitSpecification unitSpec = new UnitSpecification();
            unitSpec.m_kindOfQuantityName = kindOfQuantityName;
            unitSpec.m_className = className;
            return unitSpec;
            }

        private static UnitSpecification CreateClass(string className, string kindOfQuantityName, string unitName)
            {
            UnitSpecification unitSpec = CreateClass(className, kindOfQuantityName);
            
            // Only the unit name is checked here; the kind of quantity name stays unresolved until
            // read.
            Unit unit = LibraryUnits.Current.GetUnit(unitName);
            if (null == unit)
                {
                throw ThrowingPolicy.Apply(new UnitDoesNotExistException(unitName));
                }

            // Going through the property makes Dimension take the unit's dimension.
            unitSpec.Unit = unit;

            return unitSpec;
            }

        /// <summary>
        /// Unlike the shorter overloads, this path resolves the kind name and throws if it is
        /// unknown.
        /// </summary>
        private static UnitSpecification CreateClass(string className, string kindOfQuantityName, string unitName, params string[] allowableUnits)
            {
            UnitSpecification unitSpec = CreateKindOfQuantity(kindOfQuantityName, unitName, allowableUnits);
            unitSpec.m_className = className;
            return unitSpec;
            }

        #endregion

        #region Public methods

        /// <summary>
        /// Create a new UnitSpecification object and initialize it with a 
        /// KindOfQuantity and and Unit.
        /// </summary>
        /// <param name="kindOfQuantity">An existing KindOfQuantity object whose value 
        /// can be stored in objects managed by this unit library.</param>
        /// <param name="unit">The default unit that should be used to store these values.</param>
        public static UnitSpecification CreateKindOfQuantity(KindOfQuantity kindOfQuantity, Unit unit)
            {
            if (null == kindOfQuantity)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("kindOfQuantity"));
                }
            if (null == unit)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("unit"));
                }

            UnitSpecification unitSpec = new UnitSpecification();
            // The kind is set before the unit, so the final dimension is the unit's.
            unitSpec.KindOfQuantity = kindOfQuantity;
            unitSpec.Unit = unit;

            return unitSpec;
            }

        /// <summary>
        /// Create a new UnitSpecification object and initialize it with a 
        /// KOQ and a Unit.
        /// </summary>
        /// <param name="kindOfQuantityName">The name of an existing KindOfQuantity object whose value 
        /// can be stored in objects managed by this unit library.</param>
        /// <param name="unitName">The name of the default unit that should be used to store these values.</param>
        public static UnitSpecification CreateKindOfQuantity(string kindOfQuantityName, string unitName)
            {
            KindOfQuantity kindOfQuantity = LibraryUnits.Current.GetKindOfQuantity(kindOfQuantityName);
            if (null == kindOfQuantity)
                {
                throw ThrowingPolicy.Apply(new KindOfQuantityDoesNotExistException(kindOfQuantityName));
                }

            Unit unit = LibraryUnits.Current.GetUnit(unitName);
            if (null == unit)
                {
                throw ThrowingPolicy.Apply(new UnitDoesNotExistException(unitName));
                }

            return CreateKindOfQuantity(kindOfQuantity, unit);
            }

        // Allowable units are strictly for BENTLEY.MicroStation.ECObjects.UnitPresentation
        /// <summary>
        /// Create a new UnitSpecification object and initialize it with a 
        /// KOQ and a Unit.
        /// </summary>
        /// <param name="kindOfQuantity">An existing KindOfQuantity object whose value 
        /// can be stored in objects managed by this unit library.</param>
        /// <param name="unit">The default unit that should be used to store these values.</param>
        /// <param name="allowableUnits">An array of units that represent the unit systems that are appropriate to display.</param>
        public static UnitSpecification CreateKindOfQuantity(KindOfQuantity kindOfQuantity, Unit unit, List<Unit> allowableUnits)
            {
            if (null == kindOfQuantity)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("kindOfQuantity"));
                }

            if (null == unit)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("unit"));
                }

            if (null == allowableUnits)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("allowableUnits"));
                }

            // The caller's list instance is kept, so later changes to it show in the
            // specification.
            UnitSpecification unitSpec = CreateKindOfQuantity(kindOfQuantity, unit);
            unitSpec.AllowableUnits = allowableUnits;
                
            return unitSpec;
            }

        // Allowable units are strictly for BENTLEY.MicroStation.ECObjects.UnitPresentation
        public static UnitSpecification CreateKindOfQuantity(KindOfQuantity kindOfQuantity, Unit unit, params Unit[] allowableUnits)
            {
            if (null == allowableUnits)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("allowableUnits"));
                }

            // Copies the array into a new list so the specification does not share the caller's
            // array.
            List<Unit> unitList = new List<Unit>();
            foreach (Unit aUnit in allowableUnits)
                {
                unitList.Add(aUnit);
                }
                
            return CreateKindOfQuantity(kindOfQuantity, unit, unitList);
            }

        // Allowable units are strictly for BENTLEY.MicroStation.ECObjects.UnitPresentation
        /// <summary>
        /// Create a new UnitSpecification object and initialize it with a 
        /// KOQ and a Unit.
        /// </summary>
        /// <param name="kindOfQuantityName">The name of an existing KindOfQuantity object whose value 
        /// can be stored in objects managed by this unit library.</param>
        /// <param name="unitName">The name of the default unit that should be used to store these values.</param>
        /// <param name="allowableUnits">An array of unit names that represent the unit systems that are appropriate to display.</param>
        public static UnitSpecification CreateKindOfQuantity(string kindOfQuantityName, string unitName, params string[] allowableUnits)
            {
            UnitSpecification unitSpec = CreateKindOfQuantity(kindOfQuantityName, unitName);

            List<Unit> allowableUnitsList = new List<Unit>();
            // Any unknown name throws and no specification is returned. An empty array gives an
            // empty list, not null.
            foreach (string unitNameString in allowableUnits)
                {
                Unit unit = LibraryUnits.Current.GetUnit(unitNameString);
                if (null == unit)
                    {
                    throw ThrowingPolicy.Apply(new UnitDoesNotExistException(unitNameString));
                    }

                allowableUnitsList.Add(unit);
                }

            unitSpec.AllowableUnits = allowableUnitsList;

            return unitSpec;
            }

        // Note that like KindOfQuantity and Dimension, names within Class may not be unique.
        // You must pass subsequently pass in the same string to identify this specific item.
        /// <summary>
        /// Create a new UnitSpecification object and initialize it with a 
        /// class name, property name and KindOfQuantity name.
        /// </summary>
        /// <param name="className">The name of an existing class that will use this UnitSpecification.</param>
        /// <param name="propertyName">The name of a property in the above class that will use this UnitSpecification.</param>
        /// <param name="kindOfQuantityName">The name of an existing KindOfQuantity object whose value 
        /// can be stored in objects managed by this unit library.</param>
        public static UnitSpecification CreateProperty(string className, string propertyName, string kindOfQuantityName)
            {
            // Nothing is looked up here; the kind of quantity is resolved on first read.
            UnitSpecification unitSpec = CreateClass(className, kindOfQuantityName);

            unitSpec.m_propertyName = propertyName;

            return unitSpec;
            }

        // Note that like KindOfQuantity and Dimension, names within Class may not be unique.
        // You must pass subsequently pass in the same string to identify this specific item.
        /// <summary>
        /// Create a new UnitSpecification object and initialize it with a
        /// class name, property name, kindOfQuantity name, and Unit name.
        /// </summary>
        /// <param name="className">The name of an existing class that will use this UnitSpecification.</param>
        /// <param name="propertyName">The name of a property in the above class that will use this UnitSpecification.</param>
        /// <param name="kindOfQuantityName">The name of an existing KindOfQuantity object whose value 
        /// can be stored in objects managed by this unit library.</param>
        /// <param name="unitName">The name of the default unit that should be used to store these values.</param>
        public static UnitSpecification CreateProperty(string className, string propertyName, string kindOfQuantityName, string unitName)
            {
            UnitSpecification unitSpec = CreateClass(className, kindOfQuantityName, unitName);

            unitSpec.m_propertyName = propertyName;

            return unitSpec;
            }

        /// <summary>
        /// Create a new UnitSpecification object and initialize it with a 
        /// class name, property name, KindOfQuantity name, and Unit name.
        /// </summary>
        /// <param name="className">The name of an existing class that will use this UnitSpecification.</param>
        /// <param name="propertyName">The name of a property in the above class that will use this UnitSpecification.</param>
        /// <param name="kindOfQuantityName">The name of an existing KindOfQuantity object whose value 
        /// can be stored in objects managed by this unit library.</param>
        /// <param name="unitName">The name of the default unit that should be used to store these values.</param>
        /// <param name="allowableUnits">An array of unit names that represent the unit systems that are appropriate to display.</param>
        public static UnitSpecification CreateProperty(string className, string propertyName, string kindOfQuantityName, string unitName, params string[] allowableUnits)
            {
            UnitSpecification unitSpec = CreateClass(className, kindOfQuantityName, unitName, allowableUnits);

            unitSpec.m_propertyName = propertyName;

            return unitSpec;
            }

        /// <summary>
        /// Create a new UnitSpecification object and initialize it with a 
        /// dimension and a Unit.
        /// </summary>
        /// <param name="dimension">An existing Dimension object whose value 
        /// can be stored in objects managed by this unit library.</param>
        /// <param name="unit">The default unit that should be used to store these values.</param>
        public static UnitSpecification CreateDimension(Dimension dimension, Unit unit)
            {
            if (null == dimension)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("dimension"));
                }

            if (null == unit)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("unit"));
                }

            UnitSpecification unitSpec = new UnitSpecification();
            // The dimension is set before the unit, so the unit's dimension replaces the one
            // passed in.
            unitSpec.Dimension = dimension;
            unitSpec.Unit = unit;

            return unitSpec;
            }

        /// <summary>
        /// Create a new UnitSpecification object and initialize it with a 
        /// dimension and a Unit.
        /// </summary>
        /// <param name="dimensionName">The name of an existing Dimension object whose value 
        /// can be stored in objects managed by this unit library.</param>
        /// <param name="unitName">The name of the default unit that should be used to store these values.</param>
        public static UnitSpecification CreateDimension(string dimensionName, string unitName)
            {
            Dimension dimension = LibraryUnits.Current.GetDimension(dimensionName);
            if (null == dimension)
                {
                throw ThrowingPolicy.Apply(new DimensionDoesNotExistException(dimensionName));
                }

            Unit unit = LibraryUnits.Current.GetUnit(unitName);
            if (null == unit)
                {
                throw ThrowingPolicy.Apply(new UnitDoesNotExistException(unitName));
                }

            UnitSpecification unitSpec = new UnitSpecification();
            unitSpec.Dimension = dimension;
            unitSpec.Unit = unit;
            return unitSpec;
            }

        // Allowable units are strictly for BENTLEY.MicroStation.ECObjects.UnitPresentation
        public static UnitSpecification CreateDimension(Dimension dimension, Unit unit, List<Unit> allowableUnits)
            {
            if (null == dimension)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("dimension"));
                }

            if (null == unit)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("unit"));
                }

            if (null == allowableUnits)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("allowableUnits"));
                }

            UnitSpecification unitSpec = CreateDimension(dimension, unit);
            unitSpec.AllowableUnits = allowableUnits;

            return unitSpec;
            }

        // Allowable units are strictly for BENTLEY.MicroStation.ECObjects.UnitPresentation
        public static UnitSpecification CreateDimension(Dimension dimension, Unit unit, params Unit[] allowableUnits)
            {
            if (null == allowableUnits)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("allowableUnits"));
                }

            List<Unit> unitList = new List<Unit>();
            foreach (Unit aUnit in allowableUnits)
                {
                unitList.Add(aUnit);
                }

            return CreateDimension(dimension, unit, unitList);
            }

        // Allowable units are strictly for BENTLEY.MicroStation.ECObjects.UnitPresentation
        /// <summary>
        /// Create a new UnitSpecification object and initialize it with a 
        /// dimension and a Unit.
        /// </summary>
        /// <param name="dimension">The name of an existing Dimension object whose value 
        /// can be stored in objects managed by this unit library.</param>
        /// <param name="unitName">The name of the default unit that should be used to store these values.</param>
        /// <param name="allowableUnits">An array of unit names that represent the unit systems that are appropriate to display.</param>
        public static UnitSpecification CreateDimension(string dimension, string unitName, params string[] allowableUnits)
            {
            if (null == allowableUnits)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("allowableUnits"));
                }

            // Throws for an unknown dimension or unit before any allowable unit name is checked.
            UnitSpecification unitSpec = CreateDimension(dimension, unitName);

            List<Unit> allowableUnitsList = new List<Unit>();
            foreach (string unitNameString in allowableUnits)
                {
                Unit unit = LibraryUnits.Current.GetUnit(unitNameString);
                if (null == unit)
                    {
                    throw ThrowingPolicy.Apply(new UnitDoesNotExistException(unitNameString));
                    }

                allowableUnitsList.Add(unit);
                }

            unitSpec.AllowableUnits = allowableUnitsList;
                
            return unitSpec;
            }

        /// <summary>
        /// Create a new, unitialized object.  If this is used then developer is responsible for 
        /// initializing the ClassName, PropertyName, KindOfQuantity, and Unit properties.
        /// </summary>
        public UnitSpecification()
            {
            }


        /// <summary>
        /// Copies the names, kind of quantity, unit and a new allowable-unit list. The dimension is
        /// carried only through the kind and unit setters.
        /// </summary>
        public UnitSpecification Duplicate()
            {
            UnitSpecification unitSpec = new UnitSpecification();
            unitSpec.ClassName = this.ClassName;
            unitSpec.PropertyName = this.PropertyName;
            // The getter may look the kind up by name. A null result is ignored by the setter, so
            // a kind or dimension the copy did not get here is copied by name.
            unitSpec.KindOfQuantity = this.KindOfQuantity;
            unitSpec.Unit = this.Unit;
            if (null == unitSpec.KindOfQuantity)
                unitSpec.KindOfQuantityName = this.KindOfQuantityName;
            if (null == unitSpec.DimensionName)
                unitSpec.DimensionName = this.DimensionName;
            if (this.AllowableUnits != null)
                {
                unitSpec.AllowableUnits = new List<Unit>(this.AllowableUnits);
                }
            return unitSpec;
            }

        public void UpdateUsingExistingInformation()
            {
            // Re-resolves names against the current library. Setters ignore null results, so
            // objects resolved earlier stay when a name no longer resolves.
            if (!String.IsNullOrEmpty(this.KindOfQuantityName))
                {
                this.KindOfQuantity = LibraryUnits.Current.GetKindOfQuantity(this.KindOfQuantityName);
                }

            if (!String.IsNullOrEmpty(this.DimensionName))
                {
                this.Dimension = LibraryUnits.Current.GetDimension(this.DimensionName);
                }

            // Only fills the dimension from the unit when no dimension name is set.
            if ((this.Unit != null) && String.IsNullOrEmpty(this.DimensionName))
                {
                this.Dimension = this.Unit.Dimension;
                }
            }

        /// <summary>
        /// Both arguments are required. Checks run in order: same kind, same base kind, unit
        /// convertibility or dimension name, then the kind ancestry.
        /// </summary>
        public static bool AreCompatible(UnitSpecification unitSpecA, UnitSpecification unitSpecB)
            {
            if (null == unitSpecA)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitSpecA"));
                }

            if (null == unitSpecB)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitSpecB"));
                }

            // Straightforward... if they have the same KoQ they're compatible.
            if (null != unitSpecA.KindOfQuantity && unitSpecA.KindOfQuantity == unitSpecB.KindOfQuantity)
                {
                return true;
                }

            KindOfQuantity baseKoQA = unitSpecA.BaseKindOfQuantity;
            KindOfQuantity baseKoQB = unitSpecB.BaseKindOfQuantity;

            // That sounds easy, but if they're both derived KoQs 
            // with compatibles as their direct ancestor they are also compatibles.
            if (null != baseKoQA && baseKoQA == baseKoQB)
                {
                return true;
                }

            // See if they have compatible dimensions and units. This will mean that
            // descendents will be compatible.
            if ((null != unitSpecA.Unit) && (null != unitSpecB.Unit) &&
                (!unitSpecA.Unit.CanConvertBetween(unitSpecB.Unit)))
                {
                return false;
                }
            // If useSpecA has units but not useSpecB it is not compatible.
            // Note that it could convert to useSpecB's dimension, but that's not true with some units (e.g. dates).
            else if ((null == unitSpecA.Unit || null == unitSpecB.Unit) &&
                     (unitSpecA.DimensionName != unitSpecB.DimensionName))
                {
                return false;
                }

            // They've both been derived from something.  See if they have the same parent... do they have the same original ancestor.

            // Handle the most generic case where it's basic numbers.
            if ((null == unitSpecA.KindOfQuantity) && (null == unitSpecB.KindOfQuantity))
                {
                return true;
                }

            // KOQ are not equal, but one or both is null. Except it is possible that the unitName/ dimensions 
            // were compatible.Since NoUnitDimension == NoUnitDimension above.
            // In general, no valid KOQ will result in NULL KOQ. Therefore, the objects are not compatible.
            if ((null == unitSpecA.KindOfQuantity) || (null == unitSpecB.KindOfQuantity))
                {
                return false;
                }

            // Now, check the ancestry of the KOQs
            // Get a new KoQ A & B
            if (unitSpecA.KindOfQuantity.IsBaseKindOfQuantity)
                {
                baseKoQA = unitSpecA.KindOfQuantity;
                }

            if (unitSpecB.KindOfQuantity.IsBaseKindOfQuantity)
                {
                baseKoQB = unitSpecB.KindOfQuantity;
                }

            // Determine Compatilbility: If the base kind of quantity is the same
            // they are compatible.
            if (baseKoQA == baseKoQB)
                {
                return true;
                }
                
            return false;
            }

        /// <summary>
        /// Returns lookup keys from most to least specific: "Class.Property", the kind name, each
        /// ancestor kind name up to the root, then the dimension name. For example, class Beam,
        /// property Length, kind LENGTH with parent DISTANCE and dimension L gives Beam.Length,
        /// LENGTH, DISTANCE, L.
        /// </summary>
        public List<string> BuildPossibleUnitSpecificationKeys()
            {
            List<string> possibleKeys = new List<string>();

            if ((ClassName != null) && (PropertyName != null))
                {
                possibleKeys.Add(ClassName + "." + PropertyName);
                }

            if (KindOfQuantityName != null)
                {
                possibleKeys.Add(KindOfQuantityName);

                // Ancestor names are added only when the kind name resolves to an object.
                if (KindOfQuantity != null)
                    {
                    KindOfQuantity pKindOfQuantity = KindOfQuantity;
                    while (null != pKindOfQuantity.ParentKindOfQuantity)
                        {
                        pKindOfQuantity = pKindOfQuantity.ParentKindOfQuantity;
                        possibleKeys.Add(pKindOfQuantity.Name);
                        }
                    }
                }

            if (DimensionName != null)
                {
                possibleKeys.Add(DimensionName);
                }

            return possibleKeys;
            }

        /// <summary>
        /// Builds a string that represents the unique name to identify this object.
        /// </summary>
        public string BuildUnitSpecificationKey()
            {
            // Same priority as the first entry of BuildPossibleUnitSpecificationKeys. Returns null
            // when no name is set.
            if ((ClassName != null) && (PropertyName != null))
                {
                return ClassName + "." + PropertyName;
                }

            if (KindOfQuantityName != null)
                {
                return KindOfQuantityName;
                }

            if (DimensionName != null)
                {
                return DimensionName;
                }

            return null;
            }

        /// <summary>
        /// Used in exception messages. Null names print as empty text.
        /// </summary>
        public override string ToString()
            {
            string unitName = "";

            if (null != m_unit)
                {
                unitName = m_unit.Name;
                }

            StringBuilder allowableUnitNames = new StringBuilder();
            if ((m_allowableUnits != null) && (m_allowableUnits.Count > 0))
                {
                foreach (Unit allowedUnit in m_allowableUnits)
                    {
                    allowableUnitNames.Append(allowedUnit.Name + " ");
                    }
                }

            return "ClassName:          " + ClassName + 
                        "\nPropertyName:       " + PropertyName + 
                        "\nKindOfQuantityName: " + KindOfQuantityName + 
                        "\nDimensionName:      " + DimensionName + 
                        "\nUnitName:           " + unitName + 
                        "\nAllowableUnits:     " + allowableUnitNames.ToString();
            }

        /// <summary>
        /// Compares names rather than resolved kind or dimension objects. The unit is compared with
        /// !=. Allowable units are matched by count and containment, so order is ignored.
        /// </summary>
        public override bool Equals(object obj) 
            {
            UnitSpecification otherUnitSpec = obj as UnitSpecification;
            if (null == otherUnitSpec)
                {
                return false;
                }

            if (this.ClassName != otherUnitSpec.ClassName)
                {
                return false;
                }

            if (this.PropertyName != otherUnitSpec.PropertyName)
                {
                return false;
                }

            if (this.KindOfQuantityName != otherUnitSpec.KindOfQuantityName)
                {
                return false;
                }

            if (this.DimensionName != otherUnitSpec.DimensionName)
                {
                return false;
                }

            if (this.Unit != otherUnitSpec.Unit)
                {
                return false;
                }

            if (null == this.AllowableUnits)
                {
                if (null != otherUnitSpec.AllowableUnits)
                    {
                    return false;
                    }
                }
            else
                {
                if (null != otherUnitSpec.AllowableUnits)
                    {
                    if (this.AllowableUnits.Count != otherUnitSpec.AllowableUnits.Count)
                        {
                        return false;
                        }

                    foreach (Unit unit in this.AllowableUnits)
                        {
                        if (false == otherUnitSpec.AllowableUnits.Contains(unit))
                            {
                            return false;
                            }
                        }
                    }
                else
                    {
                    return false;
                    }
                }

            return true;
            }

        /// <summary>
        /// Uses only the four names, so objects equal under Equals always share a hash. Each step
        /// multiplies by 29 before adding the next name's hash, with null counting as 0.
        /// </summary>
        public override int GetHashCode()
            {
            int hashCode = (ClassName == null) ? 0 : ClassName.GetHashCode();
            hashCode = 29 * hashCode + ((PropertyName == null) ? 0 : PropertyName.GetHashCode());
            hashCode = 29 * hashCode + ((KindOfQuantityName == null) ? 0 : KindOfQuantityName.GetHashCode());
            hashCode = 29 * hashCode + ((DimensionName == null) ? 0 : DimensionName.GetHashCode());
            // Ignore Units, because we may have a UnitSpec without units.
            // Ignore AllowableUnits, because we may have a UnitSpec without units.

            return hashCode;
            }

        #endregion
        }
    }
