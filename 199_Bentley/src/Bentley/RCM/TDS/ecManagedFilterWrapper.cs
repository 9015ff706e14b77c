/*
 * Singleton wrapper for the DFilter dialog and its native filter, tree and grid pointers. Grid
 * edit and browse callbacks pass the row and column to Module1 functions that act on _opFilter and
 * the data grid. Native grid operations are turned into managed GridOperation objects for the
 * dialog's grid handler. Cell values go back to native callers through Module1.FilterRefString, a
 * buffer apart from the manager wrappers' buffer. Closing the dialog frees the native filter, and
 * disposal frees the data grid and the dialog and clears their fields.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Bentley.RCM.UI;
using Bentley.RCM.UI.Common;
using System.Diagnostics;

namespace Bentley.RCM.TDS
{
    public class ecManagedFilterWrapper : IDisposable 
    {
        /// <summary>
        /// Created on the first ___GetInstance call; no member in this class sets it back to null.
        /// </summary>
        private static ecManagedFilterWrapper _oFilterWrapper = null;

        DFilter _oDFilter;

		unsafe ecTree* _pTree;

		unsafe ecR5InteropGridControl* _opGridData;

		unsafe ecFilter* _opFilter;

		private ObjectTreeGridHandler _oGridHandlerToBeFiltered;

		private string _managerName;

		unsafe ecR5InteropGridControl* _opGridDataForFilter;

		unsafe ecR5InteropGridControl* _opGridPropertiesForFilter;

		private CallBackGridOperation _pFunOperateInGrid;

        public static ecManagedFilterWrapper ___GetInstance()
        {
            if (_oFilterWrapper == null)
                _oFilterWrapper = new ecManagedFilterWrapper();
            return _oFilterWrapper;
        }

        /// <summary>
        /// Each field is set to null after it is freed, so a second call finds nothing left to
        /// release.
        /// </summary>
        private unsafe void ReleaseResources()
        {
            ecR5InteropGridControl* local_opGridData = this._opGridData;
            if (null != local_opGridData)
            {
                Module1.ReleaseGridControl(local_opGridData);
                Module1.delete(local_opGridData, 96uL);
                this._opGridData = null;
            }
            DFilter oLocalFilter = this._oDFilter;
            if (null != oLocalFilter)
            {
                oLocalFilter.Dispose();
                this._oDFilter = null;
            }
        }

		/// <summary>
		/// Same flow as the manager wrappers' version, but the value comes from the filter dialog's
		/// handler, so _oDFilter must be set.
		/// </summary>
		unsafe public bool ___getValueFromGrid( 
											   char* pi_cGridName,
											   char* pi_cFunName,
					  						   int pi_iRowid,
											   int pi_iColid,
											   char ** pio_cValue)
		{
			string sResult = null;

			bool bResult = _oDFilter.objectTreeProperties.___GetValueFromGrid(Module1.ReadNativeString(pi_cGridName), 
																                Module1.ReadNativeString(pi_cFunName),
																                pi_iRowid, pi_iColid, ref sResult);
			if (bResult)
				_ToRefString(sResult, pio_cValue);

			return bResult;
		}
        
		/// <summary>
		/// Does nothing when there is no dialog or it is already hidden.
		/// </summary>
		unsafe public void ___SetInvisible()
		{
			if (_oDFilter != null && _oDFilter.Visible)
			{
				IntPtr hwndP = new IntPtr(Module1.GetActiveWindow());
				Control formP = Control.FromHandle(hwndP);

				_oDFilter.Visible = false;
				_oDFilter.Hide();
			}
		}


        private unsafe void _OnExportButtonClick()
        {
			Module1.ResetFilter(_opFilter);
        }

        private unsafe void _ProcessOperations(ecR5InteropGridControl* pi_opGridData, 
                                               ecR5InteropGridControl* pi_opGridProperties, 
                                               ObjectTreeGridHandler pi_opObjectTreeProperties)
        {
            // Don't want to check the associated grid as it could be data/properties in command
            // conceptual manager).  Pass NULL for the grid in those cases to get down the correct path.
            if ((IntPtr)pi_opGridProperties != IntPtr.Zero)
                Module1.CompareGridControls(pi_opGridData, pi_opGridProperties);

			long iOPC = 0;

			// The count is read again on every pass, so operations 0 to count minus 1 are queued
			// before the single ___ProcessOperations call.
			while (iOPC < Module1.GetGridHandleValue(pi_opGridData))
			{
				GridOperation oOP = ecTDSManaged.GetManagedGridOperation(Module1.GetGridOperation(pi_opGridData, iOPC));
				pi_opObjectTreeProperties.___AddOperation(oOP);
				iOPC += 1;
			}

			pi_opObjectTreeProperties.___ProcessOperations();
        }

        /// <summary>
        /// Frees the native filter with a size of 96 and clears the field, so later grid callbacks
        /// that use _opFilter get a null pointer.
        /// </summary>
        private unsafe void _OnDialogClose()
        {
            ecFilter* pLocalOpFilter = this._opFilter;
            if (null != pLocalOpFilter)
            {
				Module1.ReleaseFilter(pLocalOpFilter);
				Module1.delete(pLocalOpFilter, 96uL);
                this._opFilter = null;
            }

            if (_oDFilter != null)
            {
                pLocalOpFilter = this._opFilter;
                ecFilter* ptr2 = pLocalOpFilter;
                if (null != ptr2)
                {
                    Module1.ReleaseFilter(ptr2);
                    Module1.delete(ptr2, 96uL);
                }
                this._opFilter = null;
            }
            return;
        }

        /// <summary>
        /// Same scheme as the manager wrappers' __ToRefString but with its own buffer and busy
        /// counter, so a filter value and a manager value can be outstanding at the same time.
        /// </summary>
        unsafe private void _ToRefString(string pi_string, char** pio_cRef)
        {
			// Reentrancy could change the cached string before it is freed, which would leak memory; the busy counter guards the update
			if (0 != Module1.FilterRefStringBusy)
				System.Diagnostics.Debug.Assert(false);	// Nested calls from interop are not supported at this time
			System.Threading.Interlocked.Increment(ref Module1.FilterRefStringBusy);
			if (null != Module1.FilterRefString)
			{
				Marshal.FreeHGlobal((System.IntPtr)Module1.FilterRefString);
				Module1.FilterRefString = null;
			}

            if (null == pi_string)
            {
				ulong cRef= (ulong)*pio_cRef;
				if (0ul != cRef)
				{
					Module1.FreeMemory((void*)cRef);
					*pio_cRef = null;
				}

            }
            else
            {
                Module1.FilterRefString = (char*)Marshal.StringToHGlobalUni(pi_string).ToPointer();
                *pio_cRef = Module1.FilterRefString;
            }
			System.Threading.Interlocked.Exchange(ref Module1.FilterRefStringBusy, 0);
        }

        unsafe private void _OnGridAfterEdit(int pi_iRow, int pi_iCol)
        {
			// Row and column go straight to the native filter together with the data grid.
			Module1.ClearFilterRange(_opFilter, _opGridData, pi_iRow, pi_iCol);
        }

        unsafe private void _OperateInGrid(global::ecR5InteropGridControl.Operation_t* pi_opOP)
        {
			GridOperation oOP = ecTDSManaged.GetManagedGridOperation(pi_opOP);
			_oDFilter.objectTreeProperties.___OperateInGrid(oOP);
        }

        private unsafe int _OnGridBeforeEdit(int pi_iRow, int pi_iCol)
        {
            // The native result is handed back unchanged to whoever raised the before-edit event.
            return Module1.SetFilterRange(_opFilter, _opGridData, pi_iRow, pi_iCol);
        }

        private unsafe void _OnGridBrowseButtonClicked(int pi_iRow, int pi_iCol)
        {
            // Rows below 1 are ignored; only row 1 and above reach ShiftFilter.
            if (pi_iRow >= 1)
                Module1.ShiftFilter(_opFilter, _opGridData, pi_iRow, pi_iCol);
        }

        /// <summary>
        /// Only explicit disposal frees the data grid and dialog; Dispose(false) does nothing.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private unsafe delegate void CallBackGridOperation(global::ecR5InteropGridControl.Operation_t* operation);
        
    }
}
