using System;
using System.Collections.Generic;
using Bentley.DesignSync.Controls.Differencing;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.DesignSync.Interfaces;
using Bentley.ECExchange.Differencing;
using Bentley.DesignSync.Support;
using System.Drawing;
using Bentley.DesignSync.Controls.Resources;
using Bentley.Exceptions;
using System.Text.RegularExpressions;
using Bentley.Units.Core;
using Bentley.ECObjects.Units;
using Bentley.Geometry;
using Bentley.ECObjects;

namespace Bentley.DesignSync.Controls
{
    static class Utilities
    {
        #region Constants

        const string DS_RELATIONSHIP_ATTR_CUSTOMATTRS = "DesignSyncRelationshipAttributes";
        const string DS_RELCUSTATTRS_SOURCEISREADONLY = "SourceIsReadOnly";
        const string DS_RELCUSTATTRS_TARGETISREADONLY = "TargetIsReadOnly";
        private const int CategorySortPriorityVeryHigh = 400000;

        #endregion
        #region Differencing interface utility methods

        /// <summary>
        /// Get text color based on the specifed diff status
        /// </summary>
        /// <param name="diffStatus"></param>
        /// <returns></returns>
        static internal Color GetTextColorForDiffStatus(DiffStatus diffStatus)
        {
            // Only Added, Changed and Deleted have text colors; every other status, including
            // Unchanged, uses the default text color.
            Color displayColor = Utilities.ColorCache[DiffResources.TEXTDEFAULT_COLOR_RGB];
            if (diffStatus == DiffStatus.New)
            {
                displayColor = Utilities.ColorCache[DiffResources.TEXTNEW_COLOR_RGB];
            }
            else if (diffStatus == DiffStatus.Modified)
            {
                displayColor = Utilities.ColorCache[DiffResources.TEXTMODIFIED_COLOR_RGB];
            }
            else if (diffStatus == DiffStatus.Deleted)
            {
                displayColor = Utilities.ColorCache[DiffResources.TEXTDELETED_COLOR_RGB];
            }
            return displayColor;
        }
        /// <summary>
        /// This method will uses the hostApp to retrieve a human readable label for the relationship.
        /// If the host does not provide a label we simply return the relationship class name.
        /// </summary>
        /// <param name="hostApp"></param>
        /// <param name="relationshipInstance"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static string GetRelationshipAsPropertyTypeLabel(IHostAppDifferencingControl hostApp, IECRelationshipInstance relationshipInstance, IECInstance instance)
        {
            // The host's answer is returned as-is, even null or empty; the class-name fallback
            // applies only when there is no host.
            string label = "";
            if (hostApp == null)
            {
                label = relationshipInstance.ClassDefinition.Name;
            }
            else
            {
                label = hostApp.GetRelationshipAsPropertyTypeLabel(relationshipInstance, instance);
            }
            return label;
        }
        /// <summary>
        /// This method will uses the hostApp to retrieve a human readable label for the related object.
        /// If the host does not provide a label we simply return the instance id.
        /// </summary>
        /// <param name="hostApp"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static string GetRelatedObjectAsPropertyLabel(IHostAppDifferencingControl hostApp, IECInstance instance)
        {
            // As with the relationship label, the instance id is used only when no host exists.
            string label = "";
            if (hostApp == null)
            {
                label = instance.InstanceId;
            }
            else
            {
                label = hostApp.GetRelatedObjectAsPropertyLabel(instance);
            }
            return label;
        }

