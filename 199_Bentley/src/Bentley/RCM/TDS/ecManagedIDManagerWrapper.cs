/*
 * Specializes the shared manager wrapper for the DIDManager dialog. It supplies the dialog
 * instance and wires the dialog's button and closing callbacks. On disposal it hides the filter
 * window before the base class cleans up.
 */
using System;
using System.Windows.Forms;

using System.Runtime.InteropServices;

using Bentley.RCM.UI;
using Bentley.RCM.UI.Common;

namespace Bentley.RCM.TDS
{
	public unsafe class ecManagedIDManagerWrapper : ecManagedBaseManagerWrapper
	{

		static ecManagedIDManagerWrapper _oIDMgrCreateWrapper = null;

		public static ecManagedIDManagerWrapper ___GetInstance()
		{
		    if (_oIDMgrCreateWrapper == null)
		    {
		        _oIDMgrCreateWrapper = new ecManagedIDManagerWrapper();
		    }
		    return _oIDMgrCreateWrapper;
		}

		public static void ___DeleteInstance()
		{
			if (_oIDMgrCreateWrapper != null) {
					_oIDMgrCreateWrapper.Dispose();
					_oIDMgrCreateWrapper = null;
				}
		}
		
		void _releaseResources()
		{
			ecManagedFilterWrapper.___GetInstance().___SetInvisible();
		}
		
		ecManagedIDManagerWrapper(): base()
		{
			System.Boolean succeeded = false;
			try {
			    // The casts that follow require _oManager to hold a DIDManager already; Action1
			    // and Cancel clicks both go to _OnOKButtonClicked.
			    _dialogName = "DIDManager";

			    ((DIDManager)_oManager).CallbackOnAction1ButtonClick += _OnOKButtonClicked;
			    ((DIDManager)_oManager).CallbackOnCancelButtonClick += _OnOKButtonClicked;
			    ((DIDManager)_oManager).CallbackOnClosingDialog += _OnDialogClose;
			    
			    succeeded = true;
			}

			finally
			{
				// If anything above throws, the partly built base wrapper is disposed here before
				// the exception propagates.
				if (!succeeded)
					base.Dispose(true);
			}
		}

		protected override void __CreateManagerDialog()
		{
			_oManager = new DIDManager();
		}
		
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean disposing)
        {
			if (disposing == true)
            {
				// base.Dispose sits in finally so that base cleanup still runs if hiding the
				// filter window throws.
				try
				{
					_releaseResources(); 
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
