/*
 * Exposes a list of IsmObjectType values through the ZensaTia list interface, passing each value
 * straight to and from one inner list with no wrapper. The inner list is created empty here or
 * shared with the caller, and every member forwards to it unchanged.
 */
namespace ZensaTia
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_IsmObjectType_ : IList_IsmObjectType_
  {
    // -------- Members ----------
    private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IsmObjectType> mAnyIListItem;

    // -------- Constructor ----------
    public CIList_IsmObjectType_()
    {
      // Starts with an empty List of its own, so IsReadOnly is false.
      mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IsmObjectType>();
    }

    // -------- Constructor ----------
    public CIList_IsmObjectType_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IsmObjectType> AnyIListItem)
    {
      // Keeps the caller's list itself, so both sides see each change.
      mAnyIListItem = AnyIListItem;
    }

    // -------- GetInterface ----------
    public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IsmObjectType> GetInterface()
    {
      return mAnyIListItem;
    }

    // -------- IList_IsmObjectType_ Members ----------
    public IsmObjectType this[int Index]
    {
      get
      {
        // Returns the stored value itself; unlike the object lists, nothing is wrapped.
        return mAnyIListItem[Index];
      }
      set
      {
        mAnyIListItem[Index] = value;
      }
    }

    public void Insert(int Index, IsmObjectType Item)
    {
      mAnyIListItem.Insert (Index, Item);
    }

    public int IndexOf(IsmObjectType Item)
    {
      // Matches by the element type's equality and returns the first match's index, or -1 when
      // absent.
      return mAnyIListItem.IndexOf (Item);
    }

    public void RemoveAt(int Index)
    {
      mAnyIListItem.RemoveAt (Index);
    }

    public int Count
    {
      get { return mAnyIListItem.Count; }
    }
    
    public bool IsReadOnly
    {
      get { return mAnyIListItem.IsReadOnly; }
    }

    public void Add(IsmObjectType Item)
    {
      mAnyIListItem.Add (Item);
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(IsmObjectType Item)
    {
      // No unwrapping is needed, since values are kept as given.
      return mAnyIListItem.Contains (Item);
    }

    public bool Remove(IsmObjectType Item)
    {
      return mAnyIListItem.Remove (Item);
    }

  }
}
