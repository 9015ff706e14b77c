/*
 * Builds parametric joists whose properties are copied from a template's master properties, then
 * computes their geometry and derived values through a calculation plugin loaded for that
 * template. The factory methods open input mode and copy each template property as a
 * non-database-linked property, clearing computed doubles. They then set Designation to the given
 * ID, mark it as input and close input mode. GenerateGeometryInternal pushes every property to the
 * plugin, validates, builds the model profile and reads back geometric properties.
 * CalculateJoistPropertiesInternal runs geometry generation first and then reads back every
 * non-database-linked property, and both lock change notifications while writing and restore the
 * previous setting before returning.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using Bentley.Structural.PropertyCatalog.Calc;
using Bentley.Structural.PropertyCatalog.Client;
using System.Data.OleDb;

namespace Bentley.Structural.PropertyCatalog.Client.Joists
{
    /// <summary>
    /// Represents a joist instance of a particular shape.
    /// </summary>
    public class CMSParametricJoist : CMSJoist
    {

        /// <summary>
        /// Stays null when the joist is built straight from a template; the template then comes
        /// from the constructor argument instead of from the type.
        /// </summary>
        private CMSJoistType _type;
        private CMSJoistTemplate _template;

        /// <summary>
        /// The factory methods clear this flag, so a joist they build reports Persistent as false
        /// until this method or the setter turns it back on.
        /// </summary>
        internal void SetPersistent()
        {
            _bPersistent = true;
        }
        /// <summary>
        /// Starts as true, so a joist made through a constructor without a factory method counts as
        /// persistent.
        /// </summary>
        private bool _bPersistent = true;

        /*
         * Internal Constructor for creating Parametric Joist
         */
        internal CMSParametricJoist(SpcCatalogManager catalogManager, string strName, CMSJoistType sType) : base(catalogManager, strName)
        {
            // The type's template supplies the geometry unit and the master template used as the
            // shape.
            _type= sType;
            if(_type !=null)
            {
                _template= _type.Template;
                GeometryUnit = _template.GeometryUnit;
            }
            _shape= _template.MasterTemplate;
        }

        internal CMSParametricJoist(SpcCatalogManager catalogManager, string strName, CMSJoistTemplate sTemplate)
            : base(catalogManager, strName)
        {
            // A joist built this way has no type, only the template passed in.
            _type = null;
            _template= sTemplate;
            GeometryUnit = _template.GeometryUnit;
            _shape = _template.MasterTemplate;
        }


        public bool Persistent
        {
            get { return _bPersistent; }
            set { _bPersistent = value; }
        }

        public CMSJoistTemplate Template
        {
            get
            {
                return _template;
            }
        }
        private bool IsSegmentModel()
        {
            bool bValid = false;
            return bValid;
        }
        /*
        * Static Constructor for creating Parametric Joist
        */
        public static CMSParametricJoist CreateParametricGirder(SpcCatalogManager catalogManager, string strID, CMSJoistType type)
        {
            // Girders are built exactly like joists; this overload only forwards to
            // CreateParametricJoist.
            return CreateParametricJoist(catalogManager, strID, type);
        }

        /*
        * Static Constructor for creating Parametric Joist
        */
        public static CMSParametricJoist CreateParametricJoist(SpcCatalogManager catalogManager, string strID, CMSJoistType type)
        {
            CMSParametricJoist joist = new CMSParametricJoist(catalogManager, strID, type);
            // Input mode stays open while properties are added and Designation is set; both
            // internal calculation methods return at once while IsInInputMode reports it.
            joist.StartInput();
            joist.Persistent = false;
            SpcProperty pNew;
            foreach( SpcProperty pMaster in type.Template.Properties.Values)
            {
                // Each copy is marked as not database-linked, so CalculateJoistPropertiesInternal
                // will later overwrite it with the plugin's value.
                pNew = joist.AddProperty(null, pMaster, null);
                pNew.DBLinked = false;
                // Computed doubles are emptied so they hold no template value until the plugin
                // fills them in.
                if (pNew.PropertyType == SpcPropertyType.SCDouble && !pNew.IsInput)
                    pNew.DNativeData = null;
            }
            // This relies on the template defining a property with the ID Designation; the joist's
            // ID becomes its value and the property is then flagged as an input.
            joist["Designation"].SNativeData = strID;
            joist["Designation"].SetAttribute(SpcProperty.InputAttribute, "");
            joist.EndInput();
            return joist;
        }

        /*
         * Static Constructor for creating Parametric Girder
         */
        public static CMSParametricJoist CreateParametricGirder(SpcCatalogManager catalogManager, string strID, CMSJoistTemplate template)
        {
            return CreateParametricJoist(catalogManager, strID, template);
        }
        /*
         * Static Constructor for creating Parametric Joist
         */
        public static CMSParametricJoist CreateParametricJoist(SpcCatalogManager catalogManager, string strID, CMSJoistTemplate template)
        {
            // Same steps as the type overload, but the joist keeps no type, only the template.
            CMSParametricJoist joist = new CMSParametricJoist(catalogManager, strID, template);
            joist.StartInput();
            joist.Persistent = false;
            SpcProperty pNew;
            foreach (SpcProperty pMaster in template.Properties.Values)
            {
                pNew = joist.AddProperty(null, pMaster, null);
                pNew.DBLinked = false;
                if (pNew.PropertyType == SpcPropertyType.SCDouble && !pNew.IsInput)
                    pNew.DNativeData = null;
            }
            joist["Designation"].SNativeData = strID;
            joist["Designation"].SetAttribute(SpcProperty.InputAttribute, "");
            joist.EndInput();
            return joist;
        }

        /*
         * Generate model (Genric entity) given Joist type and Model paramters.
         */
        internal override bool GenerateGeometryInternal()
        {
            // Read before the try block so the catch handler can restore the setting as well.
            bool bOldLockNotifications = LockOnChangeNotifications;
            try
            {
                // Does nothing while input is open or nothing has changed. Notification locking is
                // then saved and restored on every return path.
                if (!_bGeometryIsDirty || IsInInputMode()) return true;
                // Check  if noifications are locked
                bOldLockNotifications = LockOnChangeNotifications;
                LockOnChangeNotifications = true;

                // The plugin is loaded once per joist and bound to the client's unit system and to
                // this joist; if loading fails, no geometry is produced and the method ends with
                // false.
                if (_calcPlugin == null)
                {
                    _calcPlugin = SCAssemblyLoader.GetExtensibilityObject(_template);
                    if (_calcPlugin != null)
                    {
                        _calcPlugin.UnitSystem = CatalogManager.ClientInfo.UnitSystem;
                        _calcPlugin.Joist = this;
                    }
                    else
                        System.Diagnostics.Trace.WriteLine(" Plugin Load Failure ---------------");
                }

                // Cleared on each run so the list reflects only the latest validation.
                _validationError.Clear();
                if (_bGeometryIsDirty && _calcPlugin != null)
                {
                    // An existing model profile is cleared and reused rather than replaced.
                    if (_modelProfile != null)
                        _modelProfile.Clear();
                    else
                    _modelProfile = new CMSJoistModel(GeometryUnit,this);
                    // Every property, whatever its type, is pushed to the plugin before
                    // validation.
                    foreach (SpcProperty property in _properties.Values)                        
                        _calcPlugin.SetProperty(property);
                    if (_calcPlugin.Validate(ref _validationError))
                    {
                        // Geometry is initialised before the plugin draws into the profile and
                        // again after the geometric properties have been read back.
                        _modelProfile.InitGeometry();
                        _calcPlugin.CreateGeometry(_modelProfile);
                        foreach (SpcProperty property in _properties.Values)
                        {                            
                            // Only geometric properties are read back here; the rest are left to
                            // CalculateJoistPropertiesInternal.
                            if (property.Category == SpcPropertyCategory.Geometric)
                            {                                
                                if (property.PropertyType == SpcPropertyType.SCDouble)
                                    property.DNativeData = _calcPlugin.GetProperty(property.ID);
                                else
                                    if (property.PropertyType == SpcPropertyType.SCString)
                                        property.SNativeData = _calcPlugin.GetStringProperty(property.ID);
                            }
                        }
                        _modelProfile.InitGeometry();
 
                        _calcPlugin.CleanUp();
                        // Clearing the flag is what lets CalculateJoistPropertiesInternal continue
                        // past its own geometry check.
                        _bGeometryIsDirty = false;
                        GeometryPropertyUpdated();
                        LockOnChangeNotifications = bOldLockNotifications;
                        return true;
                    }
                    else
                    {
                        String sErrorMsg;
                        // Each message is rebuilt word by word, and a word holding % is taken as a
                        // property ID and replaced by that property's display name. For example
                        // "%Depth% too small" becomes "ERROR -  " followed by Depth's display name
                        // and " too small", with a single space added before every word.
                        for (int i = 0; i < _validationError.Count; i++)
                        {                           
                            String[] words = _validationError[i].Split(' ');                            
                            sErrorMsg = "ERROR - ";
                            for (int j = 0; j < words.Length; j++)
                            {
                                if (words[j].Contains("%"))
                                {
                                    sErrorMsg += " " + _properties[words[j].Trim('%')].DisplayName;
                                }
                                else sErrorMsg += " " + words[j];
                            }

                            _validationError[i] = sErrorMsg;
                            System.Diagnostics.Trace.WriteLine(sErrorMsg);
                        }
                        LockOnChangeNotifications = bOldLockNotifications;
                        return false;
                    }
                }
                LockOnChangeNotifications = bOldLockNotifications;

                return false;
            }
            catch (Exception exc )
            {
                string message = exc.Message;
                Trace.WriteLine("Geometry Generation Failure ----------------");
                System.Diagnostics.Trace.WriteLine(message);
                LockOnChangeNotifications = bOldLockNotifications;
                return false;
            }
        }

        internal override bool CalculateJoistPropertiesInternal()
        {                                       
            
            // Returns true without work when nothing has changed or input is still open.
            if (!_bJoistPropertyIsDirty || IsInInputMode()) return true; 

            GenerateGeometryInternal();

            // The geometry is still dirty when the plugin could not be loaded or validation
            // failed, and then no properties are calculated.
            if (_bGeometryIsDirty)
                return false;

            bool bOldLockNotifications;
            bOldLockNotifications = LockOnChangeNotifications;
            LockOnChangeNotifications = true;
                        
            // Same lazy plugin load as in GenerateGeometryInternal, but without a trace message on
            // failure.
            if (_calcPlugin == null)
            {
                _calcPlugin = SCAssemblyLoader.GetExtensibilityObject(_template);
                if (_calcPlugin != null)
                {
                    _calcPlugin.UnitSystem = CatalogManager.ClientInfo.UnitSystem;
                    _calcPlugin.Joist = this;
                }
            }

            if (_calcPlugin != null && _bJoistPropertyIsDirty)
            {
                // Unlike the geometry pass, only double and string properties are pushed to the
                // plugin.
                foreach (SpcProperty property in _properties.Values)
                {
                    if (property.PropertyType == SpcPropertyType.SCDouble || property.PropertyType == SpcPropertyType.SCString)
                        _calcPlugin.SetProperty(property);
                }
                _validationError.Clear();
                if (_calcPlugin.Validate(ref _validationError))
                {                    
                    foreach (SpcProperty property in _properties.Values)
                    {
                        // Database-linked properties keep their stored values, and every other
                        // double or string property, geometric ones included, is overwritten with
                        // the plugin's result.
                        if (property.DBLinked==false)
                        {
                            if (property.PropertyType == SpcPropertyType.SCDouble)
                                property.DNativeData = _calcPlugin.GetProperty(property.ID);
                            else
                                if (property.PropertyType == SpcPropertyType.SCString)
                                property.SNativeData = _calcPlugin.GetStringProperty(property.ID);
                        }
                    }

                    _calcPlugin.CleanUp();
                    // When validation fails, the flag stays set so the next call tries again, and
                    // the method still returns true with the plain messages left in
                    // _validationError.
                    _bJoistPropertyIsDirty = false;
                }
            }
            LockOnChangeNotifications = bOldLockNotifications;
            return true;
        }
    }
}
