/*
 * Keeps one TrenchSupportPlacement dialog behind a lazily created static instance. The private
 * constructor builds the dialog and subscribes its init and UI-command callbacks. ___GetInstance
 * creates the wrapper on the first call. ___DeleteInstance disposes the dialog and resets the
 * static field.
 */
using Bentley.MicroStation;
using Bentley.RCM.UI;
using System;

namespace Bentley.RCM.TDS
{
	public partial class ecTrenchSupportPlacementWrapper : IDisposable
	{
		#region Constructor and Destructor

		private ecTrenchSupportPlacementWrapper()
		{
			// Create TrenchSupportPlacement Dialog
			_oTrenchSupportPlacement = new TrenchSupportPlacement();

			// The callbacks are attached inside the constructor, so they are in place before
			// ___GetInstance hands the wrapper out.
			_oTrenchSupportPlacement.CallbackOnInitDialog += _OnInitDialog;
			_oTrenchSupportPlacement.CallbackOnCallUICommand += _CallUICommandDlg;
		}

		private void _OnInitDialog()
		{
		}

		/*//////////////////////////////////////////////////
                   Destructor (Cleanup Resources) 
		//////////////////////////////////////////////////*/
		private void _Destroy()
		{
			// Cleanup Resources
			if (null != _oTrenchSupportPlacement)
			{
				_oTrenchSupportPlacement.Dispose();
			}
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// A false argument releases nothing; only the explicit Dispose path disposes the dialog.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this._Destroy();
			}
		}


		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region Static Methods
		public static ecTrenchSupportPlacementWrapper ___GetInstance()
		{
			if (_oTrenchSupportPlacementWrapper == null)
			{
				_oTrenchSupportPlacementWrapper = new ecTrenchSupportPlacementWrapper();
			}
			return _oTrenchSupportPlacementWrapper;
		}

		public static void ___DeleteInstance()
		{
			if (_oTrenchSupportPlacementWrapper != null)
			{
				_oTrenchSupportPlacementWrapper.Dispose();
				// Resetting to null after Dispose makes the next ___GetInstance build a new dialog
				// instead of returning the disposed one.
				_oTrenchSupportPlacementWrapper = null;
			}
		}
		#endregion

		#region Private Members

		// Dialog Instance
		private TrenchSupportPlacement _oTrenchSupportPlacement;

		// Static Instance of ecTrenchSupportPlacementWrapper
		static private ecTrenchSupportPlacementWrapper _oTrenchSupportPlacementWrapper = null;

		#endregion


	}
}