        public static string GetObjectLabel(IHostAppDifferencingControl hostApp, IECInstance instance)
        {
            string label = "";
            if (hostApp == null)
            {
                label = instance.InstanceId;
            }
            else
            {
                label = hostApp.GetObjectLabel(instance);
            }
            return label;
        }
        /// <summary>
        /// The related instance is the instance on the other end of the relationship from the instance parameter
        /// For example if the instance is the source of the relationship then the target is the related instance as
        /// property
        /// </summary>
        /// <param name="relationshipInst"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static IECInstance GetRelatedInstance(IECRelationshipInstance relationshipInst, IECInstance instance)
        {
            if (instance == null || relationshipInst == null)
                return null;
            IECInstance relatedInstance = null;

            IECKey objKey = GetSyncKey(instance);

            // check the source of the relationship
            IECKey relatedInstKey = GetSyncKey(relationshipInst.Source);
            // The source end is checked first, so a relationship whose source and target share a
            // sync key always yields the target.
            if (objKey.Compare(relatedInstKey))
            {
                relatedInstance = relationshipInst.Target;
            }
            else
            {
                relatedInstKey = GetSyncKey(relationshipInst.Target);
                if (objKey.Compare(relatedInstKey))
                {
                    relatedInstance = relationshipInst.Source;
                }
            }

            return relatedInstance;
        }
        /// <summary>
        /// This is the utility method that uses helper functions to obtain the DesignSync CustomRelationshipAttributes
        /// and return the appropriate flag bool
        /// </summary>
        /// <param name="selectedInstanceSyncKey"></param>
        /// <param name="relationshipInst"></param>
        /// <param name="hostAppDifferenicngControl"></param>
        /// <returns></returns>
        public static bool RelationshipAcceptStateReadOnlyFromThisEnd(IECKey selectedInstanceSyncKey, IECRelationshipInstance relationshipInst, IHostAppDifferencingControl hostAppDifferenicngControl)
        {
            // Must first check for the specialized RelationshipAttributes
            IECRelationshipClass relationshipClass = relationshipInst.ClassDefinition as IECRelationshipClass;
            // If the relationship class carries the DesignSync attributes, they take priority and
            // the host is never asked. Without them the host answers, so
            // hostAppDifferenicngControl must not be null on that path.
            if (GetDesignSyncCustomRelationshipAttributes(relationshipClass) != null)
            {
                return GetRelatedInstanceDsCustomRelAttrFlag(selectedInstanceSyncKey, relationshipInst);
            }
            
            // fall back to the host to answer whether this instance is read-only
            bool flag = hostAppDifferenicngControl.GetRelatedObjectAsPropertyReadOnlyState(selectedInstanceSyncKey, relationshipInst);
            return flag;
        }
        /// <summary>
        /// Given the IECKey of an instance and a relationship this method will determine
        /// which end of the relationship is not the instance.  It will attempt to retreive
        /// the DesignSync CustomAttribute "DesignSyncRelationshipAttributes" and return
        /// the flag that indicates whether the other end of the relationship (via the instance)
        /// is read-only
        /// </summary>
        /// <param name="selectedInstanceSyncKey"></param>
        /// <param name="relationshipInst"></param>
        /// <returns></returns>
        static private bool GetRelatedInstanceDsCustomRelAttrFlag(IECKey selectedInstanceSyncKey, IECRelationshipInstance relationshipInst)
        {
            if (selectedInstanceSyncKey == null || relationshipInst == null)
            {
                return false;
            }
            IECRelationshipClass relationshipClass = relationshipInst.ClassDefinition as IECRelationshipClass;
            if (relationshipClass == null)
            {
                return false;
            }
            IECInstance dsCarForRelationshipClass = GetDesignSyncCustomRelationshipAttributes(relationshipClass);
            if (dsCarForRelationshipClass == null)
            {
                // no attributes, just return false;
                return false;
            }

            // RelLinks can exist between inserted, deleted and modified ECObjects. For that reason we want to
            // ensure that it is okay to call the GetSyncKey here with relationshipInst.Source/Target
            bool relationshipFlag = false;
            IECKey keyCandidate = GetSyncKey(relationshipInst.Source);
            // The flags are read crosswise: when the selected instance is the source, the related
            // object is the target, so TargetIsReadOnly answers for it, and SourceIsReadOnly is
            // read when it is the target.
            if (selectedInstanceSyncKey.Compare(keyCandidate))
            {
                relationshipFlag = Bentley.DesignSync.Support.Utility.GetECPropertyValueAsBool(dsCarForRelationshipClass, DS_RELCUSTATTRS_TARGETISREADONLY, false);
            }
            else
            {
                // This calls the differencing library directly instead of the local GetSyncKey, so
                // a null Target is passed through rather than answered with null here.
                IECKey relDestKey = Bentley.ECExchange.Differencing.Utility.GetSyncKey(relationshipInst.Target, true, true);
                if (selectedInstanceSyncKey.Compare(relDestKey))
                {
                    relationshipFlag = Bentley.DesignSync.Support.Utility.GetECPropertyValueAsBool(dsCarForRelationshipClass, DS_RELCUSTATTRS_SOURCEISREADONLY, false);
                }
            }

            // When the key matches neither end, or the attribute instance lacks the flag property,
            // the result is false (not read-only).
            return relationshipFlag;
        }

