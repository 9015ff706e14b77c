/*
 * Presents a list of IIsmVaryingSectionSegment API objects through the ZensaTia list interface.
 * The class keeps no state beyond one inner list, which it creates empty or shares with the
 * caller. Reading wraps each stored item in a new CIIsmVaryingSectionSegment, and any member
 * taking an item unwraps it with GetInterface first, so lookups and removals compare the
 * underlying API objects.
 */
namespace ZensaTia
{
  // No serialization because interface pointers are passed.
  // No Comparable because interface pointers are passed.
  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IIsmVaryingSectionSegment_ : IList_IIsmVaryingSectionSegment_
  {
    // -------- Members ----------
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment> mAnyIListItem;

    // -------- Constructor ----------
    public CIList_IIsmVaryingSectionSegment_()
    {
      // Owns a fresh empty List when none is supplied.
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment>();
    }

    // -------- Constructor ----------
    public CIList_IIsmVaryingSectionSegment_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment> AnyIListItem)
    {
      // Keeps the passed list itself, not a copy.
      mAnyIListItem = AnyIListItem;
    }

    // -------- GetInterface ----------
    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment> GetInterface()
    {
      return mAnyIListItem;
    }

    // -------- IList_IIsmVaryingSectionSegment_ Members ----------
    public IIsmVaryingSectionSegment this[int Index]
    {
      get
      {
        // Builds a new wrapper on each read around the same stored object.
        return new CIIsmVaryingSectionSegment(mAnyIListItem[Index]);
      }
      set
      {
        mAnyIListItem[Index] = value.GetInterface();
      }
    }

    public void Insert(int Index, IIsmVaryingSectionSegment Item)
    {
      // Index may equal Count, which appends; items from Index onward move up by one.
      mAnyIListItem.Insert (Index, Item.GetInterface());
    }

    public int IndexOf(IIsmVaryingSectionSegment Item)
    {
      return mAnyIListItem.IndexOf (Item.GetInterface());
    }

    public void RemoveAt(int Index)
    {
      // Later items move down by one, so indices held from before this call are off by one past
      // Index.
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }
    
    public bool IsReadOnly
    {
      // Follows the inner list's flag: false for the default List, but whatever the passed list
      // reports otherwise.
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IIsmVaryingSectionSegment Item)
    {
      mAnyIListItem.Add (Item.GetInterface());
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IIsmVaryingSectionSegment Item)
    {
      return mAnyIListItem.Contains (Item.GetInterface());
    }

    public bool Remove(IIsmVaryingSectionSegment Item)
    {
      return mAnyIListItem.Remove (Item.GetInterface());
    }

  }
}
