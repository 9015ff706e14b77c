/*
 * Adapts a generic list of native IIsmAreaSurfaceRebar objects to the ZensaTia
 * IList_IIsmAreaSurfaceRebar_ interface. Every write or lookup unwraps its wrapper argument with
 * GetInterface(), and every indexer read wraps the stored native item in a new
 * CIIsmAreaSurfaceRebar. Count, IsReadOnly, Clear and RemoveAt forward to the backing list
 * unchanged.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
    /// <summary>
    /// This class implement the System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar\>
    /// </summary>
    [ComVisible(false)]
    public class CIList_IIsmAreaSurfaceRebar_ : IList_IIsmAreaSurfaceRebar_
    {
        /// <summary>
        /// Private member variable to store System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar\> from wrapped native class.
        /// </summary>
        private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar> mAnyIListItem;
        /// <summary>
        /// Constructor for the  CIList_IIsmAreaSurfaceRebar_ class.
        /// </summary>
        public CIList_IIsmAreaSurfaceRebar_()
        {
            // Starts from an empty List, so Count is 0 and IsReadOnly is false until items are
            // added.
            this.mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar>();
        }
        /// <summary>
        /// Constructor for the  CIList_IIsmAreaSurfaceRebar_ class.
        /// </summary>
        /// <param name="AnyIListItem"></param>
        public CIList_IIsmAreaSurfaceRebar_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar> AnyIListItem)
        {
            // Shares the caller's list by reference, so both sides see the same items.
            this.mAnyIListItem = AnyIListItem;
        }
        /// <summary>
        /// Get System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar\>.
        /// </summary>
        /// <returns>System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar\></returns>
        public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar> GetInterface()
        {
            return this.mAnyIListItem;
        }

        #region IList_IIsmAreaSurfaceRebar_ Members

        public IIsmAreaSurfaceRebar this[int Index]
        {
            get { return new CIIsmAreaSurfaceRebar(this.mAnyIListItem[Index]); }
            // Stores the unwrapped native object, not the wrapper passed in; a null value throws
            // NullReferenceException at GetInterface().
            set { this.mAnyIListItem[Index] = value.GetInterface(); }
        }

        public void Insert(
            int Index, 
            IIsmAreaSurfaceRebar Item)
        {
            // Index may run from 0 to Count: with Count 3, Insert(3, item) appends, while
            // Insert(4, item) throws ArgumentOutOfRangeException on the default List.
            this.mAnyIListItem.Insert(Index, Item.GetInterface());
        }

        public int IndexOf(
            IIsmAreaSurfaceRebar Item)
        {
            return this.mAnyIListItem.IndexOf(Item.GetInterface());
        }

        public void RemoveAt(
            int Index)
        {
            this.mAnyIListItem.RemoveAt(Index);
        }

        #endregion

        #region IList_IIsmAreaSurfaceRebar_ Members

        public int Count
        {
            get { return mAnyIListItem.Count; }
        }

        public bool IsReadOnly
        {
            get { return mAnyIListItem.IsReadOnly; }
        }

        public void Add(
            IIsmAreaSurfaceRebar Item)
        {
            this.mAnyIListItem.Add(Item.GetInterface());
        }

        public void Clear()
        {
            this.mAnyIListItem.Clear();
        }

        public bool Contains(
            IIsmAreaSurfaceRebar Item)
        {
            return this.mAnyIListItem.Contains(Item.GetInterface());
        }

        public bool Remove(
            IIsmAreaSurfaceRebar Item)
        {
            // Removes the first native item equal to the unwrapped argument. Returns false when
            // none is found, leaving Count unchanged.
            return this.mAnyIListItem.Remove(Item.GetInterface());
        }

        #endregion
    }
}
