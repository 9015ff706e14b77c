using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Structural.PropertyCatalog.Calc;

namespace Bentley.Structural.PropertyCatalog.Client
{
  /// <summary>
  /// This is the Base class for all pipe support
  /// </summary>
  public abstract class CMSPipeSupport
  {
    /// <summary>
    /// Delegate for Update
    /// </summary>
    public delegate void OnUpdateGeometryPropertyHandler(CMSPipeSupportModel scModel);

    /// <summary>
    /// Event for Update
    /// </summary>
    public event OnUpdateGeometryPropertyHandler OnUpdateGeometryProperty;

    /// <summary>
    /// Raises the OnUpdateGeometryProperty event with the detailing profile
    /// </summary>
    protected void GeometryPropertyUpdated()
    {
      // A null check is needed because the event field is null when nothing is subscribed;
      // subscribers always receive the detailing model, even when DesignProfile would return the
      // separate design model.
      if (OnUpdateGeometryProperty != null)
        OnUpdateGeometryProperty(_modelProfileDetailing);
    }

    /// <summary>
    /// Whether the design profile is the same as the detailing profile
    /// </summary>
    protected bool _bDesignProfileIsSame = true;
    /// <summary>
    /// Insertion points of the pipe support
    /// </summary>
    protected SpcInsertionPointDictionary _InsertionPoints = new SpcInsertionPointDictionary();
    /// <summary>
    /// Starts true so the first read of Profile, DesignProfile, ValidationError or a property
    /// regenerates the geometry; while it is true every Calculate method returns at once without
    /// writing anything.
    /// </summary>
    protected bool _bGeometryIsDirty = true;
    /// <summary>
    /// Starts true so the first read of Properties outside input mode runs
    /// CalculatePipeSupportPropertiesInternal; its setter also clears derived values when it
    /// changes from false to true.
    /// </summary>
    protected bool _bPipeSupportPropertyIsDirty = true;
    /// <summary>
    /// Kept in step with the full dirty flag by the PipeSupportPropertyIsDirty setter: set true
    /// whenever that flag becomes true and false whenever it becomes false.
    /// </summary>
    protected bool _bPipeSupportPropertyIsPartiallyDirty = true;
    /// <summary>
    /// Each of the flags from here on belongs to one Calculate group and lets it return early on
    /// later calls; a group also sets its flag without computing when every property in it is
    /// absent or already holds a value.
    /// </summary>
    protected bool _bEqualAreaAxisXYCalculated = false;
    protected bool _bExtremeDistanceUVPropertyCalculated = false;
    protected bool _bPlasticNutralAxisAndRelatedPropertiesCalculated = false;
    protected bool _bShearAreasCalculated = false;
    protected bool _bShearCenterRelatedPropertiesCalculated = false;
    protected bool _bFEAAnalysisPerformed = false;
    protected bool _bRadiousOfGyrationsCalculated = false;
    protected bool _bPlasticMomentsXYCalculated = false;
    protected bool _bMAXMINPropertyCalculated = false;
    protected bool _bElasticModulusCalculated = false;
    protected bool _bAlphaAndPrincipalMomentOfInertiaCalculated = false;
    protected bool _bMomentOfInertiaAndProductMomentOfInertiaCalculated = false;
    /// <summary>
    /// Returned by ValidationError after GenerateGeometryInternal has run; this class only exposes
    /// the list and never adds to it.
    /// </summary>
    protected List<String> _validationError = new List<String>();
    /// <summary>
    /// Unit used for the pipe support geometry
    /// </summary>
    private string _geometryUnit = string.Empty;

    /// <summary>
    /// Set the Element Size from consumer
    /// This is intended for FEA
    /// </summary>
    public double ElementSize
    {
      get { return _elementSize; }
      set { _elementSize = value; }
    }

    /// <summary>
    /// Set the mu (Poisson's ratio) from consumer
    /// This is intended for FEA
    /// </summary>
    public double Mu
    {
      get { return _Mu; }
      set { _Mu = value; }
    }

    /// <summary>
    /// Element size for FEA
    /// </summary>
    protected double _elementSize = -1;
    /// <summary>
    /// !Poisson's ratio
    /// </summary>
    protected double _Mu = 0.3;
    /// <summary>
    /// Category of the pipe support
    /// </summary>
    protected CMSPipeSupportCategory _pipeSupportCategory;
    /// <summary>
    /// Type ID of the pipe support
    /// </summary>
    protected string _pipeSupportType;
    /// <summary>
    /// While true, OnPropertyValueChanged ignores changes to input properties, so nothing is marked
    /// dirty; every Calculate method saves the current value, sets it true for its writes and
    /// restores the saved value before returning, and StartInput clears it.
    /// </summary>
    protected bool LockOnChangeNotifications = false;
    /// <summary>
    /// Calculation plugin of the pipe support
    /// </summary>
    protected CMSPipeSupportExtension _calcPlugin;

    /// <summary>
    /// Whether the pipe support is in input mode
    /// </summary>
    internal bool IsInInputMode()
    {
      return _InputMode;
    }

    /// <summary>
    /// While true, the Properties getter and the indexer skip all recalculation and
    /// BeforeGetPropertyValue returns at once, so a caller can set many inputs without triggering
    /// geometry work between them.
    /// </summary>
    private bool _InputMode = false;
    /// <summary>
    /// set the pipe support to be in the input mode.
    /// </summary>
    public void StartInput()
    {
      // Clearing the lock here means input edits made during input mode still reach
      // OnPropertyValueChanged and mark geometry and properties dirty.
      _InputMode = true;
      if (LockOnChangeNotifications)
        LockOnChangeNotifications = false;
    }

    /// <summary>
    /// Takes the pipe support out of the input mode
    /// </summary>
    public void EndInput()
    {
      // Only the flag is reset; no geometry or properties are computed here, and the work happens
      // on the next read of Profile, Properties or a property through the indexer.
      _InputMode = false;
    }

    private bool _isPublished;
    private bool _isObsolete;

    /// <summary>
    /// Stored and returned through Material only; no calculation in this class reads it.
    /// </summary>
    SpcMaterial _material = null;

    /// <summary>
    /// Get/Set Material for pipe support
    /// </summary>
    public SpcMaterial Material
    {
      get { return _material; }
      set { _material = value; }
    }

    /// <summary>
    /// Catalog manager of the pipe support
    /// </summary>
    protected SpcCatalogManager _catalogManager;
    /// <summary>
    /// !we need the Client Info for unit conversion etc.
    /// </summary>
    public SpcCatalogManager CatalogManager
    {
      // Every unit decision in this class goes through CatalogManager.ClientInfo: fixed unit mode,
      // the client length and other units, and the unit system used for conversions, so the
      // manager and its ClientInfo must be set.
      get { return _catalogManager; }
    }

    /// <summary>
    /// Whether the pipe support is published
    /// </summary>
    public bool IsPublished
    {
      get { return _isPublished; }
      internal set { _isPublished = value; }
    }

    /// <summary>
    /// Whether the pipe support is obsoleted or not 
    /// </summary>
    public bool IsObsolete
    {
      get { return _isObsolete; }
      internal set { _isObsolete = value; }
    }

    /// <summary>
    /// Keyed by property ID; the Calculate methods read it through the string indexer and treat a
    /// null result as the property not being part of this section.
    /// </summary>
    protected SpcPropertyDictionary _properties;

    /// <summary>
    /// Source of HighResBoundaries, the MinX/MaxX/MinY/MaxY bounds and LengthUnit for every
    /// calculation below, so it must be built before any Calculate method can run.
    /// </summary>
    protected CMSPipeSupportModel _modelProfileDetailing;
    /// <summary>
    /// Returned by DesignProfile only when _bDesignProfileIsSame is false; no calculation here
    /// reads it.
    /// </summary>
    protected CMSPipeSupportModel _modelProfileDesign;
    protected CMSPipeSupportMaster _pipeSupportMaster;
    protected String _name;

    /// <summary>
    /// !Whether the property is to updated before use.
    /// </summary>
    public bool PipeSupportPropertyIsDirty
    {
      get { return _bPipeSupportPropertyIsDirty; }
      internal set
      {
        // Acting only on an actual change means values are cleared once, on the change from clean
        // to dirty, and setting true again while already dirty clears nothing.
        if (_bPipeSupportPropertyIsDirty != value)
        {
          _bPipeSupportPropertyIsDirty = value;
          if (_bPipeSupportPropertyIsDirty)
          {

            // Clears every property that this class derives: DB-linked, input and master
            // properties are skipped, as are IDs that IsGeometryGenerationEnough claims. A null
            // DNativeData is what the Calculate methods take to mean that a value still has to be
            // computed.
            _bPipeSupportPropertyIsPartiallyDirty = true;
            foreach (SpcProperty p in _properties.Values)
            {
              if (!p.DBLinked && !p.IsInput && !p.CheckAttribute("PipeSupportMasterProperty") && !IsGeometryGenerationEnough(p.ID))
              {
                // Only double and string properties are cleared; properties of any other type keep
                // their values.
                if (p.PropertyType == SpcPropertyType.SCDouble)
                  p.DNativeData = null;
                else if (p.PropertyType == SpcPropertyType.SCString)
                  p.SValue = String.Empty;
              }
            }
          }
          else
            _bPipeSupportPropertyIsPartiallyDirty = false;
        }

      }
    }

    /// <summary>
    /// Generates the geometry and returns the validation errors
    /// </summary>
    public List<String> ValidationError
    {
      get
      {
        // Geometry is generated first so the returned list reflects the current inputs rather than
        // those of the last generation.
        GenerateGeometryInternal();
        return _validationError;
      }
    }

