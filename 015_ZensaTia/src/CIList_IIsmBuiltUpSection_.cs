/*
 * Adapts a generic list of native IIsmBuiltUpSection objects to the ZensaTia
 * IList_IIsmBuiltUpSection_ interface. The backing list holds native items only. GetInterface()
 * converts each incoming wrapper, and the indexer getter builds a new CIIsmBuiltUpSection for each
 * read. Count, IsReadOnly, Clear and RemoveAt pass straight through.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
    /// <summary>
    /// This class implement the System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSection\>
    /// </summary>
    [ComVisible(false)]
    public class CIList_IIsmBuiltUpSection_ : IList_IIsmBuiltUpSection_
    {
        /// <summary>
        /// Private member variable to store System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSection\> from wrapped native class.
        /// </summary>
        private readonly System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSection> mAnyIListItem;
        /// <summary>
        /// Constructor for the  CIList_IIsmBuiltUpSection_ class.
        /// </summary>
        public CIList_IIsmBuiltUpSection_()
        {
            this.mAnyIListItem = new System.Collections.Generic.List<Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSection>();
        }
        /// <summary>
        /// Constructor for the  CIList_IIsmBuiltUpSection_ class.
        /// </summary>
        /// <param name="AnyIListItem"></param>
        public CIList_IIsmBuiltUpSection_(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSection> AnyIListItem)
        {
            // Keeps the caller's list itself, so this wrapper and the caller modify one shared
            // collection.
            this.mAnyIListItem = AnyIListItem;
        }
        /// <summary>
        /// Get System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSection\>.
        /// </summary>
        /// <returns>System.Collections.Generic.IList\<Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSection\></returns>
        public System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSection> GetInterface()
        {
            return this.mAnyIListItem;
        }

        #region IList_IIsmBuiltUpSection_ Members

        public IIsmBuiltUpSection this[int Index]
        {
            // Every read creates a new CIIsmBuiltUpSection around the stored native item;
            // out-of-range indexes throw from the backing list.
            get { return new CIIsmBuiltUpSection(this.mAnyIListItem[Index]); }
            set { this.mAnyIListItem[Index] = value.GetInterface(); }
        }

        public void Insert(int Index, IIsmBuiltUpSection Item)
        {
            // Inserting at Count appends; later items move up one position, so inserting at 0 into
            // [a, b] gives [new, a, b].
            this.mAnyIListItem.Insert(Index, Item.GetInterface());
        }

        public int IndexOf(IIsmBuiltUpSection Item)
        {
            return this.mAnyIListItem.IndexOf(Item.GetInterface());
        }

        public void RemoveAt(int Index)
        {
            this.mAnyIListItem.RemoveAt(Index);
        }

        #endregion

        #region IList_IIsmBuiltUpSection_ Members

        public int Count
        {
            get { return mAnyIListItem.Count; }
        }

        public bool IsReadOnly
        {
            get { return mAnyIListItem.IsReadOnly; }
        }

        public void Add(IIsmBuiltUpSection Item)
        {
            // Adds the native object; a null Item throws NullReferenceException before anything is
            // added.
            this.mAnyIListItem.Add(Item.GetInterface());
        }

        public void Clear()
        {
            // Empties the shared backing list, so a list passed to the constructor is cleared as
            // well.
            this.mAnyIListItem.Clear();
        }

        public bool Contains(IIsmBuiltUpSection Item)
        {
            return this.mAnyIListItem.Contains(Item.GetInterface());
        }

        public bool Remove(IIsmBuiltUpSection Item)
        {
            return this.mAnyIListItem.Remove(Item.GetInterface());
        }

        #endregion
    }
}
