using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Units;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;
using Bentley.Units.Core;
using System;
using System.Collections.Generic;
using System.Globalization;
using Bentley.ECObjects;

namespace Bentley.ECObjects.Units
   {
   /// <summary>
   /// Loads the dimensions, units and kinds of quantity from their schemas into the unit library.
   /// </summary>
   public class UnitInitialization
      {
      #region Constants
      private const string FACTOR_CONVERTER = "Factor Converter";
      private const string FACTOR_OFFSET_CONVERTER = "Factor Offset Converter";
      private const string BASEUNIT_CONVERTER = "BaseUnit Converter";
      private const string DEGREESFAHRENHEIT_CONVERTER = "DegreesFahrenheit Converter";
      private const string SLOPE_CONVERTER = "Slope Converter";

      private const string DIMENSION_CUSTOMATTRIBUTE = "Dimension_Attributes";
      private const string KOQ_CUSTOMATTRIBUTE = "KindOfQuantity_Attributes";
      private const string UNIT_CUSTOMATTRIBUTE = "Unit_Attributes";

      private static string KOQSchemaName = "KindOfQuantity_Schema.01.01";
      private static string DimensionSchemaName = "Dimension_Schema.01.00";
      private static string UnitSchemaName = "Units_Schema.01.00";
      #endregion

      #region Static
      private static object syncRoot = new object();
      private bool m_unitLibraryHasBeenCleared;
      private static UnitInitialization staticInitializer;

      /// <summary>
      /// Explicitly Initializes the singleton that executes all the static code needed to Initialize the UnitFramework.
      /// </summary>
      /// <remarks>
      /// </remarks>
      /// <exception cref="Bentley.Exceptions.ProgrammerException"> This method can be used to track down a problem that occurs while Initializing the UnitFramework.</exception>
      /// <exception cref="UnitsFrameworkInitializationExecption"> This method can be used to track down a problem that occurs while Initializing the UnitFramework.</exception>
      public static void Initialize ()
         {
         // Checked once without the lock so that later calls do not pay for locking. A cleared
         // library counts as uninitialized, so calling Initialize after Clear rebuilds everything.
         if ((null == staticInitializer) || staticInitializer.UnitLibraryHasBeenCleared)
            {
            lock (syncRoot)
               {
               // Checked again under the lock because another thread may have built the
               // initializer between the first check and acquiring the lock.
               if ((null == staticInitializer) || staticInitializer.UnitLibraryHasBeenCleared)
                  {
                  // All loading happens in the constructor, so the field is assigned only after
                  // the library has been filled. If the constructor throws, the field keeps its
                  // old value and the next call tries again.
                  staticInitializer = new UnitInitialization();
                  }
               }
            }
         }

      /// <summary>
      /// Clears all of the library units, which also initializes staticInitializer.UnitLibraryHasBeenCleared.
      /// </summary>
      public static void Clear ()
         {
         if (null != staticInitializer)
            {            
            lock (syncRoot)
               {
               if (null != staticInitializer)
                  {
                  // The flag is set before the library is emptied. Any later Initialize then
                  // rebuilds the library instead of reusing an initializer whose data is gone.
                  staticInitializer.m_unitLibraryHasBeenCleared = true;
                  LibraryUnits.Current.Clear();
                  }
               }
            }
         }

      /// <summary>
      /// Gets the initiallizer
      /// </summary>
      public static UnitInitialization GetInitializer
         {
         get
            {
            Initialize();
            return staticInitializer;
            }
         }


      #endregion

      /// <summary>
      /// Initializing constructor identifies the schema then creates the collections.
      /// </summary>
      private UnitInitialization ()
         {
         // NOTE: In PortableApplication, forcing the basetypes and other classes to load
         //      by Initializing Bentley.ECObjects here.
         Bentley.ECObjects.ECObjects.Initialize();


         // The library must be loaded before the exception policy is registered. A schema error
         // therefore escapes the constructor before registration happens.
         this.LoadLibraryUnits();

#pragma warning disable 168
         // This just registers the exception policy with the ExceptionPolicyConfiguration, it isn't meant to be referenced; disabling warning 168 for this section.
         UnitsComponentDoesNotExistExceptionPolicy exceptionPolicy = new UnitsComponentDoesNotExistExceptionPolicy();
         // The policy object is created only to be registered under its policy name. No code holds
         // on to it afterwards.
         ExceptionPolicyConfiguration.AddHandlingPolicy(UnitsComponentDoesNotExistExceptionPolicy.PolicyName, exceptionPolicy);
#pragma warning restore 168
         }

      /// <summary>
      /// The order matters. Units and kinds of quantity look up their dimension in
      /// LibraryUnits.Current, so dimensions must be added to the library first.
      /// </summary>
      private void LoadLibraryUnits ()
         {
         Dictionary<string, Dimension> dimensions = this.InitializeDimensions(null, DimensionSchemaName);
         LibraryUnits.Current.AddDimensions(dimensions);

         // Units are committed to the library before kinds of quantity are read, so the unit
         // lookups made while building them already see the full set.
         Dictionary<string, Unit> units = this.InitiaizeUnits(null, UnitSchemaName);
         LibraryUnits.Current.AddUnits(units);

         Dictionary<string, KindOfQuantity> KOQs = this.InitializeKindOfQuantities(null, KOQSchemaName);
         LibraryUnits.Current.AddKindOfQuantities(KOQs);
         }

      /// <summary>
      /// Read in the Dimension Schema from the default location (~/Units) inside the distribution
      /// and inlize an collection of Dimension objects
      /// </summary>
      /// <returns>true when no errors found.</returns>
      /// <exception cref="UnitsFrameworkInitializationExecption"> Any Exception found that wasn't already a Programmer Exception </exception>
      /// <exception cref="Bentley.Exceptions.ProgrammerException"> Any Programmer Exception </exception>
      public Dictionary<string, Dimension> InitializeDimensions (string path, string dimensionSchemaName)
         {
         if (path != null)
            {
            SetupSchemaLocater(path);
            }

         // Exact match: a schema with only a different version number is not accepted.
         IECSchema dimensionSchema = ECObjects.LocateSchema(dimensionSchemaName, SchemaMatchType.Exact);
         // A null path means the schema was searched for only in the default locations, and the
         // error message reflects that.
         ThrowExceptionIfSchemaNotFound(dimensionSchema, "Dimension", dimensionSchemaName, path);
         return this.InitializeDimensions(dimensionSchema);
         }

      /// <summary>
      /// Initialize the dimensions contained in the given schema.
      /// </summary>
      /// <param name="dimensionSchema"></param>
      /// <returns></returns>
      public Dictionary<string, Dimension> InitializeDimensions (IECSchema dimensionSchema)
         {
         if (dimensionSchema == null)
            {
            // A null schema is rejected at once. The single-argument overloads also reach this
            // check when a schema cannot be located.
            throw ThrowingPolicy.Apply(new ArgumentNullException("dimensionSchema"));
            }

         IECClass[] dimensionClasses = dimensionSchema.GetClasses();
         // The dictionary is sized to the class count because every class in the schema is
         // expected to be a dimension.
         Dictionary<string, Dimension> dimensionDictionary = new Dictionary<string, Dimension>(dimensionClasses.Length);

         // loop thru all the dimensions
         foreach (IECClass dc in dimensionClasses)
            {
            // open the dimensions custom attribute
            try
               {
               IECInstance dimAttr = dc.GetCustomAttributes(DIMENSION_CUSTOMATTRIBUTE);
               if (dimAttr == null)
                  {
                  // A class without the dimension attribute is an error, not skipped. The outer
                  // catch wraps it with the class and schema names.
                  throw ThrowingPolicy.Apply(new MalformedDimensionException("The Dimension class (" + dc.Name + ") does not have a 'Dimension_Attributes' custom attribute."));
                  }
               
               string displayName;
               string dimensionalDescription;
               string dimensionalDerivation;
               
               // get the values of the attributes
               try
                  {
                  displayName = dimAttr.GetAsString("DisplayName");
                  dimensionalDescription = dimAttr.GetAsString("DimensionalDescription");
                  dimensionalDerivation = dimAttr.GetAsString("DimensionalDerivation");
                  }
               catch (Exception ex)
                  {
                  HandlingPolicy.Apply(ex);
                  String message = String.Format(CultureInfo.InvariantCulture, "The Dimension '{0}' from the schema '{1}' is missing a necessary property.", dc.Name, dimensionSchema.FullName);

                  // Any failure reading the three required properties is reported as a malformed
                  // dimension. The original exception is kept as the inner exception.
                  throw ThrowingPolicy.Apply(new MalformedDimensionException(message, ex));
                  }

               // make the dimension
               Dimension pDim = new Dimension(dc.Name, displayName, dimensionalDescription, dimensionalDerivation);

               // add it to the dimension dictionary
               dimensionDictionary.Add(pDim.Name, pDim);
               }
            catch (Exception ex)
               {
               // Every failure for one class, including a duplicate dimension name from
               // Dictionary.Add, ends loading of the whole schema. Nothing is returned partially.
               HandlingPolicy.Apply(ex);
               String message = String.Format(CultureInfo.InvariantCulture, "Error Initializing the Dimension '{0}' from the schema '{1}'", dc.Name, dimensionSchema.FullName);

               throw ThrowingPolicy.Apply(new UnitsFrameworkInitializationExecption(message, ex));
               }
            }
         
         return dimensionDictionary; 
         }

      /// <summary>
      /// Read in the Units Schema from the default location (~/Units) inside the distribution
      /// and inlize an collection of Unit objects
      /// </summary>
      /// <returns>true when no errors.</returns>
      /// <exception cref="UnitsFrameworkInitializationExecption"> Any Exception found that wasn't already a Programmer Exception </exception>
      /// <exception cref="Bentley.Exceptions.ProgrammerException"> Any Programmer Exception </exception>
      /// <exception cref="Bentley.ECObjects.Schema.UnitDoesNotExistExecption"> The 'Unit' attribute asks for a Unit that doesn't exist</exception>
      /// <exception cref="Bentley.ECObjects.Schema.DimensionDoesNotExistExecption"> The 'Unit' attribute asks for a Dimension that doesn't exist</exception>
      public Dictionary<string, Unit> InitializeUnits (string path, string unitSchemaName)
         {
         // Same as InitiaizeUnits; both spellings are kept so either name can be called.
         return InitiaizeUnits(path, unitSchemaName);
         }

      /// <summary>
      /// Read in the Unit Schema from the default location (~/Units) inside the distribution
      /// and inlize an collection of Unit objects
      /// </summary>
      /// <returns>true when no errors found.</returns>
      /// <exception cref="UnitsFrameworkInitializationExecption"> Any Exception found that wasn't already a Programmer Exception </exception>
      /// <exception cref="Bentley.Exceptions.ProgrammerException"> Any Programmer Exception </exception>
      /// <exception cref="Bentley.Units.Core.UnitDoesNotExistExecption"> The 'Unit' attribute asks for a Unit that doesn't exist</exception>
      /// <exception cref="Bentley.Units.Core.DimensionDoesNotExistExecption"> The 'Unit' attribute asks for a Dimension that doesn't exist</exception>
      public Dictionary<string, Unit> InitiaizeUnits (string path, string unitSchemaName)
         {
         if (path != null)
            {
            SetupSchemaLocater(path);
            }

         // Exact schema name and version match, as for dimensions.
         IECSchema unitSys = ECObjects.LocateSchema(unitSchemaName, SchemaMatchType.Exact);
         ThrowExceptionIfSchemaNotFound(unitSys, "Unit", unitSchemaName, path);
         return this.InitiaizeUnits(unitSys);
         }

      /// <summary>
      /// Initialize the units from the given schema.
      /// </summary>
      /// <returns>true when no errors found.</returns>
      /// <exception cref="UnitsFrameworkInitializationExecption"> Any Exception found that wasn't already a Programmer Exception </exception>
      /// <exception cref="Bentley.Exceptions.ProgrammerException"> Any Programmer Exception </exception>
      /// <exception cref="Bentley.Units.Core.UnitDoesNotExistExecption"> The 'Unit' attribute asks for a Unit that doesn't exist</exception>
      /// <exception cref="Bentley.Units.Core.DimensionDoesNotExistExecption"> The 'Unit' attribute asks for a Dimension that doesn't exist</exception>
      public Dictionary<string, Unit> InitializeUnits (IECSchema unitsSchema)
         {
         return InitiaizeUnits(unitsSchema);
         }

      /// <summary>
      /// Initialize the units from the given schema.
      /// </summary>
      /// <returns>true when no errors found.</returns>
      /// <exception cref="UnitsFrameworkInitializationExecption"> Any Exception found that wasn't already a Programmer Exception </exception>
      /// <exception cref="Bentley.Exceptions.ProgrammerException"> Any Programmer Exception </exception>
      /// <exception cref="Bentley.Units.Core.UnitDoesNotExistExecption"> The 'Unit' attribute asks for a Unit that doesn't exist</exception>
      /// <exception cref="Bentley.Units.Core.DimensionDoesNotExistExecption"> The 'Unit' attribute asks for a Dimension that doesn't exist</exception>
      public Dictionary<string, Unit> InitiaizeUnits (IECSchema unitsSchema)
         {
         if (unitsSchema == null)
            {
            throw ThrowingPolicy.Apply(new ArgumentNullException("unitsSchema"));
            }

         IECClass[] unitClasses = unitsSchema.GetClasses();
         // A unit may already have been added by the time its own class is reached in the loop.
         // This happens when it was built earlier as the base of another unit.
         var unitDictionary = new Dictionary<string, Unit>(unitClasses.Length);

         // make sure the library units has a 'none' unit as well as a 'none' unitsystem
         if (null == LibraryUnits.Current.GetUnitSystem("none"))
            {
            // The standard unit systems are registered only when the "none" system is missing.
            // Repeated loads do not add them twice.
            StandardUnitSystems.Initialize(LibraryUnits.Current);
            }

         // iterate through each unit class
         foreach (IECClass unitClass in unitClasses)
            {
            // Only ProgrammerException is caught and wrapped here. Any other exception type leaves
            // this method unchanged.
            try
               {
               // build a unit from each class and add it to the dictionary if it is not there yet
               if (!unitDictionary.ContainsKey(unitClass.Name))
                  {
                  // This may add several entries at once: the unit itself and every base unit it
                  // needs that has not been built yet.
                  BuildUnitFromECClass(unitsSchema, unitClass, unitDictionary);
                  }
               }
            catch (ProgrammerException ex)
               {
               HandlingPolicy.Apply(ex);
               String message = String.Format(CultureInfo.InvariantCulture, "Error Initializing the Unit '{0}' from the schema '{1}'", unitClass.Name, unitsSchema.FullName);
               throw ThrowingPolicy.Apply(new UnitsFrameworkInitializationExecption(message, ex));
               }
            }

         return unitDictionary;
         }

      /// <summary>
      /// This can cause recursion.  
      /// </summary>
      /// <param name="UnitClass"></param>
      /// <param name="root"></param>
      /// <returns></returns>
      /// <exception cref="Bentley.Exceptions.ProgrammerException"> Any Programmer Exception </exception>
      /// <exception cref="Bentley.Units.Core.MalformedUnitException"> the schema contains an invalid Unit </exception>
      /// <exception cref="Bentley.Units.Core.MalformedDimensionException"> the schema contains an invalid Unit </exception>
      private static Unit BuildUnitFromECClass (IECSchema unitsSchema, IECClass UnitClass, Dictionary<string, Unit> unitsDictionary)
         {
         // load the Units_Attributes custom attribute
         IECInstance unitAttributes = UnitClass.GetCustomAttributes(UNIT_CUSTOMATTRIBUTE);
         // Every class in the units schema must carry this attribute. A missing attribute stops
         // the whole load.
         if (unitAttributes == null)
            {
            string message = String.Format(CultureInfo.InvariantCulture, "The Class '{0}' was expected to be a Unit but it does not have a '{1}' Custom Attribute", UnitClass.Name, UNIT_CUSTOMATTRIBUTE);
            throw ThrowingPolicy.Apply(new MalformedUnitException(message));
            }

         string unitsDimension;
         string unitsUnitSystem;
         string conversionType;
         string unitBase;

         // Dimension, UnitSystem, ConversionType and BaseUnit are all read before anything else. A
         // failure reading any one of them is reported as a malformed unit.
         try
            {
            unitsDimension = unitAttributes.GetAsString("Dimension");
            unitsUnitSystem = unitAttributes.GetAsString("UnitSystem");
            conversionType = unitAttributes.GetAsString("ConversionType");
            unitBase = unitAttributes.GetAsString("BaseUnit");
            }
         catch (Exception ex)
            {
            HandlingPolicy.Apply(ex);
            String message = String.Format(CultureInfo.InvariantCulture, "The Unit '{0}' from the schema '{1}' does not have all of the information required.", UnitClass.Name, unitsSchema.FullName);

            throw ThrowingPolicy.Apply(new MalformedUnitException(message, ex));
            }

         // make sure the base unit isn't empty
         if (String.IsNullOrEmpty(unitBase))
            {
            // Every unit must name a base unit. A base unit names itself, as checked below.
            String message = String.Format(CultureInfo.InvariantCulture, "The Unit '{0}' from the schema '{1}' does not have a base Unit.", UnitClass.Name, unitsSchema.FullName);
            throw ThrowingPolicy.Apply(new MalformedUnitException(message));
            }

         // Both values stay 0.0 for converter types that do not use them.
         Double conversionFactor = 0.0;
         Double conversionOffset = 0.0;

         // A factor is required for both the Factor and the Factor Offset converter. An absent
         // property and a null property are treated the same.
         if ((FACTOR_CONVERTER == conversionType) || (FACTOR_OFFSET_CONVERTER == conversionType))
            {
            IECPropertyValue propertyConversionFactor = unitAttributes.GetPropertyValue("ConversionFactor");

            if (propertyConversionFactor == null || propertyConversionFactor.IsNull)
               {
               String message = String.Format(CultureInfo.InvariantCulture, "The Unit '{0}' from the schema '{1}' uses the Factor or Factor Offset converter but does not provide a value for the ConversionFactor property.", UnitClass.Name, unitsSchema.FullName);
               throw ThrowingPolicy.Apply(new MalformedUnitException(message));
               }

            conversionFactor = propertyConversionFactor.DoubleValue;
            }

         // Only the Factor Offset converter needs an offset, and it has already been given a
         // factor above.
         if (FACTOR_OFFSET_CONVERTER == conversionType)
            {
            IECPropertyValue propertyConversionOffset = unitAttributes.GetPropertyValue("ConversionOffset");

            if (propertyConversionOffset == null || propertyConversionOffset.IsNull)
               {
               String message = String.Format(CultureInfo.InvariantCulture, "The Unit '{0}' from the schema '{1}' uses the Factor Offset converter but does not provide a value for the ConversionOffset property.", UnitClass.Name, unitsSchema.FullName);
               throw ThrowingPolicy.Apply(new MalformedUnitException(message));
               }

            conversionOffset = propertyConversionOffset.DoubleValue;
            }

         // look up the unit system
         UnitSystem system = UnitSystem.FromSerializedString(unitsUnitSystem);

         // look up the dimension
         Dimension dim = LibraryUnits.Current.GetDimension(unitsDimension);

         // A unit whose BaseUnit equals its own name is a root and gets a null parent.
         Unit parent = null;
         // get base class hassle
         if (UnitClass.Name != unitBase)
            {
            // lookup the base unit
            parent = LibraryUnits.Current.GetUnit(unitBase);
            // The base is searched for first in the global library, then among units built in this
            // pass. Only then is it built from its schema class, so each base is built at most
            // once.
            if (null == parent && !unitsDictionary.TryGetValue(unitBase, out parent))
               {
               IECClass unitClass = unitsSchema.GetClass(unitBase);
               if (unitClass == null)
                  {
                  // The named base unit is neither loaded nor defined in this schema.
                  throw ThrowingPolicy.Apply(new UnitDoesNotExistException(unitBase));
                  }

               // Recursion builds the base first and adds it to the dictionary. Chains of any
               // depth are built parent first.
               parent = BuildUnitFromECClass(unitsSchema, unitClass, unitsDictionary);
               }
            }

         Unit unit = ConstructUnitInstance(unitsSchema, UnitClass, conversionType, parent, conversionFactor, conversionOffset, system, dim);

         // The unit is added only after its parent exists. A later visit to the same class is
         // skipped by the ContainsKey check in the caller.
         unitsDictionary.Add(unit.Name, unit);
         return unit;
         }

      /// <summary>
      /// The converter type string selects the Unit constructor. Only the four types tested below
      /// are accepted; any other value is reported as malformed.
      /// </summary>
      private static Unit ConstructUnitInstance (IECSchema unitsSchema, IECClass unitClass, string conversionType, Unit baseUnit, double conversionFactor, double conversionOffset, UnitSystem unitsUnitSystem, Dimension unitsDimension)
         {
         Unit unit = null;

         bool wasUnknownConversionType = false;
         try
            {
            // The comparisons are ordinal and case sensitive, so the schema value must match the
            // constant exactly.
            if (FACTOR_CONVERTER == conversionType)
               unit = new Unit(unitClass.Name, unitsDimension, unitsUnitSystem, baseUnit, conversionFactor);
            else if (FACTOR_OFFSET_CONVERTER == conversionType)
               unit = new Unit(unitClass.Name, unitsDimension, unitsUnitSystem, baseUnit, conversionFactor, conversionOffset);
            else if (BASEUNIT_CONVERTER == conversionType)
               unit = new Unit(unitClass.Name, unitsDimension, unitsUnitSystem, baseUnit, new BaseUnitConverter());
            else if (SLOPE_CONVERTER == conversionType)
               unit = new Unit(unitClass.Name, unitsDimension, unitsUnitSystem, baseUnit, new SlopeConverter());
            else
               {
               // This only records the problem. It is thrown after the try block so that it is not
               // wrapped a second time by the catch.
               wasUnknownConversionType = true;
               }
            }
         catch (Exception ex)
            {
            // Failures inside the Unit constructors are reported as a malformed unit that names
            // the class.
            HandlingPolicy.Apply(ex);
            String message = String.Format(CultureInfo.InvariantCulture, "Unable to construct Unit singleton for the unit '{0}'", unitClass.Name);
            throw ThrowingPolicy.Apply(new MalformedUnitException(message, ex));
            }

         if (wasUnknownConversionType)
            {
            String message = String.Format(CultureInfo.InvariantCulture, "Unexpected Unit_Attribute.ConversionType value:  '{0}' for the unit '{1}' from the schema '{2}'.", conversionType, unitClass.Name, unitsSchema.FullName);
            throw ThrowingPolicy.Apply(new MalformedUnitException(message));
            }

         return unit;
         }

      /// <summary>
      /// Initialize the KindOfQuantities
      /// </summary>
      /// <returns></returns>
      /// <exception cref="UnitsFrameworkInitializationExecption"> Any Exception found that wasn't already a Programmer Exception </exception>
      /// <exception cref="Bentley.Exceptions.ProgrammerException"> Any Programmer Exception </exception>
      /// <exception cref="Bentley.ECObjects.Schema.UnitDoesNotExistExecption"> The 'Unit' attribute asks for a Unit that doesn't exist</exception>
      /// <exception cref="Bentley.ECObjects.Schema.DimensionDoesNotExistExecption"> The 'Unit' attribute asks for a Dimension that doesn't exist</exception>
      /// <exception cref="Bentley.ECObjects.Schema.KindofQuantityNotInTreeExecption"> The 'Unit' attribute asks for a Unit that doesn't exist</exception>
      /// <exception cref="Bentley.ECObjects.Schema.BadGlobalStateException"> Something is wring, please report</exception>
      /// <exception cref="Bentley.ECObjects.Schema.MalformedKindOfQuantityException"> the schema contains an invalid Unit </exception>
      public Dictionary<string, KindOfQuantity> InitializeKindOfQuantities (string path, string KOQSchemaName)
         {
         if (path != null)
            {
            SetupSchemaLocater(path);
            }

         // Exact schema name and version match, as for the other schemas.
         IECSchema KOQSchema = ECObjects.LocateSchema(KOQSchemaName, SchemaMatchType.Exact);
         ThrowExceptionIfSchemaNotFound(KOQSchema, "KindOfQuantity", KOQSchemaName, path);

         return this.InitializeKindOfQuantities(KOQSchema);
         }

      /// <summary>
      /// Initialize the KindOfQuantities from the given schema.
      /// </summary>
      /// <returns></returns>
      /// <exception cref="UnitsFrameworkInitializationExecption"> Any Exception found that wasn't already a Programmer Exception </exception>
      /// <exception cref="Bentley.Exceptions.ProgrammerException"> Any Programmer Exception </exception>
      /// <exception cref="Bentley.Units.Core.UnitDoesNotExistExecption"> The 'Unit' attribute asks for a Unit that doesn't exist</exception>
      /// <exception cref="Bentley.Units.Core.DimensionDoesNotExistExecption"> The 'Unit' attribute asks for a Dimension that doesn't exist</exception>
      /// <exception cref="Bentley.Units.Core.MalformedKindOfQuantityException"> the schema contains an invalid Unit </exception>
      public Dictionary<string, KindOfQuantity> InitializeKindOfQuantities (IECSchema kindOfQuantitySchema)
         {
         if (kindOfQuantitySchema == null)
            {
            throw ThrowingPolicy.Apply(new ArgumentNullException("kindOfQuantitySchema"));
            }

         IECClass[] KOQClasses = kindOfQuantitySchema.GetClasses();
         // Kinds of quantity may be added out of order, because a parent is created when its first
         // child is reached.
         var kindOfQuantityDictionary = new Dictionary<string, KindOfQuantity>(KOQClasses.Length);

         // iterate through each unit class
         foreach (IECClass KOQClass in KOQClasses)
            {
            // Unlike units, any exception type is wrapped here, so the caller always receives
            // UnitsFrameworkInitializationExecption for a bad entry.
            try
               {
               MakeKindOfQuantity(KOQClass, kindOfQuantityDictionary);
               }
            catch (Exception ex)
               {
               HandlingPolicy.Apply(ex);
               String message = String.Format(CultureInfo.InvariantCulture, "Error Initializing the KindOfQuantity '{0}' from the schema '{1}'", KOQClass.Name, kindOfQuantitySchema.FullName);
               throw ThrowingPolicy.Apply(new UnitsFrameworkInitializationExecption(message, ex));
               }
            }

         return kindOfQuantityDictionary;
         }

      /// <summary>
      ///Make the Kind of quantity for the Given iECClass
      /// </summary>
      /// <param name="KOQClass"></param>
      /// <param name="kindOfQuantityDictionary"></param>
      /// <exception cref="Bentley.Exceptions.ProgrammerException"> Any Programmer Exception </exception>
      /// <exception cref="Bentley.Units.Core.UnitDoesNotExistExecption"> The 'Unit' attribute asks for a Unit that doesn't exist</exception>
      /// <exception cref="Bentley.Units.Core.DimensionDoesNotExistExecption"> The 'Unit' attribute asks for a Dimension that doesn't exist</exception>
      /// <exception cref="Bentley.Units.Core.KindofQuantityNotInTreeExecption"> The 'Unit' attribute asks for a Unit that doesn't exist</exception>
      /// <exception cref="Bentley.Units.Core.BadGlobalStateException"> Something is wring, please report</exception>
      /// <exception cref="Bentley.Units.Core.MalformedKindOfQuantityException"> the schema contains an invalid Unit </exception>
      private void MakeKindOfQuantity (IECClass KOQClass, Dictionary<string, KindOfQuantity> kindOfQuantityDictionary)
         {
         // This is the recursion stop: a kind of quantity already built as another one's parent is
         // not built again.
         if (kindOfQuantityDictionary.ContainsKey(KOQClass.Name))
            return;

         // load the KindOfQuantity_Attributes custom attribute
         IECInstance koqAttributes = KOQClass.GetCustomAttributes(KOQ_CUSTOMATTRIBUTE);
         // A missing attribute is only logged and the class is skipped, unlike dimensions and
         // units. A child of a skipped class then gets a null parent.
         if (koqAttributes == null)
            {
            String message = String.Format(CultureInfo.InvariantCulture, "The Class '{0}' was expected to be a KindOfQuantity but it does not have a '{1}' Custom Attribute", KOQClass.Name, KOQ_CUSTOMATTRIBUTE);
            ECObjects.Logger.error(message);
            return;
            }

         // Only the dimension name is required here. The lookup result is passed on as returned,
         // without a null check.
         string unitsDimension = koqAttributes.GetAsString("Dimension");

         // look up the dimension
         Dimension dim = LibraryUnits.Current.GetDimension(unitsDimension);

         KindOfQuantity parentKindOfQuantity = null;
         KindOfQuantity baseKindOfQuantity = null;

         // If the KOQ has any base class, get the base\parent KOQs, creating them if they don't exist yet.
         if (KOQClass.HasBaseClasses)
            {
            // Only a single inheritance chain is allowed, because the parent and root are both
            // found by following the first base class.
            if (KOQClass.BaseClasses.Length > 1)
               {
               throw ThrowingPolicy.Apply(new MalformedKindOfQuantityException(KOQClass.Name + " has more than one base KindOfQuantity"));
               }

            GetParentInformation(KOQClass, out parentKindOfQuantity, out baseKindOfQuantity, kindOfQuantityDictionary);
            }

         IECPropertyValue descriptionValue = koqAttributes.GetPropertyValue("Description");
         // The description is optional and stays null when it is absent or null in the schema.
         string description = null;
         if (descriptionValue != null && !descriptionValue.IsNull)
            {
            description = descriptionValue.StringValue;
            }

         KindOfQuantity Result = new KindOfQuantity(KOQClass.Name, dim, description, parentKindOfQuantity, baseKindOfQuantity);

         if (null != Result)
            {
            kindOfQuantityDictionary.Add(Result.Name, Result);
            }

         return;
         }

      /// <summary>
      /// Determine the base and parent KOQ for the provided koq class.
      /// </summary>
      /// <param name="KOQClass"></param>
      /// <param name="parentKindOfQuantity">parent KOQ of our koq</param>
      /// <param name="baseKindOfQuantity"> base KOQ of our koq</param>
      /// <param name="kindOfQuantityDictionary">keeps track of how many KOQ we have create in the loop.</param>
      /// <exception cref="Bentley.Exceptions.ProgrammerException"> Any Programmer Exception </exception>
      /// <exception cref="Bentley.Units.Core.UnitDoesNotExistExecption"> The 'Unit' attribute asks for a Unit that doesn't exist</exception>
      /// <exception cref="Bentley.Units.Core.DimensionDoesNotExistExecption"> The 'Unit' attribute asks for a Dimension that doesn't exist</exception>
      /// <exception cref="Bentley.Units.Core.KindofQuantityNotInTreeExecption"> The 'Unit' attribute asks for a Unit that doesn't exist</exception>
      /// <exception cref="Bentley.Units.Core.BadGlobalStateException"> Something is wring, please report</exception>
      /// <exception cref="Bentley.Units.Core.MalformedKindOfQuantityException"> the schema contains an invalid Unit </exception>
      private void GetParentInformation (IECClass KOQClass, out KindOfQuantity parentKindOfQuantity, out KindOfQuantity baseKindOfQuantity, Dictionary<string, KindOfQuantity> kindOfQuantityDictionary)
         {
         // The direct base class becomes the parent. It is created first if this pass has not
         // reached it yet.
         IECClass directParentClass = KOQClass.BaseClasses[0];
         parentKindOfQuantity = this.CreateKindOfQuantityIfItDoesNotExist(directParentClass, kindOfQuantityDictionary);

         // Walks up first base classes to the root. For example, with C deriving from B deriving
         // from A, C gets B as parent and A as base. For a direct child of A, the parent and base
         // are both A.
         while (directParentClass.HasBaseClasses)
            {
            directParentClass = directParentClass.BaseClasses[0];
            }

         // The root may already be in the dictionary from creating the parent chain. In that case
         // the lookup returns it without building it again.
         baseKindOfQuantity = this.CreateKindOfQuantityIfItDoesNotExist(directParentClass, kindOfQuantityDictionary);

         return;
         }

      /// <summary>
      /// Looks in the global library first, then in this pass, and builds the kind of quantity only
      /// if neither has it. The result is null when the class was skipped for lacking its
      /// attribute.
      /// </summary>
      private KindOfQuantity CreateKindOfQuantityIfItDoesNotExist (IECClass KOQClass, Dictionary<string, KindOfQuantity> kindOfQuantityDictionary)
         {
         KindOfQuantity parentKOQ = LibraryUnits.Current.GetKindOfQuantity(KOQClass.Name);
         if (null == parentKOQ && !kindOfQuantityDictionary.TryGetValue(KOQClass.Name, out parentKOQ))
            {
            this.MakeKindOfQuantity(KOQClass, kindOfQuantityDictionary);
            // Read back from the dictionary because MakeKindOfQuantity returns nothing. A skipped
            // class leaves parentKOQ null.
            kindOfQuantityDictionary.TryGetValue(KOQClass.Name, out parentKOQ);
            }

         return parentKOQ;
         }

      /// <summary>
      /// Adds a search path locater for the path unless one with an identical SearchPath string is
      /// already registered. Repeated loads from the same path do not stack up locaters.
      /// </summary>
      private static void SetupSchemaLocater (String path)
         {
         // Make sure that we setup the schemaLocater only once per path
         IList<IECSchemaLocater> searchPathSchemaLocater = ECObjects.FindSchemaLocater(typeof(SearchPathSchemaFileLocater));
         if (null != searchPathSchemaLocater)
            {
            foreach (SearchPathSchemaFileLocater spsfl in searchPathSchemaLocater)
               {
               // Search for setup schema locator for given path
               if (spsfl.SearchPath == path)
                  {
                  return;
                  }
               }
            }
         // Registered globally through ECObjects, so the path stays searched after this load has
         // finished.
         var schemaLocator = new SearchPathSchemaFileLocater()
         {
            SearchPath = path
         };
         ECObjects.AddSchemaLocater(schemaLocator);
         }

      /// <summary>
      /// Same effect as the static Clear but without taking the lock. Initialize will rebuild the
      /// library afterwards.
      /// </summary>
      public void ClearUnitLibrary ()
         {
         this.m_unitLibraryHasBeenCleared = true;
         LibraryUnits.Current.Clear();
         }

      public Boolean UnitLibraryHasBeenCleared
         {
         get { return this.m_unitLibraryHasBeenCleared; }
         }



      private void ThrowExceptionIfSchemaNotFound (IECSchema schema, string typeOfSchemaExpected, string schemaName, string path)
         {
         // With a path, the message names that path. Without one, the schema was expected from the
         // default location.
         if (schema == null && path != null)
            {
            throw ThrowingPolicy.Apply(new UnitsFrameworkInitializationExecption(
               String.Format("The {0} schema '{1}' could not be loaded from the path {2}", typeOfSchemaExpected, schemaName, path)));
            }

         if (schema == null)
            {
            throw ThrowingPolicy.Apply(new UnitsFrameworkInitializationExecption(
               String.Format("The {0} schema '{1}' could not be loaded from the Bentley.ECObjects.2.0.dll", typeOfSchemaExpected, schemaName)));
            }
         }
      }
   }
