/*
 * Adapts lists of Bentley ISM API 5.0 objects to this namespace's own list interfaces, with one
 * class per element type and every class built the same way. Each class holds one Bentley IList,
 * which is either a fresh empty List or a list passed in by reference, and forwards each operation
 * to it. Reads through the indexer wrap the stored Bentley object in a new C-prefixed wrapper.
 * Writes and lookups first call GetInterface on the given item to unwrap it, so the inner list
 * only receives the objects that GetInterface returns. GetInterface on the list class returns that
 * same inner list, so callers can move between the wrapped and raw views of one shared list.
 */
namespace ZensaTia
{
	/// <summary>
	/// ComVisible(false) keeps this class out of the assembly's COM type exports.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIList_IIsmCustomSection_ : IList_IIsmCustomSection_
	{
		/// <summary>
		/// This is the only state of the class: the Bentley list that every member reads and
		/// writes. It is readonly, so a wrapper stays bound to one list for its lifetime. The
		/// list's contents can still change through this class, through callers of GetInterface, or
		/// through whoever passed it to the second constructor.
		/// </summary>
		private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomSection> mAnyIListItem;

		public CIList_IIsmCustomSection_()
		{
			// The wrapper starts with an empty List, so Count is 0 and IsReadOnly is false until
			// items are added.
			mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmCustomSection>();
		}

		public CIList_IIsmCustomSection_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomSection> AnyIListItem)
		{
			// Stores the given reference without copying the list, so changes made through this
			// wrapper or through the original list show up in both. A null argument is accepted
			// here and only fails when a member first uses the list.
			mAnyIListItem = AnyIListItem;
		}

		public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomSection> GetInterface()
		{
			// Returns the live inner list, not a snapshot. A caller that adds to it changes this
			// wrapper's Count immediately.
			return mAnyIListItem;
		}

		public IIsmCustomSection this[int Index]
		{
			get
			{
				// Builds a new wrapper on every read, so reading this[0] twice gives two distinct
				// objects around the same Bentley item. Compare items through IndexOf or Contains,
				// not by reference. The inner list rejects any Index outside 0 to Count-1.
				return new CIIsmCustomSection(mAnyIListItem[Index]);
			}
			set
			{
				// Stores the unwrapped Bentley object in place of the one at Index. A null value
				// throws when GetInterface is called, before the list is touched.
				mAnyIListItem[Index] = value.GetInterface();
			}
		}

		public void Insert(int Index, IIsmCustomSection Item)
		{
			// Index may equal Count, which appends the item. With two items, Insert(2, x) makes x
			// the third item and Count becomes 3. Items at or after Index shift up by one.
			mAnyIListItem.Insert(Index, Item.GetInterface());
		}

		public int IndexOf(IIsmCustomSection Item)
		{
			// Searches by the unwrapped object, so a wrapper returned by the indexer still finds
			// its item. With items A and B, passing this[1] unwraps to B and returns 1. A result
			// of -1 means the item is absent.
			return mAnyIListItem.IndexOf(Item.GetInterface());
		}

		public void RemoveAt(int Index)
		{
			// Removes by position, and later items shift down by one. A forward loop that removes
			// items must therefore hold its index back, or it skips the next item.
			mAnyIListItem.RemoveAt(Index);
		}

		public int Count
		{
			get
			{
				// Reads Count live from the inner list, so it reflects changes made by any holder
				// of that list.
				return mAnyIListItem.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				// Forwards the inner list's value unchanged. The List created by the default
				// constructor reports false, while a list passed to the second constructor may
				// report true; in that case the mutating members here fail the same way that list
				// does.
				return mAnyIListItem.IsReadOnly;
			}
		}

		public void Add(IIsmCustomSection Item)
		{
			// Appends the unwrapped Bentley object. Duplicates are allowed, because nothing checks
			// for an existing entry.
			mAnyIListItem.Add(Item.GetInterface());
		}

		public void Clear()
		{
			// Empties the shared inner list itself, so every other holder of that list also sees
			// zero items.
			mAnyIListItem.Clear();
		}

		public bool Contains(IIsmCustomSection Item)
		{
			// Membership uses the inner list's equality on the unwrapped objects, not the identity
			// of the wrapper passed in.
			return mAnyIListItem.Contains(Item.GetInterface());
		}

