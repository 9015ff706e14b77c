/*
 * Connects EC queries to DGN files that are identified by a path rather than by a loaded model.
 * Each constructor stores the path and calls InitHostFile; if that call throws, the partly built
 * connection is disposed before the exception propagates. The second constructor can also take a
 * list of file owners, which CreateDgnFileOwnerList builds from a semicolon-separated location.
 * Dispose releases those owners before the base connection, and GetScope builds a find-instances
 * scope over the stored path and host file.
 */
using Bentley.DgnPlatformNET.FileIO;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence.Query;
using Bentley.Logging;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.Collections;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>DgnPathBasedRepositoryConnection is a class used to connect with Electronic Data (EC) in DgnFiles given by a path</summary>
    public partial class DgnPathBasedRepositoryConnection : DgnRepositoryConnection
        {
        private String m_path;
        private DgnFile m_hostFile;
        private List<DgnFileOwner> m_fileOwners;


        private DgnPathBasedRepositoryConnection(DgnECConnectionOptions connectionOptions, String path) :
            base(connectionOptions)
            {
            m_path = path;
            m_fileOwners = null;

            // ownThrow becomes true only after InitHostFile returns, so the finally block disposes
            // the object only when initialization threw.
            bool ownThrow = false; try { InitHostFile(); ownThrow = true; }
            finally { if (!ownThrow) Dispose(true); }
            }

        private DgnPathBasedRepositoryConnection(RepositoryConnection connection, String path, List<DgnFileOwner> fileOwners) :
            base(connection)
            {
            m_path = path;
            m_fileOwners = fileOwners;

            bool ownThrow = false; try { InitHostFile(); ownThrow = true; }
            finally { if (!ownThrow) Dispose(true); }
            }

        private static List<DgnFileOwner> CreateDgnFileOwnerList(RepositoryConnection connection, String location)
            {
            // For example, "a.dgn;b.dgn" yields two names; a location with no semicolon yields
            // one.
            String[] fileNames = location.Split(';');
            var fileOwnerList = new List<DgnFileOwner>();

            for(int i=0, cnt = fileNames.Length; i<cnt; i++)
                {
                DgnFileOwner owner = DgnECManager.CreateDgnFileOwner(connection, fileNames[i]);
                // Stops at the first name whose owner or DgnFile is null and keeps the owners
                // created before it. For example, with "a;b;c" where b fails, the list holds only
                // a's owner and c is never tried.
                if(null==owner || null==owner.DgnFile)
                    break;

                fileOwnerList.Add(owner);
                }

            // Split always returns at least one name, so an empty list means the first name
            // failed; callers then get null instead of an empty list.
            if (0 == fileOwnerList.Count)
                return null;

            return fileOwnerList;
            }

        /// <summary>Test export rights</summary>
        /// <returns>True if export ok</returns>
        protected override bool HasExportRights() { return false; }

        private void DisposeFileOwners()
            {
            var fileOwners = m_fileOwners;
            if (null != fileOwners)
                {
                foreach (var fileOwner in fileOwners)
                    fileOwner?.Dispose();
                }
            }

        /// <summary>The DgnModel.</summary>
        /// <returns>Null because their is not DgnModel in a path based connection.</returns>
        public override DgnModel DgnModel { get { return null; } }
        /// <summary>Load models - Not Implemented </summary>
        /// <returns>True</returns>
        public override bool LoadModels() { return true; }

        public override FindInstancesScope GetScope(DgnECHostType hostType)
            {
            // An Unknown host type is widened to All before the scope options are built.
            if (hostType == DgnECHostType.Unknown)
                hostType = DgnECHostType.All;
            FindInstancesScopeOption scopeOption = SetupFindInstancesScopeOption(hostType);
            // Marks the scope's ids as path-based.
            scopeOption.HasPathBasedId = true;
            return FindInstancesScope.CreateScope(m_path, scopeOption, m_hostFile, true);
            }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            if (disposing)
                {
                // The finally block runs base.Dispose(true) even if disposing an owner throws.
                try { DisposeFileOwners(); }
                finally { base.Dispose(true); }
                }
            else
                base.Dispose(false);
            }
        }
    }
