/*
 * Wraps the DDisplayManager dialog as a singleton derived from ecManagedBaseManagerWrapper.
 * ___GetInstance builds the wrapper once, and ___DeleteInstance disposes it and clears the cache.
 * Unlike the other manager wrappers, this class declares its own cancel and close handlers; C#
 * name lookup finds these before any base members of the same name, so the constructor subscribes
 * these to the form's cancel and closing callbacks. Cancel clears the dialog's content-changed
 * state, and close does nothing.
 */
using System;
using Native;
using System.Runtime.InteropServices;

namespace Bentley.RCM.TDS
{
    public class ecManagedDisplayManagerWrapper : ecManagedBaseManagerWrapper
    {
        #region private member variables

        /// <summary>
        /// The shared wrapper; null means ___GetInstance must build a new one.
        /// </summary>
        private static ecManagedDisplayManagerWrapper _oDispMgrCreateWrapper = null;

        #endregion
        #region Public member functions

        /// <summary>
        /// get instance of this wrapper class
        /// </summary>
        public static ecManagedDisplayManagerWrapper ___GetInstance()
        {
            // Constructs the wrapper only on the first request, or after a delete.
            if (_oDispMgrCreateWrapper == null)
            {
                _oDispMgrCreateWrapper = new ecManagedDisplayManagerWrapper();
            }
            return _oDispMgrCreateWrapper;
        }

        /// <summary>
        /// delete the instance
        /// </summary>
        public static void ___DeleteInstance()
        {
            // A repeated call finds null and returns without disposing anything.
            if (_oDispMgrCreateWrapper != null)
            {
                ((IDisposable)_oDispMgrCreateWrapper).Dispose();
                _oDispMgrCreateWrapper = null;
            }
        }

        #endregion

        #region private member functions

        /// <summary>
        /// constructor
        /// </summary>
        private ecManagedDisplayManagerWrapper()
        {
            // The try/finally pair frees base resources if any subscription below throws.
            bool bSuccess = false;
            try
            {
                // The dialog name is set first, then the three callbacks are wired.
                _dialogName = "DDisplayManager";
                ((Bentley.RCM.UI.DDisplayManager)_oManager).CallbackOnAction1ButtonClick += new Bentley.RCM.UI.DDisplayManager.Action1ButtonClick(_OnOKButtonClicked);
                ((Bentley.RCM.UI.DDisplayManager)_oManager).CallbackOnCancelButtonClick += new Bentley.RCM.UI.DDisplayManager.CancelButtonClick(_OnCancelButtonClicked);
                ((Bentley.RCM.UI.Common.BaseForm)_oManager).CallbackOnClosingDialog += new Bentley.RCM.UI.Common.BaseForm.OnCloseDialog(_OnDialogClose);
                bSuccess = true;
            }
            finally
            {
                if (!bSuccess)
                {
                    // Runs only on a failed construction; the exception still propagates after
                    // cleanup.
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// create dialog box for Display Manager
        /// </summary>
        protected override void __CreateManagerDialog()
        {
            //create the dialog box
            _oManager = new Bentley.RCM.UI.DDisplayManager();
        }

        /// <summary>
        /// getting the NodeInstance from Grid row.
        /// </summary>
        unsafe private ecTree.ecNodeInstance* _getNodeInstanceFromGridRow(ecR5InteropGridControl* PoGrid, int PiRow)
        {
            // Maps the grid row through Module1 to a node of the base class's native tree.
            return Module1.GetTreeNodeInstance(_opTree, PoGrid, PiRow);
        }

        /// <summary>
        /// cancel button click handler.
        /// </summary>
        void _OnCancelButtonClicked(object sender, EventArgs e)
        {
            // Passing false resets the content-changed flag, so cancelled edits are no longer
            // reported as changes.
            _oManager.___ResetContentChanged(false);
        }

        /// <summary>
        /// dialog close handler
        /// </summary>
        void _OnDialogClose()
        {
        }

        /// <summary>
        /// The flag goes to the base as given; this class holds nothing else that needs releasing.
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
