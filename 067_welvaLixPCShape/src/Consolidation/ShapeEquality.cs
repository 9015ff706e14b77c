/*
 * Declares a three-step grade of how closely two shapes match, numbered from one.
 */
namespace welvaLix.PC.Shape.Consolidation
{
	public enum ShapeEquality
	{
		ShapeIsIdentical = 1,
		ShapeIsSimilar = 2,
		ShapeIsDifferent = 3
	}
}
