// Bentley.Rules.UI: the rule editor control (the rule sets being edited, a rule a row with its Active check box;
// templates kept for new rules), the selector interface that parameter-value pickers implement, and the helpers
// they use to read and write a parameter's value and to match parameter types. Written from the schedule
// linker's callers (150).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Repository;

namespace Bentley.Rules.UI
    {
    /// <summary>A picker the rule editor offers for a parameter of a rule, chosen by the parameter's context type and type.</summary>
    public interface IRuleParameterValueSelector
        {
        bool SupportsContextType (string replacementContextType);
        bool SupportsType (string parameterType);
        /// <summary>The parameter's value container, as set by the picker.</summary>
        IECNamedValueContainer ParameterInstance { get; }
        bool RequiresConnection { get; }
        bool ShowAdvancedConfigurationOptions { get; set; }
        }

    /// <summary>Raised when a rule or a rule set in the editor is changed.</summary>
    public partial class RuleOrRuleSetChangedEventArgs : EventArgs
        {
        public RuleOrRuleSetChangedEventArgs (ECRuleSet ruleSet, ECRule rule)
            {
            RuleSet = ruleSet;
            Rule = rule;
            }

        public ECRuleSet RuleSet { get; private set; }
        /// <summary>The changed rule, or null when the rule set itself changed.</summary>
        public ECRule Rule { get; private set; }
        }

    /// <summary>The repository connection the rule editor and its pickers use.</summary>
    public sealed class ECPersistenceContext
        {
        static readonly ECPersistenceContext s_current = new ECPersistenceContext ();
        readonly ConnectionContext m_base = new ConnectionContext ();

        public static ECPersistenceContext Current { get { return s_current; } }
        public ConnectionContext Base { get { return m_base; } }

        public sealed class ConnectionContext
            {
            public RepositoryConnection Connection { get; set; }
            }
        }

    /// <summary>Reads and writes the value of a parameter container (its Value property, and DisplayValue where it has one).</summary>
    public static class ParameterSelectorHelper
        {
        public const string ValueProperty = "Value", DisplayValueProperty = "DisplayValue";

        public static bool TrySetParameterValue (ref IECNamedValueContainer parameter, string value, string displayValue)
            {
            if (null == parameter)
                return false;
            IECPropertyValue v = parameter[ValueProperty];
            if (null == v)
                return false;
            v.StringValue = value;
            IECPropertyValue d = parameter[DisplayValueProperty];
            if (null != d)
                d.StringValue = displayValue;
            return true;
            }

        /// <summary>The parameter's current value; false when it has none.</summary>
        public static bool TryGetStartingValue (IECNamedValueContainer parameter, ref string value)
            {
            IECPropertyValue v = null == parameter ? null : parameter[ValueProperty];
            if (null == v || v.IsNull)
                return false;
            value = v.StringValue;
            return true;
            }
        }

    /// <summary>Turns the text a user typed into a rule's string literal and back.</summary>
    public static class SelectorHelper
        {
        /// <summary>The text as a literal: backslashes and quotes escaped, in quotes when quoted is true.</summary>
        public static string ConvertToLiteralString (string text, bool quoted)
            {
            string escaped = (text ?? string.Empty).Replace ("\\", "\\\\").Replace ("\"", "\\\"");
            return quoted ? "\"" + escaped + "\"" : escaped;
            }

        /// <summary>The text of a literal: its quotes (when quoted is true and it has them) removed, escapes undone.</summary>
        public static string ConvertFromLiteralString (string literal, bool quoted)
            {
            string s = literal ?? string.Empty;
            if (quoted && s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"')
                s = s.Substring (1, s.Length - 2);
            StringBuilder text = new StringBuilder ();
            for (int i = 0; i < s.Length; i++)
                text.Append (s[i] == '\\' && i + 1 < s.Length ? s[++i] : s[i]);
            return text.ToString ();
            }
        }

    public static class RuleEditorHelper
        {
        static readonly Dictionary<Type, string> s_aliases = new Dictionary<Type, string>
            {
            { typeof (bool), "bool" }, { typeof (int), "int" }, { typeof (uint), "uint" }, { typeof (long), "long" }, { typeof (ulong), "ulong" },
            { typeof (double), "double" }, { typeof (string), "string" }, { typeof (object), "object" },
            };

        /// <summary>Whether a parameter's type name (full name, short name or C# keyword) names one of the supported types.</summary>
        public static bool TypeNameMatchesSupportedType (string typeName, Type[] supportedTypes)
            {
            if (string.IsNullOrEmpty (typeName) || null == supportedTypes)
                return false;
            string alias;
            return supportedTypes.Any (t => typeName == t.FullName || typeName == t.Name || (s_aliases.TryGetValue (t, out alias) && typeName == alias));
            }
        }

    /// <summary>
    /// Edits the rules of rule sets: a rule a row, its Active check box switching the rule on or off. Rule sets added as
    /// templates are kept for new rules and not shown.
    /// </summary>
    public partial class RuleEditorControl : UserControl
        {
        readonly ListView m_rules = new ListView { Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true };
        readonly List<ECRuleSet> m_ruleSets = new List<ECRuleSet> ();
        readonly List<ECRuleSet> m_templates = new List<ECRuleSet> ();
        bool m_filling;

        public RuleEditorControl ()
            {
            m_rules.Columns.Add ("Rule", 200);
            m_rules.Columns.Add ("Condition", 300);
            m_rules.ItemChecked += OnItemChecked;
            Controls.Add (m_rules);
            }

        public event EventHandler<RuleOrRuleSetChangedEventArgs> RuleOrRuleSetChanged;

        public bool ShowRuleSets { get; set; }
        public bool RuleSetEditingEnabled { get; set; }
        public bool RuleCreationAndAdvancedEditingEnabled { get; set; }
        public bool NewRuleFromTemplatesEnabled { get; set; }
        public bool ShowRuleDeletionWarning { get; set; }
        /// <summary>The type the rules are validated against (the subject of the rules).</summary>
        public Type ValidationType { get; set; }

        public IList<ECRuleSet> RuleSets { get { return m_ruleSets; } }
        public IList<ECRuleSet> TemplateRuleSets { get { return m_templates; } }

        public void AddRuleSet (ECRuleSet ruleSet)
            {
            m_ruleSets.Add (ruleSet);
            m_filling = true;
            foreach (ECRule rule in ruleSet.Rules)
                m_rules.Items.Add (new ListViewItem (new[] { rule.Name, rule.Condition }) { Checked = rule.Active, Tag = Tuple.Create (ruleSet, rule) });
            m_filling = false;
            }

        public void AddRuleSetAsTemplate (ECRuleSet ruleSet) { m_templates.Add (ruleSet); }

        /// <summary>Removes the rule sets being edited (the templates stay).</summary>
        public void Clear ()
            {
            m_ruleSets.Clear ();
            m_rules.Items.Clear ();
            }

        void OnItemChecked (object sender, ItemCheckedEventArgs e)
            {
            Tuple<ECRuleSet, ECRule> item = e.Item.Tag as Tuple<ECRuleSet, ECRule>;
            if (m_filling || null == item || item.Item2.Active == e.Item.Checked)
                return;
            item.Item2.Active = e.Item.Checked;
            EventHandler<RuleOrRuleSetChangedEventArgs> handler = RuleOrRuleSetChanged;
            if (null != handler)
                handler (this, new RuleOrRuleSetChangedEventArgs (item.Item1, item.Item2));
            }
        }
    }
