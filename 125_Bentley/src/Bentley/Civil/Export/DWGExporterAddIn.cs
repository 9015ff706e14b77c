/*
 * Hosts the add-in that MicroStation loads under task ID CIVDWGEXP. The constructor records the
 * instance in a static field. Run registers adapters through Module1 and then passes the add-in's
 * own MDL descriptor to a lock-count increment. Dispose clears the static field again.
 */
using System;
using Bentley.MicroStation;

namespace Bentley.Civil.Export
{
    #region COMMAND AddIn
    [AddIn(MdlTaskID="CIVDWGEXP")]
    public class DWGExporterAddIn : AddIn, IDisposable
        {
        static DWGExporterAddIn s_singleton = null;

        private DWGExporterAddIn(IntPtr mdlDescIn)
            : base (mdlDescIn)
            {
            s_singleton = this;
            }

        private void Cleanup()
            {
            s_singleton = null;
            }

        /// <summary>
        /// The main entry point.
        /// </summary>
        /// <param name="commandLine">command line</param>
        /// <returns>int</returns>

        public override int Run(string[] commandLine)
            {
            unsafe
                {
                Module1.RegisterAdapters();

                IntPtr p = this.GetMdlDescriptor();
                // GetMdlDescriptor returns an IntPtr, so it is reinterpreted as a native mdlDesc
                // pointer before the native call can take it.
                mdlDesc* desc = (mdlDesc*)p.ToPointer();
                Module1.mdlSystem_incrementLockCount(desc);
                }
            return 0;
        }

        /// <summary>
        /// Releases any unmanaged resources used by the component.
        /// </summary>
        protected new virtual void Dispose(bool disposing) {  if (disposing) Cleanup();  }

        /// <summary>
        /// Sealed so subclasses extend only Dispose(bool); passing true routes to Cleanup, which
        /// nulls the static field.
        /// </summary>
        public sealed override void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        }
    #endregion
}
