/*
 * Stores a node position with a radius and a smoothing count, plus references to segments that
 * start or end at it; those references change only through the properties.
 */
using System.Collections.Generic;
using Bentley.Structural.PropertyCatalog.Calc;
namespace Bentley.Structural.PropertyCatalog.Client
{
	public class SpcSegmentNode
	{
		private Point2D _coordinate;
		private SpcSegment _startedSegment;
		private SpcSegment _endedSegment;
		private double _radius;
		/// <summary>
		/// A smoothing count of zero, from the constructor or the setter, becomes 3; other values,
		/// negative ones included, are kept.
		/// </summary>
		private int _smoothening = 3;

		/// <summary>
		/// Each node owns its branch lists, and the getters return the lists themselves, so callers
		/// add and remove segments in place.
		/// </summary>
		private List<SpcSegment>_branchStarts = new List<SpcSegment>();
		private List<SpcSegment>_branchEnds = new List<SpcSegment>();

		public SpcSegmentNode(double x, double y, double radius, int smoothening) 
		{
			_coordinate.X = x;
			_coordinate.Y = y;
			_radius = radius;
			_smoothening = smoothening;
			if(_smoothening == 0)
			{
				_smoothening = 3;
			}
		}
		public Point2D Coordinate
		{
			get{ return _coordinate; }
		}
		public double X
		{
			get{ return _coordinate.X; }
			set{ _coordinate.X = value; }
		}
		public double Y
		{
			get{ return _coordinate.Y; }
			set{ _coordinate.Y = value; }
		}
		public double RootRadious
		{
			get{ return _radius; }
			set{ _radius = value; }
		}
		public int Smoothening
		{
			get { return _smoothening; }
			set { if(value == 0) _smoothening = 3; else _smoothening = value;}
		}
		public SpcSegment StartedSegment
		{
			get{ return _startedSegment; }
			set{ _startedSegment = value; }
		}
		public SpcSegment EndedSegment
		{
			get{ return _endedSegment; }
			set{ _endedSegment = value; }
		}
		public List <SpcSegment> StartedBranch
		{
			get { return _branchStarts; }
		}
		public List<SpcSegment> EndedBranch
		{
			get { return _branchEnds; }
		}
	}
}
