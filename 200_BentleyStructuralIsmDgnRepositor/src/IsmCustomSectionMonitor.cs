namespace Bentley.Structural.Ism.DgnRepository.Support
	{
	using Bentley.ECSystem.Extensibility;

	/// <summary>
	/// Registered as an extension; only binds the base behaviour to the CustomSection class.
	/// </summary>
	[ECExtension]
	public class IsmCustomSectionMonitor : IsmConstantSectionMonitor
		{
		/// <summary>
		/// Gets the name of the ECClass this type of monitor represents.
		/// </summary>

		public override string ECClassName { get { return IsmSchemaConstants.CustomSection; } }
		}
	}
