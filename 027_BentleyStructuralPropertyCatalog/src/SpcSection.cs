/*
 * Computes on demand the output properties of a structural cross-section from its profile geometry
 * and input properties. Reading a property through the indexer runs BeforeGetPropertyValue, which
 * regenerates geometry when it is dirty and then calls the Calculate method for that property's
 * group. Each group first calls the groups it needs, for example moments of inertia, then
 * principal axes, then extreme distances, then elastic moduli. Results are cached in each
 * property's DNativeData, and the writes fill only values that are still null, except TAN_ALPHA,
 * which is rewritten whenever ALPHA is computed. Editing an input marks geometry and section
 * properties dirty, which clears cached outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Structural.PropertyCatalog.Calc;

namespace Bentley.Structural.PropertyCatalog.Client
{
   /// <summary>
   /// Holds one section's property dictionary, insertion points and profile models, and works out
   /// derived values from _modelProfileDetailing. The virtual members in this class return false or
   /// do nothing, and nothing in this class assigns _modelProfileDetailing or _modelProfileDesign.
   /// The group calculations therefore read whatever geometry those fields hold once something else
   /// has set them.
   /// </summary>
   public abstract class SpcSection
   {
      public delegate void OnUpdateGeometryPropertyHandler(SpcModel scModel);
      /// <summary>
      /// Raised by GeometryPropertyUpdated. Handlers receive the detailing profile model, not the
      /// section itself.
      /// </summary>
      public event OnUpdateGeometryPropertyHandler OnUpdateGeometryProperty;
      /// <summary>
      /// The null test matters because invoking a delegate with no handlers attached would throw a
      /// NullReferenceException. With the test, raising the event with nobody listening does
      /// nothing.
      /// </summary>
      protected void GeometryPropertyUpdated()
      {
          if (OnUpdateGeometryProperty != null)
              OnUpdateGeometryProperty(_modelProfileDetailing);
      }

      /// <summary>
      /// While this stays true, DesignProfile hands out the same object as Profile and
      /// _modelProfileDesign is never read.
      /// </summary>
      protected bool _bDesignProfileIsSame = true;

      protected string _name;
      protected SpcCatalogManager _catalogManager;
      protected SpcPropertyDictionary _properties;
      protected SpcModel _modelProfileDetailing;
      protected SpcModel _modelProfileDesign;
      /// <summary>
      /// Created inline so that CreateDefaultInsertionPoints, which the constructor calls, has a
      /// dictionary to fill.
      /// </summary>
      protected SpcInsertionPointDictionary _InsertionPoints = new SpcInsertionPointDictionary();
      protected SpcShape _shape;
      /// <summary>
      /// Geometry and section properties both start dirty. The first read of the profile or of a
      /// computed property therefore triggers generation and calculation.
      /// </summary>
      protected bool _bGeometryIsDirty = true;
      protected bool _bSectionPropertyIsDirty = true;
      /// <summary>
      /// Follows _bSectionPropertyIsDirty: the setter turns it on when the section becomes dirty
      /// and off when the section is marked clean.
      /// </summary>
      protected bool _bSectionPropertyIsPartiallyDirty = true;
      /// <summary>
      /// There is one flag per property group. Once a flag is true, the matching Calculate method
      /// returns at once. A flag can also be set without any computing, when every property of the
      /// group already has a value, for example one loaded from the database.
      /// </summary>
      protected bool _bEqualAreaAxisXYCalculated = false;
      protected bool _bExtremeDistanceUVPropertyCalculated = false;
      protected bool _bPlasticNutralAxisAndRelatedPropertiesCalculated = false;
      protected bool _bShearAreasCalculated = false;
      protected bool _bShearCenterRelatedPropertiesCalculated = false;
      /// <summary>
      /// Shared by RunFEAAnalysis and RunFEAAnalysis_Thin. The thin-walled method sets it but does
      /// not test it.
      /// </summary>
      protected bool _bFEAAnalysisPerformed = false;
      protected bool _bRadiousOfGyrationsCalculated = false;
      protected bool _bPlasticMomentsXYCalculated = false;
      protected bool _bMAXMINPropertyCalculated = false;
      protected bool _bElasticModulusCalculated = false;
      protected bool _bAlphaAndPrincipalMomentOfInertiaCalculated = false;
      protected bool _bMomentOfInertiaAndProductMomentOfInertiaCalculated = false;
      /// <summary>
      /// Returned by ValidationError after geometry generation has run. Nothing in this class adds
      /// entries to it.
      /// </summary>
      protected List<string> _validationError = new List<string>();
      protected SpcSectionCategory _sectionCategory;
      protected string _sectionType;
      /// <summary>
      /// Empty until the constructor or the GeometryUnit setter fills it. In fixed-unit mode it
      /// takes the client's length unit, and values passed to the setter are ignored.
      /// </summary>
      private string _geometryUnit = "";
      /// <summary>
      /// Defaults to -1 and is handed to the calculator as ElementSize in RunFEAAnalysis.
      /// </summary>
      protected double _elementSize = -1;
      /// <summary>
      /// While this is true, OnPropertyValueChanged ignores input changes. Each Calculate method
      /// saves it, sets it true while writing results and then restores the saved value, so nested
      /// calls hand back the outer caller's setting. StartInput clears it.
      /// </summary>
      protected bool LockOnChangeNotifications;
      /// <summary>
      /// Defaults to 0.3 and is passed to the calculator as Mu in RunFEAAnalysis.
      /// </summary>
      protected double _Mu = 0.3;
      /// <summary>
      /// Defaults to 1. It is read and written through SolverType.
      /// </summary>
      protected int _solverTyepe = 1;
      protected SpcSectionExtension _calcPlugin;

      /// <summary>
      /// True between StartInput and EndInput. While set, the Properties getter and the indexer
      /// return stored values without calculating, and BeforeGetPropertyValue returns at once.
      /// </summary>
      private bool _InputMode = false;

      internal bool IsInInputMode()
      {
         return _InputMode;
      }

      public double ElementSize
      {
         get { return _elementSize; }
         set { _elementSize = value; }
      }

      public double Mu
      {
         get { return _Mu; }
         set { _Mu = value; }
      }

      public int SolverType
      {
         get { return _solverTyepe; }
         set { _solverTyepe = value; }
      }

      /// <summary>
      /// Starts a batch of input edits. Reads no longer trigger calculation, and notifications are
      /// unlocked, so every input change made now marks the section dirty. Call EndInput
      /// afterwards, or reads will keep returning stale outputs.
      /// </summary>
      public void StartInput()
      {
         _InputMode = true;
         if(LockOnChangeNotifications != false)
         {
            LockOnChangeNotifications = false;
         }
      }

      /// <summary>
      /// Only leaves input mode; nothing is recalculated here. The edits left the dirty flags set,
      /// so the next Properties read or indexer read does the recalculation.
      /// </summary>
      public void EndInput()
      {
         _InputMode = false;
      }

      public SpcMaterial Material
      {
         get { return _material; }
         set { _material = value; }
      }

      private bool _isPublished = false;
      private bool _isObsolete = false;
      private SpcMaterial _material = null;

      public SpcCatalogManager CatalogManager
      {
         get {return _catalogManager;}
      }

      public bool IsPublished
      {
         get { return _isPublished; }
         internal set { _isPublished = value; }
      }

      public bool IsObsolete
      {
         get { return _isObsolete; }
         internal set { _isObsolete = value; }
      }

       /// <summary>
       /// this flag means the shape, input properties, etc has changed
       /// </summary>
      public bool SectionPropertyIsDirty
      {
          get { return _bSectionPropertyIsDirty; }
          internal set
          {
              // Acts only when the value changes, so setting true twice clears the cache once.
              if (_bSectionPropertyIsDirty != value)
              {
                  _bSectionPropertyIsDirty = value;
                  if (_bSectionPropertyIsDirty == true)
                  {
                      _bSectionPropertyIsPartiallyDirty = true;
                      // Clears computed outputs so the next read recomputes them. Properties
                      // linked to the database, inputs, properties carrying the ShapeProperty
                      // attribute and IDs that IsGeometryGenerationEnough reports are all kept. A
                      // double becomes null, which the Calculate methods treat as not yet
                      // computed. A string becomes empty, and other property types are left as
                      // they are.
                      foreach (SpcProperty p in _properties.Values)
                      {
                          //clear cached values for output properties
                          //here we clear only output properties that depend on shape and input properties only
                          //we keep usual output properties
                          if (p.DBLinked == false && p.IsInput == false && p.CheckAttribute("ShapeProperty") == false && !IsGeometryGenerationEnough(p.ID))
                          {
                              if (p.PropertyType == SpcPropertyType.SCDouble)
                              {
                                  p.DNativeData = null;
                              }
                              else if (p.PropertyType == SpcPropertyType.SCString)
                              {
                                  p.SValue = System.String.Empty;
                              }
                          }
                      }
                  }
                  else
                  {
                      // Marking the section clean also clears the partial flag. No cached values
                      // are touched.
                      _bSectionPropertyIsPartiallyDirty = false;
                  }
              }
          }
      }
       /// <summary>
       /// Return a string list of validation errors from validaton
       /// </summary>
      public List<string> ValidationError
      {
         // Geometry generation runs before the list is returned, so the errors match the current
         // inputs rather than the last generation.
         get
         {
            GenerateGeometryInternal();
            return _validationError;
         }
      }
       /// <summary>
       /// this flag menas the profile and insertion point list need to be regenerated
       /// note it also implies the SectionPropertyIsDirty
       /// </summary>
      public bool GeometryIsDirty
      {
         get { return _bGeometryIsDirty; }
         internal set
         {
            // Only a change to true while section properties are still clean cascades. If they
            // were already dirty, their cache was cleared at that time and the direct clears below
            // are skipped.
            if(_bGeometryIsDirty != value)
            {
               _bGeometryIsDirty = value;
               if (_bGeometryIsDirty == true && _bSectionPropertyIsDirty == false)
               {
                  // Goes through the property setter, not the field, so the clearing loop runs.
                  // That loop skips IDs reported by IsGeometryGenerationEnough. A, X, Y, the AX
                  // and AY extreme distances, PEXT and PINT are therefore also nulled here
                  // directly, unless linked to the database, so new geometry recomputes them
                  // whatever that hook reports.
                  SectionPropertyIsDirty = true;
                  if (_properties["A"] != null && _properties["A"].DBLinked == false)
                     _properties["A"].DNativeData = null;
                  if (_properties["X"] != null && _properties["X"].DBLinked == false)
                     _properties["X"].DNativeData = null;
                  if (_properties["Y"] != null && _properties["Y"].DBLinked == false)
                     _properties["Y"].DNativeData = null;
                  if (_properties["AXPLUS"] != null && _properties["AXPLUS"].DBLinked == false)
                     _properties["AXPLUS"].DNativeData = null;
                  if (_properties["AXMINUS"] != null && _properties["AXMINUS"].DBLinked == false)
                     _properties["AXMINUS"].DNativeData = null;
                  if (_properties["AYPLUS"] != null && _properties["AYPLUS"].DBLinked == false)
                     _properties["AYPLUS"].DNativeData = null;
                  if (_properties["AYMINUS"] != null && _properties["AYMINUS"].DBLinked == false)
                     _properties["AYMINUS"].DNativeData = null;
                  if (_properties["PEXT"] != null && _properties["PEXT"].DBLinked == false)
                     _properties["PEXT"].DNativeData = null;
                  if (_properties["PINT"] != null && _properties["PINT"].DBLinked == false)
                     _properties["PINT"].DNativeData = null;
               }
            }
         }
      }

       /// <summary>
       /// Return the category of the section
       /// </summary>
      public SpcSectionCategory Category
      {
         get {return _sectionCategory;}
         set { _sectionCategory = value; }
      }

       /// <summary>
       /// Return a propertyDictionary collection that contains all properties in a section
       /// </summary>
      public SpcPropertyDictionary Properties
      {
         get
         {
            // The full property pass runs only outside input mode and only while the section is
            // dirty. In this class the pass returns false without computing, so the dictionary is
            // returned with whatever values it holds.
            if(_InputMode == false && _bSectionPropertyIsDirty)
               CalculateSectionPropertiesInternal();
            return _properties;
         }
      }

       /// <summary>
       /// Return a property within a section
       /// </summary>
	  /// <param name="propName">name of the property</param>
      public SpcProperty this [string propName]
      {
         get
         {
            // An unknown name gives null rather than an exception, because TryGetValue is used.
            // Outside input mode, a found property's group is worked out before the property is
            // returned, so its value is ready to read.
            SpcProperty p = null;
            _properties.TryGetValue(propName, out p);
            if (p != null && !_InputMode)
               BeforeGetPropertyValue(p);
            return p;
         }
      }

       /// <summary>
       /// Return the shape of a section
       /// </summary>
      public SpcShape Shape
      {
         get { return _shape; }
         set { _shape = value; }
      }

       /// <summary>
       /// Return the section type
       /// </summary>
      public string SectionTypeID
      {
          get { return _sectionType; }
          set { _sectionType = value; }
      }

       /// <summary>
       /// Return the profile , using the normal detailing resolution
       /// </summary>
      public SpcModel Profile
      {
         get
         {
            // Regeneration happens only if the GenerateGeometryInternal override decides it is
            // needed. The detailing model is returned either way.
            GenerateGeometryInternal();
            return _modelProfileDetailing;
         }
      }

      /// <summary>
      /// Return the profile , using the low resolution for faster geometry generation
      /// </summary>
      public SpcModel DesignProfile
      {
          get
          {
              GenerateGeometryInternal();
              // The low-resolution model is returned only when _bDesignProfileIsSame is false.
              // Otherwise Profile and DesignProfile return the same object.
              if (_bDesignProfileIsSame)
                  return _modelProfileDetailing;
              else
                  return _modelProfileDesign;
          }
      }

      public string Name
      {
         get { return _name; }
      }

       /// <summary>
       /// Return the insertion point dictionary that contains all insertion points of a section
       /// </summary>
      public SpcInsertionPointDictionary InsertionPoints
      {
         get
         {
            // The hook receives null, meaning all points are wanted. In this class the hook does
            // nothing, so the default points are returned as they stand.
            BeforeGetInsertionPoints(null);
            return _InsertionPoints;
         }
      }
       /// <summary>
       /// Return an insertion point by poiont ID
       /// </summary>
      public SpcPoint GetInsertionPoint(string sID)
      {
         SpcPoint p = null;
         // The hook receives the single requested ID. An ID that is not in the dictionary returns
         // null.
         BeforeGetInsertionPoints(sID);
         if (_InsertionPoints.TryGetValue(sID, out p))
            return p;
         else
            return null;
      }

       /// <summary>
       /// Return the length unit used by the geometry
       /// </summary>
      public string GeometryUnit
      {
         get
         {
            return _geometryUnit;
         }
         set
         {
            // In fixed-unit mode the incoming value is discarded. The insertion point dictionary
            // is resynced to the kept unit in both cases.
            if (!CatalogManager.ClientInfo.IsFixedUnitMode())
               _geometryUnit = value;

            _InsertionPoints.LengthUnit = _geometryUnit;
         }
      }

      internal virtual void ValidateInputInternal()
      {
      }

      /// <summary>
      /// Returns false here. GenerateGeometry, ValidationError, Profile, DesignProfile and
      /// BeforeGetPropertyValue all call it, so only an override actually clears _bGeometryIsDirty.
      /// </summary>
      internal virtual bool GenerateGeometryInternal()
      {
         return false;
      }

      /// <summary>
      /// Forces regeneration by setting the field directly. This skips the GeometryIsDirty setter,
      /// so section property caches are not cleared here.
      /// </summary>
      public bool GenerateGeometry()
      {
         _bGeometryIsDirty = true;
         return GenerateGeometryInternal();
      }

      /// <summary>
      /// Goes through the property setter, so cached outputs are cleared before the pass. If the
      /// section was already dirty, nothing further is cleared.
      /// </summary>
      public bool CalculateSectionProperties()
      {
         SectionPropertyIsDirty = true;
         return CalculateSectionPropertiesInternal();
      }

      /// <summary>
      /// Called with null for the whole dictionary or with one point ID. Does nothing here.
      /// </summary>
      internal virtual void BeforeGetInsertionPoints(string strID)
      {
      }

      internal virtual bool CalculateSectionPropertiesInternal()
      { 
          return false; 
      }

       internal virtual bool ProcessSectionPropertiesOverwriteOnly()
       {
           return false;
       }

      /// <summary>
      /// Reports whether an ID is produced by geometry generation alone. Such IDs survive cache
      /// clearing and skip on-demand calculation in BeforeGetPropertyValue. It returns false here,
      /// so every ID goes through the group methods.
      /// </summary>
      internal virtual bool IsGeometryGenerationEnough(string ID)
      {
         return false;
      }

      /// <summary>
      /// The geometry unit is set before CreateDefaultInsertionPoints copies it into the insertion
      /// point dictionary. catalogManager is dereferenced immediately through ClientInfo, so it has
      /// to be non-null.
      /// </summary>
      public SpcSection(SpcCatalogManager catalogManager, string name, SpcSectionCategory category)
      {
         _catalogManager = catalogManager;
         _name = name;
         if (_catalogManager.ClientInfo.IsFixedUnitMode())
         {
            _geometryUnit = CatalogManager.ClientInfo.LengthUnit;
         }
         _sectionCategory = category;
         _properties = new SpcPropertyDictionary(_catalogManager);
         CreateDefaultInsertionPoints();
      }

      public override string ToString()
      {
         return _name;
      }

      /// <summary>
      /// Registers p and returns the instance the dictionary holds. If a property with the same ID
      /// is already present, the method returns null and leaves the existing one untouched.
      /// </summary>
      public SpcProperty AddProperty(SpcLocalConvention localConvention, SpcProperty p, SpcUnitSystem unitSystem)
      {
         if (!_properties.ContainsKey(p.ID))
         {
            // Input unit outside fixed-unit mode: p's native unit when no unit system is given,
            // otherwise p's unit for that system's ID.
            string newUnit = string.Empty;
            if (unitSystem == null)
            {
               newUnit = p.NativeUnit;
            }
            else
            {
               newUnit = p.GetUnit(unitSystem.ID);
            }
            SpcLocalConventionDef sctype = null;
            // Only the STRUCT_CROSS_SECTION definition of the local convention is passed on. A
            // null convention, or one without that entry, passes null.
            if (localConvention != null)
            {
               if (localConvention.Contains("STRUCT_CROSS_SECTION"))
                  sctype = localConvention["STRUCT_CROSS_SECTION"];
            }

            SpcProperty p2 = _properties.AddProperty(sctype, p, unitSystem);
            // In fixed-unit mode, input and output units both come from the client's length,
            // force, time, temperature and angle units, combined by the property's kind of
            // quantity into one unit ID. newUnit is not used on this path.
            if (CatalogManager.ClientInfo.IsFixedUnitMode())
            {
               SpcKindOfQuantity k;
               CatalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue(p2.KindOfQuantity, out k);
               // A property of no kind of quantity (a designation, a code) keeps its native unit.
               string fixedMultiLevelUnit = k == null ? null : k.CreateUnitID(CatalogManager.ClientInfo.LengthUnit, CatalogManager.ClientInfo.ForceUnit, CatalogManager.ClientInfo.TimeUnit, CatalogManager.ClientInfo.TemperatureUnit, CatalogManager.ClientInfo.AngleUnit);
               // The native unit is also the fallback when the kind of quantity builds an empty
               // ID.
               if (string.IsNullOrEmpty(fixedMultiLevelUnit))
               {
                  fixedMultiLevelUnit = p.NativeUnit;
               }
               p2.InputUnit = fixedMultiLevelUnit;
               p2.OutputUnit = fixedMultiLevelUnit;
            }
            else
               p2.InputUnit = newUnit;

            // Subscribes the section to the new property's changes, so editing any added input
            // marks the section dirty.
            p2.OnPropertyValueChanged += new PropertyValueChangedHandler(OnPropertyValueChanged);
            return p2;
         }
         return null;
      }

      /// <summary>
      /// Makes sure the group holding p is computed before p is read, by dispatching on the
      /// property ID.
      /// </summary>
      private void BeforeGetPropertyValue(SpcProperty p)
      {
         // Inputs are never computed, and nothing is computed during input mode.
         if (p == null || p.IsInput == true || IsInInputMode())
            return;

         // If generation leaves the dirty flag set, the block below is skipped and p keeps
         // whatever value it has.
         if(_bGeometryIsDirty == true)
            GenerateGeometryInternal();

         if(_bGeometryIsDirty == false && !IsGeometryGenerationEnough(p.ID))
         {
            // Thin-walled sections first fill most outputs at once from the thin-walled
            // calculator. The group methods called below then find those values already present.
            if (_sectionCategory == SpcSectionCategory.OpenThinWalledSection || _sectionCategory == SpcSectionCategory.ClosedThinWalledSection)
               RunFEAAnalysis_Thin();

             // An override may apply stored overrides here. It runs on every computed read.
             ProcessSectionPropertiesOverwriteOnly();
             // Maps each output ID to the group method that fills it together with its related
             // values.
             switch (p.ID)
             {
                case "IX":
                case "IY":
                case "IXY":
                case "RDMAX":
                   CalculateMomentOfInertiaAndProductMomentOfInertia();
                   break;
                case "IU":
                case "IV":
                case "IPC":
                case "ALPHA":
                case "TAN_ALPHA":
                   CalculateAlphaAndPrincipalMomentOfInertia();
                   break;
                case "RX":
                case "RY":
                case "RU":
                case "RV":
                case "RT":
                   CalculateRadiousOfGyrations();
                   break;
                case "XP":
                case "YP":
                   CalculateEqualAreaAxisXY();
                   break;
                case "ZX":
                case "ZY":
                   CalculatePlasticMomentsXY();
                   break;
                case "IPS":
                case "RO":
                   CalculateShearCenterRelatedProperties();
                   break;
                case "AUPLUS":
                case "AUMINUS":
                case "AVPLUS":
                case "AVMINUS":
                   CalculateExtremeDistanceUVProperty();
                   break;
                case "SXPLUS":
                case "SXMINUS":
                case "SYPLUS":
                case "SYMINUS":
                case "SUPLUS":
                case "SUMINUS":
                case "SVPLUS":
                case "SVMINUS":
                   CalculateElasticModulus();
                   break;
                case "SXMAX":
                case "SXMIN":
                case "SYMAX":
                case "SYMIN":
                case "SUMAX":
                case "SUMIN":
                case "SVMAX":
                case "SVMIN":
                   CalculateMAXMINProperty();
                   break;
                case "UP":
                case "VP":
                case "ZU":
                case "ZV":
                   CalculatePlasticNutralAxisAndRelatedProperties();
                   break;
                case "J":
                case "XB":
                case "YB":
                case "CW":
                case "ALPHASX":
                case "ALPHASY":
                   // J, XB, YB, CW, ALPHASX and ALPHASY come from an FEA path. Category Other uses
                   // the general FEA, and the thin-walled categories use the thin-walled
                   // calculator. Other categories leave these values as they are.
                   if (_sectionCategory == SpcSectionCategory.Other)
                      RunFEAAnalysis();

                   if (_sectionCategory == SpcSectionCategory.OpenThinWalledSection || _sectionCategory == SpcSectionCategory.ClosedThinWalledSection)
                   {
                      RunFEAAnalysis_Thin();
                   }

                   break;
                case "AX":
                case "AY":
                   // Passing true divides A by ALPHASX and ALPHASY rather than by FSX and FSY.
                   CalculateShearAreas(true);
                   break;
                // IDs not listed, such as A, X or Y, get no calculation here and keep their stored
                // or geometry-generated value.
                default:
                   break;
             }
          }
      }

      /// <summary>
      /// Only input properties mark the section dirty, and not while the lock is held, so results
      /// written by the Calculate methods are ignored. GeometryIsDirty is set first; its setter
      /// already marks section properties dirty when they were clean, so the second assignment then
      /// changes nothing.
      /// </summary>
      private void OnPropertyValueChanged(SpcProperty p)
      {
         if(p.IsInput && !LockOnChangeNotifications)
         {
            GeometryIsDirty = true;
            SectionPropertyIsDirty = true;
         }
      }

      /// <summary>
      /// Rebuilds 19 standard insertion points. The first nine form a grid of bottom, mid-depth and
      /// top against left, centre and right. Then come the geometric centroid and the shear centre,
      /// each with bottom, left, right and top points in line with it. Clear runs first so the Add
      /// calls never meet existing keys. Each point is given only an ID and a label here.
      /// </summary>
      internal void CreateDefaultInsertionPoints()
      {
         _InsertionPoints.LengthUnit = _geometryUnit;
         _InsertionPoints.Clear();
         SpcPoint p = new SpcPoint("BL", "Bottom Left");
         _InsertionPoints.Add("BL", p);

         p = new SpcPoint("BC", "Bottom Centre");
         _InsertionPoints.Add("BC", p);

         p = new SpcPoint("BR", "Bottom Right");
         _InsertionPoints.Add("BR", p);

         p = new SpcPoint("MDL", "Mid-Depth Left");
         _InsertionPoints.Add("MDL", p);

         p = new SpcPoint("MDC", "Mid-Depth Centre");
         _InsertionPoints.Add("MDC", p);

         p = new SpcPoint("MDR", "Mid-Depth right");
         _InsertionPoints.Add("MDR", p);

         p = new SpcPoint("TL", "Top Left");
         _InsertionPoints.Add("TL", p);

         p = new SpcPoint("TC", "Top Centre");
         _InsertionPoints.Add("TC", p);

         p = new SpcPoint("TR", "Top Right");
         _InsertionPoints.Add("TR", p);

         p = new SpcPoint("GC", "Geometric Centroid");
         _InsertionPoints.Add("GC", p);

         p = new SpcPoint("GCB", "Bottom in line with the geometric centroid");
         _InsertionPoints.Add("GCB", p);

         p = new SpcPoint("GCL", "Left in line with the geometric centroid");
         _InsertionPoints.Add("GCL", p);

         p = new SpcPoint("GCR", "Right in line with the geometric centroid");
         _InsertionPoints.Add("GCR", p);

         p = new SpcPoint("GCT", "Top in line with the geometric centroid");
         _InsertionPoints.Add("GCT", p);

         p = new SpcPoint("SC", "shear centre");
         _InsertionPoints.Add("SC", p);

         p = new SpcPoint("SCB", "bottom in line with the shear centre");
         _InsertionPoints.Add("SCB", p);

         p = new SpcPoint("SCL", "left in line with the shear centre");
         _InsertionPoints.Add("SCL", p);

         p = new SpcPoint("SCR", "right in line with the shear centre");
         _InsertionPoints.Add("SCR", p);

         p = new SpcPoint("SCT", "top in line with the shear centre");
         _InsertionPoints.Add("SCT", p);
      }

      /// <summary>
      /// Computes IX, IY, IXY and RDMAX from the high-resolution boundaries of the detailing
      /// profile using polygon edge formulas.
      /// </summary>
      internal void CalculateMomentOfInertiaAndProductMomentOfInertia()
      {
         // Every group method gives up while geometry is dirty, leaving values null for a later
         // read.
         if (_bGeometryIsDirty == true)
            return;

         // Before the first calculation, the method checks whether any group property exists and
         // has no value. If none is missing, for example because all were stored, the group is
         // marked done without computing. The test after the label returns when the flag was
         // already true on entry.
         if (!_bMomentOfInertiaAndProductMomentOfInertiaCalculated)
         {
            if (_properties["IX"] != null && _properties["IX"].DNativeData == null)
               goto calculate;
            if (_properties["IY"] != null && _properties["IY"].DNativeData == null)
               goto calculate;
            if (_properties["IXY"] != null && _properties["IXY"].DNativeData == null)
               goto calculate;
            if (_properties["RDMAX"] != null && _properties["RDMAX"].DNativeData == null)
               goto calculate;

            _bMomentOfInertiaAndProductMomentOfInertiaCalculated = true;
            return;
         }

         calculate:
         if (_bMomentOfInertiaAndProductMomentOfInertiaCalculated)
            return;

         // Saves the lock and sets it, so writing DNativeData below cannot mark the section dirty
         // again. The saved value is restored at the end.
         bool lock23232 = LockOnChangeNotifications;

         LockOnChangeNotifications = true;

         SpcKindOfQuantity lengthToPower4 = null;
         SpcUnitSystem unitSystem = CatalogManager.ClientInfo.UnitSystem;
         // Sums are taken in the profile's own length unit to the fourth power and converted to
         // each property's native unit at the end. The 2ndMomentOfArea kind of quantity must exist
         // in the client unit system.
         unitSystem.KindOfQuantities.TryGetValue("2ndMomentOfArea", out lengthToPower4);
         string umlFixedLength4 = lengthToPower4.CreateUnitID(_modelProfileDetailing.LengthUnit, "", "", "", "");

         double ix23232 = 0;
         double iy23232 = 0;
         double ixy23232 = 0;
         double a11 = 0;
         double radmax = 0;
         // Each boundary contributes its outer polygon and its openings. Edge i runs from point i
         // to point i+1, and the last edge closes back to point 0.
         foreach (SpcSectionBoundary sb in _modelProfileDetailing.HighResBoundaries)
         {
            SpcPointList pl = sb.OuterBoundary.Points;
            for (int i = 0; i < pl.Count; i++)
            {
               SpcPoint p0 = null;
               SpcPoint p1 = null;
               // On the closing edge the distance of point 0 is also measured. RDMAX is the
               // largest distance from the profile origin of any outer vertex; openings are not
               // measured.
               if (i == pl.Count - 1)
               {
                  p0 = pl[i];
                  p1 = pl[0];
                  a11 = Math.Sqrt(p1.X * p1.X + p1.Y * p1.Y);
                  radmax = Math.Max(radmax, a11);

               }
               else
               {
                  p0 = pl[i];
                  p1 = pl[i + 1];
               }
               double x0 = p0.X;
               double y0 = p0.Y;
               double x1 = p1.X;
               double y1 = p1.Y;
               // Second moments about the profile origin: each edge adds the cross product of its
               // end points times a quadratic term, and the sums are divided by 12, 12 and 24
               // below. For the unit square (0,0),(1,0),(1,1),(0,1), the IX sum is 0+1+3+0=4,
               // giving 1/3, and the IXY sum is 3+3=6, giving 1/4. Counter-clockwise order gives
               // positive values.
               ix23232 += (x0 * y1 - x1 * y0) * (y0 * y0 + y0 * y1 + y1 * y1);
               iy23232 += (x0 * y1 - x1 * y0) * (x0 * x0 + x0 * x1 + x1 * x1);
               ixy23232 += (x0 * y1 - x1 * y0) * (2 * x0 * y0 + x0 * y1 + x1 * y0 + 2 * x1 * y1);
               a11 = Math.Sqrt(x0 * x0 + y0 * y0);
               radmax = Math.Max(radmax, a11);
            }

            // Openings use the same formula and are added, not subtracted. An opening therefore
            // reduces the totals only when its points run in the opposite direction to the outer
            // boundary.
            if (sb.OpeningCount > 0)
            {
               foreach (SpcClosedRegion cr in sb.InnerBoundaries)
               {
                  pl = cr.Points;
                  for (int i = 0; i < pl.Count; i++)
                  {
                     SpcPoint p0 = null;
                     SpcPoint p1 = null;
                     if (i == pl.Count - 1)
                     {
                        p0 = pl[i];
                        p1 = pl[0];
                     }
                     else
                     {
                        p0 = pl[i];
                        p1 = pl[i + 1];
                     }
                     double x0 = p0.X;
                     double y0 = p0.Y;
                     double x1 = p1.X;
                     double y1 = p1.Y;
                     ix23232 += (x0 * y1 - x1 * y0) * (y0 * y0 + y0 * y1 + y1 * y1);
                     iy23232 += (x0 * y1 - x1 * y0) * (x0 * x0 + x0 * x1 + x1 * x1);
                     ixy23232 += (x0 * y1 - x1 * y0) * (2 * x0 * y0 + x0 * y1 + x1 * y0 + 2 * x1 * y1);
                  }
               }
            }
         }

         // The polygon formulas need these divisors: 12 for the second moments, and 24 for the
         // product moment.
         ix23232 /= 12.0;
         iy23232 /= 12.0;
         ixy23232 /= 24.0;

         // Only missing values are written, so stored values survive. IX, IY, IXY and RDMAX are
         // indexed here without a null check on the property itself.
         if (_properties["IX"].DNativeData == null) 
            _properties["IX"].DNativeData = unitSystem.UnitConvert(ix23232, umlFixedLength4, _properties["IX"].NativeUnit);
         if (_properties["IY"].DNativeData == null)
            _properties["IY"].DNativeData = unitSystem.UnitConvert(iy23232, umlFixedLength4, _properties["IY"].NativeUnit);
         if (_properties["IXY"].DNativeData == null)
            _properties["IXY"].DNativeData = unitSystem.UnitConvert(ixy23232, umlFixedLength4, _properties["IXY"].NativeUnit);

         if (_properties["RDMAX"].DNativeData == null)
            _properties["RDMAX"].DNativeData = unitSystem.UnitConvert(radmax, _modelProfileDetailing.LengthUnit, _properties["RDMAX"].NativeUnit);

         // Set after writing, so later calls return at once while the flag stays true.
         _bMomentOfInertiaAndProductMomentOfInertiaCalculated = true;

         LockOnChangeNotifications = lock23232;
      }

      /// <summary>
      /// Derives the principal moments IU and IV, their angle ALPHA and its tangent, the polar
      /// moment IPC and ST. The inputs are IX, IY and IXY, which are obtained first.
      /// </summary>
      internal void CalculateAlphaAndPrincipalMomentOfInertia()
      {
         if (_bGeometryIsDirty == true)
            return;

         if (!_bAlphaAndPrincipalMomentOfInertiaCalculated)
         {
            if (_properties["IU"] != null && _properties["IU"].DNativeData == null)
               goto calculate;
            if (_properties["IV"] != null && _properties["IV"].DNativeData == null)
               goto calculate;
            if (_properties["ALPHA"] != null && _properties["ALPHA"].DNativeData == null)
               goto calculate;
            if (_properties["IPC"] != null && _properties["IPC"].DNativeData == null)
               goto calculate;
            // ST belongs to this group's check even though the dispatch switch has no ST case, so
            // a missing ST alone also triggers the calculation.
            if (_properties["ST"] != null && _properties["ST"].DNativeData == null)
               goto calculate;
            if (_properties["TAN_ALPHA"] != null && _properties["TAN_ALPHA"].DNativeData == null)
               goto calculate;

            _bAlphaAndPrincipalMomentOfInertiaCalculated = true;
            return;
         }

         calculate:
         if (_bAlphaAndPrincipalMomentOfInertiaCalculated)
            return;

         // IX, IY and IXY must be present before the principal values can be derived.
         CalculateMomentOfInertiaAndProductMomentOfInertia();

         bool lock23232 = LockOnChangeNotifications;

         LockOnChangeNotifications = true;

         SpcKindOfQuantity lengthToPower4 = null;
         SpcUnitSystem unitSystem = CatalogManager.ClientInfo.UnitSystem;
         unitSystem.KindOfQuantities.TryGetValue("2ndMomentOfArea", out lengthToPower4);
         string umlFixedLength4 = lengthToPower4.CreateUnitID(_modelProfileDetailing.LengthUnit, "", "", "", "");
         SpcKindOfQuantity lengthToPower3 = null;
         unitSystem.KindOfQuantities.TryGetValue("SectionModulus", out lengthToPower3);
         string umlFixedLength3 = lengthToPower3.CreateUnitID(_modelProfileDetailing.LengthUnit, "", "", "", "");

         // Stored values are converted back to length⁴ in the profile unit, so every formula below
         // works in one consistent unit.
         double Ix23232 = (double)unitSystem.UnitConvert(_properties["IX"].DNativeData, _properties["IX"].NativeUnit, umlFixedLength4);
         double Iy23232 = (double)unitSystem.UnitConvert(_properties["IY"].DNativeData, _properties["IY"].NativeUnit, umlFixedLength4);
         double Ixy23232 = (double)unitSystem.UnitConvert(_properties["IXY"].DNativeData, _properties["IXY"].NativeUnit, umlFixedLength4);

         // Principal moments are the mean of IX and IY plus or minus the radius of Mohr's circle.
         // For example, IX 400, IY 100 and IXY -100 give a radius of sqrt(300²+4·100²) = 360.6, so
         // IU = (500+360.6)/2 = 430.3 and IV = 69.7.
         double Iu23232 = (Ix23232 + Iy23232 + Math.Sqrt((Iy23232 - Ix23232) * (Iy23232 - Ix23232) + 4 * Ixy23232 * Ixy23232)) / 2;
         double Iv23232 = (Ix23232 + Iy23232 - Math.Sqrt((Iy23232 - Ix23232) * (Iy23232 - Ix23232) + 4 * Ixy23232 * Ixy23232)) / 2;

         if (_properties["IU"].DNativeData == null)
            _properties["IU"].DNativeData = unitSystem.UnitConvert(Iu23232, umlFixedLength4, _properties["IU"].NativeUnit);
         if (_properties["IV"].DNativeData == null)
            _properties["IV"].DNativeData = unitSystem.UnitConvert(Iv23232, umlFixedLength4, _properties["IV"].NativeUnit);

         if (_properties["ALPHA"].DNativeData == null)
         {
            // tol is one hundred-millionth of the smaller bounding-box side, for example 1e-6 for
            // a 200 by 100 profile. It decides when two moments count as equal and when IXY counts
            // as zero.
            double tol = Math.Min((double)(_modelProfileDetailing.MaxX - _modelProfileDetailing.MinX), (double)(_modelProfileDetailing.MaxY - _modelProfileDetailing.MinY)) / 100000000;
            double alphaFixedUnit = 0;
            double alpha = 0;
            double c2_plus_s2 = Math.Sqrt((Iy23232 - Ix23232) * (Iy23232 - Ix23232) + 4 * Ixy23232 * Ixy23232);
            // These special cases avoid dividing by IX − IY. IU equal to IX with no product moment
            // gives 0°, and IU equal to IY gives 90°. IX equal to IY gives 45° when IXY is
            // negative and 135° otherwise.
            if (Math.Abs(Iu23232 - Ix23232) <= tol && Math.Abs(Ixy23232) <= tol)
            {
               alpha = 0;
               alphaFixedUnit = 0;
            }
            else if (Math.Abs(Iu23232 - Iy23232) <= tol && Math.Abs(Ixy23232) <= tol)
            {
               alpha = Math.PI / 2.0;
               alphaFixedUnit = 90;
            }
            else if (Math.Abs(Ix23232 - Iy23232) <= tol)
            {
               if (Ixy23232 < 0)
               {
                  alpha = Math.PI / 4.0;
                  alphaFixedUnit = 45;
               }
               else
               {
                  alpha = 3 * Math.PI / 4.0;
                  alphaFixedUnit = 135;
               }
            }
            else
            {
               // s and c are the sine and cosine of twice the angle, and their signs pick the
               // quadrant that Atan alone cannot, so ALPHA ends between 0° and 180°. For example,
               // IX 400, IY 100 and IXY -100 give s = 0.277 and c = 0.416; tan 2α = 200/300, so α
               // = atan(0.667)/2 = 0.294 rad = 16.8°.
               double s = -Ixy23232 / c2_plus_s2;
               double c = (Ix23232 - Iy23232) / 2 / c2_plus_s2;
               double tanalpha2 = -2 * Ixy23232 / (Ix23232 - Iy23232);
               if (s >= 0 && c >= 0)
                  alpha = Math.Atan(tanalpha2) / 2;
               else if (s >= 0 && c < 0)
                  alpha = (Math.PI + Math.Atan(tanalpha2)) / 2;
               else if (s < 0 && c < 0)
                  alpha = (Math.PI + Math.Atan(tanalpha2)) / 2;
               else
                  alpha = (2 * Math.PI + Math.Atan(tanalpha2)) / 2;
               alphaFixedUnit = alpha * 180 / Math.PI;
            }
            _properties["ALPHA"].DNativeData = unitSystem.UnitConvert(alphaFixedUnit, "deg", _properties["ALPHA"].NativeUnit);
            // At 90° the tangent is stored as positive infinity rather than the huge finite value
            // Math.Tan returns.
            if (Math.Abs(alphaFixedUnit - 90) < 1e-10)
               _properties["TAN_ALPHA"].DNativeData = double.PositiveInfinity;
            else
               _properties["TAN_ALPHA"].DNativeData = Math.Tan(alphaFixedUnit * Math.PI / 180);
         }
         else if (_properties["TAN_ALPHA"].DNativeData == null)
         {
            // A stored ALPHA is kept, and only its missing tangent is filled, from that angle
            // converted to degrees.
            double alphaux = (double)unitSystem.UnitConvert(_properties["ALPHA"].DNativeData, _properties["ALPHA"].NativeUnit, "deg");
            if (Math.Abs(alphaux - 90) < 1e-10)
               _properties["TAN_ALPHA"].DNativeData = double.PositiveInfinity;
            else
               _properties["TAN_ALPHA"].DNativeData = Math.Tan(alphaux * Math.PI / 180);
         }

         // IPC is IU + IV, which equals IX + IY because rotating the axes keeps the sum.
         if (_properties["IPC"].DNativeData == null)
            _properties["IPC"].DNativeData = unitSystem.UnitConvert(Iu23232 + Iv23232, umlFixedLength4, _properties["IPC"].NativeUnit);

            
         // ST is IPC divided by RDMAX, in section-modulus units, when both are known.
         // CalculateElasticModulus also fills ST, using the largest outer-vertex distance, and
         // whichever method runs first with ST missing sets it.
         if (_properties["ST"].DNativeData == null)
         {
            if (_properties["IPC"].DNativeData != null && _properties["RDMAX"].DNativeData != null)
            {
               double IPCFixedUnit = (double)unitSystem.UnitConvert(_properties["IPC"].DNativeData, _properties["IPC"].NativeUnit, umlFixedLength4);
               double RDMAXFixedUnit = (double)unitSystem.UnitConvert(_properties["RDMAX"].DNativeData, _properties["RDMAX"].NativeUnit, _modelProfileDetailing.LengthUnit);
               _properties["ST"].DNativeData = (unitSystem.UnitConvert(IPCFixedUnit / RDMAXFixedUnit, umlFixedLength3, _properties["ST"].NativeUnit));
            }
         }
         _bAlphaAndPrincipalMomentOfInertiaCalculated = true;

         LockOnChangeNotifications = lock23232;
      }

      /// <summary>
      /// Fills AUPLUS, AUMINUS, AVPLUS and AVMINUS, the distances from the origin to the profile's
      /// farthest extents along the principal u and v axes.
      /// </summary>
      internal void CalculateExtremeDistanceUVProperty()
      {
         if (_bGeometryIsDirty == true)
            return;

         if (!_bExtremeDistanceUVPropertyCalculated)
         {
            if (_properties["AUPLUS"] != null && _properties["AUPLUS"].DNativeData == null)
               goto calculate;
            if (_properties["AUMINUS"] != null && _properties["AUMINUS"].DNativeData == null)
               goto calculate;
            if (_properties["AVPLUS"] != null && _properties["AVPLUS"].DNativeData == null)
               goto calculate;
            if (_properties["AVMINUS"] != null && _properties["AVMINUS"].DNativeData == null)
               goto calculate;

            _bExtremeDistanceUVPropertyCalculated = true;
            return;
         }

         calculate:
         if (_bExtremeDistanceUVPropertyCalculated)
            return;

         SpcProperty AUPlus = null;
         SpcProperty AUMinus = null;
         SpcProperty AVPlus = null;
         SpcProperty AVMinus = null;
         SpcProperty alpha = null;

         // TryGetValue turns absent properties into null. If all four distances already hold
         // values, the group is done without needing ALPHA.
         if (!_properties.TryGetValue("AUPLUS", out AUPlus))
            AUPlus = null;
         if (!_properties.TryGetValue("AUMINUS", out AUMinus))
            AUMinus = null;
         if (!_properties.TryGetValue("AVPLUS", out AVPlus))
            AVPlus = null;
         if (!_properties.TryGetValue("AVMINUS", out AVMinus))
            AVMinus = null;
         if (!_properties.TryGetValue("ALPHA", out alpha))
            alpha = null;

         if(AUPlus != null && AUPlus.DNativeData != null && 
            AUMinus != null && AUMinus.DNativeData != null && 
            AVPlus != null && AVPlus.DNativeData != null && 
            AVMinus != null && AVMinus.DNativeData != null )
         {
            _bExtremeDistanceUVPropertyCalculated = true;
            return;
         }

         // Needs ALPHA, so the principal axes are computed first.
         CalculateAlphaAndPrincipalMomentOfInertia();

         bool lock23232 = LockOnChangeNotifications;

         LockOnChangeNotifications = true;

         // Bounding values of the detailing profile, used directly when the principal axes line up
         // with x and y.
         double xmin = _modelProfileDetailing.MinX;
         double xmax = _modelProfileDetailing.MaxX;
         double ymin = _modelProfileDetailing.MinY;
         double ymax = _modelProfileDetailing.MaxY;

         // Without an ALPHA value nothing is written. The flag below is set in both cases.
         if (alpha != null && alpha.DValue != null)
         {
            double alphaFixedUnit = (double)alpha.ConvertTo("rad");
            double sx = (double)Math.Sin(alphaFixedUnit);
            double cx = (double)Math.Cos(alphaFixedUnit);
            // Angles within 1e-10 of 0°, 180°, 90° or 270°, tested through sine and cosine, reuse
            // the bounding box. At 180° u is −x, so the plus and minus sides swap. At 90° u is y
            // and v is −x, and at 270° u is −y and v is x. Distances are stored as absolute
            // values.
            if (Math.Abs(sx) < 0.0000000001 && Math.Abs(cx - 1.0) < 0.0000000001)
            {
               if (AUPlus.DNativeData == null)
                  AUPlus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(xmax), (string)_modelProfileDetailing.LengthUnit, (string)AUPlus.NativeUnit);
               if (AUMinus.DNativeData == null)
                  AUMinus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(xmin), (string)_modelProfileDetailing.LengthUnit, (string)AUMinus.NativeUnit);
               if (AVPlus.DNativeData == null)
                  AVPlus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(ymax), (string)_modelProfileDetailing.LengthUnit, (string)AVPlus.NativeUnit);
               if (AVMinus.DNativeData == null)
                  AVMinus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(ymin), (string)_modelProfileDetailing.LengthUnit, (string)AVMinus.NativeUnit);
            }
            else if (Math.Abs(sx) < 0.0000000001 && Math.Abs(cx + 1.0) < 0.0000000001)
            {
               if (AUPlus.DNativeData == null)
                  AUPlus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(xmin), (string)_modelProfileDetailing.LengthUnit, (string)AUPlus.NativeUnit);
               if (AUMinus.DNativeData == null)
                  AUMinus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(xmax), (string)_modelProfileDetailing.LengthUnit, (string)AUMinus.NativeUnit);
               if (AVPlus.DNativeData == null)
                  AVPlus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(ymin), (string)_modelProfileDetailing.LengthUnit, (string)AVPlus.NativeUnit);
               if (AVMinus.DNativeData == null)
                  AVMinus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(ymax), (string)_modelProfileDetailing.LengthUnit, (string)AVMinus.NativeUnit);
            }
            else if (Math.Abs(cx) < 0.0000000001 && Math.Abs(sx - 1.0) < 0.0000000001)
            {
               if (AUPlus.DNativeData == null)
                  AUPlus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(ymax), (string)_modelProfileDetailing.LengthUnit, (string)AUPlus.NativeUnit);
               if (AUMinus.DNativeData == null)
                  AUMinus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(ymin), (string)_modelProfileDetailing.LengthUnit, (string)AUMinus.NativeUnit);
               if (AVPlus.DNativeData == null)
                  AVPlus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(xmin), (string)_modelProfileDetailing.LengthUnit, (string)AVPlus.NativeUnit);
               if (AVMinus.DNativeData == null)
                  AVMinus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(xmax), (string)_modelProfileDetailing.LengthUnit, (string)AVMinus.NativeUnit);
            }
            else if(Math.Abs(cx) < 0.0000000001 && Math.Abs(sx + 1.0) < 0.0000000001)
            {
               if (AUPlus.DNativeData == null)
                  AUPlus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(ymin), (string)_modelProfileDetailing.LengthUnit, (string)AUPlus.NativeUnit);
               if (AUMinus.DNativeData == null)
                  AUMinus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(ymax), (string)_modelProfileDetailing.LengthUnit, (string)AUMinus.NativeUnit);
               if (AVPlus.DNativeData == null)
                  AVPlus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(xmax), (string)_modelProfileDetailing.LengthUnit, (string)AVPlus.NativeUnit);
               if (AVMinus.DNativeData == null)
                  AVMinus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(xmin), (string)_modelProfileDetailing.LengthUnit, (string)AVMinus.NativeUnit);
            }
            else
            {
               // For a general angle, every outer vertex is rotated into the u,v axes and the
               // extremes are kept: u = x cos + y sin, v = y cos − x sin. For example, at α = 30°
               // the vertex (10, 0) maps to u = 8.66 and v = −5. Only outer boundary points are
               // read.
               double x2 = double.PositiveInfinity;
               double y2 = double.PositiveInfinity;
               double x3 = double.NegativeInfinity;
               double y3 = double.NegativeInfinity;
               double x4 = 0;
               double y4 = 0;
               foreach (SpcSectionBoundary sb in _modelProfileDetailing.HighResBoundaries)
               {
                  foreach (SpcPoint p in sb.OuterBoundary.Points)
                  {
                     x4 = p.X * cx + p.Y * sx;
                     y4 = p.Y * cx - p.X * sx;
                     if (x4 > x3) x3 = x4;
                     if (x4 < x2) x2 = x4;
                     if (y4 > y3) y3 = y4;
                     if (y4 < y2) y2 = y4;
                  }
               }

               // The largest u gives AUPLUS and the smallest gives AUMINUS, both stored as
               // magnitudes; v is handled the same way.
               if (AUPlus.DNativeData == null)
                  AUPlus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(x3), (string)_modelProfileDetailing.LengthUnit, (string)AUPlus.NativeUnit);
               if (AUMinus.DNativeData == null)
                  AUMinus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(x2), (string)_modelProfileDetailing.LengthUnit, (string)AUMinus.NativeUnit);
               if (AVPlus.DNativeData == null)
                  AVPlus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(y3), (string)_modelProfileDetailing.LengthUnit, (string)AVPlus.NativeUnit);
               if (AVMinus.DNativeData == null)
                  AVMinus.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(y2), (string)_modelProfileDetailing.LengthUnit, (string)AVMinus.NativeUnit);
            }
         }
         
         // Set whether or not ALPHA was available, so this group is not retried while the flag
         // stays true.
         _bExtremeDistanceUVPropertyCalculated = true;

         LockOnChangeNotifications = lock23232;
      }

      /// <summary>
      /// Fills the eight elastic section moduli, each a moment of inertia divided by an extreme
      /// distance. The extreme distances, and through them the principal moments, are prepared
      /// first.
      /// </summary>
      internal void CalculateElasticModulus()
      {
         if (_bGeometryIsDirty == true)
            return;

         if (!_bElasticModulusCalculated)
         {
            if (_properties["SXPLUS"] != null && _properties["SXPLUS"].DNativeData == null)
               goto calculate;
            if (_properties["SXMINUS"] != null && _properties["SXMINUS"].DNativeData == null)
               goto calculate;
            if (_properties["SYPLUS"] != null && _properties["SYPLUS"].DNativeData == null)
               goto calculate;
            if (_properties["SYMINUS"] != null && _properties["SYMINUS"].DNativeData == null)
               goto calculate;
            if (_properties["SUPLUS"] != null && _properties["SUPLUS"].DNativeData == null)
               goto calculate;
            if (_properties["SUMINUS"] != null && _properties["SUMINUS"].DNativeData == null)
               goto calculate;
            if (_properties["SVPLUS"] != null && _properties["SVPLUS"].DNativeData == null)
               goto calculate;
            if (_properties["SVMINUS"] != null && _properties["SVMINUS"].DNativeData == null)
               goto calculate;

            _bElasticModulusCalculated = true;
            return;
         }

         calculate:
         if (_bElasticModulusCalculated)
            return;

         // This single call resolves the chain of extreme distances, principal axes and moments of
         // inertia.
         CalculateExtremeDistanceUVProperty();
         
         bool lock23232 = LockOnChangeNotifications;

         LockOnChangeNotifications = true;

         // Moments are taken in length⁴ and distances in length of the profile unit. Each quotient
         // is therefore in that unit cubed before it is converted to the property's native unit.
         SpcKindOfQuantity kindOfQuantity = null;
         _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue("2ndMomentOfArea", out kindOfQuantity);
         string umlFixedLength4 = kindOfQuantity.CreateUnitID(_modelProfileDetailing.LengthUnit, "", "", "", "");
         _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue("SectionModulus", out kindOfQuantity);
         string umlFixedLength3 = kindOfQuantity.CreateUnitID(_modelProfileDetailing.LengthUnit, "", "", "", "");

         SpcProperty property = null;
         if (!_properties.TryGetValue("IX", out property))
            property = null;
         // About x the distances are measured in y, so SXPLUS = IX / AYPLUS and SXMINUS = IX /
         // AYMINUS. For example, IX 8e6 mm⁴ and AYPLUS 100 mm give SXPLUS 8e4 mm³. Each modulus is
         // written only if both inputs convert to a value and the modulus is still missing.
         if (property != null)
         {
            double? ixFixedUnit = property.ConvertTo(umlFixedLength4);
            SpcProperty property2 = null;
            if (!_properties.TryGetValue("AYPLUS", out property2))
               property2 = null;
            if (property2 != null)
            {
               double? ayplusFixedUnit = property2.ConvertTo(_modelProfileDetailing.LengthUnit);
               if (ixFixedUnit != null && ayplusFixedUnit != null)
               {
                  SpcProperty property3 = null;
                  if (!_properties.TryGetValue("SXPLUS", out property3))
                     property3 = null;
                  if (property3 != null && property3.DNativeData == null)
                  {
                     double sxplusFixedUnit = (double)ixFixedUnit / (double)ayplusFixedUnit;
                     property3.DNativeData = _catalogManager.ClientInfo.UnitSystem.UnitConvert(sxplusFixedUnit, umlFixedLength3, property3.NativeUnit);
                  }
               }
            }

            SpcProperty property4 = null;
            if (!_properties.TryGetValue("AYMINUS", out property4))
               property4 = null;
            if (property4 != null)
            {
               double? AYMinusFixedUnit = property4.ConvertTo(_modelProfileDetailing.LengthUnit);
               if (ixFixedUnit != null && AYMinusFixedUnit != null)
               {
                  SpcProperty property32 = null;
                  if (!_properties.TryGetValue("SXMINUS", out property32))
                     property32 = null;
                  if (property32 != null && property32.DNativeData == null)
                  {
                     double sxminusFixedUnit = (double)ixFixedUnit / (double)AYMinusFixedUnit;
                     property32.DNativeData = _catalogManager.ClientInfo.UnitSystem.UnitConvert(sxminusFixedUnit, umlFixedLength3, property32.NativeUnit);

                  }
               }
            }
         }

         SpcProperty iyproperty = null;
         if (!_properties.TryGetValue("IY", out iyproperty))
            iyproperty = null;
         // About y the AX distances are used: SYPLUS = IY / AXPLUS and SYMINUS = IY / AXMINUS.
         // AXMINUS is looked up inside the AXPLUS branch, so SYMINUS also needs AXPLUS to exist.
         if (iyproperty != null)
         {
            double? iyFixedUnit = iyproperty.ConvertTo(umlFixedLength4);
            SpcProperty axplusproperty = null;
            if (!_properties.TryGetValue("AXPLUS", out axplusproperty))
               axplusproperty = null;
            if (axplusproperty != null)
            {
               double? AXPlusFixedUnit = axplusproperty.ConvertTo(_modelProfileDetailing.LengthUnit);
               if (iyFixedUnit != null && AXPlusFixedUnit != null)
               {
                  SpcProperty pSYPLUS = null;
                  if (!_properties.TryGetValue("SYPLUS", out pSYPLUS))
                     pSYPLUS = null;
                  if (pSYPLUS != null && pSYPLUS.DNativeData == null)
                  {
                     double SYPlusFIXEDUnit = (double)iyFixedUnit / (double)AXPlusFixedUnit;
                     pSYPLUS.DNativeData = _catalogManager.ClientInfo.UnitSystem.UnitConvert(SYPlusFIXEDUnit, umlFixedLength3, pSYPLUS.NativeUnit);
                  }
               }

               SpcProperty axminusproperty = null;
               if (!_properties.TryGetValue("AXMINUS", out axminusproperty))
                  axminusproperty = null;
               if (axminusproperty != null)
               {
                  double? AXMINUSFixedUnit = axminusproperty.ConvertTo(_modelProfileDetailing.LengthUnit);
                  if (iyFixedUnit != null && AXMINUSFixedUnit != null)
                  {
                     SpcProperty sym = null;
                     if (!_properties.TryGetValue("SYMINUS", out sym))
                        sym = null;
                     if (sym != null && sym.DNativeData == null)
                     {
                        double SYMINUSFixedUnit = (double)iyFixedUnit / (double)AXMINUSFixedUnit;
                        sym.DNativeData = _catalogManager.ClientInfo.UnitSystem.UnitConvert(SYMINUSFixedUnit, umlFixedLength3, sym.NativeUnit);
                     }
                  }
               }
            }
         }

         SpcProperty iuproperty = null;
         if (!_properties.TryGetValue("IU", out iuproperty))
            iuproperty = null;
         // The principal u axis pairs with the v distances: SUPLUS = IU / AVPLUS and SUMINUS = IU
         // / AVMINUS.
         if (iuproperty != null)
         {
            double? IUFixedUnit = iuproperty.ConvertTo(umlFixedLength4);
            SpcProperty AVPlusproperty = null;
            if (!_properties.TryGetValue("AVPLUS", out AVPlusproperty))
               AVPlusproperty = null;
            if (AVPlusproperty != null)
            {
               double? AVPlusFixedUnit = AVPlusproperty.ConvertTo(_modelProfileDetailing.LengthUnit);
               if (IUFixedUnit != null && AVPlusFixedUnit != null)
               {
                  SpcProperty SUPlus = null;
                  if (!_properties.TryGetValue("SUPLUS", out SUPlus))
                     SUPlus = null;
                  if (SUPlus != null && SUPlus.DNativeData == null)
                  {
                     double SUPlusFixedUnit = (double)IUFixedUnit / (double)AVPlusFixedUnit;
                     SUPlus.DNativeData = _catalogManager.ClientInfo.UnitSystem.UnitConvert(SUPlusFixedUnit, umlFixedLength3, SUPlus.NativeUnit);
                  }
               }
            }

            SpcProperty AVMINUSproperty = null;
            if (!_properties.TryGetValue("AVMINUS", out AVMINUSproperty))
               AVMINUSproperty = null;
            if (AVMINUSproperty != null)
            {
               double? AVMINUSFixedUnit = AVMINUSproperty.ConvertTo(_modelProfileDetailing.LengthUnit);
               if (IUFixedUnit != null && AVMINUSFixedUnit != null)
               {
                  SpcProperty SUMinus = null;
                  if (!_properties.TryGetValue("SUMINUS", out SUMinus))
                     SUMinus = null;
                  if (SUMinus != null && SUMinus.DNativeData == null)
                  {
                     double SUMinusFixedUnit = (double)IUFixedUnit / (double)AVMINUSFixedUnit;
                     SUMinus.DNativeData = _catalogManager.ClientInfo.UnitSystem.UnitConvert(SUMinusFixedUnit, umlFixedLength3, SUMinus.NativeUnit);
                  }
               }
            }
         }

         SpcProperty ivproperty = null;
         if (!_properties.TryGetValue("IV", out ivproperty))
            ivproperty = null;
         // The principal v axis pairs with the u distances: SVPLUS = IV / AUPLUS and SVMINUS = IV
         // / AUMINUS.
         if (ivproperty != null)
         {
            double? IVFixedUnit = ivproperty.ConvertTo(umlFixedLength4);
            SpcProperty AUPlusproperty = null;
            if (!_properties.TryGetValue("AUPLUS", out AUPlusproperty))
               AUPlusproperty = null;
            if (AUPlusproperty != null)
            {
               double? AUPlusFixedUnit = AUPlusproperty.ConvertTo(_modelProfileDetailing.LengthUnit);
               if (IVFixedUnit != null && AUPlusFixedUnit != null)
               {
                  SpcProperty SVPlus = null;
                  if (!_properties.TryGetValue("SVPLUS", out SVPlus))
                     SVPlus = null;
                  if (SVPlus != null && SVPlus.DNativeData == null)
                  {
                     double SVPlusFixedUnit = (double)IVFixedUnit / (double)AUPlusFixedUnit;
                     SVPlus.DNativeData = _catalogManager.ClientInfo.UnitSystem.UnitConvert(SVPlusFixedUnit, umlFixedLength3, SVPlus.NativeUnit);
                  }
               }
            }

            SpcProperty AUMinusproperty = null;
            if (!_properties.TryGetValue("AUMINUS", out AUMinusproperty))
               AUMinusproperty = null;
            if (AUMinusproperty != null)
            {
               double? AUMinusFixedUnit = AUMinusproperty.ConvertTo(_modelProfileDetailing.LengthUnit);
               if (IVFixedUnit != null && AUMinusFixedUnit != null)
               {
                  SpcProperty svm = null;
                  if (!_properties.TryGetValue("SVMINUS", out svm))
                     svm = null;
                  if (svm != null && svm.DNativeData == null)
                  {
                     double SVMinusFIXED = (double)IVFixedUnit / (double)AUMinusFixedUnit;
                     svm.DNativeData = _catalogManager.ClientInfo.UnitSystem.UnitConvert(SVMinusFIXED, umlFixedLength3, svm.NativeUnit);
                  }
               }
            }
         }

         // tol here is the greatest distance of any outer-boundary vertex from the profile origin.
         // It is the same measure as RDMAX, and it becomes the divisor for ST.
         double tol = 0;
         foreach (SpcSectionBoundary sb in _modelProfileDetailing.HighResBoundaries)
         {
            SpcPointList pl = sb.OuterBoundary.Points;
            for (int i = 0; i < pl.Count(); i++)
            {
               double len = Math.Sqrt(pl[i].X * pl[i].X + pl[i].Y * pl[i].Y);
               tol = Math.Max(tol, len);
            }
         }

         SpcProperty stProperty = null;
         if (!_properties.TryGetValue("ST", out stProperty))
            stProperty = null;
         // ST = IPC / that distance, written only if ST is still missing after the principal-axis
         // pass. IPC is converted through the MomentOfInertia kind of quantity in the profile
         // length unit.
         if (stProperty != null && stProperty.DNativeData == null)
         {
            _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue("MomentOfInertia", out kindOfQuantity);
            string umlFixedLength3x2 = kindOfQuantity.CreateUnitID(_modelProfileDetailing.LengthUnit, "", "", "", "");
            SpcProperty IPCProperty = null;
            if (!_properties.TryGetValue("IPC", out IPCProperty))
               IPCProperty = null;
            if (IPCProperty != null)
            {
               double? IPC_FixedUnit = IPCProperty.ConvertTo(umlFixedLength3x2);
               stProperty.DNativeData = _catalogManager.ClientInfo.UnitSystem.UnitConvert(IPC_FixedUnit / tol, umlFixedLength3, stProperty.NativeUnit);
            }
         }

         _bElasticModulusCalculated = true;

         LockOnChangeNotifications = lock23232;
      }
      /// <summary>
      /// Fills SXMAX, SXMIN and their y, u and v equivalents as the larger and smaller value of
      /// each plus/minus modulus pair.
      /// </summary>
      internal void CalculateMAXMINProperty()
      {
         if (_bGeometryIsDirty == true)
            return;

         if (!_bMAXMINPropertyCalculated)
         {
            if (_properties["SXMIN"] != null && _properties["SXMIN"].DNativeData == null)
               goto calculate;
            if (_properties["SXMAX"] != null && _properties["SXMAX"].DNativeData == null)
               goto calculate;
            if (_properties["SYMIN"] != null && _properties["SYMIN"].DNativeData == null)
               goto calculate;
            if (_properties["SYMAX"] != null && _properties["SYMAX"].DNativeData == null)
               goto calculate;
            if (_properties["SUMIN"] != null && _properties["SUMIN"].DNativeData == null)
               goto calculate;
            if (_properties["SUMAX"] != null && _properties["SUMAX"].DNativeData == null)
               goto calculate;
            if (_properties["SVMIN"] != null && _properties["SVMIN"].DNativeData == null)
               goto calculate;
            if (_properties["SVMAX"] != null && _properties["SVMAX"].DNativeData == null)
               goto calculate;

            _bMAXMINPropertyCalculated = true;
            return;
         }

         calculate:
         if (_bMAXMINPropertyCalculated)
            return;

         // CalculateElasticModulus in turn pulls in the extreme distances and principal moments,
         // so this one call prepares every input.
         CalculateElasticModulus();

         bool lock23232 = LockOnChangeNotifications;

         LockOnChangeNotifications = true;

         SpcProperty p11 = null;
         SpcProperty p21 = null;
         SpcProperty p31 = null;
         SpcProperty p41 = null;
         // A pair is handled only when all four properties exist and both moduli have values. Both
         // moduli are converted to the target's native unit before comparing. For example, SXPLUS
         // 8e4 and SXMINUS 6e4 give SXMAX 8e4 and SXMIN 6e4.
         if (_properties.TryGetValue("SXPLUS", out p11) &&
            _properties.TryGetValue("SXMINUS", out p21) &&
            _properties.TryGetValue("SXMAX", out p31) &&
            _properties.TryGetValue("SXMIN", out p41)
            )
         {
            if (p11.DNativeData != null && p21.DNativeData != null)
            {
               if(p31.DNativeData == null)
                  p31.DNativeData = Math.Max((double)p11.ConvertTo(p31.NativeUnit), (double)p21.ConvertTo(p31.NativeUnit));
               if(p41.DNativeData == null)
                  p41.DNativeData = Math.Min((double)p11.ConvertTo(p41.NativeUnit), (double)p21.ConvertTo(p41.NativeUnit));
            }
         }

         // The out variables are reset before each lookup. The && chain stops at the first missing
         // key, so the later outs are not assigned in that case.
         p11 = null;
         p21 = null;
         p31 = null;
         p41 = null;
         if (_properties.TryGetValue("SYPLUS", out p11) &&
            _properties.TryGetValue("SYMINUS", out p21) &&
            _properties.TryGetValue("SYMAX", out p31) &&
            _properties.TryGetValue("SYMIN", out p41)
            )
         {
            if (p11.DNativeData != null && p21.DNativeData != null)
            {
               if(p31.DNativeData == null)
                  p31.DNativeData = Math.Max((double)p11.ConvertTo(p31.NativeUnit), (double)p21.ConvertTo(p31.NativeUnit));
               if(p41.DNativeData == null)
                  p41.DNativeData = Math.Min((double)p11.ConvertTo(p41.NativeUnit), (double)p21.ConvertTo(p41.NativeUnit));
            }
         }

         p11 = null;
         p21 = null;
         p31 = null;
         p41 = null;
         if (_properties.TryGetValue("SUPLUS", out p11) &&
            _properties.TryGetValue("SUMINUS", out p21) &&
            _properties.TryGetValue("SUMAX", out p31) &&
            _properties.TryGetValue("SUMIN", out p41)
            )
         {
            if (p11.DNativeData != null && p21.DNativeData != null)
            {
               if(p31.DNativeData == null)
                  p31.DNativeData = Math.Max((double)p11.ConvertTo(p31.NativeUnit), (double)p21.ConvertTo(p31.NativeUnit));
               if(p41.DNativeData == null)
                  p41.DNativeData = Math.Min((double)p11.ConvertTo(p41.NativeUnit), (double)p21.ConvertTo(p41.NativeUnit));
            }
         }

         p11 = null;
         p21 = null;
         p31 = null;
         p41 = null;
         if (_properties.TryGetValue("SVPLUS", out p11) &&
            _properties.TryGetValue("SVMINUS", out p21) &&
            _properties.TryGetValue("SVMAX", out p31) &&
            _properties.TryGetValue("SVMIN", out p41)
            )
         {
            if (p11.DNativeData != null && p21.DNativeData != null)
            {
               if(p31.DNativeData == null)
                  p31.DNativeData = Math.Max((double)p11.ConvertTo(p31.NativeUnit), (double)p21.ConvertTo(p31.NativeUnit));
               if(p41.DNativeData == null)
                  p41.DNativeData = Math.Min((double)p11.ConvertTo(p41.NativeUnit), (double)p21.ConvertTo(p41.NativeUnit));
            }
         }

         _bMAXMINPropertyCalculated = true;

         LockOnChangeNotifications = lock23232;
      }

      /// <summary>
      /// Fills XP and YP with the calculator's equal-area axis routine on the detailing profile,
      /// but only once the area A has a value.
      /// </summary>
      internal void CalculateEqualAreaAxisXY()
      {
         if (_bGeometryIsDirty == true)
            return;

         if (!_bEqualAreaAxisXYCalculated)
         {
            if (_properties["XP"] != null && _properties["XP"].DNativeData == null)
               goto calculate;
            if (_properties["YP"] != null && _properties["YP"].DNativeData == null)
               goto calculate;

            _bEqualAreaAxisXYCalculated = true;
            return;
         }

         calculate:
         if (_bEqualAreaAxisXYCalculated)
            return;

         bool lock23232 = LockOnChangeNotifications;

         LockOnChangeNotifications = true;

         SpcProperty a = null;
         SpcProperty xp = null;
         SpcProperty yp = null;
         if (!_properties.TryGetValue("A", out a))
            a = null;
         if (!_properties.TryGetValue("XP", out xp))
            xp = null;
         if (!_properties.TryGetValue("YP", out yp))
            yp = null;

         if(a != null && a.DNativeData != null)
         {
            // The calculator is built only when XP or YP is missing. Each returned value is
            // converted from the calculator's unit to the property's native unit.
            if ((xp != null && xp.DNativeData == null) || (yp != null && _properties["YP"].DNativeData == null))
            {
               SpcCalculator cal = new SpcCalculator(_modelProfileDetailing, CatalogManager.ClientInfo.UnitSystem);
               cal.CalculateEqualAreaAxisXY();
               if (xp.DNativeData == null)
                  xp.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal["XP"].Data, cal["XP"].Unit, xp.NativeUnit);
               if (yp.DNativeData == null)
                  yp.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal["YP"].Data, cal["YP"].Unit, yp.NativeUnit);
               _bEqualAreaAxisXYCalculated = true;
            }
            else if (xp != null && xp.DNativeData != null && yp != null && yp.DNativeData != null)
            {
               _bEqualAreaAxisXYCalculated = true;
            }
         }

         // Set even when A had no value, so XP and YP are not retried while the flag stays true.
         _bEqualAreaAxisXYCalculated = true;

         LockOnChangeNotifications = lock23232;
      }

      /// <summary>
      /// Fills ZX and ZY from the calculator, given the equal-area axis positions XP and YP in the
      /// profile length unit.
      /// </summary>
      internal void CalculatePlasticMomentsXY()
      {
         if (_bGeometryIsDirty == true)
            return;

         if (!_bPlasticMomentsXYCalculated)
         {
            if (_properties["ZX"] != null && _properties["ZX"].DNativeData == null)
               goto calculate;
            if (_properties["ZY"] != null && _properties["ZY"].DNativeData == null)
               goto calculate;

            _bPlasticMomentsXYCalculated = true;
            return;
         }

         calculate:
         if (_bPlasticMomentsXYCalculated)
            return;

         // XP and YP must be available before the plastic moments can be taken about those axes.
         CalculateEqualAreaAxisXY();

         bool lock23232 = LockOnChangeNotifications;

         LockOnChangeNotifications = true;

         SpcProperty xpfixed = null;
         SpcProperty ypfixed = null;
         if (!_properties.TryGetValue("XP", out xpfixed))
            xpfixed = null;
         if (!_properties.TryGetValue("YP", out ypfixed))
            ypfixed = null;
         if(xpfixed != null && ypfixed != null)
         {
            double? xp = xpfixed.ConvertTo(_modelProfileDetailing.LengthUnit);
            double? yp = ypfixed.ConvertTo(_modelProfileDetailing.LengthUnit);
            SpcProperty zx = null;
            SpcProperty zy = null;
            if (!_properties.TryGetValue("ZX", out zx))
               zx = null;
            if (!_properties.TryGetValue("ZY", out zy))
               zy = null;
            // Runs only when both axis positions convert to values and ZX or ZY is still missing.
            if (xp != null && yp != null)
            {
               if ((zx != null && zx.DNativeData == null) || (zy != null && zy.DNativeData == null))
               {
                  SpcCalculator cal = new SpcCalculator(_modelProfileDetailing, CatalogManager.ClientInfo.UnitSystem);
                  cal.CalculatePlasticMomentsXY(xp.Value, yp.Value);
                  if (zx.DNativeData == null)
                     zx.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal["ZX"].Data, cal["ZX"].Unit, zx.NativeUnit);
                  if (zy.DNativeData == null)
                     zy.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal["ZY"].Data, cal["ZY"].Unit, zy.NativeUnit);
               }
            }
         }

         _bPlasticMomentsXYCalculated = true;

         LockOnChangeNotifications = lock23232;
      }

      /// <summary>
      /// Fills radii of gyration r = sqrt(I / A) for x, y, the principal u and v axes, and the
      /// polar axis, using IPC for RT.
      /// </summary>
      internal void CalculateRadiousOfGyrations()
      {
         if (_bGeometryIsDirty == true)
            return;

         if (!_bRadiousOfGyrationsCalculated)
         {
            if (_properties["RX"] != null && _properties["RX"].DNativeData == null)
               goto calculate;
            if (_properties["RY"] != null && _properties["RY"].DNativeData == null)
               goto calculate;
            if (_properties["RU"] != null && _properties["RU"].DNativeData == null)
               goto calculate;
            if (_properties["RV"] != null && _properties["RV"].DNativeData == null)
               goto calculate;
            if (_properties["RT"] != null && _properties["RT"].DNativeData == null)
               goto calculate;

            _bRadiousOfGyrationsCalculated = true;
            return;
         }

         calculate:
         if (_bRadiousOfGyrationsCalculated)
            return;

         // The principal axes run first, which also fills IX and IY, so all five moments are
         // available.
         CalculateAlphaAndPrincipalMomentOfInertia();

         bool lock23232 = LockOnChangeNotifications;

         LockOnChangeNotifications = true;

         SpcKindOfQuantity lengthToPower4 = null;
         _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue("2ndMomentOfArea", out lengthToPower4);
         string umlFixedLength4 = lengthToPower4.CreateUnitID(_modelProfileDetailing.LengthUnit, "", "", "", "");

         SpcKindOfQuantity lengthToPower2 = null;
         _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue("Area", out lengthToPower2);
         string umlFixedLength2 = lengthToPower2.CreateUnitID(_modelProfileDetailing.LengthUnit, "", "", "", "");

         // A in length² and the moments in length⁴ of the same unit give r in that length unit.
         // For example, IX 8e6 mm⁴ and A 5000 mm² give RX = sqrt(1600) = 40 mm. A missing A skips
         // all five radii.
         double? aFixedUnit = _properties["A"].ConvertTo(umlFixedLength2);

         double? ix = _properties["IX"].ConvertTo(umlFixedLength4);
         if (ix != null && aFixedUnit != null)
         {
            if (_properties["RX"].DNativeData == null)
            {
               double RX = Math.Sqrt((double)(ix / aFixedUnit));
               _properties["RX"].DNativeData = _catalogManager.ClientInfo.UnitSystem.UnitConvert(RX, _modelProfileDetailing.LengthUnit, _properties["RX"].NativeUnit);
            }
         }

         double? iy = _properties["IY"].ConvertTo(umlFixedLength4);
         if (iy != null && aFixedUnit != null)
         {
            if (_properties["RY"].DNativeData == null)
            {
               double RY = Math.Sqrt((double)(iy / aFixedUnit));
               _properties["RY"].DNativeData = _catalogManager.ClientInfo.UnitSystem.UnitConvert(RY, _modelProfileDetailing.LengthUnit, _properties["RY"].NativeUnit);
            }
         }

         double? iu = _properties["IU"].ConvertTo(umlFixedLength4);
         if (iu != null && aFixedUnit != null)
         {
            if (_properties["RU"].DNativeData == null)
            {
               double RU = Math.Sqrt((double)(iu / aFixedUnit));
               _properties["RU"].DNativeData = _catalogManager.ClientInfo.UnitSystem.UnitConvert(RU, _modelProfileDetailing.LengthUnit, _properties["RU"].NativeUnit);
            }
         }

         double? iv = _properties["IV"].ConvertTo(umlFixedLength4);
         if (iv != null && aFixedUnit != null)
         {
            if (_properties["RV"].DNativeData == null)
            {
               double RV = Math.Sqrt((double)(iv / aFixedUnit));
               _properties["RV"].DNativeData = _catalogManager.ClientInfo.UnitSystem.UnitConvert(RV, _modelProfileDetailing.LengthUnit, _properties["RV"].NativeUnit);
            }
         }

         double? ipc = _properties["IPC"].ConvertTo(umlFixedLength4);
         if (ipc != null && aFixedUnit != null)
         {
            if (_properties["RT"].DNativeData == null)
            {
               double RT = Math.Sqrt((double)(ipc / aFixedUnit));
               _properties["RT"].DNativeData = _catalogManager.ClientInfo.UnitSystem.UnitConvert(RT, _modelProfileDetailing.LengthUnit, _properties["RT"].NativeUnit);
            }
         }
         _bRadiousOfGyrationsCalculated = true;

         LockOnChangeNotifications = lock23232;
      }

      /// <summary>
      /// Fills UP, VP, ZU and ZV, the plastic neutral axis positions and the plastic moduli about
      /// the principal axes.
      /// </summary>
      internal void CalculatePlasticNutralAxisAndRelatedProperties()
      {
         if (_bGeometryIsDirty == true)
            return;

         if (!_bPlasticNutralAxisAndRelatedPropertiesCalculated)
         {
            if (_properties["UP"] != null && _properties["UP"].DNativeData == null)
               goto calculate;
            if (_properties["VP"] != null && _properties["VP"].DNativeData == null)
               goto calculate;
            if (_properties["ZU"] != null && _properties["ZU"].DNativeData == null)
               goto calculate;
            if (_properties["ZV"] != null && _properties["ZV"].DNativeData == null)
               goto calculate;

            _bPlasticNutralAxisAndRelatedPropertiesCalculated = true;
            return;
         }

         calculate:
         if (_bPlasticNutralAxisAndRelatedPropertiesCalculated)
            return;
         
         // The plastic moments about x and y are needed first, because for ALPHA of 0 or 90
         // degrees the u,v values are copied from them; and so is ALPHA.
         CalculatePlasticMomentsXY();
         CalculateAlphaAndPrincipalMomentOfInertia();

         if (_bPlasticNutralAxisAndRelatedPropertiesCalculated)
            return;

         bool lock23232 = LockOnChangeNotifications;

         LockOnChangeNotifications = true;

         // If all four already have values, nothing is computed, and the lock is restored before
         // this early return.
         if (_properties["UP"].DNativeData != null && _properties["VP"].DNativeData != null && _properties["ZU"].DNativeData != null && _properties["ZV"].DNativeData != null)
         {
            _bPlasticNutralAxisAndRelatedPropertiesCalculated = true;
            LockOnChangeNotifications = lock23232;
            return;
         }

         // Without ALPHA there is no axis direction. The method returns with the lock restored and
         // the flag left unset, so a later read tries again.
         double? alphaFixedUnit = _properties["ALPHA"].ConvertTo("rad");
         double sx;
         double cx;

         if (alphaFixedUnit != null)
         {
            sx = (double)Math.Sin((double)alphaFixedUnit);
            cx = (double)Math.Cos((double)alphaFixedUnit);
         }
         else
         {
            LockOnChangeNotifications = lock23232;
            return;
         }
         // At 0° the u and v values are the x and y ones converted to the target units. At 90°
         // they swap, and u takes the y values.
         if (Math.Abs(sx) < 0.0000000001 && Math.Abs(cx - 1.0) < 0.0000000001)
         {
            if (_properties["UP"].DNativeData == null)
               _properties["UP"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["XP"].DNativeData, (string)_properties["XP"].NativeUnit, (string)_properties["UP"].NativeUnit);
            if (_properties["VP"].DNativeData == null)
               _properties["VP"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["YP"].DNativeData, (string)_properties["YP"].NativeUnit, (string)_properties["VP"].NativeUnit);
            if (_properties["ZU"].DNativeData == null)
               _properties["ZU"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["ZX"].DNativeData, (string)_properties["ZX"].NativeUnit, (string)_properties["ZU"].NativeUnit);
            if (_properties["ZV"].DNativeData == null)
               _properties["ZV"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["ZY"].DNativeData, (string)_properties["ZY"].NativeUnit, (string)_properties["ZV"].NativeUnit);
         }
         else if (Math.Abs(cx) < 0.0000000001 && Math.Abs(sx - 1.0) < 0.0000000001)
         {
            if (_properties["UP"].DNativeData == null)
               _properties["UP"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["YP"].DNativeData, (string)_properties["YP"].NativeUnit, (string)_properties["UP"].NativeUnit);
            if (_properties["VP"].DNativeData == null)
               _properties["VP"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["XP"].DNativeData, (string)_properties["XP"].NativeUnit, (string)_properties["VP"].NativeUnit);
            if (_properties["ZU"].DNativeData == null)
               _properties["ZU"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["ZY"].DNativeData, (string)_properties["ZY"].NativeUnit, (string)_properties["ZU"].NativeUnit);
            if (_properties["ZV"].DNativeData == null)
               _properties["ZV"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["ZX"].DNativeData, (string)_properties["ZX"].NativeUnit, (string)_properties["ZV"].NativeUnit);
         }
         else
         {
            // Any other angle, including 180°, which fails both tests above, goes to the
            // calculator with the sine and cosine of ALPHA in that order.
            SpcCalculator cal = new SpcCalculator(_modelProfileDetailing, CatalogManager.ClientInfo.UnitSystem);
            cal.CalculatePlasticNutralAxisAndRelatedProperties(sx, cx);
            if (_properties["UP"].DNativeData == null)
               _properties["UP"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal["UP"].Data, cal["UP"].Unit, _properties["UP"].NativeUnit);
            if (_properties["VP"].DNativeData == null)
               _properties["VP"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal["VP"].Data, cal["VP"].Unit, _properties["VP"].NativeUnit);
            if (_properties["ZU"].DNativeData == null)
               _properties["ZU"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal["ZU"].Data, cal["ZU"].Unit, _properties["ZU"].NativeUnit);
            if (_properties["ZV"].DNativeData == null)
               _properties["ZV"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal["ZV"].Data, cal["ZV"].Unit, _properties["ZV"].NativeUnit);
         }

         _bPlasticNutralAxisAndRelatedPropertiesCalculated = true;

         LockOnChangeNotifications = lock23232;
      }

      /// <summary>
      /// Fills J, XB, YB, CW, ALPHASX, ALPHASY and C for general sections through a finite-element
      /// run of the calculator.
      /// </summary>
      internal void RunFEAAnalysis()
      {
         if (_bGeometryIsDirty == true)
            return;

         if (!_bFEAAnalysisPerformed)
         {
            if (_properties["J"] != null && _properties["J"].DNativeData == null)
               goto calculate;
            if (_properties["CW"] != null && _properties["CW"].DNativeData == null)
               goto calculate;
            if (_properties["XB"] != null && _properties["XB"].DNativeData == null)
               goto calculate;
            if (_properties["YB"] != null && _properties["YB"].DNativeData == null)
               goto calculate;
            if (_properties["ALPHASX"] != null && _properties["ALPHASX"].DNativeData == null)
               goto calculate;
            if (_properties["ALPHASY"] != null && _properties["ALPHASY"].DNativeData == null)
               goto calculate;

            _bFEAAnalysisPerformed = true;
            return;
         }

         calculate:
         if (_bFEAAnalysisPerformed)
            return;

         // The principal axes run first, which also fills the IX, IY and IXY inputs needed below.
         CalculateAlphaAndPrincipalMomentOfInertia();

         bool lock23232 = LockOnChangeNotifications;

         LockOnChangeNotifications = true;

         SpcKindOfQuantity lengthToPower4 = null;
         _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue("2ndMomentOfArea", out lengthToPower4);
         string umlFixedLength4 = lengthToPower4.CreateUnitID(_modelProfileDetailing.LengthUnit, "", "", "", "");

         SpcKindOfQuantity lengthToPower2 = null;
         _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue("Area", out lengthToPower2);
         string umlFixedLength2 = lengthToPower2.CreateUnitID(_modelProfileDetailing.LengthUnit, "", "", "", "");

         // A, IX, IY and IXY in the profile unit feed the calculator. If any of them is missing,
         // bDirty stays false, no analysis runs and the flag is still set.
         double? aFixedUnit = _properties["A"].ConvertTo(umlFixedLength2);
         double? ixFixedUnit = _properties["IX"].ConvertTo(umlFixedLength4);
         double? iyFixedUnit = _properties["IY"].ConvertTo(umlFixedLength4);
         double? ixyFixedUnit = _properties["IXY"].ConvertTo(umlFixedLength4);

         bool bDirty = false;

         if(aFixedUnit != null && ixFixedUnit != null && iyFixedUnit != null && ixyFixedUnit != null)
         {
            // bDirty is set when any present FEA output is missing. The gotos only leave the
            // checks at the first hit.
            if ( _properties.ContainsKey("CW") && _properties["CW"].DNativeData == null)
            {
               bDirty = true;
               goto beginCalculate;
            }
            if ( _properties.ContainsKey("J") && _properties["J"].DNativeData == null)
            {
               bDirty = true;
               goto beginCalculate;
            }
            if ( _properties.ContainsKey("XB") && _properties["XB"].DNativeData == null)
            {
               bDirty = true;
               goto beginCalculate;
            }
            if ( _properties.ContainsKey("YB") && _properties["YB"].DNativeData == null)
            {
               bDirty = true;
               goto beginCalculate;
            }
            if ( _properties.ContainsKey("ALPHASX") && _properties["ALPHASX"].DNativeData == null)
            {
               bDirty = true;
               goto beginCalculate;
            }
            if ( _properties.ContainsKey("ALPHASY") && _properties["ALPHASY"].DNativeData == null)
            {
               bDirty = true;
               goto beginCalculate;
            }
         }

         beginCalculate:

         if (bDirty)
         {
            // The calculator receives the section's area and moments, the ElementSize and Mu set
            // on this section, and X = Y = 0.
            SpcCalculator cal = new SpcCalculator(_modelProfileDetailing, CatalogManager.ClientInfo.UnitSystem);
            cal.A = (double)aFixedUnit;
            cal.IX = (double)ixFixedUnit;
            cal.IY = (double)iyFixedUnit;
            cal.IXY = (double)ixyFixedUnit;
            cal.ElementSize = _elementSize;
            cal.Mu = _Mu;
            cal.X = 0;
            cal.Y = 0;


            // The run uses the values set on cal above, and its results are read back by property
            // ID, each with its own unit.
            cal.RunPartialFEAAnalysis();

            SpcProperty p = _properties["J"];

            if (p.DNativeData == null) 
            {
               p.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
            }

            // J is always taken from the result. With more than one high-resolution boundary, XB,
            // YB, CW, ALPHASX, ALPHASY and C keep whatever they held.
            if (_modelProfileDetailing.HighResBoundaries.Count == 1)
            {
               p = _properties["XB"];
               if (p.DNativeData == null)
               {
                  p.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
               }
               p = _properties["YB"];
               if (p.DNativeData == null)
               {
                  p.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
               }
               p = _properties["CW"];
               if (p.DNativeData == null)
               {
                  p.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
               }
               p = _properties["ALPHASX"];
               if (p.DNativeData == null)
               {
                  p.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
               }
               p = _properties["ALPHASY"];
               if (p.DNativeData == null)
               {
                  p.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
               }
               if (_properties.ContainsKey("C"))
               {
                  p = _properties["C"];
                  if (p.DNativeData == null)
                  {
                     p.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
                  }
               }
            }

         }
         _bFEAAnalysisPerformed = true;

         LockOnChangeNotifications = lock23232;
      }
      /// <summary>
      /// Fills the thin-walled outputs while the lock is held. There is no group-flag guard here,
      /// so each call builds and runs a new thin-walled calculator, and only properties still
      /// missing are written.
      /// </summary>
      internal void RunFEAAnalysis_Thin()
      {
         if (_bGeometryIsDirty == true)
            return;

         bool lock23232 = LockOnChangeNotifications;
         LockOnChangeNotifications = true;


         FillRestOfTheThinWalledProperties();

         // Marks the FEA group done, so RunFEAAnalysis returns at once if it is reached later.
         _bFEAAnalysisPerformed = true;
         LockOnChangeNotifications = lock23232;
      }

      /// <summary>
      /// Runs the thin-walled calculator once on the detailing profile. Each result is copied into
      /// the matching property only while that property lacks a value, converting from the
      /// calculator's unit to the native unit. IDs checked with ContainsKey are optional; the
      /// others are indexed directly.
      /// </summary>
      internal void FillRestOfTheThinWalledProperties()
      {
         // The calculator is built from the detailing profile and the client unit system, with
         // null as the third argument, and run with the ThinWalled method.
         SpcCalculatorThinWalled cal = new SpcCalculatorThinWalled(_modelProfileDetailing, CatalogManager.ClientInfo.UnitSystem, null);
         cal.Calculate(CalculationMethod.ThinWalled);

         

         SpcProperty p = null;
         if (_properties.ContainsKey("AX")) 
         {
            p = _properties["AX"];
            if (p.DNativeData == null)
            {
               _properties["AX"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
            }
         }

         if (_properties.ContainsKey("AY")) 
         {
            p = _properties["AY"];
            if (p.DNativeData == null)
            {
               _properties["AY"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
            }
         }
         if (_properties.ContainsKey("ALPHA")) 
         {
            p = _properties["ALPHA"];
            if (p.DNativeData == null)
            {
               p.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
            }
         }

         if (_properties.ContainsKey("TAN_ALPHA"))
         {
             p = _properties["TAN_ALPHA"];
             if (p.DNativeData == null)
             {
                 p.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
             }
         }

         // IX, IY and IXY are indexed without a ContainsKey check, so these properties are
         // expected to be defined on every thin-walled section.
         p = _properties["IX"];
         if (p.DNativeData == null)
         {
            _properties["IX"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }

         p = _properties["IY"];
         if (p.DNativeData == null)
         {
            _properties["IY"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }

         p = _properties["IXY"];
         if (p.DNativeData == null)
         {
            _properties["IXY"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }

         if (_properties.ContainsKey("CW"))
         {
            p = _properties["CW"];
            if (p.DNativeData == null)
            {
               p.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
            }
         }

         p = _properties["IPC"];
         if (p.DNativeData == null)
         {
            _properties["IPC"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }

         if (_properties.ContainsKey("J"))
         {
            p = _properties["J"];
            if (p.DNativeData == null)
            {
               _properties["J"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
            }
         }

         p = _properties["XB"];
         if (p.DNativeData == null)
         {
            p.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }

         p = _properties["YB"];
         if (p.DNativeData == null)
         {
            p.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }

         p = _properties["RX"];
         if (p.DNativeData == null)
         {
            _properties["RX"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }

         p = _properties["RY"];
         if (p.DNativeData == null)
         {
            _properties["RY"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["RT"];
         if (p.DNativeData == null)
         {
            _properties["RT"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }

         p = _properties["SXPLUS"];
         if (p.DNativeData == null)
         {
            _properties["SXPLUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }

         p = _properties["SXMINUS"];
         if (p.DNativeData == null)
         {
            _properties["SXMINUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }

         p = _properties["SYPLUS"];
         if (p.DNativeData == null)
         {
            _properties["SYPLUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["SYMINUS"];
         if (p.DNativeData == null)
         {
            _properties["SYMINUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["SXMAX"];
         if (p.DNativeData == null)
         {
            _properties["SXMAX"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["SXMIN"];
         if (p.DNativeData == null)
         {
            _properties["SXMIN"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["SYMAX"];
         if (p.DNativeData == null)
         {
            _properties["SYMAX"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["SYMIN"];
         if (p.DNativeData == null)
         {
            _properties["SYMIN"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["AXPLUS"];
         if (p.DNativeData == null)
         {
            _properties["AXPLUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["AXMINUS"];
         if (p.DNativeData == null)
         {
            _properties["AXMINUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["AYPLUS"];
         if (p.DNativeData == null)
         {
            _properties["AYPLUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["AYMINUS"];
         if (p.DNativeData == null)
         {
            _properties["AYMINUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["IU"];
         if (p.DNativeData == null)
         {
            _properties["IU"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["IV"];
         if (p.DNativeData == null)
         {
            _properties["IV"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["RU"];
         if (p.DNativeData == null)
         {
            _properties["RU"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["RV"];
         if (p.DNativeData == null)
         {
            _properties["RV"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["SUPLUS"];
         if (p.DNativeData == null)
         {
            _properties["SUPLUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["SUMINUS"];
         if (p.DNativeData == null)
         {
            _properties["SUMINUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["SVPLUS"];
         if (p.DNativeData == null)
         {
            _properties["SVPLUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["SVMINUS"];
         if (p.DNativeData == null)
         {
            _properties["SVMINUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["SUMAX"];
         if (p.DNativeData == null)
         {
            _properties["SUMAX"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["SUMIN"];
         if (p.DNativeData == null)
         {
            _properties["SUMIN"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["SVMAX"];
         if (p.DNativeData == null)
         {
            _properties["SVMAX"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["SVMIN"];
         if (p.DNativeData == null)
         {
            _properties["SVMIN"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["AUPLUS"];
         if (p.DNativeData == null)
         {
            _properties["AUPLUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["AUMINUS"];
         if (p.DNativeData == null)
         {
            _properties["AUMINUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["AVPLUS"];
         if (p.DNativeData == null)
         {
            _properties["AVPLUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["AVMINUS"];
         if (p.DNativeData == null)
         {
            _properties["AVMINUS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["ZX"];
         if (p.DNativeData == null)
         {
            _properties["ZX"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["ZY"];
         if (p.DNativeData == null)
         {
            _properties["ZY"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["ZU"];
         if (p.DNativeData == null)
         {
            _properties["ZU"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }
         p = _properties["ZV"];
         if (p.DNativeData == null)
         {
            _properties["ZV"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
         }

         // IPS is not read from the calculator. It is IPC moved to the shear centre by the
         // parallel-axis rule, IPC + A(XB² + YB²). For example, IPC 1e7, A 5000, XB 20 and YB 0
         // give 1.2e7. Every term is in calculator units, and the IPC unit is used for the
         // conversion.
         if (_properties.ContainsKey("IPS")) 
         {
            p = _properties["IPS"];
            if (p.DNativeData == null)
            {
               double? xb = cal["XB"].Data;
               double? yb = cal["YB"].Data;
               double? IPS = cal["IPC"].Data + cal["A"].Data * (xb * xb + yb * yb);
               p.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(IPS, cal["IPC"].Unit, p.NativeUnit);
            }
         }

         if (_properties.ContainsKey("RO"))
         {
            p = _properties["RO"];
            if (p.DNativeData == null)
            {
               _properties["RO"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
            }
         }

         // The plastic axis positions also come from this calculator when defined, so the
         // equal-area and plastic neutral axis groups later find them already filled.
         if (_properties.ContainsKey("XP"))
         {
            p = _properties["XP"];
            if (p.DNativeData == null)
            {
               _properties["XP"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
            }
         }

         if (_properties.ContainsKey("YP"))
         {
            p = _properties["YP"];
            if (p.DNativeData == null)
            {
               _properties["YP"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
            }
         }

         if (_properties.ContainsKey("UP"))
         {
            p = _properties["UP"];
            if (p.DNativeData == null)
            {
               _properties["UP"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
            }
         }
         if (_properties.ContainsKey("VP"))
         {
            p = _properties["VP"];
            if (p.DNativeData == null)
            {
               _properties["VP"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
            }
         }
         // PEXT and PINT are filled only if the section defines them.
         if (_properties.ContainsKey("PEXT"))
         {
             p = _properties["PEXT"];
             if (p.DNativeData == null)
             {
                 _properties["PEXT"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
             }
         }
         if (_properties.ContainsKey("PINT"))
         {
             p = _properties["PINT"];
             if (p.DNativeData == null)
             {
                 _properties["PINT"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(cal[p.ID].Data, cal[p.ID].Unit, p.NativeUnit);
             }
         }
      }
      /// <summary>
      /// Fills IPS and RO, the polar moment about the shear centre and its radius of gyration. For
      /// thin-walled categories both come from the thin-walled fill; for category Other they are
      /// derived here from the FEA shear-centre position.
      /// </summary>
      internal void CalculateShearCenterRelatedProperties()
      {
         if (_bGeometryIsDirty == true)
            return;

         if (!_bShearCenterRelatedPropertiesCalculated)
         {
            if (_properties["RO"] != null && _properties["RO"].DNativeData == null)
               goto calculate;
            if (_properties["IPS"] != null && _properties["IPS"].DNativeData == null)
               goto calculate;

            _bShearCenterRelatedPropertiesCalculated = true;
            return;
         }

         calculate:
         if (_bShearCenterRelatedPropertiesCalculated)
            return;

         // These calls supply XB, YB and IPC first. Thin-walled sections get IPS and RO directly
         // from the thin-walled calculator.
         if (_sectionCategory == SpcSectionCategory.OpenThinWalledSection || _sectionCategory == SpcSectionCategory.ClosedThinWalledSection)
            RunFEAAnalysis_Thin();

         if (_sectionCategory == SpcSectionCategory.Other)
            RunFEAAnalysis();

         bool lock23232 = LockOnChangeNotifications;

         LockOnChangeNotifications = true;

         // Only category Other derives the values here. Other categories only get the flag set.
         if (_sectionCategory == SpcSectionCategory.Other)
         {
            SpcKindOfQuantity lengthToPower4 = null;
            _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue("2ndMomentOfArea", out lengthToPower4);
            string umlFixedLength4 = lengthToPower4.CreateUnitID(_modelProfileDetailing.LengthUnit, "", "", "", "");

            SpcKindOfQuantity lengthToPower2 = null;
            _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue("Area", out lengthToPower2);
            string umlFixedLength2 = lengthToPower2.CreateUnitID(_modelProfileDetailing.LengthUnit, "", "", "", "");

            double? aFixedUnit = _properties["A"].ConvertTo(umlFixedLength2);
            double? ipcFixedUnit = _properties["IPC"].ConvertTo(umlFixedLength4);
            double? xbFixedUnit = _properties["XB"].ConvertTo(_modelProfileDetailing.LengthUnit);
            double? ybFixedUnit = _properties["YB"].ConvertTo(_modelProfileDetailing.LengthUnit);
            double? IPS_FixedUnit = _properties["IPS"].ConvertTo(umlFixedLength4);

            // IPS is computed only when it is missing and A, IPC, XB and YB are all known. For
            // example, IPC 1e7 mm⁴, A 5000 mm², XB 20 mm and YB 0 give 1.2e7 mm⁴.
            if (IPS_FixedUnit == null && aFixedUnit != null && ipcFixedUnit != null && xbFixedUnit != null && ybFixedUnit != null)
            {
               IPS_FixedUnit = (double)ipcFixedUnit + (double)aFixedUnit * ((double)xbFixedUnit * (double)xbFixedUnit + (double)ybFixedUnit * (double)ybFixedUnit);
               _properties["IPS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(IPS_FixedUnit, umlFixedLength4, _properties["IPS"].NativeUnit);
            }

            // RO = sqrt(IPS / A), using a stored IPS when there is one. With the example above, RO
            // = sqrt(2400) ≈ 49 mm.
            if (IPS_FixedUnit != null && aFixedUnit != null)
            {
               if (_properties["RO"].DNativeData == null)
               {
                  double RO_FixedUnit = Math.Sqrt((double)(IPS_FixedUnit / aFixedUnit));
                  _properties["RO"].DNativeData = (CatalogManager.ClientInfo.UnitSystem.UnitConvert(RO_FixedUnit, _modelProfileDetailing.LengthUnit, _properties["RO"].NativeUnit));
               }
            }
         }
         _bShearCenterRelatedPropertiesCalculated = true;

         LockOnChangeNotifications = lock23232;
      }

      /// <summary>
      /// Fills the shear areas AX and AY by dividing the area A by a factor. The factors are
      /// ALPHASX and ALPHASY when bShearCorrectionFactor is true, which is how
      /// BeforeGetPropertyValue calls it, and FSX and FSY otherwise.
      /// </summary>
      internal void CalculateShearAreas(bool bShearCorrectionFactor)
      {
         if (_bGeometryIsDirty == true)
            return;

         if (!_bShearAreasCalculated)
         {
            if (_properties["AX"]!= null && _properties["AX"].DNativeData == null)
               goto calculate;
            if (_properties["AY"]!= null && _properties["AY"].DNativeData == null)
               goto calculate;

            _bShearAreasCalculated = true;
            return;
         }

         calculate:
         if (_bShearAreasCalculated)
            return;

         // The shear-centre group runs first, because that group runs the FEA path that supplies
         // ALPHASX and ALPHASY.
         CalculateShearCenterRelatedProperties();

         bool lock23232 = LockOnChangeNotifications;

         LockOnChangeNotifications = true;

         // Each area is written only when it is still missing and both A and the chosen factor
         // have values.
         if (bShearCorrectionFactor)
         {
            // A is converted to AX's native unit and divided by the factor's stored native value.
            // For example, A 5000 mm² and ALPHASX 1.2 give AX 4166.7 mm².
            if (_properties["AX"].DNativeData == null)
            {
               if (_properties["A"].DNativeData != null && _properties["ALPHASX"].DNativeData != null)
                   _properties["AX"].DNativeData = _properties["A"].ConvertTo(_properties["AX"].NativeUnit) / _properties["ALPHASX"].DNativeData;
            }
            if (_properties["AY"].DNativeData == null)
            {
               if (_properties["A"].DNativeData != null && _properties["ALPHASY"].DNativeData != null)
                   _properties["AY"].DNativeData = _properties["A"].ConvertTo(_properties["AY"].NativeUnit) / _properties["ALPHASY"].DNativeData;
            }
         }
         else
         {
            // The FSX and FSY factors are not filled anywhere in this class. This branch divides
            // by them only if they already hold values.
            if (_properties["AX"].DNativeData == null)
            {
               if (_properties["A"].DNativeData != null && _properties["FSX"].DNativeData != null)
                   _properties["AX"].DNativeData = _properties["A"].ConvertTo(_properties["AX"].NativeUnit) / _properties["FSX"].DNativeData;
            }
            if (_properties["AY"].DNativeData == null)
            {
               if (_properties["A"].DNativeData != null && _properties["FSY"].DNativeData != null)
                   _properties["AY"].DNativeData = _properties["A"].ConvertTo(_properties["AY"].NativeUnit) / _properties["FSY"].DNativeData;
            }
         }
         _bShearAreasCalculated = true;

         LockOnChangeNotifications = lock23232;
      }
   }
}
