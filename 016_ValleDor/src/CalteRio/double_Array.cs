/*
 * Declares a fixed-length array of doubles for COM with indexed get and set and a Length count,
 * identified by its own GUID.
 */
using System;
using System.Runtime.InteropServices;
using BO=Bentley.Structural.Ism;
using System.Runtime.InteropServices.ComTypes;

namespace CalteRio
{
    [Guid("9797C210-84F6-47D9-BD41-84450EF6ACFF")]
    public interface double_Array
    {
        double this[int Index]
        {
            get;
            set;
        }
        int Length
        {
            get;
        }
        /// <summary>
        /// Not visible to COM, so only managed callers can get a plain double array.
        /// </summary>
        [ComVisible(false)]
        double[] GetInterface();
    }
}
