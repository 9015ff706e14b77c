/*
 * Declares a contract for a mutable list of doubles with a fixed GUID for COM interop. It offers
 * indexed get and set, count, a read-only flag, search, insertion and removal, matching the
 * generic list members.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BO=Bentley.Structural.Ism;
using System.Runtime.InteropServices.ComTypes;

namespace CalteRio
{
    [Guid("3131E8F9-AD18-4BC9-A53E-2F0A08E7CC13")]
    public interface IList_double_
    {
        double this[int Index]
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
        int IndexOf(double Item);
        void Insert(int Index, double Item);
        void RemoveAt(int Index);
        void Add(double Item);
        void Clear();
        bool Contains(double Item);
        bool Remove(double Item);
        /// <summary>
        /// Marked not visible to COM because its IList&lt;double&gt; return type is generic, so
        /// only .NET callers can use it to get a generic list view.
        /// </summary>
        [ComVisible(false)]
        System.Collections.Generic.IList<double> GetInterface();
    }
}
