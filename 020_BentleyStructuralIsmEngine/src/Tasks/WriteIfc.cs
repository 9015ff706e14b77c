using System.Windows.Forms;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.IfcIO;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.Engine.Tasks
	{

	/// <summary>
	/// This is writing a text or DGN repository to an IFC file.
	/// </summary>
	public class WriteIfc : IsmEngineTask
		{

		#region Task Parameters

		public bool IsDgn { get; set; }
		public string TxrOrDgnPath { get; set; }
		public string IfcPath { get; set; }

		#endregion

		#region Base

		/// <summary>
		/// Gets the feature necessary to access this plugin task. (Derived class might do more checks.)
		/// </summary>
		internal override IsmLicensingManager.IsmFeatures GetTaskFeature()
			{
			return IsmLicensingManager.IsmFeatures.CreateIfc;
			}

		/// <summary>
		/// Performs the parameter validation common to all specialized classes
		/// </summary>
		protected override void ValidateParameters()
			{
			IsmExceptionHelper.CheckForNullArgument(this.TxrOrDgnPath, "TxrOrDgnPath");
			}

		#endregion

		/// <summary>
		/// Executes the task.
		/// </summary>
		protected override void ExecuteInternal()
			{
			// TXR input is exported to IfcPath as given, even when IfcPath is null.
			if (!IsDgn)
				{
				IsmIfcIO.TxrToIfc(TxrOrDgnPath, IfcPath);
				}
			else
				{
				// Without a target path the DGN export chooses the output path itself; the
				// returned path is discarded.
				if (string.IsNullOrEmpty(this.IfcPath))
					{
					string newIfcPath;
					IsmIfcIO.DgnToIfc(this.TxrOrDgnPath, out newIfcPath);
					}
				else
					{
					IsmIfcIO.DgnToIfc(TxrOrDgnPath, IfcPath);
					}
				}
			}
		}
	}
