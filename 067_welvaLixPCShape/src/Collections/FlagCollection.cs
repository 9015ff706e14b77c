/*
 * Holds the ShapeFlag objects of one shape in a CollectionBase list and exposes them to COM
 * through the _FlagCollection dispatch interface. The list is filled either from a typed
 * tasShapeFlagDataTable, with one ShapeFlag per row, or by copying another FlagCollection. Each
 * Get lookup scans the list for the first flag with one exact FlagType code, so the order in which
 * flags were added decides which one is returned when a type occurs more than once. Delete links
 * the in-memory list to the data set: it marks the backing row deleted before it drops the flag
 * from the list.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.CompilerServices;
using welvaLix.PC.Shape.DAL.ShapeDSTableAdapters;
using welvaLix.PC.Shape.DAL;

namespace welvaLix.PC.Shape.Collections
{
    /// <summary>
    /// The Guid reuses ClassId, so the class identity and the ComClass class id are the same
    /// string. ClassInterfaceType.None means COM clients reach the class only through
    /// _FlagCollection.
    /// </summary>
    [Guid( ClassId), ClassInterface(ClassInterfaceType.None)]
    [ComClass(FlagCollection.ClassId, FlagCollection.InterfaceId, FlagCollection.EventsId)]
    public class FlagCollection : CollectionBase, FlagCollection._FlagCollection
    {
        public new const string ClassId = "99FAA83B-6C4A-48ec-AC26-7CA7D6E6066D";
        public new const string InterfaceId = "F1EFD8C2-1A12-47b9-A8AE-0159AA911F3F";
        public new const string EventsId = "BE4517EF-2640-4f73-8B46-703AF7C057B4";


        /// <summary>
        /// CollectionBase validation rejects a null flag with ArgumentNullException. Duplicates are
        /// accepted, so the same flag object can appear twice.
        /// </summary>
        public void Add(ShapeFlag value)
        {
            List.Add(value);
        }

        public bool Contains(ShapeFlag value)
        {
            return List.Contains(value);
        }

        public void CopyTo(System.Array array, int iStartIndex)
        {
            List.CopyTo(array, iStartIndex);
        }

        public int IndexOf(ShapeFlag Value)
        {
            return List.IndexOf(Value);
        }

        /// <summary>
        /// Index may equal Count, which appends the flag. A negative index or one beyond Count
        /// makes the underlying list throw ArgumentOutOfRangeException.
        /// </summary>
        public void Insert(int Index, ShapeFlag value)
        {
            List.Insert(Index, value);
        }

        /// <summary>
        /// Index must lie in 0..Count-1, otherwise the underlying list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public ShapeFlag get_Item(int Index)
        {
            return (ShapeFlag)List[Index];
        }

        public void set_Item(int Index, ShapeFlag Value)
        {
            List[Index] = Value;
        }

        /// <summary>
        /// IndexerName makes this indexer appear as Flag instead of Item in metadata. Both
        /// accessors route through get_Item and set_Item, so all three share the same range rules.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Flag")]
        public ShapeFlag this[int Index]
        {
            get { return get_Item(Index); }
            set { set_Item(Index, value); }
        }

        public void Remove(ShapeFlag Value)
        {
            List.Remove(Value);
        }

        /// <summary>
        /// Order matters here: the row is marked first so that its pending delete remains in the
        /// data set after the flag leaves the list. If the flag is not in the list,
        /// CollectionBase's Remove throws ArgumentException, and the row has already been marked by
        /// then.
        /// </summary>
        public void Delete(ShapeFlag Value)
        {
            // mark row for deletion so it will be deleted during update process
            (Value.FlagDataRow).Delete();
            this.Remove(Value);
        }

        /// <summary>
        /// Uses a linear scan with a case-sensitive binary comparison, so a FlagType of "crit" does
        /// not match. Returns the first match, or null when no flag has type Crit. The Get methods
        /// below follow the same pattern, each with its own code.
        /// </summary>
        public ShapeFlag GetCritical()
        {
            foreach (ShapeFlag aFlag in List)
            {
                if (Operators.CompareString(aFlag.FlagType, "Crit", false) == 0)
                {
                    return aFlag;
                }
            }
            return null;
        }

        /// <summary>
        /// Only the exact code DspElem matches. DspElemDim and the longer DspElemDim codes are
        /// separate types and are never returned here.
        /// </summary>
        public ShapeFlag GetDspElem()
        {
            foreach (ShapeFlag aFlag in List)
            {
                if (Operators.CompareString(aFlag.FlagType, "DspElem", false) == 0)
                {
                    return aFlag;
                }
            }
            return null;
        }

        public ShapeFlag GetDspElemDim()
        {
            foreach (ShapeFlag aFlag in List)
            {
                if (Operators.CompareString(aFlag.FlagType, "DspElemDim", false) == 0)
                {
                    return aFlag;
                }
            }
            return null;
        }

        public ShapeFlag GetDspElemDimFront()
        {
            foreach (ShapeFlag aFlag in List)
            {
                if (Operators.CompareString(aFlag.FlagType, "DspElemDimFront", false) == 0)
                {
                    return aFlag;
                }
            }
            return null;
        }

        public ShapeFlag GetDspElemDimIso()
        {
            foreach (ShapeFlag aFlag in List)
            {
                if (Operators.CompareString(aFlag.FlagType, "DspElemDimIso", false) == 0)
                {
                    return aFlag;
                }
            }
            return null;
        }

        public ShapeFlag GetDspElemDimSide()
        {
            foreach (ShapeFlag aFlag in List)
            {
                if (Operators.CompareString(aFlag.FlagType, "DspElemDimSide", false) == 0)
                {
                    return aFlag;
                }
            }
            return null;
        }

        public ShapeFlag GetDspElemDimTop()
        {
            foreach (ShapeFlag aFlag in List)
            {
                if (Operators.CompareString(aFlag.FlagType, "DspElemDimTop", false) == 0)
                {
                    return aFlag;
                }
            }
            return null;
        }

        public ShapeFlag GetDspOnRpt()
        {
            foreach (ShapeFlag aFlag in List)
            {
                if (Operators.CompareString(aFlag.FlagType, "DspOnRpt", false) == 0)
                {
                    return aFlag;
                }
            }
            return null;
        }

        public ShapeFlag GetDspOnScrn()
        {
            foreach (ShapeFlag aFlag in List)
            {
                if (Operators.CompareString(aFlag.FlagType, "DspOnScrn", false) == 0)
                {
                    return aFlag;
                }
            }
            return null;
        }

        public ShapeFlag GetEnabOnScrn()
        {
            foreach (ShapeFlag aFlag in List)
            {
                if (Operators.CompareString(aFlag.FlagType, "EnabOnScrn", false) == 0)
                {
                    return aFlag;
                }
            }
            return null;
        }

        public ShapeFlag GetRequired()
        {
            foreach (ShapeFlag aFlag in List)
            {
                if (Operators.CompareString(aFlag.FlagType, "Req", false) == 0)
                {
                    return aFlag;
                }
            }
            return null;
        }

        public ShapeFlag GetRunOut()
        {
            foreach (ShapeFlag aFlag in List)
            {
                if (Operators.CompareString(aFlag.FlagType, "RunOut", false) == 0)
                {
                    return aFlag;
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike the other lookups, this returns the flag's FlagValue instead of the flag. It
        /// returns 0 when no RunOutDsp flag exists, so a missing flag and a stored value of 0 look
        /// the same to callers.
        /// </summary>
        public int GetRunOutDspValue()
        {
            foreach (ShapeFlag aFlag in List)
            {
                if (Operators.CompareString(aFlag.FlagType, "RunOutDsp", false) == 0)
                {
                    return aFlag.FlagValue;
                }
            }
            return 0;
        }

        /// <summary>
        /// Method form of the count, which the COM interface lists under its own dispatch id.
        /// </summary>
        public int Count()
        {
            return List.Count;
        }

        /// <summary>
        /// Starts empty; flags are added later with Add or Insert.
        /// </summary>
        public FlagCollection()
        {

        }

        /// <summary>
        /// Wraps each row in a new ShapeFlag in table enumeration order. That order is what the Get
        /// lookups see when a type occurs more than once.
        /// </summary>
        public FlagCollection(ShapeDS.tasShapeFlagDataTable Flags)
        {
            foreach (ShapeDS.tasShapeFlagRow aFlagRow in Flags)
            {
                Add(new ShapeFlag(aFlagRow));
            }

        }

        /// <summary>
        /// Builds a new ShapeFlag from each source flag. Later Add, Remove or Insert calls on
        /// either collection therefore do not change the other collection's list.
        /// </summary>
        public FlagCollection(FlagCollection Flags)
        {
            ShapeFlag aFlag = new ShapeFlag();
            foreach (ShapeFlag aFlag_loopVariable in Flags)
            {
                aFlag = aFlag_loopVariable;
                this.Add(new ShapeFlag(aFlag));
            }
        }
        /// <summary>
        /// Late-bound COM clients call through these DispId values, so renumbering or reusing an id
        /// breaks existing callers. The indexer, get_Item and set_Item are not listed, so they
        /// cannot be reached through this interface.
        /// </summary>
        [Guid(InterfaceId), ComVisibleAttribute(true)]
        public interface _FlagCollection
        {
            [DispId(1)]
            void Add(ShapeFlag value);
            [DispId(2)]
            bool Contains(ShapeFlag value);
            [DispId(3)]
            void CopyTo(System.Array array, int iStartIndex);
            [DispId(4)]
            int IndexOf(ShapeFlag Value);
            [DispId(5)]
            void Insert(int Index, ShapeFlag value);
            [DispId(7)]
            void Remove(ShapeFlag Value);
            [DispId(8)]
            void Delete(ShapeFlag Value);
            [DispId(9)]
            ShapeFlag GetCritical();
            [DispId(10)]
            ShapeFlag GetDspElem();
            [DispId(11)]
            ShapeFlag GetDspElemDim();
            [DispId(12)]
            ShapeFlag GetDspElemDimFront();
            [DispId(13)]
            ShapeFlag GetDspElemDimIso();
            [DispId(14)]
            ShapeFlag GetDspElemDimSide();
            [DispId(15)]
            ShapeFlag GetDspElemDimTop();
            [DispId(16)]
            ShapeFlag GetDspOnRpt();
            [DispId(17)]
            ShapeFlag GetDspOnScrn();
            [DispId(18)]
            ShapeFlag GetEnabOnScrn();
            [DispId(19)]
            ShapeFlag GetRequired();
            [DispId(20)]
            ShapeFlag GetRunOut();
            [DispId(21)]
            int GetRunOutDspValue();
            [DispId(22)]
            int Count();
        }

    }

}
