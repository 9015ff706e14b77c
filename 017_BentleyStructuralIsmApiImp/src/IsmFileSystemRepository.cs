/*
 * Keeps an ISM EC repository as a directory on disk, reached through the EC repository connection
 * and persistence services under one fixed provider id. Creating a repository fills the Location
 * of the first creation class with Path, creates the store, opens a connection, imports the ISM
 * schema and then resolves ConnectionSchema. Opening uses the same connection setup and schema
 * lookup. Commits and schema import both need RepositoryConnection, so create or open must run
 * first.
 */
using Bentley.Collections;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.FileSystemResource;
using Bentley.ECSystem.Session;
using System.IO;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmFileSystemRepository : IsmEcRepository
    {

        public IsmFileSystemRepository(string directoryPath)
          : base(directoryPath)
        {
        }

        public override bool Exists
        {
            get
            {
                // True whenever the directory exists, whether or not it holds a repository.
                return Directory.Exists(Path);
            }
        }


        protected override string ProviderId
        {
            get
            {
                return "Bentley.FsrECPlugin";
            }
        }

        protected override void InternalCreateRepository(ECSession session, bool protect)
        {
            Bentley.ECSystem.Repository.RepositoryConnectionService service = Bentley.ECSystem.Repository.RepositoryConnectionServiceFactory.GetService();
            var creationProperties = service.GetCreationProperties(session, ProviderId, null);
            var creationPropertiesArray = new Bentley.ECObjects.Schema.IECClass[creationProperties.Count];
            creationProperties.CopyTo(creationPropertiesArray, 0);
    
    
            // Only the first creation class is used, so an empty list from the service makes this
            // index throw.
            Bentley.ECObjects.Instance.IECInstance connectionInfo = creationPropertiesArray[0].CreateInstance();
            connectionInfo["Location"].StringValue = Path;
            service.Create(session, ProviderId, connectionInfo, null);
    
            // The connection must be open before the import below, which uses
            // RepositoryConnection.
            InitializeConnection(session);
    
            //Import the schemas
            var test = IsmSchema.GetSchema();
            var service2 = Bentley.EC.Persistence.PersistenceServiceFactory.GetService();
            service2.ImportSchema(RepositoryConnection, ProviderId, test, null);

            // The schema is read back through the connection after the import.
            ConnectionSchema = LocateSchemaByRepositoryConnection(RepositoryConnection);
        }

        protected override void InternalOpenConnection(ECSession session, bool readOnly = false)
        {
            InitializeConnection(session);
            ConnectionSchema = LocateSchemaByRepositoryConnection(RepositoryConnection);
        }

        private void InitializeConnection(ECSession session)
        {
            // Use a transient working directory per connection while opening, then restore the previous setting.
            bool currentState = WorkingDirectoryManager.UseTransientWorkingDirectoryPerConnection;
            try
            {
                WorkingDirectoryManager.UseTransientWorkingDirectoryPerConnection = true;
                RepositoryConnection = Bentley.ECSystem.Repository.RepositoryConnectionServiceFactory.GetService().Open(
                  session, ProviderId, Path, new Bentley.ECSystem.Repository.ConnectionInfo(), null);
            }
            finally
            {
                // Because this runs in finally, the flag returns to its earlier value even when
                // Open throws.
                WorkingDirectoryManager.UseTransientWorkingDirectoryPerConnection = currentState;
            }
        }

        protected override void InternalCommitChangeSet(ChangeSet changeSet, bool skipPostCommitUpdate, string commitMessage, bool isMajorRevision)
        {
            var service = Bentley.EC.Persistence.PersistenceServiceFactory.GetService();
            IExtendedParameters commitParameters = ExtendedParameters.Create();
            commitParameters["Bentley.FsrECPlugin.DoNotAddInstanceExtendedDataOnCommitAccessor"] = null;
            // Uses the connection set by create or open.
            service.CommitChangeSet(RepositoryConnection, changeSet, commitParameters);
        }

        protected override void InternalDeleteRepository()
        {
            // The recursive delete removes every file and subdirectory, and it throws if the
            // directory is missing.
            Directory.Delete(Path, true);
        }
    }
}
