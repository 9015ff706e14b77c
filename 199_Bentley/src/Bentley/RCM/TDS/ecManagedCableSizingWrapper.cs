/*
 * Provides a singleton wrapper for the DCableSizing dialog on top of ecManagedBaseManagerWrapper.
 * On first request the private constructor sets the dialog name and routes the dialog's action,
 * cancel and closing callbacks to handlers in the base class. ___DeleteInstance disposes the
 * wrapper and forgets it, so the next request starts from scratch. __CreateManagerDialog creates
 * the DCableSizing form that the constructor's casts expect to find in _oManager.
 */
using System;
using Native;
using System.Runtime.InteropServices;

namespace Bentley.RCM.TDS
{
    public class ecManagedCableSizingWrapper : ecManagedBaseManagerWrapper
    {
        #region private member variables

        /// <summary>
        /// The single live wrapper, or null before the first request and after deletion.
        /// </summary>
        private static ecManagedCableSizingWrapper _oCblSizingCreateWrapper = null;

        #endregion

        #region Public member functions

        /// <summary>
        /// get instance of this wrapper class
        /// </summary>
        public static ecManagedCableSizingWrapper ___GetInstance()
        {
            // Creates the wrapper on demand; the same object is returned until it is deleted.
            if (_oCblSizingCreateWrapper == null)
            {
                _oCblSizingCreateWrapper = new ecManagedCableSizingWrapper();
            }
            return _oCblSizingCreateWrapper;
        }

        /// <summary>
        /// delete the instance
        /// </summary>
        public static void ___DeleteInstance()
        {
            // Does nothing when no wrapper exists; otherwise it disposes the wrapper before
            // clearing the reference.
            if (_oCblSizingCreateWrapper != null)
            {
                ((IDisposable)_oCblSizingCreateWrapper).Dispose();
                // Without this reset ___GetInstance would keep returning the disposed wrapper.
                _oCblSizingCreateWrapper = null;
            }
        }

        #endregion

        #region private member functions

        /// <summary>
        /// constructor
        /// </summary>
        private ecManagedCableSizingWrapper()
        {
            // The flag lets the finally block release base resources only when construction
            // stopped partway.
            bool bSuccess = false;
            try
            {
                // The dialog name is assigned before the callback subscriptions that follow.
                _dialogName = "DCableSizing";
                ((Bentley.RCM.UI.DCableSizing)_oManager).CallbackOnAction1ButtonClick += new Bentley.RCM.UI.DCableSizing.Action1ButtonClick(_OnOKButtonClicked);
                ((Bentley.RCM.UI.DCableSizing)_oManager).CallbackOnCancelButtonClick += new Bentley.RCM.UI.DCableSizing.CancelButtonClick(_OnOKButtonClicked);
                ((Bentley.RCM.UI.Common.BaseForm)_oManager).CallbackOnClosingDialog += new Bentley.RCM.UI.Common.BaseForm.OnCloseDialog(_OnDialogClose);
                bSuccess = true;
            }
            finally
            {
                // A failure in any cast or subscription calls base.Dispose(true), and the
                // exception then continues to the caller of ___GetInstance.
                if (!bSuccess)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// create dialog box for Cable Sizing
        /// </summary>
        protected override void __CreateManagerDialog()
        {
            //create the dialog box
            _oManager = new Bentley.RCM.UI.DCableSizing();
        }

        /// <summary>
        /// getting the NodeInstance from Grid row.
        /// </summary>
        unsafe private ecTree.ecNodeInstance* _getNodeInstanceFromGridRow(ecR5InteropGridControl* PoGrid, int PiRow)
        {
            // Module1 resolves the grid row against the shared _opTree, so the result refers to
            // nodes in that native tree.
            return Module1.GetTreeNodeInstance(_opTree, PoGrid, PiRow);
        }

        /// <summary>
        /// Forwards disposal to the base with the same flag; the wrapper has no extra state of its
        /// own to release.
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
