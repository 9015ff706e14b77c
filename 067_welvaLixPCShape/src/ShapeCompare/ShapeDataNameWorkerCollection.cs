/*
 * Holds ShapeDataNameWorker items in a COM-visible typed list built on CollectionBase. Items enter
 * through Add, Insert or AddSorted, or are copied in as new workers built from a
 * ShapeDataNameCollection, another worker collection or the rows of a tasShapeNameDataTable; the
 * filtered table overload goes through a temporary ShapeDataNameCollection. AddSorted keeps the
 * list ordered by SelectionPreference and then ShpNameKey only if every item goes in through it.
 * Dispose disposes each held worker once, guarded by disposedValue, and MaxShpNameKey returns one
 * more than the largest key held.
 */
using Microsoft.VisualBasic;
using System;
using welvaLix.PC.Shape.DAL;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using welvaLix.PC.Shape.ShapeData;
using System.Collections;
namespace welvaLix.PC.Shape.ShapeCompare
{
	/// <summary>
	/// The class, interface and events IDs here must stay equal to the ClassId, InterfaceId and
	/// EventsId constants and to the Guid on _ShapeDataNameWorkerCollection, since COM registration
	/// identifies the class by them.
	/// </summary>
	[Guid("D3ADF43A-EBFA-4988-A0B9-E98F1EBBCD06")][ClassInterface(ClassInterfaceType.None)][ComClass("D3ADF43A-EBFA-4988-A0B9-E98F1EBBCD06", "6438BC54-E0A9-4a33-9F7A-369FAE43D6C3", "BBFEAC3F-DDA5-453b-AB8A-F8AC4CB1A2EF")]
	public class ShapeDataNameWorkerCollection : System.Collections.CollectionBase, ShapeDataNameWorkerCollection._ShapeDataNameWorkerCollection, IDisposable
	{
		#region "COM Registration Interface "
		public const string ClassId = "D3ADF43A-EBFA-4988-A0B9-E98F1EBBCD06";
		public const string InterfaceId = "6438BC54-E0A9-4a33-9F7A-369FAE43D6C3";
		public const string EventsId = "BBFEAC3F-DDA5-453b-AB8A-F8AC4CB1A2EF";
		
		#endregion
		
		#region "IDisposable Support"
		/// <summary>
		/// Dual interface seen by COM clients; the DispId values fix the identifiers that
		/// late-bound callers use, so they should not be renumbered.
		/// </summary>
		[ComVisible(true)][InterfaceType(ComInterfaceType.InterfaceIsDual)][Guid("6438BC54-E0A9-4a33-9F7A-369FAE43D6C3")]
		public interface _ShapeDataNameWorkerCollection
		{
			[DispId(1)]
			void Dispose();
			[DispId(2)]
			void Add(ShapeDataNameWorker value);
			[DispId(3)]
			bool Contains(ShapeDataNameWorker value);
			[DispId(4)]
			void CopyTo(System.Array array, int iStartIndex);
			[DispId(5)]
			int IndexOf(ShapeDataNameWorker value);
			[DispId(6)]
			void Insert(int index, ShapeDataNameWorker value);
			[DispId(8)]
			void Remove(ShapeDataNameWorker value);
			[DispId(9)]
			void Copy(ShapeDataNameCollection Other);
			[DispId(10)]
			void Copy(ShapeDataNameWorkerCollection Other);
			[DispId(11)]
			void Copy(ShapeDS.tasShapeNameDataTable Other);
			[DispId(12)]
			void Copy(ShapeDS.tasShapeNameDataTable Other, int BldgCodeKey, string CompanyID, int JobKey);
			[DispId(13)]
			void AddSorted(ShapeDataNameWorker value);
			[DispId(14)]
			int MaxShpNameKey();
		}
		
