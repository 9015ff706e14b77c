/*
 * Holds one value of a table property type: an ID, a display name, a description, its owning type
 * and a property dictionary tied to the catalog manager. The type and ID are set only through the
 * second constructor and are read-only afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Structural.PropertyCatalog.Client
{
    [ClassInterface(ClassInterfaceType.None), ComVisible(false)]
    public class SpcTableProperty
    {
        private SpcTablePropertyType _Type;

        private SpcPropertyDictionary _properties;
        private SpcCatalogManager _catalogManager;
        
        private string _strDisplayName = string.Empty;
        private string _strID = string.Empty;
        private string _strDescription = string.Empty;

        /// <summary>
        /// Leaves ID, display name and description empty and Type null; only the property
        /// dictionary is created.
        /// </summary>
        public SpcTableProperty(SpcCatalogManager catalogManager)
        {
            _catalogManager = catalogManager;
            _properties = new SpcPropertyDictionary(_catalogManager);
        }

        public SpcTableProperty(SpcCatalogManager catalogManager, string UID, SpcTablePropertyType type)
        {
            _catalogManager = catalogManager;
            _strID = UID;
            // The ID doubles as the initial display name, so ToString shows the ID until
            // DisplayName is assigned.
            _strDisplayName = _strID;
            _Type = type;
            _properties = new SpcPropertyDictionary(_catalogManager);
        }

        public SpcCatalogManager CatalogManager
        {
            get
            {
                return _catalogManager;
            }
        }

        public string DisplayName
        {
            get
            {
                return _strDisplayName;
            }
            set
            {
                _strDisplayName = value;
            }
        }

        public string Description
        {
            get
            {
                return _strDescription;
            }
            set
            {
                _strDescription = value;
            }
        }

        public string ID
        {
            get
            {
                return _strID;
            }
        }

        /// <summary>
        /// The getter returns the same dictionary instance, so callers add or change properties on
        /// it directly.
        /// </summary>
        public SpcPropertyDictionary Properties
        {
            get
            {
                return _properties;
            }
            
        }

        public SpcTablePropertyType Type
        {
            get
            {
                return _Type;
            }
        }

        public override string ToString()
        {
            return _strDisplayName;
        }
    }
}
