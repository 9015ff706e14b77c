/*
 * Describes the unit context of a value (an optional class and property, a kind of quantity, a
 * dimension, a unit and a list of allowable units) and keeps the kind of quantity, dimension and
 * unit agreeing on one dimension. Kind of quantity and dimension are each held as a name plus an
 * object resolved lazily from UnitsLibrary.Current. Setting the name drops the cached object, and
 * setting the object rewrites the name. The KindOfQuantity, Unit and Dimension setters run
 * AreDimensionsConsistent and pass any mismatch to HandlingPolicy, throwing only when that policy
 * says to. Whichever of kind of quantity or unit is set first therefore fixes the dimension the
 * other is checked against. Static factories build instances from objects or library names,
 * instance methods copy, re-resolve, compare and key them, and two exception types carry the error
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Text;

using Bentley.Exceptions;
using Bentley.ECObjects.UnitLibrary;

namespace Bentley.ECObjects.Units
{
    public class UnitSpecification
    {
        /// <summary>
        /// Class and property are plain labels with no lookup; they only matter for keys, equality
        /// and hashing.
        /// </summary>
        private string m_className;
        private string m_propertyName;
        /// <summary>
        /// The name is the stored form of the kind of quantity; m_kindOfQuantity is a cache
        /// resolved from it on demand and cleared whenever the name is set.
        /// </summary>
        private string m_kindOfQuantityName;
        private KindOfQuantity m_kindOfQuantity;
        /// <summary>
        /// Same name-plus-cache pairing as the kind of quantity: the name survives even when
        /// UnitsLibrary.Current cannot resolve it.
        /// </summary>
        private string m_dimensionName;
        private Dimension m_dimension;
        /// <summary>
        /// Unlike kind of quantity and dimension, the unit is held only as an object, so it never
        /// needs a library lookup.
        /// </summary>
        private Unit m_unit;
        /// <summary>
        /// Holds whatever list is assigned. The factories taking a List&lt;Unit&gt; store the
        /// caller's list itself, while the array and name overloads build a fresh one.
        /// </summary>
        private IList<Unit> m_allowableUnits;

        public string DimensionName
        {
            get { return m_dimensionName; }
            set
            {
                // Clearing the cached object makes the Dimension getter resolve the new name on
                // its next read. No consistency check runs for a name set this way.
                m_dimensionName = value;
                m_dimension = null;
            }
        }

        public Dimension Dimension 
        {
            get
            {
                // A name that the library cannot resolve leaves the cache null, so the lookup is
                // retried on every read. The unit's dimension is used only when no name is set at
                // all.
                if ((m_dimension == null) && (m_dimensionName != null))
                {
                    m_dimension = UnitsLibrary.Current.GetDimension(m_dimensionName);
                }
                else if ((m_dimension == null) && (m_unit != null))
                {
                    m_dimension = m_unit.Dimension; 
                }
                return m_dimension;
            }
            set
            {
                // The field is stored before the check and stays set even when the check fails and
                // the policy does not throw.
                m_dimension = value;
                if (value == null)
                {
                    m_dimensionName = null;
                    return;
                }
                m_dimensionName = m_dimension.Name;
                string inconsistentDimensions;
                // Checks the new dimension's name against the current kind of quantity and unit.
                // Reading KindOfQuantity here may resolve it from its name.
                bool isConsistent = AreDimensionsConsistent(value.Name, KindOfQuantity, Unit, out inconsistentDimensions);
                if (!isConsistent)
                {
                    UnitSpecificationInconsistentException inconsistentException = new UnitSpecificationInconsistentException("Inconsistent Dimension found when trying to set Dimension {0}.\nExpected Dimension: {1}. Inconsistencies: {2}.", value.Name, DimensionName, inconsistentDimensions);
                    // Throws only when HandlingPolicy.Apply returns true for this policy name;
                    // otherwise the inconsistent dimension is kept.
                    if (HandlingPolicy.Apply(inconsistentException, UnitSpecificationInconsistentExceptionPolicy.PolicyName))
                    {
                        throw ThrowingPolicy.Apply(inconsistentException);
                    }
                }
            }
        }

        public string ClassName
        {
            get { return m_className; }
            set { m_className = value; }
        }

        public string PropertyName
        {
            get { return m_propertyName; }
            set { m_propertyName = value; }
        }

        public string KindOfQuantityName
        {
            get { return m_kindOfQuantityName; }
            set 
            { 
                m_kindOfQuantityName = value;
                m_kindOfQuantity = null;
            }
        }

        // Base KOQ to which current KindOfQuantity belongs to (i.e current KOQ minus the last rounding)
        public KindOfQuantity BaseKindOfQuantity
        {
            get
            {
                // Null when no kind of quantity is set or its name does not resolve in the
                // library.
                return KindOfQuantity != null ? KindOfQuantity.BaseKindOfQuantity : null;
            }
        }

        public KindOfQuantity KindOfQuantity
        {
            get
            {
                // Lazy resolution from the name. A failed lookup returns null and is retried on
                // the next read.
                if ((m_kindOfQuantity == null) && (m_kindOfQuantityName != null))
                {
                    m_kindOfQuantity = UnitsLibrary.Current.GetKindOfQuantity(m_kindOfQuantityName);
                }
                return m_kindOfQuantity;
            }
            set 
            {
                // Assigned before any check so that the nested Dimension setter below already sees
                // this kind of quantity.
                m_kindOfQuantity = value;
                m_kindOfQuantityName = (m_kindOfQuantity == null) ? null : m_kindOfQuantity.Name;

                if (value != null)
                {
                    // With no dimension yet, the kind of quantity supplies it; the check that
                    // follows then compares the kind of quantity with itself and only the unit can
                    // disagree.
                    if (String.IsNullOrEmpty(DimensionName))
                    {
                        Dimension = m_kindOfQuantity.Dimension;
                    }

                    string inconsistentDimensions;
                    // The check uses the stored dimension name, so a dimension set earlier (for
                    // example by a unit) is what the new kind of quantity must match.
                    bool isConsistent = AreDimensionsConsistent(DimensionName, value, Unit, out inconsistentDimensions);
                    if (!isConsistent)
                    {
                        UnitSpecificationInconsistentException inconsistentException = new UnitSpecificationInconsistentException("Inconsistent Dimension found when trying to set KOQ {0} ({1}).\nExpected Dimension: {2}. Inconsistencies: {3}.", value.Name, value.Dimension.Name, DimensionName, inconsistentDimensions);
                        // When the policy does not throw, the kind of quantity stays set and the
                        // dimension keeps its earlier value.
                        if (HandlingPolicy.Apply(inconsistentException, UnitSpecificationInconsistentExceptionPolicy.PolicyName))
                        {
                            throw ThrowingPolicy.Apply(inconsistentException);
                        }
                    }
                    else
                    {
                        // Only on success does the dimension follow the kind of quantity; this
                        // runs the Dimension setter's own check again.
                        Dimension = m_kindOfQuantity.Dimension;
                    }
                }
            }
        }

        public Unit Unit
        {
            get { return m_unit; }
            set
            {
                // Stored before checking so that the Dimension setter calls below see the new
                // unit.
                m_unit = value;

                if (value != null)
                {
                    if (String.IsNullOrEmpty(DimensionName))
                    {
                        Dimension = m_unit.Dimension;
                    }

                    string inconsistentDimensions;
                    // Compares the unit's dimension with the stored dimension name and with the
                    // kind of quantity, which may be resolved from its name on this read.
                    bool isConsistent = AreDimensionsConsistent(DimensionName, KindOfQuantity, value, out inconsistentDimensions);
                    if (!isConsistent)
                    {
                        UnitSpecificationInconsistentException inconsistentException = new UnitSpecificationInconsistentException("Inconsistent Dimension found when trying to set Unit {0} ({1}).\nExpected Dimension: {2}. Inconsistencies: {3}.", value.Name, value.Dimension.Name, DimensionName, inconsistentDimensions);
                        if (HandlingPolicy.Apply(inconsistentException, UnitSpecificationInconsistentExceptionPolicy.PolicyName))
                        {
                            throw ThrowingPolicy.Apply(inconsistentException);
                        }
                    }

                    // Runs even after a mismatch the policy let through, so the dimension always
                    // ends up as the unit's. That reassignment re-checks against the kind of
                    // quantity.
                    Dimension = m_unit.Dimension;
                }
            }
        }

        /// <summary>
        /// Compares the kind of quantity's dimension and then the unit's dimension against
        /// dimensionName, listing each mismatch in inconsistentDimensions (null when all agree).
        /// Given dimension "LENGTH", kind of quantity K on "AREA" and unit U on "LENGTH", the
        /// result is false with "KindOfQuantity K (AREA)". With a null dimension name, K on "AREA"
        /// and U on "LENGTH", the kind of quantity's dimension becomes the reference, so the result
        /// is false with "Unit U (LENGTH)".
        /// </summary>
        private static bool AreDimensionsConsistent(string dimensionName, KindOfQuantity koq, Unit unit, out string inconsistentDimensions)
        {
            bool areConsistent = true;
            inconsistentDimensions = null;

            // A null kind of quantity or null unit is skipped, so with neither given the result is
            // true.
            if (null != koq)
            {
                string koqDimensionName = koq.Dimension.Name;
                if ((null != dimensionName) && (koqDimensionName != dimensionName))
                {
                    inconsistentDimensions = "KindOfQuantity " + koq.Name + " (" + koqDimensionName + ")";
                    areConsistent = false;
                }
                if (null == dimensionName)
                {
                    dimensionName = koqDimensionName;
                    // cannot return here b/c we may still need to check for consistency between all potentially inconsistent entities set on this Unit Specification
                }
            }

            if (null != unit)
            {
                string unitDimensionName = unit.Dimension.Name;
                // A null dimensionName at this point means no dimension and no kind of quantity,
                // so a lone unit is always consistent.
                if ((null != dimensionName) && (unitDimensionName != dimensionName))
                {
                    if (inconsistentDimensions == null)
                    {
                        inconsistentDimensions = "Unit " + unit.Name + " (" + unitDimensionName + ")";
                    }
                    else
                    {
                        inconsistentDimensions += ", Unit " + unit.Name + " (" + unitDimensionName + ")";
                    }
                    areConsistent = false;
                }
            }

            return areConsistent;
        }

        public IList<Unit> AllowableUnits
        {
            get { return m_allowableUnits; }
            set { m_allowableUnits = value; }
        }

        #region Factory

        private static UnitSpecification CreateClass(string className, string kindOfQuantityName)
        {
            // Sets the fields directly, bypassing the setters: no library lookup or consistency
            // check happens, and an unknown kind of quantity name is kept as is.
            return new UnitSpecification
            {
                m_kindOfQuantityName = kindOfQuantityName,
                m_className = className,
            };
        }

        ////////////////////

        private static UnitSpecification CreateClass(string className, string kindOfQuantityName, string unitName)
        {
            // Going through the Unit setter makes it resolve the kind of quantity name and check
            // it against the unit. The kind of quantity itself is not required to exist.
            UnitSpecification unitSpecification = CreateClass(className, kindOfQuantityName);

            Unit unit = UnitsLibrary.Current.GetUnit(unitName);
            if (unit == null) { throw ThrowingPolicy.Apply(new UnitDoesNotExistException(unitName)); }

            unitSpecification.Unit = unit;

            return unitSpecification;
        }

        ////////////////////

        private static UnitSpecification CreateClass(string className, string kindOfQuantityName, string unitName, params string[] allowableUnits)
        {
            // Unlike the other CreateClass overloads, this goes through CreateKindOfQuantity, so
            // an unknown kind of quantity name is reported through ThrowingPolicy.
            UnitSpecification unitSpecification = UnitSpecification.CreateKindOfQuantity(kindOfQuantityName, unitName, allowableUnits);
            unitSpecification.m_className = className;
            return unitSpecification;
        }

        #endregion

        #region Factory: KindOfQuantity

        public static UnitSpecification CreateKindOfQuantity(KindOfQuantity kindOfQuantity, Unit unit)
        {
            // Argument errors are routed through ThrowingPolicy.Apply like every other failure
            // here.
            if (null == kindOfQuantity) { throw ThrowingPolicy.Apply(new ArgumentNullException("kindOfQuantity")); }
            if (null == unit) { throw ThrowingPolicy.Apply(new ArgumentNullException("unit")); }

            // Initializer order matters. The kind of quantity is set first and supplies the
            // dimension, then the unit is checked against it.
            return new UnitSpecification
            {
                KindOfQuantity = kindOfQuantity,
                Unit = unit,
            };
        }

        public static UnitSpecification CreateKindOfQuantity(string kindOfQuantityName, string unitName)
        {
            // Both names must resolve in UnitsLibrary.Current, or a does-not-exist exception is
            // raised before any object is built.
            KindOfQuantity kindOfQuantity = UnitsLibrary.Current.GetKindOfQuantity(kindOfQuantityName);
            if (null == kindOfQuantity)
            {
                throw ThrowingPolicy.Apply(new KindOfQuantityDoesNotExistException(kindOfQuantityName));
            }

            Unit unit = UnitsLibrary.Current.GetUnit(unitName);
            if (unit == null)
            {
                throw ThrowingPolicy.Apply(new UnitDoesNotExistException(unitName));
            }

            return CreateKindOfQuantity(kindOfQuantity, unit);
        }

        ////////////////////

        public static UnitSpecification CreateKindOfQuantity(KindOfQuantity kindOfQuantity, Unit unit, List<Unit> allowableUnits)
        {
            if (null == kindOfQuantity) { throw ThrowingPolicy.Apply(new ArgumentNullException("kindOfQuantity")); }
            if (null == unit) { throw ThrowingPolicy.Apply(new ArgumentNullException("unit")); }
            // After the null check, the list instance is stored as given, so later changes the
            // caller makes to it show through this specification.
            if (null == allowableUnits) { throw ThrowingPolicy.Apply(new ArgumentNullException("allowableUnits")); }

            UnitSpecification unitSpecification = UnitSpecification.CreateKindOfQuantity(kindOfQuantity, unit);
            unitSpecification.AllowableUnits = allowableUnits;

            return unitSpecification;
        }

        public static UnitSpecification CreateKindOfQuantity(KindOfQuantity kindOfQuantity, Unit unit, params Unit[] allowableUnits)
        {
            if (null == allowableUnits) { throw ThrowingPolicy.Apply(new ArgumentNullException("allowableUnits")); }

            List<Unit> allowableUnitsList = new List<Unit>();
            // Elements are copied without checks, so a null entry ends up in the list.
            foreach (Unit allowableUnit in allowableUnits)
            {
                allowableUnitsList.Add(allowableUnit);
            }

            return UnitSpecification.CreateKindOfQuantity(kindOfQuantity, unit, allowableUnitsList);
        }

        public static UnitSpecification CreateKindOfQuantity(string kindOfQuantityName, string unitName, params string[] allowableUnits)
        {
            // Name lookups for the kind of quantity and main unit happen first, then each
            // allowable unit name must also resolve. The first unknown name aborts with
            // UnitDoesNotExistException.
            UnitSpecification unitSpec = UnitSpecification.CreateKindOfQuantity(kindOfQuantityName, unitName);

            List<Unit> allowableUnitList = new List<Unit>();

            foreach (string unitNameReference in allowableUnits)
            {
                Unit allowableUnit = UnitsLibrary.Current.GetUnit(unitNameReference);
                if (null == allowableUnit)
                {
                    throw ThrowingPolicy.Apply(new UnitDoesNotExistException(unitNameReference));
                }

                allowableUnitList.Add(allowableUnit);
            }

            unitSpec.AllowableUnits = allowableUnitList;

            return unitSpec;
        }

        #endregion


        #region Factory: Property

        public static UnitSpecification CreateProperty(string className, string propertyName, string kindOfQuantityName)
        {
            // No library lookup happens here; the kind of quantity name is stored unchecked and
            // resolved only when first read.
            UnitSpecification unitSpecification = UnitSpecification.CreateClass(className, kindOfQuantityName);
            unitSpecification.m_propertyName = propertyName;

            return unitSpecification;
        }

        public static UnitSpecification CreateProperty(string className, string propertyName, string kindOfQuantityName, string unitName)
        {
            // The unit name must resolve, and the Unit setter checks it against the named kind of
            // quantity.
            UnitSpecification unitSpecification = UnitSpecification.CreateClass(className, kindOfQuantityName, unitName);
            unitSpecification.m_propertyName = propertyName;

            return unitSpecification;
        }

        public static UnitSpecification CreateProperty(string className, string propertyName, string kindOfQuantityName, string unitName, params string[] allowableUnits)
        {
            // Every name (kind of quantity, unit and allowable units) must resolve in the library.
            UnitSpecification unitSpecification = UnitSpecification.CreateClass(className, kindOfQuantityName, unitName, allowableUnits);
            unitSpecification.m_propertyName = propertyName;
            return unitSpecification;
        }

        #endregion

        #region Factory: Dimension

        public static UnitSpecification CreateDimension(Dimension dimension, Unit unit)
        {
            if (null == dimension) { throw ThrowingPolicy.Apply(new ArgumentNullException("dimension")); }
            if (null == unit) { throw ThrowingPolicy.Apply(new ArgumentNullException("unit")); }

            // Dimension is set first so the unit's dimension is checked against it. The Unit
            // setter then reassigns the dimension to the unit's own.
            return new UnitSpecification
            {
                Dimension = dimension,
                Unit = unit,
            };
        }

        public static UnitSpecification CreateDimension(string dimensionName, string unitName)
        {
            // Both names are resolved first; the object is then built the same way as in the
            // object overload, without its null checks, which the lookups make redundant.
            Dimension dimension = UnitsLibrary.Current.GetDimension(dimensionName);
            if (null == dimension)
            {
                throw ThrowingPolicy.Apply(new DimensionDoesNotExistException(dimensionName));
            }

            Unit unit = UnitsLibrary.Current.GetUnit(unitName);
            if (unit == null)
            {
                throw ThrowingPolicy.Apply(new UnitDoesNotExistException(unitName));
            }

            return new UnitSpecification
            {
                Dimension = dimension,
                Unit = unit,
            };
        }

        ////////////////////

        public static UnitSpecification CreateDimension(Dimension dimension, Unit unit, List<Unit> allowableUnits)
        {
            if (null == dimension) { throw ThrowingPolicy.Apply(new ArgumentNullException("dimension")); }
            if (null == unit) { throw ThrowingPolicy.Apply(new ArgumentNullException("unit")); }
            if (null == allowableUnits) { throw ThrowingPolicy.Apply(new ArgumentNullException("allowableUnits")); }

            // The caller's list is stored by reference, as in the matching kind of quantity
            // overload.
            UnitSpecification unitSpecification = UnitSpecification.CreateDimension(dimension, unit);
            unitSpecification.AllowableUnits = allowableUnits;

            return unitSpecification;
        }

        public static UnitSpecification CreateDimension(Dimension dimension, Unit unit, params Unit[] allowableUnits)
        {
            if (null == allowableUnits) { throw ThrowingPolicy.Apply(new ArgumentNullException("allowableUnits")); }

            // Copies the array into a new list, keeping order and any null entries.
            List<Unit> allowableUnitsList = new List<Unit>();
            foreach (Unit allowableUnit in allowableUnits)
            {
                allowableUnitsList.Add(allowableUnit);
            }

            return UnitSpecification.CreateDimension(dimension, unit, allowableUnitsList);
        }


        public static UnitSpecification CreateDimension(string dimension, string unitName, params string[] allowableUnits)
        {
            // Unlike the kind of quantity name overload, a null array is rejected here before any
            // lookup.
            if (null == allowableUnits) { throw ThrowingPolicy.Apply(new ArgumentNullException("allowableUnits")); }

            UnitSpecification unitSpecification = UnitSpecification.CreateDimension(dimension, unitName);

            List<Unit> allowableUnitList = new List<Unit>();

            foreach (string unitNameReference in allowableUnits)
            {
                Unit allowableUnit = UnitsLibrary.Current.GetUnit(unitNameReference);
                if (null == allowableUnit)
                {
                    throw ThrowingPolicy.Apply(new UnitDoesNotExistException(unitNameReference));
                }

                allowableUnitList.Add(allowableUnit);
            }

            unitSpecification.AllowableUnits = allowableUnitList;

            return unitSpecification;
        }

        #endregion

        /// <summary>
        /// The copy goes through the property setters, so the consistency checks run again. A kind
        /// of quantity or dimension the copy did not get that way is copied by name, so names the
        /// library does not know yet are kept.
        /// </summary>
        public UnitSpecification Duplicate()
        {
            UnitSpecification unitSpec = new UnitSpecification();
            unitSpec.ClassName = ClassName;
            unitSpec.PropertyName = PropertyName;
            unitSpec.KindOfQuantity = KindOfQuantity;
            // Set after the kind of quantity so the unit is checked against the copied kind of
            // quantity; this also gives the copy the unit's dimension.
            unitSpec.Unit = Unit;
            if (null == unitSpec.KindOfQuantity)
                unitSpec.KindOfQuantityName = KindOfQuantityName;
            if (null == unitSpec.DimensionName)
                unitSpec.DimensionName = DimensionName;

            if (null != AllowableUnits)
            {
                // The copy gets its own list holding the same Unit objects, so adding or removing
                // entries does not affect the source.
                unitSpec.AllowableUnits = new List<Unit>(this.AllowableUnits);
            }

            return unitSpec;
        }

        /// <summary>
        /// Re-resolves the kind of quantity and dimension names against UnitsLibrary.Current. A
        /// name the library lacks is passed to MissingUnitsElementHelper, whose result is used
        /// instead. A dimension that disagrees with the unit is then realigned to the unit.
        /// </summary>
        public void UpdateUsingExistingInformation()
        {
            // Captured up front, so the later realignment uses the unit's dimension even after the
            // setters below have changed the specification's dimension.
            Dimension unitDimension = (null != m_unit) ? m_unit.Dimension : null;

            if (!String.IsNullOrEmpty(KindOfQuantityName))
            {
                // Saved because assigning a null lookup result to KindOfQuantity also clears
                // KindOfQuantityName, and the helper still needs the original name.
                string tmpString = KindOfQuantityName;
                KindOfQuantity = UnitsLibrary.Current.GetKindOfQuantity(KindOfQuantityName);

                if (null == KindOfQuantity)
                {
                    KindOfQuantity = MissingUnitsElementHelper.AskUserThenAddMissingKindOfQuantity(tmpString, DimensionName);
                }

                // The unit wins over the kind of quantity: if the kind of quantity moved the
                // dimension away from the unit's, the unit's dimension is put back, with the usual
                // consistency check.
                if ((null != unitDimension) && !unitDimension.Equals(Dimension))
                {
                    Dimension = unitDimension;
                }
            }

            if (!String.IsNullOrEmpty(DimensionName))
            {
                // Same reason as above: a failed lookup assigned to Dimension nulls DimensionName,
                // so the name is kept for the helper.
                string tmpString = DimensionName;
                Dimension = UnitsLibrary.Current.GetDimension(DimensionName);

                if (null == Dimension)
                {
                    Dimension = MissingUnitsElementHelper.AskUserThenAddMissingDimension(tmpString);
                }
            }

            // When no dimension name survives the steps above, the unit provides one.
            if ((null != m_unit) && String.IsNullOrEmpty(DimensionName))
            {
                Dimension = m_unit.Dimension;
            }
        }

        public static bool AreCompatible(UnitSpecification unitSpecA, UnitSpecification unitSpecB)
        {
            if (null == unitSpecA) { throw ThrowingPolicy.Apply(new ArgumentNullException("unitSpecA")); }
            if (null == unitSpecB) { throw ThrowingPolicy.Apply(new ArgumentNullException("unitSpecB")); }

            // same KOQ or Base KOQ (using the latter accounts for rounding)
            if ((null != unitSpecA.KindOfQuantity) && (unitSpecA.KindOfQuantity == unitSpecB.KindOfQuantity)) { return true; }

            KindOfQuantity koqA = unitSpecA.BaseKindOfQuantity;
            KindOfQuantity koqB = unitSpecB.BaseKindOfQuantity;
            if ((null != koqA) && (koqA == koqB)) { return true; }

            // same Unit instance or can convert
            if ((null != unitSpecA.Unit) && (null != unitSpecB.Unit))
            {
                // Convertibility is asked only from A to B.
                if (!unitSpecA.Unit.CanConvertBetween(unitSpecB.Unit)) { return false; }
            }

            // same Dimension instance
            else if (unitSpecA.DimensionName != unitSpecB.DimensionName) { return false; }

            // Both lacking a kind of quantity, after the unit or dimension test passed, is enough.
            if ((null == unitSpecA.KindOfQuantity) && (null == unitSpecB.KindOfQuantity)) { return true; }
            if ((null == unitSpecA.KindOfQuantity) || (null == unitSpecB.KindOfQuantity)) { return false; }

            // For a base kind of quantity, the kind itself is compared rather than its
            // BaseKindOfQuantity.
            if (unitSpecA.KindOfQuantity.IsBaseKindOfQuantity) { koqA = unitSpecA.KindOfQuantity; }
            if (unitSpecB.KindOfQuantity.IsBaseKindOfQuantity) { koqB = unitSpecB.KindOfQuantity; }

            if (koqA == koqB) { return true; }

            return false;
        }

        /// <summary>
        /// Lists lookup keys from most to least specific. With class "Pipe", property "Len", a kind
        /// of quantity "K2" whose parent is "K1" (which has none) and dimension "D", the result is
        /// ["Pipe.Len", "K2", "K1", "D"].
        /// </summary>
        public List<string> BuildPossibleUnitSpecificationKeys()
        {
            List<string> possibleUnitSpecKeys = new List<string>();

            if ((null != ClassName) && (null != PropertyName))
            {
                possibleUnitSpecKeys.Add(ClassName + "." + PropertyName);
            }
            if (null != KindOfQuantityName)
            {
                possibleUnitSpecKeys.Add(KindOfQuantityName);
                // Ancestors are added only when the name resolves; an unknown kind of quantity
                // contributes just its own name.
                if (null != KindOfQuantity)
                {
                    KindOfQuantity currentKindOfQuantity = KindOfQuantity;
                    // Walks ParentKindOfQuantity up to the root, adding each ancestor's name after
                    // the starting name.
                    while (null != currentKindOfQuantity.ParentKindOfQuantity)
                    {
                        currentKindOfQuantity = currentKindOfQuantity.ParentKindOfQuantity;
                        possibleUnitSpecKeys.Add(currentKindOfQuantity.Name);
                    }
                }
            }
            if (null != DimensionName) { possibleUnitSpecKeys.Add(DimensionName); }

            return possibleUnitSpecKeys;
        }

        /// <summary>
        /// Returns the first entry BuildPossibleUnitSpecificationKeys would produce, or null when
        /// class/property, kind of quantity and dimension are all unset.
        /// </summary>
        public string BuildUnitSpecificationKey()
        {
            if ((null != ClassName) && (null != PropertyName)) { return ClassName + "." + PropertyName; }
            if (null != KindOfQuantityName) { return KindOfQuantityName; }
            if (null != DimensionName) { return DimensionName; }

            return null;
        }

        #region Overrides
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public override string ToString()
        {
            
            // An unset unit shows as an empty value rather than null.
            string unitName = "";
            if (m_unit != null)
            {
                unitName = m_unit.Name;
            }

           
            System.Text.StringBuilder allowableUnits = new System.Text.StringBuilder();
            if (m_allowableUnits != null && m_allowableUnits.Count>0)
            {
                foreach (Unit element in m_allowableUnits)
                {
                    // Each name is followed by a space, so the list ends with a trailing space.
                    allowableUnits.Append(element.Name + " ");
                }
            }


            // One labelled line per field. Unset names concatenate as empty text.
            string returnString = "ClassName:          " + ClassName +
                                "\nPropertyName:       " + PropertyName  +
                                "\nKindOfQuantityName: " +  KindOfQuantityName  +
                                "\nDimensionName:      " + DimensionName +
                                "\nUnitName:           " + unitName  + 
                                "\nAllowableUnits:     "+ allowableUnits.ToString();

            return returnString;
        }

        /// <summary>
        /// Names are compared as strings and the unit with !=. Allowable units count as equal when
        /// both are null or when they have the same count and every unit of this list is in the
        /// other, in any order.
        /// </summary>
        public override bool Equals(object obj)
        {
            UnitSpecification other = obj as UnitSpecification;
            if (null == other) { return false; }

            if (this.ClassName != other.ClassName) { return false; }
            if (this.PropertyName != other.PropertyName) { return false; }
            if (this.KindOfQuantityName != other.KindOfQuantityName) { return false; }
            if (this.DimensionName != other.DimensionName) { return false; }
            if (this.Unit != other.Unit) { return false; }

            // Compares content of allowable units instead of instance
            if (this.AllowableUnits == null && other.AllowableUnits != null)
            {
                return false;
            }
            if (this.AllowableUnits != null && other.AllowableUnits == null)
            {
                return false;
            }
            if (this.AllowableUnits != null && other.AllowableUnits != null)
            {
                if (this.AllowableUnits.Count != other.AllowableUnits.Count)
                {
                    return false;
                }
                foreach (Unit unit in this.AllowableUnits)
                {
                    if (!other.AllowableUnits.Contains(unit))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Combines only the four names with multiplier 29, leaving out unit and allowable units,
        /// so specifications that Equals calls equal always hash equally. All-null names give 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = (null == ClassName) ? 0 : ClassName.GetHashCode();
            hash = (29 * hash) + ((null == PropertyName) ? 0 : PropertyName.GetHashCode());
            hash = (29 * hash) + ((null == KindOfQuantityName) ? 0 : KindOfQuantityName.GetHashCode());
            hash = (29 * hash) + ((null == DimensionName) ? 0 : DimensionName.GetHashCode());

            return hash;
        }

        #endregion
    }

    /// <summary>
    /// Base for unit specification errors. The overloads taking a specification append its ToString
    /// text to the message.
    /// </summary>
    [Serializable]
    public class MalformedUnitSpecificationException : EnvironmentalException
    {
        public MalformedUnitSpecificationException()
        {
        }

        public MalformedUnitSpecificationException(string message)
            : base(message)
        {
        }

        public MalformedUnitSpecificationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public MalformedUnitSpecificationException(string message, UnitSpecification unitSpec)
            : base(message + "  UnitSpecification: " + unitSpec.ToString())
        {
        }

        public MalformedUnitSpecificationException(string message, UnitSpecification unitSpec, Exception innerException)
            : base( message + "UnitSpecification: " + unitSpec.ToString(), innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor required for a [Serializable] exception.
        /// </summary>
        protected MalformedUnitSpecificationException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }

    [Serializable]
    public class UnitSpecificationInconsistentException : MalformedUnitSpecificationException
    {
        public UnitSpecificationInconsistentException()
        {
        }

        public UnitSpecificationInconsistentException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Formats with invariant culture. The property setters above use this overload, since
        /// their string arguments cannot bind to the UnitSpecification[] overload.
        /// </summary>
        public UnitSpecificationInconsistentException(string message, params object[] args)
            : base(String.Format(CultureInfo.InvariantCulture, message, args))
        {
        }

        public UnitSpecificationInconsistentException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public UnitSpecificationInconsistentException(string message, params UnitSpecification[] unitSpecifications)
            : base(message + "  UnitSpecifications: " + GetUnitSpecificationsAsString(unitSpecifications))
        {
        }

        public UnitSpecificationInconsistentException(string message, Exception innerException, params UnitSpecification[] unitSpecifications)
            : base(message + "UnitSpecifications: " + GetUnitSpecificationsAsString(unitSpecifications), innerException)
        {
        }

        protected UnitSpecificationInconsistentException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        /// <summary>
        /// Joins each specification's ToString text with ", ", starting from the first element.
        /// </summary>
        private static string GetUnitSpecificationsAsString(params UnitSpecification[] unitSpecArray)
        {
            if (null == unitSpecArray) { throw ThrowingPolicy.Apply(new ArgumentNullException("unitSpecArray")); }

            string unitSpecsAsString = unitSpecArray[0].ToString();
            for (int i = 1; i < unitSpecArray.Length; i++)
            {
                unitSpecsAsString += ", " + unitSpecArray[i].ToString();
            }

            return unitSpecsAsString;
        }
    }
} 