        /// <summary>
        /// This method will determine if the relationship defines a DesignSync CustomRelationshipAttributes
        /// and return it to the caller or will simply return null if not found
        /// </summary>
        /// <param name="relationshipClass"></param>
        /// <returns></returns>
        static private IECInstance GetDesignSyncCustomRelationshipAttributes(IECRelationshipClass relationshipClass)
        {
            if (relationshipClass == null)
            {
                return null;
            }
            IECInstance dsCarForRelationship = relationshipClass.GetCustomAttributes(DS_RELATIONSHIP_ATTR_CUSTOMATTRS);
            return dsCarForRelationship;
        }

        /// <summary>
        /// This method will check to determine if the instance is either the source, or target of the
        /// relationship.  Returns true if either is true.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="relationshipInst"></param>
        /// <returns></returns>
        public static bool IsInstanceInvolvedInRelationship(IECKey key, IECRelationshipInstance relationshipInst)
        {
            // Returns false for null inputs instead of throwing, and matches by sync key against
            // either end.
            if (key == null || relationshipInst == null)
                return false;

            IECKey relatedInstKey = GetSyncKey(relationshipInst.Source);
            if (key.Compare(relatedInstKey))
                return true;
            relatedInstKey = GetSyncKey(relationshipInst.Target);
            if (key.Compare(relatedInstKey))
                return true;

            return false;
        }
        /// <summary>
        /// This method will get the relationship instances where the ecKey is either the source, or
        /// the target.
        /// </summary>
        /// <param name="ecKey"></param>
        /// <param name="diffStatus"></param>
        /// <param name="sourceObjectSet"></param>
        /// <returns></returns>
        public static List<IECRelationshipInstance> GetRelationshipsInvolvingObject(IECKey ecKey, DiffStatus diffStatus, ISourceObjectSet sourceObjectSet)
        {
            // A missing object set gives null, while a missing key, instance or relationship list
            // gives an empty list, so callers must tell these two cases apart.
            if (sourceObjectSet == null)
                return null;

            List<IECRelationshipInstance> returnList = new List<IECRelationshipInstance>();
            if (ecKey == null)
                return returnList;

            IECInstance instance = sourceObjectSet.GetInstance(ecKey);
            if (instance == null)
                return returnList;

            ICollection<IECKey> relationShipECKeys = null;
            // The instance is fetched first so that its sync key, not the caller's key, is used to
            // look up relationships; the two may differ.
            relationShipECKeys = sourceObjectSet.TryGetCachedMapForInstanceKey(Bentley.ECExchange.Differencing.Utility.GetSyncKey(instance, true, true)).ConvertAll<IECKey>(k => k);

            if (relationShipECKeys == null)
                return returnList;

            // Iterating as ECKey casts each element; a key of any other IECKey type in the
            // collection would throw InvalidCastException.
            foreach (ECKey relationShipECKey in relationShipECKeys)
            {
                // Only relationships whose diff status equals the requested status are kept.
                IECRelationshipInstance relInst = GetRelationshipInstance(relationShipECKey, diffStatus, sourceObjectSet);
                if (relInst != null)
                {
                    // Keys come back from the set for either end, so each relationship is checked
                    // again against the instance. Sync keys are compared by their string form here
                    // rather than with Compare.
                    if (string.Compare(Bentley.ECExchange.Differencing.Utility.GetSyncKey(relInst.Source, true, true).ToString(), Bentley.ECExchange.Differencing.Utility.GetSyncKey(instance, true, true).ToString()) == 0 ||
                        string.Compare(Bentley.ECExchange.Differencing.Utility.GetSyncKey(relInst.Target, true, true).ToString(), Bentley.ECExchange.Differencing.Utility.GetSyncKey(instance, true, true).ToString()) == 0)
                        returnList.Add(relInst);
                }
            }
            return returnList;
        }
        /// <summary>
        /// This method will ensure the ECClass 
        /// 1.) is a relationship
        /// 2.) has the proper DiffStatus
        /// and return it to the caller or will simply return null
        /// </summary>
        /// <param name="key"></param>
        /// <param name="diffStatus"></param>
        /// <param name="sourceObjectSet"></param>
        /// <returns></returns>
        public static IECRelationshipInstance GetRelationshipInstance(ECKey key, DiffStatus diffStatus, ISourceObjectSet sourceObjectSet)
        {
            // verify source
            if (sourceObjectSet == null)
                return null;

            // does the diff status match
            if (diffStatus != sourceObjectSet.GetStatus(key))
                return null;

            return GetRelationshipInstance(key, sourceObjectSet);
        }
        /// <summary>
        /// This method will get the relationship instance from the sourceObjectSet for the given key
        /// </summary>
        /// <param name="key"></param>
        /// <param name="sourceObjectSet"></param>
        /// <returns></returns>
        public static IECRelationshipInstance GetRelationshipInstance(ECKey key, ISourceObjectSet sourceObjectSet)
        {
            // verify source
            if (sourceObjectSet == null)
                return null;

            //// ensure we can retrieve the instance from the source with the key provided
            IECInstance instance = sourceObjectSet.GetInstance(key);

            //// attempt to cast it, because maybe it failed because its null or
            //// because its not the right type
            IECRelationshipInstance relInstance = instance as IECRelationshipInstance;

            return relInstance;
        }
        /// <summary>
        /// Keys in the source set but not the target set, in the source set's enumeration order.
        /// For example, source {A,B,C} and target {B} gives [A,C]. Neither set may be null.
        /// </summary>
        public static List<IECKey> GetAddedKeys(HashSet<IECKey> loopSourceRelatedECKeys, HashSet<IECKey> loopTargetRelatedECKeys)
        {
            List<IECKey> addedKeys = new List<IECKey>();
            foreach (IECKey exKey in loopSourceRelatedECKeys)
            {
                if (!loopTargetRelatedECKeys.Contains(exKey))
                    addedKeys.Add(exKey);
            }
            return addedKeys;
        }
        /// <summary>
        /// The mirror of GetAddedKeys: keys in the target set but not the source set. For example,
        /// source {A} and target {A,D} gives [D].
        /// </summary>
        public static List<IECKey> GetRemovedKeys(HashSet<IECKey> loopSourceRelatedECKeys, HashSet<IECKey> loopTargetRelatedECKeys)
        {
            List<IECKey> removedKeys = new List<IECKey>();
            foreach (IECKey exKey in loopTargetRelatedECKeys)
            {
                if (!loopSourceRelatedECKeys.Contains(exKey))
                    removedKeys.Add(exKey);
            }
            return removedKeys;
        }

