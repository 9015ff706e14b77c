using Bentley.DgnPlatformNET.FileIO;
using System.Runtime.InteropServices;
using Bentley.ECSystem.Repository;
using System.Runtime.ExceptionServices;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>
    /// This class can be used to search for ECInstances (and ECRelationshipInstances) stored in a DgnFile
    /// and to connect such DgnPlatformNET properties to native RepositoryProperty types.
    /// </summary>
    /// <remarks>
    /// One can connect the "DgnECHostType.File" properties for a DgnFile to RepositoryProperties.  The client would call 
    /// <c>RepositoryProperty.Connect(DgnFileRepositoryConnection.Manager.CreateConnection(connectionOptions, file))</c>.
    /// <para>
    /// It's designed this way because there is often extra work needed to get the FindInstancesScope that
    /// instances are to be searched in. In many cases, you just need a scope to find the right set of ECRelationshipInstances
    /// in one particular file model or the dictionary model. It provided derived classes to implement different
    /// types of searching.
    /// </para>
    /// </remarks>
    public partial class DgnFileRepositoryConnection : DgnRepositoryConnection
        {
        internal bool m_initDone;

        DgnFileOwner    m_fileOwner;        // Has ownership of DgnFile
        DgnFile         m_file;             // does not own DgnFile
        DgnModel        m_model;

        [return: MarshalAs (UnmanagedType.U1)]
        protected override bool HasExportRights ()
            {
            // The file itself must carry the Export right before attachments are examined.
            DgnFile file = DgnFile;
            if (null == file || !file.HasDigitalRight(DigitalRight.Export))
                {
                return false;
                }

            // No point in checking our model and its attachments if it isn't in the AttachedModels collection..
            if (ModelLoadOption.Explicit == ConnectionOptions.LoadModels)
                LoadAttachments ();

            DgnModel model = m_model;
            if (null != model)
                {
                // A model-specific connection checks only that model's attachments.
                return HasExportRights (model.GetDgnAttachments ());
                }

            LoadedModelsCollection modelsCollection = this.DgnFile.GetLoadedModelsCollection ();
            // With no loaded models, only the file's own right decides the result.
            if (null == modelsCollection)
                return true;

            foreach (DgnModel mod in modelsCollection)
                {
                DgnAttachmentCollection attachments = mod.GetDgnAttachments ();
                if (null == attachments)
                    continue;

                if (!HasExportRights (attachments))
                    return false;
                }

            return true;
            }
        /// <summary>
        /// Tests for right protection on the DgnFile and all attachments
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        protected bool HasExportRights (DgnAttachmentCollection attachments)
            {
            if (null == attachments)
                return true;

            foreach (DgnAttachment dgnAttachment in attachments)
                {
                DgnFile attachedDgnFile = dgnAttachment.GetDgnFile();
                // An attachment without a resolvable file is skipped rather than failing the
                // check.
                if (null != attachedDgnFile && !attachedDgnFile.HasDigitalRight(DigitalRight.Export))
                    {
                    return false;
                    }
                }

            return true;
            }

        /// <summary>
        /// Constructs a DgnFileRepositoryConnection
        /// </summary>
        /// <param name="connectionOptions">Contains options on how load dgn file. Should not be null</param>
        /// <param name="file">Should not be null.</param>
        public DgnFileRepositoryConnection (DgnECConnectionOptions connectionOptions, DgnFile file)
            : base (connectionOptions)
            {
            m_file = file;
            }
        /// <summary>
        /// Constructs a DgnFileRepositoryConnection
        /// </summary>
        /// <param name="connectionOptions">Contains options on how load dgn file. Should not be null</param>
        /// <param name="file">Should not be null.</param>
        public DgnFileRepositoryConnection (DgnECConnectionOptions connectionOptions, DgnFileOwner file)
            : base (connectionOptions)
            {
            m_fileOwner = file;
            }

        /// <summary>
        /// Constructs a DgnFileRepositoryConnection.
        /// </summary>
        /// <param name="connection">Should not be null.</param>
        /// <param name="file">Should not be null.</param>
        /// <param name="model">If null, uses default model</param>
        public DgnFileRepositoryConnection (RepositoryConnection connection, DgnFileOwner file, DgnModel model)
            : base (connection)
            {
            m_fileOwner = file;
            m_model = model;
            }
        /// <summary>
        /// Constructs a DgnFileRepositoryConnection.
        /// </summary>
        /// <param name="connection">Should not be null.</param>
        /// <param name="file">Should not be null.</param>
        /// <param name="model">If null, uses default model</param>
        public DgnFileRepositoryConnection (RepositoryConnection connection, DgnFile file, DgnModel model)
            : base (connection)
            {
            m_file = file;
            m_model = model;
            }
        /// <summary>
        /// Constructs a DgnFileRepositoryConnection using the dictionary model.
        /// </summary>
        /// <param name="connection">Should not be null.</param>
        /// <param name="file">may not be null, but probably should be.</param>
        public DgnFileRepositoryConnection (RepositoryConnection connection, DgnFile file)
            : base (connection)
            {
            m_file = file;
            }
        /// <summary>
        /// Constructs a DgnFileRepositoryConnection.
        /// </summary>
        /// <param name="connection">Should not be null.</param>
        /// <param name="file">Should not be null.</param>
        public DgnFileRepositoryConnection (RepositoryConnection connection, DgnFileOwner file)
            : base (connection)
            {
            m_fileOwner = file;
            }
        public override DgnFile DgnFile
            {
            // A directly held file takes precedence over an owned one; null when neither is set.
            get { return m_file == null ? m_fileOwner == null ? null : m_fileOwner.DgnFile : m_file; }
            }
        void ReleaseFileOwner () { if (null != m_fileOwner) { m_fileOwner.Dispose(); m_fileOwner = null; } }

        public override FindInstancesScope GetScope (DgnECHostType hostType)
            {
            // Unknown is widened to All for a file connection.
            FindInstancesScopeOption    option = SetupFindInstancesScopeOption(hostType == DgnECHostType.Unknown ? DgnECHostType.All : hostType);

            option.HasQualifiedPepBasedId = (ConnectionOptions.QualifiedPepBasedInstanceIds);

            // Without a model the scope covers the whole file; otherwise it is limited to that
            // model within the file.
            if (null == m_model)
                return FindInstancesScope.CreateScope (DgnFile, option);
            else
                return FindInstancesScope.CreateModelSpecificFileScope (m_model, DgnFile, option);
            }
        /// <summary>
        /// Tests if this DgnRepositoryConnection is read-only.
        /// </summary>
        public override bool IsReadOnly
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return DgnFile.IsReadOnly || base.IsReadOnly; }
            }
        public override DgnModel DgnModel
            {
            get 
                {
                DgnModel model = m_model;
                // With no model set, the dictionary model stands in; this throws if there is no
                // file.
                return (null == model ? DgnFile.GetDictionaryModel() : model);
                }
            }

        /// <summary>
        /// Changes the RepositoryConnection to a model within the DgnFile.
        /// </summary>
        /// <remarks>This method will not be successful if the file is different.</remarks>
        /// <param name="model"></param>
        /// <returns></returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool ChangeRepositoryModel(DgnModel model)
            {
            // This fails without change if the model belongs to another file.
            return ChangeRepositoryModel (ref m_model, Connection, model);
            }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            // The owned file is released before base disposal, and base disposal still runs if
            // releasing throws.
            if (disposing) try { ReleaseFileOwner (); } finally { base.Dispose (true); }
            else { base.Dispose (false); }
            }
        }
    }
