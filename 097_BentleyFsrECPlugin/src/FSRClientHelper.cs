using System;
using System.IO;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.FileSystemResource;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Operations;
using Bentley.Exceptions;

namespace Bentley.FsrECPlugin
    {
    /// <summary>
    /// Contains helper methods for an ECFileStore Repository client.
    /// </summary>
    public class FSRClientHelper
        {
        public static readonly string FSRPluginId = "Bentley.FsrECPlugin";

        private static readonly string       Location      = "Location";
        
        // Initialized in either the default constructor or a constructor taking in a schema.
        private IECSchema    m_ecmSchema;
        private IECClass     m_projectClass;
        private IECClass     m_folderClass;
        private IECClass     m_documentClass;
        //For now, 1-1 because we'll never have more than one folder associated with a file.
        private IECRelationshipClass    m_documentParentClass;
        private IECRelationshipClass    m_folderParentClass;

        private void CommonConstructor (IECSchema schema,
                                        IECClass            projectClass,
                                        IECClass            folderClass,
                                        IECClass            documentClass,
                                        IECRelationshipClass documentParentClass,
                                        IECRelationshipClass folderParentClass
                                        )
            {
            m_ecmSchema = schema;
            m_projectClass = projectClass;
            m_folderClass = folderClass;
            m_documentClass = documentClass;
            m_documentParentClass = documentParentClass;
            m_folderParentClass = folderParentClass;
            }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public FSRClientHelper ()
            {
            IECSchema schema = FSRSchema.GetBentleyEcmSchema();

            CommonConstructor(schema,
                              schema["Project"],
                              schema["Folder"],
                              schema["Document"],
                              (IECRelationshipClass)schema["DocumentParent"],
                              (IECRelationshipClass)schema["FolderParent"]
                              );
            }
        
        public FSRClientHelper (IECSchema schema,
                                        IECClass            projectClass,
                                        IECClass            folderClass,
                                        IECClass            documentClass,
                                        IECRelationshipClass documentParentClass,
                                        IECRelationshipClass folderParentClass)
            {
            CommonConstructor(schema,
                              projectClass,
                              folderClass,
                              documentClass,
                              documentParentClass,
                              folderParentClass
                              );
            }

        /// <summary>
        /// The schema containing the definitions of the classes returned/processed by the methods of this class.
        /// </summary>
        public IECSchema BentleyEcmECSchema
            {
            get { return m_ecmSchema; }
            set { m_ecmSchema = value; }
            }

        /// <summary>
        /// Root class for projects.
        /// Equivalent to calling BentleyEcmECSchema["Project"]
        /// </summary>
        public IECClass ProjectClass
            {
            get { return m_projectClass; }
            set { m_projectClass = value; }
            }

        /// <summary>
        /// Root class for folders.
        /// Equivalent to calling BentleyEcmECSchema["Folder"]
        /// </summary>
        public IECClass FolderClass
            {
            get { return m_folderClass; }
            set { m_folderClass = value; }
            }

        /// <summary>
        /// Root class for documents.
        /// Equivalent to calling BentleyEcmECSchema["Document"]
        /// </summary>
        public IECClass DocumentClass
            {
            get { return m_documentClass; }
            set { m_documentClass = value; }
            }

        /// <summary>
        /// Root relationship class for documents.
        /// Equivalent to casting BentleyEcmECSchema["DocumentParent"].
        /// </summary>
        public IECRelationshipClass DocumentParentClass
            {
            get { return m_documentParentClass; }
            set { m_documentParentClass = value; } 
            }

        /// <summary>
        /// Root relationship class for folders.
        /// Equivalent to casting BentleyEcmECSchema["FolderParent"].
        /// </summary>
        public IECRelationshipClass FolderParentClass
            {
            get { return m_folderParentClass; }
            set { m_folderParentClass = value; }
            }

        /// <summary>
        /// Create a new repository in the physical location given.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown if session or repositoryLocation are null.</exception>
        /// <returns>The identifier of the created repository.</returns>
        public RepositoryIdentifier CreateRepositoryInExistingFolder (ECSession session, string repositoryLocation)
            {
            if (null == session)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
                }

            if (null == repositoryLocation)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryLocation"));
                }

            RepositoryConnectionService repositoryConnectionService = RepositoryConnectionServiceFactory.GetService();
            ICollection<IECClass> creationPropertiesClasses = repositoryConnectionService.GetCreationProperties(session, FSRPluginId, (IExtendedParameters)null);

            // Exactly one creation-properties class is expected, and any other count throws.
            if (creationPropertiesClasses == null || creationPropertiesClasses.Count != 1)
                {
                throw ThrowingPolicy.Apply(new ProgrammerException("The FSRepositoryProvider should always return one and only one ECClass from GetCreationProperties."));
                }

            IECClass creationPropertiesClass = null;
            foreach (IECClass ecClass in creationPropertiesClasses)
                creationPropertiesClass = ecClass;
            IECInstance instance = creationPropertiesClass.CreateInstance();
            instance.SetAsString(Location, repositoryLocation);

            // Instantiate and return the FSR.
            RepositoryIdentifier identifier = repositoryConnectionService.Create(session, FSRPluginId, instance, null);

            return identifier;
            }

        /// <summary>
        /// Modifies a path that the user supplied into a managed file store.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown if session or repositoryLocation are null.</exception>
        /// <returns>The identifier of the modified repository.</returns>
        public RepositoryIdentifier ConvertToFileSystemRepository (ECSession session, string repositoryLocation)
            {
            if (null == session)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
                }

            if (null == repositoryLocation)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryLocation"));
                }

            RepositoryIdentifier repositoryIdentifier = CreateRepositoryInExistingFolder(session, repositoryLocation);
            // The new repository is created first, and then everything already in its folder is
            // given a record.
            return ConvertExistingContentsToManagedContent(session, repositoryIdentifier);;
            }
        /// <summary>
        /// Scans a physical location and converts any existing physical folders and files to Folder and Document instances, respectively, then saves the instances.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown if session or repositoryIdentifier are null.</exception>
        public RepositoryIdentifier ConvertExistingContentsToManagedContent (ECSession session, RepositoryIdentifier repositoryIdentifier)
            {
            if (null == session)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
                }

            if (null == repositoryIdentifier)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryIdentifier"));
                }
            
            string              repositoryLocation              = repositoryIdentifier.Location;
            RepositoryConnectionService repositoryConnectionService     = RepositoryConnectionServiceFactory.GetService();
            RepositoryConnection        connection                      = repositoryConnectionService.Open(session, repositoryIdentifier, null, null);
            try
                {
                PersistenceService persistenceService = PersistenceServiceFactory.GetService();

                // The schema is imported only when the repository has no matching version of it,
                // which keeps repeat runs from importing it again.
                if (null == persistenceService.SupportsSchema(connection, FSRPluginId, m_ecmSchema.Name, 0, 0, SchemaMatchType.Latest))
                    {
                    persistenceService.ImportSchema(connection, FSRPluginId, m_ecmSchema, null);
                    }

                // Scan the instances in the location given by the caller.
                ECInstanceList newFolders = new ECInstanceList();
                ECInstanceList newDocuments = new ECInstanceList();

                // Folders are committed before documents, so every parent folder exists before the
                // document records that point to it.
                GatherFolderAndDocumentInstances(repositoryLocation, ref newFolders, ref newDocuments);
                CommitInstances(connection, newFolders);
                CommitInstances(connection, newDocuments);
                }
            finally
                {
                // The connection is closed even when scanning or committing throws.
                repositoryConnectionService.Close(connection, null);
                }

            return repositoryIdentifier;
            }

        /// <summary>
        /// Promotes the folder to a Project.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown if connection or folder are null.</exception>
        public IECInstance UpgradeManagedFolderToProject (RepositoryConnection connection, IECInstance folder)
            {
            if (null == connection)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }

            if (null == folder)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("folder"));
                }

            // verify that the repository is open.
            FSRepositoryProvider fsrProvider = new FSRepositoryProvider();
            ConnectionState state = fsrProvider.GetState(connection, null);
            if (ConnectionState.Open != state)
                {
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier)); 
                }
            
            // The folder's record is converted to a Project record and the cache is written at
            // once. The copy made below is what gets returned to the caller.
            IECInstance project = FSPersistenceProvider.ConvertInstance(connection, folder, ProjectClass);

            InstanceCache instanceCache = InstanceCache.GetInstance(connection);
            instanceCache.Write(); // save before we lose track.

            // Cloning seems to pick up odd things, so copy the instance data instead.
            IECInstance clonedYear = project.ClassDefinition.CreateInstance();
            FSPersistenceProvider.CopyInstanceData ( connection, project, clonedYear,
                                                        ECInstanceHelper.GetAsPropertyAccessors(project.ClassDefinition),
                                                        LoadModifiers.None,
                                                        true,
                                                        null );

            // Send back our API's ECInstance wrapper.
            return clonedYear;
            }

        /// <summary>
        /// Adds the given IECInstance to the collection of extended properties instances.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown if connection are null.</exception>
        /// <returns>The relationship instance between the project and its properties.</returns>
        public IECRelationshipInstance AssociatePropertiesToProject (RepositoryConnection connection, IECInstance project, IECInstance projectProperties)
            {
            if (null == connection)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }
            if (null == project)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("project"));
                }
            if (null == projectProperties)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("projectProperties"));
                }
            // Only the exact class name "Project" passes this check, so instances of derived
            // classes are refused.
            if (false == IsAProject(project))
                {
                throw ThrowingPolicy.Apply(new ArgumentException("project argument must be of Project class"));
                }

            // verify that the repository is open.
            FSRepositoryProvider fsrProvider = new FSRepositoryProvider();
            ConnectionState state = fsrProvider.GetState(connection, null);
            if (ConnectionState.Open != state)
                {
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));
                }

            IECClass extendedPropertiesClass = BentleyEcmECSchema[@"ProjectInformationOfProject"];
            IECRelationshipInstance extendedPropertiesInstance = extendedPropertiesClass.CreateInstance() as IECRelationshipInstance;
            extendedPropertiesInstance.Source = projectProperties;
            extendedPropertiesInstance.Target = project;

            PersistenceService persistenceService = PersistenceServiceFactory.GetService();
            // The property record and its link are committed in one change set, with the
            // properties as the source and the project as the target.
            using (ChangeSet changeSet = new ChangeSet())
                {
                changeSet.Add(projectProperties, ChangeSetElementState.New);
                changeSet.Add(extendedPropertiesInstance, ChangeSetElementState.New);
                persistenceService.CommitChangeSet(connection, changeSet, null);
                }

            return extendedPropertiesInstance;
            }

        /// <summary>
        /// Adds the given IECInstance to the collection of extended properties instances.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown if connection are null.</exception>
        /// <returns>The relationship instance between the document and its properties.</returns>
        public IECRelationshipInstance AssociatePropertiesToDocument (RepositoryConnection connection, IECInstance document, IECInstance documentProperties)
            {
            if (null == connection)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }
            if (null == document)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("document"));
                }
            if (null == documentProperties)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("documentProperties"));
                }
            if (false == IsADocument(document))
                {
                throw ThrowingPolicy.Apply(new ArgumentException("document argument must be of Document class"));
                }

            // verify that the repository is open.
            FSRepositoryProvider fsrProvider = new FSRepositoryProvider();
            ConnectionState state = fsrProvider.GetState(connection, null);
            if (ConnectionState.Open != state)
                {
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));
                }

            IECClass extendedPropertiesClass = BentleyEcmECSchema[@"DocumentInformationOfDocument"];
            IECRelationshipInstance extendedPropertiesInstance = extendedPropertiesClass.CreateInstance() as IECRelationshipInstance;
            extendedPropertiesInstance.Source = documentProperties;
            extendedPropertiesInstance.Target = document;

            PersistenceService persistenceService = PersistenceServiceFactory.GetService();
            // The property record and its link are committed in one change set, with the
            // properties as the source and the document as the target.
            using (ChangeSet changeSet = new ChangeSet())
                {
                changeSet.Add(documentProperties, ChangeSetElementState.New);
                changeSet.Add(extendedPropertiesInstance, ChangeSetElementState.New);
                persistenceService.CommitChangeSet(connection, changeSet, null);
                }

            return extendedPropertiesInstance;
            }
		
		public  bool IsAProject(IECInstance project)
			{
            // Could add more checks here to determine if any ancestor classes are project classes.
            if (((IECNamedValueContainer)project).ClassDefinition.Name == "Project")
                {
                return true;
                }
            return false;
			}

		public  bool IsADocument(IECInstance document)
			{
            // Could add more checks here to determine if any ancestor classes are document classes.
            if (((IECNamedValueContainer)document).ClassDefinition.Name == "Document")
                {
                return true;
                }
            return false;
			}

	    /// <summary>
	    /// Given a physical file, determines whether the file is managed.
	    /// </summary>
        public bool DocumentIsManaged(RepositoryConnection connection, FileInfo fileInfo)
            {
            // The key is the file's path relative to the repository root, and the file must lie
            // under that root.
            string relativePath = GetRelativePath(connection.RepositoryIdentifier.Location, fileInfo);
            // This helper instance is never used.
            FSRClientHelper helper = new FSRClientHelper();

            //  Look up the document instance in the instance cache.
            InstanceCache cache = InstanceCache.GetInstance(connection);
            IECInstance iECInstance = cache.GetInstance(DocumentClass, relativePath);
            if (iECInstance != null)
                {
                return true;
                }
            return false;
            }

		/// <summary>
		/// Copy a folder. This copies all the content within and all the subfolders if "copySubFolders" is selected
        /// If the "copyDocuments" is selected, then all the documents contained in the folder (and the documents in the subfolders if "copySubFolders" is selected) 
        /// will be copied to the new folder destination. 
		/// </summary>
		public  IECInstance CopyManagedFolder (RepositoryConnection connection, IECInstance folder, IECInstance destinationFolder, string newFolderName, bool copyDocuments, bool copySubFolders)
			{
			return CopyManagedFolder(connection, folder, destinationFolder, newFolderName, copyDocuments, copySubFolders, null);
			}

        /// <summary>
        /// Copy a folder. This copies all the content within and all the subfolders if "copySubFolders" is selected
        /// If the "copyDocuments" is selected, then all the documents contained in the folder (and the documents in the subfolders if "copySubFolders" is selected) 
        /// will be copied to the new folder destination. 
        /// </summary>
        /// <param name="connection">The repository connection.</param>
        /// <param name="folder">The folder to copy.</param>
        /// <param name="destinationFolder">The destination folder where will be located the copy (new instance of the folder).</param>
        /// <param name="newFolderName">The name of the new folder.</param>
        /// <param name="copyDocuments">whether we copy documents contained in the folder.</param>
        /// <param name="copySubFolders">whether we copy subfolders components and documents.</param>
        /// <param name="copyFolderCallback">Progress callback handler to broadcast progress of operation.</param>
        /// <returns>The instance of the new folder.</returns>
        public  IECInstance CopyManagedFolder (RepositoryConnection connection, IECInstance folder, IECInstance destinationFolder, string newFolderName, bool copyDocuments, bool copySubFolders, ProgressDelegate copyFolderCallback)
			{
            if (null == connection)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }
            if (null == folder)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("folder"));
                }
            // An empty name also throws ArgumentNullException here, not ArgumentException.
            if (null == newFolderName || "" == newFolderName)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("newFolderName"));
                }

            // destinationFolder can be null if we copy to the root of the repository (like "move" on Windows).
            string destinationFullPath;
            if (null == destinationFolder)
                {
                destinationFullPath = connection.RepositoryIdentifier.Location;
                }
            else
                {
                // Folder InstanceIds are paths relative to the repository root, so joining one to
                // the location gives the folder's physical path.
                destinationFullPath = Path.Combine(connection.RepositoryIdentifier.Location, destinationFolder.InstanceId);
                }

			if (false == Directory.Exists(destinationFullPath))
				{
                throw ThrowingPolicy.Apply(new DirectoryNotFoundException("Destination directory '" + destinationFullPath + "' must exist."));
				}

			// Check whether the new folder is already existing in the destination folder.
            string newFullPath = Path.Combine(destinationFullPath, newFolderName);
			// The copy refuses to merge into an existing folder. The new folder name must be free
			// in the destination.
			if (Directory.Exists(newFullPath))
				{
                throw ThrowingPolicy.Apply(new DirectoryExistsException(newFullPath));
				}

			// Check whether the origin folder exists.
            string sourceFolderFullPath = Path.Combine(connection.RepositoryIdentifier.Location, folder.InstanceId);
			if (false == Directory.Exists(sourceFolderFullPath))
				{
                throw ThrowingPolicy.Apply(new DirectoryNotFoundException("Source folder '" + sourceFolderFullPath + "' does not exist."));
				}

			// Create the main folder passed-in.
			IECInstance resultInstance = CopySingleFolder(connection, sourceFolderFullPath, Path.Combine(destinationFullPath, newFolderName), copyDocuments);

			// Create the sub-folders
            if (copySubFolders)
			    {
                // AllDirectories returns subfolders at every depth, and parents are listed before
                // their children. CopySingleFolder relies on that order, because it looks up the
                // source folder's record, and a copied child becomes managed only once its copied
                // parent has been created.
                string[] subFolders = Directory.GetDirectories(sourceFolderFullPath, "*", SearchOption.AllDirectories);

                // The total counts the main folder plus every nested subfolder at all depths. For
                // example, 3 subfolders give a total of 4, and the callback reports 1 of 4 first
                // and 4 of 4 last.
                int totalNumberSubFolders = subFolders.Length + 1;
                int currentFolderOperation = 1;
                if (null != copyFolderCallback)
                    copyFolderCallback(currentFolderOperation, totalNumberSubFolders); // Report the first step (the main folder).

                foreach (string subFolderStr in subFolders)
				    {
                    string relativePath = GetRelativePath(sourceFolderFullPath, new DirectoryInfo(subFolderStr));
				    // The subfolder's path relative to the source is replayed under the new
				    // folder, which rebuilds the same tree shape.
				    string newSubFolderFullPath = Path.Combine(newFullPath, relativePath);

				    CopySingleFolder(connection, subFolderStr, newSubFolderFullPath, copyDocuments);

                    if (null != copyFolderCallback)
                        copyFolderCallback(++currentFolderOperation, totalNumberSubFolders);
                    }
                }
            else
                {
                if (null != copyFolderCallback)
                    copyFolderCallback(1, 1);
                }

			return resultInstance;
			}

        /// <summary>
        /// Given a folder Id as an ECInstance InstanceId, returns the instance of the folder.
        /// </summary>
		public  IECInstance GetFolderById (RepositoryConnection connection, string folderId)
			{
            InstanceCache instanceCache = InstanceCache.GetInstance(connection);
            // A Project record counts as a folder for parent lookups, so a Project found here can
            // hold children.
            IECInstance instance = instanceCache.Get(this.FolderClass, folderId, false, null);

            if (instance == null)
                {
                instance = instanceCache.Get(this.ProjectClass, folderId, false, null);
                }

            return instance;
            }

		public  IECInstance ConvertFolderToManagedFolder (RepositoryConnection connection, string folderFullPath)
            {
            FSRepositoryProvider fsrProvider = new FSRepositoryProvider();
            ConnectionState state = fsrProvider.GetState(connection, null);
            if (ConnectionState.Open != state)
                {
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier));
                }

            if (false == Directory.Exists (folderFullPath))
                {
                throw ThrowingPolicy.Apply (new DirectoryNotFoundException ("Folder " + folderFullPath + "does not exist."));
                }

            DirectoryInfo selectedFolderDI = new DirectoryInfo (folderFullPath);
            string relativePath = GetRelativePath (connection.RepositoryIdentifier.Location, selectedFolderDI);

            // get parent directory
            // if success, get info for it
            // if failed, we're the root folder

            // convert path to instanceId or get otherwise
            IECInstance parent = null;
                // if we're not at the root directory...
                if (selectedFolderDI.Name != relativePath)
                    {
                    DirectoryInfo parentFolderDI = selectedFolderDI.Parent;
                    string parentFolderPath = GetRelativePath(connection.RepositoryIdentifier.Location, parentFolderDI);
                    parent = GetFolderById(connection, parentFolderPath);
                    // We do not want to create the folder if the parent folder is not already a managed folder.
                    // If the parentFolder is not a managed folder, then the given folder can't be a managed one either if we strictly limit ourselves to use parent/children relationship. 
                    //  If we want to support both parent/children relationship and Schema Relationship, then we should add this "if" under a different switch.
                    // (i.e We can't create a FSR folder inside a Managed one)
                    if (null == parent)
                        {
                        // Nested folders are refused unless their parent already has a Folder or
                        // Project record, so conversion must go from the top of the tree downward.
                        throw ThrowingPolicy.Apply(new ArgumentException("Parent folder of " + relativePath + " is not a managed folder. Thus, it is not allowed to convert this folder to a managed folder."));
                        }
                    }

            IECInstance newFolder = m_folderClass.CreateInstance();

            // The relative path is the key, and the same key is what GetFolderById and
            // DocumentIsManaged later use to find this record.
            newFolder.InstanceId = relativePath;
            //No need to add these as relationship properties, because we'll persist them.
            newFolder.SetAsString("Name", selectedFolderDI.Name);
            NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.SetIn (newFolder, new FolderBackedDescriptor(relativePath));
            
            // only interested in folder-folder relationship here
            if( null != parent )
                newFolder.GetRelationshipInstances().Add ( this.FolderParentClass,
                                                            RelatedInstanceDirection.Backward,
                                                            parent, System.Guid.NewGuid ().ToString ());

            using (ChangeSet changeSet = new ChangeSet())
                {
                changeSet.Add(newFolder, ChangeSetElementState.New);
            
                PersistenceService persistenceService = PersistenceServiceFactory.GetService();
                persistenceService.CommitChangeSet(connection, changeSet, null, WriteModifiers.None, null, null, null);
                }
            // Send back our API's ECInstance wrapper.
            return newFolder;
            }
		
		public ICollection<IECInstance>   GetProjectExtendedProperties (RepositoryConnection connection, IECInstance project)
			{
            IECSchema ecmSchema = BentleyEcmECSchema;

            // form a basic query to find all Manageable properties of the specified Project instance
            ECQuery query = QueryHelper.CreateQuery (ecmSchema, "Project");
            query.WhereClause.Add(new ECInstanceIdExpression ( project.InstanceId ));

            query.SelectClause.SelectAllProperties = true;
            
            // now modify it to join with zero or more ProjectInformations
            QueryRelatedClassSpecifier pits = new QueryRelatedClassSpecifier ( 
                                                BentleyEcmECSchema,
                                                null,
                                                "ProjectInformationOfProject",
                                                RelatedInstanceDirection.Forward,
                                                @"ProjectInformation" );
            pits.IsRelatedPolyMorphic = true;
            pits.IsRelationshipPolyMorphic = true;
            RelatedInstanceSelectCriteria risc = new RelatedInstanceSelectCriteria (pits, true);
            query.SelectClause.SelectedRelatedInstances.Add (risc);

            ICollection<IECInstance> instances = new List<IECInstance>();
            PersistenceService persistenceService = PersistenceServiceFactory.GetService();
            // Each result holds the project together with the property records linked to it, and
            // the source end of each link is a property record.
            using (QueryResults queryResults = persistenceService.ExecuteQuery(connection, query, 10 ))
                {
                foreach (IECInstance instance in queryResults.ElementsInAllPages)
                    {
                    IECRelationshipInstanceCollection relationships = instance.GetRelationshipInstances();
                    if (null != relationships)
                        {
                        foreach (IECRelationshipInstance relationship in relationships)
                            {
                            IECInstance projectInformationInstance = relationship.Source;
                            instances.Add (projectInformationInstance);
                            }
                        }
                    }
                }

            return instances;
            }
		
        /// <summary>
		/// This method copies a single folder.
		/// If the folder was converted from a regular physical folder to a FileStore folder, then it returns the instance of the new folder, null otherwise.
		/// </summary>
		private IECInstance CopySingleFolder (RepositoryConnection connection, string sourceFolderFullPath, string newFolderFullPath, bool copyDocuments)
			{
			// Create the folder physically. 
			Directory.CreateDirectory(newFolderFullPath);

			// Then, either just create a new regular operating system folder or create a managed one.
			IECInstance instance = null;

            System.IO.DirectoryInfo selectedFolderDI = new DirectoryInfo(sourceFolderFullPath);
            string relativePath = GetRelativePath(connection.RepositoryIdentifier.Location, selectedFolderDI);

            // convert path to instanceId or get otherwise
            IECInstance parent = GetFolderById(connection, relativePath);

            if (null != parent)
				{
                // This converts the new folder, not the source, so the new folder's parent must
                // already be managed. That holds when the copy goes into the root or into a
                // managed destination.
                instance = ConvertFolderToManagedFolder(connection, newFolderFullPath);
                // A Project source is promoted again after conversion and gets copies of its
                // extended property records, so the copy keeps the same kind and the same property
                // data as the source.
                if (IsAProject(parent))
	                {
	                IECInstance upgradedProject = UpgradeManagedFolderToProject(connection, instance);
	                CopyProjectProperties(connection, parent, upgradedProject);
	                instance = upgradedProject;
	                }
				}
			else
				{
				// Create a regular operating system folder (i.e comes from a FS repository but is not managed).
				instance = null;
				}

			// Copy the folder contents if copyDocuments is true.
			if (copyDocuments)
				{
				CopyDocuments(connection, sourceFolderFullPath, newFolderFullPath);
				}

			return instance;
			}

        private void CopyProjectProperties(RepositoryConnection connection, IECInstance sourceProject, IECInstance targetProject)
            {
            ICollection<IECInstance> oldprop = GetProjectExtendedProperties(connection, sourceProject);
            foreach (IECInstance instance in oldprop)
                {
                // Each property record gets a fresh GUID so that committing it for the target
                // project does not overwrite the source project's record with the same id.
                instance.InstanceId = Guid.NewGuid().ToString ();
                AssociatePropertiesToProject (connection, targetProject, instance);
                }
            }

        /// <summary>
		/// This method copies a all of the documents contained in a folder into another one.
		/// </summary>
		private void CopyDocuments(RepositoryConnection connection, string sourceDirectory, string targetDirectory)
			{
			ECInstanceList newDocuments = new ECInstanceList();
			// Retrieves all files in directory.
			string[] files = Directory.GetFiles(sourceDirectory, "*", SearchOption.TopDirectoryOnly);
			foreach (string filename in files)
				{
                FileInfo fi = new FileInfo(filename);

                // Hidden files are skipped entirely, so they are neither copied on disk nor
                // recorded.
                if ( FileAttributes.Hidden != (fi.Attributes & FileAttributes.Hidden) )
                    {
				    string targetFile = Path.Combine(targetDirectory, fi.Name);

                    // Managed files get only a new Document record here, and no File.Copy is made
                    // for them. Unmanaged files are copied on disk.
                    if (this.DocumentIsManaged(connection, fi))
					    {
					    IECInstance document = DocumentClass.CreateInstance();

                        FileInfo fileInfo = new FileInfo(targetFile);
                        document.SetAsString("Name", fileInfo.Name); // Our key property code on the .cs file needs to match this string.
                        string relativePath = GetRelativePath(connection.RepositoryIdentifier.Location, fileInfo);
                        document.InstanceId = relativePath; // our primary key

                        // The descriptor points at the source file, while the InstanceId and Name
                        // come from the target path.
                        NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.SetIn (document, new FileBackedDescriptor(fi.FullName));

                        DirectoryInfo targetDI = new DirectoryInfo(targetDirectory);
                        string targetDirRelativePath = GetRelativePath(connection.RepositoryIdentifier.Location, targetDI);
                        IECInstance parentFolder = GetFolderById(connection, targetDirRelativePath); // sets the parent relationship to target folder, which is the destination folder of the copy of the document
                        if (null != parentFolder)
                            {
					        document.GetRelationshipInstances().Add( this.DocumentParentClass,
													                    RelatedInstanceDirection.Backward,
													                    parentFolder, System.Guid.NewGuid ().ToString ());
                            }

					    newDocuments.Add(document);
					    }
				    else
					    {
					    File.Copy(fi.FullName, targetFile);
					    }
                    }
				}
            // All documents in one folder are committed in a single batch. An empty list still
            // goes through CommitInstances.
            CommitInstances(connection, newDocuments);
			}
		
		/// <summary>
		/// This method converts an operating system file into a managed File (ie. adds instance of Document class to instance cache)
		/// </summary>
		public  IECInstance CopyDocument (RepositoryConnection connection, string sourceFilePath, string targetFilePath)
			{
			IECInstance iecInstance = null;
			// An existing target is always refused here, so the check below for an existing target
			// can never be true.
			if (File.Exists(targetFilePath))
				{
                throw ThrowingPolicy.Apply(new ProgrammerException ("CopyDocument tried to copy a file over an existing file."));
				}
			
			// This will certainly not work for remote repositories... But we haven't built any yet anyway.
			FileInfo sourceFileInfo = new FileInfo(sourceFilePath);
			FileInfo targetFileInfo = new FileInfo(targetFilePath);

			// Now uses the same path way as it is done in FSOpenFile and FSCopyFile (from dependency walker).
			if (File.Exists(targetFilePath))
				{
				// We should in this case just keep the file name that was in the source (since the targetFilePath refer to an existing file).
				targetFilePath = targetFileInfo.DirectoryName;
				}
			// When the target is a folder, the source file name is kept inside it. For example,
			// "D:\Out" with source "a.txt" becomes "D:\Out\a.txt".
			if (Directory.Exists(targetFilePath))
				{
				targetFilePath = Path.Combine(targetFilePath, sourceFileInfo.Name);
				}

			File.Copy(sourceFileInfo.FullName, targetFilePath);

			// Simply return a document wrapping the file name if it is not managed (only copy made).
			if (DocumentIsManaged (connection, sourceFileInfo))
				{
				// At this point, the document is managed and we want to create a new ECINstance in cache.
                targetFileInfo = new FileInfo (targetFilePath);
                string relativePath = GetRelativePath(connection.RepositoryIdentifier.Location, targetFileInfo);

                string directoryLocation = Path.GetDirectoryName(targetFilePath);

                iecInstance = FileOperationHelper.InsertFile(connection, directoryLocation, targetFilePath, relativePath, null);
                }

			return iecInstance;
			}

		/// <summary>
		/// This method adds files to a managed folder. Creates Document ECInstances with ids that are OS file paths.
        /// Note that this doesn't actually copy the files on disk or create documents from them, so usage of this method should be preceded by something like CopyDocuments and fail in the same "managed" way CopyDocuments does in order to verify that the file is meant to be managed.
		/// </summary>
		public ICollection<IECInstance> AddDocuments (RepositoryConnection connection, string targetDirectory, string[] files)
			{
            ECInstanceList newDocuments = new ECInstanceList();
			foreach (string filename in files)
				{
                FileInfo fi = new FileInfo(filename);

                if ( FileAttributes.Hidden != (fi.Attributes & FileAttributes.Hidden) )
                    {
				    string targetFile = Path.Combine(targetDirectory, fi.Name);

					IECInstance document = DocumentClass.CreateInstance();

                    FileInfo fileInfo = new FileInfo(targetFile);
                    document.SetAsString("Name", fileInfo.Name); // Our key property code on the .cs file needs to match this string.
                    string relativePath = GetRelativePath(connection.RepositoryIdentifier.Location, fileInfo);
                    document.InstanceId = relativePath; // our primary key

                    NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.SetIn (document, new FileBackedDescriptor (fi.FullName));

                    DirectoryInfo targetDI = new DirectoryInfo(targetDirectory);
                    string targetDirRelativePath = GetRelativePath(connection.RepositoryIdentifier.Location, targetDI);
                    IECInstance parentFolder = GetFolderById(connection, targetDirRelativePath); // sets the parent relationship to target folder, which is the destination folder of the copy of the document
                    if (null != parentFolder)
                        {
					    document.GetRelationshipInstances().Add( this.DocumentParentClass,
													                    RelatedInstanceDirection.Backward,
													                    parentFolder, System.Guid.NewGuid ().ToString ());
                        }
					newDocuments.Add(document);
                    }
				}
            CommitInstances(connection, newDocuments);

            return newDocuments;
			}

        /// <summary>
        /// This method converts operating system files into managed files (i.e. add instance of Document Class to instance cache).
        /// </summary>
        public ICollection<IECInstance> UpgradeDocuments(RepositoryConnection connection, string[] files)
            {
            ECInstanceList newDocuments = new ECInstanceList();
            foreach (string filename in files)
                {
                FileInfo fi = new FileInfo(filename);

                // Skip hidden files.
                if (FileAttributes.Hidden != (fi.Attributes & FileAttributes.Hidden))
                    {
                    IECInstance document = DocumentClass.CreateInstance();

                    document.SetAsString("Name", fi.Name);
                    string relativePath = GetRelativePath(connection.RepositoryIdentifier.Location, fi);
                    document.InstanceId = relativePath; // our primary key

                    NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.SetIn (document, new FileBackedDescriptor(fi.FullName));

                    DirectoryInfo targetDI = new DirectoryInfo(fi.DirectoryName);
                    string targetDirRelativePath = GetRelativePath(connection.RepositoryIdentifier.Location, targetDI);
                    IECInstance parentFolder = GetFolderById(connection, targetDirRelativePath); // sets the parent relationship to target folder, which is the destination folder of the copy of the document
                    if (null != parentFolder)
                        {
                        document.GetRelationshipInstances().Add(this.DocumentParentClass,
                                                                    RelatedInstanceDirection.Backward,
                                                                    parentFolder, System.Guid.NewGuid ().ToString ());
                        }
                    newDocuments.Add(document);
                    }
                }
            CommitInstances(connection, newDocuments);

            return newDocuments;
            }
		
        private void CommitInstances(RepositoryConnection connection, ECInstanceList instances)
            {
            // The whole list is offered as one page, with the page size and total both equal to
            // the count, so the batch runs in a single pass.
            PageableContainer<IECInstance> pageableInstances = new PageableContainer<IECInstance>(connection, instances.Count, instances.Count, new ForwardCursorDataSupplier<IECInstance>(instances));

            PersistenceService persistenceService = PersistenceServiceFactory.GetService();

            // This query is built but never passed to the call below.
            ECQuery emptyQuery = new ECQuery(m_folderClass);

            // and then we execute the batch operation
            persistenceService.ExecuteOperations(connection, pageableInstances, null,
                OperationSequenceHelper.CreateSequence(PersistenceOperation.InsertOrUpdate),
                LoadModifiers.None /** no load required **/,
                WriteModifiers.None,
                null, null);
            }
		
        private void GatherFolderAndDocumentInstances(string rootDirectoryLocation, ref ECInstanceList folders, ref ECInstanceList documents)
            {
            // does root directory exist?
            if (!Directory.Exists(rootDirectoryLocation))
                {
                throw ThrowingPolicy.Apply(new DirectoryNotFoundException("Folder " + rootDirectoryLocation + "does not exist. Caller should have ensured that the directory exists. It must have been unexpectedly deleted."));
                }

            DirectoryInfo rootDirectoryInfo = new DirectoryInfo(rootDirectoryLocation);
            // Using the full root path ensures that the prefix test and cut in GetRelativePath
            // match the FullName of every child.
            string rootDirectoryPath = rootDirectoryInfo.FullName;

            RecursivelyGatherFoldersAndDocuments(rootDirectoryPath, rootDirectoryPath, null, ref folders, ref documents);
            }

        private void RecursivelyGatherFoldersAndDocuments(string rootDirectoryPath, string currentDirectoryPath, IECInstance containingFolder, ref ECInstanceList folders, ref ECInstanceList documents)
            {
            // First, add all files that are directly contained in this directory:
            GatherDocumentInstances(rootDirectoryPath, currentDirectoryPath, containingFolder, ref documents);

            // Then, recursively perform this action for the subdirectories in this directory.
            string [] directories = Directory.GetDirectories(currentDirectoryPath, "*", SearchOption.TopDirectoryOnly);
            foreach (string individualDirectoryPath in directories)
                {
                DirectoryInfo directoryInfo = new DirectoryInfo(individualDirectoryPath);
                // Hidden folders are skipped together with everything inside them.
                if (FileAttributes.Hidden == (directoryInfo.Attributes & FileAttributes.Hidden))
                    continue;

                IECInstance folder = m_folderClass.CreateInstance();

                folder.SetAsString("Name", directoryInfo.Name);
                string relativePath = GetRelativePath(rootDirectoryPath, directoryInfo);
                folder.InstanceId = relativePath; // our primary key
                NamedValueAccessor<FolderBackedDescriptor, FolderBackedDescriptor>.SetIn (folder, new FolderBackedDescriptor (directoryInfo.FullName));

                // Now add the parenting relationship
                if ( null != containingFolder )
                    folder.GetRelationshipInstances().Add ( this.FolderParentClass,
                                                RelatedInstanceDirection.Backward,
                                                containingFolder, System.Guid.NewGuid ().ToString ());

                folders.Add(folder);

                RecursivelyGatherFoldersAndDocuments (rootDirectoryPath, individualDirectoryPath, folder, ref folders, ref documents);
                }
            }
		
        private void GatherDocumentInstances(string rootDirectoryPath, string directoryLocation, IECInstance containingFolder, ref ECInstanceList documents)
            {
            // directoryLocation should not have a trailing "/" at this point.
            string[] files = Directory.GetFiles(directoryLocation, "*", SearchOption.TopDirectoryOnly);
            foreach (string filename in files)
                {
                FileInfo fi = new FileInfo(filename);

                // do not at the moment support folders or files that have the hidden attribute.
                if ( FileAttributes.Hidden == (fi.Attributes & FileAttributes.Hidden) )
                    continue;

                IECInstance document = m_documentClass.CreateInstance();

                document.SetAsString("Name", fi.Name); // Our key property code on the .cs file needs to match this string.
                string relativePath = GetRelativePath(rootDirectoryPath, fi);
                document.InstanceId = relativePath; // our primary key
                NamedValueAccessor<FileBackedDescriptor, FileBackedDescriptor>.SetIn (document, new FileBackedDescriptor (fi.FullName));

                // Now add the relationship
                if ( null != containingFolder )
                 document.GetRelationshipInstances().Add ( this.DocumentParentClass,
                                             RelatedInstanceDirection.Backward,
                                             containingFolder, System.Guid.NewGuid ().ToString ());

                documents.Add(document);
                }
            }

        /// <summary>
		/// This method gets the path of a FileSystemInfo relative to the given root directory.
		/// </summary>
        private static string GetRelativePath(string rootDirectoryPath, FileSystemInfo fileSystemInfo)
            {
            string fileUri = fileSystemInfo.FullName;
            // The match ignores case under the current culture, and the path must begin with the
            // root or this throws. A sibling folder such as "C:\Store2" also passes when the root
            // is "C:\Store", because only the prefix is checked.
            if (!fileUri.StartsWith (rootDirectoryPath, StringComparison.CurrentCultureIgnoreCase))
                {
                throw ThrowingPolicy.Apply (new ProgrammerException ("We expected '" + fileUri + "' to start with '" + rootDirectoryPath + "' for finding relative path."));
                }
                
            // Cuts the root prefix off the full path, then drops leading backslashes, so root
            // "C:\Store" and file "C:\Store\A\b.txt" give "A\b.txt". The root itself gives an
            // empty string.
            string relativeFileUri = fileUri.Substring(rootDirectoryPath.Length);
            string relativePath = relativeFileUri.TrimStart('\\');
            return relativePath;
			}
			
		}
	}
