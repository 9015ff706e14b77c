/*
 * Lists CAD zone positions, numbered like DockLocation but with no floating value.
 */
namespace Bentley.Windowing.Docking
{
	public enum CadZoneLocation
	{
		Left = 1,
		Right = 2,
		Top = 3,
		Bottom = 4,
		Center = 5
	}
}
