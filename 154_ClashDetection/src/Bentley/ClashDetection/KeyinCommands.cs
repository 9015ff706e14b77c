using System;
using System.Windows.Forms;

using Bentley.MicroStation;


namespace Bentley.ClashDetection
{
	/// <summary>
	/// Public Class to handle the Clash Detection key-in commands
	/// </summary>
	public sealed partial class KeyinCommands
    {
        #region private helpers

        /// <summary>
        /// Strips spaces, tabs and double quotes from both ends only, so a quoted name keeps its
        /// inner spaces. A null argument throws here, so callers that may get null check first.
        /// </summary>
        private static string Unquote(string @in)
        {
            return @in.Trim(' ', '\t', '\"');
        }

        /// <summary>
        /// Shows the localized argument-error title with the usage text as details, e.g. "Usage:
        /// CLASHDETECTION RULES SELECTSET &lt;NameOfRuleSet&gt;".
        /// </summary>
        private static void ShowArgumentError(string useageDetails)
        {
            string issue = Utility.GetLocalizedString("Message_KeyinArgumentError");
            string prefix = Utility.GetLocalizedString("Message_KeyinUseagePrefix");
            string details = String.Format("{0}: {1}", prefix, useageDetails);

            Utility.ShowLocalizedErrorMessage(issue, details, false);
        }

        private static void ShowError(string details)
        {
            Utility.ShowLocalizedErrorMessage(Utility.GetLocalizedString("Message_KeyinProcessingError"), details, false);
        }


        /// <summary>
        /// Running the detection without arguments needs the dialog open, since it works on the
        /// dialog's current settings; otherwise only an error is shown.
        /// </summary>
        private static void ProcessInteractive()
        {
            if (InterferenceManagerDialog.IsOpen())
            {
                InterferenceManagerDialog.Process();
            }
            else
            {
                Utility.ShowErrorMessage("Message_InvalidArguments", "Message_ProcessUsage", false);
            }
        }


        #endregion private helpers

        #region Open Dialog commands


		///<summary>
		/// CLASHDETECTION OPEN
		///</summary>
		///<notes>
		/// Opens the Clash Detection dialog.
		///</notes>
		public static void Open(string unparsed)
		{
            // The flag chooses a normal dialog here; AUTOOPEN passes true to open it as a utility
            // window.
            InterferenceManagerDialog.OpenDialog(false);
        }
        

		///<summary>
		/// CLASHDETECTION AUTOOPEN
		///</summary>
		///<notes>
		/// Opens the Clash Detection dialog as a utility window.
		///</notes>
		public static void AutoOpen(string unparsed)
		{
            InterferenceManagerDialog.OpenDialog(true);
        }

		///<summary>
		/// CLASHDETECTION CLOSE
		///</summary>
		///<notes>
		/// Closes the Clash Detection dialog.
		///</notes>
		public static void Close(string unparsed)
		{
            // False lets the dialog prompt the user before closing; CLOSENOPROMPT passes true to
            // skip the prompt.
            InterferenceManagerDialog.CloseDialog(false);
        }

		///<summary>
		/// CLASHDETECTION CLOSENOPROMPT
		///</summary>
		///<notes>
		/// Closes the Clash Detection dialog, never prompting the user.
		///</notes>
		public static void CloseNoPrompt(string unparsed)
		{
            InterferenceManagerDialog.CloseDialog(true);
        }

		///<summary>
		/// CLASHDETECTION TOGGLE
		///</summary>
		///<notes>
		/// Toggles the Clash Detection dialog.
		///</notes>
		public static void Toggle(string unparsed)
		{
			InterferenceManagerDialog.ToggleDialog();
		}


        #endregion Open Dialog commands

        #region Visualization commands

		///<summary>
		/// Turns on visualization.
		///</summary>
		public static void VisualizationOn(string unparsed)
		{
			InterferenceManagerDialog.SetVisualization(true);
		}

		///<summary>
		/// Turns off visualization.
		///</summary>
		public static void VisualizationOff(string unparsed)
		{
			InterferenceManagerDialog.SetVisualization(false);
		}

        #endregion Visualization commands

        #region Set A commands

