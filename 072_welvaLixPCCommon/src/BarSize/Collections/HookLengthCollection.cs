/*
 * Keeps HookLength objects in a CollectionBase list and exposes that list to COM through the
 * _HookLengthCollection dispatch interface. The list is filled either with Add and Insert or from
 * a set of hook-length data rows, each of which is wrapped in a HookLength. Both lookups scan the
 * list from the start and return the first entry that matches. When nothing matches, they throw
 * ArgumentOutOfRangeException instead of returning a default value.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using d = welvaLix.PC.Common.Barsize.DAL.BarSizeDataSet;
using System.Data;

namespace welvaLix.PC.Common.BarSize.Collections
{
   
    /// <summary>
    /// With ClassInterfaceType.None, COM clients see no generated class interface, so
    /// _HookLengthCollection is their only view of this class.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComClass("A17F25C9-907C-4168-BBC0-AE988686DA08", "84970FE8-BCBE-44f6-8900-2B6BDF6585C7", "FCD52116-7F4F-491a-91B2-1DDEDD634224")]
    [Guid(ClassId)]
    public class HookLengthCollection : CollectionBase, HookLengthCollection._HookLengthCollection
    {

        #region  COM Stuff (UUIDs are assigned in advance)

        /// <summary>
        /// These constants must match the IDs in the ComClass attribute above, because the Guid
        /// attributes on the class and the interface use them.
        /// </summary>
        public const string ClassId = "A17F25C9-907C-4168-BBC0-AE988686DA08";
        public const string InterfaceId = "84970FE8-BCBE-44f6-8900-2B6BDF6585C7";
        public const string EventsId = "FCD52116-7F4F-491a-91B2-1DDEDD634224";

        #endregion

        #region  Interface

        [Guid(InterfaceId), ComVisible(true)]
        public interface _HookLengthCollection
        {
            [DispId(1)]
            new void Add(HookLength value);
            [DispId(2)]
            new bool Contains(HookLength value);
            [DispId(3)]
            new void CopyTo(Array array, int iStartIndex);
            [DispId(4)]
            new int IndexOf(HookLength value);
            [DispId(5)]
            new void Insert(int index, HookLength value);
            [DispId(7)]
            new void Remove(HookLength value);
            /// <summary>
            /// Late-bound COM callers invoke members by these DispId numbers, so renumbering one
            /// breaks clients that were compiled against it.
            /// </summary>
            [DispId(8)]
            int HookLength(
                int BarSzKey,
                int CtgKey,
                int HookDegKey,
                string HvyOrLgt);
            [DispId(9)]
            HookLength Find(
                int CtgKey,
                int HookDegKey);
        }

        #endregion
        public void Add(HookLength value)
        {
            List.Add(value);
        }

        public bool Contains(HookLength value)
        {
            return List.Contains(value);
        }

        public void CopyTo(Array array, int iStartIndex)
        {
            List.CopyTo(array, iStartIndex);
        }

        public int IndexOf(HookLength value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, HookLength value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// The stored object is cast back to HookLength, and an index outside 0 to Count-1 throws
        /// from the underlying list.
        /// </summary>
        public new HookLength get_Item(int index)
        {
            return (HookLength)List[index];
        }

        public new void set_Item(int index, HookLength value)
        {
            List[index] = value;
        }

       
        public void Remove(HookLength value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Returns the first entry whose three keys all match; HvyOrLgt is lowercased and compared
        /// with "l", so "L" or "l" gives the light length, while "H", an empty string or any other
        /// text gives the heavy one.
        /// </summary>
        public int HookLength(int BarSzKey, int CtgKey, int HookDegKey, string HvyOrLgt)
        {
            foreach (HookLength hlgth in List)
            {
                // The non-short-circuit & evaluates all three comparisons, but the result is the
                // same as with &&.
                if ((hlgth.BarSzKey == BarSzKey) & (hlgth.CtgKey == CtgKey) & (hlgth.HookDegKey == HookDegKey))
                {
                    if (Operators.CompareString(Strings.LCase(HvyOrLgt), "l", false) == 0)
                    {
                        return hlgth.HookLgthLgt;
                    }
                    else
                    {
                        return hlgth.HookLgthHvy;
                    }
                }
            }
            throw new System.ArgumentOutOfRangeException("value", "The specified item is not contained in the collection.");
        }
        public HookLengthCollection() : base()
        {

        }
        /// <summary>
        /// Each row must be a tasEnvHookLgthRow; a row from any other table makes the cast throw,
        /// and the constructor then fails.
        /// </summary>
        public HookLengthCollection(DataRow[] rows) : this()
        {
            d.tasEnvHookLgthRow tempIDR;
            HookLength tempID;
            foreach (DataRow row in rows)
            {
                tempIDR = (d.tasEnvHookLgthRow)row;
                tempID = new HookLength(tempIDR);
                this.Add(tempID);
            }
        }

        /// <summary>
        /// BarSzKey is not compared here, so when several bar sizes share a category and hook
        /// degree, whichever of them was added first is returned.
        /// </summary>
        public HookLength Find(int CtgKey, int HookDegKey)
        {
            foreach (HookLength hlgth in List)
            {
                if ((hlgth.CtgKey == CtgKey) & (hlgth.HookDegKey == HookDegKey))                
                {
                    return hlgth;
                }
            }
            throw new System.ArgumentOutOfRangeException("value", "The specified item is not contained in the collection.");
        }

    }
}
