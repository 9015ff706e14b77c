using StatusHandler = Bentley.GeometryNET.StatusHandler;
using System;
using System.Runtime.InteropServices;


namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Data structure describing a single LxoManager or LxoProcess
    /// process. Note that this base class stores only the common
    /// portions of a procedure definition (such as comments), and
    /// each derived class is responsible for storing the procedure-specific
    /// portion of its definition (such as code and parameter definition).
    /// </summary>
    public partial class LxoProcedure
        {
        /// <summary>
        /// container is stored alongside the native peer. It is kept only as a reference, and
        /// nothing is released from it.
        /// </summary>
        internal unsafe LxoProcedure (Bentley.DgnPlatform.LxoProcedure* peer, object container)
            {
            m_native = peer;
            m_container = container;
            }

        /// <summary>
        /// get this procedure's type
        /// </summary>
        public unsafe ProcedureType     Type
            {
            get
                {
                return  (ProcedureType) NativeMethods.LxoProcedure_GetType (m_native);
                }
            }


        /// <summary>
        /// Initialize this procedure to contain defaults. Overrides should 
        /// also initialize the developmentCode and exposedCode (for those procedure
        /// types that derive from that class).
        /// </summary>
        public unsafe void InitDefaults()
            {
            NativeMethods.LxoProcedure_InitDefaults (m_native);
            }


        /// <summary>
        /// Copies the attributes of a procedure.
        /// This is used to copy procedures into procedure containers.
        /// Note that containment information is not copied.
        /// </summary>
        public unsafe void Copy (LxoProcedure rhs)
            {
            // A null rhs is reported under the parameter name "source".
            StatusHandler.VerifyNotNull (rhs, "source");
            NativeMethods.LxoProcedure_Copy (m_native, rhs.m_native);
            GC.KeepAlive (rhs);
            }


        /// <summary>
        /// Compares two procedure definitions; returns true if they are the same,
        /// false otherwise
        /// </summary>
        [return: MarshalAsAttribute (UnmanagedType.U1)]
        public unsafe bool Equals (LxoProcedure rhs)
            {
            // The reference-equality shortcut skips the native comparison when an object is
            // compared with itself.
            if (null == rhs)
                return false;

            if ((object)rhs == (object)this)
                return true;

            // rhs is kept reachable until the native comparison returns.
            bool retVal = NativeMethods.LxoProcedure_Equals (m_native, rhs.m_native);
            GC.KeepAlive (rhs);

            return retVal;
            }


        protected unsafe Bentley.DgnPlatform.LxoProcedure*             m_native;
        protected object                    m_container;
        }


}
