using System.Windows.Forms;
using System.ServiceModel;
using Bentley.Structural.Ism.ApiImp;
using Bentley.DesignSync.DesignViewer;

namespace Bentley.Structural.Ism.Engine.Tasks
	{

	/// <summary>
	/// This is displaying a DGN file in the viewer.
	/// </summary>
	public class DisplayDgn : IsmEngineTask
		{
		#region Task Parameters

		public string DgnPath { get; set; }
		public string Caption { get; set; }

		#endregion

		/// <summary>
		/// Performs the parameter validation common to all specialized classes
		/// </summary>
		protected override void ValidateParameters()
			{
			// Caption may be null; only the path is required.
			IsmExceptionHelper.CheckForNullArgument(DgnPath, "DgnPath");
			}

		/// <summary>
		/// Executes the task.
		/// </summary>
		protected override void ExecuteInternal()
			{
			// The final argument is passed as true; ViewerUtilities decides what it controls.
			ViewerUtilities.DisplayDgn(DgnPath, Caption, true);
			}
		}
	}
