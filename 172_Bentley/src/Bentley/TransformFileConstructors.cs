// The other version's forms of the writer and reader that the ISM IFC import/export (023) calls: each is
// made from the transform file's path (the toolkit's rose folder names the compiled EXPRESS schemas, which
// the toolkit stand-in does not use), and the reader reads into the model given by its native pointer and
// hands back the change set of what it read.
using System;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;

namespace Bentley
{
    public sealed partial class IfcWriter
    {
        public IfcWriter(IECSchema schema, string transformFile, string roseFolder)
            : this(schema, new IfcTransform(transformFile, IntPtr.Zero, false))
        {
        }

        /// <summary>
        /// The host's model reference of a model pointer: the ISM callers hand in the platform's native model
        /// (DgnModel.GetNative()), which in the host is its model reference too; on the stand-ins it is mapped to that.
        /// </summary>
        internal static unsafe IntPtr AsModelRef(IntPtr model)
        {
            object target = null;
            try { target = Bentley.Ustn.NativeObjects.Target(model.ToPointer()); }
            catch (ArgumentOutOfRangeException) { }
            if (IntPtr.Zero == model || target is Bentley.DgnPlatform.Store.ModelData)
                return model;
            return (IntPtr)Bentley.Ustn.DgnModelRef.FromModel(Bentley.DgnPlatform.NativeStore.Model((Bentley.DgnPlatform.DgnModel*)model.ToPointer()));
        }
    }

    public sealed partial class IfcReader
    {
        public IfcReader(IECSchema schema, string transformFile, string roseFolder)
            : this(schema, new IfcTransform(transformFile, IntPtr.Zero, false))
        {
        }

        /// <summary>
        /// Reads the file, in the version it names, into the model; 0 on success. The read instances come back in
        /// changeSet; the read stores through no repository connection, so connection is left as it is.
        /// </summary>
        public int Read(string inFileName, IntPtr modelRef, IfcProgress progress, ref RepositoryConnection connection, ref ChangeSet changeSet)
        {
            IFCVERSION version = System.IO.File.Exists(inFileName) ? new IfcFileSniffer(inFileName).getIfcVersion() : IFCVERSION.IFCInvalidVersion;
            if (IFCVERSION.IFCInvalidVersion == version)
            {
                IfcLogger.Error("Not an IFC file : ", inFileName);
                return 32768;
            }
            Bentley.Collections.IExtendedParameters parameters = Bentley.Collections.ExtendedParameters.Create();
            int status = Read(inFileName, new IfcSession(version, IfcWriter.AsModelRef(modelRef)), parameters, progress);
            if (0 == status)
                changeSet = (ChangeSet)parameters[ChangeSetParameter];
            return status;
        }
    }
}