		///<summary>
		/// CLASHDETECTION CLEARSETA
		///</summary>
		///<notes>
		/// Clears elements from the list of elements added to Set A.
		///</notes>
		public static void ClearSetA(string unparsed)
		{
			InterferenceManagerDialog.ClearSet(SetEnum.A);
		}

		///<summary>
		/// CLASHDETECTION ADDLEVELA &lt;"LevelName"&gt;
		///</summary>
		///<param name="LevelName">Level to add to those in Set A.</param>
		///<notes>
		/// Adds a level to Set A.
		///</notes>
		public static void AddLevelA(string unparsed)
		{
            // Set A and Set B commands differ only in the SetEnum passed, so a change to one
            // should be made to both.
            InterferenceManagerDialog.AddLevel(SetEnum.A, Unquote(unparsed));
		}

		///<summary>
		/// CLASHDETECTION REMOVELEVELA &lt;"LevelName"&gt;
		///</summary>
		///<param name="LevelName">Level to remove from those in Set A.</param>
		///<notes>
		/// Removes a level from Set A.
		///</notes>
		public static void RemoveLevelA(string unparsed)
		{
            InterferenceManagerDialog.RemoveLevel(SetEnum.A, Unquote(unparsed));
        }

		///<summary>
		/// CLASHDETECTION ADDREFERENCEA &lt;"ReferenceName"&gt;
		///</summary>
		///<param name="ReferenceName">References to add to those in Set A.</param>
		///<notes>
		/// Adds a reference to Set A.
		///</notes>
		public static void AddReferenceA(string unparsed)
		{
			InterferenceManagerDialog.AddReference(SetEnum.A, Unquote(unparsed));
		}

		///<summary>
		/// CLASHDETECTION REMOVEREFERENCEA &lt;"ReferenceName"&gt;
		///</summary>
		///<param name="ReferenceName">Reference to remove from those in Set A.</param>
		///<notes>
		/// Removes a reference from Set A.
		///</notes>
		public static void RemoveReferenceA(string unparsed)
		{
			InterferenceManagerDialog.RemoveReference(SetEnum.A, Unquote(unparsed));
		}

		///<summary>
		/// CLASHDETECTION ADDNAMEDGROUPA &lt;"NamedGroupName"&gt;
		///</summary>
		///<param name="NamedGroupID">Name of named group to add to those in Set A.</param>
		///<notes>
		/// Adds a named group to Set A.
		///</notes>
		public static void AddNamedGroupA(string unparsed)
		{
            InterferenceManagerDialog.AddNamedGroup(SetEnum.A, Unquote(unparsed));
		}

		///<summary>
		/// CLASHDETECTION REMOVENAMEDGROUPA &lt;"NamedGroupName"&gt;
		///</summary>
		///<param name="NamedGroupID">Name of named group to remove from those in Set A.</param>
		///<notes>
		/// Removes a named group from Set A.
		///</notes>
		public static void RemoveNamedGroupA(string unparsed)
		{
            InterferenceManagerDialog.RemoveNamedGroup(SetEnum.A, Unquote(unparsed));
        }

		///<summary>
		/// CLASHDETECTION SELFCHECK ON A
		///</summary>
		///<notes>
		/// Explicitly turns on self-check for Set A.
		///</notes>
		public static void SelfCheckOnA(string unparsed)
		{
			InterferenceManagerDialog.SetSelfCheck(SetEnum.A, true);
		}

		///<summary>
		/// CLASHDETECTION SELFCHECK OFF A
		///</summary>
		///<notes>
		/// Explicitly turns off self-check for Set A.
		///</notes>
		public static void SelfCheckOffA(string unparsed)
		{
			InterferenceManagerDialog.SetSelfCheck(SetEnum.A, false);
		}

		///<summary>
		/// CLASHDETECTION SETCLEARANCEA &lt;distance in design units&gt;
		///</summary>
		///<param name="distance in design units">Distance to use in interference detection for Set A.</param>
		///<notes>
		/// Sets the clearance for Set A.
		///</notes>
		public static void SetClearanceA(string unparsed)
		{
            // Parsing of the distance is shared with Set B through SetClearance.
            SetClearance(SetEnum.A, unparsed);
		}

        #endregion Set A commands

        #region Set B commands

