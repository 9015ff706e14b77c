/*
 * Builds and reads DGN design files that carry the EC instances of an IFC model. IFCModelIO holds
 * the shared setup: it loads the IFC EC schema, starts the DGN platform with its host, works out
 * the schema, seed and transform paths from one environment variable, and hands out temporary DGN
 * paths that it deletes on Dispose. WriteEcToDgnFile creates a DGN from the seed, imports the
 * current Schema and commits the given instances. IFCModelReader detects the IFC file's version,
 * swaps in the matching schema, and copies the seed to a DGN path. It then lets IfcReader fill a
 * repository connection and a change set, which it keeps open until Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.IfcIO
{
    /// <summary>
    /// Base for IFC import and export; the constructor initializes DgnPlatformLib and the EC
    /// XAttribute storage, so it must run before any DGN or repository call made through this
    /// class.
    /// </summary>
    internal abstract class IFCModelIO : IDisposable
    {
        /// <summary>
        /// Starts as the IFC2x3 schema; IFCModelReader.ReadIFC replaces it with the schema of each
        /// file it reads, and both WriteEcToDgnFile and GetIFCVersion use whatever is current.
        /// </summary>
        public IECSchema Schema
        {
            get;
            protected set;
        }

        /// <summary>
        /// When true, GetTemporaryDgnPath puts the DGN next to the IFC file and does not delete it
        /// on Dispose; when false, a random temp path is used and deleted later.
        /// </summary>
        public bool KeepTemporaryDgnFile
        {
            get;
            set;
        }

        /// <summary>
        /// Set to null by Dispose, after which ValidateState throws, so an instance cannot read
        /// again once disposed.
        /// </summary>
        public ProgressIndicator Progress
        {
            get;
            private set;
        }

        /// <summary>
        /// Random temp DGN paths handed out by GetTemporaryDgnPath; only these are deleted on
        /// Dispose.
        /// </summary>
        List<string> m_lstTempFilePaths = new List<string>();
        IFCModelIOHost m_session;

        protected IFCModelIO()
        {
            this.Progress = new ProgressIndicator();
            this.KeepTemporaryDgnFile = false;

            // Loading throws through ReadIfcSchema if the IFC2x3 schema file is not found under
            // the schema folder, so construction needs ISM_BIN_DIR_PATH and the schema files in
            // place.
            Schema = IFCModelIO.ReadIfcSchema(IFCVERSION.IFC2x3);
            m_session = new IFCModelIOHost();
            DgnPlatformLib.Initialize(m_session, true);
            // the host's EC XAttribute storage, which 172 reads and writes the design file's instances through
            Bentley.ECXAttributes.ECXAttributes.Initialize();
        }

        ~IFCModelIO()
        {
            Dispose();
        }

        protected virtual void ValidateState()
        {
            if (this.Progress == null)
                throw new ArgumentException("IFC progress must be set");
        }

        /// <summary>
        /// Any existing read-only flag on the created file is cleared before it is opened for
        /// editing; if instances is null the file is still created and the schema imported, but
        /// nothing is committed.
        /// </summary>
        protected void WriteEcToDgnFile(string dgnPath, IEnumerable<IECInstance> instances)
        {
            String pathname = dgnPath;

            // Make it a DGN file
            RepositoryConnectionService rcs = RepositoryConnectionServiceFactory.GetService();
            ECSession session = SessionManager.CreateSession();

            // Only the first creation class returned for the DGN plugin is used; its Location and
            // Seed properties say where to create the file and which seed to copy.
            ICollection<IECClass> collection = rcs.GetCreationProperties(session, "Bentley.DgnECPlugin3", null);
            IECClass[] creationClasses = new IECClass[collection.Count];
            collection.CopyTo(creationClasses, 0);
            IECInstance inst = creationClasses[0].CreateInstance();
            inst["Location"].StringValue = pathname;
            inst["Seed"].StringValue = GetIFCSeedFilePath();

            rcs.Create(session, "Bentley.DgnECPlugin3", inst, null);

            // In case seed file has the ReadOnly bit erroneously set (TFS 33469)
            FileInfo fileEntry = new FileInfo(dgnPath);
            if (fileEntry.Exists && fileEntry.IsReadOnly)
                fileEntry.IsReadOnly = false;

            // The five fields open the file editable, without referenced models, change
            // notifications or property enabler search, and discover schemas stored in the file
            // itself.
            ConnectionInfo connectionStringInfo = new ConnectionInfo(5);
            connectionStringInfo.Fields[0] = new ConnectionFieldInfo("ReferencedModels", "None");
            connectionStringInfo.Fields[1] = new ConnectionFieldInfo("AllowEditing", "Yes");
            connectionStringInfo.Fields[2] = new ConnectionFieldInfo("DiscoverComponentTypes", "ScanForSchemasStoredInTheFile");
            connectionStringInfo.Fields[3] = new ConnectionFieldInfo("PropertyEnablerSearchSupport", "None");
            connectionStringInfo.Fields[4] = new ConnectionFieldInfo("ChangeNotifications", "No");

            // Assign file and schema
            RepositoryConnection connection = rcs.Open(session, "Bentley.DgnECPlugin3", pathname, connectionStringInfo, null);
            PersistenceService ps = PersistenceServiceFactory.GetService();
            // The schema must be in the file before the change set is committed, because the
            // instances are instances of that schema's classes.
            ps.ImportSchema(connection, "Bentley.DgnECPlugin3", Schema, null);
            
            try
            {
                // Write out instances
                if (instances != null)
                {
                    using (ChangeSet changeSet = new ChangeSet(false))
                    {
                        foreach (IECInstance instance in instances)
                            changeSet.Add(instance, ChangeSetElementState.New, false);

                        ps.CommitChangeSet(connection, changeSet);
                    }
                }
            }
            finally
            {
                // Runs even when the commit throws, closing the connection and then the session it
                // was opened in.
                RepositoryConnectionServiceFactory.GetService().Close(connection, null);
                SessionManager.CloseSession(session);
            }
        }

        protected IFCVERSION GetIFCVersion()
        {
            if (Schema == null)
                throw new ApplicationException("Schema must be set");

            // The version comes from the schema name, so it follows the schema loaded last, not
            // the constructor's default.
            return IfcFileSniffer.ParseIfcVersion(Schema.Name);
        }

        protected static string GetIfcSchemaFolder(IFCVERSION ifcVersion)
        {
            // Folder names for the three listed versions; any other version, IFC1x5 and IFC4
            // included, maps to an empty string, so the versioned folder becomes the IFC schema
            // root itself.
            switch (ifcVersion)
            {
                case IFCVERSION.IFC2x_final:
                    return "2X";
                case IFCVERSION.IFC2x2_final:
                    return "2X2";
                case IFCVERSION.IFC2x3:
                    return "2x3";
                case IFCVERSION.structural_frame_schema:
                default:
                    return "";
            }
        }

        protected static string GetIfcSchemaName(IFCVERSION ifcVersion)
        {
            switch (ifcVersion)
            {
                case IFCVERSION.IFC1x5:
                    return "IFC1x5";
                case IFCVERSION.IFC2x_final:
                    return "IFC2x";
                case IFCVERSION.IFC2x2_final:
                    return "IFC2x2";
                case IFCVERSION.IFC2x3:
                    return "IFC2x3";
                case IFCVERSION.structural_frame_schema:
                    return "structural_frame_schema";
                case IFCVERSION.IFC4:
                    return "IFC4";
                default:
                    return "INVALID";
            }
        }

        protected static string GetIFCSchemaFolderPath()
        {
            // Requires ISM_BIN_DIR_PATH to be set; the schema root is the sibling Schemas\IFC of
            // that directory. For example, "D:\Root\bin\" is trimmed to "D:\Root\bin", its parent
            // "D:\Root" gets "\" appended, and the result is "D:\Root\Schemas\IFC\".
            string strModuleDirPath = System.Environment.GetEnvironmentVariable("ISM_BIN_DIR_PATH");
            string strCommonDir = System.IO.Path.GetDirectoryName(strModuleDirPath.TrimEnd(new char[] { '\\' })) + "\\";
            string strSearchPathDir = strCommonDir + "Schemas\\IFC\\";

            return strSearchPathDir;
        }

        protected static string GetIFCSchemaVersionedFolderPath(IFCVERSION ifcVersion)
        {
            return GetIFCSchemaFolderPath() + GetIfcSchemaFolder(ifcVersion) + "\\";
        }

        protected static string GetIFCSchemaRoseFolderPath()
        {
            return GetIFCSchemaFolderPath() + "rose\\";
        }

        protected static string GetIFCSchemaTransformFilePath(IFCVERSION ifcVersion)
        {
            // For IFC2x3 this gives the schema root plus "2x3\IFC2x3.transform.xml".
            return (System.IO.Path.Combine(GetIFCSchemaVersionedFolderPath(ifcVersion), GetIfcSchemaName(ifcVersion)+".transform.xml"));
        }

        protected static string GetIFCSeedFilePath()
        {
            return (System.IO.Path.Combine(GetIFCSchemaFolderPath(), "ifcseed.dgn"));
        }

        /// <summary>
        /// Looks only in the versioned folder for the schema named by GetIfcSchemaName, at version
        /// 1.0. It throws through IsmExceptionHelper instead of returning null, so callers can use
        /// the result directly.
        /// </summary>
        protected static IECSchema ReadIfcSchema(IFCVERSION ifcVersion)
        {
            int versionMajor = 1;
            int versionMinor = 0;

            string schemaName = GetIfcSchemaName(ifcVersion);
            string strSearchPathDir = GetIFCSchemaVersionedFolderPath(ifcVersion);

            Bentley.ECObjects.XML.ECXmlSearchPathSchemaFileLocater ecXmlSearchPathSchemaFileLocater = new Bentley.ECObjects.XML.ECXmlSearchPathSchemaFileLocater(strSearchPathDir);
            // Only version 1.0 with an exact match is accepted; anything else yields null and
            // an error naming the schema.
            IECSchema ifcSchema = ecXmlSearchPathSchemaFileLocater.LocateSchema(schemaName, versionMajor, versionMinor, SchemaMatchType.Exact, null, null);

            if (ifcSchema == null)
            {
                String errMsg = String.Format(Resources.Message_UnkIfcVersion, schemaName);
                IsmExceptionHelper.Throw(errMsg);
            }

            return ifcSchema;
        }

        protected string GetTemporaryDgnPath(string ifcPath)
        {
            string dgnPath = null;

            if (this.KeepTemporaryDgnFile)
            {
                // For example, "model.ifc" gives "model.ifc.dgn"; an older copy is deleted so the
                // seed copy in ReadIFC starts fresh.
                dgnPath = ifcPath + ".dgn";

                if (File.Exists(dgnPath))
                    File.Delete(dgnPath);
            }
            else
            {
                // Recorded so Dispose can delete it; kept paths are never recorded.
                dgnPath = IsmUtilities.GenerateRandomTempDgnPath();
                m_lstTempFilePaths.Add(dgnPath);
            }

            return dgnPath;
        }

        #region IDisposable Members

        public virtual void Dispose()
        {
            // Deletion errors are swallowed per file, so one undeletable file does not stop the
            // others or the Progress cleanup.
            foreach (string pathTempDgnFile in m_lstTempFilePaths)
            {
                try
                {
                    File.Delete(pathTempDgnFile);
                }
                catch (Exception)
                {
                    // Ignore.  This may fail for DGN files that are still 
                    // "active" in BIM (TFS 27480).
                }
            }

            // Clearing makes a second Dispose, for example from the finalizer, not try the same
            // files again.
            m_lstTempFilePaths.Clear();

            if (this.Progress != null)
            {
                this.Progress.Dispose();
                this.Progress = null;
            }
        }

        #endregion
    }

    // Instantiate IfcReader to read an IFC.
    internal class IFCModelReader : IFCModelIO
    {
        /// <summary>
        /// Filled by IfcReader.Read through ref and left open so Instances stay usable; it is
        /// closed only in Dispose.
        /// </summary>
        RepositoryConnection m_repConnection;

        public IEnumerable<IECInstance> Instances
        {
            get
            {
                // Null until ReadIFC succeeds, and null again after Dispose.
                return m_changeSet;
            }
        }

        ChangeSet m_changeSet;

        public IfcModelRefMembers RefMembers
        {
            get;
            private set;
        }

        public void ReadIFC(string ifcPath)
        {
            // The DGN path depends on KeepTemporaryDgnFile, either next to the IFC file or a
            // random temp path.
            string dgnPath = GetTemporaryDgnPath(ifcPath);
            ReadIFC(ifcPath, dgnPath);
        }

        void ReadIFC(string ifcPath, string dgnPath)
        {
            // Checks run in order: Progress present, IFC file exists, DGN path non-empty; each
            // failure throws before any file is touched.
            ValidateState();

            if (string.IsNullOrEmpty(ifcPath) || !File.Exists(ifcPath))
                IsmExceptionHelper.Throw("IFC file path is not valid");

            if (string.IsNullOrEmpty(dgnPath))
                IsmExceptionHelper.Throw("Dgn file path is not valid");

            IfcFileSniffer sniffer = new IfcFileSniffer(ifcPath);
            IFCVERSION ifcVers = sniffer.getIfcVersion();

            // This instantiation of the IFCModelReader will read a single IFC. No problem to overload it 
            // with the last schema, but we have to allow several readings of IFC files from 
            // preference panel, with different versions. Therefore, the Schema property must
            // be dynamical.
            Schema = IFCModelIO.ReadIfcSchema(ifcVers);

            // Copy seed to new location to begin construction
            if (File.Exists(dgnPath))
                File.Delete(dgnPath);

            // The seed is copied with File.Copy here, not created through the repository service
            // as in WriteEcToDgnFile.
            File.Copy(GetIFCSeedFilePath(),dgnPath);

            // Setup DgnFile objects
            IDisposable dgnToMem = null;

            try
            {
                DgnDocument dgnDocument = DgnDocument.CreateForLocalFile(dgnPath);
                // The owner is the only thing released in finally; the connection and change set
                // filled by Read outlive it.
                DgnFileOwner dgnFileOwner = DgnFile.Create(dgnDocument, DgnFileOpenMode.PreferableReadWrite);
                dgnToMem = dgnFileOwner;
                DgnFile dgnFile = dgnFileOwner.DgnFile;

                StatusInt openStatus;
                DgnFileStatus dgnFileStatus = dgnFile.LoadDgnFile(out openStatus);

                if (dgnFileStatus != DgnFileStatus.Success)
                    IsmExceptionHelper.Throw("Failed to create dgn");

                StatusInt modelStatus;

                // force load root - note that seed file should only have 2d models currently
                DgnModel model = dgnFile.LoadRootModelById(out modelStatus, dgnFile.DefaultModelId);

                IntPtr pRootModel = model.GetNative();

                IfcReader rdr = new IfcReader(Schema, GetIFCSchemaTransformFilePath(ifcVers), GetIFCSchemaRoseFolderPath());

                // A non-zero return means failure; on success m_repConnection and m_changeSet are
                // set by reference.
                if (rdr.Read(ifcPath, pRootModel, Progress, ref m_repConnection, ref m_changeSet) != 0)
                    IsmExceptionHelper.Throw("Failed to read IFC file");

                Progress.StartPhase(Resources.Progress_IFCloaded);

                // Built from the change set just read, so RefMembers and GetAllRelated work only
                // after a successful ReadIFC.
                RefMembers = new IfcModelRefMembers(m_changeSet);
            }
            finally
            {
                if (dgnToMem != null)
                    dgnToMem.Dispose();
            }
        }

        /// <summary>
        /// Follows two relationship hops. It takes the instances reached from instance through
        /// ecRefClassFrom, then for each of them the instances reached through ecRefClassTo, and
        /// concatenates the results. An instance reached through two intermediates appears twice,
        /// and no matches give an empty list.
        /// </summary>
        public IEnumerable<IECInstance> GetAllRelated(IECInstance instance, string ecRefClassFrom, string ecRefClassTo)
        { 
            List<IECInstance> rgeci = new List<IECInstance>();
            IEnumerable<IECInstance> rgciRelFrom = RefMembers.GetArray(instance, ecRefClassFrom);

            foreach (IECInstance eciRelFrom in rgciRelFrom)
            {
                IEnumerable<IECInstance> rgciRelTo = RefMembers.GetArray(eciRelFrom, ecRefClassTo, true);

                rgeci.AddRange(rgciRelTo);
            }

            return rgeci;
        }

        public override void Dispose()
        {
            // The change set and connection are released before base.Dispose, so the temp DGN
            // files are deleted only after the connection on them is closed.
            if (m_changeSet != null)
                m_changeSet.Dispose();

            m_changeSet = null;

            if (m_repConnection != null)
            {
                RepositoryConnectionService rcs = RepositoryConnectionServiceFactory.GetService();
                rcs.Close(m_repConnection, null);
            }

            m_repConnection = null;

            base.Dispose();
        }
    }
}
