/*
 * Holds three points and computes area and centroid once, in the three-point constructor;
 * replacing a point later leaves both unchanged, and the parameterless constructor leaves them
 * unset.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Structural.PropertyCatalog.Client
{
	// Defines SpcTriangle.
	[ComVisible(false)]
	public class SpcTriangle
	{
		private double _area;
		private SpcPoint _ptA;
		private SpcPoint _ptB;
		private SpcPoint _ptC;
		private SpcPoint _centroid;

		public SpcTriangle()
		{
		}

		public SpcTriangle( SpcPoint pt1, SpcPoint pt2, SpcPoint pt3 )
		{
			_ptA = pt1;
			_ptB = pt2;
			_ptC = pt3;

			this.CalculateArea();
			this.CalculateCentroid();
		}

		public SpcPoint PointA
		{
			get{return _ptA;}
			set{_ptA = value;}
		}

		public SpcPoint PointB
		{
			get{return _ptB;}
			set{_ptB = value;}
		}

		public SpcPoint PointC
		{
			get{return _ptC;}
			set{_ptC = value;}
		}

		public SpcPoint Centroid
		{
			get{return _centroid;}			
		}

		public double Area
		{
			get{return _area;}			
		}
		
		private void CalculateCentroid()
		{
			_centroid = new SpcPoint("C", (_ptA.X+_ptB.X+_ptC.X)/3, (_ptA.Y+_ptB.Y+_ptC.Y)/3 );	
		}

		/// <summary>
		/// Heron's formula on the side lengths; for (0,0), (4,0), (0,3) the sides are 4, 5 and 3, s
		/// is 6 and the area is √(6·2·1·3) = 6.
		/// </summary>
		private void CalculateArea()
		{
			double a = Math.Sqrt(Math.Pow(_ptA.X - _ptB.X, 2) + Math.Pow(_ptA.Y - _ptB.Y, 2));
			double b = Math.Sqrt(Math.Pow(_ptB.X - _ptC.X, 2) + Math.Pow(_ptB.Y - _ptC.Y, 2));
			double c = Math.Sqrt(Math.Pow(_ptA.X - _ptC.X, 2) + Math.Pow(_ptA.Y - _ptC.Y, 2));
			double s = (a + b + c) / 2;
			_area = Math.Sqrt(s * (s - a) * (s - b) * (s - c));
		}
	}
}