		///<summary>
		/// CLASHDETECTION CLEARSETB
		///</summary>
		///<notes>
		/// Clears elements from the list of elements added to Set B.
		///</notes>
		public static void ClearSetB(string unparsed)
		{
			InterferenceManagerDialog.ClearSet(SetEnum.B);
		}

		///<summary>
		/// CLASHDETECTION ADDLEVELB &lt;"LevelName"&gt;
		///</summary>
		///<param name="LevelName">Level to add to those in Set B.</param>
		///<notes>
		/// Adds a level to Set B.
		///</notes>
		public static void AddLevelB(string unparsed)
		{
			InterferenceManagerDialog.AddLevel(SetEnum.B, Unquote(unparsed));
		}

		///<summary>
		/// CLASHDETECTION REMOVELEVELB &lt;"LevelName"&gt;
		///</summary>
		///<param name="LevelName">Level to remove from those in Set B.</param>
		///<notes>
		/// Removes a level from Set B.
		///</notes>
		public static void RemoveLevelB(string unparsed)
		{
			InterferenceManagerDialog.RemoveLevel(SetEnum.B, Unquote(unparsed));
		}

		///<summary>
		/// CLASHDETECTION ADDREFERENCEB &lt;"ReferenceName"&gt;
		///</summary>
		///<param name="ReferenceName">References to add to those in Set B.</param>
		///<notes>
		/// Adds a reference to Set B.
		///</notes>
		public static void AddReferenceB(string unparsed)
		{
			InterferenceManagerDialog.AddReference(SetEnum.B, Unquote(unparsed));
		}

		///<summary>
		/// CLASHDETECTION REMOVEREFERENCEB &lt;"ReferenceName"&gt;
		///</summary>
		///<param name="ReferenceName">Reference to remove from those in Set B.</param>
		///<notes>
		/// Removes a reference from Set B.
		///</notes>
		public static void RemoveReferenceB(string unparsed)
		{
			InterferenceManagerDialog.RemoveReference(SetEnum.B, Unquote(unparsed));
		}

		///<summary>
		/// CLASHDETECTION ADDNAMEDGROUPB &lt;"NamedGroupName"&gt;
		///</summary>
		///<param name="NamedGroupID">Name of named group to add to those in Set B.</param>
		///<notes>
		/// Adds a named group to Set B.
		///</notes>
		public static void AddNamedGroupB(string unparsed)
		{
			InterferenceManagerDialog.AddNamedGroup(SetEnum.B, Unquote(unparsed));
		}

		///<summary>
		/// CLASHDETECTION REMOVENAMEDGROUPB &lt;"NamedGroupName"&gt;
		///</summary>
		///<param name="NamedGroupID">Name of named group to remove from those in Set B.</param>
		///<notes>
		/// Removes a named group from Set B.
		///</notes>
		public static void RemoveNamedGroupB(string unparsed)
		{
			InterferenceManagerDialog.RemoveNamedGroup(SetEnum.B, Unquote(unparsed));
		}

		///<summary>
		/// CLASHDETECTION SELFCHECK ON B
		///</summary>
		///<notes>
		/// Explicitly turns on self-check for Set B.
		///</notes>
		public static void SelfCheckOnB(string unparsed)
		{
			InterferenceManagerDialog.SetSelfCheck(SetEnum.B, true);
		}

		///<summary>
		/// CLASHDETECTION SELFCHECK OFF B
		///</summary>
		///<notes>
		/// Explicitly turns off self-check for Set B.
		///</notes>
		public static void SelfCheckOffB(string unparsed)
		{
			InterferenceManagerDialog.SetSelfCheck(SetEnum.B, false);
		}

		///<summary>
		/// CLASHDETECTION SETCLEARANCEB &lt;distance in design units&gt;
		///</summary>
		///<param name="distance in design units">Distance to use in interference detection for Set B.</param>
		///<notes>
		/// Sets the clearance for Set B.
		///</notes>
		public static void SetClearanceB(string unparsed)
		{
            SetClearance(SetEnum.B, unparsed);
		}


        #endregion Set B commands

        #region Job commands

		///<summary>
		/// CLASHDETECTION NEWJOB
		///</summary>
		///<notes>
		/// Creates a new clash job.  The user will be prompted to confirm that any current changes are not important.
		///</notes>
		public static void NewJob(string unparsed)
		{
            // Job and result commands that change or walk the job run only when the license check
            // passes; a failed check does nothing here.
            if (LicenseHelper.CheckLicense())
            {
                InterferenceManagerDialog.NewJob();
            }
		}

