namespace Bentley.Structural.Ism.DgnRepository.Support
	{
	using Bentley.ECSystem.Extensibility;

	/// <summary>
	/// Registered as an extension; only binds the joist monitor to TableSteelJoist.
	/// </summary>
	[ECExtension]
	public class IsmTableSteelJoistMonitor : IsmSteelJoistMonitor
		{
		/// <summary>
		/// Gets the name of the ECClass this type of monitor represents.
		/// </summary>

		public override string ECClassName { get { return IsmSchemaConstants.TableSteelJoist; } }
		}
	}
