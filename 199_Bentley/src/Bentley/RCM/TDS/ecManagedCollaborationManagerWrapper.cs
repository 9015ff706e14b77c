/*
 * Wraps the DCollaborationManager dialog as a singleton derived from ecManagedBaseManagerWrapper.
 * Callers obtain it through ___GetInstance, which builds it once, and release it through
 * ___DeleteInstance, which disposes it and resets the cache. Construction names the dialog and
 * links the base OK, cancel and close handlers to the form's callbacks, with cleanup in a finally
 * block if that linking fails. Grid rows can be turned into native tree node instances through
 * Module1 and the base _opTree.
 */
using System;
using Native;
using System.Runtime.InteropServices;

namespace Bentley.RCM.TDS
{
    public class ecManagedCollaborationManagerWrapper : ecManagedBaseManagerWrapper
    {
        #region private member variables

        /// <summary>
        /// Holds the current wrapper; null until first requested and again after deletion.
        /// </summary>
        private static ecManagedCollaborationManagerWrapper _oCollabMgrCreateWrapper = null;

        #endregion

        #region Public member functions

        /// <summary>
        /// get instance of this wrapper class
        /// </summary>
        public static ecManagedCollaborationManagerWrapper ___GetInstance()
        {
            // First use constructs the wrapper; later calls get that object back without any new
            // construction.
            if (_oCollabMgrCreateWrapper == null)
            {
                _oCollabMgrCreateWrapper = new ecManagedCollaborationManagerWrapper();
            }
            return _oCollabMgrCreateWrapper;
        }

        /// <summary>
        /// delete the instance
        /// </summary>
        public static void ___DeleteInstance()
        {
            // Safe to call twice: the second call sees null and skips disposal.
            if (_oCollabMgrCreateWrapper != null)
            {
                ((IDisposable)_oCollabMgrCreateWrapper).Dispose();
                // Clearing the reference lets a later ___GetInstance create a new wrapper with a
                // new dialog.
                _oCollabMgrCreateWrapper = null;
            }
        }

        #endregion

        #region private member functions

        /// <summary>
        /// constructor
        /// </summary>
        private ecManagedCollaborationManagerWrapper()
        {
            // Stays false if any statement in the try block throws, which tells the finally block
            // to clean up.
            bool bSuccess = false;
            try
            {
                // Records the dialog name in the base field ahead of the callback wiring.
                _dialogName = "DCollaborationManager";
                ((Bentley.RCM.UI.DCollaborationManager)_oManager).CallbackOnAction1ButtonClick += new Bentley.RCM.UI.DCollaborationManager.Action1ButtonClick(_OnOKButtonClicked);
                ((Bentley.RCM.UI.DCollaborationManager)_oManager).CallbackOnCancelButtonClick += new Bentley.RCM.UI.DCollaborationManager.CancelButtonClick(_OnCancelButtonClicked);
                ((Bentley.RCM.UI.Common.BaseForm)_oManager).CallbackOnClosingDialog += new Bentley.RCM.UI.Common.BaseForm.OnCloseDialog(_OnDialogClose);
                bSuccess = true;
            }
            finally
            {
                // When construction fails, base.Dispose(true) frees what the base class holds,
                // because the caller never receives an object it could dispose.
                if (!bSuccess)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// create dialog box for Collaboration Manager
        /// </summary>
        protected override void __CreateManagerDialog()
        {
            //create the dialog box
            _oManager = new Bentley.RCM.UI.DCollaborationManager();
        }

        /// <summary>
        /// getting the NodeInstance from Grid row.
        /// </summary>
        unsafe private ecTree.ecNodeInstance* _getNodeInstanceFromGridRow(ecR5InteropGridControl* PoGrid, int PiRow)
        {
            // Delegates to Module1 using the base class's native tree and the given grid and row
            // index; the returned pointer belongs to that tree.
            return Module1.GetTreeNodeInstance(_opTree, PoGrid, PiRow);
        }

        /// <summary>
        /// The override passes disposing through unchanged, so base disposal handles everything.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }

        #endregion
    }
}