		///<summary>
		/// CLASHDETECTION SAVEACTIVEJOB
		///</summary>
		///<notes>
		/// Save the current job to a file.  If the file association is new, the user will be prompted for a filename.
		///</notes>
		public static void SaveActiveJob(string unparsed)
		{
			InterferenceManagerDialog.SaveActiveJob();
		}

		///<summary>
		/// CLASHDETECTION UPDATEACTIVEJOB
		///</summary>
		///<notes>
		/// Update a clash job from the library using the current job's stored name and description.
		///</notes>
		public static void UpdateActiveJob(string unparsed)
		{
			if (LicenseHelper.CheckLicense()) {
                InterferenceManagerDialog.UpdateActiveJobFromLibrary();
            }
		}

		///<summary>
		/// CLASHDETECTION DELETEACTIVEJOB
		///</summary>
		///<notes>
		/// Deletes the current job from the library.
		///</notes>
		public static void DeleteActiveJob(string unparsed)
		{
			if (LicenseHelper.CheckLicense())
            {
				InterferenceManagerDialog.DeleteActiveJob();
			}
		}

		///<summary>
		/// CLASHDETECTION DUPLICATEACTIVEJOB
		///</summary>
		///<notes>
		/// Copies the current job to the library under a new name.
		///</notes>
		public static void DuplicateActiveJob(string unparsed)
		{
			if (LicenseHelper.CheckLicense())
            {
				InterferenceManagerDialog.DuplicateActiveJob();
			}
		}

		///<summary>
		/// CLASHDETECTION ACTIVATEJOB &lt;"JobName"&gt;
		///</summary>
		///<param name="JobName">Name of job to open.</param>
		///<notes>
		/// Opens the specified clash job.  A job must have been previously saved with the specified name.  Note that you must load the job before any display rule sets.
		///</notes>
		public static void ActivateJob(string unparsed)
		{
			if (LicenseHelper.CheckLicense()) {
                InterferenceManagerDialog.SetActiveJob(Unquote(unparsed));
            }
        }


		///<summary>
		/// CLASHDETECTION RENAMEACTIVEJOB &lt;"JobName"&gt;
		///</summary>
		///<param name="JobName">Name for job.</param>
		///<notes>
		/// Renames the current clash job.  This only changes the name and description within the library.  To persist it in a file, use the SAVEACTIVEJOB command.
		///</notes>
		public static void RenameActiveJob(string unparsed)
		{
			if (LicenseHelper.CheckLicense())
            {
				InterferenceManagerDialog.RenameActiveJob(Unquote(unparsed));
			}
		}

        #endregion

        #region Process commands 

		///<summary>
		/// CLASHDETECTION PROCESS
		///</summary>
		///<param name="unparsed"></param>
		///<notes>
		/// Type 1: Runs interference detection with current settings. 
		/// Example: CLASHDETECTION PROCESS
		/// Type 2: Runs batch interference detection.
		/// Example: CLASHDETECTION PROCESS "Coordination Model.dgn"
		/// Example: CLASHDETECTION PROCESS "Model A.dgn" "Model B.dgn"
		///</notes>
		public static void Process(string unparsed)
		{
			if (LicenseHelper.CheckLicense()) {
                // Only a null or empty argument gives the interactive run; any other text, even
                // whitespace, goes to the batch run after unquoting.
                if ((null == unparsed) || (string.Empty == unparsed)) {
                    ProcessInteractive();
                } else {
                    // Unquote trims only the outer quotes, so two quoted file names reach the
                    // batch run as one string with the inner quotes intact.
                    ProcessBatch(Unquote(unparsed));
                }
            }
        }

        #endregion Process commands

        #region Rule Set Commands


