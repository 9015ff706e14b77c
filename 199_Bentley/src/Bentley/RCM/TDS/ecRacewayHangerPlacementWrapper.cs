/*
 * Holds one RacewayHangerPlacement dialog behind a lazily created static instance. The private
 * constructor builds the dialog and subscribes four callbacks. ___GetInstance creates the wrapper
 * on first use. ___DeleteInstance disposes the dialog and clears the static field, so the next
 * ___GetInstance builds a fresh wrapper and dialog.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using Bentley.RCM.UI;

namespace Bentley.RCM.TDS
{
	public partial class ecRacewayHangerPlacementWrapper : IDisposable
	{
		#region Constructor and Destructor

		/// <summary>
		/// Private, so instances only come from ___GetInstance. It is unsafe because it assigns the
		/// ecTree pointer field.
		/// </summary>
		private unsafe ecRacewayHangerPlacementWrapper()
		{
			_opHangerTree = null;

			// Create HangerPlacement Dialog
			_oRacewayHangerPlacement = new RacewayHangerPlacement();

			// Set the callback functions
			_oRacewayHangerPlacement.CallbackOnInitDialog += _OnInitDialog;
			_oRacewayHangerPlacement.CallbackRefreshHangerPreView += _OnRefreshHangerPreView;
			_oRacewayHangerPlacement.CallbackModifyHanger += _OnModifyHanger;	
			_oRacewayHangerPlacement.CallbackOnCallUICommand += _CallUICommandDlg;

		}

		/// <summary>
		/// Subscribed as the init-dialog callback; its body is empty.
		/// </summary>
		private void _OnInitDialog()
		{
		}

		/*//////////////////////////////////////////////////
                   Destructor (Cleanup Resources) 
		//////////////////////////////////////////////////*/
		private void _Destroy()
		{
			// Cleanup Resources
			if (null != _oRacewayHangerPlacement)
			{
				_oRacewayHangerPlacement.Dispose();
			}
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Only a true argument releases the dialog; a false argument does nothing.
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
		public static ecRacewayHangerPlacementWrapper ___GetInstance()
		{
			if (_oRacewayHangerPlacementWrapper == null)
			{
				_oRacewayHangerPlacementWrapper = new ecRacewayHangerPlacementWrapper();
			}
			return _oRacewayHangerPlacementWrapper;
		}

		public static void ___DeleteInstance()
		{
			if (_oRacewayHangerPlacementWrapper != null)
			{
				_oRacewayHangerPlacementWrapper.Dispose();
				// Clearing the field after Dispose is what lets a later ___GetInstance build a new
				// wrapper instead of returning the disposed one.
				_oRacewayHangerPlacementWrapper = null;
			}
		}
		#endregion

		#region Private Members

		// Dialog Instance
		private RacewayHangerPlacement _oRacewayHangerPlacement;

		// Callback Function Members
		private unsafe ecTree* _opHangerTree;

		// Static Instance of ecRacewayHangerPlacementWrapper
		static private ecRacewayHangerPlacementWrapper _oRacewayHangerPlacementWrapper = null;

		#endregion


	}
}
