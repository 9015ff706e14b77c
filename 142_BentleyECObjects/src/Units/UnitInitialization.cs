/*
 * Builds the in-memory units library from three EC schemas located by exact name: dimensions
 * first, then units, then kinds of quantity. Each one is read from the custom attributes of the
 * schema's classes and added to LibraryUnits.Current. A single static instance does the load in
 * its constructor and is created lazily under a double-checked lock. Clear flags that instance and
 * empties the library, so the next Initialize builds a fresh one. Separate static entry points
 * apply customization schemas, sorted by name, which relabel existing dimensions and units or add
 * new ones. Units and kinds of quantity look up their dimension in the library, so dimensions must
 * be loaded before either of them.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.Units;
using Bentley.Units.Core;
using Angle = Bentley.Geometry.Angle;
#endregion

namespace Bentley.ECObjects.Units
    {

    //<summary>
    // Initializes the UnitsFramework pseudo singleton.
    //</summary>
    //--------------+---------------+---------------+---------------+---------------+------
    public partial class UnitInitialization
        {
        #region PrivateConstants
        /// <summary>
        /// These names are passed to ECObjects.LocateSchema with SchemaMatchType.Exact, so the
        /// version suffix must match the schema exactly.
        /// </summary>
        static string KOQSchemaName = "KindOfQuantity_Schema.01.01";
        static string DimensionSchemaName = "Dimension_Schema.01.00";
        static string UnitSchemaName = "Units_Schema.01.00";

        /// <summary>
        /// Lock object shared by Initialize and Clear, so that building and clearing the single
        /// instance never overlap.
        /// </summary>
        static private object syncRoot = new Object();
        /// <summary>
        /// The one live initializer: null until the first Initialize, and replaced by a new
        /// instance once it has been flagged as cleared.
        /// </summary>
        static UnitInitialization staticInitializer;

        /// <summary>
        /// Compared with ==, an ordinal match, against the ConversionType property of
        /// Unit_Attributes; a value that has no branch in ConstructUnitInstance ends in a
        /// MalformedUnitException.
        /// </summary>
        const string FACTOR_CONVERTER = "Factor Converter";
        const string FACTOR_OFFSET_CONVERTER = "Factor Offset Converter";
        const string BASEUNIT_CONVERTER = "BaseUnit Converter";
        const string NOOP_CONVERTER = "NoOp Converter";
        const string DEGREESFAHRENHEIT_CONVERTER = "DegreesFahrenheit Converter";
        const string SLOPE_CONVERTER = "Slope Converter";

        //Dimension customattribute and property
        const string DIMENSION_CUSTOMATTRIBUTE = "Dimension_Attributes";

        // KOQ customattribute and property
        const string KOQ_CUSTOMATTRIBUTE = "KindOfQuantity_Attributes";

        // Unit customattribute and property
        const string UNIT_CUSTOMATTRIBUTE = "Unit_Attributes";

        // Dimension properties
        const string DIMENSION_PROPNAME = "Dimension"; //Yes, interestingly enough Unit_Attributes includes a Dimension name property.
        /// <summary>
        /// Read from Unit_Attributes for both library units and unit customizations; a unit whose
        /// BaseUnit equals its own class name is treated as a base unit.
        /// </summary>
        const string BASEUNIT_PROPNAME = "BaseUnit";
        const string SHORTLABEL_PROPNAME = "ShortLabel";
        const string LABEL_PROPNAME = "Label";
        /// <summary>
        /// Property of Dimension_Attributes that supplies the dimension's long display label.
        /// </summary>
        const string DIMENSION_DISPLAYLABEL_PROPNAME = "DisplayName";

        /// <summary>
        /// IsMatch is not anchored, so any name containing "UnitsCustomization", three digits and
        /// an underscore matches: "UnitsCustomization001_Metric" and "XUnitsCustomization123_"
        /// match, but "UnitsCustomization01_Metric" does not.
        /// </summary>
        static Regex s_unitsCustoimzationFormatRegex = new Regex(@"UnitsCustomization\d\d\d_.*", RegexOptions.Compiled | RegexOptions.CultureInvariant);
        #endregion

        /// <summary>
        /// Once true, this instance counts as stale, and Initialize replaces it instead of reusing
        /// it.
        /// </summary>
        bool m_unitLibraryHasBeenCleared = false;

        //Force the unit library to initialize upon a call to Initialize();
        public static void Initialize()
            {
            // The first check skips the lock when a usable instance already exists. The second
            // check, inside the lock, ensures that only one of several racing threads builds the
            // instance.
            if (staticInitializer == null || staticInitializer.UnitLibraryHasBeenCleared)
                {
                lock (syncRoot)
                    {
                    if (staticInitializer == null || staticInitializer.UnitLibraryHasBeenCleared)
                        {
                        // The constructor loads the whole library while the lock is held, so other
                        // callers of Initialize wait until loading finishes.
                        staticInitializer = new UnitInitialization();
                        }
                    }
                }
            }

        //<summary>
        // Forces a clear
        // The instance of UnitsFramework will reinitialize the next time a method is called.
        //</summary>
        public static void Clear()
            {
            // Uses the same double-checked pattern as Initialize. The instance itself is kept, but
            // the flag makes the next Initialize build a new one and reload the library.
            if (staticInitializer != null)
                {
                lock (syncRoot)
                    {
                    if (staticInitializer != null)
                        {
                        staticInitializer.m_unitLibraryHasBeenCleared = true;
                        LibraryUnits.Current.Clear();
                        }
                    }
                }
            }

        #region Properties

        /// <summary>
        /// Always goes through Initialize, so reading this after a Clear triggers a full reload
        /// before the instance is returned.
        /// </summary>
        public static UnitInitialization GetInitializer
            {
            get
                {
                UnitInitialization.Initialize();
                return staticInitializer;
                }
            }
        #endregion

        private UnitInitialization ()
            {
            // ECObjects must be initialized before LocateSchema can find the three units schemas.
            ECObjects.Initialize();

            // Runs the three loads in dependency order; any failure propagates out of the
            // constructor, so staticInitializer is not assigned.
            LoadLibraryUnits();

            //Add an exception handling policy for UnitsComponentDoesNotExistExceptions.
            UnitsComponentDoesNotExistExceptionPolicy exceptionHandling = new UnitsComponentDoesNotExistExceptionPolicy();
            // Registers the handling policy under its PolicyName so that
            // UnitsComponentDoesNotExistException is processed by this policy.
            ExceptionPolicyConfiguration.AddHandlingPolicy (UnitsComponentDoesNotExistExceptionPolicy.PolicyName, exceptionHandling);
            }


        /// <summary>
        /// Each dictionary is added to the library before the next schema is read, because building
        /// units and kinds of quantity looks up dimensions in LibraryUnits.Current.
        /// </summary>
        private void LoadLibraryUnits ()
            {
            //Initialize Dimensions
            Dictionary<string, Dimension> dimensions = InitializeDimensions (null, DimensionSchemaName);
            LibraryUnits.Current.AddDimensions (dimensions);

            //Initialize Units
            Dictionary<string, Unit> units = InitiaizeUnits (null, UnitSchemaName);
            // Adding units here, before the kinds of quantity are built, puts them in the library
            // first.
            LibraryUnits.Current.AddUnits (units);

            //Initialize Kind Of Quantities
            Dictionary<string, KindOfQuantity> KindOfQuantities = InitializeKindOfQuantities (null, KOQSchemaName);
            LibraryUnits.Current.AddKindOfQuantities (KindOfQuantities);
            }

        #region Dimensions

        /// <summary>
        /// A non-null path adds a search-path locater, at most once per distinct path. A null path
        /// relies on the locaters already registered.
        /// </summary>
        public Dictionary<string, Dimension> InitializeDimensions (string path, string dimensionSchemaName)
            {
            if (path != null)
                {
                SetupSchemaLocater (path);
                }

            //Get the container for dimensions
            IECSchema dimensionsSchema = ECObjects.LocateSchema (dimensionSchemaName, SchemaMatchType.Exact, null);
            // Throws UnitsFrameworkInitializationExecption when the schema was not found, so the
            // overload below never receives a null schema from here.
            ThrowExceptionIfSchemaNotFound (dimensionsSchema, DIMENSION_PROPNAME, dimensionSchemaName, path);

            //Make singletons for the dimensions.
            return InitializeDimensions(dimensionsSchema);
            }

        /// <summary>
        /// Every class in the schema must carry Dimension_Attributes. The first class that fails
        /// stops the whole load with a UnitsFrameworkInitializationExecption that wraps the cause.
        /// </summary>
        public Dictionary<string, Dimension> InitializeDimensions (IECSchema dimensionSchema)
            {
            if (dimensionSchema == null)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("dimensionSchema"));
                }

            IECClass[] dimensionClasses = dimensionSchema.GetClasses();
            // The capacity is the class count, because at most one dimension is produced per
            // class.
            Dictionary<string, Dimension> dimensionDictionary = new Dictionary<string, Dimension> (dimensionClasses.Length); 

            foreach (IECClass dimensionClass in dimensionClasses)
                {
                try
                    {
                    IECInstance dimensionCustomAttribute = dimensionClass.GetCustomAttributes (DIMENSION_CUSTOMATTRIBUTE);

                    if (null == dimensionCustomAttribute)
                        {
                        // Thrown inside the try, so the catch below wraps it again with the class
                        // and schema names.
                        throw ThrowingPolicy.Apply (new MalformedDimensionException ("The Dimension class (" + dimensionClass.Name + ") does not have a 'Dimension_Attributes' custom attribute."));
                        }

                    // Passes false, so library dimensions keep the labels given to the Dimension
                    // constructor and get no custom labels.
                    BuildDimensionFromECClass (dimensionSchema, dimensionClass, dimensionCustomAttribute, dimensionDictionary, false);
                    }
                catch (Exception e)
                    {
                    // The policy is applied to the original exception before it is wrapped and
                    // rethrown through ThrowingPolicy.
                    HandlingPolicy.Apply (e);
                    var message = string.Format (CultureInfo.InvariantCulture, "Error Initializing the Dimension '{0}' from the schema '{1}'",  dimensionClass.Name, dimensionSchema.FullName);
                    throw ThrowingPolicy.Apply (new UnitsFrameworkInitializationExecption (message, e));
                    }
                }

            return dimensionDictionary;
            }

        //--------------------------------------------------------------------------------------
        // setDisplayLabels will be true when creating a dimension from a dimension customization schema
        //--------------------------------------------------------------------------------------
        private static void BuildDimensionFromECClass (IECSchema dimensionSchema, IECClass dimensionClass, IECInstance dimensionCustomAttribute, Dictionary<string, Dimension> dimensionDictionary, bool setDisplayLabels)
            {
            // All three properties are required. A failure reading any of them becomes a
            // MalformedDimensionException that names the class and the schema.
            string unitsDisplayLabel;
            string dimensionalDescription;
            string dimensionalDerivation;
            try
                {
                unitsDisplayLabel = dimensionCustomAttribute.GetAsString(DIMENSION_DISPLAYLABEL_PROPNAME);
                dimensionalDescription = dimensionCustomAttribute.GetAsString("DimensionalDescription");
                dimensionalDerivation = dimensionCustomAttribute.GetAsString("DimensionalDerivation");
                }
            catch (Exception e)
                {
                HandlingPolicy.Apply (e);
                var message = string.Format (CultureInfo.InvariantCulture, "The Dimension '{0}' from the schema '{1}' is missing a necessary property.", dimensionClass.Name, dimensionSchema.FullName);
                throw ThrowingPolicy.Apply (new MalformedDimensionException (message, e));
                }

            // The dimension takes its name from the EC class name, and that name is the key used
            // in the library.
            var dimension = new Dimension (dimensionClass.Name, unitsDisplayLabel, dimensionalDescription, dimensionalDerivation);

            // Only customization schemas take this branch: DisplayName becomes the custom long
            // label and the class DisplayLabel becomes the custom short label.
            if (true == setDisplayLabels)
                {
                dimension.SetCustomLabel (unitsDisplayLabel);
                dimension.SetCustomShortLabel (dimensionClass.DisplayLabel);
                }

            // Dictionary.Add throws ArgumentException on a duplicate name. During a library load
            // that exception is wrapped by InitializeDimensions.
            dimensionDictionary.Add (dimension.Name, dimension);
            }

        #region Dimensions ECObjects callbacks /  Dimension Display Customizations

        /// <summary>
        /// Classes without Dimension_Attributes are skipped quietly, unlike InitializeDimensions.
        /// An existing dimension only gets new labels. An unknown one is built with custom labels
        /// into a local dictionary and added to the library after the loop.
        /// </summary>
        public static void LoadDimensionCustomizations (IECSchema schema)
            {
            if (schema == null)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schema"));
                }

            var newDimensions = new Dictionary<string, Dimension>();
            foreach (IECClass dimensionClass in schema)
                {
                IECInstance dimensionAttributes;
                if (TryGetDimensionAttribute (dimensionClass, out dimensionAttributes))
                    {
                    var dimensionName = dimensionClass.Name;
                    var dimensionToCustomize = LibraryUnits.Current.GetDimension (dimensionName);
                    if (null == dimensionToCustomize)
                        {
                        // The dimension doesn't exist in the library yet, so we'll add a new one
                        BuildDimensionFromECClass (schema, dimensionClass, dimensionAttributes, newDimensions, true);
                        // The continue keeps a freshly built dimension from being relabeled as if
                        // it already existed in the library.
                        continue;
                        }

                    SetNewDimensionDisplayLabels (dimensionToCustomize, dimensionClass, dimensionAttributes);
                    }
                }

            // Adds each new dimension only if the library still has no dimension with that name
            // when this second pass runs.
            foreach (var newDimension in newDimensions.Values)
                {
                if (null == LibraryUnits.Current.GetDimension (newDimension.Name))
                    {
                    LibraryUnits.Current.AddDimension (newDimension);
                    }
                }
            }

        /// <summary>
        /// The attribute comes back in the out parameter so that callers can read it without a
        /// second lookup; the result is null when the class has no such attribute.
        /// </summary>
        private static bool TryGetDimensionAttribute (IECClass dimensionClass, out IECInstance dimensionAttribute)
            {
            dimensionAttribute = dimensionClass.GetCustomAttributes (DIMENSION_CUSTOMATTRIBUTE);
            return null != dimensionAttribute;
            }

        private static void SetNewDimensionDisplayLabels (Dimension dimension, IECClass dimensionClass, IECInstance dimensionAttribute)
            {
            // A missing DisplayName gives "", which the check below treats as no customization.
            var newDimensionLabel = ECInstanceHelper.GetInstanceStringValue (dimensionAttribute, DIMENSION_DISPLAYLABEL_PROPNAME, "");
            var newShortDimensionLabel = dimensionClass.DisplayLabel;
            // Apply custom dimension labels if they are supplied.
            if (false == string.IsNullOrEmpty (newDimensionLabel))
                {
                    dimension.SetCustomLabel (newDimensionLabel);
                }

            // Apply custom dimension short labels if they are supplied.
            if ((false == string.IsNullOrEmpty (newShortDimensionLabel)) && dimensionClass.DisplayLabel != dimensionClass.Name)
                {
                dimension.SetCustomShortLabel (newShortDimensionLabel);
                }
            }
        #endregion
        #endregion

        #region Units

        /// <summary>
        /// Forwards to InitiaizeUnits, so both spellings behave identically.
        /// </summary>
        public Dictionary<string, Unit> InitializeUnits (string path, string unitSchemaName)
            {
            return InitiaizeUnits (path, unitSchemaName);
            }

        public Dictionary<string, Unit> InitiaizeUnits (string path, string unitSchemaName)
            {
            if (path != null)
                {
                SetupSchemaLocater (path);
                }

            IECSchema unitsSchema = ECObjects.LocateSchema (unitSchemaName, SchemaMatchType.Exact, null);
            // "Unit" only appears in the error message to say which kind of schema was missing.
            ThrowExceptionIfSchemaNotFound (unitsSchema, "Unit", unitSchemaName, path);

            return InitiaizeUnits (unitsSchema);
            }

        /// <summary>
        /// Keeps only names that match the customization pattern and sorts them with List.Sort's
        /// default string comparer. A null array gives an empty list, and a null entry makes
        /// Regex.IsMatch throw ArgumentNullException. Example: {"UnitsCustomization002_B", "Other",
        /// "UnitsCustomization001_A"} becomes ["UnitsCustomization001_A",
        /// "UnitsCustomization002_B"].
        /// </summary>
        public static IList<string> CreateListOfUnitCustomizationSchemaNames (params string[] schemaNames)
            {
            var unitCustomizations = new List<string>();
            if (null == schemaNames)
                {
                return unitCustomizations;
                }

            foreach (var schemaName in schemaNames)
                {
                if (IsUnitCustomizationSchema (schemaName))
                    {
                    unitCustomizations.Add (schemaName);
                    }
                }

            // Sort the schema deterministically so that we have the same building order for customization in different languages
            unitCustomizations.Sort();
            return unitCustomizations;
            }

        public static bool IsUnitCustomizationSchema (string schemaName)
            {
            return s_unitsCustoimzationFormatRegex.IsMatch (schemaName);
            }

        /// <summary>
        /// Applies the schemas in ordinal name order. For each schema, dimensions are loaded before
        /// units, so a new unit can find a new dimension declared in the same schema. A null array
        /// throws ArgumentNullException from the sort.
        /// </summary>
        public static void LoadUnitsFrameworkCustomizations (params IECSchema[] unitCustomizationSchemas)
            {
            var sortedSchemaList = SortUnitsFrameworkCustomizationSchemas (unitCustomizationSchemas);

            foreach (var schema in sortedSchemaList)
                {
                // Dimension Customizations must be loaded first.
                LoadDimensionCustomizations (schema);
                LoadUnitCustomizations (schema);
                }
            }

        /// <summary>
        /// Copies the array into a new list before sorting, so the caller's array keeps its order.
        /// Ordinal comparison orders "UnitsCustomization009_Y" before "UnitsCustomization010_X",
        /// and puts uppercase letters before lowercase ones.
        /// </summary>
        public static IList<IECSchema> SortUnitsFrameworkCustomizationSchemas (params IECSchema[] unitCustomizationSchemas)
            {
            if (null == unitCustomizationSchemas)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("unitCustomizationSchemas"));
                }

            List<IECSchema> orderList = new List<IECSchema> (unitCustomizationSchemas);

            orderList.Sort (new SchemaSorter());

            return orderList;
            }

        private class SchemaSorter : IComparer<IECSchema>
            {
            /// <summary>
            /// Compares names by ordinal character codes, independent of the current culture; every
            /// entry must be non-null because Name is read directly.
            /// </summary>
            public int Compare (IECSchema x, IECSchema y)
                {
                return string.CompareOrdinal (x.Name, y.Name);
                }
            }
        #endregion

        #region Units ECObjects callbacks / Units Customizations
        /// <summary>
        /// For each class with Unit_Attributes, an existing library unit is relabeled, and an
        /// unknown one is built with custom labels into a local dictionary. New units reach the
        /// library only after all classes are scanned. Classes without the attribute are skipped.
        /// </summary>
        public static void LoadUnitCustomizations (IECSchema schema)
            {
            if (schema == null)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schema"));
                }

            var newUnits = new Dictionary<string, Unit>();

            foreach (IECClass unitsClass in schema)
                {
                IECInstance unitAttribute;
                if (TryGetUnitSpecification (unitsClass, out unitAttribute))
                    {
                    var unitName = unitsClass.Name;
                    var unitToCustomize = LibraryUnits.Current.GetUnit (unitName);
                    if (null == unitToCustomize)
                        {
                        // BuildUnitFromECClass also builds missing base units and adds them to
                        // newUnits. Without this check, a unit built earlier as a base unit would
                        // be added a second time and Dictionary.Add would throw.
                        if (false == newUnits.ContainsKey (unitName))
                            {
                            BuildUnitFromECClass (schema, unitsClass, newUnits, true);
                            }
                        continue;
                        }

                    SetNewUnitDisplayLabels (unitToCustomize, unitAttribute);
                    }
                }

            // Adds each built unit only if the library has not gained a unit with that name in the
            // meantime.
            foreach (var newUnit in newUnits.Values)
                {
                if (null == LibraryUnits.Current.GetUnit (newUnit.Name))
                    {
                    LibraryUnits.Current.AddUnit (newUnit);
                    }
                }
            }

        /// <summary>
        /// Same pattern as TryGetDimensionAttribute, applied to Unit_Attributes.
        /// </summary>
        private static bool TryGetUnitSpecification (IECClass ecClass, out IECInstance unitAttribute)
            {
            unitAttribute = ecClass.GetCustomAttributes (UNIT_CUSTOMATTRIBUTE);
            return null != unitAttribute;
            }

        /// <summary>
        /// Missing properties read as string.Empty. Labels change only when the customization's
        /// Dimension and BaseUnit equal the existing unit's, so a class that describes the unit
        /// differently cannot relabel it. Example: Dimension and BaseUnit match and ShortLabel
        /// differs from unit.ShortLabel, so the short label is set; a missing Dimension gives "",
        /// no match, and nothing changes.
        /// </summary>
        private static void SetNewUnitDisplayLabels (Unit unit, IECInstance unitAttribute)
            {
            var newUnitShortLabel = ECInstanceHelper.GetInstanceStringValue (unitAttribute, SHORTLABEL_PROPNAME, string.Empty);
            var newUnitLabel = ECInstanceHelper.GetInstanceStringValue (unitAttribute, LABEL_PROPNAME, string.Empty);
            var dimensionInUnitCustomization = ECInstanceHelper.GetInstanceStringValue (unitAttribute, DIMENSION_PROPNAME, string.Empty);
            var baseUnitInUnitCustomization = ECInstanceHelper.GetInstanceStringValue (unitAttribute, BASEUNIT_PROPNAME, string.Empty);

            if (string.Equals (dimensionInUnitCustomization, unit.Dimension.Name) &&
                string.Equals (baseUnitInUnitCustomization, unit.BaseUnit.Name))
                {
                // An empty label, or one equal to the current label, is skipped, so custom labels
                // are set only for real changes.
                if (string.IsNullOrEmpty (newUnitShortLabel) == false && false == string.Equals (newUnitShortLabel, unit.ShortLabel))
                    {
                    unit.SetCustomShortUnitLabel (newUnitShortLabel);
                    }

                if (string.IsNullOrEmpty (newUnitLabel) == false && false == string.Equals (newUnitLabel, unit.Label))
                    {
                    unit.SetCustomUnitLabel (newUnitLabel);
                    }
                }
            }
        #endregion
        #region Units ECObject Callbacks for Library Units

        public Dictionary<string, Unit> InitializeUnits (IECSchema unitsSchema)
            {
            return InitiaizeUnits (unitsSchema);
            }

        /// <summary>
        /// Every class in the schema must describe a unit. The first ProgrammerException is wrapped
        /// with the class and schema names; exceptions of other types propagate unwrapped.
        /// </summary>
        public Dictionary<string, Unit> InitiaizeUnits (IECSchema unitsSchema)
            {
            if (unitsSchema == null)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("unitsSchema"));
                }

            IECClass[] unitClasses = unitsSchema.GetClasses();
            Dictionary<string, Unit> unitDictionary = new Dictionary<string, Unit> (unitClasses.Length);

            //Because we already build the keyofquantity UnitSystems, but we cannot guarantee this class has been initialized.  Simply initializing it will not hurt.
            if (null == LibraryUnits.Current.GetUnitSystem ("none"))
                {
                StandardUnitSystems.Initialize (LibraryUnits.Current);
                }

            foreach (IECClass unitClass in unitClasses)
                {
                try
                    {
                    //Create the unit if it hasn't already been created.
                    if (false == unitDictionary.ContainsKey (unitClass.Name))
                        {
                        BuildUnitFromECClass (unitsSchema, unitClass, unitDictionary, false);
                        }
                    }
                catch (ProgrammerException e)
                    {
                    HandlingPolicy.Apply (e);
                    var message = string.Format (CultureInfo.InvariantCulture, "Error Initializing the Unit '{0}' from the schema '{1}'", unitClass.Name, unitsSchema.FullName);
                    throw ThrowingPolicy.Apply (new UnitsFrameworkInitializationExecption (message, e));
                    }
                }

            return unitDictionary;
            }

        //--------------------------------------------------------------------------------------
        // setDisplayLabels will be true when creating a unit from a units customization schema
        //--------------------------------------------------------------------------------------
        private static Unit BuildUnitFromECClass (IECSchema unitsSchema, IECClass UnitClass, Dictionary<string, Unit> unitsDictionary, bool setDisplayLabels)
            {
            // Shared by the library load (setDisplayLabels false) and by customizations (true). It
            // validates the attribute, makes sure the base unit exists, possibly by recursion,
            // then constructs the unit and adds it to the dictionary passed in.
            IECInstance unitAttribute = UnitClass.GetCustomAttributes (UNIT_CUSTOMATTRIBUTE);
            if (null == unitAttribute)
                {
                var message = string.Format (CultureInfo.InvariantCulture, "The Class '{0}' was expected to be a Unit but it does not have a '{1}' Custom Attribute", UnitClass.Name, UNIT_CUSTOMATTRIBUTE);
                throw ThrowingPolicy.Apply (new MalformedUnitException (message));
                }

            string dimension;
            string unitSystem;
            string conversionType;
            string baseUnit;

            try
                {
                // The four string properties are required for every conversion type; a failure
                // reading any of them becomes a MalformedUnitException.
                dimension = unitAttribute.GetAsString (DIMENSION_PROPNAME);
                unitSystem = unitAttribute.GetAsString ("UnitSystem");
                conversionType = unitAttribute.GetAsString ("ConversionType");
                baseUnit = unitAttribute.GetAsString (BASEUNIT_PROPNAME);
                }
            catch (Exception e)
                {
                HandlingPolicy.Apply (e);
                var message = string.Format (CultureInfo.InvariantCulture, "The Unit '{0}' from the schema '{1}' does not have all of the information required.", UnitClass.Name, unitsSchema.FullName);
                throw ThrowingPolicy.Apply (new MalformedUnitException (message, e));
                }

            // A null or empty BaseUnit is rejected; a base unit names itself rather than leaving
            // this empty.
            if (string.IsNullOrEmpty (baseUnit))
                {
                var message = string.Format (CultureInfo.InvariantCulture, "The Unit '{0}' from the schema '{1}' does not have a base Unit.", UnitClass.Name, unitsSchema.FullName);
                throw ThrowingPolicy.Apply (new MalformedUnitException (message));
                }

            // Both values stay 0.0 unless the conversion type below needs them, and
            // ConstructUnitInstance passes them on only for the factor converters.
            double conversionFactor = 0.0;
            double conversionOffset = 0.0;

            // Both factor converters need ConversionFactor. A property that is missing or null is
            // an error, rather than silently becoming 0.0.
            if (FACTOR_CONVERTER == conversionType || FACTOR_OFFSET_CONVERTER == conversionType)
                {
                var conversionFactorProperty = unitAttribute.GetPropertyValue ("ConversionFactor");
                if (null == conversionFactorProperty || true == conversionFactorProperty.IsNull)
                    {
                    var message = string.Format (CultureInfo.InvariantCulture, "The Unit '{0}' from the schema '{1}' uses the Factor or Factor Offset converter but does not provide a value for the ConversionFactor property.", UnitClass.Name, unitsSchema.FullName);
                    throw ThrowingPolicy.Apply (new MalformedUnitException (message));
                    }

                conversionFactor = conversionFactorProperty.DoubleValue;
                }

            // Only the factor offset converter needs ConversionOffset, and it needs
            // ConversionFactor as well.
            if (FACTOR_OFFSET_CONVERTER == conversionType)
                {
                var conversionOffsetProperty = unitAttribute.GetPropertyValue ("ConversionOffset");
                if (null == conversionOffsetProperty || true == conversionOffsetProperty.IsNull)
                    {
                    var message = string.Format (CultureInfo.InvariantCulture, "The Unit '{0}' from the schema '{1}' uses the Factor Offset converter but does not provide a value for the ConversionOffset property.", UnitClass.Name, unitsSchema.FullName);
                    throw ThrowingPolicy.Apply (new MalformedUnitException (message));
                    }

                conversionOffset = conversionOffsetProperty.DoubleValue;
                }

            // A unit using the base unit converter must list itself as its BaseUnit; otherwise the
            // definitions contradict each other.
            if (BASEUNIT_CONVERTER == conversionType &&
                UnitClass.Name != baseUnit)
                {
                var message = string.Format (CultureInfo.InvariantCulture, "The Unit '{0}' from the schema '{1}' claims to be a base unit but it's base unit property is '{2}' rather than '{0}' as expected.", UnitClass.Name, unitsSchema.FullName, baseUnit);
                throw ThrowingPolicy.Apply (new MalformedUnitException (message));
                }

            UnitSystem unitsUnitSystem = UnitSystem.FromSerializedString (unitSystem);
            // Looked up in the library, so the dimensions must be loaded before units are built.
            Dimension unitsDimension = LibraryUnits.Current.GetDimension (dimension);
            Unit unitsBaseUnit = null;

            // Check to see if the base or the base's base unit. If so then the base has not be constructed yet...construct it.
            if (UnitClass.Name != baseUnit)
                {
                unitsBaseUnit = LibraryUnits.Current.GetUnit (baseUnit);
                if (null == unitsBaseUnit && false == unitsDictionary.TryGetValue (baseUnit, out unitsBaseUnit))
                    {
                    var baseUnitClass = unitsSchema.GetClass (baseUnit);
                    if (null == baseUnitClass)
                        {
                        // The base unit must exist in the library, in this pass, or as a class in
                        // the same schema.
                        throw ThrowingPolicy.Apply (new UnitDoesNotExistException (baseUnit));
                        }
                    // setDisplayLabels is passed through, so base units built during a
                    // customization also take their custom labels.
                    unitsBaseUnit = BuildUnitFromECClass (unitsSchema, baseUnitClass, unitsDictionary, setDisplayLabels);
                    }
                }

            Unit unit = ConstructUnitInstance (unitsSchema, UnitClass,
                conversionType, unitsBaseUnit, conversionFactor, conversionOffset, unitsUnitSystem, unitsDimension);

            if (true == setDisplayLabels)
                {
                // Only for customizations: a non-empty Label or ShortLabel from the attribute
                // becomes the unit's custom label.
                string unitCustomizationLabel = ECInstanceHelper.GetInstanceStringValue (unitAttribute, LABEL_PROPNAME, "");
                string unitCustomizationShortLabel = ECInstanceHelper.GetInstanceStringValue (unitAttribute, SHORTLABEL_PROPNAME, "");
                if (false == string.IsNullOrEmpty (unitCustomizationLabel))
                    {
                    unit.SetCustomUnitLabel (unitCustomizationLabel);
                    }
                if (false == string.IsNullOrEmpty (unitCustomizationShortLabel))
                    {
                    unit.SetCustomShortUnitLabel (unitCustomizationShortLabel);
                    }
                }

            // Dictionary.Add throws on a duplicate name; callers check ContainsKey before building
            // to avoid that.
            unitsDictionary.Add (unit.Name, unit);
            return unit;
            }

        /// <summary>
        /// Maps the conversion type string to a Unit constructor overload. Exceptions thrown by the
        /// constructors are wrapped as MalformedUnitException.
        /// </summary>
        private static Unit ConstructUnitInstance (IECSchema unitsSchema, IECClass unitClass, string conversionType, Unit baseUnit, double conversionFactor, double conversionOffset, UnitSystem unitsUnitSystem, Dimension unitsDimension)
            {
            Unit unit = null;
            bool isBadConversionType = false;
            try
                {
                if (FACTOR_CONVERTER == conversionType)
                    {
                    unit = new Unit (unitClass.Name, unitsDimension, unitsUnitSystem, baseUnit, conversionFactor);
                    }
                else if (FACTOR_OFFSET_CONVERTER == conversionType)
                    {
                    unit = new Unit (unitClass.Name, unitsDimension, unitsUnitSystem, baseUnit, conversionFactor, conversionOffset);
                    }
                else if (BASEUNIT_CONVERTER == conversionType)
                    {
                    unit = new Unit (unitClass.Name, unitsDimension, unitsUnitSystem, baseUnit, new BaseUnitConverter());
                    }
                else if (NOOP_CONVERTER == conversionType)
                    {
                    unit = new Unit (unitClass.Name, unitsDimension, unitsUnitSystem, baseUnit, new NoOpConverter());
                    }
                else if (SLOPE_CONVERTER == conversionType)
                    {
                    unit = new Unit (unitClass.Name, unitsDimension, unitsUnitSystem, baseUnit, new SlopeConverter());
                    }
                else
                    {
                    // An unknown type is only flagged here and reported after the try, so its
                    // message names the bad value instead of being wrapped as a construction
                    // failure.
                    isBadConversionType = true;
                    }
                }
            catch (Exception e)
                {
                HandlingPolicy.Apply (e);
                var message = string.Format (CultureInfo.InvariantCulture, "Unable to construct Unit singleton for the unit '{0}'", unitClass.Name);
                throw ThrowingPolicy.Apply (new MalformedUnitException (message, e));
                }

            if (true == isBadConversionType)
                {
                var message = string.Format (CultureInfo.InvariantCulture, "Unexpected Unit_Attribute.ConversionType value:  '{0}' for the unit '{1}' from the schema '{2}'.", conversionType, unitClass.Name, unitsSchema.FullName);
                throw ThrowingPolicy.Apply (new MalformedUnitException (message));
                }

            return unit;
            }
        #endregion

        #region KoqSchema Initialization
        /// <summary>
        /// Same pattern as InitializeDimensions(string, string): optionally add a locater, locate
        /// the schema exactly, throw if it is missing, then build.
        /// </summary>
        public Dictionary<string, KindOfQuantity> InitializeKindOfQuantities (string path, string KOQSchemaName)
            {
            if (path != null)
                {
                SetupSchemaLocater (path);
                }

            //Get the container for the Kind Of Quantity ECClasses
            IECSchema KindOfQuantitiesSchema = ECObjects.LocateSchema (KOQSchemaName, SchemaMatchType.Exact, null);
            ThrowExceptionIfSchemaNotFound (KindOfQuantitiesSchema, "KindOfQuantity", KOQSchemaName, path);

            //Make singletons of the new Kind Of Quantities
            return InitializeKindOfQuantities (KindOfQuantitiesSchema);
            }

        /// <summary>
        /// Each class goes through MakeKindOfQuantity. Any exception is wrapped with the class and
        /// schema names, and it stops the load.
        /// </summary>
        public Dictionary<string, KindOfQuantity> InitializeKindOfQuantities (IECSchema kindOfQuantitySchema)
            {
            if (kindOfQuantitySchema == null)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("kindOfQuantitySchema"));
                }

            IECClass[] koqClasses = kindOfQuantitySchema.GetClasses();
            Dictionary<string, KindOfQuantity> kindOfQuantityDictionary = new Dictionary<string, KindOfQuantity> (koqClasses.Length); //this is dictionary on all koqs

            foreach (IECClass KOQClass in koqClasses)
                {
                try
                    {
                    // Parents are built on demand during this call, so classes can appear in any
                    // order in the schema.
                    MakeKindOfQuantity (KOQClass, kindOfQuantityDictionary);
                    }
                catch (Exception e)
                    {
                    HandlingPolicy.Apply (e);
                    var message = string.Format (CultureInfo.InvariantCulture, "Error Initializing the KindOfQuantity '{0}' from the schema '{1}'", KOQClass.Name, kindOfQuantitySchema.FullName);
                    throw ThrowingPolicy.Apply (new UnitsFrameworkInitializationExecption (message, e));
                    }
                }

            return kindOfQuantityDictionary;
            }

        //----------------------------------------------------------------------
        //! Given a Kind of Quantity molds it into my Kind of Quantity class
        //! @param KOQClass a Kind of Quantity
        //! @param kindOfQuantityDictionary The mapping from name to KindOfQuantities
        //----------------------------------------------------------------------
        private void MakeKindOfQuantity (IECClass KOQClass, Dictionary<string, KindOfQuantity> kindOfQuantityDictionary)
            {
            // Returns early when this kind of quantity was already built as some other class's
            // parent.
            if (kindOfQuantityDictionary.ContainsKey (KOQClass.Name))
                {
                return;
                }

            IECInstance koqAttribute = KOQClass.GetCustomAttributes (KOQ_CUSTOMATTRIBUTE);

            // Unlike dimensions and units, a class without the attribute is logged and skipped,
            // not treated as fatal.
            if (null == koqAttribute)
                {
                var message = string.Format (CultureInfo.InvariantCulture, "The Class '{0}' was expected to be a KindOfQuantity but it does not have a '{1}' Custom Attribute", KOQClass.Name, KOQ_CUSTOMATTRIBUTE);
                ECObjects.Logger.error(message);
                return;
                }

            // Get the dimension that it uses
            string dimensionName = koqAttribute.GetAsString (DIMENSION_PROPNAME);
            Dimension dimension = LibraryUnits.Current.GetDimension (dimensionName);

            KindOfQuantity parentKindOfQuantity = null;
            KindOfQuantity baseKindOfQuantity = null;

            // Find it's base (If it has one) and store it for later
            if (KOQClass.HasBaseClasses)
                {
                // Only single inheritance is supported, because the parent and the root base are
                // found by following BaseClasses[0].
                if (KOQClass.BaseClasses.Length > 1)
                    {
                    throw ThrowingPolicy.Apply (new MalformedKindOfQuantityException (KOQClass.Name + " has more than one base KindOfQuantity"));
                    }

                // Builds the parent and the root base before this one, so their objects can be
                // passed to the constructor.
                GetParentInformation (KOQClass, out parentKindOfQuantity, out baseKindOfQuantity, kindOfQuantityDictionary);
                }

            // Get the description
            var descriptionProperty = koqAttribute.GetPropertyValue ("Description");
            string description = null;
            if (null != descriptionProperty && false == descriptionProperty.IsNull)
                {
                description = descriptionProperty.StringValue;
                }

            KindOfQuantity kindOfQuantity = new KindOfQuantity (KOQClass.Name, dimension, description, parentKindOfQuantity, baseKindOfQuantity);
            if (null != kindOfQuantity)
                {
                kindOfQuantityDictionary.Add (kindOfQuantity.Name, kindOfQuantity);
                }
            }

        /// <summary>
        /// The parent is the immediate base class, and the base is the root reached by following
        /// first base classes. Example: for C deriving from B deriving from A, the parent is B and
        /// the base is A; if B has no base, both are B.
        /// </summary>
        private void GetParentInformation (IECClass KOQClass, out KindOfQuantity parentKindOfQuantity, out KindOfQuantity baseKindOfQuantity, Dictionary<string, KindOfQuantity> kindOfQuantityDictionary)
            {
            var parentKOQClass = KOQClass.BaseClasses[0];
            parentKindOfQuantity = CreateKindOfQuantityIfItDoesNotExist (parentKOQClass, kindOfQuantityDictionary);

            var baseKOQClass = parentKOQClass;
            while (baseKOQClass.HasBaseClasses)
                {
                baseKOQClass = baseKOQClass.BaseClasses[0];
                }

            baseKindOfQuantity = CreateKindOfQuantityIfItDoesNotExist (baseKOQClass, kindOfQuantityDictionary);
            }

        /// <summary>
        /// Looks in the library first, then among kinds of quantity built in this pass, and
        /// otherwise builds the class. If that class lacks the attribute, MakeKindOfQuantity adds
        /// nothing, so null is returned and the child gets a null parent or base.
        /// </summary>
        private KindOfQuantity CreateKindOfQuantityIfItDoesNotExist (IECClass KOQClass, Dictionary<string, KindOfQuantity> kindOfQuantityDictionary)
            {
            var kindOfQuantity = LibraryUnits.Current.GetKindOfQuantity (KOQClass.Name);
            if (null == kindOfQuantity && false == kindOfQuantityDictionary.TryGetValue (KOQClass.Name, out kindOfQuantity))
                {
                MakeKindOfQuantity (KOQClass, kindOfQuantityDictionary);
                kindOfQuantityDictionary.TryGetValue (KOQClass.Name, out kindOfQuantity);
                }

            return kindOfQuantity;
            }
        #endregion

        /// <summary>
        /// Adds a SearchPathSchemaFileLocater unless one with the same SearchPath is already
        /// registered. The comparison is an exact string match, so "C:\x" and "C:\x\" count as
        /// different paths.
        /// </summary>
        private static void SetupSchemaLocater (string path)
            {
            var schemaLocaters = ECObjects.FindSchemaLocater (typeof (SearchPathSchemaFileLocater));
            if (null != schemaLocaters)
                {
                foreach (SearchPathSchemaFileLocater locater in schemaLocaters)
                    {
                    if (locater.SearchPath == path)
                        {
                        return;
                        }
                    }
                }

            ECObjects.AddSchemaLocater (new SearchPathSchemaFileLocater() { SearchPath = path });
            }

        /// <summary>
        /// Same effect as Clear, but on this instance directly and without taking syncRoot.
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

        /// <summary>
        /// The message names the path when one was given; otherwise it points at the built-in
        /// schemas of the ECObjects assembly.
        /// </summary>
        private void ThrowExceptionIfSchemaNotFound (IECSchema schema, string typeOfSchemaExpected, string schemaName, string path)
            {
            if (null == schema && null != path)
                {
                throw ThrowingPolicy.Apply (new UnitsFrameworkInitializationExecption (string.Format ("The {0} schema '{1}' could not be loaded from the path {2}", typeOfSchemaExpected, schemaName, path)));
                }

            if (null == schema)
                {
                throw ThrowingPolicy.Apply (new UnitsFrameworkInitializationExecption (string.Format ("The {0} schema '{1}' could not be loaded from the Bentley.ECObjects.2.0.dll", typeOfSchemaExpected, schemaName)));
                }
            }
        }
    }