		///<summary>
		/// CLASHDETECTION RULES SELECTSET &lt;NameOfRuleSet&gt;
		///</summary>
		///<param name="unparsed">Name of the rule set.</param>
		///<notes>
		/// Select a rule set in the Rule Editor
		///</notes>
		public static void RulesSelectSet(string unparsed)
		{
            const string useage = "CLASHDETECTION RULES SELECTSET <NameOfRuleSet>";
            // Outer quotes are trimmed before splitting, and only the first word is used, so a
            // rule set name with spaces is cut at the first space.
            string unquoted = Unquote(unparsed ?? String.Empty);
            string[] parts = unquoted.Split(new char[] {' ', '\t'}, StringSplitOptions.RemoveEmptyEntries);

            // there are certain arguments required for the process to make sense
            if (1 > parts.Length)
            {
                ShowArgumentError(useage);
                return;
            }

            // now that the parameters are satisfied, extract the arguments
            string active = parts[0];

            // open the rules panel
            RuleEditorPanel editor = RuleEditorPanel.Instance;
            // The rule editor instance can be null; that case and a failed selection both end in
            // the generic processing error.
            if (null != editor) {
                if (editor.SelectRuleSet(active)) {
                    return;
                }
            }

            ShowError(null);
		}

		///<summary>
		/// CLASHDETECTION SUPRESSTOUCHINGON
		///</summary>
		///<notes>
		/// Report no results from a detection pass if only touching elements are detected.
		///</notes>
		public static void SupressTouchingOn(string unparsed)
		{
            InterferenceManagerDialog.SetSupressTouching(true);
        }

		///<summary>
		/// CLASHDETECTION SUPRESSTOUCHINGOFF
		///</summary>
		///<notes>
		/// Report results from a detection pass on touching elements.
		///</notes>
		public static void SupressTouchingOff(string unparsed)
		{
            InterferenceManagerDialog.SetSupressTouching(false);
        }


		///<summary>
		/// CLASHDETECTION SETSHOWELEMENTAON
		///</summary>
		///<notes>
		/// Display ElementA in unhidden reports.
		///</notes>
		public static void SetShowElementAOn(string unparsed)
		{
            InterferenceManagerDialog.SetShowElementA(true);
        }

		///<summary>
		/// CLASHDETECTION SETSHOWELEMENTAOFF
		///</summary>
		///<notes>
		/// Do not display ElementA in unhidden reports.
		///</notes>
		public static void SetShowElementAOff(string unparsed)
		{
            InterferenceManagerDialog.SetShowElementA(false);
        }

		///<summary>
		/// CLASHDETECTION SETSHOWELEMENTBON
		///</summary>
		///<notes>
		/// Display ElementB in unhidden reports.
		///</notes>
		public static void SetShowElementBOn(string unparsed)
		{
            InterferenceManagerDialog.SetShowElementB(true);
        }

		///<summary>
		/// CLASHDETECTION SETSHOWELEMENTBOFF
		///</summary>
		///<notes>
		/// Do not display ElementB in unhidden reports.
		///</notes>
		public static void SetShowElementBOff(string unparsed)
		{
            InterferenceManagerDialog.SetShowElementB(false);
        }

		///<summary>
		/// CLASHDETECTION TOGGLEOTHERS
		///</summary>
		///<notes>
		/// Display all elements with the same rule, or only the highlighted element.
		///</notes>
		public static void ToggleOthers(string unparsed)
		{
            InterferenceManagerDialog.ToggleOthers();
        }

		///<summary>
		/// CLASHDETECTION CREATEMARKUP
		///</summary>
		///<notes>
		/// Generates a markup set that contains all results that are currently greenFilled.
		///</notes>
		public static void CreateMarkup(string unparsed)
		{
            if (LicenseHelper.CheckLicense())
            {
                InterferenceManagerDialog.CreateMarkup();
            }
        }

		///<summary>
		/// CLASHDETECTION ADDRESULTSTOSELECTIONSET
		///</summary>
		///<notes>
		/// Adds untransitioned elements to the selection set.
		///</notes>
		public static void AddResultsToSelectionSet(string unparsed)
		{
            if (LicenseHelper.CheckLicense()) {
                InterferenceManagerDialog.AddResultsToSelectionSet();
            }
        }

		///<summary>
		/// CLASHDETECTION ANIMATIONON
		///</summary>
		///<notes>
		/// Causes the resuts to be animated on activation.
		///</notes>
		public static void AnimateTransitionsOn(string unparsed)
		{
			InterferenceManagerDialog.SetAnimateTransitions(true);
        }

