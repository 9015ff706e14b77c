using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Schema;
using Bentley.Units.Core;
using Bentley.Exceptions;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Units
    {
    public class UnitInitialization
        {
        #region Private Constants and Fields

        private static string KOQSchemaName = "KindOfQuantity_Schema.01.00";
        private static string DimensionSchemaName = "Dimension_Schema.01.00";
        private static string UnitSchemaName = "Units_Schema.01.00";

        private static object syncRoot = new object();

        private const string FACTOR_CONVERTER = "Factor Converter";
        private const string FACTOR_OFFSET_CONVERTER = "Factor Offset Converter";
        private const string BASEUNIT_CONVERTER = "BaseUnit Converter";
        private const string DEGREESFAHRENHEIT_CONVERTER = "DegreesFahrenheit Converter";
        private const string SLOPE_CONVERTER = "Slope Converter";
        private const string DIMENSION_CUSTOMATTRIBUTE = "Dimension_Attributes";
        private const string KOQ_CUSTOMATTRIBUTE = "KindOfQuantity_Attributes";
        private const string UNIT_CUSTOMATTRIBUTE = "Unit_Attributes";

        private bool m_unitLibraryHasBeenCleared;

        #endregion Private Constants and Fields

        #region Static Methods

        private static UnitInitialization staticInitializer;

        public static void Initialize ()
            {
            // Double-checked locking: the cheap check skips the lock once built, and the check
            // inside the lock stops two threads from each building an instance. After Clear, the
            // next call rebuilds the library.
            if (staticInitializer == null || staticInitializer.UnitLibraryHasBeenCleared)
                {
                lock (syncRoot)
                    {
                    if (staticInitializer == null || staticInitializer.UnitLibraryHasBeenCleared)
                        staticInitializer = new UnitInitialization();
                    }
                }
            }

        public static void Clear ()
            {
            if (staticInitializer != null)
                {
                lock (syncRoot)
                    {
                    if (staticInitializer != null)
                        {
                        // Setting the flag makes the next Initialize build a fresh initializer and
                        // reload the schemas into the emptied library.
                        staticInitializer.m_unitLibraryHasBeenCleared = true;
                        LibraryUnits.Current.Clear();
                        }
                    }
                }
            }

        public static UnitInitialization GetInitializer
            {
            get
                {
                Initialize();
                return staticInitializer;
                }
            }

        #endregion Static Methods

        #region Constructors

        /// <summary>
        /// The order matters here: ECObjects must be set up before any schema lookup, and the
        /// exception policy is registered only after all units loaded without error.
        /// </summary>
        private UnitInitialization ()
            {
            ECObjects.Initialize();

            LoadLibraryUnits();
            UnitsComponentDoesNotExistExceptionPolicy unitsComponentFailurePolicy = new UnitsComponentDoesNotExistExceptionPolicy();
            ExceptionPolicyConfiguration.AddHandlingPolicy(UnitsComponentDoesNotExistExceptionPolicy.PolicyName, unitsComponentFailurePolicy);
            }

        #endregion Constructors

        #region Init Methods

        /// <summary>
        /// Dimensions are loaded first, then units (which look up dimensions), then kinds of
        /// quantity (which look up dimensions). Each set is added to the library before the next
        /// set is built.
        /// </summary>
        private void LoadLibraryUnits ()
            {
            Dictionary<string, Dimension> dimensions = InitializeDimensions(null, DimensionSchemaName);
            LibraryUnits.Current.AddDimensions(dimensions);
            Dictionary<string, Unit> unitDictionary = InitiaizeUnits(null, UnitSchemaName);
            LibraryUnits.Current.AddUnits(unitDictionary);
            Dictionary<string, KindOfQuantity> KOQDictionary = InitializeKindOfQuantities(null, KOQSchemaName);
            LibraryUnits.Current.AddKindOfQuantities(KOQDictionary);
            }

        public Dictionary<string, Dimension> InitializeDimensions (string path, string dimensionSchemaName)
            {
            // A null path relies on the locaters already registered.
            if (null != path)
                {
                SetupSchemaLocater(path);
                }

            IECSchema dimensionSchema = ECObjects.LocateSchema(dimensionSchemaName, SchemaMatchType.Exact, null);
            ThrowExceptionIfSchemaNotFound(dimensionSchema, "Dimension", dimensionSchemaName, path);

            return InitializeDimensions(dimensionSchema);
            }

        public Dictionary<string, Dimension> InitializeDimensions (IECSchema dimensionSchema)
            {
            // Any failure on a class aborts the whole load and is wrapped with the class and
            // schema names. A duplicate class name fails at Add.
            if (dimensionSchema == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("dimensionSchema"));

            IECClass[] dimensionClasses = dimensionSchema.GetClasses();
            Dictionary<string, Dimension> dimensionDictionary = new Dictionary<string, Dimension>(dimensionClasses.Length);

            foreach (IECClass dimensionClass in dimensionClasses)
                {
                try
                    {
                    IECInstance customAttribute = dimensionClass.GetCustomAttributes(DIMENSION_CUSTOMATTRIBUTE);

                    if (customAttribute == null)
                        {
                        throw ThrowingPolicy.Apply(new MalformedDimensionException("The Dimension class (" + dimensionClass.Name + ") does not have a 'Dimension_Attributes' custom attribute."));
                        }

                    string displayName = customAttribute.GetAsString("DisplayName");
                    string dimensionalDescription = customAttribute.GetAsString("DimensionalDescription");
                    string dimensionalDerivation = customAttribute.GetAsString("DimensionalDerivation");

                    Dimension dimension = new Dimension(dimensionClass.Name, displayName, dimensionalDescription, dimensionalDerivation);
                    dimensionDictionary.Add(dimension.Name, dimension);
                    }
                catch (Exception e)
                    {
                    HandlingPolicy.Apply(e);
                    string message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Error Initializing the Dimension '{0}' from the schema '{1}'", dimensionClass.Name, dimensionSchema.FullName);
                    throw ThrowingPolicy.Apply(new UnitsFrameworkInitializationExecption(message, e));
                    }
                }

            return dimensionDictionary;
            }

        /// <summary>
        /// Same as InitiaizeUnits; both spellings are public entry points.
        /// </summary>
        public Dictionary<string, Unit> InitializeUnits (string path, string unitSchemaName)
            {
            return InitiaizeUnits(path, unitSchemaName);
            }

        public Dictionary<string, Unit> InitiaizeUnits (string path, string unitSchemaName)
            {
            if (null != path)
                {
                SetupSchemaLocater(path);
                }

            IECSchema unitSchema = ECObjects.LocateSchema(unitSchemaName, SchemaMatchType.Exact, null);
            ThrowExceptionIfSchemaNotFound(unitSchema, "Unit", unitSchemaName, path);

            return InitiaizeUnits(unitSchema);
            }

        public Dictionary<string, Unit> InitializeUnits (IECSchema unitsSchema)
            {
            return InitiaizeUnits(unitsSchema);
            }

        public Dictionary<string, Unit> InitiaizeUnits (IECSchema unitsSchema)
            {
            if (unitsSchema == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("unitsSchema"));

            IECClass[] unitsClasses = unitsSchema.GetClasses();
            Dictionary<string, Unit> unitsDictionary = new Dictionary<string, Unit>(unitsClasses.Length);

            // The "none" unit system acts as a marker that the standard unit systems are
            // registered; UnitSystem.FromSerializedString below relies on those systems.
            if (LibraryUnits.Current.GetUnitSystem("none") == null)
                {
                StandardUnitSystems.Initialize(LibraryUnits.Current);
                }

            foreach (IECClass unitClass in unitsClasses)
                {
                try
                    {
                    // Recursive base unit building can add a class before the loop reaches it, so
                    // a class is built once only.
                    if (!unitsDictionary.ContainsKey(unitClass.Name))
                        BuildUnitFromECClass(unitsSchema, unitClass, unitsDictionary);
                    }
                catch (ProgrammerException e)
                    {
                    HandlingPolicy.Apply(e);
                    string message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Error Initializing the Unit '{0}' from the schema '{1}'", unitClass.Name, unitsSchema.FullName);
                    throw ThrowingPolicy.Apply(new UnitsFrameworkInitializationExecption(message, e));
                    }
                }

            return unitsDictionary;
            }

        private static Unit BuildUnitFromECClass (IECSchema unitsSchema, IECClass UnitClass, Dictionary<string, Unit> unitsDictionary)
            {
            IECInstance instance = UnitClass.GetCustomAttributes(UNIT_CUSTOMATTRIBUTE);

            if (instance == null)
                {
                string msg = string.Format(System.Globalization.CultureInfo.InvariantCulture, "The Class '{0}' was expected to be a Unit but it does not have a '{1}' Custom Attribute", UnitClass.Name, UNIT_CUSTOMATTRIBUTE);
                throw ThrowingPolicy.Apply(new MalformedUnitException(msg));
                }

            string dimension = instance.GetAsString("Dimension");
            string unitSystem = instance.GetAsString("UnitSystem");
            string conversionType = instance.GetAsString("ConversionType");
            string baseUnitName = instance.GetAsString("BaseUnit");

            if (string.IsNullOrEmpty(baseUnitName))
                {
                string message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "The Unit '{0}' from the schema '{1}' does not have a base Unit.", UnitClass.Name, unitsSchema.FullName);
                throw ThrowingPolicy.Apply(new MalformedUnitException(message));
                }

            double conversionFactor = 0;
            double conversionOffset = 0;

            // Only the factor converters read ConversionFactor. If the property is absent the
            // factor stays 0; other converter types never use it.
            if (conversionType == FACTOR_CONVERTER || conversionType == FACTOR_OFFSET_CONVERTER)
                {
                IECPropertyValue value = instance.GetPropertyValue("ConversionFactor");
                if (null != value)
                    {
                    conversionFactor = value.DoubleValue;
                    }
                }

            if (conversionType == FACTOR_OFFSET_CONVERTER)
                {
                IECPropertyValue value = instance.GetPropertyValue("ConversionOffset");

                // A missing or null offset leaves 0, so a Factor Offset unit with no offset
                // behaves as a pure factor unit.
                if (value != null && !value.IsNull)
                    conversionOffset = value.DoubleValue;
                }

            UnitSystem unitsUnitSystem = UnitSystem.FromSerializedString(unitSystem);

            Dimension unitsDimension = LibraryUnits.Current.GetDimension(dimension);

            //convert the base unit if it exits in the dictionary
            Unit baseUnit = null;
            // A unit that names itself as its base unit is a root unit and keeps a null base unit.
            if (UnitClass.Name != baseUnitName)
                {
                baseUnit = LibraryUnits.Current.GetUnit(baseUnitName);
                if (null == baseUnit)
                    {
                    // A base unit already in the shared library wins over one built in this pass,
                    // so units can be chained onto a library loaded earlier.
                    if (!unitsDictionary.TryGetValue(baseUnitName, out baseUnit))
                        {
                        // The base unit was not found in the dictionary either ... which means, we have a problem.
                        // Its possible the base unit was missing.  But given that we've been passed all the units in
                        // schema it means that they had a loop
                        // OR...
                        // The base unit was defined later in the schema ... (not bloody likley, but it can happen)
                        // so lets go find it ourselves...
                        IECClass baseUnitClass = unitsSchema.GetClass(baseUnitName);

                        if (null == baseUnitClass)
                            {
                            throw ThrowingPolicy.Apply(new UnitDoesNotExistException(baseUnitName));
                            }

                        baseUnit = BuildUnitFromECClass(unitsSchema, baseUnitClass, unitsDictionary);
                        }
                    }
                }

            Unit newUnit = ConstructUnitInstance(unitsSchema, UnitClass, conversionType, baseUnit, conversionFactor, conversionOffset, unitsUnitSystem, unitsDimension);

            unitsDictionary.Add(newUnit.Name, newUnit);
            return newUnit;
            }

        private static Unit ConstructUnitInstance (IECSchema unitsSchema, IECClass unitClass, string conversionType, Unit baseUnit, double conversionFactor, double conversionOffset, UnitSystem unitsUnitSystem, Dimension unitsDimension)
            {
            Unit unit;
            if (conversionType == FACTOR_CONVERTER)
                {
                unit = new Unit(unitClass.Name, unitsDimension, unitsUnitSystem, baseUnit, conversionFactor);
                }
            else if (conversionType == FACTOR_OFFSET_CONVERTER)
                {
                unit = new Unit(unitClass.Name, unitsDimension, unitsUnitSystem, baseUnit, conversionFactor, conversionOffset);
                }
            else if (conversionType == BASEUNIT_CONVERTER)
                {
                unit = new Unit(unitClass.Name, unitsDimension, unitsUnitSystem, baseUnit, new BaseUnitConverter());
                }
            else if (conversionType == SLOPE_CONVERTER)
                {
                unit = new Unit(unitClass.Name, unitsDimension, unitsUnitSystem, baseUnit, new SlopeConverter());
                }
            else
                {
                // Any ConversionType not matched above ends up here, including the
                // DegreesFahrenheit constant, which no branch handles. The caller catches
                // ProgrammerException and wraps it with the unit and schema names.
                throw ThrowingPolicy.Apply(new ProgrammerException("Unknown Unit_Attribute[ConversionType] (" + conversionType + ") for Unit (" + unitClass.Name + ") from schema (" + unitsSchema.FullName + ")."));
                }

            return unit;
            }

        public Dictionary<string, KindOfQuantity> InitializeKindOfQuantities (string path, string KOQSchemaName)
            {
            if (null != path)
                {
                SetupSchemaLocater(path);
                }

            IECSchema KOQSchema = ECObjects.LocateSchema(KOQSchemaName, SchemaMatchType.Exact, null);
            ThrowExceptionIfSchemaNotFound(KOQSchema, "KindOfQuantity", KOQSchemaName, path);

            return InitializeKindOfQuantities(KOQSchema);
            }

        public Dictionary<string, KindOfQuantity> InitializeKindOfQuantities (IECSchema kindOfQuantitySchema)
            {
            if (kindOfQuantitySchema == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("kindOfQuantitySchema"));

            IECClass[] KOQClasses = kindOfQuantitySchema.GetClasses();
            Dictionary<string, KindOfQuantity> kindOfQuantityDictionary = new Dictionary<string, KindOfQuantity>(KOQClasses.Length);

            foreach (IECClass KOQClass in KOQClasses)
                {
                try
                    {
                    MakeKindOfQuantity(KOQClass, kindOfQuantityDictionary);
                    }
                catch (Exception e)
                    {
                    HandlingPolicy.Apply(e);
                    string message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Error Initializing the KindOfQuantity '{0}' from the schema '{1}'", KOQClass.Name, kindOfQuantitySchema.FullName);
                    throw ThrowingPolicy.Apply(new UnitsFrameworkInitializationExecption(message, e));
                    }
                }

            return kindOfQuantityDictionary;
            }

        private void MakeKindOfQuantity (IECClass KOQClass, Dictionary<string, KindOfQuantity> kindOfQuantityDictionary)
            {
            // A parent may already have been built by recursion from a child defined earlier in
            // the schema.
            if (kindOfQuantityDictionary.ContainsKey(KOQClass.Name))
                return;

            IECInstance instance = KOQClass.GetCustomAttributes(KOQ_CUSTOMATTRIBUTE);

            // A class without the attribute is logged and skipped, not treated as fatal. A child
            // that names it as parent then gets a null parent.
            if (instance == null)
                {
                string msg = string.Format(System.Globalization.CultureInfo.InvariantCulture, "The Class '{0}' was expected to be a KindOfQuantity but it does not have a '{1}' Custom Attribute", KOQClass.Name, KOQ_CUSTOMATTRIBUTE);
                ECObjects.Logger.error(msg);
                return;
                }
            string dimension = instance.GetAsString("Dimension");
            Dimension KOQDimension = LibraryUnits.Current.GetDimension(dimension);

            KindOfQuantity parentKindOfQuantity = null;
            KindOfQuantity baseKindOfQuantity = null;
            if (KOQClass.HasBaseClasses)
                {
                // Only single inheritance is allowed, because the parent is always taken from
                // BaseClasses[0].
                if (KOQClass.BaseClasses.Length > 1)
                    throw ThrowingPolicy.Apply(new MalformedKindOfQuantityException(KOQClass.Name + " has more than one base KindOfQuantity"));
                GetParentInformation(KOQClass, out parentKindOfQuantity, out baseKindOfQuantity, kindOfQuantityDictionary);
                }

            string description = instance.GetAsString("Description");

            KindOfQuantity kindOfQuantity = new KindOfQuantity(KOQClass.Name, KOQDimension, description, parentKindOfQuantity, baseKindOfQuantity);

            if (null != kindOfQuantity)
                kindOfQuantityDictionary.Add(kindOfQuantity.Name, kindOfQuantity);
            }

        // This aint pretty, but I can't store this in the Kind Of Quantity (cause the schema is read-only)
        private void GetParentInformation (IECClass KOQClass, out KindOfQuantity parentKindOfQuantity, out KindOfQuantity baseKindOfQuantity, Dictionary<string, KindOfQuantity> kindOfQuantityDictionary)
            {
            IECClass parentKOQClass = KOQClass.BaseClasses[0];
            parentKindOfQuantity = CreateKindOfQuantityIfItDoesNotExist(parentKOQClass, kindOfQuantityDictionary);

            IECClass baseKOQClass = parentKOQClass;
            // Walk up to the root of the inheritance chain. For a chain C : B : A, C gets parent B
            // and base A.
            while (baseKOQClass.HasBaseClasses)
                baseKOQClass = baseKOQClass.BaseClasses[0];

            baseKindOfQuantity = CreateKindOfQuantityIfItDoesNotExist(baseKOQClass, kindOfQuantityDictionary);
            }

        private KindOfQuantity CreateKindOfQuantityIfItDoesNotExist (IECClass KOQClass, Dictionary<string, KindOfQuantity> kindOfQuantityDictionary)
            {
            // A kind of quantity already in the shared library is reused before one from this pass
            // or a new build.
            KindOfQuantity result = LibraryUnits.Current.GetKindOfQuantity(KOQClass.Name);
            if (result == null)
                {
                if (!kindOfQuantityDictionary.TryGetValue(KOQClass.Name, out result))
                    {
                    MakeKindOfQuantity(KOQClass, kindOfQuantityDictionary);
                    // MakeKindOfQuantity adds the entry unless the class lacks the custom
                    // attribute, in which case result stays null.
                    kindOfQuantityDictionary.TryGetValue(KOQClass.Name, out result); // Its gotta be there silly
                    }
                }
            return result;
            }

        private static void SetupSchemaLocater (string path)
            {
            // Reuse an existing locater for the same path, so repeated initialization does not
            // register duplicate search paths.
            IList<IECSchemaLocater> locaters = ECObjects.FindSchemaLocater(typeof(SearchPathSchemaFileLocater));

            if (locaters != null)
                {
                foreach (SearchPathSchemaFileLocater locater in locaters)
                    {
                    if (locater.SearchPath == path)
                        return;
                    }
                }

            ECObjects.AddSchemaLocater(new SearchPathSchemaFileLocater() { SearchPath = path });
            }

        /// <summary>
        /// Call this from the Bentley.Units.Core.LibraryUnits.Current.Clear()
        /// </summary>
        public void ClearUnitLibrary ()
            {
            m_unitLibraryHasBeenCleared = true;
            LibraryUnits.Current.Clear();
            }

        public bool UnitLibraryHasBeenCleared
            {
            get { return m_unitLibraryHasBeenCleared; }
            }

        private void ThrowExceptionIfSchemaNotFound (IECSchema schema, string typeOfSchemaExpected, string schemaName, string path)
            {
            // The message names the search path when one was given, or the assembly's embedded
            // schemas otherwise.
            if (schema == null && path != null)
                throw ThrowingPolicy.Apply(new UnitsFrameworkInitializationExecption(string.Format("The {0} schema '{1}' could not be loaded from the path {2}", typeOfSchemaExpected, schemaName, path)));
            else if (schema == null)
                throw ThrowingPolicy.Apply(new UnitsFrameworkInitializationExecption(string.Format("The {0} schema '{1}' could not be loaded from the Bentley.ECObjects.2.0.dll", typeOfSchemaExpected, schemaName)));
            }

        #endregion
        }
    }