    /// <summary>
    /// Whether the geometry has to be generated again
    /// </summary>
    public bool GeometryIsDirty
    {
      get { return _bGeometryIsDirty; }
      internal set
      {
        if (_bGeometryIsDirty != value)
        {
          _bGeometryIsDirty = value;
          // Acts only when geometry becomes dirty while properties are still clean. Marking
          // properties dirty clears derived values through that setter, and the nine
          // geometry-level values below are then cleared as well even when
          // IsGeometryGenerationEnough made the loop skip them. When properties were already
          // dirty, these nine keep their values.
          if (_bGeometryIsDirty && !_bPipeSupportPropertyIsDirty)
          {
            PipeSupportPropertyIsDirty = true;

            // DB-linked values are kept, as in the general clearing loop.
            if (_properties["A"] != null && !_properties["A"].DBLinked)
              _properties["A"].DNativeData = null;

            if (_properties["X"] != null && !_properties["X"].DBLinked)
              _properties["X"].DNativeData = null;

            if (_properties["Y"] != null && !_properties["Y"].DBLinked)
              _properties["Y"].DNativeData = null;

            if (_properties["AXPLUS"] != null && !_properties["AXPLUS"].DBLinked)
              _properties["AXPLUS"].DNativeData = null;

            if (_properties["AXMINUS"] != null && !_properties["AXMINUS"].DBLinked)
              _properties["AXMINUS"].DNativeData = null;

            if (_properties["AYPLUS"] != null && !_properties["AYPLUS"].DBLinked)
              _properties["AYPLUS"].DNativeData = null;

            if (_properties["AYMINUS"] != null && !_properties["AYMINUS"].DBLinked)
              _properties["AYMINUS"].DNativeData = null;

            if (_properties["PEXT"] != null && !_properties["PEXT"].DBLinked)
              _properties["PEXT"].DNativeData = null;

            if (_properties["PINT"] != null && !_properties["PINT"].DBLinked)
              _properties["PINT"].DNativeData = null;
          }
        }
      }
    }

    /// <summary>
    /// Gets / Sets the Category for a Pipe Support component
    /// </summary>
    public CMSPipeSupportCategory Category
    {
      get { return _pipeSupportCategory; }
      set { _pipeSupportCategory = value; }
    }

    /// <summary>
    /// Get the Properties of a pipe support
    /// </summary>
    public SpcPropertyDictionary Properties
    {
      get
      {
        // Recalculates only outside input mode and only while properties are dirty; otherwise the
        // dictionary is returned as it is, and derived values may still be null.
        if (!_InputMode && _bPipeSupportPropertyIsDirty)
          CalculatePipeSupportPropertiesInternal();
        return _properties;
      }
    }

    /// <summary>
    /// !Give access to the property individually, with out operating upon the entire community of the properties.
    /// </summary>
    /// <param name="propName"></param>
    /// <returns></returns>
    public SpcProperty this[string propName]
    {
      get
      {
        SpcProperty p = null;
        // TryGetValue leaves p null for an unknown ID, which is then returned as null; for a known
        // derived property only its own group is filled through BeforeGetPropertyValue instead of
        // recalculating every property.
        _properties.TryGetValue(propName, out p);
        if (p != null && !_InputMode)
          BeforeGetPropertyValue(p);
        return p;
      }
    }

    /// <summary>
    /// Get/Sets Master for a PipeSupport
    /// </summary>
    public CMSPipeSupportMaster PipeSupportMaster
    {
      get { return _pipeSupportMaster; }
      set { _pipeSupportMaster = value; }
    }

    /// <summary>
    /// Gets / Sets the type ID of the pipe support
    /// </summary>
    public string PipeSupportTypeID
    {
      get { return _pipeSupportType; }
      set { _pipeSupportType = value; }
    }

    /// <summary>
    /// Generates the geometry and returns the detailing profile
    /// </summary>
    public CMSPipeSupportModel Profile
    {
      get
      {
        // The base GenerateGeometryInternal does nothing and returns false, so whether the model
        // is rebuilt here depends entirely on the override.
        GenerateGeometryInternal();
        return _modelProfileDetailing;
      }
    }

    /// <summary>
    /// Generates the geometry and returns the design profile
    /// </summary>
    public CMSPipeSupportModel DesignProfile
    {
      get
      {
        GenerateGeometryInternal();
        // _bDesignProfileIsSame defaults to true, so by default the design profile is the same
        // object as the detailing profile.
        return (_bDesignProfileIsSame) ? (_modelProfileDetailing) : (_modelProfileDesign);
      }
    }

    public string Name { get { return _name; } }

    /// <summary>
    /// Get InsertionPoints dictionary
    /// </summary>
    public SpcInsertionPointDictionary InsertionPoints
    {
      get
      {
        // A null ID is passed so the hook can prepare the whole collection; the base hook does
        // nothing.
        BeforeGetInsertionPoints(null);
        return _InsertionPoints;
      }
    }

    /// <summary>
    /// return insertion point with sID 
    /// </summary>
    /// <param name="sID"></param>
    /// <returns></returns>
    public SpcPoint GetInsertionPoint(string sID)
    {
      SpcPoint point = null;
      // The hook runs with the requested ID before the lookup, and an unknown ID returns null
      // instead of throwing.
      BeforeGetInsertionPoints(sID);
      if (_InsertionPoints.TryGetValue(sID, out point))
        return point;
      else
        return null;
    }

    /// <summary>
    /// Gets / Sets the unit will be used to Create Pipe support geometry
    /// </summary>
    public string GeometryUnit
    {
      get
      {
        return _geometryUnit;
      }
      set
      {
        // In fixed unit mode the assigned value is ignored and the unit chosen in the constructor
        // is kept; in both modes the insertion points are given the resulting unit.
        if (!CatalogManager.ClientInfo.IsFixedUnitMode())
          _geometryUnit = value;
        _InsertionPoints.LengthUnit = _geometryUnit;
      }
    }

    internal virtual void ValidateInputInternal()
    {

    }

    /// <summary>
    /// The Calculate methods proceed only after _bGeometryIsDirty has been cleared, and this base
    /// method never clears it.
    /// </summary>
    internal virtual bool GenerateGeometryInternal()
    {
      return false;
    }

    /// <summary>
    ///! A subroutine for carrying out geometry-related calculation, this pertains to the detailing profile 
    /// </summary>
    /// <returns></returns>
    public bool GenerateGeometry()
    {
      // The field is set directly, so the GeometryIsDirty setter does not run and properties are
      // neither marked dirty nor cleared; forcing it true makes the hook regenerate even when the
      // geometry is current.
      _bGeometryIsDirty = true;
      return (GenerateGeometryInternal());
    }


    /// <summary>
    /// Marks the properties dirty and calculates them again
    /// </summary>
    /// <returns></returns>
    public bool CalculatePipeSupportProperties()
    {
      // Going through the setter clears derived values first if properties were clean, so every
      // value is recomputed rather than kept from the last run.
      PipeSupportPropertyIsDirty = true;
      return CalculatePipeSupportPropertiesInternal();
    }

    internal virtual void BeforeGetInsertionPoints(string strID)
    {

    }


    /// <summary>
    /// Calculates the basic properties of the pipe support
    /// </summary>
    /// <returns></returns>
    internal virtual bool CalculatePipeSupportPropertiesInternal()
    {
      return false;
    }
    /// <summary>
    /// Processes the properties that a derived pipe support overwrites
    /// </summary>
    /// <returns></returns>
    internal virtual bool ProcessPipeSupportPropertiesOverwriteOnly()
    {
      return false;
    }
    /// <summary>
    /// Whether the property with the given ID is obtained by the geometry generation alone
    /// </summary>
    /// <returns></returns>
    internal virtual bool IsGeometryGenerationEnough(String ID)
    {
      // Returning false here means every non-input property counts as derived: the clearing loop
      // clears it and BeforeGetPropertyValue dispatches it to a Calculate method.
      return false;
    }


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="catalogManager"></param>
    /// <param name="name"></param>
    /// <param name="category"></param>
    public CMSPipeSupport(SpcCatalogManager catalogManager, string name, CMSPipeSupportCategory category)
    {
      // catalogManager must not be null because its ClientInfo is read on the next line.
      _catalogManager = catalogManager;
      _name = name;
      // In fixed unit mode the geometry unit is taken from the client length unit; otherwise it
      // stays empty until GeometryUnit is set.
      if (_catalogManager.ClientInfo.IsFixedUnitMode())
        _geometryUnit = CatalogManager.ClientInfo.LengthUnit;

      _pipeSupportCategory = category;
      // Starts empty and is filled through AddProperty.
      _properties = new SpcPropertyDictionary(_catalogManager);
      // Runs after the geometry unit is chosen because CreateDefaultInsertionPoints copies
      // _geometryUnit into the collection.
      CreateDefaultInsertionPoints();
    }

    /// <summary>
    /// Add the property to properties
    /// </summary>
    /// <param name="localConvention"></param>
    /// <param name="p"></param>
    /// <param name="unitSystem"></param>
    /// <returns></returns>
    public SpcProperty AddProperty(SpcLocalConvention localConvention, SpcProperty p, SpcUnitSystem unitSystem)
    {
      // A duplicate ID returns null and leaves the existing property and its units unchanged.
      if (!_properties.ContainsKey(p.ID))
      {
        string sUnit = string.Empty;
        // Without a unit system the native unit is used; otherwise the unit the property defines
        // for that system's ID.
        if (unitSystem == null)
          sUnit = p.NativeUnit;
        else
          sUnit = p.GetUnit(unitSystem.ID);

        SpcLocalConventionDef localConventionDef = null;

        // Only the "STRUCT_CROSS_PipeSupport" definition is passed on; any other definitions in
        // localConvention are ignored, and a null or missing convention passes null.
        if (localConvention != null && localConvention.Contains("STRUCT_CROSS_PipeSupport"))
          localConventionDef = localConvention["STRUCT_CROSS_PipeSupport"];

        // Units and the change handler are set on the object the dictionary returns, not on p.
        SpcProperty pp = _properties.AddProperty(localConventionDef, p, unitSystem);
        // In fixed unit mode both input and output units are built from the client length, force,
        // time, temperature and angle units for the property's kind of quantity; when that kind is
        // not found or no unit ID comes back, the native unit is used.
        if (CatalogManager.ClientInfo.IsFixedUnitMode())
        {
          SpcKindOfQuantity kindOfQTy = null;
          CatalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue(pp.KindOfQuantity, out kindOfQTy);
          string sUnitID = kindOfQTy == null ? null : kindOfQTy.CreateUnitID(CatalogManager.ClientInfo.LengthUnit, CatalogManager.ClientInfo.ForceUnit, CatalogManager.ClientInfo.TimeUnit, CatalogManager.ClientInfo.TemperatureUnit, CatalogManager.ClientInfo.AngleUnit);
          if (string.IsNullOrEmpty(sUnitID))
            sUnitID = p.NativeUnit;
          pp.InputUnit = sUnitID;
          pp.OutputUnit = sUnitID;
        }
        else
        {
          // Outside fixed unit mode only the input unit is set, so the output unit is whatever the
          // dictionary gave it.
          pp.InputUnit = sUnit;
        }
        // Subscribing here is what makes later edits of input properties mark geometry and
        // properties dirty.
        pp.OnPropertyValueChanged += OnPropertyValueChanged;

        return pp;
      }

      return null;
    }