		///<summary>
		/// CLASHDETECTION ANIMATIONOFF
		///</summary>
		///<notes>
		/// Causes the results to be activated immediately.
		///</notes>
		public static void AnimateTransitionsOff(string unparsed)
		{
			InterferenceManagerDialog.SetAnimateTransitions(false);
        }

		///<summary>
		/// CLASHDETECTION MOVETONEXTCLASH
		///</summary>
		///<notes>
		/// Move to the next result and activate.
		///</notes>
		public static void MoveToNextClash(string unparsed)
		{
            if (LicenseHelper.CheckLicense()) {
                InterferenceManagerDialog.MoveToNextClash();
            }
        }

		///<summary>
		/// CLASHDETECTION MOVETOPREVIOUSCLASH
		///</summary>
		///<notes>
		/// Move to the previous result and activates.
		///</notes>
		public static void MoveToPreviousClash(string unparsed)
		{
            if (LicenseHelper.CheckLicense()) {
                InterferenceManagerDialog.MoveToPreviousClash();
            }
        }

		///<summary>
		/// CLASHDETECTION REMOVEALLRESULTS
		///</summary>
		///<notes>
		/// Clears all results from the current job.
		///</notes>
		public static void RemoveAllResults(string unparsed)
		{
            if (LicenseHelper.CheckLicense()) {
                InterferenceManagerDialog.RemoveAllResults();
            }
        }

		///<summary>
		/// CLASHDETECTION GENERATEDIFF &lt;"DiffFileSpecification"&gt;
		///</summary>
		///<param name="DiffFileSpecification">Output file containing results of the newest (B) vs. the previous (A) iteration.</param>
		///<notes>
		/// Generates a DIFF file containing result elements from the Set B newer iteration that are not present in Set A's previous iteration.
		///</notes>
		public static void GenerateDiff(string unparsed)
		{
			InterferenceManagerDialog.GenerateDiff(Unquote(unparsed));
        }

		///<summary>
		/// CLASHDETECTION GENERATEDIFFWITHSTATUS &lt;"DiffFileSpecification" &lt;StatusFileSpecification&gt;&gt;
		///</summary>
		///<param name="DiffFileSpecification">Output file containing results of the newest (B) vs. the previous (A) iteration.</param>
		///<param name="StatusFileSpecification">Each of the generated clashes will have a default status of New stored in the file.</param>
		///<notes>
		/// Generates a DIFF file containing result elements from the Set B newer iteration that are not present in Set A's previous iteration and with status of New.
		///</notes>
		public static void GenerateDiffWithStatus(string unparsed)
		{
			InterferenceManagerDialog.GenerateDiffWithStatus(Unquote(unparsed));
        }

		///<summary>
		/// CLASHDETECTION IMPORTREPORTFROMXML
		///</summary>
		///<notes>
		/// Imports report from XML file to the MicroStation reporting windows.
		///</notes>
		public static void ImportReportFromXml(string unparsed)
		{
			// The argument is passed through without unquoting, unlike the file name commands
			// above.
			InterferenceManagerDialog.ImportReportFromXml(unparsed);
        }

		///<summary>
		/// CLASHDETECTION ExportReportToXml
		///</summary>
		///<notes>
		/// Exports report to a single XML file.
		///</notes>
		public static void ExportReportToXml(string unparsed)
		{
			InterferenceManagerDialog.ExportReportToXml(unparsed);
        }

		///<summary>
		/// CLASHDETECTION IMPORTRULESET
		///</summary>
		///<notes>
		/// Import rule set from file and assign to current active job.
		///</notes>
		public static void ImportRuleSet(string unparsed)
		{
			InterferenceManagerDialog.ImportRuleSet(unparsed);
        }

		///<summary>
		/// CLASHDETECTION EXPORTRULESET
		///</summary>
		///<notes>
		/// Export rule set from the current active job.
		///</notes>
		public static void ExportRuleSet(string unparsed)
		{
			InterferenceManagerDialog.ExportRuleSet(unparsed);
        }

		///<summary>
		/// CLASHDETECTION SANITYCHECKRESULTS
		///</summary>
		///<notes>
		/// Removes elements from current job results if the elements they refer to cannot be found.
		///</notes>
		public static void SanityCheckResults(string unparsed)
		{
			InterferenceManagerDialog.SanityCheckResults();
        }

