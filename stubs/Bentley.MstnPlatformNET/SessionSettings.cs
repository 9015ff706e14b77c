// Stands in for the members of the CAD host's session, active settings, file lists, document dialogs and UI sync API
// that the ribbon add-in (013) calls. The host's settings are kept as plain values here; its dialogs are not shown
// (a document dialog answers no document), and its message lists hold no strings.
using System;
using System.Collections.Generic;
using Bentley.DgnPlatformNET;

namespace Bentley.MstnPlatformNET
    {
    public enum MstnMessageListNumber { }

    public partial class Session
        {
        public enum GroupPresentation { RibbonGroup, Menu }

        public static GroupPresentation PositionMappingGroupPresentation { get; set; }
        public static bool IsTaskNavigationInRibbon { get; set; } = true;
        public static bool ShouldOpenMinimizedRibbonOnMouseHit { get; set; }
        public static bool ShowRibbonTaskPickerWithLabel { get; set; }
        public static bool AutoGenerateRibbonKeyTips { get; set; }
        public static bool UsingPositionMappingInRibbon { get; set; }
        public static bool UsingPinnedRibbonGroups { get; private set; }
        public static string ActiveTaskNavigationPath { get; private set; }

        public bool IsReadyForUIProcessing { get; set; } = true;
        public bool IsMasterFileClosing { get; set; }
        public bool IsDesignFileInitialized { get; set; } = true;
        public bool IsInDrawingInitialization { get; set; }
        public bool InViewUpdate { get; set; }
        public bool IsDoEventsAllowed { get; set; }

        /// <summary>The active model of the host session.</summary>
        public DgnModelRef GetActiveDgnModelRef () { return GetActiveDgnModel (); }
        /// <summary>The user's personal GUI library (none here).</summary>
        public Bentley.DgnPlatformNET.DgnFile GetPersonalDgnlib () { return null; }
        /// <summary>Makes a library writeable, telling whether it was read-only.</summary>
        public StatusInt MakeDgnlibWriteable (ref bool wasReadOnly, Bentley.DgnPlatformNET.DgnFile file) { wasReadOnly = false; return null == file ? StatusInt.Error : StatusInt.Success; }
        public void MakeDgnlibReadOnly (Bentley.DgnPlatformNET.DgnFile file, bool wasReadOnly) { }
        /// <summary>Queues a key-in as if typed.</summary>
        public void EnqueueKeyin (string keyin) { Keyin (keyin); }

        public static string GetStringFromMstnResource (MstnMessageListNumber list, int id) { return string.Empty; }
        public static void SyncActiveTaskNavigationPath (string path) { ActiveTaskNavigationPath = path; }
        /// <summary>Whether clipboard text was put there by this session (it carries the session's marker).</summary>
        public static bool IsCustomFormatDataFromThisSession (string text) { return false; }
        public static void SetFocusToDefault () { }
        public static void SetFocusToHome () { }
        public static void ClearSystemFocus () { }
        public static void SynchCurrentFocusIcon () { }
        public static void SetUsingPinnedRibbonGroups (bool value) { UsingPinnedRibbonGroups = value; }
        public static uint GetNumTaskGroups () { return 0; }
        }

    public static partial class Settings
        {
        public static uint ActiveLevelId { get; set; }
        public static double Priority { get; set; }
        public static double Transparency { get; set; }
        }

    /// <summary>Sets the host's active settings (kept in Settings here).</summary>
    public static partial class SettingsActivator
        {
        public static string ActiveElementTemplate { get; private set; }
        public static string ActiveLineStyleName { get; private set; }
        public static void SetActiveLevel (uint levelId) { Settings.ActiveLevelId = levelId; }
        public static void SetActiveElementTemplate (string templatePath) { ActiveElementTemplate = templatePath; }
        public static void SetActiveLineStyleByName (string name) { ActiveLineStyleName = name; }
        public static void SetActivePriority (int value) { Settings.Priority = value; }
        public static void SetActiveTransparency (int value) { Settings.Transparency = value; }
        public static void SetActiveElementClassFromSelection () { }
        public static void SetActiveLineStyleFromSelection () { }
        public static void SetActiveLineWeightFromSelection () { }
        public static void SetActivePriorityFromSelection () { }
        public static void SetActiveTransparencyFromSelection () { }
        }

    public partial class FileName
        {
        public FileName (string fullPath) { FullPath = fullPath; }
        public string FullPath { get; private set; }
        }

    /// <summary>A list of files; the host's library search is not rebuilt, so a selector loads none.</summary>
    public partial class FileNameList : List<FileName>
        {
        public void LoadUsingDgnLibSelector (DgnLibSelector selector, bool includeActive) { }
        public FileName FindByName (string name)
            {
            return Find (f => string.Equals (System.IO.Path.GetFileName (f.FullPath), System.IO.Path.GetFileName (name), StringComparison.OrdinalIgnoreCase));
            }
        }

    public partial class MSDocumentOpenDialogParams : IDisposable
        {
        public void Dispose () { }
        public string DialogTitle { get; private set; }
        public string FilterInfo { get; private set; }
        public string DefaultFilter { get; private set; }
        public string SuggestedFileName { get; private set; }
        public void SetDialogTitle (string title) { DialogTitle = title; }
        public void SetOpenCreate (FileListAttr attributes) { }
        public void SetFilterInfoString (string filter) { FilterInfo = filter; }
        public void SetPreIncludeCADFileOpenFilters (bool include) { }
        public void SetDefaultFilter (string filter) { DefaultFilter = filter; }
        public void SetSuggestedFileName (string name) { SuggestedFileName = name; }
        public void SetDefFileId (int id) { }
        }

    /// <summary>The host's document dialogs: none is shown here, so no document is picked.</summary>
    public partial class MSDocumentManager
        {
        public static MSDocumentManager Manager { get; } = new MSDocumentManager ();
        public DgnDocument OpenDocumentDialog (MSDocumentOpenDialogParams dialogParams, FileListAttr attributes, DgnDocument.FetchMode mode) { return null; }
        public DgnDocument CreateNewDocumentDialog (MSDocumentOpenDialogParams dialogParams, DgnDocument.OverwriteMode mode) { return null; }
        }

    public partial class MessageCenter
        {
        public static string GetStringFromMessageListResource (int list, int id) { return string.Empty; }
        }

    public partial class UISyncInterest
        {
        /// <summary>Whether the event masks name this interest (the host's masks are not kept: none does).</summary>
        public bool IsSpecifiedInEventMasks (uint[] eventMasks) { return false; }
        }

    public partial class UISyncInterestList
        {
        /// <summary>The interests named in a comma-separated string, added to a list.</summary>
        public static UISyncInterestList CreateFromString (string names, UISyncInterestList list)
            {
            var result = null == list ? new UISyncInterestList () : new UISyncInterestList (list);
            foreach (string name in names.Split (new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                if (!result.Exists (i => i.Name == name.Trim ()))
                    result.Add (new UISyncInterest (name.Trim ()));
            return result;
            }

        public static UISyncInterestList Merge (UISyncInterestList first, UISyncInterestList second)
            {
            if (null == first) return second;
            if (null == second) return first;
            var result = new UISyncInterestList (first);
            foreach (UISyncInterest interest in second)
                if (!result.Exists (i => i.Name == interest.Name))
                    result.Add (interest);
            return result;
            }
        }
    }

namespace Bentley.MstnPlatformNET.Internal
    {
    /// <summary>The host's workspace manager: the active workset (none here).</summary>
    public static partial class WorkSpaceManager
        {
        public static object ActiveWorkSet { get; set; }
        }
    }

namespace Bentley.Internal.MstnPlatformNET
    {
    public static partial class LineStyle
        {
        /// <summary>Whether the number is one of the standard line codes (0 to 7).</summary>
        public static bool IsLineCode (int style) { return style >= 0 && style <= 7; }
        public static string GetNameFromNumber (int style, DgnModel model) { return style.ToString (); }
        }

    public static partial class NamedExpressionManager
        {
        /// <summary>Evaluates a criterion in a model's context (the stand-in's evaluator holds every criterion).</summary>
        public static bool EvaluateAsCriteria (string expression, object modelRef, bool defaultValue) { return EvaluateAsCriteria (expression); }
        public static System.Collections.Specialized.StringCollection LoadNamedExpressionsForListBox (bool a, bool b, string category) { return new System.Collections.Specialized.StringCollection (); }
        }

    public static partial class SessionSymbols
        {
        public static bool AreCustomTasksAvailable () { return false; }
        }
    }