        /// <summary>
        /// This method returns the view color formulated by the diff status and accept state
        /// </summary>
        /// <param name="diffStatus"></param>
        /// <param name="acceptState"></param>
        /// <param name="useDarkColor"></param>
        /// <returns></returns>
        public static Color GetViewColorForDiffStatusAndAcceptState(DiffStatus diffStatus, AcceptState acceptState, bool useDarkColor)
        {
            // Any status not matched below, including values added to the enum later, keeps the
            // default view color; for view colors only Unchanged has its own color.
            Color displayColor = Utilities.ColorCache[DiffResources.VIEWDEFAULT_COLOR_RGB];
            if (diffStatus == DiffStatus.New)
            {
                displayColor = useDarkColor ? ColorCache[DiffResources.VIEWNEW_DARKCOLOR_RGB] : ColorCache[DiffResources.VIEWNEW_COLOR_RGB];
            }
            else if (diffStatus == DiffStatus.Modified)
            {
                // Partial counts as accepted for coloring, so any changed object with some
                // accepted change gets the accepted color.
                if (acceptState == AcceptState.Accepted || acceptState == AcceptState.Partial)
                {
                    displayColor = useDarkColor ? ColorCache[DiffResources.VIEWMODIFIEDACCEPTED_DARKCOLOR_RGB] : ColorCache[DiffResources.VIEWMODIFIEDACCEPTED_COLOR_RGB];
                }
                else
                {
                    displayColor = useDarkColor ? ColorCache[DiffResources.VIEWMODIFIEDUNACCEPTED_DARKCOLOR_RGB] : ColorCache[DiffResources.VIEWMODIFIEDUNACCEPTED_COLOR_RGB];
                }
            }
            else if (diffStatus == DiffStatus.Deleted)
            {
                displayColor = useDarkColor ? ColorCache[DiffResources.VIEWDELETED_DARKCOLOR_RGB] : ColorCache[DiffResources.VIEWDELETED_COLOR_RGB];
            }
            else if (diffStatus == DiffStatus.Equal)
            {
                displayColor = useDarkColor ? ColorCache[DiffResources.VIEWEQUAL_DARKCOLOR_RGB] : ColorCache[DiffResources.VIEWEQUAL_COLOR_RGB];
            }

            return displayColor;
        }
        /// <summary>
        /// This method accepts a DiffStatus and returns the corresponding change text
        /// </summary>
        /// <param name="diffStatus"></param>
        /// <returns></returns>
        public static string GetChangeTextForDiffStatus(DiffStatus diffStatus)
        {
            // Unknown statuses return an empty string, not null.
            string returnString = string.Empty;
            if (diffStatus == DiffStatus.New)
            {
                returnString = DiffResources.NEW_STRING;
            }
            else if (diffStatus == DiffStatus.Modified)
            {
                returnString = DiffResources.MODIFIED_STRING;
            }
            else if (diffStatus == DiffStatus.Deleted)
            {
                returnString = DiffResources.DELETED_STRING;
            }
            else if (diffStatus == DiffStatus.Equal)
            {
                returnString = DiffResources.UNCHANGED_STRING;
            }
            return returnString;
        }
        /// <summary>
        /// Given the AcceptState as a string this method will attempt to return the literarl
        /// AcceptState enumeration value
        /// </summary>
        /// <param name="changeText"></param>
        /// <param name="acceptState"></param>
        /// <returns></returns>
        public static bool TryGetAcceptStateForChangeText(string changeText, out AcceptState acceptState)
        {
            // Matching is an exact, case-sensitive comparison against the localized resource
            // strings, so only text produced by GetChangeTextForAcceptedState under the same
            // culture round-trips. NONE_STRING is not recognized here; it returns false with
            // acceptState set to None.
            bool found = true;
            acceptState = AcceptState.None;
            if (changeText == DiffResources.UNDECIDED_STRING)
            {
                acceptState = AcceptState.Undecided;
            }
            else if (changeText == DiffResources.ACCEPTED_STRING)
            {
                acceptState = AcceptState.Accepted;
            }
            else if (changeText == DiffResources.REJECTED_STRING)
            {
                acceptState = AcceptState.Rejected;
            }
            else if (changeText == DiffResources.ALWAYSREJECTED_STRING)
            {
                acceptState = AcceptState.AlwaysRejected;
            }
            else if (changeText == DiffResources.PARTIAL_STRING)
            {
                acceptState = AcceptState.Partial;
            }
            else
            {
                found = false;
            }
            return found;
        }
        /// <summary>
        /// Given the AcceptState as an enum this method will return the correspondly string
        /// </summary>
        /// <param name="acceptState"></param>
        /// <returns></returns>
        public static string GetChangeTextForAcceptedState(AcceptState acceptState)
        {
            // An enum value without a case returns an empty string.
            string returnString = string.Empty;
            switch (acceptState)
            {
                case AcceptState.Undecided:
                    {
                        returnString = DiffResources.UNDECIDED_STRING;
                        break;
                    }
                case AcceptState.Accepted:
                    {
                        returnString = DiffResources.ACCEPTED_STRING;
                        break;
                    }
                case AcceptState.Rejected:
                    {
                        returnString = DiffResources.REJECTED_STRING;
                        break;
                    }
                case AcceptState.AlwaysRejected:
                    {
                        returnString = DiffResources.ALWAYSREJECTED_STRING;
                        break;
                    }
                case AcceptState.Partial:
                    {
                        returnString = DiffResources.PARTIAL_STRING;
                        break;
                    }
                case AcceptState.None:
                    {
                        returnString = DiffResources.NONE_STRING;
                        break;
                    }
            }
            return returnString;
        }
        /// <summary>
        /// This method accepts a DiffStatus and returns the corresponding change Icon
        /// </summary>
        /// <param name="diffStatus"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap GetChangeIconForDiffStatus(DiffStatus diffStatus)
        {
            // Unchanged and any other status give null, so callers must handle having no icon.
            System.Drawing.Bitmap returnImage = null;
            if (diffStatus == DiffStatus.New)
            {
                returnImage = Icons.New;
            }
            else if (diffStatus == DiffStatus.Modified)
            {
                returnImage = Icons.Modified;
            }
            else if (diffStatus == DiffStatus.Deleted)
            {
                returnImage = Icons.Deleted;
            }
            return returnImage;
        }
        /// <summary>
        /// This method returns the sync key of the instance, or null if there is no instance
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static ECKey GetSyncKey(IECInstance instance)
        {
            if (instance == null)
                return null;
            return Bentley.ECExchange.Differencing.Utility.GetSyncKey(instance, true, true);

        }
        /// <summary>
        /// This method returns an underlined version of the font passed in
        /// </summary>
        /// <param name="currentFont"></param>
        /// <returns></returns>
        public static Font GetFontForHyperlink(Font currentFont)
        {
            // Without a font, a fixed 8-point Arial underlined font is used. Otherwise the
            // existing style flags are kept and underline is added. Each call creates a new Font,
            // which the caller owns and should dispose.
            if (currentFont == null)
            {
                return new Font("Arial", 8.0f, FontStyle.Underline);
            }
            else
            {
                return new Font(currentFont, currentFont.Style | FontStyle.Underline);
            }

        }

