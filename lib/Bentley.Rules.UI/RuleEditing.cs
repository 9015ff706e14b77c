// What the interference manager add-in (154) asks of the rule editor besides what 150 does: rules switched on or off
// by name, a rule set selected by name, rules added (from a template) and deleted, the rules being edited, the texts
// of its template picker and deletion warning, and whether a change was of a rule or of a rule set.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Bentley.Rules.UI
    {
    public partial class RuleOrRuleSetChangedEventArgs
        {
        public bool RuleHasChanged { get { return null != Rule; } }
        public bool RuleSetHasChanged { get { return null == Rule && null != RuleSet; } }
        }

    public partial class RuleEditorControl
        {
        /// <summary>The title of the window that picks a template rule.</summary>
        public string TemplatePickerWindowTitle { get; set; }

        /// <summary>The warning shown before a rule is deleted (when ShowRuleDeletionWarning is set).</summary>
        public string DeleteRuleWarningText { get; set; }

        /// <summary>The rules of the rule sets being edited, in order.</summary>
        public IList<ECRule> ECRules { get { return m_ruleSets.SelectMany (s => s.Rules).ToList (); } }

        public void RemoveAllTemplateRuleSets () { m_templates.Clear (); }

        /// <summary>Switches every rule on or off.</summary>
        public void ActivateAllRules (bool activate)
            {
            foreach (ECRule rule in ECRules)
                rule.Active = activate;
            Refill ();
            }

        /// <summary>Switches the rules of that name on or off; false when there is none.</summary>
        public bool ActivateRule (string ruleName, bool activate)
            {
            List<ECRule> rules = ECRules.Where (r => r.Name == ruleName).ToList ();
            foreach (ECRule rule in rules)
                rule.Active = activate;
            Refill ();
            return rules.Count > 0;
            }

        /// <summary>Selects the rows of the rule set of that name; false when there is none.</summary>
        public bool SelectRuleSet (string ruleSetName)
            {
            bool found = false;
            foreach (ListViewItem item in m_rules.Items)
                {
                Tuple<ECRuleSet, ECRule> tag = (Tuple<ECRuleSet, ECRule>)item.Tag;
                item.Selected = tag.Item1.Name == ruleSetName;
                found |= item.Selected;
                }
            return found;
            }

        /// <summary>Adds the rule to the first rule set being edited (a new rule set when there is none).</summary>
        public void AddRule (ECRule rule)
            {
            if (0 == m_ruleSets.Count)
                m_ruleSets.Add (new ECRuleSet (string.Empty, string.Empty, RuleChainingBehavior.None, new List<ECRule> ()));
            m_ruleSets[0].Rules.Add (rule);
            Refill ();
            OnChanged (m_ruleSets[0], rule);
            }

        /// <summary>Adds a copy of a template rule set's rule; false when the template or its rule is not there.</summary>
        public bool AddRuleFromTemplate (string ruleSetName, string ruleName)
            {
            ECRuleSet template = m_templates.FirstOrDefault (t => t.Name == ruleSetName);
            ECRule source = null == template ? null : template.Rules.FirstOrDefault (r => r.Name == ruleName);
            if (null == source)
                return false;
            ECRule copy = new ECRule (source.Name, source.Condition, source.ThenActions) { Description = source.Description, Active = source.Active, Priority = source.Priority };
            foreach (string action in source.ElseActions) copy.ElseActions.Add (action);
            foreach (string context in source.Context) copy.Context.Add (context);
            AddRule (copy);
            return true;
            }

        /// <summary>Deletes the first rule of that name; false when there is none.</summary>
        public bool DeleteRule (string ruleName)
            {
            foreach (ECRuleSet ruleSet in m_ruleSets)
                {
                ECRule rule = ruleSet.Rules.FirstOrDefault (r => r.Name == ruleName);
                if (null == rule)
                    continue;
                ruleSet.Rules.Remove (rule);
                Refill ();
                OnChanged (ruleSet, null);
                return true;
                }
            return false;
            }

        void Refill ()
            {
            List<ECRuleSet> ruleSets = new List<ECRuleSet> (m_ruleSets);
            Clear ();
            foreach (ECRuleSet ruleSet in ruleSets)
                AddRuleSet (ruleSet);
            }

        void OnChanged (ECRuleSet ruleSet, ECRule rule)
            {
            EventHandler<RuleOrRuleSetChangedEventArgs> handler = RuleOrRuleSetChanged;
            if (null != handler)
                handler (this, new RuleOrRuleSetChangedEventArgs (ruleSet, rule));
            }
        }
    }