    /// <summary>
    /// Lazy operatioon, while whether requied attribute result data is being valid and get updated, this occurs to the moment right before getting one.  
    /// </summary>
    /// <param name="p"></param>
    private void BeforeGetPropertyValue(SpcProperty p)
    {
      // Input properties are never derived, so they and input mode return without any work.
      if (p == null || p.IsInput || IsInInputMode())
        return;
      // If the hook leaves the flag set, nothing below runs and the property is returned with
      // whatever value it has, possibly null.
      if (_bGeometryIsDirty)
        GenerateGeometryInternal();
      if (!_bGeometryIsDirty && !IsGeometryGenerationEnough(p.ID))
      {
        // Runs before every dispatch so a derived class can set values first; the Calculate
        // methods keep values already present, so those settings win.
        ProcessPipeSupportPropertiesOverwriteOnly();

        // Each listed ID is filled by the method that computes its whole group; an ID not listed,
        // such as A or ST, gets nothing here, and ST is filled only as a by-product of the
        // principal-moment or elastic-modulus groups.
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
            // These values are computed only for the General category; for other categories the
            // property is returned as it is.
            if (_pipeSupportCategory == CMSPipeSupportCategory.General)
              RunFEAAnalysis();
            break;
          case "AX":
          case "AY":
            // Passing true selects the ALPHASX and ALPHASY divisors rather than FSX and FSY.
            CalculateShearAreas(true);
            break;
        }
      }
    }

    /// <summary>
    /// Handle property value changes
    /// </summary>
    /// <param name="p"></param>
    private void OnPropertyValueChanged(SpcProperty p)
    {
      // Ignores derived properties and locked notifications. GeometryIsDirty is set first so its
      // setter, seeing properties still clean, also clears the nine geometry values; the next line
      // then changes nothing, except when geometry was already dirty, where it does the clearing
      // itself.
      if (p.IsInput && !LockOnChangeNotifications)
      {
        GeometryIsDirty = true;
        PipeSupportPropertyIsDirty = true;
      }
    }