        /// <summary>
        /// All display-option checks require every bit of the flag to be set. A null host means the
        /// option is off.
        /// </summary>
        public static bool GetDisplayRelationshipsAsProperties(IHostAppDifferencingControl hostApp)
        {
            if (hostApp == null)
                return false;
            else
                return (hostApp.GetDisplayOptions() & DifferencingControlDisplayOptions.DisplayRelationshipsAsProperties) == DifferencingControlDisplayOptions.DisplayRelationshipsAsProperties;
        }

        public static bool GetDisplayNullPropertiesAsAddedDeleted(IHostAppDifferencingControl hostApp)
        {
            if (hostApp == null)
                return false;
            else
                return (hostApp.GetDisplayOptions() & DifferencingControlDisplayOptions.DisplayNullPropertiesAsAddedDeleted) == DifferencingControlDisplayOptions.DisplayNullPropertiesAsAddedDeleted;
        }

        public static bool GetHideNullEqualProperties(IHostAppDifferencingControl hostApp)
        {
            if (hostApp == null)
                return false;
            else
                return (hostApp.GetDisplayOptions() & DifferencingControlDisplayOptions.HideNullEqualProperties) == DifferencingControlDisplayOptions.HideNullEqualProperties;
        }

        #endregion

        #region Caching System.Drawing.Color objects

