/*
 * Adapts a generic list of native IIsmAluminum objects to the ZensaTia IList_IIsmAluminum_
 * interface. Items are stored in native form: writes unwrap a wrapper with GetInterface(), and
 * indexer reads wrap the native item in a new CIIsmAluminum. Count, IsReadOnly, Clear and RemoveAt
 * forward directly. The backing list is either a new empty List or one supplied by the caller.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
    /// <summary>
    /// This class implement the System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmAluminum\>
    /// </summary>
    [ComVisible(false)]
    public class CIList_IIsmAluminum_ : IList_IIsmAluminum_
    {
        /// <summary>
        /// Private member variable to store System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmAluminum\> from wrapped native class.
        /// </summary>
        private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmAluminum> mAnyIListItem;
        /// <summary>
        /// Constructor for the  CIList_IIsmAluminum_ class.
        /// </summary>
        public CIList_IIsmAluminum_()
        {
            this.mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmAluminum>();
        }
        /// <summary>
        /// Constructor for the  CIList_IIsmAluminum_ class.
        /// </summary>
        /// <param name="AnyIListItem"></param>
        public CIList_IIsmAluminum_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmAluminum> AnyIListItem)
        {
            // The supplied list is kept by reference, not copied, so changes made through this
            // wrapper appear in the caller's list, and the other way round.
            this.mAnyIListItem = AnyIListItem;
        }
        /// <summary>
        /// Get System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmAluminum\>.
        /// </summary>
        /// <returns>System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmAluminum\></returns>
        public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmAluminum> GetInterface()
        {
            return this.mAnyIListItem;
        }

        #region IList_IIsmAluminum_ Members

        public IIsmAluminum this[
            int Index]
        {
            get
            {
                // Every read builds a new CIIsmAluminum, so reading the same index twice returns
                // two different wrapper objects. An index outside 0 to Count-1 throws from the
                // underlying list.
                return new CIIsmAluminum(this.mAnyIListItem[Index]);
            }
            set
            {
                this.mAnyIListItem[Index] = value.GetInterface();
            }
        }

        public void Insert(
            int Index, 
            IIsmAluminum Item)
        {
            this.mAnyIListItem.Insert(Index, Item.GetInterface());
        }

        public int IndexOf(
            IIsmAluminum Item)
        {
            // Searches for the unwrapped native object, so any wrapper around the same native item
            // matches. Returns -1 when the item is absent; a null Item throws
            // NullReferenceException at GetInterface().
            return this.mAnyIListItem.IndexOf(Item.GetInterface());
        }

        public void RemoveAt(
            int Index)
        {
            this.mAnyIListItem.RemoveAt(Index);
        }

        #endregion

        #region IList_IIsmAluminum_ Members

        public int Count
        {
            get { return mAnyIListItem.Count; }
        }

        public bool IsReadOnly
        {
            // Reports the backing list's flag. The default List gives false; a caller-supplied
            // read-only list may throw NotSupportedException from Add, Insert or Remove.
            get { return mAnyIListItem.IsReadOnly; }
        }

        public void Add(
            IIsmAluminum Item)
        {
            this.mAnyIListItem.Add(Item.GetInterface());
        }

        public void Clear()
        {
            this.mAnyIListItem.Clear();
        }

        public bool Contains(
            IIsmAluminum Item)
        {
            return this.mAnyIListItem.Contains(Item.GetInterface());
        }

        public bool Remove(
            IIsmAluminum Item)
        {
            return this.mAnyIListItem.Remove(Item.GetInterface());
        }

        #endregion
    }
}
