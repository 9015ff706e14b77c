/*
 * Lazily creates one shared instance that connects native callers to a managed raceway fill
 * dialog. ___getValueFromGrid reads a cell through the dialog's objectTreePropertiesMgr and
 * returns the text to native code through _ToRefString. _ToRefString keeps one static UTF-16
 * buffer and frees it at the start of the next call. _ProcessOperations copies each row's
 * operation from a native grid into a managed handler and then processes the whole batch. Disposal
 * releases the native grid control and the dialog.
 */
using System;

using System.Windows.Forms;

using System.Runtime.InteropServices;

using System.Diagnostics;
using System.Threading;

using Bentley.RCM.UI;
using Bentley.RCM.UI.Common;

namespace Bentley.RCM.TDS
{
    public unsafe class ecManagedRacewayFillInfoWrapper : IDisposable
    {
        /// <summary>
        /// Null until the first ___GetInstance call, and cleared by ___DeleteInstance after
        /// disposal.
        /// </summary>
        static ecManagedRacewayFillInfoWrapper _oRWFillInfoCreateWrapper = null;
        /// <summary>
        /// Set to 1 while _ToRefString runs. The buffer it guards is static and shared across
        /// calls.
        /// </summary>
        static int _refStringCounter;
        static char* _refString;

        ecTree* _opRWFillInfoTree;
        DCFCFillInfo _oRWFillInfo;
        
        ecR5InteropGridControl* _opGridData;

        ecCableFillCalc *pi_CFC;
        ecObjectRef *pi_ObjectRef;
        Int32 pi_bRModel;

        public static ecManagedRacewayFillInfoWrapper ___GetInstance()
        {
            if (_oRWFillInfoCreateWrapper == null)
            {
                _oRWFillInfoCreateWrapper = new ecManagedRacewayFillInfoWrapper();
            }

            return _oRWFillInfoCreateWrapper;
        }

        public static void ___DeleteInstance()
        {
            if (_oRWFillInfoCreateWrapper != null)
            {
                _oRWFillInfoCreateWrapper.Dispose();
                _oRWFillInfoCreateWrapper = null;
            }
        }
		
        void _releaseResources()
        {
			if(_opGridData != null)
			{
				Module1.ReleaseGridControl(_opGridData);
				Module1.delete((void*)_opGridData, 96ul);
			}
			
            if(_oRWFillInfo != null)
           		_oRWFillInfo.Dispose();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ___getValueFromGrid(char* pi_cGridName, char* pi_cFunName, int pi_iRowid, int pi_iColid, char** pio_cValue)
        {
            String cValue = null;
            // This grid is read without any tab selection. A null result makes _ToRefString free
            // and zero the caller's slot.
            _oRWFillInfo.objectTreePropertiesMgr.___GetValueFromGrid(Module1.ReadNativeString(pi_cGridName), Module1.ReadNativeString(pi_cFunName), pi_iRowid, pi_iColid, ref cValue);
            _ToRefString(cValue, pio_cValue);
            return true;
        }

        unsafe void _ProcessOperations(ecR5InteropGridControl* pi_opGridData, ecR5InteropGridControl* pi_opGridProperties, ObjectTreeGridHandler pi_opObjectTreeProperties)
        {
            // The row count comes from the native grid and is read again on every loop pass. Every
            // operation is queued before ___ProcessOperations runs once.
            for (long row = 0; row < Module1.GetGridHandleValue(pi_opGridData); ++row)
            {
                GridOperation oGridOperation = ecTDSManaged.GetManagedGridOperation(Module1.GetGridOperation(pi_opGridData, row));
                pi_opObjectTreeProperties.___AddOperation(oGridOperation);
            }
            pi_opObjectTreeProperties.___ProcessOperations();
        }

        void _ToRefString(String pi_string, char** pio_cRef)
        {
            if (_refStringCounter != 0)
                System.Diagnostics.Debug.Assert(false);
            Interlocked.Increment(ref _refStringCounter);
            if (_refString != null)
            {
                // If the caller's slot still points at the old buffer, it is zeroed first so the
                // null branch cannot hand that freed pointer to FreeMemory.
                if (*(UInt64*)pio_cRef == (UInt64)_refString)
                    *(UInt64*)pio_cRef = 0;
                System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)_refString);
                _refString = null;
            }

            // For a null string, the slot must hold 0 or memory that FreeMemory accepts, because
            // any nonzero value is freed and then zeroed.
            if (pi_string == null)
            {
                if (*(UInt64*)pio_cRef != 0)
                {
                    Module1.FreeMemory((void*)(*(UInt64*)pio_cRef));
                    *(UInt64*)pio_cRef = 0;
                }
            }
            else
            {
                // The slot receives a pointer to a freshly allocated, null-terminated UTF-16 copy.
                // It stays valid until the next _ToRefString call.
                _refString = (char*)System.Runtime.InteropServices.Marshal.StringToHGlobalUni(pi_string).ToPointer();
                *(UInt64*)pio_cRef = (UInt64)_refString;
            }
            Interlocked.Exchange(ref _refStringCounter, 0);
        }

        /// <summary>
        /// Resources are released only when disposing is true. With no finalizer, a call with false
        /// does nothing.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean disposing)
        {
            if (disposing == true)
            {
				_releaseResources(); 
		    }
        }

		#region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); 
        }

		#endregion
     }
}
