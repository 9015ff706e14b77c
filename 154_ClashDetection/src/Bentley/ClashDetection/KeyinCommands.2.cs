/*
 * Static key-in handlers that take the raw argument text typed after a command and pass the
 * request to InterferenceManagerDialog, RuleEditorPanel or the localized error helpers. Many
 * handlers ignore the argument. Those that take a name, a level or a file usually clean it with
 * Unquote first. Many job, analysis, result and markup commands call the dialog only when
 * LicenseHelper.CheckLicense returns true, and otherwise do nothing. The set A and set B handlers
 * match one for one and differ only in the SetEnum value they pass.
 */
using System;

namespace Bentley.ClashDetection
{
    public sealed partial class KeyinCommands
    {
        #region helper methods
        /// <summary>
        /// Trim strips only leading and trailing spaces, tabs and double quotes, so characters
        /// inside are kept: `  "Level 1" ` becomes `Level 1`. Calling Trim on a null string throws
        /// NullReferenceException, so callers that may receive null replace it with String.Empty
        /// before calling this.
        /// </summary>
        private static string Unquote(string @in)
        {
            return @in.Trim(new char[] { ' ', '\t', '\"' });
        }

        /// <summary>
        /// Builds the body as "prefix: details" from the localized usage prefix. If the prefix
        /// resolves to P, the body reads "P: CLASHDETECTION RULES SELECTSET &lt;NameOfRuleSet&gt;".
        /// The text is shown under the localized argument-error title, with false as the final
        /// flag.
        /// </summary>
        private static void ShowArgumentError(string useageDetails)
        {
            string title = Utility.GetLocalizedString("Message_KeyinArgumentError");
            string message = Utility.GetLocalizedString("Message_KeyinUseagePrefix");
            message = string.Format("{0}: {1}", message, useageDetails);

            Utility.ShowLocalizedErrorMessage(title, message, false);
        }

        /// <summary>
        /// Uses the localized processing-error title and shows the details text as given.
        /// RulesSelectSet passes null here when a rule set cannot be selected.
        /// </summary>
        private static void ShowError(string details)
        {
            Utility.ShowLocalizedErrorMessage(Utility.GetLocalizedString("Message_KeyinProcessingError"), details, false);
        }

        /// <summary>
        /// Interactive processing runs only when the dialog is already open. Otherwise the user
        /// sees the invalid-arguments message with the process usage text, and nothing is
        /// processed.
        /// </summary>
        private static void ProcessInteractive()
        {
            if (InterferenceManagerDialog.IsOpen())
                InterferenceManagerDialog.Process();
            else
                Utility.ShowErrorMessage("Message_InvalidArguments", "Message_ProcessUsage", false);
        }
        #endregion

        #region control commands
        /// <summary>
        /// The argument is ignored. Open and AutoOpen differ only in the flag they pass: false
        /// here, true in AutoOpen.
        /// </summary>
        public static void Open(string unparsed)
        {
            InterferenceManagerDialog.OpenDialog(false);
        }

        public static void AutoOpen(string unparsed)
        {
            InterferenceManagerDialog.OpenDialog(true);
        }

        /// <summary>
        /// The argument is ignored. Close passes false and CloseNoPrompt passes true to the same
        /// CloseDialog call.
        /// </summary>
        public static void Close(string unparsed)
        {
            InterferenceManagerDialog.CloseDialog(false);
        }

        public static void CloseNoPrompt(string unparsed)
        {
            InterferenceManagerDialog.CloseDialog(true);
        }

        /// <summary>
        /// The argument is ignored. Opening or closing is decided inside ToggleDialog.
        /// </summary>
        public static void Toggle(string e)
        {
            InterferenceManagerDialog.ToggleDialog();
        }
        #endregion

        #region criteria - set A
        /// <summary>
        /// Except for ClearSetA, each set A handler unquotes its argument and passes it to the
        /// dialog with SetEnum.A. Unquote throws on a null argument, so these handlers expect some
        /// text.
        /// </summary>
        public static void ClearSetA(string e)
        {
            InterferenceManagerDialog.ClearSet(SetEnum.A);
        }

        public static void AddLevelA(string unparsed)
        {
            InterferenceManagerDialog.AddLevel(SetEnum.A, KeyinCommands.Unquote(unparsed));
        }

        public static void RemoveLevelA(string unparsed)
        {
            InterferenceManagerDialog.RemoveLevel(SetEnum.A, KeyinCommands.Unquote(unparsed));
        }