		///<summary>
		/// CLASHDETECTION ADDRESULTSTONAMEDGROUP &lt;"NamedGroupName"&gt;
		///</summary>
		///<param name="NamedGroupName">Named Group name to add the clashed elements found.</param>
		///<notes>
		/// Adds all clashing elements found in the Clash Detection results to the specified named group.
		///</notes>
		public static void AddResultsToNamedGroup(string unparsed)
		{
			if (LicenseHelper.CheckLicense()) {
				InterferenceManagerDialog.AddResultsToNamedGroup(Unquote(unparsed));
			}
        }

		///<summary>
		/// CLASHDETECTION ELEMENTCLEARANCEON
		///</summary>
		///<notes>
		/// Turns on the use of element based clearance.
		///</notes>
		public static void ElementClearanceOn(string unparsed)
		{
            InterferenceManagerDialog.SetUseElementClearance(true);
        }

		///<summary>
		/// CLASHDETECTION ELEMENTCLEARANCEOFF
		///</summary>
		///<notes>
		/// Turns off the use of element based clearance.
		///</notes>
		public static void ElementClearanceOff(string unparsed)
		{
            InterferenceManagerDialog.SetUseElementClearance(false);
        }

		///<summary>
		/// CLASHDETECTION ELEMENTCLEARANCEPROPERTY &lt;propertyid&gt;
		///</summary>
		///<notes>
		/// Sets the property for element based clearance.
		///</notes>
		public static void ElementClearanceProperty(string unparsed)
		{
            unparsed = Unquote(unparsed ?? String.Empty);
            // Checked after unquoting, so an argument of only quotes or whitespace counts as
            // missing.
            if (String.IsNullOrEmpty(unparsed))
            {
                Utility.ShowErrorMessage("Message_InvalidArguments", "Message_MissingPropertyDetails", false);
            }
            else
            {
                InterferenceManagerDialog.SetElementClearanceProperty(unparsed);
            }
        }

		///<summary>
		/// CLASHDETECTION DISCOVERYLIMIT &lt;#&gt;
		///</summary>
		///<notes>
		/// Sets the discovery limit for clash detection.
		///</notes>
		public static void DiscoveryLimit(string unparsed)
        {
            // ValidateDiscoveryLimit fills the limit through ref; the limit is applied only when
            // validation succeeds.
            uint limit = 0;

            if (InterferenceManagerDialog.ValidateDiscoveryLimit(ref limit, unparsed))
            {
                InterferenceManagerDialog.SetDiscoveryLimit(limit);
            }
        }

		///<summary>
		/// CLASHDETECTION EXPORTRESULTSTOEXCEL [filename]
		///</summary>
		///<notes>
		/// Writes the results to a spreadsheet if the filename is provided, otherwise a dialog is displayed to set options before exporting.
		///</notes>
		public static void ExportResultsToExcel(string unparsed)
		{
            // Null is kept as null so the export shows its options dialog; only a given argument
            // is unquoted and used as the file name.
            string filename = null;
            if (null != unparsed) {
                filename = Unquote(unparsed);
            }
            InterferenceManagerDialog.ExportResultsToExcel(filename);
		}

		///<summary>
		/// CLASHDETECTION EXPORTRESULTSTOGPS [filename]
		///</summary>
		///<notes>
		/// Writes the results to a comma separated if the filename is provided, otherwise a dialog is displayed to set options before exporting.
		///</notes>
		public static void ExportResultsToGps(string unparsed)
		{
            string filename = null;
            if (null != unparsed) {
                filename = Unquote(unparsed);
            }
            InterferenceManagerDialog.ExportResultsToGps(filename);
		}

		///<summary>
		/// CLASHDETECTION SELECTALLRESULTS
		///</summary>
		///<notes>
		/// Selects the entire result tree of the active job.
		///</notes>
		public static void SelectAllResults(string unparsed)
		{
            InterferenceManagerDialog.SelectAllResults();
		}

		///<summary>
		/// CLASHDETECTION SELECTCHILDRESULTS &lt;#&gt;
		///</summary>
		///<notes>
		/// Selects the child results of the active result. If # is specified, an index is used to identify the active child result.
		///</notes>
		public static void SelectChildResults(string unparsed)
		{
            // A null index leaves the choice of child to SelectChildResults; otherwise the
            // unquoted text is passed on as given.
            string index = null;
            if (null != unparsed) {
                index = Unquote(unparsed);
            }
            InterferenceManagerDialog.SelectChildResults(index);
		}

