/*
 * Keeps BarSizeEqv objects in list order and exposes them to COM through the nested
 * _BarSizeEqvCollection interface, since the class itself publishes no class interface. The typed
 * members forward to CollectionBase's IList, which rejects null values with ArgumentNullException.
 * A collection is built either item by item or from a batch of equivalence data rows. Find then
 * picks one entry by its standard unit and material type.
 */
namespace welvaLix.PC.Common.BarSize.Collections
{

	[Microsoft.VisualBasic.ComClass(BarSizeEqvCollection.ClassId, BarSizeEqvCollection.InterfaceId, BarSizeEqvCollection.EventsId), System.Runtime.InteropServices.Guid(BarSizeEqvCollection.ClassId), System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class BarSizeEqvCollection : System.Collections.CollectionBase, BarSizeEqvCollection._BarSizeEqvCollection
	{

		/// <summary>
		/// These fixed GUIDs give COM the identity of the class, its dispatch interface and its
		/// events interface, and the attributes above read them.
		/// </summary>
		public const string ClassId = "C21CC80D-261C-453b-8100-B59C349B2C06";
		public const string InterfaceId = "275E4F8E-9439-473c-AB6A-20CEAA8B4CB1";
		public const string EventsId = "B5B24CDE-A556-40d4-88D1-AE26CAE1E875";
		public void Add(BarSizeEqv value)
		{
			this.List.Add(value);
		}

		public bool Contains(BarSizeEqv value)
		{
			return this.List.Contains(value);
		}

		public void CopyTo(System.Array array, int iStartIndex)
		{
			this.List.CopyTo(array, iStartIndex);
		}

		public int IndexOf(BarSizeEqv value)
		{
			return this.List.IndexOf(value);
		}

		public void Insert(int index, BarSizeEqv value)
		{
			this.List.Insert(index, value);
		}

		public BarSizeEqv this[int index]
		{
			get
			{
				return ((BarSizeEqv)(this.List[index]));
			}
			set
			{
				this.List[index] = value;
			}
		}

		/// <summary>
		/// CollectionBase throws ArgumentException when the value is not present, instead of
		/// ignoring the call.
		/// </summary>
		public void Remove(BarSizeEqv value)
		{
			this.List.Remove(value);
		}

		public BarSizeEqvCollection() : base()
		{
		}

		/// <summary>
		///Creates a new instance of BarSizeEqvCollection based on the specified rows.  Used when retrieving information from the database.
		/// </summary>
		public BarSizeEqvCollection(System.Data.DataRow[] rows) : this()
		{
			// Each row is cast to tasEnvBarSzEqvRow by the foreach, so a row of another type
			// throws InvalidCastException, leaving the rows before it already added.
			foreach (Barsize.DAL.BarSizeDataSet.tasEnvBarSzEqvRow row in rows)
			{
				BarSizeEqv b = new BarSizeEqv(row);
				this.Add(b);
			}
		}

		/// <summary>
		///Returns the equivalent having the specified standard unit and material type, ignoring case.
		/// </summary>
		public BarSizeEqv Find(string StdUnitID, string MatTypeID)
		{
			// Scans in list order and returns the first entry whose unit and material type both
			// match, so any later duplicate is never reached.
			foreach (BarSizeEqv item in this.List)
			{
				// Both sides are lowered with LCase and then compared in binary mode (textCompare
				// false), which is how case is ignored. For example, an item holding "KG" and
				// "Steel" is found by Find("kg", "STEEL"). CompareString treats a null string as
				// empty, so null and "" match each other.
				bool sameUnit = Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Microsoft.VisualBasic.Strings.LCase(item.EqvStdUnitID), Microsoft.VisualBasic.Strings.LCase(StdUnitID), false) == 0;
				bool sameMatType = Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Microsoft.VisualBasic.Strings.LCase(item.EqvMatTypeID), Microsoft.VisualBasic.Strings.LCase(MatTypeID), false) == 0;
				// The non-short-circuit & evaluates both comparisons for every item, but the
				// outcome is the same as with && because neither comparison has side effects.
				if (sameUnit & sameMatType)
				{
					return item;
				}
			}
			// Reached when the collection is empty or when no entry matches both values.
			throw new System.ArgumentOutOfRangeException("value", "The specified item is not contained in the collection.");
		}

		/// <summary>
		///Defines the public members associated with collection.
		/// </summary>
		[System.Runtime.InteropServices.Guid(BarSizeEqvCollection.InterfaceId), System.Runtime.InteropServices.ComVisible(true)]
		public interface _BarSizeEqvCollection
		{

			/// <summary>
			/// Late-bound COM callers use these dispatch IDs to reach each member, so they must not
			/// be renumbered.
			/// </summary>
			[System.Runtime.InteropServices.DispId(1)]
			void Add(BarSizeEqv value);

			[System.Runtime.InteropServices.DispId(2)]
			bool Contains(BarSizeEqv value);

			[System.Runtime.InteropServices.DispId(3)]
			void CopyTo(System.Array array, int iStartIndex);

			[System.Runtime.InteropServices.DispId(4)]
			int IndexOf(BarSizeEqv value);

			[System.Runtime.InteropServices.DispId(5)]
			void Insert(int index, BarSizeEqv value);

			[System.Runtime.InteropServices.DispId(7)]
			void Remove(BarSizeEqv value);

			[System.Runtime.InteropServices.DispId(8)]
			BarSizeEqv Find(string StdUnitID, string MatTypeID);

		}

	}

}