        public static void AddReferenceA(string unparsed)
        {
            InterferenceManagerDialog.AddReference(SetEnum.A, KeyinCommands.Unquote(unparsed));
        }

        public static void RemoveReferenceA(string unparsed)
        {
            InterferenceManagerDialog.RemoveReference(SetEnum.A, KeyinCommands.Unquote(unparsed));
        }

        public static void AddNamedGroupA(string unparsed)
        {
            InterferenceManagerDialog.AddNamedGroup(SetEnum.A, KeyinCommands.Unquote(unparsed));
        }

        public static void RemoveNamedGroupA(string unparsed)
        {
            InterferenceManagerDialog.RemoveNamedGroup(SetEnum.A, KeyinCommands.Unquote(unparsed));
        }
        #endregion

        #region criteria - set B
        /// <summary>
        /// Mirror of the set A region; the only difference is SetEnum.B.
        /// </summary>
        public static void ClearSetB(string e)
        {
            InterferenceManagerDialog.ClearSet(SetEnum.B);
        }

        public static void AddLevelB(string unparsed)
        {
            InterferenceManagerDialog.AddLevel(SetEnum.B, KeyinCommands.Unquote(unparsed));
        }

        public static void RemoveLevelB(string unparsed)
        {
            InterferenceManagerDialog.RemoveLevel(SetEnum.B, KeyinCommands.Unquote(unparsed));
        }

        public static void AddReferenceB(string unparsed)
        {
            InterferenceManagerDialog.AddReference(SetEnum.B, KeyinCommands.Unquote(unparsed));
        }

        public static void RemoveReferenceB(string unparsed)
        {
            InterferenceManagerDialog.RemoveReference(SetEnum.B, KeyinCommands.Unquote(unparsed));
        }

        public static void AddNamedGroupB(string unparsed)
        {
            InterferenceManagerDialog.AddNamedGroup(SetEnum.B, KeyinCommands.Unquote(unparsed));
        }

        public static void RemoveNamedGroupB(string unparsed)
        {
            InterferenceManagerDialog.RemoveNamedGroup(SetEnum.B, KeyinCommands.Unquote(unparsed));
        }
        #endregion

        #region criteria - visualization
        /// <summary>
        /// Visualization is a single switch with no set parameter; both handlers ignore their
        /// argument.
        /// </summary>
        public static void VisualizationOn(string unparsed)
        {
            InterferenceManagerDialog.SetVisualization(true);
        }

        public static void VisualizationOff(string unparsed)
        {
            InterferenceManagerDialog.SetVisualization(false);
        }
        #endregion

        #region criteria - self check
        /// <summary>
        /// Self check is switched separately for each set, with one on and one off handler per set.
        /// </summary>
        public static void SelfCheckOnA(string unparsed)
        {
            InterferenceManagerDialog.SetSelfCheck(SetEnum.A, true);
        }

        public static void SelfCheckOffA(string unparsed)
        {
            InterferenceManagerDialog.SetSelfCheck(SetEnum.A, false);
        }

        public static void SelfCheckOnB(string unparsed)
        {
            InterferenceManagerDialog.SetSelfCheck(SetEnum.B, true);
        }

        public static void SelfCheckOffB(string unparsed)
        {
            InterferenceManagerDialog.SetSelfCheck(SetEnum.B, false);
        }
        #endregion

        #region criteria - clearance
        /// <summary>
        /// The raw argument goes to SetClearance without unquoting, and SetClearance does the
        /// parsing.
        /// </summary>
        public static void SetClearanceA(string unparsed)
        {
            SetClearance(SetEnum.A, unparsed);
        }

        public static void SetClearanceB(string unparsed)
        {
            SetClearance(SetEnum.B, unparsed);
        }
        #endregion

        #region jobs
        /// <summary>
        /// Among the job commands, SaveActiveJob is the only one that does not check the license
        /// first.
        /// </summary>
        public static void NewJob(string unparsed)
        {
            if (LicenseHelper.CheckLicense())
            {
                InterferenceManagerDialog.NewJob();
            }
        }

        public static void SaveActiveJob(string unparsed)
        {
            InterferenceManagerDialog.SaveActiveJob();
        }

        public static void UpdateActiveJob(string unparsed)
        {
            if (LicenseHelper.CheckLicense())
            {
                InterferenceManagerDialog.UpdateActiveJobFromLibrary();
            }
        }

        public static void DeleteActiveJob(string unparsed)
        {
            if (LicenseHelper.CheckLicense())
            {
                InterferenceManagerDialog.DeleteActiveJob();
            }
        }

