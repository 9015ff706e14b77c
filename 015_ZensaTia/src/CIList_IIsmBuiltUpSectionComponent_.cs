/*
 * Adapts a generic list of native IIsmBuiltUpSectionComponent objects to the ZensaTia
 * IList_IIsmBuiltUpSectionComponent_ interface. Native objects are what the list stores. Arguments
 * are unwrapped with GetInterface() on the way in, and indexer reads produce a new
 * CIIsmBuiltUpSectionComponent on the way out. Index-only and count members forward to the backing
 * list unchanged.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
    /// <summary>
    /// This class implement the System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent\>
    /// </summary>
    [ComVisible(false)]
    public class CIList_IIsmBuiltUpSectionComponent_ : IList_IIsmBuiltUpSectionComponent_
    {
        /// <summary>
        /// Private member variable to store System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent\> from wrapped native class.
        /// </summary>
        private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent> mAnyIListItem;
        /// <summary>
        /// Constructor for the  CIList_IIsmBuiltUpSectionComponent_ class.
        /// </summary>
        public CIList_IIsmBuiltUpSectionComponent_()
        {
            this.mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent>();
        }
        /// <summary>
        /// Constructor for the  CIList_IIsmBuiltUpSectionComponent_ class.
        /// </summary>
        /// <param name="AnyIListItem"></param>
        public CIList_IIsmBuiltUpSectionComponent_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent> AnyIListItem)
        {
            // The given list is not copied; items added elsewhere to it show up here, and the
            // reverse.
            this.mAnyIListItem = AnyIListItem;
        }
        /// <summary>
        /// Get System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent\>.
        /// </summary>
        /// <returns>System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent\></returns>
        public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent> GetInterface()
        {
            return this.mAnyIListItem;
        }

        #region IList_IIsmBuiltUpSectionComponent_ Members

        public IIsmBuiltUpSectionComponent this[int Index]
        {
            // Wraps on every read, so the returned wrapper is a new object each time, while the
            // native item it holds stays the same.
            get { return new CIIsmBuiltUpSectionComponent(this.mAnyIListItem[Index]); }
            set { this.mAnyIListItem[Index] = value.GetInterface(); }
        }

        public void Insert(int Index, IIsmBuiltUpSectionComponent Item)
        {
            this.mAnyIListItem.Insert(Index, Item.GetInterface());
        }

        public int IndexOf(IIsmBuiltUpSectionComponent Item)
        {
            // Matches on the native object inside the wrapper. Two different wrappers of one
            // native item give the same index, and -1 means not found.
            return this.mAnyIListItem.IndexOf(Item.GetInterface());
        }

        public void RemoveAt(int Index)
        {
            // Shifts later items down by one: removing index 1 from [a, b, c] leaves [a, c], with
            // c now at index 1.
            this.mAnyIListItem.RemoveAt(Index);
        }

        #endregion

        #region IList_IIsmBuiltUpSectionComponent_ Members

        public int Count
        {
            get { return mAnyIListItem.Count; }
        }

        public bool IsReadOnly
        {
            get { return mAnyIListItem.IsReadOnly; }
        }

        public void Add(IIsmBuiltUpSectionComponent Item)
        {
            this.mAnyIListItem.Add(Item.GetInterface());
        }

        public void Clear()
        {
            this.mAnyIListItem.Clear();
        }

        public bool Contains(IIsmBuiltUpSectionComponent Item)
        {
            // Equality is decided by the backing list on native objects, not on the wrappers.
            return this.mAnyIListItem.Contains(Item.GetInterface());
        }

        public bool Remove(IIsmBuiltUpSectionComponent Item)
        {
            return this.mAnyIListItem.Remove(Item.GetInterface());
        }

        #endregion
    }
}
