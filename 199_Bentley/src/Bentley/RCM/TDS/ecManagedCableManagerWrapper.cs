/*
 * Wraps the DCableManager form as a lazily created singleton on the shared manager-wrapper base.
 * ___DeleteInstance disposes it. Disposal first hides the filter dialog through the filter
 * wrapper's singleton and then, in a finally block, runs the base release of grids and form.
 */
using Bentley.RCM.UI.Common;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Bentley.RCM.UI;
using System.Windows.Forms;
using Bentley.MicroStation;
using Telerik.WinControls.UI;
using Bentley.Exceptions;
using Bentley.RCM.Objects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Schema;
using Bentley.ECXAttributes;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence;
using Bentley.GeometryNET;
using Bentley.ECObjects.Expressions;

namespace Bentley.RCM.TDS
{
    public class ecManagedCableManagerWrapper : ecManagedBaseManagerWrapper  
    {
		/// <summary>
		/// Null until the first ___GetInstance call and again after ___DeleteInstance.
		/// </summary>
		private static ecManagedCableManagerWrapper _oCblMgrCreateWrapper = null;

		public static ecManagedCableManagerWrapper ___GetInstance()
		{
			if (null == _oCblMgrCreateWrapper)
				_oCblMgrCreateWrapper = new ecManagedCableManagerWrapper();
			return _oCblMgrCreateWrapper;
		}

		public static void ___DeleteInstance()
		{
			if (null != _oCblMgrCreateWrapper)
			{
				if (null != _oCblMgrCreateWrapper)
					_oCblMgrCreateWrapper.Dispose();
				_oCblMgrCreateWrapper = null;
			}
		}

		/// <summary>
		/// Going through ___GetInstance creates the filter wrapper if none exists yet, and
		/// ___SetInvisible then does nothing because that new wrapper has no dialog.
		/// </summary>
		private void ReleaseResources() 
		{
            ecManagedFilterWrapper.___GetInstance().___SetInvisible();
		}

        protected override void __CreateManagerDialog()
		{
            // Overrides the base hook so the shared base members work on a DCableManager.
            this._oManager = new DCableManager ();
		}

        /// <summary>
        /// Looks the row up through the wrapper's own tree pointer, so _opTree must be set before
        /// this is called.
        /// </summary>
        unsafe private global::ecTree.ecNodeInstance* _getNodeInstanceFromGridRow(global::ecR5InteropGridControl* PoGrid, int PiRow)
		{
			return global::Module1.GetTreeNodeInstance(_opTree, PoGrid, PiRow);
		}

		/// <summary>
		/// The filter is hidden before the base frees the grids and form; the finally block makes
		/// the base release run even if hiding throws.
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
