/*
 * Wraps the DAutoRotingEntryPoints dialog as a lazily created singleton built on the shared
 * manager-wrapper base. The private constructor casts _oManager to that dialog type. It hooks the
 * action and cancel buttons to _OnOKButtonClicked and the close event to _OnDialogClose, so
 * _oManager must already hold the dialog that __CreateManagerDialog creates. ___DeleteInstance
 * disposes the instance, and disposal runs the empty local release before the base release.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Bentley.MicroStation;
using Bentley.RCM.UI.Common;
using Bentley.RCM.UI;
using Telerik.WinControls.UI;


namespace Bentley.RCM.TDS
{
    public partial class ecManagedAutoRouterEPWrapper : ecManagedBaseManagerWrapper 
    {
        /// <summary>
        /// Null until the first ___GetInstance call, and null again after ___DeleteInstance; the
        /// next ___GetInstance then builds a fresh wrapper and dialog.
        /// </summary>
        private static ecManagedAutoRouterEPWrapper _oAutoRouterEPCreateWrapper = null;

        public static ecManagedAutoRouterEPWrapper ___GetInstance()
        {
            if (null == _oAutoRouterEPCreateWrapper)
                _oAutoRouterEPCreateWrapper = new ecManagedAutoRouterEPWrapper();
            return _oAutoRouterEPCreateWrapper;
        }

        public static void ___DeleteInstance()
        {
            if (null != _oAutoRouterEPCreateWrapper)
            {
                if (null != _oAutoRouterEPCreateWrapper)
                    _oAutoRouterEPCreateWrapper.Dispose();
                _oAutoRouterEPCreateWrapper = null;
            }
        }

		private void ReleaseResources()
		{
		}
        

        // overwrites the title line of the dialog
        public void _overwriteDialogCaption(string p_NewCaption)
        {
            // A null caption leaves the current title unchanged.
            if (null != p_NewCaption)
            {
                this._oManager.Text = p_NewCaption;
            }
        }

        /// <summary>
        /// Falls back to HelpContextIds.Contents when there is no dialog or it has already been
        /// disposed.
        /// </summary>
        public string ___getHelpContextId()
        {
            if (_oManager != null && !_oManager.IsDisposed)
                return _oManager.HelpContextId;

            return HelpContextIds.Contents;
        }

        /// <summary>
        /// Silently ignored when there is no live dialog.
        /// </summary>
        public void ___setHelpContextId(string pi_eHelpContextId)
        {
            if (_oManager != null && !_oManager.IsDisposed)
                _oManager.HelpContextId = pi_eHelpContextId;
        }

        private ecManagedAutoRouterEPWrapper()
            : base ()
        {
            bool bCtorComplete = false;
            try {

                // Both the action and cancel buttons are wired to the same _OnOKButtonClicked
                // handler.
                _dialogName = "DAutoRotingEntryPoints";
                ((DAutoRotingEntryPoints)this._oManager).CallbackOnAction1ButtonClick += new DAutoRotingEntryPoints.Action1ButtonClick(_OnOKButtonClicked);
                ((DAutoRotingEntryPoints)this._oManager).CallbackOnCancelButtonClick += new DAutoRotingEntryPoints.CancelButtonClick(_OnOKButtonClicked);
                ((DAutoRotingEntryPoints)this._oManager).CallbackOnClosingDialog += new BaseForm.OnCloseDialog (_OnDialogClose);

                bCtorComplete = true;
            }
            finally
            {
                // If any hookup above throws, bCtorComplete stays false and the base is disposed
                // before the exception leaves, so the partly built wrapper does not keep native
                // grids or the dialog alive.
                if (!bCtorComplete)
                    base.Dispose(true);
            }
		}

        protected override void __CreateManagerDialog()
		{
            this._oManager = new DAutoRotingEntryPoints();
		}
        

        unsafe private global::ecTree.ecNodeInstance* _getNodeInstanceFromGridRow(global::ecR5InteropGridControl* PoGrid, int PiRow)
		{
			return global::Module1.GetTreeNodeInstance(_opTree, PoGrid, PiRow);
		}

		/// <summary>
		/// The local release runs first and the base release sits in finally, so base resources are
		/// freed even if ReleaseResources throws; HandleProcessCorruptedStateExceptions lets
		/// corrupted-state exceptions reach this method.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.I1)] bool A_0)
		{
		    if (A_0) 
			{
				try
				{
					ReleaseResources();
				}
				finally 
				{
					base.Dispose(true);
				}
			}
		    else
		    {
                base.Dispose(false);
		    }
		}
    }
}
