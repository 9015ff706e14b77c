/*
 * Shows a DConcreteTrenchSupportTool dialog for a native data manager and tree, and writes the
 * edited support parameters back through a native string pointer. ___ShowDialog stores both native
 * pointers, builds the form, runs it modally, copies ___cSupportParameters out and disposes the
 * form. One instance is shared through getInstance, so each call overwrites the pointers left by
 * the previous call.
 */
using System;
using System.Windows.Forms;
using Native;
using System.Runtime.InteropServices;

namespace Bentley.RCM.TDS
{
    public partial class ecCPEditToolWrapper : IDisposable
    {
        /// <summary>
        /// Tree pointer set by ___ShowDialog; it is not owned here and is never freed.
        /// </summary>
        unsafe ecTree* _opSupportTree;
        private Bentley.RCM.UI.DConcreteTrenchSupportTool _oCPEditTool;
        private Bentley.RCM.UI.Info2UI2 _oPInfo2UI;
        private string sPartName;
        unsafe ecR5CPDataManager* _opCPDataManager;
        /// <summary>
        /// Shared instance returned by getInstance; it is created on first use and never cleared.
        /// </summary>
        private static ecCPEditToolWrapper _oPInstance = null;
        #region public member functions

        /// <summary>
        /// get instance of the CPEditTool wrapper
        /// </summary>
        public static ecCPEditToolWrapper getInstance()
        {
            if (_oPInstance == null)
            {
                _oPInstance = new ecCPEditToolWrapper();
            }
            return _oPInstance;
        }


        public unsafe ecCPEditToolWrapper()
        {
            _opCPDataManager = null;
        }

        /// <summary>
        /// Returns Abort at once when the data manager is null, leaving the stored pointers and the
        /// form untouched; a null tree is not checked.
        /// </summary>
        unsafe public DialogResult ___ShowDialog(ecR5CPDataManager* pi_opCPDataManager, ecTree* pi_opTree, char** pio_cSupportParameters)
        {
            if (pi_opCPDataManager == null)
            {
                return DialogResult.Abort;
            }
            // Both pointers are stored before _initForm runs, so the form set-up sees the current
            // tree and data manager rather than those of an earlier call.
            _opSupportTree = pi_opTree;
            _opCPDataManager = pi_opCPDataManager;
            _initForm();

            // The dialog's own result is discarded, so how the user closed the form does not
            // change what this method returns.
            _oCPEditTool.ShowDialog();
            // Copies the form's support-parameter string into the caller's native buffer after the
            // dialog closes and before the form is disposed.
            Module1.SetNativeString(_oCPEditTool.___cSupportParameters, pio_cSupportParameters);


            // The form is disposed after each showing, so the next call must build it again
            // through _initForm.
            _releaseForm();
            return DialogResult.OK;
        }

        #endregion

        #region private member functions

        private void _releaseForm()
        {
            ((IDisposable)_oCPEditTool)?.Dispose();
        }


        void _OnPropertyItemValueChanging(ref string pi_cValue)
        {
            sPartName = pi_cValue;
        }

        #endregion

        #region common dispose methods

        /// <summary>
        /// With disposing true the form, info object and data-manager pointer are only set to null;
        /// the tree pointer keeps its value.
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
