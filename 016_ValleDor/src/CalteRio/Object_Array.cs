/*
 * Declares a fixed-length object array contract for COM with indexed access and a Length count,
 * identified by its own interface GUID.
 */
using System;
using System.Runtime.InteropServices;
using BO = Bentley.Structural.Ism;
using System.Runtime.InteropServices.ComTypes;

namespace CalteRio
{
    [Guid("8C94B821-2DAF-4498-911B-B1660AC9B578")]
    public interface Object_Array
    {
        object this[int Index]
        {
            get;
            set;
        }
        int Length
        {
            get;
        }
        /// <summary>
        /// Hidden from COM so that only managed callers get the underlying object array.
        /// </summary>
        [ComVisible(false)]
        object[] GetInterface();
    }
}
