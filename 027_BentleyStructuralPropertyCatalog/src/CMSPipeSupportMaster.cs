/*
 * Holds a pipe support master whose details are fetched from a server only when first needed, plus
 * a keyed collection of such masters. Most getters call IfReqUpdateFromServer. When
 * NeedUpdateFromServer is set and PipeSupportMasterReceiver is assigned, it calls the receiver
 * once and copies the display name, description, default template, published and cold-formed flags
 * and properties into the fields. It then clears the flag. ID, CatalogManager, IsPublished,
 * IsColdFormed and the local pipe support and template lists never trigger that load. The
 * collection creates masters by ID and reports modification changes through an optional callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using Bentley.Structural.PropertyCatalog.Client.ServiceContract;
using System.Reflection.Emit;
using Bentley.Structural.PropertyCatalog.Calc;

namespace Bentley.Structural.PropertyCatalog.Client
{
    public class CMSPipeSupportMaster
    {
        private string _strID;
        private string _strDisplayName;
        private string _strDescription;
        private string _strDefaultTemplateID;
        /// <summary>
        /// Set either by the Parent setter or by the receiver through the ref argument during a
        /// server load.
        /// </summary>
        private CMSPipeSupportMaster _parentPipeSupportMaster;
        private SpcPropertyDictionary _properties;
        /// <summary>
        /// While true, the next getter that calls IfReqUpdateFromServer pulls data from the server
        /// and resets this to false.
        /// </summary>
        private bool _bNeedUpdateFromServer;
        private bool _isPublished;
        private bool _isColdFormed;
        private SpcCatalogManager _catalogManager;
        private List<string> _pipeSupportTemplateIDList = new List<string>();
        /// <summary>
        /// Kept only in memory; no server load touches this list.
        /// </summary>
        private List<CMSPipeSupport> _PrismaticPipeSupports = new List<CMSPipeSupport>();

        /// <summary>
        /// Must be assigned before setting NeedUpdateFromServer, or IfReqUpdateFromServer does
        /// nothing and the cached fields stay as they are.
        /// </summary>
        internal UpdateFromServer PipeSupportMasterReceiver = null;

        /// <summary>
        /// The ref parameter lets the receiver write the parent master straight into
        /// _parentPipeSupportMaster.
        /// </summary>
        internal delegate CMSSPipeSupportMaster UpdateFromServer(string strID, ref CMSPipeSupportMaster parentPipeSupportMaster);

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
        /// Only the ID is set here; every other field stays at its default until a setter runs or a
        /// server load fills it.
        /// </summary>
        internal CMSPipeSupportMaster(SpcCatalogManager catalogManager, string strID)
        {
            _catalogManager = catalogManager;
            _properties = new SpcPropertyDictionary(_catalogManager);
            _strID = strID;
        }

        /// <summary>
        /// Returns false and leaves the list unchanged when an equal item (by Equals) is already
        /// present.
        /// </summary>
        public bool AddNewPrismaticPipeSupport(string tmpName, CMSPipeSupport pipeSupport)
        {
            if (!_PrismaticPipeSupports.Contains(pipeSupport))
            {
                _PrismaticPipeSupports.Add(pipeSupport);
                return true;
            }
            return false;
        }

        public bool EditPrismaticPipeSupport(string tmpName, CMSPipeSupport oldPipeSupport, CMSPipeSupport newPipeSupport)
        {
            if (_PrismaticPipeSupports.Contains(oldPipeSupport))
            {
                // IndexOf finds the first equal item, so only that occurrence is replaced; other
                // duplicates stay.
                _PrismaticPipeSupports[_PrismaticPipeSupports.IndexOf(oldPipeSupport)] = newPipeSupport;
                return true;
            }
            return false;
        }

        public void AddTemplateID(string strTemplateID)
        {
            // The == comparison is ordinal and case-sensitive, so "A" and "a" are kept as two IDs.
            IEnumerable<string> tmp = _pipeSupportTemplateIDList.Where(s => s == strTemplateID);
            if (tmp.Count() == 0)
            {
                _pipeSupportTemplateIDList.Add(strTemplateID);
            }
        }

        /// <summary>
        /// Returns the live list, so callers can change it without going through
        /// AddNewPrismaticPipeSupport.
        /// </summary>
        public List<CMSPipeSupport> PrismaticPipeSupports
        {
            get
            {
                return this._PrismaticPipeSupports;
            }
        }

        /// <summary>
        /// Matches this master's own ID or its direct parent's ID only; a grandparent's ID returns
        /// false.
        /// </summary>
        public bool IsOfPipeSupportMasterType(string pipeSupportMasterID)
        {
            if (this.ID == pipeSupportMasterID)
            {
                return true;
            }
            // Reading Parent can trigger a server load first.
            if ((this.Parent != null) && (this.Parent.ID == pipeSupportMasterID))
            {
                return true;
            }
            return false;
        }

        public SpcCatalogManager CatalogManager
        {
            get
            {
                return _catalogManager;
            }
        }

        public string ID
        {
            get
            {
                return this._strID;
            }
        }

        public string DisplayName
        {
            get
            {
                IfReqUpdateFromServer();
                return this._strDisplayName;
            }
            set
            {
                this._strDisplayName = value;
            }
        }

        public string Description
        {
            get
            {
                IfReqUpdateFromServer();
                return this._strDescription;
            }
            set
            {
                this._strDescription = value;
            }
        }

        public string DefaultTemplateID
        {
            get
            {
                IfReqUpdateFromServer();
                return this._strDefaultTemplateID;
            }
            set
            {
                this._strDefaultTemplateID = value;
            }
        }

        public CMSPipeSupportMaster Parent
        {
            get
            {
                IfReqUpdateFromServer();
                return this._parentPipeSupportMaster;
            }
            set
            {
                this._parentPipeSupportMaster = value;
            }
        }

        public SpcPropertyDictionary Properties
        {
            get
            {
                IfReqUpdateFromServer();
                return this._properties;
            }
        }

        public SpcProperty this[string propName]
        {
            get
            {
                IfReqUpdateFromServer();
                return this._properties[propName];
            }
        }

        /// <summary>
        /// Reads the cached flag directly; it holds a server value only after some other getter has
        /// triggered the load.
        /// </summary>
        public bool IsPublished
        {
            get
            {
                return _isPublished;
            }
        }

        public bool IsColdFormed
        {
            get
            {
                return _isColdFormed;
            }
        }

        public override string ToString()
        {
            return this._strID;
        }

        private void IfReqUpdateFromServer()
        {
            // Both conditions are needed; with no receiver, the flag stays set and the fields keep
            // their local values.
            if ((_bNeedUpdateFromServer) && (PipeSupportMasterReceiver != null))
            {
                CMSSPipeSupportMaster serverPipeSupportMaster = PipeSupportMasterReceiver(_strID, ref _parentPipeSupportMaster);
                this._strDisplayName = serverPipeSupportMaster.DisplayName;
                this._strDescription = serverPipeSupportMaster.Description;
                this._strDefaultTemplateID = serverPipeSupportMaster.DefaultTemplate;
                this._isPublished = serverPipeSupportMaster.IsPublished;
                this._isColdFormed = serverPipeSupportMaster.IsColdFormed;
                // Each server property is converted into the client's current unit system before
                // it is added.
                foreach (SCSProperty prop in serverPipeSupportMaster.Properties.InnerCollection.Values)
                {
                    this._properties.AddProperty(null, SpcCatalogManager.ConvertServerPropertyToClient(prop, _catalogManager.ClientInfo.UnitSystem), _catalogManager.ClientInfo.UnitSystem);
                }
                // Cleared only after all fields are copied, so an exception in the receiver or
                // conversion leaves the load pending for the next getter.
                this._bNeedUpdateFromServer = false;
            }
        }
    }

    /// <summary>
    /// Dictionary of masters keyed by ID, with a modified flag and optional notification callbacks.
    /// </summary>
    internal class CMSPipeSupportMasterCollection : Dictionary<string, CMSPipeSupportMaster>, ISCTrackable
    {
        private bool _bModified;
        private bool _bLockEvent;
        private SpcCatalogManager _catalogManager;

        private OnModified OnModifiedDelegate;
        private OnBeforeRemove OnBeforeRemoveDelegate;

        public delegate void OnBeforeRemove();
        public delegate void OnModified(int iOperation, string sID);

        public CMSPipeSupportMasterCollection(SpcCatalogManager catalogManager)
        {
            this._catalogManager = catalogManager;
            this.OnModifiedDelegate = null;
            this.OnBeforeRemoveDelegate = null;
        }

        public CMSPipeSupportMasterCollection(SpcCatalogManager catalogManager, OnModified callback1, OnBeforeRemove callback2)
        {
            this._catalogManager = catalogManager;
            this.OnModifiedDelegate = callback1;
            this.OnBeforeRemoveDelegate = callback2;
        }

        public bool IsModified()
        {
            return (_bModified);
        }

        public void SetModified(bool Modified)
        {
            // Fires only when the flag goes from true to false while notifications are unlocked,
            // passing operation 3 and an empty ID; other transitions just store the value.
            if ((_bLockEvent == false) && (_bModified == true) && (Modified == false))
            {
                if (OnModifiedDelegate != null)
                {
                    OnModifiedDelegate(3, string.Empty);
                }
            }
            _bModified = Modified;
        }

        /// <summary>
        /// While locked, SetModified still updates the flag but never calls OnModifiedDelegate.
        /// </summary>
        public void LockAllNotification()
        {
            _bLockEvent = true;
        }

        public void UnLockAllNotification()
        {
            _bLockEvent = false;
        }

        /// <summary>
        /// Returns null instead of throwing when the ID already exists, and the existing entry is
        /// kept.
        /// </summary>
        public CMSPipeSupportMaster Add(string strID, string strDisplayName)
        {
            if (this.ContainsKey(strID))
            {
                return null;
            }

            CMSPipeSupportMaster pipeSupportMaster = new CMSPipeSupportMaster(_catalogManager, strID);
            // Goes through the DisplayName setter, which stores the value without contacting the
            // server.
            pipeSupportMaster.DisplayName = strDisplayName;
            base.Add(strID, pipeSupportMaster);
            return (pipeSupportMaster);
        }

        public SpcCatalogManager CatalogManager
        {
            get
            {
                return (_catalogManager);
            }
        }
    }
}
