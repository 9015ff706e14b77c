/*
 * Adapts a generic list of double values to the WellaNor IList_double_ interface. Doubles need no
 * wrapping, so each member passes its arguments and results unchanged to the backing list. The
 * backing list is either a new empty List or one supplied by the caller and kept by reference.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

namespace WellaNor
{
    /// <summary>
    /// This class implement the System.Collections.Generic.IList
    /// </summary>
    [ComVisible(false)]
    public class CIList_double_ : IList_double_
    {
        /// <summary>
        /// Private member variable to store System.Collections.Generic.IList from wrapped native class.
        /// </summary>
        private readonly System.Collections.Generic.IList<double> mAnyIListItem;
        /// <summary>
        /// Constructor for the  CIList_double_ class.
        /// </summary>
        public CIList_double_()
        {
            this.mAnyIListItem = new System.Collections.Generic.List<double>();
        }
        /// <summary>
        /// Constructor for the  CIList_double_ class.
        /// </summary>
        /// <param name="AnyIListItem"></param>
        public CIList_double_(System.Collections.Generic.IList<double> AnyIListItem)
        {
            // Stores the caller's list by reference, so values changed here change there too.
            this.mAnyIListItem = AnyIListItem;
        }
        /// <summary>
        /// Get System.Collections.Generic.IList.
        /// </summary>
        /// <returns>System.Collections.Generic.IList</returns>
        public System.Collections.Generic.IList<double> GetInterface()
        {
            return this.mAnyIListItem;
        }
        #region IList_double_ Members

        public double this[int Index]
        {
            // Returns the stored value itself; an index outside 0 to Count-1 throws from the
            // backing list.
            get { return this.mAnyIListItem[Index]; }
            set { this.mAnyIListItem[Index] = value; }
        }

        public void Insert(int Index, double Item)
        {
            this.mAnyIListItem.Insert(Index, Item);
        }

        public int IndexOf(double Item)
        {
            // With the default List, search uses exact equality. After adding 0.1 + 0.2,
            // IndexOf(0.3) returns -1, because the stored value is 0.30000000000000004. NaN is
            // found, since Double.Equals treats NaN as equal to itself.
            return this.mAnyIListItem.IndexOf(Item);
        }

        public void RemoveAt(int Index)
        {
            this.mAnyIListItem.RemoveAt(Index);
        }

        #endregion

        #region IList_double_ Members

        public int Count
        {
            get { return mAnyIListItem.Count; }
        }

        public bool IsReadOnly
        {
            get { return mAnyIListItem.IsReadOnly; }
        }

        public void Add(double Item)
        {
            this.mAnyIListItem.Add(Item);
        }

        public void Clear()
        {
            this.mAnyIListItem.Clear();
        }

        public bool Contains(double Item)
        {
            return this.mAnyIListItem.Contains(Item);
        }

        public bool Remove(double Item)
        {
            // Removes only the first matching value, so for [2.5, 2.5] one Remove(2.5) leaves
            // Count at 1.
            return this.mAnyIListItem.Remove(Item);
        }

        #endregion
    }
}
