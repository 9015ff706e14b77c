/*
 * Specializes the shared manager wrapper for the DPanelManager dialog. It supplies the dialog
 * instance, connects the OK, cancel and closing callbacks, and maps a grid row to a native tree
 * node instance. Disposal is handed to the base class.
 */
using System;
using System.Windows.Forms;

using System.Runtime.InteropServices;

using Bentley.RCM.UI;
using Bentley.RCM.UI.Common;

namespace Bentley.RCM.TDS
{
    public unsafe class ecManagedPanelManagerWrapper : ecManagedBaseManagerWrapper
    {
        static ecManagedPanelManagerWrapper _oPnlMgrCreateWrapper = null;

        public static ecManagedPanelManagerWrapper ___GetInstance()
        {
            if (_oPnlMgrCreateWrapper == null)
            {
                _oPnlMgrCreateWrapper = new ecManagedPanelManagerWrapper();
            }
            return _oPnlMgrCreateWrapper;
        }

        public static void ___DeleteInstance()
        {
            if (_oPnlMgrCreateWrapper != null)
            {
                _oPnlMgrCreateWrapper.Dispose();
                _oPnlMgrCreateWrapper = null;
            }
        }
		
		void _releaseResources()
		{
			
		}

        ecManagedPanelManagerWrapper()
            : base()
        {
            bool succeeded = false;
            try
            {
                // The casts below require _oManager to hold a DPanelManager already; an
                // InvalidCastException or NullReferenceException would reach the finally block.
                _dialogName = "DPanelManager";

                ((DPanelManager)_oManager).CallbackOnAction1ButtonClick += _OnOKButtonClicked;
                ((DPanelManager)_oManager).CallbackOnCancelButtonClick += _OnCancelButtonClicked;
                ((DPanelManager)_oManager).CallbackOnClosingDialog += _OnDialogClose;


                succeeded = true;
            }

            finally
            {
                // On failure, the partly built base wrapper is disposed before the exception
                // leaves the constructor.
                if (!succeeded)
                    base.Dispose(true);
            }
        }

        protected override void __CreateManagerDialog()
        {
            _oManager = new DPanelManager();
        }

        /// <summary>
        /// Looks up the node through Module1.GetTreeNodeInstance, passing the inherited _opTree
        /// together with the grid and row.
        /// </summary>
        ecTree.ecNodeInstance* _getNodeInstanceFromGridRow(ecR5InteropGridControl* PoGrid, int PiRow)
        {
            return Module1.GetTreeNodeInstance(_opTree, PoGrid, PiRow);
        }
		
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean disposing)
        {
			// Both the disposing and the non-disposing paths end in base.Dispose with the same
			// flag.
			if (disposing == true)
            {                   
					try
					{
						
					}
                    finally
                    {
                        base.Dispose(disposing); 
                    }
            }
            else
                base.Dispose(false); 
        }
        
    }
}
