// Bentley.Rules: rule sets kept as EC instances of the Rules schema (ECRuleSet, ECRule), turned into the .NET
// workflow rules that run them (RuleFactory), and the access-string helpers that the rules' subjects use to find
// classes and property values (ClassAccessHelper, PropertyAccessHelper, PropertyValueHelper).
// Written from the callers in the clash-detection parts and the schedule linker.
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

namespace Bentley.Rules
    {
    /// <summary>How the rules of a set trigger one another (the workflow engine's chaining).</summary>
    public enum RuleChainingBehavior { None = 0, UpdateOnly = 1, Full = 2 }

    /// <summary>Locates the Rules schema, which describes rule sets and rules as EC instances.</summary>
    public class RuleSchemaLocater : IECSchemaLocater
        {
        public const string SchemaName = "Rules";
        const string SchemaXml = "<ECSchema schemaName=\"Rules\" nameSpacePrefix=\"rules\" version=\"01.00\" xmlns=\"http://www.bentley.com/schemas/Bentley.ECXML.2.0\">"
            + "<ECClass typeName=\"Rule\" isStruct=\"True\" isDomainClass=\"False\">"
            + "<ECProperty propertyName=\"Name\" typeName=\"string\" /><ECProperty propertyName=\"Description\" typeName=\"string\" />"
            + "<ECProperty propertyName=\"Active\" typeName=\"boolean\" /><ECProperty propertyName=\"Priority\" typeName=\"int\" />"
            + "<ECProperty propertyName=\"Condition\" typeName=\"string\" />"
            + "<ECArrayProperty propertyName=\"ThenActions\" typeName=\"string\" minOccurs=\"0\" maxOccurs=\"unbounded\" />"
            + "<ECArrayProperty propertyName=\"ElseActions\" typeName=\"string\" minOccurs=\"0\" maxOccurs=\"unbounded\" />"
            + "<ECArrayProperty propertyName=\"Context\" typeName=\"string\" minOccurs=\"0\" maxOccurs=\"unbounded\" />"
            + "<ECArrayProperty propertyName=\"Parameters\" typeName=\"string\" minOccurs=\"0\" maxOccurs=\"unbounded\" /></ECClass>"
            + "<ECClass typeName=\"RuleSet\" isDomainClass=\"True\">"
            + "<ECProperty propertyName=\"Name\" typeName=\"string\" /><ECProperty propertyName=\"Description\" typeName=\"string\" />"
            + "<ECProperty propertyName=\"ChainingBehavior\" typeName=\"int\" />"
            + "<ECArrayProperty propertyName=\"Context\" typeName=\"string\" minOccurs=\"0\" maxOccurs=\"unbounded\" />"
            + "<ECArrayProperty propertyName=\"Rules\" typeName=\"Rule\" isStruct=\"True\" minOccurs=\"0\" maxOccurs=\"unbounded\" /></ECClass>"
            + "</ECSchema>";
        static IECSchema s_schema;

        public static IECSchema Schema
            {
            get { return s_schema ?? (s_schema = new ECSchemaXmlStringReader (SchemaXml).Deserialize ()); }
            }

        public IECSchema LocateSchema (string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
            {
            return SchemaName.Equals (schemaName, StringComparison.OrdinalIgnoreCase) ? Schema : null;
            }

        public int GetPriority (object context) { return 0; }
        }

    static class Values
        {
        internal static string String (IECNamedValueContainer c, string name)
            {
            IECPropertyValue v = c[name];
            return null == v || v.IsNull ? null : v.StringValue;
            }

        internal static List<string> Strings (IECNamedValueContainer c, string name)
            {
            List<string> list = new List<string> ();
            IECArrayValue array = c[name] as IECArrayValue;
            if (null != array)
                for (int i = 0; i < array.Count; i++)
                    if (!array[i].IsNull)
                        list.Add (array[i].StringValue);
            return list;
            }

        internal static void SetStrings (IECNamedValueContainer c, string name, IEnumerable<string> values)
            {
            IECArrayValue array = (IECArrayValue)c[name];
            foreach (string s in values)
                array.Add ().StringValue = s;
            }
        }

    /// <summary>
    /// One rule: when its condition holds for the subject, its then-actions run, else its else-actions. A condition or
    /// action may name parameters (placeholders "{Name}") that must be given values before the rule can run.
    /// </summary>
    public class ECRule
        {
        public ECRule (string name, string condition, IEnumerable<string> thenActions)
            {
            Name = name;
            Condition = condition;
            Active = true;
            ThenActions = new List<string> (thenActions ?? new string[0]);
            ElseActions = new List<string> ();
            Context = new List<string> ();
            }

        public ECRule (IECNamedValueContainer rule)
            {
            Name = Values.String (rule, "Name");
            Description = Values.String (rule, "Description");
            IECPropertyValue active = rule["Active"];
            Active = null == active || active.IsNull || (bool)active.NativeValue;
            IECPropertyValue priority = rule["Priority"];
            Priority = null == priority || priority.IsNull ? 0 : priority.IntValue;
            Condition = Values.String (rule, "Condition");
            ThenActions = Values.Strings (rule, "ThenActions");
            ElseActions = Values.Strings (rule, "ElseActions");
            Context = Values.Strings (rule, "Context");
            }

        public string Name { get; set; }
        public string Description { get; set; }
        public bool Active { get; set; }
        public int Priority { get; set; }
        /// <summary>The rule's criteria: the expression tested on the subject.</summary>
        public string Condition { get; set; }
        public IList<string> ThenActions { get; private set; }
        public IList<string> ElseActions { get; private set; }
        public IList<string> Context { get; private set; }

        /// <summary>True when no parameter placeholder ("{Name}") is left in the condition or the actions.</summary>
        public bool HasAllParametersSet ()
            {
            return new[] { Condition }.Concat (ThenActions).Concat (ElseActions).All (s => null == s || s.IndexOf ('{') < 0);
            }

        internal void WriteTo (IECNamedValueContainer rule)
            {
            rule["Name"].StringValue = Name;
            if (null != Description)
                rule["Description"].StringValue = Description;
            rule["Active"].NativeValue = Active;
            rule["Priority"].IntValue = Priority;
            if (null != Condition)
                rule["Condition"].StringValue = Condition;
            Values.SetStrings (rule, "ThenActions", ThenActions);
            Values.SetStrings (rule, "ElseActions", ElseActions);
            Values.SetStrings (rule, "Context", Context);
            }

        public bool IsEqualTo (ECRule other)
            {
            return null != other && Name == other.Name && Condition == other.Condition && Active == other.Active && Priority == other.Priority
                && ThenActions.SequenceEqual (other.ThenActions) && ElseActions.SequenceEqual (other.ElseActions) && Context.SequenceEqual (other.Context);
            }
        }

    /// <summary>A named set of rules with its chaining behaviour and context entries ("Name:Value").</summary>
    public class ECRuleSet
        {
        public ECRuleSet (string name, string description, RuleChainingBehavior chaining, List<ECRule> rules)
            {
            Name = name;
            Description = description;
            ChainingBehavior = chaining;
            Rules = rules ?? new List<ECRule> ();
            Context = new List<string> ();
            }

        /// <summary>Reads a rule set from an instance of the Rules schema's RuleSet class.</summary>
        public ECRuleSet (IECNamedValueContainer ruleSet)
            {
            if (null == ruleSet)
                throw new ArgumentNullException ("ruleSet");
            Name = Values.String (ruleSet, "Name");
            Description = Values.String (ruleSet, "Description");
            IECPropertyValue chaining = ruleSet["ChainingBehavior"];
            ChainingBehavior = null == chaining || chaining.IsNull ? RuleChainingBehavior.None : (RuleChainingBehavior)chaining.IntValue;
            Context = Values.Strings (ruleSet, "Context");
            Rules = new List<ECRule> ();
            IECArrayValue rules = ruleSet["Rules"] as IECArrayValue;
            if (null != rules)
                for (int i = 0; i < rules.Count; i++)
                    Rules.Add (new ECRule ((IECNamedValueContainer)rules[i]));
            }

        public string Name { get; set; }
        public string Description { get; set; }
        public RuleChainingBehavior ChainingBehavior { get; set; }
        public IList<ECRule> Rules { get; private set; }
        public IList<string> Context { get; private set; }

        public void AddContext (string context) { Context.Add (context); }

        public bool RulesHaveAllParametersSet () { return Rules.All (r => r.HasAllParametersSet ()); }

        /// <summary>The rule set as an instance of the Rules schema's RuleSet class.</summary>
        public IECInstance ConstructRuleSetInstance ()
            {
            IECInstance instance = RuleSchemaLocater.Schema.GetClass ("RuleSet").CreateInstance ();
            if (null != Name)
                instance["Name"].StringValue = Name;
            if (null != Description)
                instance["Description"].StringValue = Description;
            instance["ChainingBehavior"].IntValue = (int)ChainingBehavior;
            Values.SetStrings (instance, "Context", Context);
            IECArrayValue rules = (IECArrayValue)instance["Rules"];
            foreach (ECRule rule in Rules)
                rule.WriteTo ((IECNamedValueContainer)rules.Add ());
            return instance;
            }

        public bool IsEqualTo (ECRuleSet other)
            {
            return null != other && Name == other.Name && ChainingBehavior == other.ChainingBehavior && Context.SequenceEqual (other.Context)
                && Rules.Count == other.Rules.Count && Rules.Zip (other.Rules, (a, b) => a.IsEqualTo (b)).All (x => x);
            }
        }
    }
