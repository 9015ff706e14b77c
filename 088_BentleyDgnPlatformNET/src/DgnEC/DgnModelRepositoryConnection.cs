using Bentley.DgnPlatformNET.FileIO;
using Bentley.ECSystem.Repository;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Collections.Generic;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>
    /// This class can be used to search for ECInstances (and ECRelationshipInstances) stored in a DgnModel.
    /// </summary>
    /// <remarks>
    /// One can search property links attached to a DgnModelREf (and, optionally, children/attachments).
    /// </remarks>
    public class DgnModelRepositoryConnection : DgnRepositoryConnection
        {

        DgnFileOwner    m_fileOwner;        // Has ownership of DgnFile
        DgnModel        m_model;            // does not own model, owned by dgnFile
        bool            m_initDone;

        private DgnModelRepositoryConnection (DgnECConnectionOptions connectionOptions, DgnFileOwner file, DgnModel model)
            : base (connectionOptions)
            {
            m_fileOwner = file;
            m_model = model;
            }
        private DgnModelRepositoryConnection (RepositoryConnection connection, DgnFileOwner file, DgnModel model)
            : base (connection)
            {
            m_fileOwner = file;
            m_model = model;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        protected override bool HasExportRights ()
            {
            DgnFile file = DgnFile;
            if (null == file || !file.HasDigitalRight(DigitalRight.Export))
                {
                return false;
                }

            // No point in checking our model and its attachments if it isn't in the AttachedModels collection..
            if (ModelLoadOption.Explicit != ConnectionOptions.LoadModels)
                LoadModels ();

            DgnFile dgnFile;
            // This throws if the model or its attachment collection is null.
            foreach (DgnAttachment dgnAttachment in DgnModel.GetDgnAttachments())
                {
                dgnFile = dgnAttachment.GetDgnFile();
                if (null != dgnFile && !dgnFile.HasDigitalRight(DigitalRight.Export))
                    return false;
                }

            return true;
            }
        /// <summary>
        /// Changes the RepositoryConnection to a model within the DgnFile.
        /// </summary>
        /// <remarks>This method will not be successful if the file is different.</remarks>
        /// <param name="model"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool ChangeRepositoryModel (DgnModel model)
            {
            return ChangeRepositoryModel (ref m_model, Connection, model);
            }

        public override DgnFile DgnFile
            {
            // This throws if the model is null; an invalid model gives a null file.
            get { return null != m_model && m_model.IsValid() ? m_model.GetDgnFile () : null; }
            }
        public override FindInstancesScope GetScope (DgnECHostType hostType)
            {
            // Unknown means every host type except File, since a model connection does not search
            // file-level properties.
            FindInstancesScopeOption    option = SetupFindInstancesScopeOption (hostType == DgnECHostType.Unknown ? (DgnECHostType.All & ~DgnECHostType.File) : hostType);

            option.HasQualifiedPepBasedId = ConnectionOptions.QualifiedPepBasedInstanceIds;

            return FindInstancesScope.CreateScope ((DgnModelRef)m_model, option);
            }
        /// <summary>
        /// Tests if this DgnRepositoryConnection is read-only.
        /// </summary>
        public override bool IsReadOnly
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return DgnModel.IsReadOnly || base.IsReadOnly; }
            }

        /// <summary>
        /// Creates a DgnModelRepositoryConnection
        /// </summary>
        /// <param name="connectionOptions">These options should not be null.</param>
        /// <param name="file">This should not be null.</param>
        /// <param name="model">This should not be null.</param>
        /// <returns>The DgnModelRepositoryConnection</returns>
        public static DgnModelRepositoryConnection CreateConnection (DgnECConnectionOptions connectionOptions, DgnFileOwner file, DgnModel model)
            {
            if (null == connectionOptions || null == model)
                return null;
            // forces it to be a model within the same file.
            if (null != file && file.DgnFile != model.GetDgnFile())
                return null;
            return new DgnModelRepositoryConnection (connectionOptions, file, model);
            }
        /// <summary>
        /// Creates a DgnModelRepositoryConnection
        /// </summary>
        /// <param name="connection">This RepositoryConnection should not be null.</param>
        /// <param name="file">This should not be null.</param>
        /// <param name="model">This should not be null.</param>
        /// <returns>The DgnModelRepositoryConnection</returns>
        public static DgnModelRepositoryConnection CreateConnection (RepositoryConnection connection, DgnFileOwner file, DgnModel model)
            {
            if (null == connection || null == model)
                return null;
            // forces it to be a model within the same file.
            if (null != file && file.DgnFile != model.GetDgnFile())
                return null;
            return new DgnModelRepositoryConnection (connection, file, model);
            }
        /// <summary>
        /// This is required to be called to ensure the dictionary model is brought into memory.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public override bool LoadModels ()
            {
            if (m_initDone)
                return true;

            // The flag is set first, so a failed load is never retried and later calls report
            // true.
            m_initDone = true;

            if (ModelLoadOption.Explicit == ConnectionOptions.LoadModels)
                {
                // Explicit loading leaves model loading to the caller.
                return true;
                }

            if (StatusInt.Success != DgnFile.FillDictionaryModel())
                {
                return false;
                }

            if (StatusInt.Success != m_model.FillSections(DgnModelSections.All))
                {
                return false;
                }

            if (ReferencedModelScopeOption.None != ConnectionOptions.ReferenceModelScope)
                {
                // Attachments are read only when references are in scope.
                if (DgnFileStatus.Success != m_model.ReadAndLoadDgnAttachments(new DgnAttachmentLoadOptions(true, false, true)))
                    {
                    return false;
                    }
                }

            // Overrides are synchronised before dependencies are processed.
            unsafe { DgnFile.GetDgnFileP()->SynchOverrides (false); }
            if (DependencyStatus.Success != DependencyManager.ProcessAffected())
                {
                return false;
                }

            // Reaching here means every step succeeded.
            return m_initDone;
            }
        public override DgnModel DgnModel
            {
            get { return m_model; }
            }
        void ReleaseFileOwner () { if (null != m_fileOwner) { m_fileOwner.Dispose (); m_fileOwner = null; } }

        public override IEnumerable<string> DiscoverSchemas()
            {
            return DgnECManager.Manager.DiscoverSchemasForModel (DgnModel, ConnectionOptions.ReferenceModelScope, SearchExternalSchemas);
            }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // Disposing releases the owned file; the base is disposed whichever way release ends.
            if (disposing) try { ReleaseFileOwner (); } finally { base.Dispose (true); }
            else { base.Dispose (false); }
            }
        }
    }
