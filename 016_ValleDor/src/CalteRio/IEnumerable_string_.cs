/*
 * Declares a contract for an indexable, mutable list of strings with a fixed GUID for COM interop.
 * Its members match those of the generic list, so COM clients can read, insert, search and remove
 * items.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BO=Bentley.Structural.Ism;
using System.Runtime.InteropServices.ComTypes;

namespace CalteRio
{
    [Guid("9B0C7D01-8644-45A4-9595-05798C638866")]
    public interface IEnumerable_string_
    {
        string this[int Index]
        {
            get;
            set;
        }
        int Count
        {
            get;
        }
        bool IsReadOnly
        {
            get;
        }
        int IndexOf(string Item);
        void Insert(int Index, string Item);
        void RemoveAt(int Index);
        void Add(string Item);
        void Clear();
        bool Contains(string Item);
        bool Remove(string Item);
        /// <summary>
        /// Hidden from COM because generic types cannot cross that boundary. It returns
        /// IList&lt;string&gt;, the same type as IList_string_.GetInterface, for managed callers
        /// only.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<string> GetInterface();
    }
}
