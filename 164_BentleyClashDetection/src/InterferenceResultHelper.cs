/*
 * Gives generated names to clash results and groups that have none, indexes clash results by the
 * persistent paths of their elements, and collects level and reference names from the display
 * paths of the two clashing elements. Naming gathers the names already in use, sorts them, and
 * hands each unnamed item the next value of a counter printed with a prefix and zero padding,
 * skipping values whose text is already taken. CreateClashElementDictionary builds the index that
 * FindClashInDictionary searches; the lookup uses the element A path as its key. The level and
 * reference helpers treat side A and side B of a result the same way, each feeding its own
 * caller-owned collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Bentley.ClashDetection.Utilities;
using Bentley.Interop.MicroStationDGN;
using Bentley.Internal.MicroStation.Elements;
using Bentley.MicroStation;
using Bentley.Ustn;

namespace Bentley.ClashDetection
{
    ///<summary>
    ///Static helper methods for interference results.
    ///</summary>
    public static partial class InterferenceResultHelper
    {

        #region Private Methods

        /// <summary>
        /// Sets up the default names for the generic list of name elements.
        /// </summary>
        /// <param name="results">The collection to be defaulted</param>
        /// <param name="defaultPrefix">The prefix for the default name</param>
        private static void SetupDefaultNames(ICollection<INamedClash> results, string defaultPrefix)
        {
            List<string> namedList    = new List<string> ();
            String       curString;
            uint         tickerValue;

            // Add all the existing names with names.
            foreach (INamedClash result in results)
            {
                curString = result.GetName ();
                if (null != curString)
                    namedList.Add (curString);
            }
            
            // BinarySearch below needs the list sorted with the same default comparer it uses.
            namedList.Sort ();
            // Numbering starts just past the count of names already in use, so two named results
            // make the first candidate number 3.
            tickerValue = (uint)(namedList.Count+1);

            // Now iterate through all the results and when we find one without a name,
            // we'll generate a unique name for it in a loop that should terminate.
            String formatString = GetDefaultFormatString ((uint)(namedList.Count+results.Count), defaultPrefix);
            
            foreach (INamedClash result in results)
            {
                curString = result.GetName ();
                if (null != curString)
                    continue;

                // Each collision uses up one counter value. The set of taken names is finite and
                // never grows, so the loop ends.
                do
                { 
                    uint curTickerValue = tickerValue++;
                    curString = String.Format (formatString, curTickerValue);
                }
                while (0 <= namedList.BinarySearch (curString));

                // Generated names are not added to namedList. They stay distinct from each other
                // only because the counter always moves forward.
                result.SetName (curString);
            }
        }

        /// <summary>
        /// Returns a formatting string that can then be used with string.Format and a single 
        /// unsigned integer.
        /// </summary>
        private static string GetDefaultFormatString (uint resultCount, string defaultPrefix)
        {
            // We'll need this much padding for the count.  At the simplest, that means we'll 
            // use a minimum of 0's, and at most, we'll need enough left padding to handle the largest
            // representation of the resultCount int.
            uint paddingCount   = 1;

            if (0 < resultCount)
            {
                // Digits needed for resultCount: 6 gives ceil(log10 7) = 1, 99 gives log10 100 =
                // 2, and 100 gives ceil(2.004) = 3. Zero keeps the width of 1 set above.
                paddingCount = (uint)Math.Ceiling (Math.Log10 (resultCount + 1));
            }

            // Escaped braces leave a single format item behind. Prefix "Group" with width 2 gives
            // "Group{0:D2}", which formats 7 as "Group07".
            return String.Format ("{0}{{0:D{1}}}", defaultPrefix, paddingCount);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Sets up the default names for the generic list of groups.
        /// </summary>
        internal static void SetupDefaultNames (ICollection<InterferenceResultGroup> groupsToBeNamed)
        {
            // The groups are copied into a list of INamedClash because
            // ICollection<InterferenceResultGroup> cannot be passed where ICollection<INamedClash>
            // is expected. Names set through that list land on the same group objects.
            List<INamedClash> namedList = new List<INamedClash> ();
            foreach (InterferenceResultGroup curGroup in groupsToBeNamed)
                namedList.Add (curGroup);

            String defaultNamePrefix = Utility.GetLocalizedString ("Label_Group");

            SetupDefaultNames (namedList, defaultNamePrefix);
        }
        /// <summary>
        /// Same copy-then-name pattern as for groups, using the localized interference prefix
        /// instead of the group label.
        /// </summary>
        internal static void SetupDefaultNames(ICollection<InterferenceResult> resultsToBeNamed)
        {
            List<INamedClash> namedList = new List<INamedClash>();
            foreach (InterferenceResult curResult in resultsToBeNamed)
                namedList.Add(curResult);

            String defaultNamePrefix = Utility.GetLocalizedString("InterferenceNameDefaultPrefix");

            SetupDefaultNames(namedList, defaultNamePrefix);
        }

        /// <summary>
        /// Calls Update on each result in the collection's enumeration order.
        /// </summary>
        internal static void Update(ICollection<InterferenceResult> inResults)
        {
            foreach(InterferenceResult curResult in inResults)
                curResult.Update();
        }
        
        /// <summary>
        /// Each enabled grouping flag files a result under one of its paths. With both flags set, a
        /// result sits under its A key and its B key. If both paths are equal, it is still listed
        /// only once. With neither flag set, the dictionary comes back empty.
        /// </summary>
        internal static Dictionary<string, List<InterferenceResult>> CreateClashElementDictionary(IList<InterferenceResult> clashes, InterferenceGroupingOptions groupingOptions)
        {
            InterferenceResult                   curResult;
            Dictionary<string, List<InterferenceResult>> clashElementDictionary = 
                                                 new Dictionary<string, List<InterferenceResult>>();

            foreach (InterferenceResult curClash in clashes)
            {
                curResult = curClash as InterferenceResult;
                if (0 != (groupingOptions & InterferenceGroupingOptions.BySourceElement))
                    AddToClashElementDictionary (curResult.PersistentPathA, curResult, clashElementDictionary);

                if (0 != (groupingOptions & InterferenceGroupingOptions.ByInterferingElement))
                    AddToClashElementDictionary (curResult.PersistentPathB, curResult, clashElementDictionary);
            }

            return clashElementDictionary;
        }

        /// <summary>
        /// Matches an ordered pair only: a result is returned when its A path equals elementA and
        /// its B path equals elementB, so a swapped pair is not found. The search covers only the
        /// list under the elementA key, which holds results filed by their source path. Returns
        /// null when the key is missing or nothing in its list matches.
        /// </summary>
        internal static InterferenceResult FindClashInDictionary(Dictionary<string, List<InterferenceResult>> clashElementDictionary,
                                                          string elementA, string elementB)
        {
            InterferenceResult      curResult;
            List<InterferenceResult> intersectingResults = null;

            if (!clashElementDictionary.TryGetValue (elementA, out intersectingResults))
                return null;

            foreach (InterferenceResult curInterferenceResult in intersectingResults)
            {
                curResult = curInterferenceResult as InterferenceResult;
                if (curResult.PersistentPathA == elementA && curResult.PersistentPathB == elementB)
                    return curResult;
            }
            return null;
        }

        /// <summary>
        /// Adds the levels of the two clashing elements of the result
        /// to the clash levels collections if they are not already there.
        /// </summary>
        internal static unsafe void TryGetClashLevels([In, Out] ref StringCollection clashALevels, [In, Out] ref StringCollection clashBLevels, InterferenceResult result)
        {
            string level = string.Empty;
            DisplayPath* displayPath;

            DisplayPathPtr displayPathPtrA = null;
            result.GetDisplayPathA(ref displayPathPtrA);
            using (displayPathPtrA)
            {
                displayPath = displayPathPtrA.DisplayPath;
            }
            // A side whose display path pointer is null is skipped, and the other side is still
            // processed.
            if (displayPath != null && displayPath != (DisplayPath*)0)
            {
                level = ElementLevelFromDisplayPath(displayPath);
                // Null or empty level strings are never added. The Contains check keeps each
                // collection free of duplicates across repeated calls for many results.
                if (!string.IsNullOrEmpty(level) && !clashALevels.Contains(level))
                {
                    clashALevels.Add(level);
                }
            }

            DisplayPathPtr displayPathPtrB = null;
            result.GetDisplayPathB(ref displayPathPtrB);
            using (displayPathPtrB)
            {
                displayPath = displayPathPtrB.DisplayPath;
            }
            if (displayPath != null && displayPath != (DisplayPath*)0)
            {
                level = ElementLevelFromDisplayPath(displayPath);
                if (!string.IsNullOrEmpty(level) && !clashBLevels.Contains(level))
                {
                    clashBLevels.Add(level);
                }
            }
        }

        /// <summary>
        /// Adds the reference names of the two clashing elements of the result
        /// to the clash references collections if they are not already there.
        /// </summary>
        internal static unsafe void TryGetClashReferences([In, Out] ref StringCollection clashAReferences, [In, Out] ref StringCollection clashBReferences, InterferenceResult result)
        {
            string reference = string.Empty;
            DisplayPath* displayPath;

            DisplayPathPtr displayPathPtrA = null;
            result.GetDisplayPathA(ref displayPathPtrA);
            using (displayPathPtrA)
            {
                displayPath = displayPathPtrA.DisplayPath;
            }
            // Reference strings are empty for elements not in a reference model, so such elements
            // add nothing here.
            if (displayPath != null && displayPath != (DisplayPath*)0)
            {
                reference = ClashReferenceFromDisplayPath(displayPath);
                if (!string.IsNullOrEmpty(reference) && !clashAReferences.Contains(reference))
                {
                    clashAReferences.Add(reference);
                }
            }

            DisplayPathPtr displayPathPtrB = null;
            result.GetDisplayPathB(ref displayPathPtrB);
            using (displayPathPtrB)
            {
                displayPath = displayPathPtrB.DisplayPath;
            }
            if (displayPath != null && displayPath != (DisplayPath*)0)
            {
                reference = ClashReferenceFromDisplayPath(displayPath);
                if (!string.IsNullOrEmpty(reference) && !clashBReferences.Contains(reference))
                {
                    clashBReferences.Add(reference);
                }
            }
        }

        /// <summary>
        /// Returns an empty string unless the path root is a reference model with a file. The file
        /// name is split on angle-bracket tokens matched by "&lt;\w*&gt;". Each piece is cut down
        /// to its last directory plus file name, and the pieces are joined with " &lt; ". Example:
        /// "C:\p\q\outer.dgn&lt;Ref&gt;C:\r\inner.dgn" becomes "q\outer.dgn &lt; r\inner.dgn".
        /// </summary>
        internal static unsafe string ClashReferenceFromDisplayPath(DisplayPath* path)
        {
            string reference = string.Empty;

            var pathRoot = NativeMethods.mdlDisplayPath_getPathRoot(path);
            if (NativeMethods.mdlModelRef_isReference(pathRoot) == 1)
            {
                var DgnFile = NativeMethods.mdlModelRef_getDgnFile(pathRoot);
                if (DgnFile != (Bentley.DgnFile*)0)
                {
                    var refString = new string(NativeMethods.dgnFileObj_wGetName(DgnFile));
                    var segments = Regex.Split(refString, "<\\w*>");
                    if (segments != null)
                    {
                        for (var i = 0; i < segments.Length; i++)
                        {
                            reference += GetLastDirWithFilename(segments[i]);
                            if (i < segments.Length - 1)
                            {
                                reference += " < ";
                            }
                        }
                    }
                    else
                    {
                        reference = refString;
                    }
                }
            }
            return reference;
        }

        /// <summary>
        /// Returns null when the result's A display path is not valid. Otherwise it returns the
        /// element read from that path while the holding pointer is still open, and the pointer is
        /// disposed on return.
        /// </summary>
        private static unsafe Bentley.Internal.MicroStation.Elements.Element GetElementA(InterferenceResult result)
        {
            DisplayPathPtr displayPathHoldingPtr = null;
            result.GetDisplayPathA(ref displayPathHoldingPtr);

            using (displayPathHoldingPtr)
            {
                if (!displayPathHoldingPtr.IsValid) return null;

                return GetElementFromDisplayPath((DisplayPath*)displayPathHoldingPtr);
            }
        }

        /// <summary>
        /// Same as GetElementA but reads the result's B display path.
        /// </summary>
        private static unsafe Bentley.Internal.MicroStation.Elements.Element GetElementB(InterferenceResult result)
        {
            DisplayPathPtr displayPathHoldingPtr = null;
            result.GetDisplayPathB(ref displayPathHoldingPtr);

            using (displayPathHoldingPtr)
            {
                if (!displayPathHoldingPtr.IsValid) return null;

                return GetElementFromDisplayPath((DisplayPath*)displayPathHoldingPtr);
            }
        }

        /// <summary>
        /// An existing key gets the result appended unless its list already contains that result. A
        /// new key gets a fresh one-element list.
        /// </summary>
        private static void AddToClashElementDictionary(string resultKey, InterferenceResult result, Dictionary<string, List<InterferenceResult>> clashElementDictionary)
        {
            var intersectingResults = new List<InterferenceResult>();
            if (clashElementDictionary.TryGetValue (resultKey, out intersectingResults))
            {
                if (!intersectingResults.Contains (result))
                {
                    intersectingResults.Add (result);
                }
            }
            else
            {
                var newInterferenceList = new List<InterferenceResult>();
                newInterferenceList.Add (result);
                clashElementDictionary.Add (resultKey, newInterferenceList);
            }
        }

        private static unsafe bool IsCellElement(msElementUnion* elmP)
        {
            // Reads the first 16 bits of the element data as its element type. True is returned
            // only for the four cell-related types listed.
            switch ((MsdElementType)(*(ushort*)elmP))
            {
            case MsdElementType.CellLibraryHeader:
            case MsdElementType.CellHeader:
            case MsdElementType.SharedCellDefinition:
            case MsdElementType.SharedCell:
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cell types are judged by AreChildrenRenderable. Any other element asks its display
        /// handler, and an element with no display handler counts as not renderable.
        /// </summary>
        private static unsafe bool IsRenderable(Bentley.Ustn.Element.ElemHandle* sourceElmHandle)
        {
            if (true == IsCellElement(NativeMethods.GetElementPointer(sourceElmHandle)))
            {
                return AreChildrenRenderable(sourceElmHandle);
            }
            else
            {
                var elmHandler = NativeMethods.GetDisplayHandler(sourceElmHandle);
                if (elmHandler != (Bentley.Ustn.Element.DisplayHandler*)0)
                    return NativeMethods.IsHandlerRenderable(elmHandler, sourceElmHandle);
            }
            return false;
        }

        /// <summary>
        /// Returns false, meaning keep the element, only when all four tests pass. It must be a
        /// graphic element, have bit 0x1000 set in the 16-bit word at byte offset 2, have bit
        /// 0x8000 clear in the word at byte offset 40, and be renderable. Because &amp;&amp; stops
        /// early, IsRenderable runs only after the three bit tests pass.
        /// </summary>
        private static unsafe bool SkipElement(Bentley.Ustn.Element.ElemHandle* sourceElmHandle)
        {
            NativeMethods.GetDisplayHandler(sourceElmHandle);

            if (true == NativeMethods.IsGraphicElement(NativeMethods.GetElementPointer(sourceElmHandle)) &&
                0 != (*(ushort*)((byte*)NativeMethods.GetElementPointer(sourceElmHandle) + 2) & 0x1000) &&
                0 == (*(ushort*)((byte*)NativeMethods.GetElementPointer(sourceElmHandle) + 40) & 0x8000) && false != IsRenderable(sourceElmHandle))
            {  
                return false;
            }
            return true;
        }

        /// <summary>
        /// Walks the elements of the display path in order and returns 32768 at the first one for
        /// which ExtractLevelFromElement returns 0. It returns 0 when no element does or when the
        /// path is null. The args pointer is passed through to ExtractLevelFromElement as a pointer
        /// to uint.
        /// </summary>
        private static unsafe int GetFirstLevelFromNamedGroupCallback(DisplayPath* path, NamedGroup* groupP, int index, void* args)
        {
            if (path == null) return 0;

            for (var count = 0; count < NativeMethods.mdlDisplayPath_getCount(path); count++)
            {
                var elementRef = NativeMethods.mdlDisplayPath_getElem(path, count);
                var root = NativeMethods.mdlDisplayPath_getPathRoot(path);
                if (elementRef != null && root != null)
                {
                    Bentley.Ustn.Element.ElemHandle* elementHandle = null;
                    // A 24-byte native block is allocated and initialized in place as the element
                    // handle. Elements whose path root or element reference is null are skipped.
                    var allocatedHandle = (Bentley.Ustn.Element.ElemHandle*)NativeMethods.@new(24u);
                    try
                    {
                        if (allocatedHandle != null)
                            elementHandle = NativeMethods.InitializeElemHandle(allocatedHandle, elementRef, root);
                    }
                    catch
                    {
                        // If initialization throws, the native block is freed before the exception
                        // is rethrown, so the failure path does not keep the allocation.
                        NativeMethods.delete((void*)allocatedHandle);
                        throw;
                    }
                    if (elementHandle != null && 0 == ExtractLevelFromElement((uint*)args, elementHandle))
                        return 32768;
                }
            }
            return 0;
        }
        
        /// <summary>
        /// Keeps only the nearest directory and the file name. "C:\p\q\f.dgn" gives "q\f.dgn", and
        /// a bare "f.dgn" is returned unchanged. When the only separator is the first character, as
        /// in "\q\f.dgn", the directory is kept whole and the result is "\q\f.dgn".
        /// </summary>
        private static string GetLastDirWithFilename (string path)
        {
            string dirName = Path.GetDirectoryName (path);

            if (!string.IsNullOrEmpty (dirName))
            {
                int sepIndex = dirName.LastIndexOf (Path.DirectorySeparatorChar);
            
                if (0 < sepIndex)
                {
                    dirName = dirName.Substring (sepIndex + 1, dirName.Length - sepIndex - 1);
                }
            }

            return (string.IsNullOrEmpty (dirName)) ? Path.GetFileName (path)
                : string.Format ("{0}{1}{2}", dirName, Path.DirectorySeparatorChar, Path.GetFileName (path));

        }

        #endregion
    }
}
