/*
 * Keeps a COM-visible list of Graphics.Point objects on top of CollectionBase, with each member
 * passing to the base list. Contains, IndexOf and Remove compare with Graphics.Point's own Equals,
 * so whether two separately built points with equal coordinates match depends on that type. Remove
 * drops only the first match and ignores a point not in the list.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.PC.Shape.Collections
{
	/// <summary>
	/// Only _PointCollection is exposed to COM, so its GUIDs and DispIds are fixed contracts for
	/// existing clients.
	/// </summary>
	[Guid("01B82176-A09B-451a-8FAD-681CAA91A290"), ClassInterface(ClassInterfaceType.None), Microsoft.VisualBasic.ComClass(PointCollection.ClassId, PointCollection.InterfaceId, PointCollection.EventsId)]
	public class PointCollection : System.Collections.CollectionBase, PointCollection._PointCollection
	{
		#region "GUIDs-Expanded"
		public const string ClassId = "01B82176-A09B-451a-8FAD-681CAA91A290";
		public const string InterfaceId = "98FD11A0-AC9E-4367-A59D-212DE3657EF1";
		public const string EventsId = "35ECAF82-3D0E-4614-9336-25C634C2C555";
		#endregion
		#region "GUID_COMPATIBLE Attributes"
		[Guid("98FD11A0-AC9E-4367-A59D-212DE3657EF1"), ComVisible(true)]
		public interface _PointCollection
		{
			[DispId(1)]
			void Add(Graphics.Point value);
			[DispId(2)]
			bool Contains(Graphics.Point value);
			[DispId(3)]
			void CopyTo(System.Array array, int iStartIndex);
			[DispId(4)]
			int IndexOf(Graphics.Point Value);
			[DispId(5)]
			int Count();
			[DispId(6)]
			void Insert(int Index, Graphics.Point value);
			[DispId(8)]
			void Remove(Graphics.Point Value);
			[DispId(-4)]
			System.Collections.IEnumerator GetEnumerator();
		}
		#endregion
		public void Add(Graphics.Point value)
		{
			this.List.Add(value);
		}
		
		public bool Contains(Graphics.Point value)
		{
			return this.List.Contains(value);
		}
		
		public void CopyTo(System.Array array, int iStartIndex)
		{
			this.List.CopyTo((System.Array)array, iStartIndex);
		}
		
		public int IndexOf(Graphics.Point Value)
		{
			return this.List.IndexOf(Value);
		}
		
		public int Count()
		{
			return base.Count;
		}
		
		public void Insert(int Index, Graphics.Point value)
		{
			this.List.Insert(Index, value);
		}
		
		/// <summary>
		/// The getter casts back to Graphics.Point, so an object of another type placed through
		/// CollectionBase's untyped IList view makes it throw InvalidCastException.
		/// </summary>
		public Graphics.Point this[int Index] {
			get {
				return (Graphics.Point) this.List[Index];
			}
			set {
				this.List[Index] = value;
			}
		}
		
		public void Remove(Graphics.Point Value)
		{
			this.List.Remove(Value);
		}
		
		/// <summary>
		/// Hides the base method only so the COM interface can give it DispId -4 for For Each
		/// enumeration.
		/// </summary>
		public new System.Collections.IEnumerator GetEnumerator()
		{
			return base.GetEnumerator();
		}
	}
}
