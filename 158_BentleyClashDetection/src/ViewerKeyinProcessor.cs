using System;
using System.Collections.Generic;
using Bentley.MicroStation;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// This class handles the processing of the keyins as a result of user interaction
    /// with the UI (i.e. the user clicking on some button/checkbox/whatever in the
    /// clash detection results UI).
    /// </summary>
    /// <remarks>
    /// The processing of selection order, and keyins that are entered manually by the
    /// user, is not within the scope of this class.
    /// </remarks>
    public class ViewerKeyinProcessor
    {
        /// <summary>
        /// The viewer state whose settings and operations this class drives and whose change events
        /// it journals.
        /// </summary>
        private ViewerState                 m_viewerState;
        private ResultsContentControl       m_resultsControl;
        /// <summary>
        /// Raised only while one of the Set* methods pushes a value into the viewer state, so that
        /// the OnChanged handlers skip journalling a keyin that has already been received.
        /// </summary>
        private bool                        m_suspendUpdates;

        /// <summary>
        /// ViewerKeyinProcessor Constructor.
        /// </summary>
        internal ViewerKeyinProcessor(ViewerState state, ResultsContentControl resultsControl)
        {
            m_viewerState       = state;
            m_resultsControl    = resultsControl;

            // Handlers are attached once, at construction, and stay attached for the life of the
            // processor.
            SetupState();
        }

        /// <summary>
        /// Performs setup of the ViewerState object, which includes attaching to its events.
        /// </summary>
        private void SetupState()
        {
            // Settings raise OnChanged and are guarded by m_suspendUpdates. Operations raise
            // OnDone and always journal. Only the operations attached here are journalled by this
            // class.
            m_viewerState.ShowElementA.OnChanged            += new ViewerSettingChangedEventHandler(ShowElementA_OnChanged);
            m_viewerState.ShowElementB.OnChanged            += new ViewerSettingChangedEventHandler(ShowElementB_OnChanged);
            m_viewerState.AnimateTransitions.OnChanged      += new ViewerSettingChangedEventHandler(AnimateTransitions_OnChanged);
            m_viewerState.CreateMarkup.OnDone               += new ViewerOperationEventHandler<ViewerOperationArgs>(CreateMarkup_OnDone);
            m_viewerState.AddToSelectionSet.OnDone          += new ViewerOperationEventHandler<ViewerOperationArgs>(AddToSelectionSet_OnDone);
            m_viewerState.AddToNamedGroup.OnDone            += new ViewerOperationEventHandler<AddToNamedGroupOperationArgs>(AddToNamedGroup_OnDone);
            m_viewerState.RemoveAllResults.OnDone           += new ViewerOperationEventHandler<ViewerOperationArgs>(RemoveAllResults_OnDone);
            m_viewerState.MoveToPreviousClash.OnDone        += new ViewerOperationEventHandler<ViewerOperationArgs>(MoveToPreviousClash_OnDone);
            m_viewerState.MoveToNextClash.OnDone            += new ViewerOperationEventHandler<ViewerOperationArgs>(MoveToNextClash_OnDone);
            m_viewerState.ExportResultsToExcel.OnDone       += new ViewerOperationEventHandler<ExportOperationArgs>(ExportResultsToExcel_OnDone);
            m_viewerState.ExportResultsToGps.OnDone         += new ViewerOperationEventHandler<ExportOperationArgs>(ExportResultsToGps_OnDone);
            m_viewerState.SelectAllResults.OnDone           += new ViewerOperationEventHandler<ViewerOperationArgs>(SelectAllResults_OnDone);
            m_viewerState.GroupSelection.OnDone             += new ViewerOperationEventHandler<CreateGroupOperationArgs>(GroupSelection_OnDone);
            m_viewerState.ToggleOthers.OnDone               += new ViewerOperationEventHandler<ViewerOperationArgs>(ToggleOthers_OnDone);
        }

        /// <summary>
        /// Append ON or OFF to the end of an existing keyin string.
        /// </summary>
        private string appendOnOrOff(string keyin, bool value)
        {
            // For example "CLASHDETECTION CLASHRESULT SHOWA" with true becomes "CLASHDETECTION
            // CLASHRESULT SHOWA ON".
            if (value)
                return keyin + " ON";
            else
                return keyin + " OFF";
        }

        private void MoveToNextClash_OnDone(IViewerOperation<ViewerOperationArgs> operation, ViewerOperationArgs args)
        {
            string keyin = "CLASHDETECTION CLASHRESULT NEXT";

            Utility.JournalKeyin(keyin);
        }

        private void MoveToPreviousClash_OnDone(IViewerOperation<ViewerOperationArgs> operation, ViewerOperationArgs args)
        {
            string keyin = "CLASHDETECTION CLASHRESULT PREVIOUS";

            Utility.JournalKeyin(keyin);
        }

        private void RemoveAllResults_OnDone(IViewerOperation<ViewerOperationArgs> operation, ViewerOperationArgs args)
        {
            string keyin = "CLASHDETECTION CLASHRESULT CLEAR";

            Utility.JournalKeyin(keyin);
        }

        private void AddToNamedGroup_OnDone(IViewerOperation<AddToNamedGroupOperationArgs> operation, AddToNamedGroupOperationArgs args)
        {
            string keyin = "CLASHDETECTION CLASHRESULT NAMEDGROUP";

            // With no arguments there is no group name to append, so nothing is journalled.
            if (null == args)
                return; // nop

            // The group name follows a single space, for example "CLASHDETECTION CLASHRESULT
            // NAMEDGROUP Pipes".
            keyin += " " + args.GroupName;

            Utility.JournalKeyin(keyin);
        }

        private void AddToSelectionSet_OnDone(IViewerOperation<ViewerOperationArgs> operation, ViewerOperationArgs args)
        {
            string keyin = "CLASHDETECTION CLASHRESULT ADDTOSELECTIONSET";

            Utility.JournalKeyin(keyin);
        }

        private void CreateMarkup_OnDone(IViewerOperation<ViewerOperationArgs> operation, ViewerOperationArgs args)
        {
            string keyin = "CLASHDETECTION CLASHRESULT MARKUP";

            Utility.JournalKeyin(keyin);
        }

        private void ExportResultsToGps_OnDone(IViewerOperation<ExportOperationArgs> operation, ExportOperationArgs args)
        {
            string keyin = "CLASHDETECTION CLASHRESULT EXPORT GPS";

            Utility.JournalKeyin(keyin);
        }

        private void ExportResultsToExcel_OnDone(IViewerOperation<ExportOperationArgs> operation, ExportOperationArgs args)
        {
            string keyin = "CLASHDETECTION CLASHRESULT EXPORT EXCEL";

            Utility.JournalKeyin(keyin);
        }

        private void GroupSelection_OnDone(IViewerOperation<CreateGroupOperationArgs> operation, CreateGroupOperationArgs args)
        {
            string keyin = "CLASHDETECTION CLASHRESULT GROUP CREATE FROMSELECTION";

            Utility.JournalKeyin(keyin);
        }

        private void SelectAllResults_OnDone(IViewerOperation<ViewerOperationArgs> operation, ViewerOperationArgs args)
        {
            string keyin = "CLASHDETECTION CLASHRESULT SELECT ALL";

            Utility.JournalKeyin(keyin);
        }

        private void ShowElementA_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
        {
            // A change made through SetShowElementA arrives here too. Journalling it again would
            // record the keyin a second time.
            if (m_suspendUpdates)
                return; // Prevent infinite loop

            string keyin    = "CLASHDETECTION CLASHRESULT SHOWA";
            // The setting value is unboxed as a bool. A value of any other type throws
            // InvalidCastException.
            keyin           = appendOnOrOff(keyin, (bool) args.Value);

            Utility.JournalKeyin(keyin);
        }

        private void ShowElementB_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
        {
            // A change made through SetShowElementB arrives here too, so it is not journalled
            // again.
            if (m_suspendUpdates)
                return; // Prevent infinite loop

            string keyin    = "CLASHDETECTION CLASHRESULT SHOWB";
            keyin           = appendOnOrOff(keyin, (bool) args.Value);

            Utility.JournalKeyin(keyin);
        }

        private void AnimateTransitions_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
        {
            // A change made through SetAnimateTransitions arrives here too, so it is not
            // journalled again.
            if (m_suspendUpdates)
                return; // Prevent infinite loop

            string keyin    = "CLASHDETECTION VISUALIZATION ANIMATETRANSITIONS";
            keyin           = appendOnOrOff(keyin, (bool) args.Value);

            Utility.JournalKeyin(keyin);
        }
            

        private void ToggleOthers_OnDone(IViewerOperation<ViewerOperationArgs> operation, ViewerOperationArgs args)
        {
            string keyin    = "CLASHDETECTION CLASHRESULT TOGGLEOTHERS";

            Utility.JournalKeyin(keyin);
        }




        /// <summary>
        /// This method is used to prevent the journalling of keyins when the
        /// effective keyin has been received from somewhere else (e.g. the
        /// from the undials).
        /// </summary>
        /// <remarks>
        /// This is necessary because there are some places where journalling
        /// happens in the UI, but then the same keyin gets back called via the
        /// processing of the manual keyins for the command submission.  
        /// Currently the only example of this path is when the "OK" button 
        /// is pressed on the clash detection viewer - it triggers a keyin for
        /// changing the animate transitions setting (and also the processing
        /// this keyin).
        /// </remarks>
        public void SetShowElementA(bool value)
        {
            // A disabled setting is ignored silently, unlike the operations below, which show an
            // error.
            if (!m_viewerState.ShowElementA.Enabled)
                return;

            // The flag is raised only around SetValue, so that changes made from the UI still
            // journal.
            m_suspendUpdates = true;
            m_viewerState.ShowElementA.SetValue(value);
            m_suspendUpdates = false;
        }

        /// <summary>
        /// This method is used to prevent the journalling of keyins when the
        /// effective keyin has been received from somewhere else (e.g. the
        /// from the undials).
        /// </summary>
        /// <remarks>
        /// This is necessary because there are some places where journalling
        /// happens in the UI, but then the same keyin gets back called via the
        /// processing of the manual keyins for the command submission.  
        /// Currently the only example of this path is when the "OK" button 
        /// is pressed on the clash detection viewer - it triggers a keyin for
        /// changing the animate transitions setting (and also the processing
        /// this keyin).
        /// </remarks>
        public void SetShowElementB(bool value)
        {
            if (!m_viewerState.ShowElementB.Enabled)
                return;

            // Same suppression as SetShowElementA, around the B setting.
            m_suspendUpdates = true;
            m_viewerState.ShowElementB.SetValue(value);
            m_suspendUpdates = false;
        }

        /// <summary>
        /// This method is used to prevent the journalling of keyins when the
        /// effective keyin has been received from somewhere else (e.g. the
        /// from the undials).
        /// </summary>
        /// <remarks>
        /// This is necessary because there are some places where journalling
        /// happens in the UI, but then the same keyin gets back called via the
        /// processing of the manual keyins for the command submission.  
        /// Currently the only example of this path is when the "OK" button 
        /// is pressed on the clash detection viewer - it triggers a keyin for
        /// changing the animate transitions setting (and also the processing
        /// this keyin).
        /// </remarks>
        public void SetAnimateTransitions(bool value)
        {
            if (!m_viewerState.AnimateTransitions.Enabled)
                return;

            // Same suppression as SetShowElementA, around the animate transitions setting.
            m_suspendUpdates = true;
            m_viewerState.AnimateTransitions.SetValue(value);
            m_suspendUpdates = false;
        }

        public void CreateMarkup()
        {
            // A disabled operation shows an error and does nothing. Every operation method below
            // follows this pattern.
            if (!m_viewerState.CreateMarkup.Enabled)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            m_viewerState.CreateMarkup.Do(new ViewerOperationArgs());
        }

        public void AddToSelectionSet()
        {
            if (!m_viewerState.AddToSelectionSet.Enabled)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            m_viewerState.AddToSelectionSet.Do(new ViewerOperationArgs());
        }

        public void AddToNamedGroup(string namedGroup)
        {
            if (!m_viewerState.AddToNamedGroup.Enabled)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            // The named group is passed through unchanged. AddToNamedGroup_OnDone appends it to
            // the journalled keyin.
            m_viewerState.AddToNamedGroup.Do(new AddToNamedGroupOperationArgs(namedGroup));
        }

        public void RemoveAllResults()
        {
            if (!m_viewerState.RemoveAllResults.Enabled)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            m_viewerState.RemoveAllResults.Do(new ViewerOperationArgs());
        }

        public void MoveToPreviousClash()
        {
            if (!m_viewerState.MoveToPreviousClash.Enabled)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            m_viewerState.MoveToPreviousClash.Do(new ViewerOperationArgs());
        }

        public void MoveToNextClash()
        {
            if (!m_viewerState.MoveToNextClash.Enabled)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            m_viewerState.MoveToNextClash.Do(new ViewerOperationArgs());
        }

        public void ExportResultsToExcel(string pathname)
        {
            if (!m_viewerState.ExportResultsToExcel.Enabled)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            // The pathname is passed through unchanged to the export operation.
            m_viewerState.ExportResultsToExcel.Do(new ExportOperationArgs(pathname));
        }

        public void ExportResultsToGps(string pathname)
        {
            if (!m_viewerState.ExportResultsToGps.Enabled)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            m_viewerState.ExportResultsToGps.Do(new ExportOperationArgs(pathname));
        }

        public void SelectAllResults()
        {
            if (!m_viewerState.SelectAllResults.Enabled)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            m_viewerState.SelectAllResults.Do(new ViewerOperationArgs());
        }

        public void CreateGroupFromSelection()
        {
            if (!m_viewerState.GroupSelection.Enabled)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            m_viewerState.GroupSelection.Do(new CreateGroupOperationArgs());
        }

        public void CreateEmptyGroup()
        {
            if (!m_viewerState.GroupEmpty.Enabled)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            m_viewerState.GroupEmpty.Do(new CreateGroupOperationArgs());
        }

        public void CreateGroupFromClashesOnA()
        {
            if (!m_viewerState.GroupByElementA.Enabled)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            m_viewerState.GroupByElementA.Do(new CreateGroupOperationArgs());
        }

        public void CreateGroupFromClashesOnB()
        {
            if (!m_viewerState.GroupByElementB.Enabled)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            m_viewerState.GroupByElementB.Do(new CreateGroupOperationArgs());
        }

        public void CreateGroupFromClashesOnAB()
        {
            if (!m_viewerState.GroupByElementAB.Enabled)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            m_viewerState.GroupByElementAB.Do(new CreateGroupOperationArgs());
        }

        /// <summary>
        /// The names form a comma-separated list taken from the children of the active group. For
        /// example "Group1, Clash7" selects child group Group1 and child result Clash7. Each name
        /// is trimmed, and empty entries are dropped. The first name that matches nothing aborts
        /// the whole call with an error, and nothing is selected.
        /// </summary>
        public void SelectChildResults(string resultNames)
        {
            // Without an active group there are no children to search.
            InterferenceResultGroup activeGroup = m_viewerState.ActiveGroup;
            if (null == activeGroup)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            List<InterferenceResultGroup> resultGroupsToSelect  = new List<InterferenceResultGroup>();
            List<InterferenceResult>      resultsToSelect       = new List<InterferenceResult>();

            // Get all the groups & results that are child objects of the current active group.
            ReadOnlyInterferenceResultGroupCollection allGroups = activeGroup.GetChildGroups();
            // Both collections are read once, before the names are processed, and are searched for
            // every name.
            ReadOnlyInterferenceResultCollection      allResults = activeGroup.GetChildResults();

            // Find all the target result groups in the above list, and make a list of them.
            string[] nameArray = resultNames.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (string str in nameArray)
            {
                string name = str.Trim();

                // Groups are searched before results, so a name used by both a group and a result
                // selects the group.
                bool foundMatch = false;
                foreach (InterferenceResultGroup group in allGroups)
                {
                    string groupName = group.GetName();

                    // The comparison is exact and case-sensitive. Only the first group with the
                    // name is taken.
                    if (groupName == name)
                    {
                        resultGroupsToSelect.Add(group);
                        foundMatch = true;
                        break; // Out of the interior "foreach" statement
                    }
                }

                // Unmatched means that "name" might be an interference result.
                if (!foundMatch)
                {
                    foreach(InterferenceResult result in allResults)
                    {
                        string resultName = result.GetName();
                
                        // Only the first result with the name is taken.
                        if (resultName == name)
                        {
                            resultsToSelect.Add(result);
                            foundMatch = true;
                            break; // Out of the interior "foreach" statement
                        }
                    }
                
                    // A name that matches neither a group nor a result stops processing here,
                    // before any selection reaches the UI.
                    if (!foundMatch)
                    {
                        Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                        return;
                    }
                }
            }

            // Tell the UI to select those results
            if (!m_resultsControl.SelectResults(resultGroupsToSelect, resultsToSelect))
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
        }
    
        public void ActivateChildGroup(string childGroupName)
        {
            if (!m_viewerState.ActivateChildGroup.Enabled)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            // The enabled check alone does not guarantee an active group, so it is checked
            // separately.
            InterferenceResultGroup activeGroup = m_viewerState.ActiveGroup;
            if (null == activeGroup)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            // Find the indicated child group and use that as the argument during the "operation".
            InterferenceResultGroup targetChildGroup = null;
            // The name is trimmed and then compared exactly. The first child group with that name
            // is used.
            string name = childGroupName.Trim();

            ReadOnlyInterferenceResultGroupCollection allGroups = activeGroup.GetChildGroups();
            foreach(InterferenceResultGroup group in allGroups)
            {
                string groupName = group.GetName();
                if (groupName == name)
                {
                    targetChildGroup = group;
                    break; // Out of the "foreach" statement
                }
            }

            // An unknown child name shows an error rather than running the operation with no
            // target.
            if (null == targetChildGroup)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            m_viewerState.ActivateChildGroup.Do(new ActivateChildGroupOperationArgs(targetChildGroup));
        }

        public void ActivateParentGroup()
        {
            if (!m_viewerState.ActivateParentGroup.Enabled)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            m_viewerState.ActivateParentGroup.Do(new ViewerOperationArgs());
        }

        public void AddSelectionToGroup(string pathToTargetGroup)
        {
            if (!m_viewerState.AddSelectionToGroup.Enabled)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            // The path is passed through as given. It is not resolved or validated here.
            m_viewerState.AddSelectionToGroup.Do(new AddSelectionToGroupOperationArgs(pathToTargetGroup));
        }

        public void ToggleOthers()
        {
            if (!m_viewerState.ToggleOthers.Enabled)
            {
                Utility.ShowErrorMessage("Message_KeyinProcessingError", null);
                return;
            }

            m_viewerState.ToggleOthers.Do(new ViewerOperationArgs());
        }

    }
}
