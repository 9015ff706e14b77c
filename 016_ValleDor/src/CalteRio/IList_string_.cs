/*
 * Declares a contract for a mutable list of strings with a fixed GUID for COM interop. Its members
 * match those of the generic list, so COM clients can index, count, search, insert and remove
 * items.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BO=Bentley.Structural.Ism;
using System.Runtime.InteropServices.ComTypes;

namespace CalteRio
{
    [Guid("91A4B811-D977-4E1B-AE77-5ECE14A5D4C7")]
    public interface IList_string_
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
        /// Excluded from COM because its generic IList&lt;string&gt; return type cannot be exposed
        /// there, so only managed code gets the generic list through it.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<string> GetInterface();
    }
}
