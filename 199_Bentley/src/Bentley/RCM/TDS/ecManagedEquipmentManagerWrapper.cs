/*
 * Lazily creates one shared instance that connects native callers to a managed equipment dialog.
 * Native code reads a grid cell through ___getValueFromGrid, which picks one of the dialog's two
 * tree grids by the tab last recorded in _SelectedRadPageChanged and passes the text back through
 * _ToRefString. _ToRefString keeps a single unmanaged UTF-16 buffer in a static field, frees the
 * previous buffer and writes the new pointer into the caller's slot. _ProcessOperations compares
 * two native grids, queues each row's operation in a managed handler and then processes them.
 * ___DeleteInstance disposes the instance and clears it, so the next ___GetInstance builds a new
 * one.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using System.Runtime.InteropServices;

using Bentley.RCM.UI;
using Bentley.RCM.UI.Common;

namespace Bentley.RCM.TDS
{
    public unsafe class ecManagedEquipmentManagerWrapper : IDisposable
    {
        /// <summary>
        /// Null until the first ___GetInstance call, and set back to null by ___DeleteInstance.
        /// </summary>
        static ecManagedEquipmentManagerWrapper _oEqpMgrCreateWrapper = null;
        /// <summary>
        /// Acts as a busy flag: it is 1 while _ToRefString runs and 0 otherwise.
        /// </summary>
        static int _refStringCounter;
        /// <summary>
        /// Static, so the last returned buffer stays allocated after the call returns and is freed
        /// only when the next _ToRefString call starts.
        /// </summary>
        static char* _refString;
        ecTree* _opEqpManagerTree;
        ecTree* _opEqpCreateTree;
        DEquipmentManager _oEqpMgrCreate;

        ecR5InteropGridControl* _opGridData;
        ecR5InteropGridControl* _opGridProperties;
        /// <summary>
        /// A value of 1 selects the placement grid and 2 selects the create/modify grid. Any other
        /// value leaves the cell value null.
        /// </summary>
        int _iRadPage;

        public static ecManagedEquipmentManagerWrapper ___GetInstance()
        {
            if (_oEqpMgrCreateWrapper == null)
            {
                _oEqpMgrCreateWrapper = new ecManagedEquipmentManagerWrapper();
            }

            return _oEqpMgrCreateWrapper;
        }

        public static void ___DeleteInstance()
        {
            if (_oEqpMgrCreateWrapper != null)
            {
                _oEqpMgrCreateWrapper.Dispose();
                _oEqpMgrCreateWrapper = null;
            }
        }
		
        void _releaseResources()
		{
			if (_opGridData != null) {    
					Module1.ReleaseGridControl(_opGridData);    
					Module1.delete((void*)_opGridData, 96ul);
                }    
            if (_opGridProperties != null)
                {    
					Module1.ReleaseGridControl(_opGridProperties);    
					Module1.delete((void*)_opGridProperties, 96ul);
                }    
            if (_oEqpMgrCreate != null)
                _oEqpMgrCreate.Dispose();

		}

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe System.Boolean ___getValueFromGrid(char* pi_cGridName, char* pi_cFunName, int pi_iRowid, int pi_iColid, char** pio_cValue)
        {
            String dataValue = null;
            // With any other page, dataValue stays null, so _ToRefString frees and zeroes the
            // caller's slot. The method still returns true.
            switch (_iRadPage)
            {
                case 1:
                    _oEqpMgrCreate._placeEQPTreeGrid.___GetValueFromGrid(Module1.ReadNativeString(pi_cGridName), Module1.ReadNativeString(pi_cFunName), pi_iRowid, pi_iColid, ref dataValue);
                    break;

                case 2:
                    _oEqpMgrCreate._createModifyEQPTreeGrid.___GetValueFromGrid(Module1.ReadNativeString(pi_cGridName), Module1.ReadNativeString(pi_cFunName), pi_iRowid, pi_iColid, ref dataValue);
                    break;
                default:
                    break;
            }

            _ToRefString(dataValue, pio_cValue);
            return true;
        }

        public String ___getEQPName()
        {
            return _oEqpMgrCreate.___getEQPName();           
        }
		

        void _SelectedRadPageChanged(int pi_iTab)
        {
            _iRadPage = pi_iTab;            
        }

        void _OnFormClosed()
        {
            // The owner is hidden only when it exists, the dialog was not canceled and the owner
            // is not a DSetEquipmentName. The type check compares simple names, so any type named
            // DSetEquipmentName in any namespace is also left visible.
            if (_oEqpMgrCreate.Owner != null && _oEqpMgrCreate.IsCanceled == false && _oEqpMgrCreate.Owner.GetType().Name != typeof(DSetEquipmentName).Name)
            {
                _oEqpMgrCreate.Owner.Hide();
            }
        }

        unsafe void _ProcessOperations(ecR5InteropGridControl* pi_opGridData, ecR5InteropGridControl* pi_opGridProperties, ObjectTreeGridHandler pi_opObjectTreeProperties)
        {           
            // The grids are compared before any rows are read. The row count is read again on
            // every loop pass.
            Module1.CompareGridControls(pi_opGridData, pi_opGridProperties);

            for (long rowNumber = 0; rowNumber < Module1.GetGridHandleValue(pi_opGridData); rowNumber++)
            {
                GridOperation oGridOperation = ecTDSManaged.GetManagedGridOperation(Module1.GetGridOperation(pi_opGridData, rowNumber));
                pi_opObjectTreeProperties.___AddOperation(oGridOperation);
            }

            pi_opObjectTreeProperties.___ProcessOperations();
        }

        void _ToRefString(String pi_string, char** pio_cRef)
        {
            if (_refStringCounter != 0)
                System.Diagnostics.Debug.Assert(false);
            // In a debug build, the assert above fires if this method is entered while another
            // call is still running.
            Interlocked.Increment(ref _refStringCounter);
            if (_refString != null)
            {
                // If the caller's slot still holds the previous buffer, it is zeroed before that
                // buffer is freed. Without this, the null branch below would free the same pointer
                // a second time through FreeMemory.
                if (*(UInt64*)pio_cRef == (UInt64)_refString)
                    *(UInt64*)pio_cRef = 0;
                System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)_refString);
                _refString = null;
            }

            // A null string frees whatever the caller's slot currently holds and writes 0, so the
            // slot must hold 0, the previous buffer (cleared above) or memory that FreeMemory accepts.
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
                // StringToHGlobalUni allocates a null-terminated UTF-16 copy. The pointer is
                // written into the caller's slot as a 64-bit value.
                _refString = (char*)System.Runtime.InteropServices.Marshal.StringToHGlobalUni(pi_string).ToPointer();
                *(UInt64*)pio_cRef = (UInt64)_refString;
            }
            Interlocked.Exchange(ref _refStringCounter, 0);
        }

        /// <summary>
        /// Only the disposing path releases anything. The class has no finalizer, so a call with
        /// false does nothing.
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
