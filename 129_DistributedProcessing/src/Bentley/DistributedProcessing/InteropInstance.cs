/*
 * Holds one application instance in a static field shared across the program.
 */
namespace Bentley.DistributedProcessing
{
	public class InteropInstance
	{
		public static DistributedProcessingApp m_app;
	}
}
