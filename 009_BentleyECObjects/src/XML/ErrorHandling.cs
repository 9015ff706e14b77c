using System;
using System.Xml.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.XML
    {
    /// <summary> This NamespaceDoc class is here only for the purpose of providing documentation about this namespace at the assembly level. </summary>
    class NamespaceDoc
        { }

    /// <summary>
    /// Sets ECSchemaXmlReader.IgnoreMissingSchemaReferences to true so that referenced schemas that cannot be found
    /// do not cause an exception, and sets it back to its original value when disposed.
    /// </summary>
    public sealed class SuppressMissingSchemaReferenceExceptions : IDisposable
        {
        /// <summary>
        /// Value of the static flag before this scope began, put back on Dispose.
        /// </summary>
        internal bool OriginalValue { get; private set; }
        /// <summary>
        /// Constructor
        /// </summary>
        public SuppressMissingSchemaReferenceExceptions()
            {
            // The previous value is saved first so nested scopes restore in the right order when
            // disposed innermost first.
            OriginalValue = ECSchemaXmlReader.IgnoreMissingSchemaReferences;
            ECSchemaXmlReader.IgnoreMissingSchemaReferences = true;
            }
        /// <summary>
        /// Ensures IgnoreMissingSchemaReferences is set back to the original value.
        /// </summary>
        public void Dispose()
            {
            // The flag is static, so the change is seen by every thread using the reader while the
            // scope is open.
            ECSchemaXmlReader.IgnoreMissingSchemaReferences = OriginalValue;
            GC.SuppressFinalize(this);
            }
        }
    }