        /// <summary>
        /// Keyed by the raw resource string, so two resources with identical RGB text share one
        /// entry.
        /// </summary>
        private static Dictionary<String, Color> m_colorCache;

        /// <summary>
        /// This will parse the specified string so it can format a Color we can save and access later.
        /// </summary>
        /// <param name="rgbString"></param>
        /// <returns></returns>
        private static Color ParseColor(String rgbString)
        {
            // Components that are missing default to 0. For example, "255,128" gives (255,128,0).
            // Color.FromArgb throws if any parsed value is outside 0-255.
            int red = 0;
            int green = 0;
            int blue = 0;
            // A null rgbString throws here; the strings are expected to come from resources.
            string[] parts = rgbString.Split(',');
            if (parts.Length > 0)
            {
                // Get the Red value:
                red = ParseIntFromString(parts[0]);
            }

            if (parts.Length > 1)
            {
                // Get the Green value:
                green = ParseIntFromString(parts[1]);
            }

            if (parts.Length > 2)
            {
                // Get the Blue value:
                blue = ParseIntFromString(parts[2]);
            }

            return Color.FromArgb(red, green, blue);
        }

        private static int ParseIntFromString(string stringValue)
        {
            int intValue = 0;
            if (Int32.TryParse(stringValue, out intValue))
            {
                return intValue;
            }
            else
            {
                // When the whole text is not an integer, the first run of digits is used. For
                // example, " 12px" gives 12. Because a minus sign is not matched, "-5x" gives 5,
                // and text with no digits gives 0.
                Match match = Regex.Match(stringValue, @"\d+");
                if (!string.IsNullOrEmpty(match.Value))
                {
                    // A digit run too long for Int32 fails TryParse and sets intValue to 0.
                    Int32.TryParse(match.Value, out intValue);
                }
            }
            return intValue;
        }

