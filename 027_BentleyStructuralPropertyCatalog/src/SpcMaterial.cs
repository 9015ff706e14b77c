/*
 * Holds a catalog material as a property dictionary whose numeric values are filled lazily: the
 * first property read runs CalculateProperties, which hands double properties to an extension
 * object chosen by the template, reads the results back and derives Rho or Gamma from the other.
 * Properties that vary with a section are served by a second indexer, and only when a detail table
 * was registered for them through CreateDetailDataStore. AU steel details are fetched by building
 * a text filter that the catalog manager runs. SpcMaterialCollection keeps a modified flag and
 * reports a transition back to unmodified through a callback unless notifications are locked.
 * SpcMaterialQueryResult fetches rows one index at a time from a server query, caches each built
 * material, and releases the server query on Close or Dispose.
 */
using System;
using System.Collections.Generic;
using Bentley.Structural.PropertyCatalog.Client.ServiceContract;
using System.Data;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Material defined in a prop
    /// </summary>
    public class SpcMaterial
    {
        private string _name;
        private SpcMaterialType _type;
        private SpcPropertyDictionary _properties;
        private bool _bPersistent;
        private bool _isPublished;
        private bool _isObsolete = false;
        private SpcCatalogManager _catalogManager;
        /// <summary>
        /// Keyed by property ID, each entry lists the detail materials for one variable property;
        /// stays null until CreateDetailDataStore first runs.
        /// </summary>
        private Dictionary<string, List<SpcMaterial>> _detailTables;

        internal SpcMaterialTemplate _template;
        /// <summary>
        /// Starts true so that the first indexer read triggers CalculateProperties.
        /// </summary>
        private bool _bPropertyIsDirty = true;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="catalogManager">the catalog manager</param>
        public SpcMaterial(SpcCatalogManager catalogManager)
        {
            _catalogManager = catalogManager;
            _properties = new SpcPropertyDictionary(_catalogManager);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="catalogManager">the catalog manager</param>
        /// <param name="name">material name</param>
        /// <param name="type">material type</param>
        public SpcMaterial(SpcCatalogManager catalogManager, string name, SpcMaterialType type)
        {
            _catalogManager = catalogManager;
            _name = name;
            _type = type;
            _properties = new SpcPropertyDictionary(_catalogManager);
            // The template is taken from the type here, while the template-only constructor leaves
            // _type null.
            _template = type.Template;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="catalogManager">the catalog manager</param>
        /// <param name="name">the name of the material</param>
        /// <param name="template">the material template</param>
        public SpcMaterial(SpcCatalogManager catalogManager, string name, SpcMaterialTemplate template)
        {
            _catalogManager = catalogManager;
            _name = name;
            // _type stays null, so MaterialType returns null and the AU_STEEL check in the section
            // indexer is skipped for such materials.
            _template = template;
            _properties = new SpcPropertyDictionary(_catalogManager);
        }
        /// <summary>
        /// get the catalog manager
        /// </summary>
        public SpcCatalogManager CatalogManager { get { return _catalogManager; } }
        /// <summary>
        /// if it is system material
        /// </summary>
        public bool IsPublished
        {
            get { return _isPublished; }
            internal set { _isPublished = value; }
        }
        /// <summary>
        /// Material template
        /// </summary>
        public SpcMaterialTemplate Template
        {
            get
            {
                return _template;
            }
            set
            {
                _template = value;
            }
        }
        /// <summary>
        /// If it is obsolete
        /// </summary>
        public bool IsObsolete
        {
            get { return _isObsolete; }
            internal set { _isObsolete = value; }
        }
        /// <summary>
        /// property
        /// </summary>
        public SpcProperty this[string propName]
        {
            get
            {
                //Nan calculation should be finished before any query of property values
                if (_bPropertyIsDirty)
                {
                    CalculateProperties();
                }
                // Variable properties are refused here because their value depends on a section;
                // the two-argument indexer handles them.
                SpcProperty property = _properties[propName];
                if (property.IsVariableProperty)
                {
                    throw new Exception("Variable Property Can not be accessed via this interface");
                }
                return property;
            }
        }

        /// <summary>
        /// Returns non-variable properties unchanged after calculation; for a variable property it
        /// rejects AU steel, clears the value when section is null, and otherwise lets the
        /// extension compute the value only when a detail table exists for propName.
        /// </summary>
        public SpcProperty this[string propName, SpcSection section]
        {
            get
            {
                if (_bPropertyIsDirty)
                {
                    CalculateProperties();
                }

                SpcProperty property = _properties[propName];
                
                if (property.IsVariableProperty)
                {
                    // A material made with only a template has no type, so the type check is
                    // skipped for it.
                    if (_type != null && _type.ID == "AU_STEEL")
                    {
                        throw new Exception("GetVariableProperty Function should be used to get property for AU-Steel");
                    }
                    if (section == null)
                    {
                        // This clears the value on the stored property object itself, so it stays
                        // null until something sets it again.
                        property.DNativeData = null;
                    }
                    else
                    {
                        List<SpcMaterial> detailList = null;
                        // TryGetValue leaves detailList null when propName has no table, and the
                        // property is then returned without a computed value.
                        _detailTables.TryGetValue(propName, out detailList);
                        if (detailList != null)
                        {
                            SpcMaterialExtension extension = SCAssemblyLoader.GetExtensibilityObject(_template);
                            if (extension != null)
                            {
                                // The unit system is set first so that the extension returns
                                // values in the client's units.
                                extension.UnitSystem = CatalogManager.ClientInfo.UnitSystem;
                                // Passed by ref, so the extension may replace the property object
                                // that this indexer returns.
                                extension.GetVariablePropertyValues(ref property, this, section);
                            }
                        }
                    }
                }
                return property;
            }
        }
        /// <summary>
        /// Properties of the materials
        /// </summary>
        public SpcPropertyDictionary Properties
        {
            get
            {
                return _properties;
            }
        }
        /// <summary>
        /// Name of the material
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }
        /// <summary>
        /// Type of the material
        /// </summary>
        public SpcMaterialType MaterialType
        {
            get
            {
                return _type;
            }
        }
        /// <summary>
        /// If property is dirty
        /// </summary>
        public bool PropertyIsDirty
        {
            get
            {
                return _bPropertyIsDirty;
            }
            set
            {
                _bPropertyIsDirty = value;
            }
        }
        /// <summary>
        /// If persistent
        /// </summary>
        public bool Persistent
        {
            get
            {
                return _bPersistent;
            }
            set
            {
                _bPersistent = value;
            }
        }

        public Dictionary<string, List<SpcMaterial>> VariablePropertyDetailTables
        {
            get
            {
                return _detailTables;
            }
        }

        /// <summary>
        /// Doubles each single quote, the usual escaping inside a quoted SQL-style literal; null
        /// passes through as null.
        /// </summary>
        private static string EscapeQuotes(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public DataTable FindMaterialDetailsAUSteel(string propName, string shapeID)
        {
            string materialType = "AU_STEEL";

            DataTable table;

            //Build the query condition.
            //If the shapeID is empty (for example, material inquiry for general arbitrary section, then no need include Supported shapes.
            string condition = "";
            condition = " Name='" + EscapeQuotes(_name) + "'";
            // Only an exact empty string skips the shape filter.
            if (shapeID != "")
            {
                // For shapeID "W" this adds like '%/W/%', which matches W only as a whole
                // slash-delimited entry, so a list holding "/WT/" does not match.
                condition += " and ([SupportedShapes] like '%/" + EscapeQuotes(shapeID) + "/%') ";
            }
            // A Thickness of -1 is reported as the text ALL; propName is appended as an extra
            // column.
            string columns = " Name, Replace(Thickness,-1,'ALL') as Thickness ," + propName;

            // The table, columns and filter are handed to the catalog manager, which runs the
            // query.
            table = _catalogManager.FindMaterialDetails(materialType, propName, columns, condition);
            return table;
        }

        /// <summary>
        /// Returns the native unit of a property, or an empty string when none is found; Thickness
        /// is not looked up on this material but on the first detail material of the Fy table, so
        /// an Fy entry must exist in the detail tables.
        /// </summary>
        public string GetVariablePropertyUnitAUSteel(string propName)
        {
            string propUnitString = "";
            if (propName == "Thickness")
            {
                List<SpcMaterial> refList = this.VariablePropertyDetailTables["Fy"];
                if (refList.Count > 0)
                {
                    SpcMaterial m = refList[0];
                    // This goes through the detail material's own indexer, so it runs that
                    // material's calculation and throws if the property is variable there.
                    SpcProperty matDetailProp = m[propName];
                    if (matDetailProp != null)
                        propUnitString = matDetailProp.NativeUnit;
                }
            }
            else
            {
                // Reads the dictionary directly, bypassing calculation and the variable-property
                // check.
                SpcProperty matDetailProp = this._properties[propName];
                if (matDetailProp != null)
                    propUnitString = matDetailProp.NativeUnit;
            }
            return propUnitString;
        }
        /// <summary>
        /// Registers a variable property: adds p to this material and copies detailList into a new
        /// list stored under p.ID. Dictionary.Add throws if that ID was registered before, and
        /// later changes to the caller's list are not seen.
        /// </summary>
        public void CreateDetailDataStore(SpcProperty p, List<SpcMaterial> detailList)    
        {
            if (_detailTables == null)
            {
                _detailTables = new Dictionary<string, List<SpcMaterial>>();
            }

            List<SpcMaterial> matList = new List<SpcMaterial>();
            _detailTables.Add(p.ID, matList);
            // The property is also added to this material's own dictionary.
            _properties.AddProperty(null, p, null);
            foreach (SpcMaterial m in detailList)
            {
                matList.Add(m);
            }
        }

        /// <summary>
        /// Calculate Nan properties
        /// </summary>
        public void CalculateProperties()
        {
            // Once calculated, later reads skip the extension until PropertyIsDirty is set back to
            // true.
            if (!_bPropertyIsDirty)
            {
                return;
            }
            // A template with no extension object leaves the values as loaded; only the dirty flag
            // is cleared.
            SpcMaterialExtension extension = SCAssemblyLoader.GetExtensibilityObject(_template);
            if (extension != null)
            {
                extension.UnitSystem = CatalogManager.ClientInfo.UnitSystem;
                // The order matters: every double property is pushed in, the extension calculates,
                // then each double is read back and overwritten with the extension's value.
                foreach (SpcProperty p in _properties.Values)
                {
                    if (p.PropertyType == SpcPropertyType.SCDouble)
                    {
                        extension.SetProperty(p);
                    }
                }
                extension.CalculateProperties();
                foreach (SpcProperty p in _properties.Values)
                {
                    if (p.PropertyType == SpcPropertyType.SCDouble)
                    {
                        p.DNativeData = extension.GetProperty(p.ID);
                    }
                }

                // Convert Gamma <--> Rho
                double rho, rho_si, gm, gm_si;
                // Derives density from unit weight when Rho exists without a value: rho = gamma /
                // g in SI. For example, Gamma 77000 N/m3 and g 9.81 m/sec2 give about 7849 kg/m3,
                // which is then converted to Rho's native unit. This reads the Gamma entry
                // whenever Rho is present.
                if (_properties.ContainsKey("Rho")
                    && !_properties["Rho"].DValue.HasValue
                    && _properties["Gamma"].DValue.HasValue)
                {
                    rho = 0.0;
                    rho_si = 0.0;
                    rho_si = _properties["Gamma"].ConvertTo("N/m3").Value;
                    rho = rho_si / CatalogManager.AccelDueToGravity.ConvertTo("m/sec2").Value;

                    _properties["Rho"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(rho,
                        "kg/m3", _properties["Rho"].NativeUnit);//rho in si unit is kg/m3
                }

                // The reverse, gamma = rho × g, for example 2400 kg/m3 × 9.81 m/sec2 = 23544 N/m3.
                // Because it runs after the Rho block, a Rho just derived from Gamma already has a
                // value, so at most one direction is applied, and neither when both are empty.
                if (_properties.ContainsKey("Gamma")
                    && !_properties["Gamma"].DValue.HasValue
                    && _properties["Rho"].DValue.HasValue)
                {
                    gm = 0.0;
                    gm_si = 0.0;
                    gm_si = _properties["Rho"].ConvertTo("kg/m3").Value;
                    gm = gm_si * CatalogManager.AccelDueToGravity.ConvertTo("m/sec2").Value;

                    _properties["Gamma"].DNativeData = CatalogManager.ClientInfo.UnitSystem.UnitConvert(gm,
                         "N/m3" /* gamma in si units is N/m3 */, _properties["Gamma"].NativeUnit);
                }

                // CleanUp runs only after every computed value has been read back.
                extension.CleanUp();
                _bPropertyIsDirty = false;
            }
            // The flag is also cleared when there is no extension, so later reads do not retry the
            // lookup on every access.
            _bPropertyIsDirty = false;
        }
        /// <summary>
        /// Builds a material that is not persistent from the template's properties, each marked
        /// DBLinked false and with every double value cleared, then stores strID in the Name
        /// property, which the template is expected to define.
        /// </summary>
        public static SpcMaterial CreateParametricMaterial(SpcCatalogManager catalogManager, string strID, SpcMaterialTemplate template)
        {
            SpcMaterial newMaterial = new SpcMaterial(catalogManager, strID, template);
            newMaterial.Persistent = false;
            foreach (SpcProperty p in template.Properties.Values)
            {
                SpcProperty nPro = newMaterial.Properties.AddProperty(null, p, null);
                nPro.DBLinked = false;
                if (nPro.PropertyType == SpcPropertyType.SCDouble)
                {
                    nPro.DNativeData = null;
                }
            }
            // Reading through the indexer here runs CalculateProperties while all doubles are
            // still null, since the dirty flag starts true.
            newMaterial["Name"].SNativeData = strID;
            return newMaterial;
        }
    }
    /// <summary>
    /// Dictionary of materials
    /// </summary>
    internal class SpcMaterialCollection : Dictionary<string, SpcMaterial>, ISCTrackable
    {
        /// <summary>
        /// Set through SetModified; the collection does not change it when entries are added or
        /// removed.
        /// </summary>
        private bool _bModified;
        private bool _bLockEvent;

        private SpcCatalogManager _catalogManager;
        public SpcCatalogManager CatalogManager { get { return _catalogManager; } }
        public SpcMaterialCollection(SpcCatalogManager catalogManager)
        {
            _catalogManager = catalogManager;
            OnModifiedDelegate = null;
            OnBeforeRemoveDelegate = null;
        }

        public SpcMaterialCollection(SpcCatalogManager catalogManager, OnModified callback1, OnBeforeRemove callback2)
        {
            _catalogManager = catalogManager;
            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        #region ISCTrackable Members

        /// <summary>
        /// The callback receives an operation code and an ID; SetModified sends code 3 with an
        /// empty ID.
        /// </summary>
        public delegate void OnModified(int iOperation, string sID);
        public delegate void OnBeforeRemove();
        OnModified OnModifiedDelegate;
        OnBeforeRemove OnBeforeRemoveDelegate;

        public bool IsModified()
        {
            return _bModified;

        }
        /// <summary>
        /// The callback fires only on a change from modified to unmodified while notifications are
        /// unlocked; the flag is stored whether or not the collection is locked. For example, when
        /// locked, SetModified(false) clears the flag silently.
        /// </summary>
        public void SetModified(bool Modified)
        {
            if (!_bLockEvent)
            {
                if (_bModified && !Modified)
                {
                    if (OnModifiedDelegate != null)
                        OnModifiedDelegate(3, "");
                }
            }
            _bModified = Modified;
        }

        /// <summary>
        /// Notifications that occur while locked are dropped, not queued for UnLockAllNotification.
        /// </summary>
        public void LockAllNotification()
        {
            _bLockEvent = true;
        }

        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }
        #endregion
    }

    /// <summary>
    /// Material query result
    /// </summary>
    public sealed class SpcMaterialQueryResult : IDisposable
    {
        /// <summary>
        /// The underscore fields are filled in by code that runs the query; _queryID and _proxy let
        /// the indexer fetch rows later.
        /// </summary>
        private int _count;
        internal bool _bSuccess;
        internal string _types;
        internal string _conditions;
        internal string _sortOrder;
        internal SpcMaterialType _MaterialType;
        internal string _queryID;
        internal DataTable _table;
        internal SpcServerContractClient _proxy;

        internal SpcMaterial[] Materials;
        internal SpcMaterialQueryResult()
        {
            _count = 0;
            _bSuccess = false;
        }
        /// <summary>
        /// Set the count
        /// </summary>
        /// <param name="count">count</param>
        internal void SetCount(int count)
        {
            // Allocates the per-index cache; calling it again discards any materials already
            // fetched.
            _count = count;
            Materials = new SpcMaterial[_count];
        }
        /// <summary>
        /// If the query succeed
        /// </summary>
        public bool Success
        {
            get
            {
                return _bSuccess;
            }
        }
        /// <summary>
        /// count of data item
        /// </summary>
        public int Count
        {
            get
            {
                return _count;
            }
        }
        /// <summary>
        /// Get material at specified index
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>material</returns>
        public SpcMaterial this[int index]
        {
            get
            {
                SpcMaterial material = null;
                // An index at or past Count yields null.
                if (index >= _count) return material;

                // The server is called only for a slot not yet cached and only when both a proxy
                // and a material type are set; otherwise the cached slot is returned, which can
                // still be null.
                if (Materials[index] == null && _proxy != null && _MaterialType != null)
                {
                    DataTable table = _proxy.GetQueryData(_queryID, index);
                    if (table != null)
                    {
                        // Only the first row of the returned table is used to build the material.
                        material = _MaterialType.CreateMaterial(table.Rows[0]);
                        // Caching the material means a later read of the same index does not
                        // contact the server again.
                        Materials[index] = material;
                    }
                }
                else
                {
                    material = Materials[index];
                }
                return material;
            }
        }
        /// <summary>
        /// Close the result. Should be called when the entire object will not be used
        /// </summary>
        public void Close()
        {
            // Only a successful query holds a server-side query to release.
            if (_bSuccess)
            {
                _proxy.ReleaseQuery(_queryID);
            }
        }
        #region IDisposable Members

        /// <summary>
        /// Dispose simply calls Close, so a using block releases the server query.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        #endregion
    }
}
