/*
 * Holds the ShapeCoordinate objects of one component, each tagged with a CoordType code, and hands
 * out their points by code. Every Get method goes through GetCoordType. It returns the first
 * coordinate with that exact code, or creates one, adds it and returns its point, so reading a
 * point can grow the collection. The ShpNameKey and LegName kept here are stamped onto coordinates
 * that Add receives or GetCoordType creates, and Delete also marks the coordinate's data row
 * deleted.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using DataRow = System.Data.DataRow;

namespace welvaLix.PC.Shape.Collections
{
	/// <summary>
	/// As with the other collections, ClassInterfaceType.None limits COM clients to
	/// _CoordinateCollection, whose GUIDs and DispIds must stay fixed.
	/// </summary>
	[Guid("49935FEE-F56C-4dc0-AD8B-56E0B46667E3"), ClassInterface(ClassInterfaceType.None), Microsoft.VisualBasic.ComClass(CoordinateCollection.ClassId, CoordinateCollection.InterfaceId, CoordinateCollection.EventsId)]
	public class CoordinateCollection : System.Collections.CollectionBase, CoordinateCollection._CoordinateCollection
	{
		#region "GUIDs-Expanded"
		public const string ClassId = "49935FEE-F56C-4dc0-AD8B-56E0B46667E3";
		public const string InterfaceId = "44E8C01C-4020-4819-9CA5-5B3ACC3E3505";
		public const string EventsId = "7DBFC71B-3EE5-4dfa-94C4-FC6AACC52E32";
		#endregion
		#region "GUID_COMPATIBLE Attributes"
		[Guid("44E8C01C-4020-4819-9CA5-5B3ACC3E3505"), ComVisible(true)]
		public interface _CoordinateCollection
		{
			[DispId(1)]
			void Add(ShapeCoordinate value);
			[DispId(2)]
			bool Contains(ShapeCoordinate value);
			[DispId(3)]
			void CopyTo(System.Array array, int iStartIndex);
			[DispId(4)]
			int IndexOf(ShapeCoordinate Value);
			[DispId(5)]
			void Insert(int Index, ShapeCoordinate value);
			[DispId(7)]
			void Delete(ShapeCoordinate Value);
			[DispId(8)]
			void Remove(ShapeCoordinate Value);
			[DispId(9)]
			PC.Shape.Graphics.Point GetStart();
			[DispId(10)]
			PC.Shape.Graphics.Point GetStart2();
			[DispId(11)]
			PC.Shape.Graphics.Point GetEnd();
			[DispId(12)]
			PC.Shape.Graphics.Point GetEnd2();
			[DispId(13)]
			PC.Shape.Graphics.Point GetCenter();
			[DispId(14)]
			PC.Shape.Graphics.Point GetCenter2();
			[DispId(15)]
			PC.Shape.Graphics.Point GetLdr1();
			[DispId(16)]
			PC.Shape.Graphics.Point GetLdr2();
			[DispId(17)]
			PC.Shape.Graphics.Point GetLdr3();
			[DispId(18)]
			PC.Shape.Graphics.Point GetDimTop();
			[DispId(19)]
			PC.Shape.Graphics.Point GetDimSide();
			[DispId(20)]
			PC.Shape.Graphics.Point GetDimIso();
			[DispId(21)]
			PC.Shape.Graphics.Point GetDim();
			[DispId(22)]
			PC.Shape.Graphics.Point GetDim(string Plane);
			[DispId(23)]
			int Count();
		}
		#endregion

		#region "Members"
		/// <summary>
		/// Every constructor sets these to -1 and empty, and GetCoordType copies them into the
		/// coordinates it creates. The copy constructor does not take them from its source.
		/// </summary>
		private int m_ShpNameKey;
		private string m_LegName;
		#endregion

		/// <summary>
		/// The added coordinate's LegName is overwritten only when this collection's LegName is not
		/// blank. LegName must not be null here, since Trim would throw; the constructors set it to
		/// empty before any Add.
		/// </summary>
		public void Add(ShapeCoordinate value)
		{
			this.List.Add(value);
			if (this.LegName.Trim() != "") {
				value.LegName = this.LegName;
			}
		}
		
		public bool Contains(ShapeCoordinate value)
		{
			return this.List.Contains(value);
		}
		
		public void CopyTo(System.Array array, int iStartIndex)
		{
			this.List.CopyTo((System.Array)array, iStartIndex);
		}
		
		public int IndexOf(ShapeCoordinate Value)
		{
			return this.List.IndexOf(Value);
		}
		
		public void Insert(int Index, ShapeCoordinate value)
		{
			this.List.Insert(Index, value);
		}
		
		public ShapeCoordinate this[int Index] {
			get {
				return (ShapeCoordinate) this.List[Index];
			}
			set {
				this.List[Index] = value;
			}
		}
		
		protected internal int ShpNameKey {
			get {
				return this.m_ShpNameKey;
			}
			set {
				this.m_ShpNameKey = value;
			}
		}
		
		protected internal string LegName {
			get {
				return this.m_LegName;
			}
			set {
				this.m_LegName = value;
			}
		}
		
		/// <summary>
		/// ShapeCoordRow must be set, since its row is marked deleted before the coordinate leaves
		/// the list.
		/// </summary>
		public void Delete(ShapeCoordinate Value)
		{
			Value.ShapeCoordRow.Delete();
			this.Remove(Value);
		}
		
		public void Remove(ShapeCoordinate Value)
		{
			this.List.Remove(Value);
		}
		
		/// <summary>
		/// Each Get method below passes a fixed code to GetCoordType, and these codes must match
		/// the CoordType values stored on the coordinates exactly.
		/// </summary>
		public Graphics.Point GetStart()
		{
			return GetCoordType("Stt");
		}
		
		public Graphics.Point GetStart2()
		{
			return GetCoordType("St2");
		}
		
		public Graphics.Point GetEnd()
		{
			return GetCoordType("End");
		}
		
		public Graphics.Point GetEnd2()
		{
			return GetCoordType("En2");
		}
		
		public Graphics.Point GetCenter()
		{
			return GetCoordType("Cen");
		}
		
		public Graphics.Point GetCenter2()
		{
			return GetCoordType("Cn2");
		}
		
		public Graphics.Point GetLdr1()
		{
			return GetCoordType("Ld1");
		}
		
		public Graphics.Point GetLdr2()
		{
			return GetCoordType("Ld2");
		}
		
		public Graphics.Point GetLdr3()
		{
			return GetCoordType("Ld3");
		}
		
		public Graphics.Point GetDimTop()
		{
			return GetCoordType("DmT");
		}
		
		public Graphics.Point GetDimSide()
		{
			return GetCoordType("DmS");
		}
		
		public Graphics.Point GetDimIso()
		{
			return GetCoordType("Iso");
		}
		
		public Graphics.Point GetDim()
		{
			return GetCoordType("Dim");
		}
		
		/// <summary>
		/// Maps a plane name, in any case, to a code: XY to Dim, YZ to DmS, XZ to DmT and ISO to
		/// Iso. Any other text falls back to Dim, so GetDim("xz") gives the same coordinate as
		/// GetDimTop().
		/// </summary>
		public Graphics.Point GetDim(string Plane)
		{
			string UpperPlane = Strings.UCase(Plane);
			if (UpperPlane == "XY") {
				return GetCoordType("Dim");
			} else if (UpperPlane == "YZ") {
				return GetCoordType("DmS");
			} else if (UpperPlane == "XZ") {
				return GetCoordType("DmT");
			} else if (UpperPlane == "ISO") {
				return GetCoordType("Iso");
			} else {
				return GetCoordType("Dim");
			}
		}

		public int Count()
		{
			return this.List.Count;
		}

		/// <summary>
		/// Wraps each row in table order. LegName is still empty here, so Add leaves every
		/// coordinate's name as loaded.
		/// </summary>
		public CoordinateCollection(DAL.ShapeDS.tasShapeCoordDataTable Coordinates)
		{
			m_ShpNameKey = -1;
			m_LegName = string.Empty;
			foreach (DAL.ShapeDS.tasShapeCoordRow X in Coordinates) {
				this.Add(new ShapeCoordinate(X));
			}
		}
		
		/// <summary>
		/// Builds a new ShapeCoordinate from each source coordinate. The new collection starts with
		/// key -1 and an empty LegName, whatever the source held.
		/// </summary>
		public CoordinateCollection(CoordinateCollection Coordinates)
		{
			m_ShpNameKey = -1;
			m_LegName = string.Empty;
			ShapeCoordinate X = new ShapeCoordinate();
			foreach (ShapeCoordinate X2 in Coordinates) {
				X = X2;
				this.Add(new ShapeCoordinate(X));
			}
		}
		
		public CoordinateCollection()
		{
			m_ShpNameKey = -1;
			m_LegName = string.Empty;
		}

		/// <summary>
		/// Matching is exact and case-sensitive, so "stt" does not find "Stt", and only the first
		/// coordinate with a code is ever returned. A missing code is added as a new coordinate
		/// carrying this collection's key and leg name. Leader codes, those starting with Ld, get
		/// the point 9999, 9999, 9999; other codes keep whatever point a new ShapeCoordinate starts
		/// with. Because the new coordinate is added, a later call finds it instead of creating
		/// another.
		/// </summary>
		private Graphics.Point GetCoordType(string CoordType)
		{
			foreach (ShapeCoordinate X in this.List) {
				if (X.CoordType == CoordType) {
					return X.Point;
				}
			}
			ShapeCoordinate aCoord = new ShapeCoordinate();
			aCoord.ShpNameKey = this.ShpNameKey;
			aCoord.LegName = this.LegName;
			aCoord.CoordType = CoordType;
			if (Strings.Left(CoordType, 2) == "Ld") {
				aCoord.Point = new Graphics.Point(9999, 9999, 9999);
			}
			this.Add(aCoord);
			return aCoord.Point;
		}
	}
}
