/*
 * Adapts a generic list of native IIsmCartesianGrid objects to the ZensaTia
 * IList_IIsmCartesianGrid_ interface. Items live in the backing list as native objects. Incoming
 * wrappers are unwrapped with GetInterface(), and the indexer returns a new CIIsmCartesianGrid per
 * read. Members that take no item forward unchanged.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
    /// <summary>
    /// This class implement the System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid\>
    /// </summary>
    [ComVisible(false)]
    public class CIList_IIsmCartesianGrid_ : IList_IIsmCartesianGrid_
    {
        /// <summary>
        /// Private member variable to store System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid\> from wrapped native class.
        /// </summary>
        private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid> mAnyIListItem;
        /// <summary>
        /// Constructor for the  CIList_IIsmCartesianGrid_ class.
        /// </summary>
        public CIList_IIsmCartesianGrid_()
        {
            this.mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid>();
        }
        /// <summary>
        /// Constructor for the  CIList_IIsmCartesianGrid_ class.
        /// </summary>
        /// <param name="AnyIListItem"></param>
        public CIList_IIsmCartesianGrid_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid> AnyIListItem)
        {
            // No copy is made; the wrapper and the caller share the one list.
            this.mAnyIListItem = AnyIListItem;
        }
        /// <summary>
        /// Get System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid\>.
        /// </summary>
        /// <returns>System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid\></returns>
        public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid> GetInterface()
        {
            return this.mAnyIListItem;
        }

        #region IList_IIsmCartesianGrid_ Members

        public IIsmCartesianGrid this[int Index]
        {
            // Reading index 2 twice gives two separate CIIsmCartesianGrid objects around the same
            // native grid; writing stores only the native grid.
            get { return new CIIsmCartesianGrid(this.mAnyIListItem[Index]); }
            set { this.mAnyIListItem[Index] = value.GetInterface(); }
        }

        public void Insert(int Index, IIsmCartesianGrid Item)
        {
            this.mAnyIListItem.Insert(Index, Item.GetInterface());
        }

        public int IndexOf(IIsmCartesianGrid Item)
        {
            // Looks up the unwrapped native grid and returns -1 when absent; a null Item throws
            // NullReferenceException.
            return this.mAnyIListItem.IndexOf(Item.GetInterface());
        }

        public void RemoveAt(int Index)
        {
            this.mAnyIListItem.RemoveAt(Index);
        }

        #endregion

        #region IList_IIsmCartesianGrid_ Members

        public int Count
        {
            // Counts native items in the backing list, including any added directly to a shared
            // list.
            get { return mAnyIListItem.Count; }
        }

        public bool IsReadOnly
        {
            get { return mAnyIListItem.IsReadOnly; }
        }

        public void Add(IIsmCartesianGrid Item)
        {
            this.mAnyIListItem.Add(Item.GetInterface());
        }

        public void Clear()
        {
            this.mAnyIListItem.Clear();
        }

        public bool Contains(IIsmCartesianGrid Item)
        {
            return this.mAnyIListItem.Contains(Item.GetInterface());
        }

        public bool Remove(IIsmCartesianGrid Item)
        {
            // Only the first equal native grid is removed; returns false, and leaves the list
            // unchanged, when none matches.
            return this.mAnyIListItem.Remove(Item.GetInterface());
        }

        #endregion
    }
}
