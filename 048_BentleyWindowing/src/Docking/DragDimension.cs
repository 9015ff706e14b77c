/*
 * Pairs a minimum size with one dimension; Empty is never assigned, so all its fields are zero.
 */
using System.Drawing;

namespace Bentley.Windowing.Docking
{
	public struct DragDimension
	{
		public Size MinSize;
		public int Dimension;
		public readonly static DragDimension Empty;
	}
}
