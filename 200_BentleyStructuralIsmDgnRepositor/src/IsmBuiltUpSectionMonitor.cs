namespace Bentley.Structural.Ism.DgnRepository.Support
	{
	using Bentley.ECSystem.Extensibility;

	/// <summary>
	/// Registered as an extension; the base class does the work, and this class only binds it to
	/// BuiltUpSection.
	/// </summary>
	[ECExtension]
	public class IsmBuiltUpSectionMonitor : IsmConstantSectionMonitor
		{
		/// <summary>
		/// Gets the name of the ECClass this type of monitor represents.
		/// </summary>

		public override string ECClassName { get { return IsmSchemaConstants.BuiltUpSection; } }
		}
	}
