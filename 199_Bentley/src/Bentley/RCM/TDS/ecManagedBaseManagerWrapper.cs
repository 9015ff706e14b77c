/*
 * Base for the dialog wrappers, pairing a managed BaseManager form with a native tree and two
 * native grids, one for data and one for properties. Native grid operations are turned into
 * managed GridOperation objects. They are either applied one at a time by _OperateInGrid, or
 * queued and processed in a batch by __ProcessOperations. Grid values go back to native callers
 * through one shared unmanaged string buffer, Module1.ManagerRefString. Derived classes fill in
 * the virtual hooks, and explicit disposal frees both grids and the form.
 */
using System;
using System.Runtime;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Bentley.ECObjects.Expressions;

using Bentley.RCM.UI;
using Bentley.RCM.UI.Common;


namespace Bentley.RCM.TDS
{
    public partial class ecManagedBaseManagerWrapper : IDisposable
	{
		public bool ___bConceptual;

		/// <summary>
		/// ReleaseResources frees the grids and the form, but not this tree pointer.
		/// </summary>
		unsafe protected ecTree* _opTree;

        /// <summary>
        /// Used without a null check by ___getValueFromGrid and _ReloadData, so a derived
        /// __CreateManagerDialog must have set it first.
        /// </summary>
        protected BaseManager _oManager;

		unsafe protected ecR5InteropGridControl* _opGridData;

		unsafe protected ecR5InteropGridControl* _opGridProperties;

		protected string  _dialogName;

        private CallBackGridOperation _pFunOperateInGrid;

        /// <summary>
        /// Each native grid is released through Module1 and then deleted with a size of 96. The
        /// form is disposed through IDisposable, and GC.Collect forces a collection straight away.
        /// </summary>
        private unsafe void ReleaseResources()
        {
            ecR5InteropGridControl* oLocalGridData = this._opGridData;
            if (null != oLocalGridData)
            {
                Module1.ReleaseGridControl(oLocalGridData);
                Module1.delete(oLocalGridData, 96uL);
            }
            ecR5InteropGridControl* oLocalGridProperties = this._opGridProperties;
            if (null != oLocalGridProperties)
            {
                Module1.ReleaseGridControl(oLocalGridProperties);
                Module1.delete(oLocalGridProperties, 96uL);
            }
            IDisposable oLocalManager = this._oManager;
            if (null != oLocalManager)
            {
                oLocalManager.Dispose();
            }
            GC.Collect();
        }

		/// <summary>
		/// Converts the two native names, asks the form's grid handler for the cell, and only on
		/// success writes the value through __ToRefString; on failure *pio_cValue is left
		/// untouched.
		/// </summary>
		unsafe public bool ___getValueFromGrid(char* pi_cGridName,
											   char* pi_cFunName,
					  						   int pi_iRowid,
											   int pi_iColid,
											   char** pio_cValue)
		{
			string	sValue = null;
			bool	bResult = _oManager.objectTreeProperties.___GetValueFromGrid(Module1.ReadNativeString(pi_cGridName),
																				  Module1.ReadNativeString(pi_cFunName),
																				  pi_iRowid, pi_iColid, ref sValue);

			if (bResult)
				__ToRefString(sValue, pio_cValue);

			return bResult;
		}


		/// <summary>
		/// Empty by default; the cable and auto-router wrappers override it to create their own
		/// form.
		/// </summary>
		protected virtual void __CreateManagerDialog()
        {
        }
        
		protected virtual void __BuildMainMenu()
        {
        }

		protected virtual void __BeginInitDialog()
        {
        }
        
		protected virtual void __EndInitDialog()
        {
        }

        private void _OnPropertyGridAfterEdit(int pi_iRow, int pi_iCol)
        {
            _propertyGridAfterEdit(pi_iRow, pi_iCol);
        }

        private void _OnMainMenuItemDropDownOpening(int pi_index)
        {
            __UpdateMainMenus(pi_index);
        }

        protected virtual void __UpdateMainMenus(int pi_index)
        {
        }

		protected virtual unsafe void __buildRightClickMenuGridDataCustom(ecR5InteropGridControl* PoGridData, OpaqueBlock40S* PaSelected, OpaqueBlock40F* PaEntries)
		{

		}

		/// <summary>
		/// The default result NotHandled tells the caller that no derived wrapper took the click.
		/// </summary>
		protected virtual unsafe ecTree.ecTreeCallbackStatus __ExecuteContextMenuItemClicked(ecTree* pi_oTree,
																		ObjectTreeGridHandler pi_opObjectTreeProperties,
																		GUIRightClickMenuEntry pi_oRightClickMenuEntry)
		{
			return ecTree.ecTreeCallbackStatus.ecTree_CallbackStatus_NotHandled;
		}

