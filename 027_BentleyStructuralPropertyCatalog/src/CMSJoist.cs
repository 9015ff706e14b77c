/*
 * Base joist that keeps its properties, geometry model and insertion points, and recalculates them
 * only when read. Changes to input properties arrive through OnPropertyValueChanged and mark both
 * geometry and properties dirty, and computed values are cleared at that point. Reads through the
 * indexer, Properties, Profile and ValidationError call the virtual GenerateGeometryInternal and
 * CalculateJoistPropertiesInternal hooks, which subclasses override; in the base they do nothing
 * and return false. Callers wrap bulk edits in StartInput and EndInput so that reads during input
 * never trigger recalculation.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client {
  public abstract class CMSJoist {
    protected string _name;
    protected SpcCatalogManager _catalogManager;
    protected SpcPropertyDictionary _properties;
    protected CMSJoistModel _modelProfile;
    protected CMSJoistMasterTemplate _shape;
    protected string _joistTypeID;
    protected bool LockOnChangeNotifications;
    protected CMSJoistExtension _calcPlugin;

    private bool _specialJoist;
    internal bool IsInInputMode() {
      return _InputMode;
    }

    public bool SpecialJoist {
      get { return _specialJoist; }
      set { _specialJoist = value; }
    }

    /// <summary>
    /// Clearing the lock here means that every input change made after StartInput marks the joist
    /// dirty again.
    /// </summary>
    public void StartInput() {
      _InputMode = true;
      if (LockOnChangeNotifications) {
        LockOnChangeNotifications = false;
      }
    }

    public void EndInput() {
      _InputMode = false;
    }

    public SpcCatalogManager CatalogManager {
      get {
        return _catalogManager;
      }
    }

    private bool _InputMode = false;
    private bool _isPublished = false;
    private bool _isObsolete = false;

    public bool IsPublished {
      get { return _isPublished; }
      internal set { _isPublished = value; }
    }

    public bool IsObsolete {
      get { return _isObsolete; }
      internal set { _isObsolete = value; }
    }



    /// <summary>
    /// Only a real change of value has an effect. Turning the flag on clears each computed
    /// property, one that is not DB-linked, not an input and not tagged "ShapeProperty": double
    /// values become null and string values become empty. Other property types keep their values.
    /// Turning it off clears nothing.
    /// </summary>
    public bool JoistPropertyIsDirty {
      get { return _bJoistPropertyIsDirty; }
      internal set {
        if (_bJoistPropertyIsDirty != value) {
          _bJoistPropertyIsDirty = value;
          if (_bJoistPropertyIsDirty) {
            foreach (SpcProperty iP in _properties.Values) {
              if (!iP.DBLinked && !iP.IsInput && !iP.CheckAttribute("ShapeProperty"))
              {
                if (iP.PropertyType == SpcPropertyType.SCDouble) {
                  iP.DNativeData = null;
                } else if (iP.PropertyType == SpcPropertyType.SCString) {
                  iP.SValue = string.Empty;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Geometry generation runs on every read so that the error list reflects the current inputs.
    /// </summary>
    public List<string> ValidationError {
      get {
        this.GenerateGeometryInternal();
        return this._validationError;
      }
    }

    public bool GeometryIsDirty {
      get { return _bGeometryIsDirty; }
      internal set {
        if (_bGeometryIsDirty != value) {
          _bGeometryIsDirty = value;
        }
      }
    }

    /// <summary>
    /// Unlike the indexer, this getter only recalculates properties and does not regenerate
    /// geometry first, and it does nothing while in input mode.
    /// </summary>
    public SpcPropertyDictionary Properties {
      get {
        if (!_InputMode) {
          if (_bJoistPropertyIsDirty) {
            this.CalculateJoistPropertiesInternal();
          }
        }
        return _properties;
      }
    }

    /// <summary>
    /// An unknown name returns null. A found non-input property is brought up to date first, with
    /// geometry before properties.
    /// </summary>
    public SpcProperty this[string propName] {
      get {
        SpcProperty Prop = null;
        _properties.TryGetValue(propName, out Prop);
        if (Prop != null && !this._InputMode) {
          this.BeforeGetPropertyValue(Prop);
        }
        return Prop;
      }
    }

    public CMSJoistModel Profile {
      get {
        this.GenerateGeometryInternal();
        return _modelProfile;
      }
    }

    public CMSJoistMasterTemplate Shape {
      get { return _shape; }
      set { _shape = value; }
    }

    public string JoistTypeID {
      get { return _joistTypeID; }
      set { _joistTypeID = value; }
    }

    /// <summary>
    /// Unlike Profile, this does not generate geometry, so it returns whatever model the last
    /// generation produced.
    /// </summary>
    public List<Line2D> LoadLines {
      get { return _modelProfile.LoadLines; }

    }

    public string Name {
      get { return _name; }
    }

    /// <summary>
    /// The subclass hook may fill the insertion points for this ID before the lookup; an ID that is
    /// still missing returns null.
    /// </summary>
    public SpcPoint GetInsertionPoint(string sID) {
      SpcPoint Result = null;
      BeforeGetInsertionPoints(sID);
      if (_InsertionPoints.TryGetValue(sID, out Result)) {
        return Result;
      } else {
        return null;
      }
    }

    private string _geometryUnit = string.Empty;
    /// <summary>
    /// Geometry unit.
    /// </summary>
    public string GeometryUnit {
      get { return _geometryUnit; }
      // In fixed unit mode the assigned value is ignored and the client's length unit set in the
      // constructor stays, but it is still passed to the insertion points.
      set {
        if (!this.CatalogManager.ClientInfo.IsFixedUnitMode()) {
          _geometryUnit = value;
        }
        _InsertionPoints.LengthUnit = _geometryUnit;
      }
    }

    

    internal virtual void BeforeGetInsertionPoints(string strID) {
    }

    internal virtual bool GenerateGeometryInternal() {
      //Do nothing, will be overridden by the actual implementation of the joist
      return false;
    }

    /// <summary>
    /// Controls the generation of the joist geometry. The result can be accessed after calling the Profile property.
    /// </summary>
    public bool GenerateGeometry() {
      // Force SPCJoist Geometry to update !
      _bGeometryIsDirty = true;
      return GenerateGeometryInternal();
    }

    /// <summary>
    /// Controls the generation of joist properties. The result can be found in the properties list.
    /// </summary>
    public bool CalculateJoistProperties() {
      // Force SPCJoist Properties to update !
      JoistPropertyIsDirty = true;
      return CalculateJoistPropertiesInternal();
    }

    internal virtual bool CalculateJoistPropertiesInternal() {
      //Do nothing, will be overridden by the actual implementation of the joist
      return false;

    }

    internal virtual bool ProcessJoistPropertiesOverwriteOnly() {
      //Do nothing, will be overridden by the actual implementation of the joist
      return false;
    }

    protected SpcInsertionPointDictionary _InsertionPoints = new SpcInsertionPointDictionary();

    protected bool _bGeometryIsDirty = true;

    protected bool _bJoistPropertyIsDirty = true;

    protected List<string> _validationError = new List<string>();

    /// <summary>
    /// A name ending in "sp" marks the joist as special. In fixed unit mode the geometry unit is
    /// taken from the client's length unit.
    /// </summary>
    public CMSJoist(SpcCatalogManager catalogManager, string name) {
      _catalogManager = catalogManager;
      _name = name;
      if (_name.EndsWith("sp")) {
        _specialJoist = true;
      }
      if (_catalogManager.ClientInfo.IsFixedUnitMode()) {
        this._geometryUnit = CatalogManager.ClientInfo.LengthUnit;
      }
      _properties = new SpcPropertyDictionary(_catalogManager);
    }

    /// <summary>
    /// A property whose ID already exists is not added again, gets no change handler and returns
    /// null. Without a unit system the property's native unit is used as the input unit; otherwise
    /// its unit for that system is used.
    /// </summary>
    public SpcProperty AddProperty(SpcLocalConventionDef localConvention, SpcProperty p, SpcUnitSystem unitSystem) {
      if (!_properties.ContainsKey(p.ID)) {
        string trueUnit = string.Empty;
        string unitID = string.Empty;
        if (unitSystem == null) {
          trueUnit = p.NativeUnit;
        } else {
          trueUnit = p.GetUnit(unitSystem.ID);
        }
        SpcProperty P1 = _properties.AddProperty(localConvention, p, unitSystem);
        // In fixed unit mode both the input and output units are built from the client's length,
        // force, time, temperature and angle units for the property's kind of quantity. If no unit
        // ID results, the native unit is used.
        if (this.CatalogManager.ClientInfo.IsFixedUnitMode()) {
          SpcKindOfQuantity koq = null;
          // A kind of quantity that is missing from the unit system leaves koq null, and the
          // native unit is used.
          CatalogManager.ClientInfo.UnitSystem.KindOfQuantities.TryGetValue(P1.KindOfQuantity, out koq);
          string koqUnitID = koq == null ? null : koq.CreateUnitID(CatalogManager.ClientInfo.LengthUnit, CatalogManager.ClientInfo.ForceUnit, CatalogManager.ClientInfo.TimeUnit, CatalogManager.ClientInfo.TemperatureUnit, CatalogManager.ClientInfo.AngleUnit);
          if (string.IsNullOrEmpty(koqUnitID)) {
            koqUnitID = p.NativeUnit;
          }
          P1.InputUnit = koqUnitID;
          P1.OutputUnit = koqUnitID;
        } else {
          // Outside fixed unit mode only the input unit is set.
          P1.InputUnit = trueUnit;
        }
        P1.OnPropertyValueChanged += new PropertyValueChangedHandler(OnPropertyValueChanged);
        return P1;
      }
      return null;
    }

    private void BeforeGetPropertyValue(SpcProperty p) {
      // During input don't trigger recalculation.
      if (p == null || p.IsInput || IsInInputMode()) {
        return;
      }
      // First, re-generates the joist geometry if necessary.
      if (_bGeometryIsDirty) {
        this.GenerateGeometryInternal();
      }
      // Then, recalculates the joist properties if necessary.
      if (_bJoistPropertyIsDirty) {
        this.CalculateJoistPropertiesInternal();
      }
    }

    /// <summary>
    /// Only changes to input properties matter, and none while notifications are locked; setting
    /// JoistPropertyIsDirty clears the computed values.
    /// </summary>
    private void OnPropertyValueChanged(SpcProperty p) {
      if (p.IsInput && !this.LockOnChangeNotifications) {
        this.GeometryIsDirty = true;
        this.JoistPropertyIsDirty = true;
      }
    }

    public override string ToString() {
      return _name;
    }

    public delegate void OnUpdateGeometryPropertyHandler(CMSJoistModel scModel);
    private OnUpdateGeometryPropertyHandler FOnUpdateGeometryProperty;

    public event OnUpdateGeometryPropertyHandler OnUpdateGeometryProperty {
      add { FOnUpdateGeometryProperty += value; }
      remove { FOnUpdateGeometryProperty -= value; }
    }

    /// <summary>
    /// Subscribers receive the current model; with none attached nothing happens.
    /// </summary>
    protected void GeometryPropertyUpdated() {
      if (FOnUpdateGeometryProperty != null) {
        FOnUpdateGeometryProperty(_modelProfile);
      }
    }

  }
}
