/*
 * Gives lazy single-instance access to a manager holding a pointer to a native extension table.
 * The first read of Instance creates it and later reads reuse it; disposing runs Cleanup.
 */
using System;

namespace Bentley.Civil.Export
    {
    internal unsafe partial class DWGExtensionManager : IDisposable
        {
        static DWGExtensionManager s_instance = null;
        /// <summary>
        /// This unmanaged pointer is not tracked by the garbage collector.
        /// </summary>
        std.ExtensionTable* m_extensions;

        internal static DWGExtensionManager Instance
            {
            get
                {
                if (null == s_instance)
                    s_instance = new DWGExtensionManager();
                return s_instance;
                }
            }

        /// <summary>
        /// dispose
        /// </summary>
        protected virtual void Dispose (bool disposing) { if (disposing) Cleanup(); }

        /// <summary>
        /// Used internally for .NET resource collection.
        /// </summary>
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        }
    }
