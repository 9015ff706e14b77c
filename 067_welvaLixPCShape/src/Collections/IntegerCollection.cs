/*
 * Keeps a COM-visible list of integers on top of CollectionBase, with every member passing to the
 * base list. Values are stored boxed, so Contains, IndexOf and Remove compare by value. Remove(5)
 * takes out only the first 5 and does nothing when none is present; IndexOf returns -1 in that
 * case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.PC.Shape.Collections
{
	/// <summary>
	/// ClassInterfaceType.None leaves _IntegerCollection as the only COM view. DispId -4 on
	/// GetEnumerator is the COM enumerator id that For Each in script clients uses.
	/// </summary>
	[Guid("76862989-AB04-48e0-B3BE-4308E36CBF63"), ClassInterface(ClassInterfaceType.None), Microsoft.VisualBasic.ComClass(IntegerCollection.ClassId, IntegerCollection.InterfaceId, IntegerCollection.EventsId)]
	public class IntegerCollection : System.Collections.CollectionBase, IntegerCollection._IntegerCollection
	{
		#region "GUIDs-Expanded"
		public const string ClassId = "76862989-AB04-48e0-B3BE-4308E36CBF63";
		public const string InterfaceId = "D2254192-F3C0-4171-B8FC-6BF44490C58D";
		public const string EventsId = "CB567CAE-F19A-4e98-A2DB-56162772A862";
		#endregion
		#region "GUID_COMPATIBLE Attributes"
		[Guid("D2254192-F3C0-4171-B8FC-6BF44490C58D"), ComVisible(true)]
		public interface _IntegerCollection
		{
			[DispId(1)]
			void Add(int value);
			[DispId(2)]
			bool Contains(int value);
			[DispId(3)]
			void CopyTo(System.Array array, int iStartIndex);
			[DispId(4)]
			int IndexOf(int Value);
			[DispId(5)]
			void Insert(int Index, int value);
			[DispId(6)]
			int Count();
			[DispId(8)]
			void Remove(int Value);
			[DispId(-4)]
			System.Collections.IEnumerator GetEnumerator();
		}
		#endregion
		public void Add(int value)
		{
			this.List.Add(value);
		}
		
		public bool Contains(int value)
		{
			return this.List.Contains(value);
		}
		
		public void CopyTo(System.Array array, int iStartIndex)
		{
			this.List.CopyTo((System.Array)array, iStartIndex);
		}
		
		public int IndexOf(int Value)
		{
			return this.List.IndexOf(Value);
		}
		
		public void Insert(int Index, int value)
		{
			this.List.Insert(Index, value);
		}
		
		public int Count()
		{
			return base.Count;
		}
		
		/// <summary>
		/// The getter converts the stored object with Conversions.ToInteger; the setter boxes the
		/// new value into the same slot.
		/// </summary>
		public int this[int Index] {
			get {
				return Conversions.ToInteger(this.List[Index]);
			}
			set {
				this.List[Index] = value;
			}
		}
		
		public void Remove(int Value)
		{
			this.List.Remove(Value);
		}
		
		public new System.Collections.IEnumerator GetEnumerator()
		{
			return base.GetEnumerator();
		}
	}
}