        public static void DuplicateActiveJob(string unparsed)
        {
            if (LicenseHelper.CheckLicense())
            {
                InterferenceManagerDialog.DuplicateActiveJob();
            }
        }

        /// <summary>
        /// The job name is unquoted, so `"Job 2"` activates `Job 2`; the license check runs before
        /// Unquote.
        /// </summary>
        public static void ActivateJob(string unparsed)
        {
            if (LicenseHelper.CheckLicense())
            {
                InterferenceManagerDialog.SetActiveJob(KeyinCommands.Unquote(unparsed));
            }
        }

        public static void RenameActiveJob(string unparsed)
        {
            if (LicenseHelper.CheckLicense())
            {
                InterferenceManagerDialog.RenameActiveJob(KeyinCommands.Unquote(unparsed));
            }
        }
        #endregion

        #region analysis
        /// <summary>
        /// A null or empty argument selects interactive processing. Any other text goes to batch
        /// processing after unquoting. A whitespace-only argument such as " " is not empty, so it
        /// takes the batch path and reaches ProcessBatch as an empty string.
        /// </summary>
        public static void Process(string unparsed)
        {
            if (LicenseHelper.CheckLicense())
            {
                if (null != unparsed && !unparsed.Equals(string.Empty))
                {
                    InterferenceManagerDialog.ProcessBatch(KeyinCommands.Unquote(unparsed));
                }
                else
                {
                    ProcessInteractive();
                }
            }
        }
        #endregion

        #region rules
        /// <summary>
        /// Kept only as a forwarder; the argument is passed on unchanged.
        /// </summary>
        [Obsolete]
        public static void Rules(string unparsed)
        {
            RulesSelectSet(unparsed);
        }

        public static void RulesSelectSet(string unparsed)
        {
            const string useageDetails = "CLASHDETECTION RULES SELECTSET <NameOfRuleSet>";
            // Null is turned into an empty string first, because Unquote would throw on null.
            string unquoted = KeyinCommands.Unquote(unparsed ?? String.Empty);
            // RemoveEmptyEntries means runs of spaces or tabs never produce empty tokens. Empty or
            // whitespace-only input therefore yields zero tokens and leads to the usage error.
            string[] split = unquoted.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (split.Length < 1)
            {
                ShowArgumentError(useageDetails);
                return;
            }

            // Only the first token is used, so `"My Rules"` unquotes to `My Rules` and then
            // selects `My`.
            String ruleSetName = split[0];

            RuleEditorPanel panel = RuleEditorPanel.Instance;
            // Reports a generic processing error with no details when no panel instance exists or
            // the panel rejects the name.
            if ((null == panel) || (!panel.SelectRuleSet(ruleSetName)))
                ShowError(null);
        }

        /// <summary>
        /// The argument is ignored; the call goes to the argument-free RuleSetApplyToSets.
        /// </summary>
        [Obsolete]
        public static void RulesApplyToSets(string unparsed)
        {
            RuleSetApplyToSets();
        }

        public static void RuleSetApplyToSets()
        {
            RuleEditorPanel panel = RuleEditorPanel.Instance;
            // Unlike RulesSelectSet, a missing panel here returns silently with no error message.
            if (null == panel)
                return;

            panel.ApplyRuleSetToSets();
        }
        #endregion

        #region other settings
        /// <summary>
        /// These settings switches ignore their argument and pass a fixed true or false to the
        /// dialog. None of them checks the license.
        /// </summary>
        public static void SupressTouchingOn(string unparsed)
        {
            InterferenceManagerDialog.SetSupressTouching(true);
        }

        public static void SupressTouchingOff(string unparsed)
        {
            InterferenceManagerDialog.SetSupressTouching(false);
        }

        public static void SetShowElementAOn(string unparsed)
        {
            InterferenceManagerDialog.SetShowElementA(true);
        }

        public static void SetShowElementAOff(string unparsed)
        {
            InterferenceManagerDialog.SetShowElementA(false);
        }

        public static void SetShowElementBOn(string unparsed)
        {
            InterferenceManagerDialog.SetShowElementB(true);
        }

        public static void SetShowElementBOff(string unparsed)
        {
            InterferenceManagerDialog.SetShowElementB(false);
        }

        public static void ToggleOthers(string unparsed)
        {
            InterferenceManagerDialog.ToggleOthers();
        }
        #endregion

        #region results and markup
        /// <summary>
        /// Creating markup and filling the selection set both require a license.
        /// </summary>
        public static void CreateMarkup(string unparsed)
        {
            if (LicenseHelper.CheckLicense())
            {
                InterferenceManagerDialog.CreateMarkup();
            }
        }

