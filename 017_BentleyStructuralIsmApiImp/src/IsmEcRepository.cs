/*
 * Wraps an EC persistence store holding ISM data behind one open/closed lifecycle, while
 * subclasses supply the store-specific parts: existence check, creation, opening, committing,
 * deleting and the provider id. The public commit, read and query methods open the connection on
 * demand. Commits create a missing store first and otherwise open read-write; reads and queries
 * open read-only. Each create or open makes its own ECSession. A failed attempt closes that
 * session at once, and a successful one keeps it until CloseConnection closes the session taken
 * from RepositoryConnection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.Structural.Ism.ApiImp
{
    public abstract class IsmEcRepository : IDisposable
    {
        /// <summary>
        /// Returns true if the repository exists. It only verifies that the store exists. Doesn’t
        /// verify the ISM schema has been imported.
        /// </summary>
        public abstract bool Exists { get; }

        /// <summary>
        /// Becomes true only after InternalCreateRepository or InternalOpenConnection returns
        /// without throwing, and goes back to false when such a call fails or when CloseConnection
        /// runs.
        /// </summary>
        public bool IsOpen { get; private set; }
        /// <summary>
        /// False after CreateRepository, equal to the argument after OpenConnection;
        /// CloseConnection leaves it unchanged.
        /// </summary>
        public bool IsReadOnly { get; private set; }
        public string Path { get; private set; }
        public RepositoryConnection RepositoryConnection { get; protected set; }
        public IECSchema ConnectionSchema { get; protected set; }

        protected IsmEcRepository(string path)
        {
            Path = path;
        }

        protected abstract string ProviderId { get; }

        /// <summary>
        /// Marks every instance as New in a fresh ChangeSet, and a null sequence yields an empty
        /// one. When relationshipsIncluded is false, it also adds each relationship whose Source is
        /// the instance being visited. A relationship between two listed instances is then added
        /// once, from its source side, and not again from its target.
        /// </summary>
        public static ChangeSet CreateChangeSetFromInstances(IEnumerable<IECInstance> instances, bool relationshipsIncluded)
        {
            var result = new ChangeSet(false);

            if (instances != null)
            {
                foreach (IECInstance instance in instances)
                {
                    result.Add(instance, ChangeSetElementState.New, false);

                    if (!relationshipsIncluded)
                    {
                        IECRelationshipInstanceCollection relationships = instance.GetRelationshipInstances();
                        foreach (var rel in relationships)
                            if (rel.Source == instance) 
                                result.Add(rel, ChangeSetElementState.New, false);
                    }
                }

            }

            return result;
        }

        /// <summary>
        /// Looks the ISM schema up through the persistence service's schema context for this
        /// connection. It raises an error through IsmExceptionHelper when no schema is found, or
        /// when the one found is neither the current nor a historical ISM version.
        /// </summary>
        public static IECSchema LocateSchemaByRepositoryConnection(RepositoryConnection connection)
        {
            IsmExceptionHelper.CheckForNullArgument(connection, "connection");

            string schemaName = IsmSchema.EcSchemaName;
            // Any version the repository holds is located; the checks that follow then reject versions that are
            // neither current nor historical.
            var readVersion = 1;
            var writeVersion = 0;

            var schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(connection);
            IECSchema ecSchema = ECObjects.ECObjects.LocateSchema(schemaName, readVersion, writeVersion, SchemaMatchType.Latest, null, schemaContext);
            if (ecSchema == null)
            {
                string msg = string.Format("ISM EC schema not found in '{0}'", connection.DisplayLabel);
                IsmExceptionHelper.Throw(msg);
            }

            var isCurrentVersion = IsmSchema.IsCurrentVersion(ecSchema);

            var isHistoricalVersion = IsmSchema.IsHistoricalVersion(ecSchema);

            if (!isCurrentVersion && !isHistoricalVersion)
            {
                string msg = string.Format("Unrecognized ISM EC schema version detected in '{0}'", connection.DisplayLabel);
                IsmExceptionHelper.Throw(msg);
            }
            return ecSchema;
        }

        /// <summary>
        /// The ChangeSet built here lives only for this commit; the using block disposes it once
        /// CommitChangeSet returns or throws.
        /// </summary>
        public void CommitInstances(IEnumerable<IECInstance> instances, bool skipPostCommitUpdate, bool relationshipsIncluded,
                                    string commitMessage = null, bool isMajorRevision = false)
        {
            using (ChangeSet changeSet = CreateChangeSetFromInstances(instances, relationshipsIncluded))
            {
                CommitChangeSet(changeSet, skipPostCommitUpdate, commitMessage, isMajorRevision);
            }
        }

        /// <summary>
        /// Gets the store ready before handing off. A missing store is created, which also leaves
        /// it open. An existing closed store is opened with write access. A connection that is
        /// already open is used as it is.
        /// </summary>
        public void CommitChangeSet(ChangeSet changeSet, bool skipPostCommitUpdate, string commitMessage = null, bool isMajorRevision = false)
        {
            IsmExceptionHelper.CheckForNullArgument(changeSet, "changeSet");

            if (!Exists) 
                CreateRepository(true);

            if (!IsOpen)
                OpenConnection(false);

            InternalCommitChangeSet(changeSet, skipPostCommitUpdate, commitMessage, isMajorRevision);
        }

        protected abstract void InternalCommitChangeSet(ChangeSet changeSet, bool skipPostCommitUpdate, string commitMessage, bool isMajorRevision);

        /// <summary>
        /// Reports whole milliseconds as seconds with three decimals, so 1234 ms is written to the
        /// trace as "1.234".
        /// </summary>
        private static void StopAndTraceTimer(Stopwatch timer, string taskDescription)
        { 
            timer.Stop();
            string message = string.Format("Task '{0}' took {1} seconds.", taskDescription, (timer.ElapsedMilliseconds / 1000.0).ToString("0.000"));
            Trace.WriteLine(message);
        }

        /// <summary>
        /// Fails if the store already exists or this object is already open. The new session stays
        /// open after success so that CloseConnection can close it later.
        /// </summary>
        public void CreateRepository(bool protect = true)
        {
            if (Exists)
            {
                IsmExceptionHelper.Throw(string.Format("'{0}' already exists", Path));
            }
            if (IsOpen)
            {
                IsmExceptionHelper.Throw(string.Format("'{0}' is already open", Path));
            }

            ECSession session = SessionManager.CreateSession();
            try
            {
                InternalCreateRepository(session, protect);
                IsReadOnly = false;
                IsOpen = true;
            }
            catch
            {
                IsOpen = false;
                InternalCloseConnection();
                ConnectionSchema = null;
                SessionManager.CloseSession(session);
                throw;
            }
        }

        protected abstract void InternalOpenConnection(ECSession session, bool readOnly);
        protected abstract void InternalCreateRepository(ECSession session, bool protect);

        /// <summary>
        /// Same guard and rollback pattern as CreateRepository, except that the store must already
        /// exist and the caller picks read-only or read-write access.
        /// </summary>
        public void OpenConnection(bool readOnly)
        {
            if (IsOpen)
            {
                IsmExceptionHelper.Throw(string.Format("'{0}' is already open", Path));
            }

            if (!Exists)
            {
                IsmExceptionHelper.Throw(string.Format("'{0}' does not exist", Path));
            }

            ECSession session = SessionManager.CreateSession();

            try
            {
                InternalOpenConnection(session, readOnly);
                IsReadOnly = readOnly;
                IsOpen = true;
            }
            catch
            {
                IsOpen = false;
                InternalCloseConnection();
                ConnectionSchema = null;
                SessionManager.CloseSession(session);
                throw;
            }
        }

        /// <summary>
        /// Opens read-only when needed and asks IsmSchema for one query set for the requested ISM
        /// types against the connection's schema. The results are converted to the current schema
        /// when the stored one is historical.
        /// </summary>
        public List<IECInstance> Read(IEnumerable<string> ismTypeNames, bool includeRelationships)
        {
            if (!IsOpen)
                OpenConnection(true);

            List<ECQuery> queries = IsmSchema.GetIsmObjectECQueries(ismTypeNames, ConnectionSchema);
            var result = RunQueries(queries, true);

            if (includeRelationships)
            {
                // Relationships are gathered into a separate list and appended after the loop,
                // because adding to result while enumerating it would throw. Keeping only those
                // whose Source is the instance avoids adding a relationship twice when both of its
                // ends were read.
                var relationships = new List<IECRelationshipInstance>();
                foreach (var instance in result)
                {
                    var instanceRelationships = instance.GetRelationshipInstances().Where(rel => rel.Source == instance);
                    relationships.AddRange(instanceRelationships);
                }
                result.AddRange(relationships.Cast<IECInstance>());
            }
            return result;
        }

        public List<IECInstance> RunQueries(IEnumerable<ECQuery> queries, bool doConvert)
        {
            IsmExceptionHelper.CheckForNullArgument(queries, "queries");

            if (!IsOpen)
                OpenConnection(true);

            return InternalRunQueries(queries, doConvert);
        }

        /// <summary>
        /// Closing an already closed repository only writes a trace line. The session is read from
        /// RepositoryConnection before InternalCloseConnection runs and before the property is
        /// cleared, because it can no longer be reached afterward.
        /// </summary>
        public void CloseConnection()
        {
            if (!IsOpen)
            {
                Trace.WriteLine("Close() called for closed repository");
                return;
            }

            var session = RepositoryConnection.Session;
            InternalCloseConnection();
            SessionManager.CloseSession(session);
            RepositoryConnection = null;
            IsOpen = false;
        }

        protected virtual void InternalCloseConnection()
        {
            if (RepositoryConnection != null)
                RepositoryConnectionServiceFactory.GetService().Close(RepositoryConnection, null);
        }

        /// <summary>
        /// Conversion happens only when doConvert is set and the connection's schema is a
        /// historical ISM version; otherwise the query results come back as read.
        /// </summary>
        protected virtual List<IECInstance> InternalRunQueries(IEnumerable<ECQuery> queries, bool doConvert)
        {
            List<IECInstance> result = IsmUtilities.RunQueries(RepositoryConnection, queries);
            if (doConvert && IsmSchema.IsHistoricalVersion(ConnectionSchema))
            {
                var converted = IsmUtilities.ConvertToCurrentSchema(result);
                result = converted;
            }
            return result; 
        }

        /// <summary>
        /// A missing store only writes a trace line. An open connection is closed before the
        /// subclass deletes the store.
        /// </summary>
        public void DeleteRepository()
        {
            if (!Exists)
            {
                Trace.WriteLine("Delete() called for not existing repository");
                return;
            }

            if (IsOpen)
                CloseConnection();

            InternalDeleteRepository();
        }

        protected abstract void InternalDeleteRepository();


        /// <summary>
        /// Disposing only closes an open connection; the store itself is left in place.
        /// </summary>
        public void Dispose()
        {
            if (IsOpen)
                CloseConnection();
        }

        /// <summary>
        /// Unlike Read or RunQueries, this never opens a connection. It raises an internal error
        /// when the repository is closed, or when write access is requested on a read-only
        /// connection.
        /// </summary>
        public void VerifyConnectionOpen(bool requireWritePermission = false)
        {
            if (!IsOpen)
            {
                IsmExceptionHelper.ThrowInternalError(string.Format("'{0}' is not opened", Path));
            }

            if (requireWritePermission && IsReadOnly)
            {
                IsmExceptionHelper.ThrowInternalError(string.Format("'{0}' is read-only", Path));
            }
        }
    }
}