		///<summary>
		/// CLASHDETECTION CREATEGROUPFROMSELECTION
		///</summary>
		///<notes>
		/// Create a group from the currently selected items in the result tree.
		///</notes>
		public static void CreateGroupFromSelection(string unparsed)
		{
            InterferenceManagerDialog.CreateGroupFromSelection();
		}

		///<summary>
		/// CLASHDETECTION CREATEEMPTYGROUP
		///</summary>
		///<notes>
		/// Creates a group with no elements.
		///</notes>
		public static void CreateEmptyGroup(string unparsed)
		{
            InterferenceManagerDialog.CreateEmptyGroup();
		}


		///<summary>
		/// CLASHDETECTION CREATEGROUPFROMCLASHESONA
		///</summary>
		///<notes>
		/// Create a group from the elements found in Set A.
		///</notes>
		public static void CreateGroupFromClashesOnA(string unparsed)
		{
            InterferenceManagerDialog.CreateGroupFromClashesOnA();
		}


		///<summary>
		/// CLASHDETECTION CREATEGROUPFROMCLASHESONB
		///</summary>
		///<notes>
		/// Create a group from the elements found in Set B.
		///</notes>
		public static void CreateGroupFromClashesOnB(string unparsed)
		{
            InterferenceManagerDialog.CreateGroupFromClashesOnB();
		}


		///<summary>
		/// CLASHDETECTION CREATEGROUPFROMCLASHESON_A_AND_B
		///</summary>
		///<notes>
		/// Create a group from the elements found in both Set A and Set B.
		///</notes>
		public static void CreateGroupFromClashesOnAB(string unparsed)
		{
            InterferenceManagerDialog.CreateGroupFromClashesOnAB();
		}


		///<summary>
		/// CLASHDETECTION ACTIVATECHILDGROUP &lt;#&gt;
		///</summary>
		///<notes>
		/// Activates the child group of the current group. If # is specified, the indexed child will be activated.
		///</notes>
		public static void ActivateChildGroup(string unparsed)
		{
            string index = null;
            if (null != unparsed) {
                index = Unquote(unparsed);
            }

            InterferenceManagerDialog.ActivateChildGroup(index);
		}

		///<summary>
		/// CLASHDETECTION ACTIVATEPARENTGROUP
		///</summary>
		///<notes>
		/// Activates the parent group of the current group.
		///</notes>
		public static void ActivateParentGroup(string unparsed)
		{
            InterferenceManagerDialog.ActivateParentGroup();
		}


		///<summary>
		/// CLASHDETECTION ADDSELECTIONTOGROUP
		///</summary>
		///<notes>
		/// Adds the currently selected items to the current group.
		///</notes>
		public static void AddSelectionToGroup(string unparsed)
		{
            string index = null;
            if (null != unparsed) {
                index = Unquote(unparsed);
            }
            InterferenceManagerDialog.AddSelectionToGroup(index);
		}

		///<summary>
		/// CLASHDETECTION RENAMEACTIVEGROUP &lt;"name"&gt;
		///</summary>
		///<notes>
		/// Allows the currently selected group or result to be renamed. 
		///</notes>
		public static void RenameActiveGroup(string unparsed)
		{
            string name = null;
            if (null != unparsed) {
                name = Unquote(unparsed);
            }
            InterferenceManagerDialog.RenameActiveGroup(name);
		}

		///<summary>
		/// CLASHDETECTION DELETEACTIVEGROUP
		///</summary>
		///<notes>
		/// Deletes the currently selected group or result. 
		///</notes>
		public static void DeleteActiveGroup(string unparsed)
		{
            InterferenceManagerDialog.DeleteActiveGroup();
		}


		///<summary>
		/// CLASHDETECTION DUMPACTIVEJOB
		///</summary>
		///<notes>
		/// Write out the details of the current job to in the console.
		///</notes>
		public static void DumpActiveJob(string unparsed)
		{
            InterferenceManagerDialog.DumpActiveJob();
        }

        #endregion
    }
}
