/*
 * Holds one shared wrapper around a CPEdit form, an Info2UI2 object and a native data-manager
 * pointer, handed out by getInstance. The constructor only clears the pointer, and Dispose drops
 * the managed and native references without freeing any native object.
 */
using System;
using System.Windows.Forms;
using Native;
using System.Runtime.InteropServices;

namespace Bentley.RCM.TDS
{
    public class ecCPEditTool2Wrapper : IDisposable
    {
        private Bentley.RCM.UI.CPEdit _oCPEditTool;
        private Bentley.RCM.UI.Info2UI2 _oPInfo2UI;
        private string sPartName;
        unsafe ecR5CPDataManager* _opCPDataManager;
        /// <summary>
        /// Cached instance behind getInstance; it stays set for the life of the process because
        /// nothing here clears it.
        /// </summary>
        private static ecCPEditTool2Wrapper _oPInstance = null;
        #region public member functions

        /// <summary>
        /// get instance of the CPEditTool wrapper
        /// </summary>
        public static ecCPEditTool2Wrapper getInstance()
        {
            // The instance is created lazily on the first call, and every later call returns that
            // same object.
            if (_oPInstance == null)
            {
                _oPInstance = new ecCPEditTool2Wrapper();
            }
            return _oPInstance;
        }


        public unsafe ecCPEditTool2Wrapper()
        {
            _opCPDataManager = null;
        }
        #endregion

        #region private member functions

        private void _releaseForm()
        {
            ((IDisposable)_oCPEditTool)?.Dispose();
        }


        /// <summary>
        /// The edited value is passed by reference, but only a copy is kept in sPartName and the
        /// caller's string is left unchanged.
        /// </summary>
        void _OnPropertyItemValueChanging(ref string pi_cValue)
        {
            sPartName = pi_cValue;
        }

        #endregion

        #region common dispose methods

        /// <summary>
        /// Only the managed path (disposing true) does any work, and it only nulls the references;
        /// the finalizer path does nothing.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                //native::Dispose
                _oPInfo2UI = null;
                _oCPEditTool = null;
                _opCPDataManager = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
