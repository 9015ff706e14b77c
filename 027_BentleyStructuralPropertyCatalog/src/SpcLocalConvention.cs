using System;
using System.Collections.Generic;
using Bentley.Structural.PropertyCatalog.Client.ServiceContract;
namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// SpcLocalConvention object
    /// </summary>
    public class SpcLocalConvention
    {
        private string _strID;
        private string _strDisplayName;
        private string _strDescription;
        /// <summary>
        /// While set and a receiver is attached, the first read of ID, Description, DisplayName,
        /// the indexer or Contains loads the data from the server.
        /// </summary>
        private bool _bNeedUpdateFromServer;
        
        SpcCatalogManager _catalogManager;
        private Dictionary<string, SpcLocalConventionDef> _conventionDefs;

        /// <summary>
        /// Delegate used to update object from server
        /// </summary>
        /// <param name="strIDref">ID of the LocalConvention to be updated</param>
        /// <returns>data for update</returns>
        internal delegate SCSLocalConventionDefinitions UpdateFromServer(string strIDref);
        /// <summary>
        /// Delegate used to update  object
        /// </summary>
        internal UpdateFromServer LocalConventionReceiver = null;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="catalogManager">the catalog manager</param>
        internal SpcLocalConvention(SpcCatalogManager catalogManager)
        { 
            _catalogManager = catalogManager;
            _strID = Guid.NewGuid().ToString();
            _conventionDefs = new Dictionary<string,SpcLocalConventionDef>();
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="catalogManager">the catalog manager</param>
        /// <param name="strID">LocalConvention ID</param>
        internal SpcLocalConvention(SpcCatalogManager catalogManager, string strID)
        {
            _catalogManager = catalogManager;
            _strID = strID;
            _conventionDefs = new Dictionary<string,SpcLocalConventionDef>();
        }
        /// <summary>
        /// the catalog manager
        /// </summary>
        public SpcCatalogManager CatalogManager { get { return _catalogManager; } }

        /// <summary>
        /// ID of the local convention
        /// </summary>
        public string ID
        {
            get 
            {
                // Reading ID can trigger a server round trip.
                IfReqUpdateFromServer();
                return _strID; 
            }
            set 
            {
                _strID = value;
            }
        }
        /// <summary>
        /// LocalConvention description
        /// </summary>
        public string Description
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
        /// <summary>
        /// Display name
        /// </summary>
        public string DisplayName
        {
            get 
            {
                IfReqUpdateFromServer();
                return _strDisplayName;
            }
            set
            {
                _strDisplayName = value;
            }
        }
        /// <summary>
        /// If it needs update from server
        /// </summary>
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
        /// <summary>
        /// Update from server if necessary
        /// </summary>
        private void IfReqUpdateFromServer()
        {
            // The flag is cleared only after every definition is added; if a server call or an Add
            // throws, the next access retries against whatever was partly added.
            if (_bNeedUpdateFromServer && LocalConventionReceiver != null)
            {
                // The server result is used without a null check, so a null reply throws here.
                SCSLocalConventionDefinitions scsLocalConventionDefinitions = LocalConventionReceiver(_strID);
                _strDescription        = scsLocalConventionDefinitions.Description;
                _strDisplayName        = scsLocalConventionDefinitions.DisplayName;

                foreach (SCSLocalConvention scsLocalConvention in scsLocalConventionDefinitions.InnerCollection.Values)
                {
                    // Each definition takes this convention's ID and is keyed by its subsystem ID.
                    SpcLocalConventionDef localConventionDef = new SpcLocalConventionDef(_catalogManager, _strID, scsLocalConvention.SubSystemID);

                    localConventionDef.DefinitionFile = scsLocalConvention.DefinitionFile;
                    foreach (SCSProperty scsProperty in scsLocalConvention.Properties.InnerCollection.Values)
                    {
                        localConventionDef.Properties.Add(scsProperty.ID, SpcCatalogManager.ConvertServerPropertyToClient(scsProperty, _catalogManager.ClientInfo.UnitSystem));                       
                    }
                    // Subsystem IDs must be unique; a duplicate from the server, or one added
                    // earlier through Add, throws.
                    _conventionDefs.Add(scsLocalConvention.SubSystemID, localConventionDef);
                }
                _bNeedUpdateFromServer = false;       
            }
        }

        /// <summary>
        /// Get local convention definition
        /// </summary>
        /// <param name="strSubSystemID">sub system ID</param>
        /// <returns>the local convention definition</returns>
        public SpcLocalConventionDef this[string strSubSystemID]
        {
            get
            {
                IfReqUpdateFromServer();
                // An unknown subsystem throws KeyNotFoundException; call Contains first.
                return _conventionDefs[strSubSystemID];
            }
        }
        /// <summary>
        /// Add a local convention definition to LocalConvention object
        /// </summary>
        /// <param name="subSystemID">sub system ID</param>
        /// <param name="convetionDef">the local convention definition</param>
        public void Add(string subSystemID, SpcLocalConventionDef convetionDef)
        {
            // Adds without loading from the server first, so a later lazy load that brings the
            // same subsystem ID throws.
            _conventionDefs.Add(subSystemID, convetionDef);
        }
        /// <summary>
        /// If the LocalConvention contains definition that of the sub-system ID
        /// </summary>
        /// <param name="strSbSystemID">sub-system ID</param>
        /// <returns>true/false</returns>
        public bool Contains(string strSbSystemID)
        {
            IfReqUpdateFromServer();
            return _conventionDefs.ContainsKey(strSbSystemID);
        }
    }
    /// <summary>
    /// ConventionDefinitions which is dictionary of SpcLocalConvention
    /// </summary>
    internal class SpcLocalConventionCollection : Dictionary<string, SpcLocalConvention>, ISCTrackable
    {
        private bool _bModified;
        private bool _bLockEvent;

        private SpcCatalogManager _catalogManager;

        public SpcLocalConventionCollection(SpcCatalogManager catalogManager)
        {
            _catalogManager = catalogManager;
            OnModifiedDelegate   = null;
            OnBeforeRemoveDelegate = null;
        }

        public SpcLocalConventionCollection(SpcCatalogManager catalogManager, OnModified callback1, OnBeforeRemove callback2)
        {
            _catalogManager        = catalogManager;
            OnModifiedDelegate     = callback1;
            OnBeforeRemoveDelegate = callback2;
        }
        /// <summary>
        /// Returns null instead of throwing when the name is taken; the name also becomes the
        /// convention ID.
        /// </summary>
        public SpcLocalConvention Add(string name)
        {
            if (ContainsKey(name))
                return null;
            SpcLocalConvention localConvention = new SpcLocalConvention(_catalogManager, name);
            base.Add(name, localConvention);
            return localConvention;
        }
        #region ISCTrackable Members

        public delegate void OnModified(int iOperation, string sID);
        public delegate void OnBeforeRemove();
        OnModified     OnModifiedDelegate;
        OnBeforeRemove OnBeforeRemoveDelegate;

        /// <summary>
        /// The catalog manager
        /// </summary>
        public SpcCatalogManager CatalogManager { get { return _catalogManager; } }
        /// <summary>
        /// If the LocalConvention is modified 
        /// </summary>
        /// <returns>true/false</returns>
        public bool IsModified()
        {
            return _bModified;

        }
        /// <summary>
        /// Set LocalConvention modified or not
        /// </summary>
        /// <param name="Modified">true/false</param>
        public void SetModified(bool Modified)
        {
            // While notifications are locked, the flag still changes but no callback fires.
            if (!_bLockEvent)
            {
                // The callback runs only on a change from modified to unmodified, with operation
                // code 3 and an empty ID.
                if (_bModified && !Modified)
                {
                    if (OnModifiedDelegate != null)
                        OnModifiedDelegate(3, "");
                }
            }
            _bModified = Modified;
        }
        /// <summary>
        /// Lock notification
        /// </summary>
        public void LockAllNotification()
        {
            _bLockEvent = true;
        }
        /// <summary>
        /// unlock notification
        /// </summary>
        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }
        #endregion
    }
}
