using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.Engine.Tasks
	{
	/// <summary>
	/// This task runs immediately and asks the engine to close.
	/// </summary>
	internal class ExitServer : IsmEngineTask
		{
	    protected override void ExecuteInternal()
            {
            // Only requests shutdown; the task returns without waiting for the server to close.
            IsmEngineServer.CloseServerASAP ();
            }
		}
    }