    /// <summary>
    /// override ToString
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      return _name;
    }

    internal void CreateDefaultInsertionPoints()
    {
      // The unit is set before clearing, and clearing first lets this run again without adding a
      // key twice.
      _InsertionPoints.LengthUnit = _geometryUnit;
      _InsertionPoints.Clear();

      // Adds 19 points keyed by ID: a 3 by 3 grid of bottom, mid-depth and top rows, five points
      // tied to the geometric centroid and five tied to the shear centre; each point gets only an
      // ID and a description, and no coordinates are assigned here.
      SpcPoint point = new SpcPoint("BL", "Bottom Left"); _InsertionPoints.Add("BL", point);
      point = new SpcPoint("BC", "Bottom Centre"); _InsertionPoints.Add("BC", point);
      point = new SpcPoint("BR", "Bottom Right"); _InsertionPoints.Add("BR", point);

      point = new SpcPoint("MDL", "Mid-Depth Left"); _InsertionPoints.Add("MDL", point);
      point = new SpcPoint("MDC", "Mid-Depth Centre"); _InsertionPoints.Add("MDC", point);
      point = new SpcPoint("MDR", "Mid-Depth right"); _InsertionPoints.Add("MDR", point);

      point = new SpcPoint("TL", "Top Left"); _InsertionPoints.Add("TL", point);
      point = new SpcPoint("TC", "Top Centre"); _InsertionPoints.Add("TC", point);
      point = new SpcPoint("TR", "Top Right"); _InsertionPoints.Add("TR", point);

      point = new SpcPoint("GC", "Geometric Centroid"); _InsertionPoints.Add("GC", point);
      point = new SpcPoint("GCB", "Bottom in line with the geometric centroid"); _InsertionPoints.Add("GCB", point);
      point = new SpcPoint("GCL", "Left in line with the geometric centroid"); _InsertionPoints.Add("GCL", point);
      point = new SpcPoint("GCR", "Right in line with the geometric centroid"); _InsertionPoints.Add("GCR", point);
      point = new SpcPoint("GCT", "Top in line with the geometric centroid"); _InsertionPoints.Add("GCT", point);

      point = new SpcPoint("SC", "shear centre"); _InsertionPoints.Add("SC", point);
      point = new SpcPoint("SCB", "bottom in line with the shear centre"); _InsertionPoints.Add("SCB", point);
      point = new SpcPoint("SCL", "left in line with the shear centre"); _InsertionPoints.Add("SCL", point);
      point = new SpcPoint("SCR", "right in line with the shear centre"); _InsertionPoints.Add("SCR", point);
      point = new SpcPoint("SCT", "top in line with the shear centre"); _InsertionPoints.Add("SCT", point);
    }

    #region Property Calculation

    /// <summary>
    /// Calculates IX, IY, IXY and RDMAX from the boundaries of the detailing profile
    /// </summary>
    internal void CalculateMomentOfInertiaAndProductMomentOfInertia()
    {
      // Every Calculate method opens with the same three guards: geometry must be current, the
      // group must not have run, and the group must have at least one property present without a
      // value.
      if (_bGeometryIsDirty)
        return;

      if (_bMomentOfInertiaAndProductMomentOfInertiaCalculated)
        return;

      if ((_properties["IX"] == null || _properties["IX"].DNativeData != null)
         && (_properties["IY"] == null || _properties["IY"].DNativeData != null)
         && (_properties["IXY"] == null || _properties["IXY"].DNativeData != null)
         && (_properties["RDMAX"] == null || _properties["RDMAX"].DNativeData != null))
      {
        _bMomentOfInertiaAndProductMomentOfInertiaCalculated = true;
        return;
      }

      // The current lock is saved so a nested call restores the caller's state rather than
      // clearing it.
      bool bLockOnChangeNotifications = LockOnChangeNotifications;
      LockOnChangeNotifications = true;

      SpcKindOfQuantity kindOfQuantity = null;

      SpcUnitSystem unitSystem = CatalogManager.ClientInfo.UnitSystem;
      // The sums below come out in the second-moment unit built from the detailing model's length
      // unit, and each result is converted from it into the property's native unit.
      unitSystem.KindOfQuantities.TryGetValue("2ndMomentOfArea", out kindOfQuantity);
      string sUnitID = kindOfQuantity.CreateUnitID(_modelProfileDetailing.LengthUnit);

      double IX = 0;
      double IY = 0;
      double IXY = 0;

      double maxY = 0;
      double max = 0;

      // Sums the polygon formulas for second moments over each edge, closing back to the first
      // point, about the profile's coordinate origin. For the unit square (0,0),(1,0),(1,1),(0,1)
      // the IX terms are 0, 1, 3, 0, giving 4/12 = 1/3, and the IXY terms 0, 3, 3, 0, giving 6/24
      // = 0.25. A counter-clockwise outer boundary gives positive values.
      foreach (CMSPipeSupportBoundary boundary in _modelProfileDetailing.HighResBoundaries)
      {
        SpcPointList outerPoints = boundary.OuterBoundary.Points;

        for (int i = 0; i < outerPoints.Count; i++)
        {
          SpcPoint point = null;
          SpcPoint nextPoint = null;
          if (i == outerPoints.Count - 1)
          {
            point = outerPoints[i];
            nextPoint = outerPoints[0];
            // On the last edge the distance of the closing point, which is the first point, is
            // also taken into the maximum.
            maxY = Math.Sqrt(nextPoint.X * nextPoint.X + nextPoint.Y * nextPoint.Y);
            max = Math.Max(max, maxY);
          }
          else
          {
            point = outerPoints[i];
            nextPoint = outerPoints[i + 1];
          }

          double x0 = point.X;
          double y0 = point.Y;
          double x1 = nextPoint.X;
          double y1 = nextPoint.Y;

          IX += (x0 * y1 - x1 * y0) * (y0 * y0 + y0 * y1 + y1 * y1);
          IY += (x0 * y1 - x1 * y0) * (x0 * x0 + x0 * x1 + x1 * x1);
          IXY += (x0 * y1 - x1 * y0) * (2 * x0 * y0 + x0 * y1 + x1 * y0 + 2 * x1 * y1);
          // The largest distance of any outer vertex from the origin becomes RDMAX, in the model's
          // length unit; holes are skipped because they lie inside the outer boundary.
          maxY = Math.Sqrt(x0 * x0 + y0 * y0);
          max = Math.Max(max, maxY);
        }

        // Holes use the same formula, so they reduce the totals only when their points run the
        // opposite way to the outer boundary.
        if (boundary.OpeningCount > 0)
        {
          foreach (SpcClosedRegion region in boundary.InnerBoundaries)
          {
            SpcPointList innerPoints = region.Points;

            for (int i = 0; i < innerPoints.Count; i++)
            {
              SpcPoint point = null;
              SpcPoint nextPoint = null;
              if (i == innerPoints.Count - 1)
              {
                point = innerPoints[i];
                nextPoint = innerPoints[0];
              }
              else
              {
                point = innerPoints[i];
                nextPoint = innerPoints[i + 1];
              }

              double x0 = point.X;
              double y0 = point.Y;
              double x1 = nextPoint.X;
              double y1 = nextPoint.Y;

              IX += (x0 * y1 - x1 * y0) * (y0 * y0 + y0 * y1 + y1 * y1);
              IY += (x0 * y1 - x1 * y0) * (x0 * x0 + x0 * x1 + x1 * x1);
              IXY += (x0 * y1 - x1 * y0) * (2 * x0 * y0 + x0 * y1 + x1 * y0 + 2 * x1 * y1);
            }
          }
        }
      }

      // The divisors come from the polygon formulas: 12 for IX and IY, 24 for IXY, as in the
      // square example above.
      IX = IX / 12.0;
      IY = IY / 12.0;
      IXY = IXY / 24.0;

      // Only empty values are written, so a DB-linked value or one set by the overwrite hook is
      // kept.
      if (_properties["IX"].DNativeData == null)
        _properties["IX"].DNativeData = unitSystem.UnitConvert(IX, sUnitID, _properties["IX"].NativeUnit);
      if (_properties["IY"].DNativeData == null)
        _properties["IY"].DNativeData = unitSystem.UnitConvert(IY, sUnitID, _properties["IY"].NativeUnit);
      if (_properties["IXY"].DNativeData == null)
        _properties["IXY"].DNativeData = unitSystem.UnitConvert(IXY, sUnitID, _properties["IXY"].NativeUnit);
      // RDMAX is converted as a length, not as a second moment.
      if (_properties["RDMAX"].DNativeData == null)
        _properties["RDMAX"].DNativeData = unitSystem.UnitConvert(max, _modelProfileDetailing.LengthUnit, _properties["RDMAX"].NativeUnit);

      _bMomentOfInertiaAndProductMomentOfInertiaCalculated = true;
      LockOnChangeNotifications = bLockOnChangeNotifications;
    }

    /// <summary>
    /// calculate MomentOfInertiaAndAlpha
    /// calculate Alpha
    /// 
    /// </summary>
    internal void CalculateAlphaAndPrincipalMomentOfInertia()
    {
      if (_bGeometryIsDirty)
        return;

      if (_bAlphaAndPrincipalMomentOfInertiaCalculated)
        return;

      // ST belongs to this group too, so the group is complete only when it also has a value or is
      // absent.
      if ((_properties["IU"] == null || _properties["IU"].DNativeData != null)
         && (_properties["IV"] == null || _properties["IV"].DNativeData != null)
         && (_properties["ALPHA"] == null || _properties["ALPHA"].DNativeData != null)
         && (_properties["IPC"] == null || _properties["IPC"].DNativeData != null)
         && (_properties["ST"] == null || _properties["ST"].DNativeData != null)
         && (_properties["TAN_ALPHA"] == null || _properties["TAN_ALPHA"].DNativeData != null))
      {
        _bAlphaAndPrincipalMomentOfInertiaCalculated = true;
        return;
      }

      // IX, IY and IXY must exist first; they are read back from the properties below, so preset
      // values take part instead of fresh sums.
      CalculateMomentOfInertiaAndProductMomentOfInertia();

      bool bLockOnChangeNotifications = LockOnChangeNotifications;
      LockOnChangeNotifications = true;

      SpcKindOfQuantity kindOfQuantity = null;
      SpcUnitSystem unitSystem = CatalogManager.ClientInfo.UnitSystem;
      unitSystem.KindOfQuantities.TryGetValue("2ndMomentOfArea", out kindOfQuantity);
      string sUnitID = kindOfQuantity.CreateUnitID(_modelProfileDetailing.LengthUnit);
      // A second unit is built for section modulus because ST is stored in it.
      unitSystem.KindOfQuantities.TryGetValue("PipeSupportModulus", out kindOfQuantity);
      string sUnitID2 = kindOfQuantity.CreateUnitID(_modelProfileDetailing.LengthUnit);

      double IX = (double)unitSystem.UnitConvert(_properties["IX"].DNativeData, _properties["IX"].NativeUnit, sUnitID);
      double IY = (double)unitSystem.UnitConvert(_properties["IY"].DNativeData, _properties["IY"].NativeUnit, sUnitID);
      double IXY = (double)unitSystem.UnitConvert(_properties["IXY"].DNativeData, _properties["IXY"].NativeUnit, sUnitID);

      double IU = 0;
      double IV = 0;

      // Principal moments are the mean of IX and IY plus or minus the radius of Mohr's circle, so
      // IU is never less than IV. For IX = 4, IY = 2, IXY = 0 the root is 2, giving IU = 4 and IV
      // = 2.
      IU = (IX + IY + Math.Sqrt((IY - IX) * (IY - IX) + 4 * IXY * IXY)) / 2.0;
      IV = (IX + IY - Math.Sqrt((IY - IX) * (IY - IX) + 4 * IXY * IXY)) / 2.0;

      if (_properties["IU"].DNativeData == null)
        _properties["IU"].DNativeData = unitSystem.UnitConvert(IU, sUnitID, _properties["IU"].NativeUnit);

      if (_properties["IV"].DNativeData == null)
        _properties["IV"].DNativeData = unitSystem.UnitConvert(IV, sUnitID, _properties["IV"].NativeUnit);

      // ALPHA is computed only when empty; when it is preset, the else branch derives just
      // TAN_ALPHA from it.
      if (_properties["ALPHA"].DNativeData == null)
      {
        // The tolerance is scaled to the smaller span of the bounding box.
        double tol = Math.Min(_modelProfileDetailing.MaxX - _modelProfileDetailing.MinX, _modelProfileDetailing.MaxY - _modelProfileDetailing.MinY) / 1e8;

        double cosAlpha = 0;
        double sinAlpha = 0;
        double angleR = 0;
        double angleD = 0;

        double dTemp = Math.Sqrt((IY - IX) * (IY - IX) + 4 * IXY * IXY);
        // Chooses the principal angle: 0 when IU equals IX with no product term, 90 when IU equals
        // IY, and for equal IX and IY with a product term 45 when IXY is negative and 135
        // otherwise.
        if (Math.Abs(IU - IX) <= tol && Math.Abs(IXY) <= tol)
        {
          angleR = 0;
          angleD = 0;
        }
        else if (Math.Abs(IU - IY) <= tol && Math.Abs(IXY) <= tol)
        {
          angleR = Math.PI / 2;
          angleD = 90;
        }
        else if (Math.Abs(IX - IY) <= tol)
        {
          if (IXY < 0)
          {
            cosAlpha = 1 / Math.Sqrt(2);
            sinAlpha = 1 / Math.Sqrt(2);
            angleR = Math.PI / 4;
            angleD = 45;
          }
          else
          {
            cosAlpha = -1 / Math.Sqrt(2);
            sinAlpha = -1 / Math.Sqrt(2);
            angleR = Math.PI - Math.PI / 4;
            angleD = 135;
          }
        }
        else
        {
          // c0 and c1 carry the signs of sin 2α and cos 2α and c2 is tan 2α, so the branches put
          // Atan(c2) into the right half-turn and α lands in [0°, 180°). For IX = 3, IY = 1, IXY =
          // -1 both c0 and c1 are positive and α = Atan(1) / 2 = 22.5°.
          double c0 = -IXY / dTemp;
          double c1 = (IX - IY) / (2 * dTemp);
          double c2 = -2 * IXY / (IX - IY);

          if (c0 >= 0 && c1 >= 0)
            angleR = Math.Atan(c2) / 2;
          else if (c0 >= 0 && c1 < 0)
            angleR = (Math.PI + Math.Atan(c2)) / 2;
          else if (c0 < 0 && c1 < 0)
            angleR = (Math.PI + Math.Atan(c2)) / 2;
          else //c0 < 0 && c1 >= 0
            angleR = (2.0 * Math.PI + Math.Atan(c2)) / 2;
          angleD = angleR * 180 / Math.PI;
          sinAlpha = Math.Sin(angleR);
          cosAlpha = Math.Cos(angleR);
        }
        // ALPHA is stored from degrees into its native unit, while TAN_ALPHA is stored as a plain
        // number; an angle within 1E-10 of 90 degrees gives positive infinity instead of an
        // enormous tangent.
        _properties["ALPHA"].DNativeData = unitSystem.UnitConvert(angleD, "deg", _properties["ALPHA"].NativeUnit);
        if (Math.Abs(angleD - 90.0) < 1E-10)
          _properties["TAN_ALPHA"].DNativeData = double.PositiveInfinity;
        else
          _properties["TAN_ALPHA"].DNativeData = Math.Tan(angleD * Math.PI / 180.0);
      }
      else
      {
        if (_properties["TAN_ALPHA"].DNativeData == null)
        {
          // A preset ALPHA is converted back to degrees so the same tangent rule applies.
          double angleD = (double)unitSystem.UnitConvert(_properties["ALPHA"].DNativeData, _properties["ALPHA"].NativeUnit, "deg");
          if (Math.Abs(angleD - 90.0) < 1E-10)
            _properties["TAN_ALPHA"].DNativeData = double.PositiveInfinity;
          else
            _properties["TAN_ALPHA"].DNativeData = Math.Tan(angleD * Math.PI / 180.0);
        }
      }

      // IPC is IU plus IV, which equals IX plus IY, the polar moment about the origin.
      if (_properties["IPC"].DNativeData == null)
        _properties["IPC"].DNativeData = unitSystem.UnitConvert(IU + IV, sUnitID, _properties["IPC"].NativeUnit);

      if (_properties["ST"].DNativeData == null)
      {
        // ST is computed as IPC divided by RDMAX only when both have values; otherwise it stays
        // empty here and CalculateElasticModulus may fill it later.
        if ((_properties["IPC"].DNativeData != null) && (_properties["RDMAX"].DNativeData != null))
        {
          double IPC = (double)unitSystem.UnitConvert(_properties["IPC"].DNativeData, _properties["IPC"].NativeUnit, sUnitID);
          double RMAX = (double)unitSystem.UnitConvert(_properties["RDMAX"].DNativeData, _properties["RDMAX"].NativeUnit, _modelProfileDetailing.LengthUnit);
          _properties["ST"].DNativeData = unitSystem.UnitConvert(IPC / RMAX, sUnitID2, _properties["ST"].NativeUnit);
        }
      }
      _bAlphaAndPrincipalMomentOfInertiaCalculated = true;
      LockOnChangeNotifications = bLockOnChangeNotifications;
    }

    /// <summary>
    /// Calculates the extreme distances along the principal axes
    /// </summary>
    internal void CalculateExtremeDistanceUVProperty()
    {
      if (_bGeometryIsDirty)
        return;

      if (_bExtremeDistanceUVPropertyCalculated)
        return;

      if ((_properties["AUPLUS"] == null || _properties["AUPLUS"].DNativeData != null)
         && (_properties["AUMINUS"] == null || _properties["AUMINUS"].DNativeData != null)
         && (_properties["AVPLUS"] == null || _properties["AVPLUS"].DNativeData != null)
         && (_properties["AVMINUS"] == null || _properties["AVMINUS"].DNativeData != null))
      {
        _bExtremeDistanceUVPropertyCalculated = true;
        return;
      }

      SpcProperty pAUPLUS = null;
      SpcProperty pAUMINUS = null;
      SpcProperty pAVPLUS = null;
      SpcProperty pAVMINUS = null;
      SpcProperty pAngle = null;

      // Absent IDs leave the locals null; the next check returns early only when all four
      // distances exist and already hold values.
      if (!_properties.TryGetValue("AUPLUS", out pAUPLUS)) pAUPLUS = null;
      if (!_properties.TryGetValue("AUMINUS", out pAUMINUS)) pAUMINUS = null;
      if (!_properties.TryGetValue("AVPLUS", out pAVPLUS)) pAVPLUS = null;
      if (!_properties.TryGetValue("AVMINUS", out pAVMINUS)) pAVMINUS = null;
      if (!_properties.TryGetValue("ALPHA", out pAngle)) pAngle = null;

      if (
           (pAUPLUS != null && pAUPLUS.DNativeData != null)
         &&
           (pAUMINUS != null && pAUMINUS.DNativeData != null)
         &&
           (pAVPLUS != null && pAVPLUS.DNativeData != null)
         &&
           (pAVMINUS != null && pAVMINUS.DNativeData != null)
         )
      {
        _bExtremeDistanceUVPropertyCalculated = true;
        return;
      }

      // The principal angle is needed to decide how the bounding box maps onto the U and V axes.
      CalculateAlphaAndPrincipalMomentOfInertia();

      bool bLockOnChangeNotifications = LockOnChangeNotifications;
      LockOnChangeNotifications = true;

      double minX = _modelProfileDetailing.MinX;
      double maxX = _modelProfileDetailing.MaxX;
      double minY = _modelProfileDetailing.MinY;
      double maxY = _modelProfileDetailing.MaxY;

      // Without an ALPHA value nothing is written, but the flag is still set at the end, so later
      // reads do not retry.
      if (pAngle != null && pAngle.DValue != null)
      {
        double angleR = (double)pAngle.ConvertTo("rad");

        double ss = Math.Sin(angleR);
        double cs = Math.Cos(angleR);

        // With α near 0 the U axis runs along X and V along Y, so the distances are the absolute
        // bounding-box limits, for example AUPLUS = |MaxX| and AUMINUS = |MinX|.
        if (
              (Math.Abs(ss) < 1E-10) && (Math.Abs(cs - 1.0) < 1E-10)
           )
        {
          if (pAUPLUS.DNativeData == null)
            pAUPLUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(maxX), _modelProfileDetailing.LengthUnit, pAUPLUS.NativeUnit);
          if (pAUMINUS.DNativeData == null)
            pAUMINUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(minX), _modelProfileDetailing.LengthUnit, pAUMINUS.NativeUnit);
          if (pAVPLUS.DNativeData == null)
            pAVPLUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(maxY), _modelProfileDetailing.LengthUnit, pAVPLUS.NativeUnit);
          if (pAVMINUS.DNativeData == null)
            pAVMINUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(minY), _modelProfileDetailing.LengthUnit, pAVMINUS.NativeUnit);
        }
        else if (
                   (Math.Abs(ss) < 1E-10) && (Math.Abs(cs + 1.0) < 1E-10)
                )
        {
          // With α near 180 the U axis points along negative X, so plus and minus swap: AUPLUS
          // takes |MinX| and AVPLUS takes |MinY|.
          if (pAUPLUS.DNativeData == null)
            pAUPLUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(minX), _modelProfileDetailing.LengthUnit, pAUPLUS.NativeUnit);
          if (pAUMINUS.DNativeData == null)
            pAUMINUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(maxX), _modelProfileDetailing.LengthUnit, pAUMINUS.NativeUnit);
          if (pAVPLUS.DNativeData == null)
            pAVPLUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(minY), _modelProfileDetailing.LengthUnit, pAVPLUS.NativeUnit);
          if (pAVMINUS.DNativeData == null)
            pAVMINUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(maxY), _modelProfileDetailing.LengthUnit, pAVMINUS.NativeUnit);
        }
        else if (
                  (Math.Abs(cs) < 1E-10) && (Math.Abs(ss - 1.0) < 1E-10)
               )
        {
          // With α near 90 the U axis runs along Y and V along negative X, so AUPLUS = |MaxY| and
          // AVPLUS = |MinX|.
          if (pAUPLUS.DNativeData == null)
            pAUPLUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(maxY), _modelProfileDetailing.LengthUnit, pAUPLUS.NativeUnit);
          if (pAUMINUS.DNativeData == null)
            pAUMINUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(minY), _modelProfileDetailing.LengthUnit, pAUMINUS.NativeUnit);
          if (pAVPLUS.DNativeData == null)
            pAVPLUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(minX), _modelProfileDetailing.LengthUnit, pAVPLUS.NativeUnit);
          if (pAVMINUS.DNativeData == null)
            pAVMINUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(maxX), _modelProfileDetailing.LengthUnit, pAVMINUS.NativeUnit);
        }
        else if (
                  (Math.Abs(cs) < 1E-10) && (Math.Abs(ss + 1.0) < 1E-10)
                 )
        {
          // With sin α near -1, which only a preset ALPHA can give because the computed angle
          // stays below 180, the U axis points along negative Y and V along X.
          if (pAUPLUS.DNativeData == null)
            pAUPLUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(minY), _modelProfileDetailing.LengthUnit, pAUPLUS.NativeUnit);
          if (pAUMINUS.DNativeData == null)
            pAUMINUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(maxY), _modelProfileDetailing.LengthUnit, pAUMINUS.NativeUnit);
          if (pAVPLUS.DNativeData == null)
            pAVPLUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(maxX), _modelProfileDetailing.LengthUnit, pAVPLUS.NativeUnit);
          if (pAVMINUS.DNativeData == null)
            pAVMINUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(minX), _modelProfileDetailing.LengthUnit, pAVMINUS.NativeUnit);
        }
        else
        {
          // Any other angle rotates each outer vertex into the principal axes with u = x·cos +
          // y·sin and v = y·cos − x·sin and keeps the extremes; at 45 degrees the point (1,0)
          // gives u ≈ 0.707 and v ≈ -0.707. Absolute values are stored, so each side's distance is
          // positive.
          double max_u = double.NegativeInfinity;
          double min_u = double.PositiveInfinity;
          double max_v = double.NegativeInfinity;
          double min_v = double.PositiveInfinity;

          double u = 0.0;
          double v = 0.0;
          foreach (CMSPipeSupportBoundary bound in _modelProfileDetailing.HighResBoundaries)
          {
            foreach (SpcPoint point in bound.OuterBoundary.Points)
            {
              u = point.X * cs + point.Y * ss;
              v = point.Y * cs - point.X * ss;

              if (u > max_u)
                max_u = u;
              if (u < min_u)
                min_u = u;

              if (v > max_v)
                max_v = v;
              if (v < min_v)
                min_v = v;
            }
          }
          if (pAUPLUS.DNativeData == null)
            pAUPLUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(max_u), _modelProfileDetailing.LengthUnit, pAUPLUS.NativeUnit);
          if (pAUMINUS.DNativeData == null)
            pAUMINUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(min_u), _modelProfileDetailing.LengthUnit, pAUMINUS.NativeUnit);
          if (pAVPLUS.DNativeData == null)
            pAVPLUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(max_v), _modelProfileDetailing.LengthUnit, pAVPLUS.NativeUnit);
          if (pAVMINUS.DNativeData == null)
            pAVMINUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(Math.Abs(min_v), _modelProfileDetailing.LengthUnit, pAVMINUS.NativeUnit);
        }
      }
      _bExtremeDistanceUVPropertyCalculated = true;
      LockOnChangeNotifications = bLockOnChangeNotifications;
    }

    internal void CalculateElasticModulus()
    {
      if (_bGeometryIsDirty)
        return;

      if (_bElasticModulusCalculated)
        return;

      if (
            (_properties["SXPLUS"] == null || _properties["SXPLUS"].DNativeData != null)
         && (_properties["SXMINUS"] == null || _properties["SXMINUS"].DNativeData != null)
         && (_properties["SYPLUS"] == null || _properties["SYPLUS"].DNativeData != null)
         && (_properties["SYMINUS"] == null || _properties["SYMINUS"].DNativeData != null)
         && (_properties["SUPLUS"] == null || _properties["SUPLUS"].DNativeData != null)
         && (_properties["SUMINUS"] == null || _properties["SUMINUS"].DNativeData != null)
         && (_properties["SVPLUS"] == null || _properties["SVPLUS"].DNativeData != null)
         && (_properties["SVMINUS"] == null || _properties["SVMINUS"].DNativeData != null)
         )
      {
        _bElasticModulusCalculated = true;
        return;
      }

      // The extreme distances are needed for the U and V moduli, and that call also pulls in the
      // principal and basic moments.
      CalculateExtremeDistanceUVProperty();

      bool bLockOnChangeNotifications = LockOnChangeNotifications;
      LockOnChangeNotifications = true;

      SpcKindOfQuantity kindOfQuantity = null;
      _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue("2ndMomentOfArea", out kindOfQuantity);
      // Moments are read in the second-moment unit and distances in the model's length unit, so
      // each quotient is in the section-modulus unit built here.
      string sUnitID = kindOfQuantity.CreateUnitID(_modelProfileDetailing.LengthUnit);

      _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue("PipeSupportModulus", out kindOfQuantity);
      string sUnitID2 = kindOfQuantity.CreateUnitID(_modelProfileDetailing.LengthUnit);

      SpcProperty pIX = null;
      if (!_properties.TryGetValue("IX", out pIX)) pIX = null;
      if (pIX != null)
      {
        // ConvertTo yields null when IX holds no value, and every modulus that depends on it is
        // then skipped.
        double? IX = (double?)pIX.ConvertTo(sUnitID);

        SpcProperty pAYPLUS = null;
        if (!_properties.TryGetValue("AYPLUS", out pAYPLUS)) pAYPLUS = null;
        if (pAYPLUS != null)
        {
          double? AYPLUS = (double?)pAYPLUS.ConvertTo(_modelProfileDetailing.LengthUnit);

          // The X-axis modulus divides IX by the extreme Y distance on each side; for IX = 8 and
          // AYPLUS = 2, SXPLUS = 4. AYPLUS, AYMINUS, AXPLUS and AXMINUS are computed by no method
          // in this class, so when they are empty the SX and SY moduli stay empty.
          if (IX != null && AYPLUS != null)
          {
            SpcProperty pSXPLUS = null;
            if (!_properties.TryGetValue("SXPLUS", out pSXPLUS)) pSXPLUS = null;
            if (pSXPLUS != null && pSXPLUS.DNativeData == null)
            {
              double sx = ((double)IX / (double)AYPLUS);
              pSXPLUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(sx, sUnitID2, pSXPLUS.NativeUnit);
            }
          }
        }

        SpcProperty pAYMINUS = null;
        if (!_properties.TryGetValue("AYMINUS", out pAYMINUS)) pAYMINUS = null;
        if (pAYMINUS != null)
        {
          double? AYMINUS = (double?)pAYMINUS.ConvertTo(_modelProfileDetailing.LengthUnit);
          if (IX != null && AYMINUS != null)
          {
            SpcProperty pSXMINUS = null;
            if (!_properties.TryGetValue("SXMINUS", out pSXMINUS)) pSXMINUS = null;
            if (pSXMINUS.DNativeData == null)
            {
              double sx = ((double)IX / (double)AYMINUS);
              pSXMINUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(sx, sUnitID2, pSXMINUS.NativeUnit);
            }
          }
        }
      }

      SpcProperty pIY = null;
      if (!_properties.TryGetValue("IY", out pIY)) pIY = null;
      if (pIY != null)
      {
        // The Y-axis modulus divides IY by the extreme X distances.
        double? IY = (double?)pIY.ConvertTo(sUnitID);

        SpcProperty pAXPLUS = null;
        if (!_properties.TryGetValue("AXPLUS", out pAXPLUS)) pAXPLUS = null;
        if (pAXPLUS != null)
        {
          double? AXPLUS = (double?)pAXPLUS.ConvertTo(_modelProfileDetailing.LengthUnit);
          if (IY != null && AXPLUS != null)
          {
            SpcProperty pSYPLUS = null;
            if (!_properties.TryGetValue("SYPLUS", out pSYPLUS)) pSYPLUS = null;
            if (pSYPLUS != null && pSYPLUS.DNativeData == null)
            {
              double sy = ((double)IY / (double)AXPLUS);
              pSYPLUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(sy, sUnitID2, pSYPLUS.NativeUnit);
            }
          }

          SpcProperty pAXMINUS = null;
          if (!_properties.TryGetValue("AXMINUS", out pAXMINUS)) pAXMINUS = null;
          if (pAXMINUS != null)
          {
            double? AXMINUS = (double?)pAXMINUS.ConvertTo(_modelProfileDetailing.LengthUnit);

            if (IY != null && AXMINUS != null)
            {
              SpcProperty pSYMINUS = null;
              if (!_properties.TryGetValue("SYMINUS", out pSYMINUS)) pSYMINUS = null;
              if (pSYMINUS.DNativeData == null)
              {
                double sy = ((double)IY / (double)AXMINUS);
                pSYMINUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(sy, sUnitID2, pSYMINUS.NativeUnit);
              }
            }
          }
        }
      }

      SpcProperty pIU = null;
      if (!_properties.TryGetValue("IU", out pIU)) pIU = null;
      if (pIU != null)
      {
        // The U modulus divides IU by the V distances, which are measured across the U axis.
        double? IU = (double?)pIU.ConvertTo(sUnitID);

        SpcProperty pAVPLUS = null;
        if (!_properties.TryGetValue("AVPLUS", out pAVPLUS)) pAVPLUS = null;
        if (pAVPLUS != null)
        {
          double? AVPLUS = (double?)pAVPLUS.ConvertTo(_modelProfileDetailing.LengthUnit);

          if (IU != null && AVPLUS != null)
          {
            SpcProperty pSUPLUS = null;
            if (!_properties.TryGetValue("SUPLUS", out pSUPLUS)) pSUPLUS = null;
            if (pSUPLUS != null && pSUPLUS.DNativeData == null)
            {
              double su = ((double)IU / (double)AVPLUS);
              pSUPLUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(su, sUnitID2, pSUPLUS.NativeUnit);
            }
          }
        }

        SpcProperty pAVMINUS = null;
        if (!_properties.TryGetValue("AVMINUS", out pAVMINUS)) pAVMINUS = null;
        if (pAVMINUS != null)
        {
          double? AVMINUS = (double?)pAVMINUS.ConvertTo(_modelProfileDetailing.LengthUnit);

          if (IU != null && AVMINUS != null)
          {
            SpcProperty pSUMINUS = null;
            if (!_properties.TryGetValue("SUMINUS", out pSUMINUS)) pSUMINUS = null;
            if (pSUMINUS != null && pSUMINUS.DNativeData == null)
            {
              double su = ((double)IU / (double)AVMINUS);
              pSUMINUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(su, sUnitID2, pSUMINUS.NativeUnit);
            }
          }
        }
      }

      SpcProperty pIV = null;
      if (!_properties.TryGetValue("IV", out pIV)) pIV = null;
      if (pIV != null)
      {
        // The V modulus divides IV by the U distances.
        double? IV = (double?)pIV.ConvertTo(sUnitID);

        SpcProperty pAUPLUS = null;
        if (!_properties.TryGetValue("AUPLUS", out pAUPLUS)) pAUPLUS = null;
        if (pAUPLUS != null)
        {
          double? AUPLUS = (double?)pAUPLUS.ConvertTo(_modelProfileDetailing.LengthUnit);

          if (IV != null && AUPLUS != null)
          {
            SpcProperty pSVPLUS = null;
            if (!_properties.TryGetValue("SVPLUS", out pSVPLUS)) pSVPLUS = null;
            if (pSVPLUS != null && pSVPLUS.DNativeData == null)
            {
              double sv = ((double)IV / (double)AUPLUS);
              pSVPLUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(sv, sUnitID2, pSVPLUS.NativeUnit);
            }
          }
        }

        SpcProperty pAUMINUS = null;
        if (!_properties.TryGetValue("AUMINUS", out pAUMINUS)) pAUMINUS = null;
        if (pAUMINUS != null)
        {
          double? AUMINUS = (double?)pAUMINUS.ConvertTo(_modelProfileDetailing.LengthUnit);
          if (IV != null && AUMINUS != null)
          {
            SpcProperty pSVMINUS = null;
            if (!_properties.TryGetValue("SVMINUS", out pSVMINUS)) pSVMINUS = null;
            if (pSVMINUS != null && pSVMINUS.DNativeData == null)
            {
              double sv = ((double)IV / (double)AUMINUS);
              pSVMINUS.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(sv, sUnitID2, pSVMINUS.NativeUnit);
            }
          }
        }
      }

      // Recomputes the largest vertex distance from the origin, the same quantity stored as RDMAX.
      double RTEMP = 0.0;
      foreach (CMSPipeSupportBoundary bound in _modelProfileDetailing.HighResBoundaries)
      {
        SpcPointList points = bound.OuterBoundary.Points;
        for (int i = 0; i < points.Count(); i++)
        {
          double dTemp = Math.Sqrt(points[i].X * points[i].X + points[i].Y * points[i].Y);
          RTEMP = Math.Max(RTEMP, dTemp);
        }
      }

      SpcProperty pST = null;
      if (!_properties.TryGetValue("ST", out pST)) pST = null;
      // ST is filled here only if the principal-moment group left it empty; IPC is read in the
      // "MomentOfInertia" unit and divided by that distance.
      if (pST != null && pST.DNativeData == null)
      {
        _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue("MomentOfInertia", out kindOfQuantity);
        string sUnitID3 = kindOfQuantity.CreateUnitID(_modelProfileDetailing.LengthUnit);

        SpcProperty pIPC = null;
        if (!_properties.TryGetValue("IPC", out pIPC)) pIPC = null;
        if (pIPC != null)
        {
          double? IPC = (double?)pIPC.ConvertTo(sUnitID3);
          pST.DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(IPC / RTEMP, sUnitID2, pST.NativeUnit);
        }
      }
      _bElasticModulusCalculated = true;
      LockOnChangeNotifications = bLockOnChangeNotifications;
    }

    internal void CalculateMAXMINProperty()
    {
      if (_bGeometryIsDirty)
        return;

      if (_bMAXMINPropertyCalculated)
        return;

      if (
            (_properties["SXMIN"] == null || _properties["SXMIN"].DNativeData != null)
         && (_properties["SXMAX"] == null || _properties["SXMAX"].DNativeData != null)
         && (_properties["SYMIN"] == null || _properties["SYMIN"].DNativeData != null)
         && (_properties["SYMAX"] == null || _properties["SYMAX"].DNativeData != null)
         && (_properties["SUMIN"] == null || _properties["SUMIN"].DNativeData != null)
         && (_properties["SUMAX"] == null || _properties["SUMAX"].DNativeData != null)
         && (_properties["SVMIN"] == null || _properties["SVMIN"].DNativeData != null)
         && (_properties["SVMAX"] == null || _properties["SVMAX"].DNativeData != null)
         )
      {
        _bMAXMINPropertyCalculated = true;
        return;
      }

      // The plus and minus moduli must exist first, since MAX and MIN are chosen from them.
      CalculateElasticModulus();
      bool bLockOnChangeNotifications = LockOnChangeNotifications;
      LockOnChangeNotifications = true;

      SpcProperty pSxPLUS = null;
      SpcProperty pSxMINUS = null;
      SpcProperty pSxMAX = null;
      SpcProperty pSxMIN = null;
      // All four IDs must be in the dictionary and both sides must have values; each side is
      // converted to the target's native unit before comparing, so for SXPLUS = 4 and SXMINUS = 6,
      // SXMAX becomes 6 and SXMIN 4.
      if (_properties.TryGetValue("SXPLUS", out pSxPLUS)
          && _properties.TryGetValue("SXMINUS", out pSxMINUS)
          && _properties.TryGetValue("SXMAX", out pSxMAX)
          && _properties.TryGetValue("SXMIN", out pSxMIN)
        )
      {
        if (pSxPLUS.DNativeData != null && pSxMINUS.DNativeData != null)
        {
          if (pSxMAX.DNativeData == null)
            pSxMAX.DNativeData = Math.Max((double)pSxPLUS.ConvertTo(pSxMAX.NativeUnit), (double)pSxMINUS.ConvertTo(pSxMAX.NativeUnit));
          if (pSxMIN.DNativeData == null)
            pSxMIN.DNativeData = Math.Min((double)pSxPLUS.ConvertTo(pSxMIN.NativeUnit), (double)pSxMINUS.ConvertTo(pSxMIN.NativeUnit));
        }
      }

      // The same rule is applied to the Y, U and V moduli in turn.
      SpcProperty pSyPLUS = null;
      SpcProperty pSyMINUS = null;
      SpcProperty pSyMAX = null;
      SpcProperty pSyMIN = null;
      if (_properties.TryGetValue("SYPLUS", out pSyPLUS)
          && _properties.TryGetValue("SYMINUS", out pSyMINUS)
          && _properties.TryGetValue("SYMAX", out pSyMAX)
          && _properties.TryGetValue("SYMIN", out pSyMIN)
        )
      {
        if (pSyPLUS.DNativeData != null && pSyMINUS.DNativeData != null)
        {
          if (pSyMAX.DNativeData == null)
            pSyMAX.DNativeData = Math.Max((double)pSyPLUS.ConvertTo(pSyMAX.NativeUnit), (double)pSyMINUS.ConvertTo(pSyMAX.NativeUnit));
          if (pSyMIN.DNativeData == null)
            pSyMIN.DNativeData = Math.Min((double)pSyPLUS.ConvertTo(pSyMIN.NativeUnit), (double)pSyMINUS.ConvertTo(pSyMIN.NativeUnit));
        }
      }

      SpcProperty pSuPLUS = null;
      SpcProperty pSuMINUS = null;
      SpcProperty pSuMAX = null;
      SpcProperty pSuMIN = null;
      if (_properties.TryGetValue("SUPLUS", out pSuPLUS)
          && _properties.TryGetValue("SUMINUS", out pSuMINUS)
          && _properties.TryGetValue("SUMAX", out pSuMAX)
          && _properties.TryGetValue("SUMIN", out pSuMIN)
        )
      {
        if (pSuPLUS.DNativeData != null && pSuMINUS.DNativeData != null)
        {
          if (pSuMAX.DNativeData == null)
            pSuMAX.DNativeData = Math.Max((double)pSuPLUS.ConvertTo(pSuMAX.NativeUnit), (double)pSuMINUS.ConvertTo(pSuMAX.NativeUnit));
          if (pSuMIN.DNativeData == null)
            pSuMIN.DNativeData = Math.Min((double)pSuPLUS.ConvertTo(pSuMIN.NativeUnit), (double)pSuMINUS.ConvertTo(pSuMIN.NativeUnit));
        }
      }

      SpcProperty pSvPLUS = null;
      SpcProperty pSvMINUS = null;
      SpcProperty pSvMAX = null;
      SpcProperty pSvMIN = null;
      if (_properties.TryGetValue("SVPLUS", out pSvPLUS)
          && _properties.TryGetValue("SVMINUS", out pSvMINUS)
          && _properties.TryGetValue("SVMAX", out pSvMAX)
          && _properties.TryGetValue("SVMIN", out pSvMIN)
        )
      {
        if (pSvPLUS.DNativeData != null && pSvMINUS.DNativeData != null)
        {
          if (pSvMAX.DNativeData == null)
            pSvMAX.DNativeData = Math.Max((double)pSvPLUS.ConvertTo(pSvMAX.NativeUnit), (double)pSvMINUS.ConvertTo(pSvMAX.NativeUnit));
          if (pSvMIN.DNativeData == null)
            pSvMIN.DNativeData = Math.Min((double)pSvPLUS.ConvertTo(pSvMIN.NativeUnit), (double)pSvMINUS.ConvertTo(pSvMIN.NativeUnit));
        }
      }
      _bMAXMINPropertyCalculated = true;
      LockOnChangeNotifications = bLockOnChangeNotifications;
    }

    internal void CalculateEqualAreaAxisXY()
    {
      if (_bGeometryIsDirty)
        return;

      if (_bEqualAreaAxisXYCalculated)
        return;

      if ((_properties["XP"] == null || _properties["XP"].DNativeData != null)
         && (_properties["YP"] == null || _properties["YP"].DNativeData != null))
      {
        _bEqualAreaAxisXYCalculated = true;
        return;
      }

      bool bLockOnChangeNotifications = LockOnChangeNotifications;
      LockOnChangeNotifications = true;

      SpcProperty p = null;
      SpcProperty pXP = null;
      SpcProperty pYP = null;

      if (!_properties.TryGetValue("A", out p)) p = null;
      if (!_properties.TryGetValue("XP", out pXP)) pXP = null;
      if (!_properties.TryGetValue("YP", out pYP)) pYP = null;
      if (p != null && p.DNativeData != null && (pXP != null && pXP.DNativeData == null || pYP != null && pYP.DNativeData == null))
      {
        _bEqualAreaAxisXYCalculated = true;
      }
      else if (pXP != null && pXP.DNativeData != null && pYP != null && pYP.DNativeData != null)
      {
        _bEqualAreaAxisXYCalculated = true;
      }
      _bEqualAreaAxisXYCalculated = true;

      LockOnChangeNotifications = bLockOnChangeNotifications;
    }

    internal void CalculatePlasticMomentsXY()
    {
      if (_bGeometryIsDirty)
        return;

      if (_bPlasticMomentsXYCalculated)
        return;

      if ((_properties["ZX"] == null || _properties["ZX"].DNativeData != null)
         && (_properties["ZY"] == null || _properties["ZY"].DNativeData != null))
      {
        _bPlasticMomentsXYCalculated = true;
        return;
      }
      // XP and YP are resolved before the plastic moduli ZX and ZY.
      CalculateEqualAreaAxisXY();

      bool bLockOnChangeNotifications = LockOnChangeNotifications;
      LockOnChangeNotifications = true;

      SpcProperty pXP = null;
      SpcProperty pYP = null;

      if (!_properties.TryGetValue("XP", out pXP)) pXP = null;
      if (!_properties.TryGetValue("YP", out pYP)) pYP = null;

      if (pXP != null && pYP != null)
      {
        double? XP = (double?)pXP.ConvertTo(_modelProfileDetailing.LengthUnit);
        double? YP = (double?)pYP.ConvertTo(_modelProfileDetailing.LengthUnit);
      }
      _bPlasticMomentsXYCalculated = true;
      LockOnChangeNotifications = bLockOnChangeNotifications;
    }

    internal void CalculateRadiousOfGyrations()
    {
      if (_bGeometryIsDirty)
        return;

      if (_bRadiousOfGyrationsCalculated)
        return;

      if ((_properties["RX"] == null || _properties["RX"].DNativeData != null)
         && (_properties["RY"] == null || _properties["RY"].DNativeData != null)
         && (_properties["RU"] == null || _properties["RU"].DNativeData != null)
         && (_properties["RV"] == null || _properties["RV"].DNativeData != null)
         && (_properties["RT"] == null || _properties["RT"].DNativeData != null))
      {
        _bRadiousOfGyrationsCalculated = true;
        return;
      }
      // IU, IV and IPC must exist before their radii can be taken.
      CalculateAlphaAndPrincipalMomentOfInertia();

      bool bLockOnChangeNotifications = LockOnChangeNotifications;
      LockOnChangeNotifications = true;

      SpcKindOfQuantity kindOfQuantity = null;
      _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue("2ndMomentOfArea", out kindOfQuantity);
      // Moments are read in the second-moment unit and A in the area unit, so each square root
      // comes out in the model's length unit, and that is the unit it is converted from.
      string sUnitID = kindOfQuantity.CreateUnitID(_modelProfileDetailing.LengthUnit);

      _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue("Area", out kindOfQuantity);
      string sUnitID2 = kindOfQuantity.CreateUnitID(_modelProfileDetailing.LengthUnit);

      //radii of gyration, once A and ar are checked no nulls
      double? A = (double?)_properties["A"].ConvertTo(sUnitID2);
      // Each radius is the square root of a moment over the area; for IX = 1/3 and A = 1 (the unit
      // square about its corner), RX ≈ 0.577. A is not computed in this class, so with no area
      // every radius stays empty.
      double? IX = (double?)_properties["IX"].ConvertTo(sUnitID);
      if (IX != null && A != null)
      {
        if (_properties["RX"].DNativeData == null)
        {
          double rx = Math.Sqrt((double)IX / (double)A);
          _properties["RX"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(rx, _modelProfileDetailing.LengthUnit, _properties["RX"].NativeUnit);
        }
      }

      double? IY = (double?)_properties["IY"].ConvertTo(sUnitID);
      if (IY != null && A != null)
      {
        if (_properties["RY"].DNativeData == null)
        {
          double ry = Math.Sqrt((double)IY / (double)A);
          _properties["RY"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(ry, _modelProfileDetailing.LengthUnit, _properties["RY"].NativeUnit);
        }
      }

      double? IU = (double?)_properties["IU"].ConvertTo(sUnitID);
      if (IU != null && A != null)
      {
        if (_properties["RU"].DNativeData == null)
        {
          double ru = Math.Sqrt((double)IU / (double)A);
          _properties["RU"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(ru, _modelProfileDetailing.LengthUnit, _properties["RU"].NativeUnit);
        }
      }

      double? IV = (double?)_properties["IV"].ConvertTo(sUnitID);
      if (IV != null && A != null)
      {
        if (_properties["RV"].DNativeData == null)
        {
          double rx = Math.Sqrt((double)IV / (double)A);
          _properties["RV"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(rx, _modelProfileDetailing.LengthUnit, _properties["RV"].NativeUnit);
        }
      }

      // RT is the polar radius, taken from IPC.
      double? IPC = (double?)_properties["IPC"].ConvertTo(sUnitID);
      if (IPC != null && A != null)
      {
        if (_properties["RT"].DNativeData == null)
        {
          double rt = Math.Sqrt((double)IPC / (double)A);
          _properties["RT"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(rt, _modelProfileDetailing.LengthUnit, _properties["RT"].NativeUnit);
        }
      }
      _bRadiousOfGyrationsCalculated = true;
      LockOnChangeNotifications = bLockOnChangeNotifications;
    }

    internal void CalculatePlasticNutralAxisAndRelatedProperties()
    {
      if (_bGeometryIsDirty)
        return;

      if (_bPlasticNutralAxisAndRelatedPropertiesCalculated)
        return;

      if ((_properties["UP"] == null || _properties["UP"].DNativeData != null)
         && (_properties["VP"] == null || _properties["VP"].DNativeData != null)
         && (_properties["ZU"] == null || _properties["ZU"].DNativeData != null)
         && (_properties["ZV"] == null || _properties["ZV"].DNativeData != null))
      {
        _bPlasticNutralAxisAndRelatedPropertiesCalculated = true;
        return;
      }
      // The X/Y plastic values that are copied into U/V are resolved first, and so is ALPHA.
      CalculatePlasticMomentsXY();
      CalculateAlphaAndPrincipalMomentOfInertia();
      if (_bPlasticNutralAxisAndRelatedPropertiesCalculated)
        return;

      bool bLockOnChangeNotifications = LockOnChangeNotifications;
      LockOnChangeNotifications = true;

      // When the earlier calls left all four filled, the group ends here with the lock restored.
      if (_properties["UP"].DNativeData != null && _properties["VP"].DNativeData != null
         && _properties["ZU"].DNativeData != null && _properties["ZV"].DNativeData != null)
      {
        _bPlasticNutralAxisAndRelatedPropertiesCalculated = true;
        LockOnChangeNotifications = bLockOnChangeNotifications;
        return;
      }

      //Convert angle to rad and sin(alpha) , cos(alpha)
      double? alpha = _properties["ALPHA"].ConvertTo("rad");
      // Without an ALPHA value the method returns without setting its flag, so a later read tries
      // again.
      if (alpha == null)
      {
        LockOnChangeNotifications = bLockOnChangeNotifications;
        return;
      }
      double sinAlpha = Math.Sin((double)alpha);
      double cosAlpha = Math.Cos((double)alpha);

      // With α near 0 the U and V values equal the X and Y ones and are copied with unit
      // conversion; with α near 90 X and Y swap. At any other angle nothing is written here, but
      // the flag is still set.
      if (Math.Abs(sinAlpha) < 1E-10 && Math.Abs(cosAlpha - 1) < 1E-10)
      {
        if (_properties["UP"].DNativeData == null)
          _properties["UP"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["XP"].DNativeData, _properties["XP"].NativeUnit, _properties["UP"].NativeUnit);
        if (_properties["VP"].DNativeData == null)
          _properties["VP"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["YP"].DNativeData, _properties["YP"].NativeUnit, _properties["VP"].NativeUnit);
        if (_properties["ZU"].DNativeData == null)
          _properties["ZU"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["ZX"].DNativeData, _properties["ZX"].NativeUnit, _properties["ZU"].NativeUnit);
        if (_properties["ZV"].DNativeData == null)
          _properties["ZV"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["ZY"].DNativeData, _properties["ZY"].NativeUnit, _properties["ZV"].NativeUnit);
      }
      else if (Math.Abs(cosAlpha) < 1E-10 && Math.Abs(sinAlpha - 1) < 1E-10)
      {
        if (_properties["UP"].DNativeData == null)
          _properties["UP"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["YP"].DNativeData, _properties["YP"].NativeUnit, _properties["UP"].NativeUnit);
        if (_properties["VP"].DNativeData == null)
          _properties["VP"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["XP"].DNativeData, _properties["XP"].NativeUnit, _properties["VP"].NativeUnit);
        if (_properties["ZU"].DNativeData == null)
          _properties["ZU"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["ZY"].DNativeData, _properties["ZY"].NativeUnit, _properties["ZU"].NativeUnit);
        if (_properties["ZV"].DNativeData == null)
          _properties["ZV"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(_properties["ZX"].DNativeData, _properties["ZX"].NativeUnit, _properties["ZV"].NativeUnit);
      }
      _bPlasticNutralAxisAndRelatedPropertiesCalculated = true;
      LockOnChangeNotifications = bLockOnChangeNotifications;
    }

    internal void RunFEAAnalysis()
    {
      if (_bGeometryIsDirty)
        return;
      if (_bFEAAnalysisPerformed)
        return;

      if ((_properties["J"] == null || _properties["J"].DNativeData != null)
         && (_properties["CW"] == null || _properties["CW"].DNativeData != null)
         && (_properties["XB"] == null || _properties["XB"].DNativeData != null)
         && (_properties["YB"] == null || _properties["YB"].DNativeData != null)
         && (_properties["ALPHASX"] == null || _properties["ALPHASX"].DNativeData != null)
         && (_properties["ALPHASY"] == null || _properties["ALPHASY"].DNativeData != null))
      {
        _bFEAAnalysisPerformed = true;
        return;
      }

      // The principal-moment group is resolved before this group's values are read.
      CalculateAlphaAndPrincipalMomentOfInertia();

      bool bLockOnChangeNotifications = LockOnChangeNotifications;
      LockOnChangeNotifications = true;

      SpcKindOfQuantity kindOfQuantity = null;

      _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue("2ndMomentOfArea", out kindOfQuantity);
      string sUnitID = kindOfQuantity.CreateUnitID(_modelProfileDetailing.LengthUnit);

      _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue("Area", out kindOfQuantity);
      string sUnitID2 = kindOfQuantity.CreateUnitID(_modelProfileDetailing.LengthUnit);

      //IX, IY, IXY must exist
      double? A = (double?)_properties["A"].ConvertTo(sUnitID2);
      double? IX = (double?)_properties["IX"].ConvertTo(sUnitID);
      double? IY = (double?)_properties["IY"].ConvertTo(sUnitID);
      double? IXY = (double?)_properties["IXY"].ConvertTo(sUnitID);

      _bFEAAnalysisPerformed = true;

      LockOnChangeNotifications = bLockOnChangeNotifications;
    }

    /// <summary>
    /// Calculates IPS and RO from the shear centre
    /// </summary>
    internal void CalculateShearCenterRelatedProperties()
    {
      if (_bGeometryIsDirty)
        return;

      if (_bShearCenterRelatedPropertiesCalculated)
        return;

      if (

           (_properties["RO"] == null || _properties["RO"].DNativeData != null)
        && (_properties["IPS"] == null || _properties["IPS"].DNativeData != null))
      {
        _bShearCenterRelatedPropertiesCalculated = true;
        return;
      }

      // For the General category XB and YB belong to the FEA group, so it is run before they are
      // read.
      if (_pipeSupportCategory == CMSPipeSupportCategory.General)
        RunFEAAnalysis();

      bool bLockOnChangeNotifications = LockOnChangeNotifications;
      LockOnChangeNotifications = true;

      //Shear Center Informaion
      SpcKindOfQuantity kindOfQuantity = null;
      _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue("2ndMomentOfArea", out kindOfQuantity);
      string sUnitID = kindOfQuantity.CreateUnitID(_modelProfileDetailing.LengthUnit);

      _catalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue("Area", out kindOfQuantity);
      string sUnitID2 = kindOfQuantity.CreateUnitID(_modelProfileDetailing.LengthUnit);

      double? A = (double?)_properties["A"].ConvertTo(sUnitID2);
      double? IPC = (double?)_properties["IPC"].ConvertTo(sUnitID);
      double? XB = (double?)_properties["XB"].ConvertTo(_modelProfileDetailing.LengthUnit);
      double? YB = (double?)_properties["YB"].ConvertTo(_modelProfileDetailing.LengthUnit);
      double? IPS = (double?)_properties["IPS"].ConvertTo(sUnitID);

      // Shifts the polar moment from the centroid to the shear centre by the parallel-axis rule,
      // using XB and YB as the offsets; for IPC = 10, A = 2, XB = 1, YB = 2 this gives IPS = 10 +
      // 2·5 = 20. It runs only when IPS is empty and every input has a value.
      if (IPS == null && A != null && IPC != null && XB != null && YB != null)
      {
        IPS = (double)IPC + A.Value * ((double)XB * (double)XB + (double)YB * (double)YB);
        _properties["IPS"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(IPS, sUnitID, _properties["IPS"].NativeUnit);
      }

      // RO is the polar radius about the shear centre, from a preset or computed IPS; with the
      // numbers above RO = √(20/2) ≈ 3.16.
      if (IPS != null && A != null)
      {
        if (_properties["RO"].DNativeData == null)
        {
          double ro = Math.Sqrt((double)IPS / (double)A);
          _properties["RO"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(ro, _modelProfileDetailing.LengthUnit, _properties["RO"].NativeUnit);
        }
      }

      _bShearCenterRelatedPropertiesCalculated = true;
      LockOnChangeNotifications = bLockOnChangeNotifications;
    }

    /// <summary>
    /// Calculates the shear areas AX and AY
    /// </summary>
    /// <param name="bShearCorrectionFactor"></param>
    internal void CalculateShearAreas(bool bShearCorrectionFactor)
    {
      if (_bGeometryIsDirty)
        return;

      if (_bShearAreasCalculated)
        return;

      if ((_properties["AX"] == null || _properties["AX"].DNativeData != null)
         && (_properties["AY"] == null || _properties["AY"].DNativeData != null))
      {
        _bShearAreasCalculated = true;
        return;
      }

      // Resolving the shear-centre group first also runs the FEA group for the General category,
      // which is where ALPHASX and ALPHASY belong.
      CalculateShearCenterRelatedProperties();

      bool bLockOnChangeNotifications = LockOnChangeNotifications;
      LockOnChangeNotifications = true;

      if (bShearCorrectionFactor)
      {
        //Final Results - Have the shear correction factors been applied?
        //if YES then AX = A/ALPHASX, AY = A/ALPHASY - THESE ARE SHEAR AREAS IN Y, X
        //if NO then AX = A/FSX, AY = A/FSY

        if (_properties["AX"].DNativeData == null)
        {
          if (_properties["A"].DNativeData != null)
          {
            // A is converted into AX's native unit and divided by the dimensionless factor; for A
            // = 100 and ALPHASX = 1.25, AX = 80. When the factor has no value AX stays empty, yet
            // the flag below is still set.
            if (_properties["ALPHASX"].DNativeData != null)
              _properties["AX"].DNativeData = _properties["A"].ConvertTo(_properties["AX"].NativeUnit).Value / _properties["ALPHASX"].DNativeData.Value;
          }
        }

        if (_properties["AY"].DNativeData == null)
        {
          if (_properties["A"].DNativeData != null)
          {
            if (_properties["ALPHASY"].DNativeData != null)
              _properties["AY"].DNativeData = _properties["A"].ConvertTo(_properties["AY"].NativeUnit).Value / _properties["ALPHASY"].DNativeData.Value;
          }
        }
      }
      else
      {
        // This branch divides by FSX and FSY; the dispatch in BeforeGetPropertyValue always passes
        // true, so it is reached only by other callers passing false.
        if (_properties["AX"].DNativeData == null)
        {
          if (_properties["A"].DNativeData != null)
          {
            if (_properties["FSX"].DNativeData != null)
              _properties["AX"].DNativeData = _properties["A"].ConvertTo(_properties["AX"].NativeUnit).Value / _properties["FSX"].DNativeData.Value;
          }
        }

        if (_properties["AY"].DNativeData == null)
        {
          if (_properties["A"].DNativeData != null)
            if (_properties["FSY"].DNativeData != null)
              _properties["AY"].DNativeData = _properties["A"].ConvertTo(_properties["AY"].NativeUnit).Value / _properties["FSY"].DNativeData.Value;
        }
      }

      // The flag is set whether or not a shear area was written, so an empty AX or AY is not
      // retried until the flag is cleared.
      _bShearAreasCalculated = true;

      LockOnChangeNotifications = bLockOnChangeNotifications;
    }


    #endregion

  }
}
