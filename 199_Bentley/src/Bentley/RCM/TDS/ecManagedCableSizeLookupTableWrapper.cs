/*
 * Exposes the DCableSizeLookUpTables dialog through a lazily built singleton derived from
 * ecManagedBaseManagerWrapper. The private constructor records the dialog name and attaches the
 * base handlers to the form's action, cancel and close callbacks, which the casts expect _oManager
 * to support. Callers get the wrapper from ___GetInstance and end its life with ___DeleteInstance,
 * which disposes it and clears the cache so a later request builds a new wrapper. Grid rows are
 * mapped to native tree nodes through the shared _opTree pointer.
 */
using System;
using Native;
using System.Runtime.InteropServices;

namespace Bentley.RCM.TDS
{
    public class ecManagedCableSizeLookupTableWrapper : ecManagedBaseManagerWrapper
    {
        #region private member variables

        /// <summary>
        /// Cache for the one wrapper; it returns to null after ___DeleteInstance.
        /// </summary>
        private static ecManagedCableSizeLookupTableWrapper _oCblSizeLookupTblCreateWrapper = null;

        #endregion

        #region Public member functions

        /// <summary>
        /// get instance of this wrapper class
        /// </summary>
        public static ecManagedCableSizeLookupTableWrapper ___GetInstance()
        {
            // The wrapper is built only when none is cached, so every caller between a create and
            // a delete shares the same dialog.
            if (_oCblSizeLookupTblCreateWrapper == null)
            {
                _oCblSizeLookupTblCreateWrapper = new ecManagedCableSizeLookupTableWrapper();
            }
            return _oCblSizeLookupTblCreateWrapper;
        }

        /// <summary>
        /// delete the instance
        /// </summary>
        public static void ___DeleteInstance()
        {
            // A null check makes the delete idempotent: a second call finds null and returns.
            if (_oCblSizeLookupTblCreateWrapper != null)
            {
                ((IDisposable)_oCblSizeLookupTblCreateWrapper).Dispose();
                // Resetting to null after disposal means the next request gets a newly built
                // wrapper rather than the disposed one.
                _oCblSizeLookupTblCreateWrapper = null;
            }
        }

        #endregion

        #region private member functions

        /// <summary>
        /// constructor
        /// </summary>
        private ecManagedCableSizeLookupTableWrapper()
        {
            // Guards construction: unless the try block reaches its end, the finally block treats
            // the object as half-built.
            bool bSuccess = false;
            try
            {
                // Sets the dialog name used by the base class before the callbacks are subscribed.
                _dialogName = "DCableSizeLookUpTables";
                ((Bentley.RCM.UI.DCableSizeLookUpTables)_oManager).CallbackOnAction1ButtonClick += new Bentley.RCM.UI.DCableSizeLookUpTables.Action1ButtonClick(_OnOKButtonClicked);
                ((Bentley.RCM.UI.DCableSizeLookUpTables)_oManager).CallbackOnCancelButtonClick += new Bentley.RCM.UI.DCableSizeLookUpTables.CancelButtonClick(_OnOKButtonClicked);
                ((Bentley.RCM.UI.Common.BaseForm)_oManager).CallbackOnClosingDialog += new Bentley.RCM.UI.Common.BaseForm.OnCloseDialog(_OnDialogClose);
                bSuccess = true;
            }
            finally
            {
                // Any exception thrown while subscribing, such as an InvalidCastException when
                // _oManager is of another type, triggers base.Dispose(true) before it propagates,
                // so the partly built wrapper does not keep its resources.
                if (!bSuccess)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// create dialog box for CaBle Size Lookup Table
        /// </summary>
        protected override void __CreateManagerDialog()
        {
            //create the dialog box
            _oManager = new Bentley.RCM.UI.DCableSizeLookUpTables();
        }

        /// <summary>
        /// getting the NodeInstance from Grid row.
        /// </summary>
        unsafe private ecTree.ecNodeInstance* _getNodeInstanceFromGridRow(ecR5InteropGridControl* PoGrid, int PiRow)
        {
            // Looks up the node instance for a grid row in the base class's tree through Module1;
            // the pointer is returned as is, without any check.
            return Module1.GetTreeNodeInstance(_opTree, PoGrid, PiRow);
        }

        /// <summary>
        /// Both branches pass the same disposing value on, so this override adds nothing of its own
        /// to the base disposal.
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