        /// <summary>
        /// Contains a listing of all the colors that we use in the DifferencingControl.
        /// </summary>
        private static Dictionary<String, Color> ColorCache
        {
            get
            {
                // Built lazily on first use with no locking. Any color resource read through
                // ColorCache must be added here, or the indexer throws KeyNotFoundException.
                if (m_colorCache == null)
                {
                    m_colorCache = new Dictionary<String, Color>();
                    m_colorCache[DiffResources.VIEWDEFAULT_COLOR_RGB] = ParseColor(DiffResources.VIEWDEFAULT_COLOR_RGB);
                    m_colorCache[DiffResources.VIEWNEW_COLOR_RGB] = ParseColor(DiffResources.VIEWNEW_COLOR_RGB);
                    m_colorCache[DiffResources.VIEWNEW_DARKCOLOR_RGB] = ParseColor(DiffResources.VIEWNEW_DARKCOLOR_RGB);
                    m_colorCache[DiffResources.VIEWDELETED_COLOR_RGB] = ParseColor(DiffResources.VIEWDELETED_COLOR_RGB);
                    m_colorCache[DiffResources.VIEWDELETED_DARKCOLOR_RGB] = ParseColor(DiffResources.VIEWDELETED_DARKCOLOR_RGB);
                    m_colorCache[DiffResources.VIEWEQUAL_COLOR_RGB] = ParseColor(DiffResources.VIEWEQUAL_COLOR_RGB);
                    m_colorCache[DiffResources.VIEWEQUAL_DARKCOLOR_RGB] = ParseColor(DiffResources.VIEWEQUAL_DARKCOLOR_RGB);
                    m_colorCache[DiffResources.VIEWMODIFIEDUNACCEPTED_COLOR_RGB] = ParseColor(DiffResources.VIEWMODIFIEDUNACCEPTED_COLOR_RGB);
                    m_colorCache[DiffResources.VIEWMODIFIEDUNACCEPTED_DARKCOLOR_RGB] = ParseColor(DiffResources.VIEWMODIFIEDUNACCEPTED_DARKCOLOR_RGB);
                    m_colorCache[DiffResources.VIEWMODIFIEDACCEPTED_COLOR_RGB] = ParseColor(DiffResources.VIEWMODIFIEDACCEPTED_COLOR_RGB);
                    m_colorCache[DiffResources.VIEWMODIFIEDACCEPTED_DARKCOLOR_RGB] = ParseColor(DiffResources.VIEWMODIFIEDACCEPTED_DARKCOLOR_RGB);
                    m_colorCache[DiffResources.TEXTDEFAULT_COLOR_RGB] = ParseColor(DiffResources.TEXTDEFAULT_COLOR_RGB);
                    m_colorCache[DiffResources.TEXTNEW_COLOR_RGB] = ParseColor(DiffResources.TEXTNEW_COLOR_RGB);
                    m_colorCache[DiffResources.TEXTDELETED_COLOR_RGB] = ParseColor(DiffResources.TEXTDELETED_COLOR_RGB);
                    m_colorCache[DiffResources.TEXTMODIFIED_COLOR_RGB] = ParseColor(DiffResources.TEXTMODIFIED_COLOR_RGB);
                }

                return m_colorCache;
            }
        }


        #endregion
        #region Units utilities

