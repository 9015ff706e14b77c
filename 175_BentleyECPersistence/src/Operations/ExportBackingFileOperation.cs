/*
 * Data-contract operation carrying the path a backing file should be exported to; the path is
 * serialized under the name ExportPath.
 */
using System;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence.Operations
    {
    [DataContract]
    public class ExportBackingFileOperation : PersistenceOperation
        {
        [DataMember(Name = "ExportPath")] private string m_exportPath;

        public ExportBackingFileOperation (string exportPath) : this(exportPath, false) { }

        public ExportBackingFileOperation (string exportPath, bool ignoreIfNotSupported) : base(ignoreIfNotSupported)
            {
            // A null path fails here through ThrowingPolicy; an empty string is accepted.
            if (exportPath == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("exportPath"));

            m_exportPath = exportPath;
            }

        public string ExportPath { get { return m_exportPath; } }
        }
    }
