/*
 * Declares a placeholder type with no fields and no behavior.
 */
namespace Bentley.DgnPlatformNET
{
	public class T_CurvePrimitiveVector
	{

		public T_CurvePrimitiveVector()
		{
		}
	}
}
