// Stands in for the CAD host's add-in API (older names, Bentley.MicroStation): the attribute that marks an
// add-in class with its task id and key-in table, and the add-in base that the host creates with its MDL
// descriptor, starts through Run and tells when it is unloaded.
using System;

namespace Bentley.MicroStation
    {
    /// <summary>Marks the class the host creates when it loads the assembly.</summary>
    [AttributeUsage (AttributeTargets.Class, AllowMultiple = false)]
    public partial class AddInAttribute : Attribute
        {
        /// <summary>The task id under which the host knows the add-in (MDL LOAD, key-in prefixes).</summary>
        public string MdlTaskID { get; set; }
        /// <summary>The name of the embedded resource holding the add-in's key-in table.</summary>
        public string KeyinTree { get; set; }
        public string Password { get; set; }
        }

    /// <summary>The base of an add-in: created by the host through ctor(IntPtr mdlDesc), started by Run.</summary>
    public abstract partial class AddIn
        {
        private readonly IntPtr m_mdlDesc;

        protected AddIn (IntPtr mdlDesc)
            {
            m_mdlDesc = mdlDesc;
            }

        /// <summary>Called by the host once the add-in is created; a non-zero result unloads it.</summary>
        public abstract int Run (string[] commandLine);

        public IntPtr GetMdlDescriptor () { return m_mdlDesc; }

        public partial class UnloadedEventArgs : EventArgs
            {
            }

        public delegate void UnloadedEventHandler (AddIn sender, UnloadedEventArgs eventArgs);

        /// <summary>Raised when the host unloads the add-in (at EXIT or the end of its input).</summary>
        public event UnloadedEventHandler UnloadedEvent;

        protected virtual void OnUnloaded (UnloadedEventArgs eventArgs)
            {
            UnloadedEventHandler handler = UnloadedEvent;
            if (null != handler)
                handler (this, eventArgs);
            }

        internal void Unload () { OnUnloaded (new UnloadedEventArgs ()); }
        }
    }