        public static void AddResultsToSelectionSet(string unparsed)
        {
            if (LicenseHelper.CheckLicense())
            {
                InterferenceManagerDialog.AddResultsToSelectionSet();
            }
        }

        /// <summary>
        /// The animation switches need no license, but the clash navigation below does.
        /// </summary>
        public static void AnimateTransitionsOn(string unparsed)
        {
            InterferenceManagerDialog.SetAnimateTransitions(true);
        }

        public static void AnimateTransitionsOff(string unparsed)
        {
            InterferenceManagerDialog.SetAnimateTransitions(false);
        }

        public static void MoveToNextClash(string unparsed)
        {
            if (LicenseHelper.CheckLicense())
            {
                InterferenceManagerDialog.MoveToNextClash();
            }
        }

        public static void MoveToPreviousClash(string unparsed)
        {
            if (LicenseHelper.CheckLicense())
            {
                InterferenceManagerDialog.MoveToPreviousClash();
            }
        }

        public static void RemoveAllResults(string unparsed)
        {
            if (LicenseHelper.CheckLicense())
            {
                InterferenceManagerDialog.RemoveAllResults();
            }
        }

        /// <summary>
        /// Both diff commands unquote their argument, so a null argument throws in Unquote.
        /// </summary>
        public static void GenerateDiff(string unparsed)
        {
            InterferenceManagerDialog.GenerateDiff(KeyinCommands.Unquote(unparsed));
        }

        public static void GenerateDiffWithStatus(string unparsed)
        {
            InterferenceManagerDialog.GenerateDiffWithStatus(Unquote(unparsed));
        }

        /// <summary>
        /// The import and export commands pass the raw argument with no unquoting. Any quotes or
        /// surrounding spaces around a path reach the dialog exactly as typed, and null is passed
        /// through unchanged.
        /// </summary>
        public static void ImportReportFromXml(string unparsed)
        {
            InterferenceManagerDialog.ImportReportFromXml(unparsed);
        }

        public static void ExportReportToXml(string unparsed)
        {
            InterferenceManagerDialog.ExportReportToXml(unparsed);
        }

        public static void ImportRuleSet(string unparsed)
        {
            InterferenceManagerDialog.ImportRuleSet(unparsed);
        }

        public static void ExportRuleSet(string unparsed)
        {
            InterferenceManagerDialog.ExportRuleSet(unparsed);
        }

        /// <summary>
        /// The argument is ignored.
        /// </summary>
        public static void SanityCheckResults(string e)
        {
            InterferenceManagerDialog.SanityCheckResults();
        }

        /// <summary>
        /// The group name is unquoted only after the license check succeeds.
        /// </summary>
        public static void AddResultsToNamedGroup(string unparsed)
        {
            if (LicenseHelper.CheckLicense())
            {
                InterferenceManagerDialog.AddResultsToNamedGroup(KeyinCommands.Unquote(unparsed));
            }
        }
        #endregion

        #region element clearance
        public static void ElementClearanceOn(string e)
        {
            InterferenceManagerDialog.SetUseElementClearance(true);
        }

        public static void ElementClearanceOff(string e)
        {
            InterferenceManagerDialog.SetUseElementClearance(false);
        }

        /// <summary>
        /// Null is replaced with an empty string before unquoting, so input of null, "", "   " or
        /// `""` all end up empty and hit the missing-details error.
        /// </summary>
        public static void ElementClearanceProperty(string unparsed)
        {
            unparsed = KeyinCommands.Unquote(unparsed ?? String.Empty);

            if (String.IsNullOrEmpty(unparsed))
            {
                Utility.ShowErrorMessage("Message_InvalidArguments", "Message_MissingPropertyDetails", false);
                return;
            }

            InterferenceManagerDialog.SetElementClearanceProperty(unparsed);
        }
        #endregion

        #region discovery settings
        /// <summary>
        /// The limit starts at 0 and is filled through the ref parameter. SetDiscoveryLimit runs
        /// only when ValidateDiscoveryLimit returns true, so invalid text leaves the current limit
        /// unchanged.
        /// </summary>
        public static void DiscoveryLimit(string unparsed)
        {
            uint limit = 0;
            if (InterferenceManagerDialog.ValidateDiscoveryLimit(ref limit, unparsed))
                InterferenceManagerDialog.SetDiscoveryLimit(limit);
        }

