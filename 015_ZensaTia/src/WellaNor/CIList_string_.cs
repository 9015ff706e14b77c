/*
 * Presents a list of strings through the WellaNor list interface by forwarding every member to one
 * inner list. Strings pass in and out unchanged, with no wrapping. The inner list is created empty
 * here or taken from the caller and shared, so changes made through either side are seen by both.
 */
namespace WellaNor
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIList_string_ : IList_string_
  {
    // -------- Members ----------
    private readonly System.Collections.Generic.IList<string> mAnyIListItem;

    // -------- Constructor ----------
    public CIList_string_()
    {
      // Owns a new empty List, so IsReadOnly is false.
      mAnyIListItem = new System.Collections.Generic.List<string>();
    }

    // -------- Constructor ----------
    public CIList_string_(System.Collections.Generic.IList<string> AnyIListItem)
    {
      // The passed list is shared by reference, not copied.
      mAnyIListItem = AnyIListItem;
    }

    // -------- GetInterface ----------
    public System.Collections.Generic.IList<string> GetInterface()
    {
      return mAnyIListItem;
    }

    // -------- IList_string_ Members ----------
    public string this[int Index]
    {
      get
      {
        // Returns the stored string, which may be null.
        return mAnyIListItem[Index];
      }
      set
      {
        mAnyIListItem[Index] = value;
      }
    }

    public void Insert(int Index, string Item)
    {
      mAnyIListItem.Insert (Index, Item);
    }

    public int IndexOf(string Item)
    {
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

    public void Add(string Item)
    {
      // Null strings are accepted and stored as they are, since nothing is unwrapped.
      mAnyIListItem.Add (Item);
    }

    public void Clear()
    {
      mAnyIListItem.Clear();
    }

    public bool Contains(string Item)
    {
      // With the default List, strings compare by value, so a different instance with the same
      // text counts as present.
      return mAnyIListItem.Contains (Item);
    }

    public bool Remove(string Item)
    {
      return mAnyIListItem.Remove (Item);
    }

  }
}
