/*
 * Wraps a string list behind IEnumerable_string_ and offers full list operations: indexing,
 * insertion, removal, search and count. The default constructor owns a new empty List<string>, and
 * the other constructor shares the list it is given. GetInterface hands that same list to library
 * calls such as StandardsCheck.
 */
using System;
using System.Collections.Generic;

namespace WellaNor
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIEnumerable_string_ : IEnumerable_string_
    {
        readonly private System.Collections.Generic.IList<string> mAnyIListItem;

        public CIEnumerable_string_()
        {
            mAnyIListItem = new List<string>();
        }

        /// <summary>
        /// Kept by reference with no null check; if the list is read-only, as IsReadOnly reports,
        /// the members that change it throw NotSupportedException.
        /// </summary>
        public CIEnumerable_string_(System.Collections.Generic.IList<string> AnyIListItem)
        {
            mAnyIListItem = AnyIListItem;
        }

        public System.Collections.Generic.IList<string> GetInterface()
        {
            return mAnyIListItem;
        }

        public string this[Int32 Index]
        {
            get
            {
                // Index must lie in 0..Count-1, or ArgumentOutOfRangeException is thrown.
                return mAnyIListItem[Index];
            }
            set
            {
                mAnyIListItem[Index] = value;
            }
        }

        /// <summary>
        /// Index may equal Count, which appends the item.
        /// </summary>
        public void Insert(Int32 Index, string Item)
        {
            mAnyIListItem.Insert(Index, Item);
        }

        public Int32 IndexOf(string Item)
        {
            // Returns -1 when the item is absent; matching uses string equality.
            return mAnyIListItem.IndexOf(Item);
        }

        public void RemoveAt(Int32 Index)
        {
            mAnyIListItem.RemoveAt(Index);
        }

        public Int32 Count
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

        public void Add(string Item)
        {
            mAnyIListItem.Add(Item);
        }

        public void Clear()
        {
            mAnyIListItem.Clear();
        }

        public bool Contains(string Item)
        {
            return mAnyIListItem.Contains(Item);
        }

        public bool Remove(string Item)
        {
            // Removes only the first match and returns false when none is found.
            return mAnyIListItem.Remove(Item);
        }
    }
}