		/// <summary>
		/// Set to true after the first Dispose call, so any later call skips the disposal loop.
		/// </summary>
		private bool disposedValue;
		
		
		/// <summary>
		/// Only when disposing is true does it dispose each held worker; the workers stay in the
		/// list afterwards, so items read after Dispose are already disposed.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (! disposedValue) {
				if (disposing) {
					ShapeDataNameWorker ND = default(ShapeDataNameWorker);
					IEnumerator _LIST = this.GetEnumerator();
					try {
						while (_LIST.MoveNext()) {
							object _ITEM = RuntimeHelpers.GetObjectValue(_LIST.Current);
							ND = (ShapeDataNameWorker)_ITEM;
							ND.Dispose();
							ND = null;
						}
					} finally {
						if (_LIST is IDisposable) {
							(_LIST as IDisposable).Dispose();
						}
					}
				}
			}
			this.disposedValue = true;
		}
		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		void System.IDisposable.Dispose()
		{
			this.Dispose();
		}
		void _ShapeDataNameWorkerCollection.Dispose()
		{
			this.Dispose();
		}
		#endregion
		#region " Members "
		public void Add(ShapeDataNameWorker value)
		{
			List.Add(value);
		}
		
		public bool Contains(ShapeDataNameWorker value)
		{
			return List.Contains(value);
		}
		
		public void CopyTo(System.Array array, int iStartIndex)
		{
			List.CopyTo(array, iStartIndex);
		}
		
		public int IndexOf(ShapeDataNameWorker value)
		{
			return List.IndexOf(value);
		}
		
		public void Insert(int index, ShapeDataNameWorker value)
		{
			List.Insert(index, value);
		}
		
		public ShapeDataNameWorker this[int index] {
			get {
				return (ShapeDataNameWorker)List[index];
			}
			set {
				List[index] = value;
			}
		}
		
		public void Remove(ShapeDataNameWorker value)
		{
			List.Remove(value);
		}
		
		/// <summary>
		/// Appends and never clears, so calling Copy on a non-empty collection adds to what is
		/// there. Each source item is wrapped in a new ShapeDataNameWorker, and any item that is
		/// not a ShapeDataName throws InvalidCastException at the cast.
		/// </summary>
		public void Copy(ShapeData.ShapeDataNameCollection Other)
		{
			IEnumerator _LIST = Other.GetEnumerator();
			try {
				while (_LIST.MoveNext()) {
					object _ITEM = RuntimeHelpers.GetObjectValue(_LIST.Current);
					ShapeData.ShapeDataName ND = (ShapeData.ShapeDataName)_ITEM;
					this.Add(new ShapeDataNameWorker(ND));
				}
			} finally {
				if (_LIST is IDisposable) {
					(_LIST as IDisposable).Dispose();
				}
			}
		}
		
		public void Copy(ShapeDataNameWorkerCollection Other)
		{
			IEnumerator _LIST = Other.GetEnumerator();
			try {
				while (_LIST.MoveNext()) {
					object _ITEM = RuntimeHelpers.GetObjectValue(_LIST.Current);
					ShapeDataNameWorker ND = (ShapeDataNameWorker)_ITEM;
					this.Add(new ShapeDataNameWorker(ND));
				}
			} finally {
				if (_LIST is IDisposable) {
					(_LIST as IDisposable).Dispose();
				}
			}
		}
		
		public void Copy(ShapeDS.tasShapeNameDataTable Other)
		{
			IEnumerator _LIST = Other.GetEnumerator();
			try {
				while (_LIST.MoveNext()) {
					object _ITEM = RuntimeHelpers.GetObjectValue(_LIST.Current);
					ShapeDS.tasShapeNameRow ND = (ShapeDS.tasShapeNameRow)_ITEM;
					this.Add(new ShapeDataNameWorker(ND));
				}
			} finally {
				if (_LIST is IDisposable) {
					(_LIST as IDisposable).Dispose();
				}
			}
		}
		
		/// <summary>
		/// Builds a ShapeDataNameCollection from the table and the three filter values, appends it
		/// through the collection overload of Copy, then disposes that temporary collection.
		/// </summary>
		public void Copy(ShapeDS.tasShapeNameDataTable Other, int BldgCodeKey, string CompanyID, int JobKey)
		{
			ShapeData.ShapeDataNameCollection ND = new ShapeData.ShapeDataNameCollection(Other, BldgCodeKey, CompanyID, JobKey);
			this.Copy(ND);
			ND.Dispose();
			ND = null;
		}
		
		/// <summary>
		/// Every constructor chains here, so disposedValue starts false before any copy runs.
		/// </summary>
		public ShapeDataNameWorkerCollection() : base()
		{
			disposedValue = false;
		}
		
		public ShapeDataNameWorkerCollection(ShapeDataNameWorkerCollection InColl) : this()
		{
			Copy(InColl);
		}
		
		public ShapeDataNameWorkerCollection(ShapeDS.tasShapeNameDataTable Other) : this()
		{
			Copy(Other);
		}
		
		public ShapeDataNameWorkerCollection(ShapeDS.tasShapeNameDataTable Other, int BldgCodeKey, string CompanyID, int JobKey) : this()
		{
			Copy(Other, BldgCodeKey, CompanyID, JobKey);
		}
		/// <summary>
		/// Orders by SelectionPreference ascending, then by ShpNameKey ascending, and returns 0
		/// only when both are equal; comparing each test with true just yields the test itself.
		/// Example: (preference 1, key 5) against (preference 1, key 3) fails both preference tests
		/// and 5 &lt; 3, then passes 5 &gt; 3, giving 1.
		/// </summary>
		private int Compare(ShapeDataNameWorker Shp1, ShapeDataNameWorker Shp2)
		{
			bool PreferShpKeyBoundValue = true;
			if (PreferShpKeyBoundValue == (Shp1.SelectionPreference < Shp2.SelectionPreference)) {
				return -1;
			} else if (PreferShpKeyBoundValue == (Shp1.SelectionPreference > Shp2.SelectionPreference)) {
				return 1;
			} else if (PreferShpKeyBoundValue == (Shp1.ShpNameKey < Shp2.ShpNameKey)) {
				return -1;
			} else if (PreferShpKeyBoundValue == (Shp1.ShpNameKey > Shp2.ShpNameKey)) {
				return 1;
			}
			return 0;
		}
		
		/// <summary>
		/// Scans from the front and inserts before the first item that compares greater, so equal
		/// items land after existing equals. Example: with (1,4), (2,2), (2,7) held, adding (2,5)
		/// compares 1, 1, then -1, and is inserted at index 2.
		/// </summary>
		public void AddSorted(ShapeDataNameWorker value)
		{
			ShapeDataNameWorker TmpValue = default(ShapeDataNameWorker);
			bool PreferShpKeyBoundValue = true;
			if (PreferShpKeyBoundValue == (this.Count == 0)) {
				this.Add(value);
				return;
			}
			// LastIndex is taken once; this is sound because the loop returns right after Insert
			// changes Count.
			int LastIndex = this.Count - 1;
			int i = 0;
			while (i <= LastIndex) {
				TmpValue = this[i];
				if (Compare(value, TmpValue) < 0) {
					this.Insert(i, value);
					return;
				}
				i += 1;
			}
			this.Add(value);
		}
		
		/// <summary>
		/// Starts from -1, so an empty list returns 0; keys 3 and 8 return 9, and a list whose keys
		/// are all below -1 also returns 0.
		/// </summary>
		public int MaxShpNameKey()
		{
			int InMaxKey = -1;
			ShapeDataNameWorker ND = null;
			IEnumerator _LIST = this.GetEnumerator();
			try {
				while (_LIST.MoveNext()) {
					object _ITEM = RuntimeHelpers.GetObjectValue(_LIST.Current);
					ND = (ShapeDataNameWorker)_ITEM;
					InMaxKey = Math.Max(InMaxKey, ND.ShpNameKey);
				}
			} finally {
				if (_LIST is IDisposable) {
					(_LIST as IDisposable).Dispose();
				}
			}
			return InMaxKey + 1;
		}
		#endregion
	}
}
