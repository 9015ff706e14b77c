using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;

using Bentley.ECObjects.Instance;
using Bentley.MstnPlatformNET;
using Bentley.Ustn;
using Bentley.Ustn.Element;
using Bentley.ClashDetection;
using Bentley.ClashDetection.Internal;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// A set of methods for creating CD 2.0 markups for InterferenceResults.
    /// </summary>
    public static partial class MarkupCreator
    {
        /// <summary>
        /// Attempts to get the owned markup from the given InterferenceResult or InterferenceResultGroup.
        /// </summary>
        /// <param name="resultOrGroup">The result to query.</param>
        /// <param name="markupName">The associated markup.</param>
        /// <returns>true if the markup could be found</returns>
        unsafe static public bool TryGetOwnedMarkup(out string markupName, InterferenceResultBase resultOrGroup)
        {
            bool bTryMarkups;

            List<int> associatedIds = null;
            List<int> ownedIds = null;

            markupName = null;

            bTryMarkups = resultOrGroup.GetMarkups(out ownedIds, out associatedIds);
            if (false == bTryMarkups)
                return false;

            // Only owned markups are checked; associated markups do not count here.
            if (ownedIds.Count == 0)
                return false;

            // Ids whose models can no longer be found are skipped; the first id that resolves
            // wins.
            foreach (int id in ownedIds)
            {
                DgnModelRef* modelRef = FindModelById(id);

                if (modelRef != null)
                {
                    markupName = GetModelName(modelRef);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Convenience method to test for a markup.
        /// </summary>
        /// <param name="resultOrGroup">The result to query.</param>
        /// <param name="markupName">The associated markup.</param>
        /// <returns>true if the markup could be found</returns>
        unsafe static public bool TryGetFirstMarkup(out string markupName, InterferenceResultBase resultOrGroup)
        {
            bool bTryMarkups;

            List<int> associatedIds = null;
            List<int> ownedIds = null;

            markupName = null;

            bTryMarkups = resultOrGroup.GetMarkups(out ownedIds, out associatedIds);
            if (false == bTryMarkups)
                return false;

            // Owned ids are searched before associated ids, so an owned markup is preferred when
            // both exist.
            List<int>   markupIds = new List<int>(ownedIds);
            markupIds.AddRange(associatedIds);

            if (markupIds.Count == 0)
                return false;

            foreach (int id in markupIds)
            {
                DgnModelRef* modelRef = FindModelById(id);

                if (modelRef != null)
                {
                    markupName = GetModelName(modelRef);
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Checks if a model with the given model reference is a markup model
        /// or if it has been used as a markup model in the past.
        /// </summary>
        /// <param name="modelRef">DgnModelRef being tested.</param>
        /// <returns>true if and only if the given model is a markup model, or
        ///          has been in the past.</returns>
        unsafe public static bool IsMarkupModel(DgnModelRef* modelRef)
        {
            // Only sheet models that are neither transient nor working can be markups; the mode
            // flag then rules out Normal and Viewing models.
            if( 0 == modelRef->isSheet())
                return false;
            else if (1 == modelRef->isTransient())
                return false;
            else if (1 == modelRef->isWorking())
                return false;

            int     iModel = modelRef->getModelFlag((int)DgnModelFlag.Mode);
            if (iModel != (int)DgnModelMode.Normal && iModel != (int)DgnModelMode.Viewing)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Get the names of all markup associated with an InterferenceResult or InterferenceResultGroup
        /// </summary>
        public static unsafe IList<string> GetMarkupNames(InterferenceResultBase resultOrGroup)
        {
            bool bTryMarkups;

            List<int> associatedIds = null;
            List<int> ownedIds = null;

            bTryMarkups = resultOrGroup.GetMarkups(out ownedIds, out associatedIds);
            // Returns null rather than an empty list when the result cannot report its markups;
            // ids with no model are dropped silently.
            if (false == bTryMarkups)
                return null;

            List<int>   allIds = new List<int>(ownedIds);
            allIds.AddRange(associatedIds);

            List<string> names = new List<string>();

            foreach (int id in allIds)
            {
                DgnModelRef* markupModel = MarkupCreator.FindModelById(id);
                if (markupModel != null)
                {
                    string name = MarkupCreator.GetModelName(markupModel);
                    names.Add(name);
                }
            }

            return names;       
        }

        /// <summary>
        /// Upgrades an older assignment to the localized markup name into a markup link, when a
        /// model with the default name exists for this result and job.
        /// </summary>
        unsafe internal static bool UpgradeMarkupDefinitions(InterferenceResult result, InterferenceJob job)
        {
            if (result.GetStatus() != InterferenceStatus.Assigned)
                return false;

            string      forName = result.GetAssignedTo();

            // The assignee is compared with the localized text, so a job saved under another UI
            // language will not match.
            if (0 != string.Compare(forName, Utility.GetLocalizedString("Text_Markup")))
                return false;

            DgnModelRef* markupModel = MarkupCreator.FindModelByName(GetDefaultMarkupName(result, job));
            if (null == markupModel)
                return false;
            int markupId = ModelId.GetModelID(markupModel);

            result.AddMarkup(markupId, true);
            return true;
        }

        unsafe static int AddToItemSetCallBack(DisplayPath* displayPath, NamedGroup* namedGroup, int index, void* userArg)
        {
            // userArg points to two ints laid out in sequence: the element id at offset 0 and the
            // item set handle at offset 4.
            int itemSetHandle = *(int*)((byte*)userArg + 4);
            int elementId = *(int*)userArg;
            AddElementToItemSet(displayPath, itemSetHandle, elementId);
            // Returns 0 for every member so the named-group walk continues.
            return 0;
        }

        unsafe private static string GetNextAvailableMarkupName(InterferenceResultBase resultOrGroup, InterferenceJob job)
        {
            string  markupName;
            int     i = 1;

            markupName = GetDefaultMarkupName(resultOrGroup, job);
            if (null == MarkupCreator.FindModelByName(markupName))
                return markupName;

            string  baseName = markupName;
            // Suffixes count up from 1 until the name is free; for example "Clash_Job", then
            // "Clash_Job (1)", "Clash_Job (2)".
            do
            {
                // ClashDetectionWorkspace => ClashDetectionWorkspace (1), ClashDetectionWorkspace (2)...
                markupName = string.Format("{0} ({1})", baseName, i++);
            }
            while (null != MarkupCreator.FindModelByName(markupName));
            
            return markupName;
        }

        private static string GetDefaultMarkupName(InterferenceResultBase resultOrGroup, InterferenceJob job)
        {
            int     i;
            char[]  markupName;

            markupName = string.Format("{0}_{1}", resultOrGroup.GetName(), job.Name).ToCharArray();
            for (i = 0; i < markupName.Length; i++)
            {
                // A character must be valid both as a model name and as a named-view name, or it
                // becomes a space. This keeps the length unchanged but can make different names
                // collide.
                if (0 == DgnModel.nameCharIsValid(markupName[i]) ||
                    0 == View.isNamedViewCharValid(markupName[i]))
                {
                    markupName[i] = ' ';
                }
            }

            return new string(markupName);
        }

        /// <summary>
        /// Get the level names of the clashing elements.
        /// </summary>
        /// <param name="clashALevelStr">The output string that contains the level names of the clashing elements which are assigned to job element set A.</param>
        /// <param name="clashBLevelStr">The output string that contains the level names of the clashing elements which are assigned to job element set B.</param>
        /// <param name="results">The array of interference results.</param>
        static private bool GetMarkupClashLevels(out String clashALevelStr, out String clashBLevelStr, InterferenceResult[] results)
        {
            StringCollection clashALevels = null;
            StringCollection clashBLevels = null;

            clashALevels = new StringCollection();
            clashBLevels = new StringCollection();

            for (int i = 0; i < results.Length; i++)
                InterferenceResultHelper.TryGetClashLevels(ref clashALevels, ref clashBLevels, results[i]);

            StringBuilder levelStr = new StringBuilder();
            for(int j = 0; j < clashALevels.Count; j++)
            {
                if(j != 0)
                    levelStr.Append(", ");
                levelStr.Append(clashALevels[j]);
            }
            clashALevelStr = levelStr.ToString();
            
            StringBuilder levelNameStr = new StringBuilder();
            for(int i = 0; i < clashBLevels.Count; i++)
            {
                if(i != 0)
                    levelNameStr.Append(", ");
                levelNameStr.Append(clashBLevels[i]);
            }
             clashBLevelStr = levelNameStr.ToString();
            return true;
        }

        /// <summary>
        /// Get the elements id of the clashing elements.
        /// </summary>
        /// <param name="clashARefStr">The output string that contains the element id of the clashing elements which are assigned to job element set A.</param>
        /// <param name="clashBRefStr">The output string that contains the element id of the clashing elements which are assigned to job element set B.</param>
        /// <param name="results">The array of interference results.</param>
        static private bool GetMarkupClashReferences(out String clashARefStr, out String clashBRefStr, InterferenceResult[] results)
        {
            StringCollection clashAReferences = null;
            StringCollection clashBReferences = null;

            clashAReferences = new StringCollection();
            clashBReferences = new StringCollection();

            for (int i = 0; i < results.Length; i++)
                InterferenceResultHelper.TryGetClashReferences(ref clashAReferences, ref clashBReferences, results[i]);

            StringBuilder refStr = new StringBuilder();
            for (int j = 0; j < clashAReferences.Count; j++)
            {
                if (j != 0)
                    refStr.Append(", ");
                refStr.Append(clashAReferences[j]);
            }
            clashARefStr = refStr.ToString();

            StringBuilder refNameStr = new StringBuilder();
            for (int i = 0; i < clashBReferences.Count; i++)
            {
                if (i != 0)
                    refNameStr.Append(", ");
                refNameStr.Append(clashBReferences[i]);
            }
            clashBRefStr = refNameStr.ToString();
            return true;
        }
    }
}
