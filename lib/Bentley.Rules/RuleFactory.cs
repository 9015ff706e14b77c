// Bentley.Rules: turns an ECRuleSet into the .NET workflow rule set that runs it. Conditions and actions are written in
// the rules' own small C#-like language (this.Member, calls, literals, ! && || == != < > <= >=, "a = b" in actions),
// parsed here into CodeDom expressions.
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Workflow.Activities.Rules;

namespace Bentley.Rules
    {
    public static class RuleFactory
        {
        /// <summary>The workflow rule set of the active rules; a rule without a condition (no criteria) or with unset parameters is refused.</summary>
        public static RuleSet CreateRuleSet (ECRuleSet ecRuleSet)
            {
            CheckRules (ecRuleSet);
            RuleSet ruleSet = new RuleSet (ecRuleSet.Name) { Description = ecRuleSet.Description, ChainingBehavior = (System.Workflow.Activities.Rules.RuleChainingBehavior)(int)ecRuleSet.ChainingBehavior };
            foreach (ECRule ecRule in ecRuleSet.Rules.Where (r => r.Active))
                {
                Rule rule = new Rule (ecRule.Name, new RuleExpressionCondition (ParseExpression (ecRule.Condition)),
                    ecRule.ThenActions.Select (ParseAction).ToList (), ecRule.ElseActions.Select (ParseAction).ToList ());
                rule.Priority = ecRule.Priority;
                ruleSet.Rules.Add (rule);
                }
            return ruleSet;
            }

        /// <summary>Throws for a rule the factory can't build: no condition, or parameters left unset.</summary>
        public static void CheckRules (ECRuleSet ecRuleSet)
            {
            if (null == ecRuleSet)
                throw new ArgumentNullException ("ecRuleSet");
            foreach (ECRule rule in ecRuleSet.Rules.Where (r => r.Active))
                {
                if (string.IsNullOrWhiteSpace (rule.Condition))
                    throw new ArgumentException ("Rule '" + rule.Name + "' has no condition.");
                if (!rule.HasAllParametersSet ())
                    throw new ArgumentException ("Rule '" + rule.Name + "' has parameters without values.");
                }
            }

        static RuleAction ParseAction (string action)
            {
            Parser p = new Parser (action);
            CodeExpression target = p.Or ();
            if (p.Accept ("="))
                {
                CodeAssignStatement assign = new CodeAssignStatement (target, p.Or ());
                p.End ();
                return new RuleStatementAction (assign);
                }
            p.End ();
            return new RuleStatementAction (target);
            }

        /// <summary>The CodeDom expression of a condition.</summary>
        public static CodeExpression ParseExpression (string text)
            {
            Parser p = new Parser (text);
            CodeExpression e = p.Or ();
            p.End ();
            return e;
            }

        sealed class Parser
            {
            static readonly Regex s_token = new Regex (@"\s*(""(?:[^""\\]|\\.)*""|\d+(?:\.\d+)?|[A-Za-z_]\w*|&&|\|\||==|!=|<=|>=|[!<>=().,-])");
            readonly List<string> m_tokens = new List<string> ();
            int m_pos;

            public Parser (string text)
                {
                int at = 0;
                text = text ?? "";
                while (at < text.Length && text.Substring (at).Trim ().Length > 0)
                    {
                    Match m = s_token.Match (text, at);
                    if (!m.Success || m.Index != at)
                        throw new FormatException ("Unexpected text in rule: " + text.Substring (at));
                    m_tokens.Add (m.Groups[1].Value);
                    at += m.Length;
                    }
                }

            string Peek { get { return m_pos < m_tokens.Count ? m_tokens[m_pos] : null; } }
            public bool Accept (string t) { if (Peek == t) { m_pos++; return true; } return false; }
            void Expect (string t) { if (!Accept (t)) throw new FormatException ("Expected '" + t + "' in rule at '" + (Peek ?? "end") + "'."); }
            public void End () { if (null != Peek) throw new FormatException ("Unexpected '" + Peek + "' in rule."); }

            public CodeExpression Or ()
                {
                CodeExpression e = And ();
                while (Accept ("||"))
                    e = new CodeBinaryOperatorExpression (e, CodeBinaryOperatorType.BooleanOr, And ());
                return e;
                }

            CodeExpression And ()
                {
                CodeExpression e = Not ();
                while (Accept ("&&"))
                    e = new CodeBinaryOperatorExpression (e, CodeBinaryOperatorType.BooleanAnd, Not ());
                return e;
                }

            CodeExpression Not ()
                {
                if (Accept ("!"))
                    return new CodeBinaryOperatorExpression (Not (), CodeBinaryOperatorType.ValueEquality, new CodePrimitiveExpression (false));
                CodeExpression e = Primary ();
                string[] ops = { "==", "!=", "<=", ">=", "<", ">" };
                CodeBinaryOperatorType[] types = { CodeBinaryOperatorType.ValueEquality, CodeBinaryOperatorType.IdentityInequality, CodeBinaryOperatorType.LessThanOrEqual,
                    CodeBinaryOperatorType.GreaterThanOrEqual, CodeBinaryOperatorType.LessThan, CodeBinaryOperatorType.GreaterThan };
                int i = Array.IndexOf (ops, Peek);
                if (i >= 0)
                    {
                    m_pos++;
                    e = new CodeBinaryOperatorExpression (e, types[i], Primary ());
                    }
                return e;
                }

            CodeExpression Primary ()
                {
                string t = Peek;
                if (null == t)
                    throw new FormatException ("Rule ends too early.");
                m_pos++;
                if (t == "(")
                    {
                    CodeExpression inner = Or ();
                    Expect (")");
                    return inner;
                    }
                if (t == "-")
                    return new CodeBinaryOperatorExpression (new CodePrimitiveExpression (0), CodeBinaryOperatorType.Subtract, Primary ());
                if (t[0] == '"')
                    return new CodePrimitiveExpression (Regex.Unescape (t.Substring (1, t.Length - 2)));
                if (char.IsDigit (t[0]))
                    return t.Contains (".") ? new CodePrimitiveExpression (double.Parse (t, CultureInfo.InvariantCulture)) : (CodeExpression)new CodePrimitiveExpression (int.Parse (t, CultureInfo.InvariantCulture));
                if (t == "true" || t == "false")
                    return new CodePrimitiveExpression (t == "true");
                if (t == "null")
                    return new CodePrimitiveExpression (null);
                CodeExpression e;
                if (t == "this")
                    e = new CodeThisReferenceExpression ();
                else
                    {
                    // A leading name other than this is a type (an enum such as InterferenceStatus), possibly dotted.
                    string type = t;
                    while (Peek == "." && m_pos + 2 < m_tokens.Count && m_tokens[m_pos + 2] == ".")
                        {
                        type += "." + m_tokens[m_pos + 1];
                        m_pos += 2;
                        }
                    e = new CodeTypeReferenceExpression (type);
                    }
                while (true)
                    {
                    if (Accept ("."))
                        {
                        string name = Peek;
                        m_pos++;
                        if (Accept ("("))
                            {
                            List<CodeExpression> args = new List<CodeExpression> ();
                            if (!Accept (")"))
                                {
                                do args.Add (Or ()); while (Accept (","));
                                Expect (")");
                                }
                            e = new CodeMethodInvokeExpression (e, name, args.ToArray ());
                            }
                        else
                            e = new CodePropertyReferenceExpression (e, name);
                        }
                    else
                        return e;
                    }
                }
            }
        }
    }
