namespace Bentley.Structural.Ism.DgnRepository.Support
	{
	using Bentley.ECSystem.Extensibility;

	/// <summary>
	/// Registered as an extension; only binds the joist monitor to SjiParallelChordJoistGirder.
	/// </summary>
	[ECExtension]
	public class IsmSjiParallelChordJoistGirderMonitor : IsmSteelJoistMonitor
		{
		/// <summary>
		/// Gets the name of the ECClass this type of monitor represents.
		/// </summary>

		public override string ECClassName { get { return IsmSchemaConstants.SjiParallelChordJoistGirder; } }
		}
	}
