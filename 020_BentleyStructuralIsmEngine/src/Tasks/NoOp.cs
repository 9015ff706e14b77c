namespace Bentley.Structural.Ism.Engine.Tasks
	{
	/// <summary>
	/// This task does NOTHING. It is useful for testing
	/// </summary>
	internal class NoOp : IsmEngineTask
		{
		/// <summary>
		/// Runs through the normal task pipeline while doing no work.
		/// </summary>
		protected override void ExecuteInternal()
            {
            }
		}
     };
