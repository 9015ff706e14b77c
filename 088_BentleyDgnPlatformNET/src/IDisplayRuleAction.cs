using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;


namespace Bentley.DgnPlatformNET
    {
    /// <summary> Managed wrapper for the IDisplayRuleAction abstract class </summary>
    public abstract partial class IDisplayRuleAction : IDisposable
        {
        /// <summary> Creates the managed part of an action </summary>
        public IDisplayRuleAction()
            {
            }
            
        /// <summary> For internal use only </summary>
        abstract public IDisplayRuleAction Clone(DgnFile file);
        
        private unsafe Bentley.DgnPlatform.IDisplayRuleAction* m_action;
        private unsafe ReleaseMarshaller* m_marshaller;
        /// <summary>
        /// Gives the raw action pointer to code in this assembly.
        /// </summary>
        internal unsafe Bentley.DgnPlatform.IDisplayRuleAction* Native {get{return m_action;}}

        /// <summary> Accessor method for action type </summary>
        /// <returns> The ActionID of this action </returns>
        public unsafe DisplayRuleActionId GetActionId()
            { return (DisplayRuleActionId) Bentley.DgnPlatformNET.Module1.epu(m_action); }

        /// <summary> Determine equality  </summary>
        [return:MarshalAs(UnmanagedType.U1)]
        public unsafe bool Equals(IDisplayRuleAction action)
            {return Bentley.DgnPlatformNET.Module1.ept(this.m_action, action.m_action);}

        #region Bridge To CPP Functionality
        /// <summary>The native version of the Dispose method</summary>
        /// <param name="disposing">True if user called Dispose(), false if .NET garbage collector called Finalize().</param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // True means Dispose() was called from code; false means the finalizer path.
            if (disposing)
                {
                OnDispose();
                }
            else
                {
                OnFinalize();
                }
            }
        /// <summary>
        /// Disposes of this object's unmanaged resources
        /// </summary>
        public void Dispose()
            {
            Dispose (true);
            // Stops a second release by the finalizer.
            GC.SuppressFinalize (this);
            }
        #endregion
        }
    }
