/*
 * Connects a native navigation tool manager to the managed NavigationTool form. ___CreateDialog
 * builds the form, and ___ShowDialog attaches the manager and shows or hides the form. The form's
 * selection handlers push the chosen index, mode or flags into the manager and, when the manager
 * holds items, replay its grid operations into the form. Closing the form resets the manager's
 * status and forgets it, while ___CloseDialog and Dispose tear down the form and the native grid
 * control.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Bentley.RCM.UI;
using Bentley.RCM.UI.Common;

namespace Bentley.RCM.TDS
{
    public unsafe partial class ecManagedNavigationWrapper : IDisposable
    {
        static ecManagedNavigationWrapper _oPInstance = null;

        NavigationTool _oNavigationTool;

        /// <summary>
        /// Set by ___ShowDialog and cleared by _OnCloseDialog and _releaseForm; the selection
        /// handlers need it set, so they rely on a ___ShowDialog since the last close.
        /// </summary>
        ecR5NavigationToolManager* _opNavigationToolManager;
        ecR5InteropGridControl* _opGridProperties;

        public static ecManagedNavigationWrapper getInstance()
        {
            if (_oPInstance == null)
            {
                _oPInstance = new ecManagedNavigationWrapper();
            }

            return _oPInstance;
        }

        public ecManagedNavigationWrapper()
        {
            _opNavigationToolManager = null;
            _opGridProperties = null;

            _oNavigationTool = null;
        }
		
		void _releaseResources()
        {   
			_releaseForm();
        }

        /// <summary>
        /// ___CreateDialog must have run first, since both branches use _oNavigationTool. A nonzero
        /// pi_bIsShow stores the manager and shows the form owned by the native navigation window;
        /// zero only hides it. The result is always OK.
        /// </summary>
        public DialogResult ___ShowDialog(ecR5NavigationToolManager* pi_opNavigationToolManager, Int32 pi_bIsShow)
        {
			if(pi_bIsShow != 0)
			{
				_opNavigationToolManager = pi_opNavigationToolManager;
				
				_oNavigationTool.TopMost = false;
				
				IntPtr intPtr = (IntPtr)Module1.GetNavigationWindow(_opNavigationToolManager);
				// Control.FromHandle returns null when the handle is not a Windows Forms control,
				// in which case the form is shown without an owner.
				System.Windows.Forms.IWin32Window window = System.Windows.Forms.Control.FromHandle(intPtr);
				
				if(_oNavigationTool.Visible == false)
				{
					_oNavigationTool.Show(window);
				}
			}
			else
			{
				_oNavigationTool.Hide();
			}

            return DialogResult.OK;
        }
		
		public void ___CloseDialog()
		{
			if (_oNavigationTool != null && !_oNavigationTool.IsDisposed)
			{ 
                _oNavigationTool.Close();
			}
			
			_releaseForm();
		}
		
		/// <summary>
		/// Builds the form only when none exists or the previous one was disposed; CreateControl
		/// forces its handle to exist before the first show.
		/// </summary>
		public void ___CreateDialog()
		{
			if (_oNavigationTool == null || _oNavigationTool.IsDisposed)
			{
				_initForm();
                _oNavigationTool.CreateControl();
			}
		}
		
		/// <summary>
		/// Releases the native grid control and nulls it, disposes the form's contents through
		/// ___disposeAll, and drops the manager pointer without freeing it.
		/// </summary>
		void _releaseForm()
		{
			if(_opGridProperties != null)
			{
				Module1.ReleaseGridControl(_opGridProperties);
				Module1.delete((void*)_opGridProperties, 96ul);
				_opGridProperties = null;
			}
			
			if (_oNavigationTool != null)
			{
				_oNavigationTool.___disposeAll();
				
				_oNavigationTool = null;
			}
			
			if(_opNavigationToolManager != null)
			{
				_opNavigationToolManager = null;
			}
		}

        /// <summary>
        /// After a close the manager is left in NAVIGATION_RESET status and forgotten, so a new
        /// ___ShowDialog is needed before the selection handlers can run again.
        /// </summary>
        void _OnCloseDialog()
        {
			if (_oNavigationTool != null && !_oNavigationTool.IsDisposed)
			{ 
                _oNavigationTool.Hide();
			}
			
			if (_opNavigationToolManager != null)
			{ 
                Module1.GetNavigationStatus(_opNavigationToolManager);
				
                Module1.SetNavigationStatus(_opNavigationToolManager, ecR5NavigationToolManager.NavigationStatus_e.NAVIGATION_RESET);
                _opNavigationToolManager = null;
			}
        }

        void _OnSelectionWaySelIndexChanged(int pi_iIndex)
        {
			Module1.GetNavigationStatus(_opNavigationToolManager);
            Module1.SetNavigationStatus(_opNavigationToolManager, ecR5NavigationToolManager.NavigationStatus_e.NAVIGATION_UNINITIALIZED);
			
            // Example: with a previous index of 1, choosing 2 stores 2 and clears the navigation,
            // while choosing 1 again stores it and keeps the existing navigation. The status
            // becomes NAVIGATION_UNINITIALIZED in both cases.
            Int32 _iPrevSelIndex = Module1.GetNavigationIndex(_opNavigationToolManager);
            Module1.SetNavigationIndex(_opNavigationToolManager, pi_iIndex);
            if (_iPrevSelIndex != pi_iIndex)
            {
                Module1.ClearNavigation(_opNavigationToolManager);
            }
        }

        void _OnTypeSelIndexChanged(int pi_iIndex)
        {
            // Only a real change of mode does work; if the manager holds no items, the mode is
            // stored without touching the grid or the form.
            if (pi_iIndex != Module1.GetNavigationMode(_opNavigationToolManager))
            {
                Module1.SetNavigationMode(_opNavigationToolManager, pi_iIndex);
                
                if (Module1.GetNavigationItemCount(_opNavigationToolManager) != 0)
                {
                    Module1.DetachNavigationGrid(_opNavigationToolManager, _opGridProperties);
                    _ProcessOperations(_opGridProperties);
                    _oNavigationTool.___refreshTableElement();
                }
            }
        }

        void _OnVoltageLevelSelIndexChanged(int pi_iIndex)
        {
            // Same pattern as the mode handler, applied to the manager's flags value.
            if (pi_iIndex != Module1.GetNavigationFlags(_opNavigationToolManager))
            {
                Module1.SetNavigationFlags(_opNavigationToolManager, pi_iIndex);

                 if (Module1.GetNavigationItemCount(_opNavigationToolManager) != 0)
                {
                    Module1.DetachNavigationGrid(_opNavigationToolManager, _opGridProperties);
                    _ProcessOperations(_opGridProperties);
                    _oNavigationTool.___refreshTableElement();
                }
            }
        }

        unsafe void _ProcessOperations(ecR5InteropGridControl* pi_opGridControl)
        {
            // Each row's native operation is converted and queued on the form, then all are
            // processed once; the row count is re-read on every iteration.
            for (long row = 0; row < Module1.GetGridHandleValue(pi_opGridControl); ++row)
            {
                GridOperation oGridOperation = ecTDSManaged.GetManagedGridOperation(Module1.GetGridOperation(pi_opGridControl, row));
                _oNavigationTool.___addOperation(oGridOperation);
            }
            _oNavigationTool.___processOperations();
            Module1.GetGridRowCount(pi_opGridControl);
        }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean disposing)
        {
            if (disposing == true)
            {
                _releaseForm(); 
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
