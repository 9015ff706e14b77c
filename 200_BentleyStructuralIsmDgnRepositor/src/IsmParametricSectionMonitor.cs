namespace Bentley.Structural.Ism.DgnRepository.Support
	{
	using Bentley.ECSystem.Extensibility;

	/// <summary>
	/// Registered as an extension; the base class supplies all update and delete behaviour, and
	/// this class only binds it to the ParametricSection class.
	/// </summary>
	[ECExtension]
	public class IsmParametricSectionMonitor : IsmConstantSectionMonitor
		{
		/// <summary>
		/// Gets the name of the ECClass this type of monitor represents.
		/// </summary>

		public override string ECClassName { get { return IsmSchemaConstants.ParametricSection; } }
		}
	}
