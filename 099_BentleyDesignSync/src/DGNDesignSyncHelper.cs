/*
 * Opens, password-protects, compacts and closes DGN file repository connections through static
 * helpers. OpenDgnConnectionWithPassword loads the file, unlocks it with the password, opens an EC
 * connection to its default root model, and records the file owner in a static map keyed by
 * connection ID. CloseConnection uses that map to dispose the owner before closing the connection
 * through DesignSyncHelper. Connections opened here should therefore be closed with
 * CloseConnection rather than DesignSyncHelper.Close alone, so the file owner held for the
 * connection is released. The protect and compact methods only validate their arguments and
 * forward to DgnAPiHelper.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using EC = Bentley.ECObjects;
using ECS = Bentley.ECSystem;
using ECO = Bentley.ECObjects.Instance;
using ECS_ARGS = Bentley.EC.Persistence.Query;
using ECP = Bentley.EC.Persistence;
using ECRepo = Bentley.ECSystem.Repository;
using Bentley.DgnECPlugin;
using Bentley.EC.Persistence.Operations;

using DgnAPI = Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET;

using Bentley.Collections;
using Bentley.Logging;
using Bentley.DesignSync.Utilities;

using System.IO;

using From = Microsoft.Win32;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

using Bentley.DesignSync.Interfaces;
using Bentley.DesignSync.DgnAPIHelper;

#endregion

namespace Bentley.DesignSync
{
    public static class DGNDesignSyncHelper
    {
        public const string STORE_CHANGESET_IN_TRANSACTIONLOG = "StoreChangeSetInTransactionLog";

        /// <summary>
        /// Maps a connection ID to the DGN file owner opened for it; filled only by
        /// OpenDgnConnectionWithPassword and read by CloseConnection.
        /// </summary>
        private static Dictionary<string, DgnFileOwner> s_connectionDgnFileOwnerMap;
        /// <summary>
        /// Opens a connection to a password protected DGN file. 
        /// </summary>
        public static RepositoryConnection OpenDgnConnectionWithPassword(ECSession session, ConnectionInfo connectInfo, string location, string password)
        {
            // All three arguments are checked before any file is touched; connectInfo is passed on
            // unchecked.
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            if (string.IsNullOrEmpty(location))
            {
                throw new ArgumentException("Location parameter cannot be empty");
            }
            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentException("Password parameter cannot be empty");
            }

            // The map is created on the first password open, which is why CloseConnection has to
            // handle a null map.
            if (s_connectionDgnFileOwnerMap == null)
            {
                s_connectionDgnFileOwnerMap = new Dictionary<string, DgnFileOwner>();
            }

            DgnDocument document;
            DgnFileStatus status;
            DgnFileOwner fileOwner;

            document = DgnDocument.CreateFromFileName(out status, location, null, -101, DgnDocument.FetchMode.Read, DgnDocument.FetchOptions.Default);
            // The document and file owner are created outside the try block, so an exception from
            // either reaches the caller instead of becoming a null return.
            fileOwner = DgnFile.Create(document, DgnFileOpenMode.ReadWrite);
            try
            {
                RepositoryConnection connection = null;
                // When the password open fails, the connection stays null and null is returned.
                // The file owner is not stored in that case, so it is disposed here.
                if (DgnAPiHelper.OpenConnection(fileOwner.DgnFile, location, password))
                {
                    StatusInt statusInt;
                    // The default model ID of the file selects the root model that the EC
                    // connection is bound to.
                    DgnModel dgnModel = fileOwner.DgnFile.LoadRootModelById(out statusInt, fileOwner.DgnFile.DefaultModelId);
                    IExtendedParameters extendedParameters = ExtendedParameters.Create();

                    // No options are set on the extended parameters before the connection is
                    // opened.
                    connection = DgnECPluginHelper.OpenConnectionToDgnModel(
                            session,
                            dgnModel,
                            connectInfo,
                            extendedParameters);
                    // Dictionary.Add throws if this connection ID is already mapped; that
                    // exception is caught below, logged and turned into a null return.
                    s_connectionDgnFileOwnerMap.Add(connection.ConnectionID, fileOwner);
                }
                else
                {
                    fileOwner.Dispose();
                }
                return connection;
            }
            catch (Exception ex)
            {
                // Any failure inside the try block is logged at debug level and reported as a null
                // connection, the same result the caller gets for a wrong password.
                s_logger.debug("OpenDgnConnectionWithPassword method failed with error: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Protects the dgn with a password.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="password">The password.</param>
        /// <param name="userName">Name of the user.</param>
        public static bool ProtectDgnWithPassword(string location, string password, string userName)
        {
            if (string.IsNullOrEmpty(location))
            {
                throw new ArgumentException("Location parameter cannot be empty");
            }
            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentException("Password parameter cannot be empty");
            }
            if (string.IsNullOrEmpty(userName))
            {
                throw new ArgumentException("userName parameter cannot be empty");
            }

            // Only argument validation happens here; the result is whatever
            // DgnAPiHelper.ProtectDgn reports.
            return DgnAPiHelper.ProtectDgn(location, password, userName);
        }
        /// <summary>
        /// Compacts the DGN.
        /// </summary>
        /// <param name="dgnConnection">The DGN connection.</param>
        public static bool CompactDgn(DgnRepositoryConnection dgnConnection)
        {
            if (dgnConnection == null)
            {
                throw new ArgumentNullException("dgnConnection");
            }
            // Works on the DgnFile behind the connection and returns the helper's success flag.
            return DgnAPiHelper.CompactFile(dgnConnection.DgnFile);
        }
        /// <summary>
        /// Closes the connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public static void CloseConnection(RepositoryConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (s_connectionDgnFileOwnerMap != null)
            {
                // Only connections opened by OpenDgnConnectionWithPassword have an owner in the
                // map; any other connection goes straight to DesignSyncHelper.Close.
                if (s_connectionDgnFileOwnerMap.ContainsKey(connection.ConnectionID))
                {
                    DgnFileOwner fileOwner = s_connectionDgnFileOwnerMap[connection.ConnectionID];
                    // The file owner is disposed before the connection itself is closed.
                    fileOwner.Dispose();
                }
            }
            DesignSyncHelper.Close(connection);
        }
        /// <summary>
        /// Shared by every method in this class; the logger category is the DesignSyncHelper name.
        /// </summary>
        private static ILogger s_logger = ECS.Logging.LoggerManager.CreateLogger("Bentley.DesignSync.DesignSyncHelper");
    }
}