        /// <summary>
        /// Applies one native operation at once, unlike __ProcessOperations, which queues
        /// operations and then processes them together.
        /// </summary>
        private unsafe void _OperateInGrid(ecR5InteropGridControl.Operation_t* pi_opOP)
        {
			GridOperation oOP = ecTDSManaged.GetManagedGridOperation(pi_opOP);
			_oManager.objectTreeProperties.___OperateInGrid(oOP);
        }



        /// <summary>
        /// Both grids stay hidden while they are refilled and the operation queue is run twice.
        /// Once they are shown again and the tree is expanded, the first data row, if any, is made
        /// selected and current. The selection handler is then called with a list holding only
        /// column 1. With no rows, nothing is selected.
        /// </summary>
        private unsafe void _ReloadData()
        {
			Module1.SetGridVisible(_opGridData, false);
			Module1.SetGridVisible(_opGridProperties, false);

			Module1.GetFirstTreeNode(_opTree, _opGridData);
			Module1.GetNextTreeNode(_opTree, _opGridProperties);

			__ProcessOperations(_opGridData, _opGridProperties, _oManager.objectTreeProperties);


			Module1.GetGridRowCount(_opGridData);
			Module1.GetGridRowCount(_opGridProperties);

			_oManager.objectTreeProperties.___CreateSelfReference();

			Module1.GetPrevTreeNode(_opTree, _opGridData);
			Module1.GetTreeNodeDepth(_opTree, _opGridData);

			__ProcessOperations(_opGridData, _opGridProperties, _oManager.objectTreeProperties);

			Module1.SetGridVisible(_opGridData, true);
			Module1.SetGridVisible(_opGridProperties, true);

			Module1.ExpandTreeNode(_opTree, _opGridData);

            // Display data on Form Show
            _oManager.objectTreeProperties.___ParentFormShown = true;

			if (_oManager.objectTreeProperties.radGridViewData.Rows.Count>0)
			{
				_oManager.objectTreeProperties.radGridViewData.Rows[0].IsSelected = true;
				_oManager.objectTreeProperties.radGridViewData.Rows[0].IsCurrent = true;

                List<int> liCol = new List<int> ();
                liCol.Add(1);

				_OnGrid1MgrSelectionChanged(liCol);
			}
        }

        /// <summary>
        /// The operation count from GetGridHandleValue is read again on every pass. For example, a
        /// count of 3 queues operations 0, 1 and 2, and ___ProcessOperations then handles them in a
        /// single batch.
        /// </summary>
        protected unsafe void __ProcessOperations(ecR5InteropGridControl* pi_opGridData, ecR5InteropGridControl* pi_opGridProperties, ObjectTreeGridHandler pi_opObjectTreeProperties)
        {
            Module1.CompareGridControls(pi_opGridData, pi_opGridProperties);

			long iOPC = 0;

			while (iOPC < Module1.GetGridHandleValue(pi_opGridData))
			{
				GridOperation oOP = ecTDSManaged.GetManagedGridOperation(Module1.GetGridOperation(pi_opGridData, iOPC));
				pi_opObjectTreeProperties.___AddOperation(oOP);
				iOPC += 1;
			}

			pi_opObjectTreeProperties.___ProcessOperations();
        }

        /// <summary>
        /// The cached buffer from the previous call is freed first, so a pointer handed out stays
        /// valid only until the next call. A null string frees the caller's current pointer with
        /// FreeMemory and nulls it. Otherwise a new Unicode HGlobal copy is cached and handed out.
        /// The busy counter makes a nested call trip the assertion in debug builds and is set back
        /// to 0 at the end.
        /// </summary>
        unsafe protected void __ToRefString(string pi_string, char**pio_cRef)
        {
			// Reentrancy could change the cached string before it is freed, which would leak memory; the busy counter guards the update
			if (0 != Module1.ManagerRefStringBusy)
				System.Diagnostics.Debug.Assert(false);	// Nested calls from interop are not supported at this time
			System.Threading.Interlocked.Increment(ref Module1.ManagerRefStringBusy);
			if (null != Module1.ManagerRefString)
			{
				Marshal.FreeHGlobal((System.IntPtr)Module1.ManagerRefString);
				Module1.ManagerRefString = null;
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
                Module1.ManagerRefString = (char*)Marshal.StringToHGlobalUni(pi_string).ToPointer();
                *pio_cRef = Module1.ManagerRefString;
            }
			System.Threading.Interlocked.Exchange(ref Module1.ManagerRefStringBusy, 0);
        }
        
		/// <summary>
		/// Only the disposing path frees anything; Dispose(false) does nothing here, so the native
		/// grids are released only by an explicit Dispose.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.I1)] bool A_0)
        {
            if (A_0)
            {
                ReleaseResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Uses the stdcall convention when the delegate is turned into a native function pointer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        unsafe private delegate void CallBackGridOperation(ecR5InteropGridControl.Operation_t* operation);

	}
}
