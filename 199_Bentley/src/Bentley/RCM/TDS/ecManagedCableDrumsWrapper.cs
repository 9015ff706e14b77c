/*
 * Wraps the DCableDrums dialog as a process-wide singleton built on ecManagedBaseManagerWrapper.
 * ___GetInstance creates the wrapper on first use, and the private constructor names the dialog
 * and subscribes the base class's OK, cancel and close handlers to the dialog's callbacks.
 * ___DeleteInstance disposes the wrapper and clears the cache, so the next ___GetInstance builds a
 * new wrapper and dialog. __CreateManagerDialog supplies the concrete form held in _oManager.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.RCM.TDS
{
    public class ecManagedCableDrumsWrapper : ecManagedBaseManagerWrapper
    {
        #region private member variables

        /// <summary>
        /// Single cached wrapper; null means none exists yet or it was deleted.
        /// </summary>
        private static ecManagedCableDrumsWrapper _oCblDrumsCreateWrapper = null;

        #endregion

        #region Public member functions

        /// <summary>
        /// get instance of this wrapper class
        /// </summary>
        public static ecManagedCableDrumsWrapper ___GetInstance()
        {
            // Lazy creation: the first call constructs the wrapper and later calls return the same
            // one until ___DeleteInstance runs.
            if (_oCblDrumsCreateWrapper == null)
            {
                _oCblDrumsCreateWrapper = new ecManagedCableDrumsWrapper();
            }
            return _oCblDrumsCreateWrapper;
        }

        /// <summary>
        /// delete the instance
        /// </summary>
        public static void ___DeleteInstance()
        {
            // Calling this when no instance exists does nothing, so repeated deletes do no harm.
            if (_oCblDrumsCreateWrapper != null)
            {
                ((IDisposable)_oCblDrumsCreateWrapper).Dispose();
                // Clearing the field after Dispose stops ___GetInstance from handing out the
                // disposed wrapper.
                _oCblDrumsCreateWrapper = null;
            }
        }

        #endregion

        #region private member functions

        /// <summary>
        /// constructor
        /// </summary>
        private ecManagedCableDrumsWrapper()
        {
            // bSuccess becomes true only after every subscription succeeds, so the finally block
            // can tell a failed construction from a normal one.
            bool bSuccess = false;
            try
            {
                // The dialog name is set before the callbacks are attached to _oManager.
                _dialogName = "DCableDrums";
                ((Bentley.RCM.UI.DCableDrums)_oManager).CallbackOnAction1ButtonClick += new Bentley.RCM.UI.DCableDrums.Action1ButtonClick(_OnOKButtonClicked);
                ((Bentley.RCM.UI.DCableDrums)_oManager).CallbackOnCancelButtonClick += new Bentley.RCM.UI.DCableDrums.CancelButtonClick(_OnCancelButtonClicked);
                ((Bentley.RCM.UI.Common.BaseForm)_oManager).CallbackOnClosingDialog += new Bentley.RCM.UI.Common.BaseForm.OnCloseDialog(_OnDialogClose);
                bSuccess = true;
            }
            finally
            {
                // If a cast fails because _oManager is not a DCableDrums, or if _oManager is null,
                // the base resources are released here before the exception leaves the
                // constructor.
                if (!bSuccess)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// create dialog box for CaBle Drum
        /// </summary>
        protected override void __CreateManagerDialog()
        {
            //create the dialog box
            _oManager = new Bentley.RCM.UI.DCableDrums();
        }

        /// <summary>
        /// getting the NodeInstance from Grid row.
        /// </summary>
        unsafe private ecTree.ecNodeInstance* _getNodeInstanceFromGridRow(ecR5InteropGridControl* PoGrid, int PiRow)
        {
            // The row is mapped to a tree node instance by Module1, which uses the base class's
            // _opTree pointer.
            return Module1.GetTreeNodeInstance(_opTree, PoGrid, PiRow);
        }

        /// <summary>
        /// The disposing flag is passed to the base unchanged in both branches, so all the release
        /// work is done by ecManagedBaseManagerWrapper.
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