		public bool Remove(IIsmCustomSection Item)
		{
			// Removes only the first matching entry. When nothing matches, it returns false and
			// leaves the list unchanged. With A, B, A, calling Remove with A leaves B, A.
			return mAnyIListItem.Remove(Item.GetInterface());
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIList_IIsmCustomSteelDeck_ : IList_IIsmCustomSteelDeck_
	{
		/// <summary>
		/// The Bentley list of steel deck items that all members here forward to. The field is
		/// readonly, so this wrapper never switches to a different list.
		/// </summary>
		private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck> mAnyIListItem;

		public CIList_IIsmCustomSteelDeck_()
		{
			mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck>();
		}

		public CIList_IIsmCustomSteelDeck_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck> AnyIListItem)
		{
			// Keeps the caller's list by reference, so the caller and this wrapper edit the same
			// sequence.
			mAnyIListItem = AnyIListItem;
		}

		public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck> GetInterface()
		{
			return mAnyIListItem;
		}

		public IIsmCustomSteelDeck this[int Index]
		{
			get
			{
				// Returns a fresh CIIsmCustomSteelDeck rather than the stored element. Passing
				// that wrapper back to the setter stores its unwrapped object again, which leaves
				// the slot's content as it was.
				return new CIIsmCustomSteelDeck(mAnyIListItem[Index]);
			}
			set
			{
				mAnyIListItem[Index] = value.GetInterface();
			}
		}

		public void Insert(int Index, IIsmCustomSteelDeck Item)
		{
			mAnyIListItem.Insert(Index, Item.GetInterface());
		}

		public int IndexOf(IIsmCustomSteelDeck Item)
		{
			// The match is found through the unwrapped object. If the same Bentley item was added
			// twice, at 0 and 2, the result is 0, the first position.
			return mAnyIListItem.IndexOf(Item.GetInterface());
		}

		public void RemoveAt(int Index)
		{
			mAnyIListItem.RemoveAt(Index);
		}

		public int Count
		{
			get
			{
				return mAnyIListItem.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return mAnyIListItem.IsReadOnly;
			}
		}

		public void Add(IIsmCustomSteelDeck Item)
		{
			// Item must not be null, because GetInterface is called on it before the list sees
			// anything.
			mAnyIListItem.Add(Item.GetInterface());
		}

		public void Clear()
		{
			mAnyIListItem.Clear();
		}

		public bool Contains(IIsmCustomSteelDeck Item)
		{
			return mAnyIListItem.Contains(Item.GetInterface());
		}

		public bool Remove(IIsmCustomSteelDeck Item)
		{
			// The bool result tells whether an entry was actually removed. False means no entry
			// matched the unwrapped object.
			return mAnyIListItem.Remove(Item.GetInterface());
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIList_IIsmDesignHistoryRevision_ : IList_IIsmDesignHistoryRevision_
	{
		/// <summary>
		/// Holds the design history revision items. All reads and writes go to this one list.
		/// </summary>
		private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmDesignHistoryRevision> mAnyIListItem;

		public CIList_IIsmDesignHistoryRevision_()
		{
			mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmDesignHistoryRevision>();
		}

		public CIList_IIsmDesignHistoryRevision_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmDesignHistoryRevision> AnyIListItem)
		{
			// Wraps an existing list instead of copying it. Revisions added elsewhere to that list
			// appear here in Count and through the indexer.
			mAnyIListItem = AnyIListItem;
		}

		public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmDesignHistoryRevision> GetInterface()
		{
			return mAnyIListItem;
		}

		public IIsmDesignHistoryRevision this[int Index]
		{
			get
			{
				// Each read wraps the stored revision anew. Holding on to the returned wrapper
				// does not keep it tied to this slot once the slot is overwritten or removed.
				return new CIIsmDesignHistoryRevision(mAnyIListItem[Index]);
			}
			set
			{
				mAnyIListItem[Index] = value.GetInterface();
			}
		}

		public void Insert(int Index, IIsmDesignHistoryRevision Item)
		{
			// Inserting at 0 into a list of three puts the new revision first and moves the old
			// items to 1, 2 and 3.
			mAnyIListItem.Insert(Index, Item.GetInterface());
		}

		public int IndexOf(IIsmDesignHistoryRevision Item)
		{
			return mAnyIListItem.IndexOf(Item.GetInterface());
		}

		public void RemoveAt(int Index)
		{
			mAnyIListItem.RemoveAt(Index);
		}

		public int Count
		{
			get
			{
				return mAnyIListItem.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return mAnyIListItem.IsReadOnly;
			}
		}

		public void Add(IIsmDesignHistoryRevision Item)
		{
			mAnyIListItem.Add(Item.GetInterface());
		}

		public void Clear()
		{
			mAnyIListItem.Clear();
		}

		public bool Contains(IIsmDesignHistoryRevision Item)
		{
			// Returns true only if the inner list holds an entry equal to Item's unwrapped object.
			return mAnyIListItem.Contains(Item.GetInterface());
		}

		public bool Remove(IIsmDesignHistoryRevision Item)
		{
			return mAnyIListItem.Remove(Item.GetInterface());
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIList_IIsmDiamondTieRebar_ : IList_IIsmDiamondTieRebar_
	{
		/// <summary>
		/// The diamond tie rebar items. The field is readonly, but the list it refers to stays
		/// mutable.
		/// </summary>
		private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar> mAnyIListItem;

		public CIList_IIsmDiamondTieRebar_()
		{
			mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar>();
		}

		public CIList_IIsmDiamondTieRebar_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar> AnyIListItem)
		{
			mAnyIListItem = AnyIListItem;
		}

		public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar> GetInterface()
		{
			return mAnyIListItem;
		}

		public IIsmDiamondTieRebar this[int Index]
		{
			get
			{
				// The inner list checks Index before the wrapper is built, so an invalid Index
				// throws instead of returning an empty wrapper.
				return new CIIsmDiamondTieRebar(mAnyIListItem[Index]);
			}
			set
			{
				mAnyIListItem[Index] = value.GetInterface();
			}
		}

		public void Insert(int Index, IIsmDiamondTieRebar Item)
		{
			// The new rebar takes position Index, and the items that were from Index onward move
			// back by one.
			mAnyIListItem.Insert(Index, Item.GetInterface());
		}

		public int IndexOf(IIsmDiamondTieRebar Item)
		{
			return mAnyIListItem.IndexOf(Item.GetInterface());
		}

		public void RemoveAt(int Index)
		{
			// After RemoveAt(0) on three items, the old item 1 becomes item 0 and Count drops to
			// 2.
			mAnyIListItem.RemoveAt(Index);
		}

		public int Count
		{
			get
			{
				return mAnyIListItem.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return mAnyIListItem.IsReadOnly;
			}
		}

		public void Add(IIsmDiamondTieRebar Item)
		{
			mAnyIListItem.Add(Item.GetInterface());
		}

		public void Clear()
		{
			mAnyIListItem.Clear();
		}

		public bool Contains(IIsmDiamondTieRebar Item)
		{
			return mAnyIListItem.Contains(Item.GetInterface());
		}

		public bool Remove(IIsmDiamondTieRebar Item)
		{
			return mAnyIListItem.Remove(Item.GetInterface());
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIList_IIsmFeature_ : IList_IIsmFeature_
	{
		/// <summary>
		/// The feature items. This list is shared with anyone who receives it through GetInterface.
		/// </summary>
		private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmFeature> mAnyIListItem;

		public CIList_IIsmFeature_()
		{
			mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmFeature>();
		}

		public CIList_IIsmFeature_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmFeature> AnyIListItem)
		{
			mAnyIListItem = AnyIListItem;
		}

		public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmFeature> GetInterface()
		{
			// Callers that need to pass the raw Bentley list onward can use this return value
			// without rebuilding it.
			return mAnyIListItem;
		}

		public IIsmFeature this[int Index]
		{
			get
			{
				// A new CIIsmFeature is made for each access. A loop that reads this[i] repeatedly
				// allocates a wrapper each time.
				return new CIIsmFeature(mAnyIListItem[Index]);
			}
			set
			{
				mAnyIListItem[Index] = value.GetInterface();
			}
		}

		public void Insert(int Index, IIsmFeature Item)
		{
			mAnyIListItem.Insert(Index, Item.GetInterface());
		}

		public int IndexOf(IIsmFeature Item)
		{
			// With features F0, F1 and F2, asking for a wrapper around F2 unwraps it and returns
			// 2.
			return mAnyIListItem.IndexOf(Item.GetInterface());
		}

		public void RemoveAt(int Index)
		{
			mAnyIListItem.RemoveAt(Index);
		}

		public int Count
		{
			get
			{
				return mAnyIListItem.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return mAnyIListItem.IsReadOnly;
			}
		}

		public void Add(IIsmFeature Item)
		{
			mAnyIListItem.Add(Item.GetInterface());
		}

		public void Clear()
		{
			// Count becomes 0 for every view of this list, including earlier GetInterface results.
			mAnyIListItem.Clear();
		}

		public bool Contains(IIsmFeature Item)
		{
			return mAnyIListItem.Contains(Item.GetInterface());
		}

		public bool Remove(IIsmFeature Item)
		{
			return mAnyIListItem.Remove(Item.GetInterface());
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIList_IIsmFeatureAddition_ : IList_IIsmFeatureAddition_
	{
		/// <summary>
		/// The feature addition items backing this wrapper.
		/// </summary>
		private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition> mAnyIListItem;

		public CIList_IIsmFeatureAddition_()
		{
			mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition>();
		}

		public CIList_IIsmFeatureAddition_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition> AnyIListItem)
		{
			mAnyIListItem = AnyIListItem;
		}

		public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition> GetInterface()
		{
			return mAnyIListItem;
		}

		public IIsmFeatureAddition this[int Index]
		{
			get
			{
				// Reads wrap the stored addition. Writes must pass an object whose GetInterface
				// supplies the Bentley item to store.
				return new CIIsmFeatureAddition(mAnyIListItem[Index]);
			}
			set
			{
				mAnyIListItem[Index] = value.GetInterface();
			}
		}

		public void Insert(int Index, IIsmFeatureAddition Item)
		{
			// Insert(Count, x) behaves like Add(x). An index above Count is rejected by the inner
			// list.
			mAnyIListItem.Insert(Index, Item.GetInterface());
		}

		public int IndexOf(IIsmFeatureAddition Item)
		{
			return mAnyIListItem.IndexOf(Item.GetInterface());
		}

		public void RemoveAt(int Index)
		{
			mAnyIListItem.RemoveAt(Index);
		}

		public int Count
		{
			get
			{
				return mAnyIListItem.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return mAnyIListItem.IsReadOnly;
			}
		}

		public void Add(IIsmFeatureAddition Item)
		{
			mAnyIListItem.Add(Item.GetInterface());
		}

		public void Clear()
		{
			mAnyIListItem.Clear();
		}

		public bool Contains(IIsmFeatureAddition Item)
		{
			// Because comparison uses the unwrapped object, two different wrappers around one
			// addition are treated as the same item.
			return mAnyIListItem.Contains(Item.GetInterface());
		}

		public bool Remove(IIsmFeatureAddition Item)
		{
			return mAnyIListItem.Remove(Item.GetInterface());
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIList_IIsmFeatureSubtraction_ : IList_IIsmFeatureSubtraction_
	{
		/// <summary>
		/// The feature subtraction items. A wrapper built with the default constructor owns a
		/// private empty List.
		/// </summary>
		private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction> mAnyIListItem;

		public CIList_IIsmFeatureSubtraction_()
		{
			mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction>();
		}

		public CIList_IIsmFeatureSubtraction_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction> AnyIListItem)
		{
			// A null list passed here leaves the field null, and the first member that is called
			// then throws.
			mAnyIListItem = AnyIListItem;
		}

		public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction> GetInterface()
		{
			return mAnyIListItem;
		}

		public IIsmFeatureSubtraction this[int Index]
		{
			get
			{
				// A wrapper around the subtraction stored at Index is returned, created at the
				// moment of the read.
				return new CIIsmFeatureSubtraction(mAnyIListItem[Index]);
			}
			set
			{
				mAnyIListItem[Index] = value.GetInterface();
			}
		}

		public void Insert(int Index, IIsmFeatureSubtraction Item)
		{
			mAnyIListItem.Insert(Index, Item.GetInterface());
		}

		public int IndexOf(IIsmFeatureSubtraction Item)
		{
			return mAnyIListItem.IndexOf(Item.GetInterface());
		}

		public void RemoveAt(int Index)
		{
			// Positions after Index renumber down by one, so any index saved earlier beyond that
			// point now refers to the next item.
			mAnyIListItem.RemoveAt(Index);
		}

		public int Count
		{
			get
			{
				return mAnyIListItem.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return mAnyIListItem.IsReadOnly;
			}
		}

		public void Add(IIsmFeatureSubtraction Item)
		{
			mAnyIListItem.Add(Item.GetInterface());
		}

		public void Clear()
		{
			mAnyIListItem.Clear();
		}

		public bool Contains(IIsmFeatureSubtraction Item)
		{
			return mAnyIListItem.Contains(Item.GetInterface());
		}

		public bool Remove(IIsmFeatureSubtraction Item)
		{
			// Only the first occurrence is dropped. Later equal entries stay in the list.
			return mAnyIListItem.Remove(Item.GetInterface());
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIList_IIsmGeometric3D_ : IList_IIsmGeometric3D_
	{
		/// <summary>
		/// The 3D geometry items that every member reads and writes.
		/// </summary>
		private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D> mAnyIListItem;

		public CIList_IIsmGeometric3D_()
		{
			mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D>();
		}

		public CIList_IIsmGeometric3D_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D> AnyIListItem)
		{
			mAnyIListItem = AnyIListItem;
		}

		public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D> GetInterface()
		{
			return mAnyIListItem;
		}

		public IIsmGeometric3D this[int Index]
		{
			get
			{
				// Each read yields a new CIIsmGeometric3D around the stored object. Storing it
				// back through the setter is therefore a no-op on content.
				return new CIIsmGeometric3D(mAnyIListItem[Index]);
			}
			set
			{
				// Replaces the element at Index without changing Count. An Index equal to Count is
				// not allowed here, unlike Insert.
				mAnyIListItem[Index] = value.GetInterface();
			}
		}

		public void Insert(int Index, IIsmGeometric3D Item)
		{
			mAnyIListItem.Insert(Index, Item.GetInterface());
		}

		public int IndexOf(IIsmGeometric3D Item)
		{
			return mAnyIListItem.IndexOf(Item.GetInterface());
		}

		public void RemoveAt(int Index)
		{
			mAnyIListItem.RemoveAt(Index);
		}

		public int Count
		{
			get
			{
				return mAnyIListItem.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return mAnyIListItem.IsReadOnly;
			}
		}

		public void Add(IIsmGeometric3D Item)
		{
			// The unwrapped geometry object goes to the end of the list, and Count rises by one.
			mAnyIListItem.Add(Item.GetInterface());
		}

		public void Clear()
		{
			mAnyIListItem.Clear();
		}

		public bool Contains(IIsmGeometric3D Item)
		{
			return mAnyIListItem.Contains(Item.GetInterface());
		}

		public bool Remove(IIsmGeometric3D Item)
		{
			return mAnyIListItem.Remove(Item.GetInterface());
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIList_IIsmGrid_ : IList_IIsmGrid_
	{
		/// <summary>
		/// The grid items held by this wrapper.
		/// </summary>
		private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmGrid> mAnyIListItem;

		public CIList_IIsmGrid_()
		{
			mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmGrid>();
		}

		public CIList_IIsmGrid_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmGrid> AnyIListItem)
		{
			mAnyIListItem = AnyIListItem;
		}

		public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmGrid> GetInterface()
		{
			return mAnyIListItem;
		}

		public IIsmGrid this[int Index]
		{
			get
			{
				// Builds a grid wrapper for the item at Index. The wrapper is not cached, so
				// reference equality between two reads fails.
				return new CIIsmGrid(mAnyIListItem[Index]);
			}
			set
			{
				mAnyIListItem[Index] = value.GetInterface();
			}
		}

		public void Insert(int Index, IIsmGrid Item)
		{
			mAnyIListItem.Insert(Index, Item.GetInterface());
		}

		public int IndexOf(IIsmGrid Item)
		{
			// Unwraps Item and reports its first position. With G0 and G1, asking for a wrapper of
			// G1 gives 1, and an unlisted grid gives -1.
			return mAnyIListItem.IndexOf(Item.GetInterface());
		}

		public void RemoveAt(int Index)
		{
			mAnyIListItem.RemoveAt(Index);
		}

		public int Count
		{
			get
			{
				return mAnyIListItem.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return mAnyIListItem.IsReadOnly;
			}
		}

		public void Add(IIsmGrid Item)
		{
			mAnyIListItem.Add(Item.GetInterface());
		}

		public void Clear()
		{
			// Clearing here also clears the list passed in at construction, because both names
			// refer to the same list.
			mAnyIListItem.Clear();
		}

		public bool Contains(IIsmGrid Item)
		{
			return mAnyIListItem.Contains(Item.GetInterface());
		}

		public bool Remove(IIsmGrid Item)
		{
			return mAnyIListItem.Remove(Item.GetInterface());
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIList_IIsmGridLine_ : IList_IIsmGridLine_
	{
		/// <summary>
		/// The grid line items that this wrapper forwards to.
		/// </summary>
		private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmGridLine> mAnyIListItem;

		public CIList_IIsmGridLine_()
		{
			mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmGridLine>();
		}

		public CIList_IIsmGridLine_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmGridLine> AnyIListItem)
		{
			mAnyIListItem = AnyIListItem;
		}

		public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmGridLine> GetInterface()
		{
			return mAnyIListItem;
		}

		public IIsmGridLine this[int Index]
		{
			get
			{
				// Each access constructs a new line wrapper over the stored Bentley object.
				return new CIIsmGridLine(mAnyIListItem[Index]);
			}
			set
			{
				mAnyIListItem[Index] = value.GetInterface();
			}
		}

		public void Insert(int Index, IIsmGridLine Item)
		{
			// The unwrapped line goes in at Index. Inserting at 1 into A, B gives A, x, B.
			mAnyIListItem.Insert(Index, Item.GetInterface());
		}

		public int IndexOf(IIsmGridLine Item)
		{
			return mAnyIListItem.IndexOf(Item.GetInterface());
		}

		public void RemoveAt(int Index)
		{
			mAnyIListItem.RemoveAt(Index);
		}

		public int Count
		{
			get
			{
				return mAnyIListItem.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return mAnyIListItem.IsReadOnly;
			}
		}

		public void Add(IIsmGridLine Item)
		{
			mAnyIListItem.Add(Item.GetInterface());
		}

		public void Clear()
		{
			mAnyIListItem.Clear();
		}

		public bool Contains(IIsmGridLine Item)
		{
			// Lookup uses the unwrapped line object, so passing any wrapper around a stored line
			// returns true.
			return mAnyIListItem.Contains(Item.GetInterface());
		}

		public bool Remove(IIsmGridLine Item)
		{
			return mAnyIListItem.Remove(Item.GetInterface());
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIList_IIsmGridParallelRebar_ : IList_IIsmGridParallelRebar_
	{
		/// <summary>
		/// The grid-parallel rebar items. Every method on this class goes through this field.
		/// </summary>
		private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar> mAnyIListItem;

		public CIList_IIsmGridParallelRebar_()
		{
			mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar>();
		}

		public CIList_IIsmGridParallelRebar_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar> AnyIListItem)
		{
			mAnyIListItem = AnyIListItem;
		}

		public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar> GetInterface()
		{
			return mAnyIListItem;
		}

		public IIsmGridParallelRebar this[int Index]
		{
			get
			{
				// The stored rebar is wrapped on each read, and an Index out of range throws from
				// the inner list.
				return new CIIsmGridParallelRebar(mAnyIListItem[Index]);
			}
			set
			{
				mAnyIListItem[Index] = value.GetInterface();
			}
		}

		public void Insert(int Index, IIsmGridParallelRebar Item)
		{
			mAnyIListItem.Insert(Index, Item.GetInterface());
		}

		public int IndexOf(IIsmGridParallelRebar Item)
		{
			return mAnyIListItem.IndexOf(Item.GetInterface());
		}

		public void RemoveAt(int Index)
		{
			// After RemoveAt(1) on A, B, C, the list is A, C and Count is 2.
			mAnyIListItem.RemoveAt(Index);
		}

		public int Count
		{
			get
			{
				return mAnyIListItem.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return mAnyIListItem.IsReadOnly;
			}
		}

		public void Add(IIsmGridParallelRebar Item)
		{
			mAnyIListItem.Add(Item.GetInterface());
		}

		public void Clear()
		{
			mAnyIListItem.Clear();
		}

		public bool Contains(IIsmGridParallelRebar Item)
		{
			return mAnyIListItem.Contains(Item.GetInterface());
		}

		public bool Remove(IIsmGridParallelRebar Item)
		{
			// Returns false for an item that is not in the list, with no exception and no change.
			return mAnyIListItem.Remove(Item.GetInterface());
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIList_IIsmLappedTopRectangleTieRebar_ : IList_IIsmLappedTopRectangleTieRebar_
	{
		/// <summary>
		/// The lapped top rectangle tie rebar items that this wrapper adapts.
		/// </summary>
		private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar> mAnyIListItem;

		public CIList_IIsmLappedTopRectangleTieRebar_()
		{
			mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar>();
		}

		public CIList_IIsmLappedTopRectangleTieRebar_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar> AnyIListItem)
		{
			mAnyIListItem = AnyIListItem;
		}

		public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar> GetInterface()
		{
			return mAnyIListItem;
		}

		public IIsmLappedTopRectangleTieRebar this[int Index]
		{
			get
			{
				// A fresh wrapper around the stored tie rebar is returned on each call.
				return new CIIsmLappedTopRectangleTieRebar(mAnyIListItem[Index]);
			}
			set
			{
				mAnyIListItem[Index] = value.GetInterface();
			}
		}

		public void Insert(int Index, IIsmLappedTopRectangleTieRebar Item)
		{
			// Index must be between 0 and Count inclusive. Count itself appends.
			mAnyIListItem.Insert(Index, Item.GetInterface());
		}

		public int IndexOf(IIsmLappedTopRectangleTieRebar Item)
		{
			return mAnyIListItem.IndexOf(Item.GetInterface());
		}

		public void RemoveAt(int Index)
		{
			mAnyIListItem.RemoveAt(Index);
		}

		public int Count
		{
			get
			{
				return mAnyIListItem.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return mAnyIListItem.IsReadOnly;
			}
		}

		public void Add(IIsmLappedTopRectangleTieRebar Item)
		{
			mAnyIListItem.Add(Item.GetInterface());
		}

		public void Clear()
		{
			mAnyIListItem.Clear();
		}

		public bool Contains(IIsmLappedTopRectangleTieRebar Item)
		{
			// Contains is true when IndexOf would return 0 or more, since both unwrap the same
			// way.
			return mAnyIListItem.Contains(Item.GetInterface());
		}

		public bool Remove(IIsmLappedTopRectangleTieRebar Item)
		{
			return mAnyIListItem.Remove(Item.GetInterface());
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIList_IIsmLayerParallelRebar_ : IList_IIsmLayerParallelRebar_
	{
		/// <summary>
		/// The layer-parallel rebar items shared with the list's supplier.
		/// </summary>
		private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar> mAnyIListItem;

		public CIList_IIsmLayerParallelRebar_()
		{
			mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar>();
		}

		public CIList_IIsmLayerParallelRebar_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar> AnyIListItem)
		{
			mAnyIListItem = AnyIListItem;
		}

		public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar> GetInterface()
		{
			return mAnyIListItem;
		}

		public IIsmLayerParallelRebar this[int Index]
		{
			get
			{
				// Wraps the element at Index. The returned object is new each time, so keep it if
				// repeated identity matters.
				return new CIIsmLayerParallelRebar(mAnyIListItem[Index]);
			}
			set
			{
				mAnyIListItem[Index] = value.GetInterface();
			}
		}

		public void Insert(int Index, IIsmLayerParallelRebar Item)
		{
			mAnyIListItem.Insert(Index, Item.GetInterface());
		}

		public int IndexOf(IIsmLayerParallelRebar Item)
		{
			return mAnyIListItem.IndexOf(Item.GetInterface());
		}

		public void RemoveAt(int Index)
		{
			// Removing at the last index, Count-1, shifts nothing. An index equal to Count throws.
			mAnyIListItem.RemoveAt(Index);
		}

		public int Count
		{
			get
			{
				return mAnyIListItem.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return mAnyIListItem.IsReadOnly;
			}
		}

		public void Add(IIsmLayerParallelRebar Item)
		{
			mAnyIListItem.Add(Item.GetInterface());
		}

		public void Clear()
		{
			mAnyIListItem.Clear();
		}

		public bool Contains(IIsmLayerParallelRebar Item)
		{
			return mAnyIListItem.Contains(Item.GetInterface());
		}

		public bool Remove(IIsmLayerParallelRebar Item)
		{
			// The first entry equal to the unwrapped object is removed, and later entries move
			// down by one.
			return mAnyIListItem.Remove(Item.GetInterface());
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIList_IIsmLineSegment2D_ : IList_IIsmLineSegment2D_
	{
		/// <summary>
		/// The 2D line segment items. The list is readonly as a field but mutable in content.
		/// </summary>
		private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D> mAnyIListItem;

		public CIList_IIsmLineSegment2D_()
		{
			mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D>();
		}

		public CIList_IIsmLineSegment2D_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D> AnyIListItem)
		{
			mAnyIListItem = AnyIListItem;
		}

		public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D> GetInterface()
		{
			return mAnyIListItem;
		}

		public IIsmLineSegment2D this[int Index]
		{
			get
			{
				// Each read returns a new CIIsmLineSegment2D around the stored segment.
				return new CIIsmLineSegment2D(mAnyIListItem[Index]);
			}
			set
			{
				mAnyIListItem[Index] = value.GetInterface();
			}
		}

		public void Insert(int Index, IIsmLineSegment2D Item)
		{
			// Inserting at 0 into an empty list is allowed and gives Count 1.
			mAnyIListItem.Insert(Index, Item.GetInterface());
		}

		public int IndexOf(IIsmLineSegment2D Item)
		{
			return mAnyIListItem.IndexOf(Item.GetInterface());
		}

		public void RemoveAt(int Index)
		{
			mAnyIListItem.RemoveAt(Index);
		}

		public int Count
		{
			get
			{
				return mAnyIListItem.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return mAnyIListItem.IsReadOnly;
			}
		}

		public void Add(IIsmLineSegment2D Item)
		{
			mAnyIListItem.Add(Item.GetInterface());
		}

		public void Clear()
		{
			mAnyIListItem.Clear();
		}

		public bool Contains(IIsmLineSegment2D Item)
		{
			// True only when an equal unwrapped segment is stored. Two wrappers over one segment
			// both report true.
			return mAnyIListItem.Contains(Item.GetInterface());
		}

		public bool Remove(IIsmLineSegment2D Item)
		{
			return mAnyIListItem.Remove(Item.GetInterface());
		}
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIList_IIsmLoad_ : IList_IIsmLoad_
	{
		/// <summary>
		/// The load items. Callers reach this list either through this wrapper or raw through
		/// GetInterface.
		/// </summary>
		private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLoad> mAnyIListItem;

		public CIList_IIsmLoad_()
		{
			mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmLoad>();
		}

		public CIList_IIsmLoad_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLoad> AnyIListItem)
		{
			mAnyIListItem = AnyIListItem;
		}

		public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLoad> GetInterface()
		{
			return mAnyIListItem;
		}

		public IIsmLoad this[int Index]
		{
			get
			{
				// Builds a new load wrapper for the element at Index. Two reads of one index give
				// different wrapper objects.
				return new CIIsmLoad(mAnyIListItem[Index]);
			}
			set
			{
				mAnyIListItem[Index] = value.GetInterface();
			}
		}

		public void Insert(int Index, IIsmLoad Item)
		{
			mAnyIListItem.Insert(Index, Item.GetInterface());
		}

		public int IndexOf(IIsmLoad Item)
		{
			return mAnyIListItem.IndexOf(Item.GetInterface());
		}

		public void RemoveAt(int Index)
		{
			// Later loads shift down by one, so indexes saved before this call are off by one past
			// Index.
			mAnyIListItem.RemoveAt(Index);
		}

		public int Count
		{
			get
			{
				return mAnyIListItem.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return mAnyIListItem.IsReadOnly;
			}
		}

		public void Add(IIsmLoad Item)
		{
			mAnyIListItem.Add(Item.GetInterface());
		}

		public void Clear()
		{
			// Empties the shared load list, and every holder sees Count 0 afterwards.
			mAnyIListItem.Clear();
		}

		public bool Contains(IIsmLoad Item)
		{
			return mAnyIListItem.Contains(Item.GetInterface());
		}

		public bool Remove(IIsmLoad Item)
		{
			// Returns true and removes the first equal entry when one exists. Otherwise it returns
			// false and the list stays as it was.
			return mAnyIListItem.Remove(Item.GetInterface());
		}
	}

}
