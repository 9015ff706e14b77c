/*
 * Holds BarSize objects in list order and exposes them to COM clients through the nested
 * _BarSizeCollection interface, because ClassInterfaceType.None publishes no class interface of
 * its own. Each typed member forwards to the IList that CollectionBase provides, so
 * CollectionBase's validation applies: adding or setting a null value throws
 * ArgumentNullException. A collection is filled item by item or all at once from a batch of data
 * rows, and entries are found by position, by Equals or by key.
 */
namespace welvaLix.PC.Common.BarSize.Collections
{

	[Microsoft.VisualBasic.ComClass(BarSizeCollection.ClassId, BarSizeCollection.InterfaceId, BarSizeCollection.EventsId), System.Runtime.InteropServices.Guid(BarSizeCollection.ClassId), System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class BarSizeCollection : System.Collections.CollectionBase, BarSizeCollection._BarSizeCollection
	{

		/// <summary>
		/// These fixed GUIDs are what the ComClass and Guid attributes give COM as the identity of
		/// the class, its dispatch interface and its events interface, so changing one changes what
		/// COM sees.
		/// </summary>
		public const string ClassId = "A677D1A9-5D26-4e85-8358-15409DC73997";
		public const string InterfaceId = "5F25A660-F2B9-4ac8-90D2-F564EA214F6C";
		public const string EventsId = "F3EAB9F1-2D3A-4d06-A32C-61FE8AF5B4E2";
		public void Add(BarSize value)
		{
			this.List.Add(value);
		}

		public bool Contains(BarSize value)
		{
			return this.List.Contains(value);
		}

		public void CopyTo(System.Array array, int iStartIndex)
		{
			this.List.CopyTo(array, iStartIndex);
		}

		public int IndexOf(BarSize value)
		{
			return this.List.IndexOf(value);
		}

		public void Insert(int index, BarSize value)
		{
			this.List.Insert(index, value);
		}

		public BarSize this[int index]
		{
			get
			{
				return ((BarSize)(this.List[index]));
			}
			set
			{
				this.List[index] = value;
			}
		}

		/// <summary>
		/// CollectionBase throws ArgumentException when the value is not in the list, so removing
		/// an absent item is an error, not a no-op.
		/// </summary>
		public void Remove(BarSize value)
		{
			this.List.Remove(value);
		}

		public BarSizeCollection() : base()
		{
		}

		/// <summary>
		///Creates a new instance of BarSizeCollection based on the specified rows.  Used when retrieving information from the database.
		/// </summary>
		public BarSizeCollection(System.Data.DataRow[] rows) : this()
		{
			// The foreach casts every row to tasEnvBarSzRow, so a row of any other type throws
			// InvalidCastException partway through, with the earlier rows already added.
			foreach (Barsize.DAL.BarSizeDataSet.tasEnvBarSzRow row in rows)
			{
				BarSize b = new BarSize(row);
				this.Add(b);
			}
		}

		/// <summary>
		///Returns reference to element in array having the specified PK.
		/// </summary>
		public BarSize IndexOfBarSizeKey(int value)
		{
			// A linear scan in list order: with duplicate keys the first match wins, and the
			// element itself is returned rather than its position.
			foreach (BarSize i in this.List)
			{
				if (i.BarSzKey == value)
				{
					return i;
				}
			}
			// Reached when the collection is empty or when no element carries the key.
			throw new System.ArgumentOutOfRangeException("value", "Bar Size Key '" + value + "' is not contained in the collection.");
		}

		/// <summary>
		///Defines the public members associated with collection.
		/// </summary>
		[System.Runtime.InteropServices.Guid(BarSizeCollection.InterfaceId), System.Runtime.InteropServices.ComVisible(true)]
		public interface _BarSizeCollection
		{

			/// <summary>
			/// Late-bound COM callers reach each member by these dispatch IDs, so the numbers must
			/// stay stable.
			/// </summary>
			[System.Runtime.InteropServices.DispId(1)]
			void Add(BarSize value);

			[System.Runtime.InteropServices.DispId(2)]
			bool Contains(BarSize value);

			[System.Runtime.InteropServices.DispId(3)]
			void CopyTo(System.Array array, int iStartIndex);

			[System.Runtime.InteropServices.DispId(4)]
			int IndexOf(BarSize value);

			[System.Runtime.InteropServices.DispId(5)]
			void Insert(int index, BarSize value);

			[System.Runtime.InteropServices.DispId(7)]
			void Remove(BarSize value);

			[System.Runtime.InteropServices.DispId(8)]
			BarSize IndexOfBarSizeKey(int value);

		}

	}

}
