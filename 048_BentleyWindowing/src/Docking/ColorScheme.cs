/*
 * Lists color schemes; ResizeIndicator maps each non-Legacy scheme to a fixed color under visual
 * styles.
 */
namespace Bentley.Windowing.Docking
{
	public enum ColorScheme
	{
		Legacy = 0,
		LightBlue = 1,
		Silver = 2,
		DarkGray = 3,
		MediumBlue = 4
	}
}
