// Stands in for the CAD host's newer add-in API (Bentley.MstnPlatformNET): the attribute that marks an add-in class
// with its task id and key-in table, the add-in base that the host creates with its MDL descriptor and starts through
// Run, and its unload event. The host stand-in (stubs/ustation) loads add-ins of this API as of the older one.
using System;

namespace Bentley.MstnPlatformNET
    {
    [AttributeUsage (AttributeTargets.Class, AllowMultiple = false)]
    public partial class AddInAttribute : Attribute
        {
        public string MdlTaskID { get; set; }
        public string KeyinTree { get; set; }
        }

    public abstract partial class AddIn
        {
        private readonly IntPtr m_mdlDesc;

        protected AddIn (IntPtr mdlDesc)
            {
            m_mdlDesc = mdlDesc;
            }

        /// <summary>Called by the host once the add-in is created; a non-zero result unloads it.</summary>
        protected abstract int Run (string[] commandLine);

        public IntPtr GetMdlDescriptor () { return m_mdlDesc; }

        public partial class UnloadedEventArgs : EventArgs
            {
            }

        public delegate void UnloadedEventHandler (AddIn sender, UnloadedEventArgs eventArgs);

        /// <summary>Raised when the host unloads the add-in.</summary>
        public event UnloadedEventHandler UnloadedEvent;

        protected virtual void OnUnloaded (UnloadedEventArgs eventArgs)
            {
            UnloadedEventHandler handler = UnloadedEvent;
            if (null != handler)
                handler (this, eventArgs);
            }
        }
    }
