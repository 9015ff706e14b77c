/*
 * Describes a metal deck master template whose descriptive fields, parent and properties are
 * loaded on demand from a server callback. When NeedUpdateFromServer is true and
 * MetalDeckMasterReceiver is set, the first read of DisplayName, Description, DefaultTemplateID,
 * Parent, Properties or the indexer calls the receiver once. That read copies the receiver's
 * results into the fields and clears the flag. ID and IsPublished never trigger the load. The
 * template also keeps a list of template IDs without duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Structural.PropertyCatalog.Client
{
    public class CMSMetalDeckMasterTemplate
    {
        #region Private members
        String _strID;
        String _strDisplayName;
        String _strDescription;
        String _strDefaultTemplateID;
        CMSMetalDeckMasterTemplate _parentDeckShape;
        SpcPropertyDictionary _properties;
        bool _bNeedUpdateFromServer = false;
        bool _isPublished = false;

        SpcCatalogManager _catalogManager;
        List<String> _metalDeckTemplateIDList = new List<string>();
        #endregion

        #region Internal member functions
        /// <summary>
        /// The parent is passed by reference so the receiver can set this template's parent field
        /// directly.
        /// </summary>
        internal delegate Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSMetalDeckMasterTemplate
                        UpdateFromServer(
                        String strID,
                        ref CMSMetalDeckMasterTemplate parentShape);

        internal UpdateFromServer MetalDeckMasterReceiver;

        internal bool NeedUpdateFromServer
        {
            get
            {
                return _bNeedUpdateFromServer;
            }
            set
            {
                _bNeedUpdateFromServer = value;
            }
        }
        #endregion

        #region Public Member functions
        /// <summary>
        /// A linear scan with ordinal string equality skips IDs already present; adding the same ID
        /// twice leaves one entry.
        /// </summary>
        public void AddTemplateID(String strTemplateID)
        {
            var v = from s in _metalDeckTemplateIDList
                    where s == strTemplateID
                    select s;
            if (v.Count() == 0)
                _metalDeckTemplateIDList.Add(strTemplateID);
        }
        /// <summary>
        /// Check whether this MetalDeckMasterTemplate inherit from some shapeID
        /// </summary>
        /// <param name="shapeID">deck shape ID to check</param>
        /// <returns>true if this MetalDeckMasterTemplate inherit from deck shape with shapeID</returns>
        public bool IsOfShapeType(String shapeID)
        {
            // Only this template and its direct parent are checked, not ancestors further up.
            // Reading Parent may trigger the server load.
            if (ID == shapeID)
                return true;
            if (Parent != null && Parent.ID == shapeID)
                return true;
            return false;
        }
        #endregion

        #region public functions
        public override String ToString()
        {
            return ID;
        }

        #endregion
 
        #region Public Properties
        public SpcCatalogManager CatalogManager
        {
            get
            {
                return _catalogManager;
            }
        }

        public String ID
        {
            get
            {
                return _strID;
            }
        }
        public String DisplayName
        {
            get
            {
                IfReqUpdateFromServer();
                return _strDisplayName;
            }
            // Setters leave the update flag alone, so a later server load overwrites values
            // assigned here.
            set
            {
                _strDisplayName = value;
            }
        }
        public String Description
        {
            get
            {
                IfReqUpdateFromServer();
                return _strDescription;
            }
            set
            {
                _strDescription = value;
            }
        }
        public String DefaultTemplateID
        {
            get
            {
                IfReqUpdateFromServer();
                return _strDefaultTemplateID;
            }
            set
            {
                _strDefaultTemplateID = value;
            }
        }
        internal CMSMetalDeckMasterTemplate(SpcCatalogManager catalogManager, String strID)
        {
            _catalogManager = catalogManager;
            _properties = new SpcPropertyDictionary(_catalogManager);
            _strID = strID;
        }
        public CMSMetalDeckMasterTemplate Parent
        {
            get
            {
                IfReqUpdateFromServer();
                return _parentDeckShape;
            }
            set
            {
                _parentDeckShape = value;
            }
        }
        public SpcPropertyDictionary Properties
        {
            get
            {
                IfReqUpdateFromServer();
                return _properties;
            }
        }

        public SpcProperty this[String propName]
        {
            get
            {
                IfReqUpdateFromServer();
                return _properties[propName];
            }
        }
        /// <summary>
        /// Does not trigger the server load, so it stays false until another getter has loaded the
        /// data.
        /// </summary>
        public bool IsPublished
        {
            get
            {
                return _isPublished;
            }
        }

        void IfReqUpdateFromServer()
        {
            if (_bNeedUpdateFromServer && MetalDeckMasterReceiver != null)
            {
                Bentley.Structural.PropertyCatalog.Client.ServiceContract.CMSSMetalDeckMasterTemplate serviceInfo =
                    MetalDeckMasterReceiver(_strID, ref _parentDeckShape);
                _strDisplayName = serviceInfo.DisplayName;
                _strDescription = serviceInfo.Description;
                _strDefaultTemplateID = serviceInfo.DefaultTemplate;
                _isPublished = serviceInfo.IsPublished;
                // Each server property is converted using the client's unit system and added with
                // no local convention.
                foreach (var v in serviceInfo.Properties.InnerCollection.Values)
                    _properties.AddProperty(null,SpcCatalogManager.ConvertServerPropertyToClient(v, _catalogManager.ClientInfo.UnitSystem), _catalogManager.ClientInfo.UnitSystem);
                // Cleared only after a complete copy, so later reads skip the fetch; if the
                // receiver throws, the flag stays set.
                _bNeedUpdateFromServer = false;
            }
        }
        #endregion
    }
}