        /// <summary>
        /// Get the display value for the property value in the units that are stored
        /// on disk
        /// </summary>
        /// <param name="propValUnitSpecification"></param>
        /// <param name="propValue"></param>
        /// <param name="displayUnit"></param>
        /// <returns></returns>
        internal static string ConvertFromStorageToDisplayUnits(UnitSpecification propValUnitSpecification,
                                                                IECPropertyValue propValue,
                                                                ref Unit displayUnit)
        {
            // displayUnit starts as the storage unit and stays so when the value is not numeric or
            // cannot be converted, so callers always get the unit that matches the returned text.
            displayUnit = propValUnitSpecification.Unit;

            double propValDoubleValue = 0.0;
            if (!propValue.TryGetDoubleValue(out propValDoubleValue))
            {
                // Non-numeric values are returned as their raw string with no formatting.
                return propValue.StringValue;
            }
            double propValConvertedValue = propValDoubleValue;

            DisplayUnitSpecification unitSpec = UnitDisplayPreferences.Current.GetDisplayUnitSpecification(
                propValue, propValUnitSpecification, System.Globalization.CultureInfo.CurrentCulture);
            // Conversion happens only when the units are compatible. Otherwise the stored number
            // is formatted unchanged with the display format, for example 2.5 stored in metres
            // with an incompatible display unit still prints as 2.5.
            if (unitSpec.DisplayUnit != null && unitSpec.DisplayUnit.CanConvertBetween(propValUnitSpecification.Unit))
            {
                propValConvertedValue = unitSpec.DisplayUnit.ConvertFrom(propValDoubleValue, propValUnitSpecification.Unit);
                displayUnit = unitSpec.DisplayUnit;
            }

            // Formatting uses the current culture, so the decimal separator follows user settings;
            // a null format string gives the general format.
            return (propValConvertedValue.ToString(unitSpec.DisplayFormatString, System.Globalization.CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Get the display value for the property value in the units that are stored
        /// on disk
        /// </summary>
        /// <param name="propValUnitSpecification"></param>
        /// <param name="displayUnitSpecification"></param>
        /// <param name="propValue"></param>
        /// <returns></returns>
        internal static string ConvertFromStorageToDisplayUnits(UnitSpecification propValUnitSpecification,
                                                                DisplayUnitSpecification displayUnitSpecification,
                                                                IECPropertyValue propValue)
        {
            double propValDoubleValue = 0.0;
            if (!propValue.TryGetDoubleValue(out propValDoubleValue))
            {
                return propValue.StringValue;
            }

            // Null specifications fall back to the raw string, unlike the overload above, which
            // dereferences its specification unconditionally.
            if (propValUnitSpecification == null || displayUnitSpecification == null)
            {
                return propValue.StringValue;
            }

            double propValConvertedValue = propValDoubleValue;
            if (displayUnitSpecification.DisplayUnit != null && displayUnitSpecification.DisplayUnit.CanConvertBetween(propValUnitSpecification.Unit))
            {
                propValConvertedValue = displayUnitSpecification.DisplayUnit.ConvertFrom(propValDoubleValue, propValUnitSpecification.Unit);
            }

            return (propValConvertedValue.ToString(displayUnitSpecification.DisplayFormatString, System.Globalization.CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// This is a simple utility to abstract getting the Unit Spec from existing procecdures
        /// where we get the property value.
        /// </summary>
        /// <param name="propValue"></param>
        /// <returns></returns>
        internal static UnitSpecification GetUnitSpec(IECPropertyValue propValue)
        {
            // Assumes propValue, its Instance and ClassDefinition are non-null; only a null schema
            // is handled.
            IECSchema schema = propValue.Instance.ClassDefinition.Schema;
            if (schema == null)
            {
                return null;
            }

            UnitSpecification unitSpec = ECSchemaUnitsManager.GetManagerForSchema(schema).GetUnitSpecification(propValue);
            // Always returns a non-null specification with a non-null Unit once a schema exists,
            // so callers can use Unit without null checks. StandardUnits.NONE marks values that
            // have no unit.
            if (unitSpec == null)
            {
                unitSpec = new UnitSpecification();
            }

            if (unitSpec.Unit == null)
            {
                unitSpec.Unit = StandardUnits.NONE;
            }

            return unitSpec;
        }

        #endregion Units utilities

        #region Grouping by ECCategory
        /// <summary>
        /// This method will indicate to the caller wheterh or not the hostApp.GetOption response wants the instances
        /// to be grouped by ECCategory
        /// </summary>
        /// <param name="hostApp"></param>
        /// <returns></returns>
        public static bool GetGroupPropertiesByECCategory(IHostAppDifferencingControl hostApp)
        {
            if (hostApp == null)
                return false;
            else
                return (hostApp.GetDisplayOptions() & DifferencingControlDisplayOptions.SortByECCategory) == DifferencingControlDisplayOptions.SortByECCategory;
        }

        #endregion
    }
}
