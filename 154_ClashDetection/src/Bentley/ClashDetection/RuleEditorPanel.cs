/*
 * Hosts one shared rule-editor control that shows the active job's rule set next to the configured
 * template rule sets. Create builds the panel once and hands back the same panel until disposal
 * clears the static reference. Initialize reloads the control from the parent dialog's active job
 * and the template paths, detaching the change handler while it does so. Rule edits made in the
 * control are passed on to the active job handle as a rule set change. The activate and select
 * methods lower m_recordKeyins while they drive the control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.Rules;
using Bentley.Rules.UI;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Panel hosting the rule editor for the active job.
    /// </summary>
    public sealed class RuleEditorPanel : Panel
    {
        /// <summary>
        /// Create fills this and InternalDispose clears it, so the first Create after disposal
        /// builds a new panel for the dialog it is given.
        /// </summary>
        private static RuleEditorPanel s_ruleEditorPanel;

        internal RuleEditorControl m_ruleEditorControl;
        private InterferenceManagerDialog m_parentDialog;
        /// <summary>
        /// Starts true and is set false only while ActivateAllRules, ActivateRule and SelectRuleSet
        /// call into the control.
        /// </summary>
        private bool m_recordKeyins;
        /// <summary>
        /// Kept in a field so Initialize can detach and reattach the same delegate instance.
        /// </summary>
        private EventHandler<RuleOrRuleSetChangedEventArgs> m_ruleOrRuleSetChangedEventHandler;

        private RuleEditorPanel(InterferenceManagerDialog parentDialog)
        {
            m_parentDialog = parentDialog;
            m_recordKeyins = true;  // default is to record keyins

            m_ruleEditorControl = new RuleEditorControl();
            m_ruleEditorControl.ValidationType = typeof(InterferenceRuleSubject);

            m_ruleOrRuleSetChangedEventHandler = new EventHandler<RuleOrRuleSetChangedEventArgs>(JobRuleOrRuleSetChanged);
            m_ruleEditorControl.RuleOrRuleSetChanged += m_ruleOrRuleSetChangedEventHandler;

            // Layout is suspended while these properties are set, so the control lays itself out
            // once at ResumeLayout.
            m_ruleEditorControl.SuspendLayout();
            // One config flag governs rule set display, rule set editing and advanced rule
            // editing; creating rules from templates stays enabled either way.
            m_ruleEditorControl.ShowRuleSets = ConfigHelper.EnableAdvancedRuleEditor;
            m_ruleEditorControl.RuleSetEditingEnabled = ConfigHelper.EnableAdvancedRuleEditor;
            m_ruleEditorControl.RuleCreationAndAdvancedEditingEnabled = ConfigHelper.EnableAdvancedRuleEditor;
            m_ruleEditorControl.NewRuleFromTemplatesEnabled = true;
            m_ruleEditorControl.Dock = DockStyle.Fill;
            m_ruleEditorControl.TemplatePickerWindowTitle = Utility.GetLocalizedString("Title_RuleTemplatePickerWindow");
            m_ruleEditorControl.DeleteRuleWarningText = Utility.GetLocalizedString("Message_DeleteRuleWarning");
            m_ruleEditorControl.AutoSize = true;
            m_ruleEditorControl.ResumeLayout();

            Controls.Add(m_ruleEditorControl);
        }

        private void InternalDispose()
        {
            s_ruleEditorPanel = null;
        }

        internal static RuleEditorPanel Create(InterferenceManagerDialog parentDialog)
        {
            // Only the first call uses parentDialog; later calls return the existing panel even
            // when given a different dialog.
            if (null == s_ruleEditorPanel)
            {
                s_ruleEditorPanel = new RuleEditorPanel(parentDialog);
            }

            return s_ruleEditorPanel;
        }

        public static RuleEditorPanel Instance { get { return s_ruleEditorPanel; } }

        private void AddRuleSetToListControl(RuleSetHandle ruleSet)
        {
            try
            {
                m_ruleEditorControl.AddRuleSet(ruleSet.EcfRuleSet);
            }
            catch (Exception e)
            {
                Utility.ShowLocalizedErrorMessage(Utility.GetLocalizedString("Message_CouldNotSetupRuleSet"), e.Message, false);
            }
        }

        private void AddRuleSetToTemplateControl(RuleSetHandle ruleSet)
        {
            // Errors are shown as a localized message and swallowed, so one failing template does
            // not stop Initialize from adding the rest.
            try
            {
                m_ruleEditorControl.AddRuleSetAsTemplate(ruleSet.EcfRuleSet);
            }
            catch (Exception e)
            {
                Utility.ShowLocalizedErrorMessage(Utility.GetLocalizedString("Message_CouldNotSetupRuleSet"), e.Message, false);
            }
        }

        internal void Initialize()
        {
            // Detached so that change events raised by Clear and the additions below are not
            // handled and passed on to the job handle.
            m_ruleEditorControl.RuleOrRuleSetChanged -= m_ruleOrRuleSetChangedEventHandler;

            m_ruleEditorControl.Clear();

            // With no active job or no rule set, the control holds no job rule set but still
            // receives the templates.
            InterferenceJob job = m_parentDialog.GetActiveJob();

            if (null != job)
            {
                RuleSetHandle ruleSetHandle = job.GetRuleSet();

                if (null != ruleSetHandle)
                {
                    ECRuleSet ruleSet = ruleSetHandle.EcfRuleSet;
                    m_ruleEditorControl.AddRuleSet(ruleSet);
                }
            }

            m_ruleEditorControl.RemoveAllTemplateRuleSets();

            // Templates are rebuilt from ConfigHelper.RuleTemplatePaths on every call, and each
            // one goes through Clone before it is added.
            System.Collections.Generic.List<RuleSetHandle> templateRuleSets = RuleHelper.CreateTemplateRuleSets(ConfigHelper.RuleTemplatePaths, typeof(InterferenceRuleSubject));

            if (null != templateRuleSets)
            {
                foreach (RuleSetHandle ruleSet in templateRuleSets)
                    AddRuleSetToTemplateControl(ruleSet.Clone());
            }

            // The default rule set is added as one more template, after the configured ones.
            RuleSetHandle defaultRuleSet = RuleHelper.CreateDefaultRuleSet(ConfigHelper.RuleTemplatePaths, typeof(InterferenceRuleSubject));

            if (null != defaultRuleSet)
            {
                AddRuleSetToTemplateControl(defaultRuleSet.Clone());
            }

            // Reattached last, so only edits made after the reload reach the job handle.
            m_ruleEditorControl.RuleOrRuleSetChanged += m_ruleOrRuleSetChangedEventHandler;
        }

        internal void ActivateAllRules(bool activate)
        {
            m_recordKeyins = false;

            m_ruleEditorControl.ActivateAllRules(activate);

            m_recordKeyins = true;
        }

        internal bool ActivateRule(string ruleName, bool activate)
        {
            m_recordKeyins = false;

            bool success = m_ruleEditorControl.ActivateRule(ruleName, activate);

            m_recordKeyins = true;

            return success;
        }

        internal bool SelectRuleSet(string ruleSetName)
        {
            m_recordKeyins = false;

            bool success = m_ruleEditorControl.SelectRuleSet(ruleSetName);

            m_recordKeyins = true;

            return success;
        }

        internal void NotifyActiveJobStatusChanged()
        {
            // Any status change of the active job rebuilds the whole control.
            Initialize();
        }

        private void JobRuleOrRuleSetChanged(object sender, RuleOrRuleSetChangedEventArgs args)
        {
            // Events that change neither a rule nor a rule set are ignored.
            if (args.RuleHasChanged || args.RuleSetHasChanged)
            {
                InterferenceManagerDialog parentDialog = m_parentDialog;
                if (parentDialog != null)
                {
                    JobHandle handle = parentDialog.GetActiveHandle();
                    if (null != handle)
                        handle.NotifyJobPropertyChanged(InterferenceJobProperty.RuleSets);
                }
            }
        }

        public IList<ECRule> ECRules { get { return m_ruleEditorControl != null ? m_ruleEditorControl.ECRules : null; } }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The static instance is cleared only on managed disposal, and the finally block
                // makes base disposal run even if that step throws.
                if (disposing)
                    InternalDispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
