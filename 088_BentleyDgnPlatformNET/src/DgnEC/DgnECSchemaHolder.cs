/*
 * Pairs a native DgnECSchemaHolder pointer with a managed IECSchema, so callers can get the schema
 * and release the native side through the usual dispose pattern. Dispose goes to ReleaseOnDispose
 * and then suppresses finalization. The finalizer goes to ReleaseOnFinalize, which calls
 * DisposeObject with true.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Bentley.Geometry;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC.NativeBacked;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Persistence.Query;
using COMPILER_INFO = System.Runtime.CompilerServices;
using SWIG = System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>
    /// Contains both a native schema holder pointer, and the ECObjects .NET schema.
    /// </summary>
    public partial class DgnECSchemaHolder : IDisposable
        {
          private unsafe Bentley.DgnPlatform.DgnECSchemaHolder* m_nativeSchemaHolder;
		private Bentley.ECObjects.Schema.IECSchema m_schema;
        /// <summary>
        /// Used only on the finalizer path of Dispose(bool).
        /// </summary>
        private void ReleaseOnFinalize ()
            {
            this.DisposeObject(true);
            }

        #region IDisposable Members

        /// <summary>
        /// Returns the stored schema reference without consulting the native holder.
        /// </summary>
        public IECSchema GetSchema ()
            {
            return m_schema;
            }

		protected virtual void Dispose (bool disposing)
            {
            if (disposing)
            {
			this.ReleaseOnDispose ();
            }
			else
            {
			this.ReleaseOnFinalize ();
            }
            }

        public void Dispose ()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }

        ~DgnECSchemaHolder ()
            {
            Dispose (false);
            }
        #endregion IDisposable Members
        }
    }
