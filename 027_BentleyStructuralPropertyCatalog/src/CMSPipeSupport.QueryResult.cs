/*
 * Keeps pipe support types in a dictionary keyed by name, with a modified flag whose clearing can
 * notify a callback, and wraps a server-side query whose results are fetched row by row on demand.
 * The query result asks the service proxy for one row per index and picks the matching type from
 * the type collection. That type builds the parametric pipe support, which is then cached in an
 * array. SetCount must run before indexing because it allocates that cache. Close and Dispose
 * release the server query only when the query succeeded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Bentley.Structural.PropertyCatalog.Client;
using Bentley.Structural.PropertyCatalog.Client.ServiceContract;
using Bentley.Structural.PropertyCatalog.Calc;
using System.IO.Compression;

namespace Bentley.Structural.PropertyCatalog.Client
{
    internal class CMSPipeSupportTypeCollection : Dictionary<string, CMSPipeSupportType>, ISCTrackable
    {
        private SpcCatalogManager _catalogManager;

        public delegate void OnModified(int iOperation, string sID);
        private OnModified OnModifiedDelegate = null;

        public delegate void OnBeforeRemove();
        private OnBeforeRemove OnBeforeRemoveDelegate = null;

        private bool _bModified = false;
        private bool _bLockEvent = false;

        private CMSPipeSupportTemplateCollection _templates;
        private SpcTablePropertyTypeCollection _tblPropertyTypeList;
        private SpcMaterialTypeCollection _materialTypeList;

        public CMSPipeSupportTypeCollection(SpcCatalogManager catalogManager, CMSPipeSupportTemplateCollection templates, SpcMaterialTypeCollection materialTypeList, SpcTablePropertyTypeCollection tblPropertyTypeList, OnModified callback1, OnBeforeRemove callback2)
        {
            _catalogManager = catalogManager;
            _templates = templates;
            _tblPropertyTypeList = tblPropertyTypeList;
            _materialTypeList = materialTypeList;

            OnModifiedDelegate = callback1;
            OnBeforeRemoveDelegate = callback2;
        }

        /// <summary>
        /// Returns null without changing the collection when the name is already present; otherwise
        /// builds the type from the template looked up by templateID and stores it under the name.
        /// </summary>
        public CMSPipeSupportType Add(string name, string templateID, string materialType)
        {
            CMSPipeSupportType type = null;
            if (ContainsKey(name))
                return null;

            type = new CMSPipeSupportType(_catalogManager, name, _templates[templateID], _tblPropertyTypeList);
            Add(name, type);

            return type;
        }

        public bool IsModified()
        { return _bModified; }

        public void SetModified(bool Modified)
        {
            // The callback fires, with operation 3 and an empty id, only when the flag goes from
            // modified to unmodified and notifications are unlocked. For example,
            // SetModified(false) after SetModified(true) notifies, while SetModified(true) never
            // does.
            if (_bLockEvent == false && _bModified && !Modified && OnModifiedDelegate != null)
                OnModifiedDelegate(3, "");

            _bModified = Modified;
        }

        /// <summary>
        /// While locked, SetModified still updates the flag but suppresses the callback.
        /// </summary>
        public void LockAllNotification()
        { _bLockEvent = true; }

        public void UnLockAllNotification()
        { _bLockEvent = false; }

        public SpcCatalogManager CatalogManager
        {
            get { return _catalogManager; }
        }

    }

    public sealed class CMSPipeSupportQueryResult : IDisposable
    {
        public bool Success
        {
            get { return _bSuccess; }
        }

        public int Count
        {
            get { return _count; }
        }

        internal CMSPipeSupportQueryResult()
        {
            _count = 0;
            _bSuccess = false;
        }

        internal void SetCount(int count)
        {
            _count = count;
            // Allocates one empty cache slot per row, replacing any earlier cache.
            pipeSupports = new CMSPipeSupport[_count];
        }

        public CMSPipeSupport this[int index]
        {
            get
            {
                CMSPipeSupport retValue = null;

                // With a count of 0 every non-negative index returns null.
                if (index >= _count)
                    return retValue;
                
                // A row is fetched only when its slot is empty and both the proxy and the type
                // collection are set; otherwise the cached slot is returned, which may still be
                // null.
                if (pipeSupports[index] == null && _proxy != null && _PipeSupportTypes != null)
                {
                    DataTable measureData = _proxy.GetQueryData(_queryID, index);
                    if (measureData != null)
                    {
                        CMSPipeSupportType type = null;
                        // Mixed-type results name their type in the first row's SECTION_TYPE
                        // column, while single-table results all use the fixed _PipeSupportTypeID.
                        if (!_SingleTableQueryResult)
                            _PipeSupportTypes.TryGetValue(measureData.Rows[0]["SECTION_TYPE"].ToString(), out type);
                        else
                            _PipeSupportTypes.TryGetValue(_PipeSupportTypeID, out type);

                        // When no type matches, nothing is cached, so the next access to this
                        // index queries the server again.
                        if (type != null)
                        {
                            retValue = type.CreateParametricPipeSupport(measureData.Rows[0]);
                            pipeSupports[index] = retValue;
                        }
                    }
                }
                else
                    retValue = pipeSupports[index];

                return retValue;
            }
        }

        public void Close()
        {
            // An unsuccessful query leaves nothing on the server to release.
            if (_bSuccess)
                _proxy.ReleaseQuery(_queryID);
        }


        public void Dispose()
        {
            Close();
        }

        internal bool _bSuccess;
        private int _count;
        internal string _types;
        internal string _conditions;
        internal string _sortOrder;
        internal CMSPipeSupportTypeCollection _PipeSupportTypes;
        internal string _queryID;
        internal DataTable _table;
        internal Bentley.Structural.PropertyCatalog.Client.ServiceContract.SpcServerContractClient _proxy;
        internal CMSPipeSupport[] pipeSupports;
        internal string _PipeSupportTypeID = string.Empty;
        internal bool _SingleTableQueryResult = false;
    }
}
