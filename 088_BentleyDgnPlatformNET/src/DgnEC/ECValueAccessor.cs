/*
 * Holds a managed path into native EC instance data as an ordered list of Location entries, each
 * pairing a native enabler pointer with a property index and an optional array index. Entry 0 is
 * the outermost property and the last entry is the deepest. Constructors and the PushLocation
 * overloads build the path one level at a time, and PopLocation and DeepestLocation work at the
 * deep end. The string builders walk the levels from 0 upward, asking GetAccessString for each
 * level's text. Copying creates fresh Location objects, so a copy can be edited without changing
 * the accessor it came from.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    public partial class ECValueAccessor
        {
        /// <summary>
        /// -1 marks a level that addresses no array element. The constructors and PushLocation
        /// overloads that take no array index pass -1 literally, and the string builders and
        /// BasePropertyValue treat any index above -1 as an element.
        /// </summary>
        internal static int INDEX_ROOT = -1;
        internal List<Location> m_locationList;
        /// <summary>
        /// Deep copy: each Location is rebuilt rather than shared, because Location is a mutable
        /// class. BasePropertyValue.Container relies on this when it resets the deepest array index
        /// of a copy to -1.
        /// </summary>
        internal unsafe ECValueAccessor (ECValueAccessor accessor)
            {
            m_locationList = new List<Location>();
            Bentley.EC.ECEnabler* enabler;
            Int32 propertyIndex;
            Int32 arrayIndex;
            foreach (Location loc in accessor.m_locationList)
                {
                arrayIndex = loc.arrayIndex;
                propertyIndex = loc.propertyIndex;
                enabler = loc.enabler;
                m_locationList.Add (new Location (enabler, propertyIndex, arrayIndex));
                }
            }

        internal unsafe ECValueAccessor(NativeBackedInstance instance, Int32 newPropertyIndex)
            {
            m_locationList = new List<Location>();
            Bentley.EC.ECEnabler* enabler = instance.GetNativeEnablerP();
            m_locationList.Add (new Location (enabler, newPropertyIndex, -1));
            }

        internal unsafe ECValueAccessor (Bentley.EC.ECEnabler* enabler, Int32 newPropertyIndex)
            {
            m_locationList = new List<Location>();
            m_locationList.Add (new Location (enabler, newPropertyIndex, -1));
            }

        /// <summary>
        /// Copies a native accessor level by level, from index 0 up to its GetDepth, reading each
        /// native location's enabler, property index and array index into a new managed Location.
        /// </summary>
        internal unsafe ECValueAccessor(Bentley.EC.ECValueAccessor* accessor)
            {
            m_locationList = new List<Location>();

            UInt32 depth = accessor->GetDepth();
            for (uint index = 0; index < depth; index++)
                {
                Bentley.EC.ECValueAccessor.Location* loc = accessor->GetLocation (index);
                Bentley.EC.ECEnabler* enabler = loc->enabler;
                Int32 propertyIndex = loc->propertyIndex;
                Int32 arrayIndex = loc->arrayIndex;
                m_locationList.Add (new Location (enabler, propertyIndex, arrayIndex));
                }
            }

        internal unsafe ECValueAccessor(NativeBackedInstance instance, Int32 newPropertyIndex, Int32 newArrayIndex)
            {
            m_locationList = new List<Location>();
            Bentley.EC.ECEnabler* enabler = instance.GetNativeEnablerP();
            m_locationList.Add (new Location (enabler, newPropertyIndex, newArrayIndex));
            }

        internal unsafe ECValueAccessor(Bentley.EC.ECEnabler* enabler, Int32 newPropertyIndex, Int32 newArrayIndex)
            {
            m_locationList = new List<Location>();
            m_locationList.Add (new Location (enabler, newPropertyIndex, newArrayIndex));
            }

        internal ECValueAccessor()
            {
            m_locationList = new List<Location>();
            }

        /// <summary>
        /// Replaces the list with a new empty one, unlike Clear, which empties the existing list in
        /// place. A list obtained earlier from GetLocationList keeps its old entries after
        /// Initialize but is emptied by Clear.
        /// </summary>
        internal void Initialize()
            {
            m_locationList = new List<Location>();
            }

        internal unsafe void PushLocation(NativeBackedInstance instance, Char* accessString)
            {
            PushLocation (instance, accessString, -1);
            }

        internal void PushLocation(NativeBackedInstance instance, Int32 propertyIndex)
            {
            PushLocation (instance, propertyIndex, -1);
            }

        internal unsafe void PushLocation (NativeBackedInstance instance, Int32 propertyIndex, Int32 arrayIndex)
            {
            Bentley.EC.ECEnabler* enabler = instance.GetNativeEnablerP();
            m_locationList.Add (new Location (enabler, propertyIndex, arrayIndex));
            }

        internal unsafe void PushLocation (Bentley.EC.ECEnabler* enabler, Char* accessString)
            {
            PushLocation (enabler, accessString, -1);
            }

        internal unsafe void PushLocation (Bentley.EC.ECEnabler* enabler, Int32 propertyIndex)
            {
            PushLocation (enabler, propertyIndex, -1);
            }

        internal unsafe void PushLocation (Bentley.EC.ECEnabler* enabler, Int32 propertyIndex, Int32 arrayIndex)
            {
            m_locationList.Add (new Location (enabler, propertyIndex, arrayIndex));
            }

        /// <summary>
        /// Adds copies of every level of the other accessor after this accessor's levels, nesting
        /// the other path beneath this one. The other accessor is left unchanged.
        /// </summary>
        internal unsafe void Append (ECValueAccessor accessor)
            {
            Bentley.EC.ECEnabler* enabler;
            Int32 propertyIndex;
            Int32 arrayIndex;
            foreach (Location loc in accessor.m_locationList)
                {
                arrayIndex = loc.arrayIndex;
                propertyIndex = loc.propertyIndex;
                enabler = loc.enabler;
                m_locationList.Add (new Location (enabler, propertyIndex, arrayIndex));
                }
            }

        [return: MarshalAs (UnmanagedType.U1)]
        internal unsafe Boolean MatchesEnabler (uint depth, Bentley.EC.ECEnabler* other)
            {
            Location loc = m_locationList[(Int32) depth];

            return false;
            }

        /// <summary>
        /// Indexes by depth, 0 being the root. A depth at or past GetDepth makes the list throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal Location this[uint depth]
            {
            get { return m_locationList[(Int32) depth]; }
            }

        /// <summary>
        /// Name of the deepest property with any parent path and array brackets removed. It needs
        /// at least one level, since it reads the level at Count - 1.
        /// </summary>
        internal String PropertyName
            {
            get
                {
                uint depth = (uint) m_locationList.Count;
                String accessString = GetAccessString (depth - 1);
                // Keeps only the text after the last period, so "Outer.Items[]" becomes "Items[]",
                // and the bracket cut below then gives "Items". A period at position 0 is kept
                // because the test is > 0.
                int lastPeriod = accessString.LastIndexOf ('.');
                if (lastPeriod > 0)
                    {
                    accessString = accessString.Substring (lastPeriod + 1);
                    }

                int leftBracket = accessString.IndexOf ('[');
                if (leftBracket > 0)
                    {
                    accessString = accessString.Substring (0, leftBracket);
                    }
                return accessString;
                }
            }

        internal unsafe Bentley.EC.ECEnabler* GetEnabler (uint depth)
            {
            return m_locationList[(Int32) depth].enabler;
            }

        internal uint GetDepth()
            {
            return (uint) m_locationList.Count;
            }

        internal void PopLocation()
            {
            if (0 != m_locationList.Count)
                m_locationList.RemoveAt (m_locationList.Count - 1);
            }

        /// <summary>
        /// Returns null when the path is empty. Callers such as BasePropertyValue.ArrayIndex and
        /// Container read its fields directly, so they need at least one level.
        /// </summary>
        internal ECValueAccessor.Location DeepestLocation()
            {
            if (m_locationList.Count > 0)
                {
                return m_locationList[m_locationList.Count - 1];
                }
            return null;
            }

        internal void Clear()
            {
            m_locationList.Clear();
            }

        /// <summary>
        /// Builds one "{propertyIndex[,arrayIndex]}" group per level, followed by that level's
        /// GetAccessString text, and joins the groups with " -&gt; ". For example, property 2 with
        /// element 0 followed by property 5 gives "{2,0}… -&gt; {5}…". Numbers use the invariant
        /// culture.
        /// </summary>
        internal String GetDebugAccessString()
            {
            String acccessString = String.Empty;
            for (uint depth = 0; depth < m_locationList.Count; depth++)
                {
                if (depth > 0)
                    {
                    acccessString += " -> ";
                    }
                acccessString += "{";
                acccessString += m_locationList[(Int32) depth].propertyIndex.ToString ("G", NumberFormatInfo.InvariantInfo);
                if (m_locationList[(Int32) depth].arrayIndex > -1)
                    {
                    acccessString += ",";
                    acccessString += m_locationList[(Int32) depth].arrayIndex.ToString ("G", NumberFormatInfo.InvariantInfo);
                    }
                acccessString += "}";
                acccessString += GetAccessString (depth);
                }
            return acccessString;
            }

        /// <summary>
        /// Builds the dotted access string used by BasePropertyValue.AccessString and Container
        /// lookups. Each level contributes only the text after the last period of its
        /// GetAccessString result, and the levels are joined with periods.
        /// </summary>
        internal String GetManagedAccessString()
            {
            String accessString = String.Empty;
            for (uint depth = 0; depth < m_locationList.Count; depth++)
                {
                if (depth > 0)
                    {
                    accessString += ".";
                    }
                String sLoc = GetAccessString (depth);
                {
                int backBracket = sLoc.LastIndexOf ('.');
                if (backBracket > 0)
                    {
                    sLoc = sLoc.Substring (backBracket + 1);
                    }
                }

                accessString += sLoc;
                // For an element, the last character of the string built so far is dropped, and
                // the index plus "]" is written in its place. A level whose text ends in "Items[]"
                // with array index 3 becomes "Items[" and then "Items[3]".
                if (m_locationList[(Int32) depth].arrayIndex > -1)
                    {
                    accessString = accessString.Substring (0, accessString.Length - 1);
                    accessString += m_locationList[(Int32) depth].arrayIndex.ToString ("G", NumberFormatInfo.InvariantInfo);
                    accessString += "]";
                    }
                else
                    {
                    // With no element index, the last "[]" and everything after it are cut, so the
                    // whole array reads "Items". The search covers the whole string built so far,
                    // and a match at position 0 is not cut.
                    int bracket = accessString.LastIndexOf ("[]", StringComparison.Ordinal);
                    if (bracket > 0)
                        {
                        accessString = accessString.Substring (0, bracket);
                        }
                    }
                }
            return accessString;
            }

        /// <summary>
        /// Returns the live list rather than a copy, so a caller that changes it changes this
        /// accessor.
        /// </summary>
        internal List<ECValueAccessor.Location> GetLocationList()
            {
            return m_locationList;
            }


        /// <summary>
        /// One level of the path: the native enabler that owns the property, the property's index,
        /// and the array element index or -1.
        /// </summary>
        internal class Location
            {
            internal unsafe Bentley.EC.ECEnabler* enabler;
            internal Int32 propertyIndex;
            internal Int32 arrayIndex;

            internal unsafe Location(ECValueAccessor.Location loc)
                {
                enabler = loc.enabler;
                propertyIndex = loc.propertyIndex;
                arrayIndex = loc.arrayIndex;
                }

            internal Location()
                {
                }

            internal unsafe Location(Bentley.EC.ECEnabler* newEnabler, Int32 newPropertyIndex, Int32 newArrayIndex)
                {
                enabler = newEnabler;
                propertyIndex = newPropertyIndex;
                arrayIndex = newArrayIndex;
                }

            internal unsafe Bentley.EC.ECEnabler* ECEnabler
                {
                get { return enabler; }
                }

            internal Int32 PropertyIndex
                {
                get { return propertyIndex; }
                }

            /// <summary>
            /// The only settable member, so a caller can point a level at another element, or at
            /// the whole array with -1, without rebuilding the path.
            /// </summary>
            internal Int32 ArrayIndex
                {
                get { return arrayIndex; }
                set { arrayIndex = value; }
                }
            }

        /// <summary>
        /// Paths differ if their depths differ, or if any level differs in enabler address,
        /// property index or array index. Two empty paths compare as equal.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        internal unsafe Boolean op_Inequality (ECValueAccessor accessor)
            {
            if (m_locationList.Count != accessor.m_locationList.Count)
                return true;
            for (uint index = 0; index < m_locationList.Count; index++)
                {
                if (m_locationList[(Int32) index].enabler != accessor.m_locationList[(Int32) index].enabler)
                    return true;
                if (m_locationList[(Int32) index].propertyIndex != accessor.m_locationList[(Int32) index].propertyIndex)
                    return true;
                if (m_locationList[(Int32) index].arrayIndex != accessor.m_locationList[(Int32) index].arrayIndex)
                    return true;
                }
            return false;
            }

        [return: MarshalAs (UnmanagedType.U1)]
        internal Boolean op_Equality (ECValueAccessor accessor)
            {
            return !op_Inequality (accessor);
            }

        }
    }
