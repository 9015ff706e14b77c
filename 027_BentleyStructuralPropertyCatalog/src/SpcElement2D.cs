/*
 * Stores four integers, A to D, given in that order to the four-argument constructor; the
 * parameterless constructor leaves all four at zero, and each can be changed later through its
 * property.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Structural.PropertyCatalog.Client
{
	// Defines SpcElement2D.
	[ComVisible(false)]
	public class SpcElement2D
	{
		private int _ptA;
		private int _ptB;
		private int _ptC;
		private int _ptD;

		public SpcElement2D()
		{
		}

		public SpcElement2D( Int32 pt1, Int32 pt2, Int32 pt3, Int32 pt4 )
		{
			_ptA = pt1;
			_ptB = pt2;
			_ptC = pt3;
			_ptD = pt4;
		}

		public int A
		{
			get{return _ptA;}
			set{_ptA = value;}
		}

		public int B
		{
			get{return _ptB;}
			set{_ptB = value;}
		}

		public int C
		{
			get{return _ptC;}
			set{_ptC = value;}
		}

		public int D
		{
			get{return _ptD;}
			set{_ptD = value;}
		}
	}
}