        /// <summary>
        /// Uses the same validator as DiscoveryLimit but stores the result through
        /// SetPointDiscoveryLimit.
        /// </summary>
        public static void PointDiscoveryLimit(string unparsed)
        {
            uint limit = 0;
            if (InterferenceManagerDialog.ValidateDiscoveryLimit(ref limit, unparsed))
                InterferenceManagerDialog.SetPointDiscoveryLimit(limit);
        }
        #endregion

        public static void ExportResultsToExcel(string unparsed)
        {
            // A null or empty argument leaves the file name null. Otherwise it is unquoted, so "
            // " reaches the dialog as an empty string rather than null.
            string fileName = null;

            if (!string.IsNullOrEmpty(unparsed))
            {
                fileName = KeyinCommands.Unquote(unparsed);
            }

            InterferenceManagerDialog.ExportResultsToExcel(fileName);
        }

        public static void ExportResultsToGps(string unparsed)
        {
            // Follows the same null-or-unquoted rule as ExportResultsToExcel.
            string fileName = null;

            if (!string.IsNullOrEmpty(unparsed))
            {
                fileName = KeyinCommands.Unquote(unparsed);
            }

            InterferenceManagerDialog.ExportResultsToGps(fileName);
        }

        #region selection and groups
        public static void SelectAllResults(string unparsed)
        {
            InterferenceManagerDialog.SelectAllResults();
        }

        public static void SelectChildResults(string unparsed)
        {
            // A missing argument sends null as the group name. Otherwise the unquoted text is
            // sent, and this guard avoids calling Unquote on null.
            string groupName = null;

            if (!string.IsNullOrEmpty(unparsed))
            {
                groupName = KeyinCommands.Unquote(unparsed);
            }

            InterferenceManagerDialog.SelectChildResults(groupName);
        }

        /// <summary>
        /// The group-creation commands ignore their argument. The grouping source is chosen by
        /// which dialog method is called, not by the key-in text.
        /// </summary>
        public static void CreateGroupFromSelection(string unparsed)
        {
            InterferenceManagerDialog.CreateGroupFromSelection();
        }

        public static void CreateEmptyGroup(string unparsed)
        {
            InterferenceManagerDialog.CreateEmptyGroup();
        }

        public static void CreateGroupFromClashesOnA(string unparsed)
        {
            InterferenceManagerDialog.CreateGroupFromClashesOnA();
        }

        public static void CreateGroupFromClashesOnB(string unparsed)
        {
            InterferenceManagerDialog.CreateGroupFromClashesOnB();
        }

        public static void CreateGroupFromClashesOnAB(string unparsed)
        {
            InterferenceManagerDialog.CreateGroupFromClashesOnAB();
        }

        public static void ActivateChildGroup(string unparsed)
        {
            // Follows the same rule as SelectChildResults: null when the argument is empty,
            // otherwise the unquoted name.
            string groupName = null;

            if (!string.IsNullOrEmpty(unparsed))
            {
                groupName = KeyinCommands.Unquote(unparsed);
            }

            InterferenceManagerDialog.ActivateChildGroup(groupName);
        }

        /// <summary>
        /// The argument is ignored.
        /// </summary>
        public static void ActivateParentGroup(string unparsed)
        {
            InterferenceManagerDialog.ActivateParentGroup();
        }

        public static void AddSelectionToGroup(string unparsed)
        {
            // Follows the same optional-name rule. A null group name is passed on when no argument
            // is given.
            string groupName = null;

            if (!string.IsNullOrEmpty(unparsed))
            {
                groupName = KeyinCommands.Unquote(unparsed);
            }

            InterferenceManagerDialog.AddSelectionToGroup(groupName);
        }

        public static void RenameActiveGroup(string unparsed)
        {
            // The new name follows the optional-name rule, so an empty argument passes null to
            // RenameActiveGroup.
            string groupName = null;

            if (!string.IsNullOrEmpty(unparsed))
            {
                groupName = KeyinCommands.Unquote(unparsed);
            }

            InterferenceManagerDialog.RenameActiveGroup(groupName);
        }

        /// <summary>
        /// The argument is ignored.
        /// </summary>
        public static void DeleteActiveGroup(string unparsed)
        {
            InterferenceManagerDialog.DeleteActiveGroup();
        }
        #endregion

        #region administrative
        /// <summary>
        /// The argument is ignored, and no license check is made.
        /// </summary>
        public static void DumpActiveJob(string unparsed)
        {
            InterferenceManagerDialog.DumpActiveJob();
        }
        #endregion
    }
}
