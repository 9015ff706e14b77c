/*
 * Declares an empty DgnECUtil class with no members.
 */
namespace Bentley.ModelingFramework.MicrostationTools
{
	public class DgnECUtil
	{
	}
}
