// Stands in for the .NET Framework's workflow rules engine (Mono ships System.Workflow.Activities empty): rule sets of
// rules with a CodeDom condition and then/else actions, validated against the type of the subject and executed on a
// subject by reflection, rules in order of priority (highest first), without forward chaining. Only the CodeDom forms
// that lib/Bentley.Rules builds are known: primitives, this, type references, properties, fields, method calls,
// binary operators and assignments.
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Workflow.ComponentModel.Compiler;

namespace System.Workflow.ComponentModel.Compiler
    {
    public class ValidationError
        {
        public ValidationError (string errorText, int errorNumber) { ErrorText = errorText; ErrorNumber = errorNumber; }
        public string ErrorText { get; private set; }
        public int ErrorNumber { get; private set; }
        }

    public class ValidationErrorCollection : List<ValidationError>
        {
        }

    public interface ITypeProvider
        {
        }
    }

namespace System.Workflow.Activities.Rules
    {
    public enum RuleChainingBehavior { None = 0, UpdateOnly = 1, Full = 2 }

    public abstract class RuleCondition
        {
        public abstract bool Validate (RuleValidation validation);
        public abstract bool Evaluate (object subject);
        }

    public abstract class RuleAction
        {
        public abstract bool Validate (RuleValidation validation);
        public abstract void Execute (object subject);
        }

    public class RuleExpressionCondition : RuleCondition
        {
        public RuleExpressionCondition (CodeExpression expression) { Expression = expression; }
        public CodeExpression Expression { get; set; }
        public override bool Validate (RuleValidation validation) { return validation.Check (Expression); }
        public override bool Evaluate (object subject) { return true.Equals (Evaluator.Eval (Expression, subject)); }
        }

    public class RuleStatementAction : RuleAction
        {
        public RuleStatementAction (CodeStatement statement) { Statement = statement; }
        public RuleStatementAction (CodeExpression expression) { Statement = new CodeExpressionStatement (expression); }
        public CodeStatement Statement { get; set; }

        public override bool Validate (RuleValidation validation)
            {
            CodeAssignStatement assign = Statement as CodeAssignStatement;
            if (null != assign)
                return validation.Check (assign.Left) && validation.Check (assign.Right);
            return validation.Check (((CodeExpressionStatement)Statement).Expression);
            }

        public override void Execute (object subject)
            {
            CodeAssignStatement assign = Statement as CodeAssignStatement;
            if (null == assign)
                {
                Evaluator.Eval (((CodeExpressionStatement)Statement).Expression, subject);
                return;
                }
            CodePropertyReferenceExpression property = assign.Left as CodePropertyReferenceExpression;
            if (null == property)
                throw new InvalidOperationException ("Only a property can be assigned.");
            object target = Evaluator.Eval (property.TargetObject, subject);
            PropertyInfo info = target.GetType ().GetProperty (property.PropertyName);
            object value = Evaluator.Eval (assign.Right, subject);
            info.SetValue (target, null == value ? null : Convert.ChangeType (value, info.PropertyType.IsEnum ? Enum.GetUnderlyingType (info.PropertyType) : info.PropertyType));
            }
        }

    public class Rule
        {
        public Rule (string name, RuleCondition condition, IList<RuleAction> thenActions, IList<RuleAction> elseActions)
            {
            Name = name;
            Condition = condition;
            ThenActions = thenActions ?? new List<RuleAction> ();
            ElseActions = elseActions ?? new List<RuleAction> ();
            Active = true;
            }

        public string Name { get; set; }
        public RuleCondition Condition { get; set; }
        public IList<RuleAction> ThenActions { get; private set; }
        public IList<RuleAction> ElseActions { get; private set; }
        public int Priority { get; set; }
        public bool Active { get; set; }
        }

    public class RuleSet
        {
        public RuleSet (string name) { Name = name; Rules = new List<Rule> (); }
        public string Name { get; set; }
        public string Description { get; set; }
        public RuleChainingBehavior ChainingBehavior { get; set; }
        public ICollection<Rule> Rules { get; private set; }

        /// <summary>True when every member each rule names exists on the subject's type; the errors say which don't.</summary>
        public bool Validate (RuleValidation validation)
            {
            validation.Errors.Clear ();
            foreach (Rule rule in Rules)
                {
                rule.Condition.Validate (validation);
                foreach (RuleAction action in rule.ThenActions.Concat (rule.ElseActions))
                    action.Validate (validation);
                }
            return 0 == validation.Errors.Count;
            }
        }

    public class RuleValidation
        {
        public RuleValidation (Type thisType, ITypeProvider typeProvider) { ThisType = thisType; Errors = new ValidationErrorCollection (); }
        public Type ThisType { get; private set; }
        public ValidationErrorCollection Errors { get; private set; }

        internal bool Check (CodeExpression expression)
            {
            string missing = Evaluator.Missing (expression, ThisType);
            if (null == missing)
                return true;
            Errors.Add (new ValidationError (missing, 0x548));
            return false;
            }
        }

    public class RuleEngine
        {
        readonly RuleSet m_ruleSet;

        public RuleEngine (RuleSet ruleSet, RuleValidation validation) { m_ruleSet = ruleSet; }

        /// <summary>Runs each active rule once on the subject, highest priority first: its then actions when its condition holds, else its else actions.</summary>
        public void Execute (object subject)
            {
            foreach (Rule rule in m_ruleSet.Rules.Where (r => r.Active).OrderByDescending (r => r.Priority))
                foreach (RuleAction action in rule.Condition.Evaluate (subject) ? rule.ThenActions : rule.ElseActions)
                    action.Execute (subject);
            }
        }

    static class Evaluator
        {
        const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        static Type FindType (string name)
            {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies ())
                {
                Type type = assembly.GetType (name);
                if (null != type)
                    return type;
                }
            return Type.GetType (name);
            }

        /// <summary>What the expression names that the type lacks, or null; members of values whose type is only known at run time are not checked.</summary>
        internal static string Missing (CodeExpression e, Type thisType)
            {
            Type type;
            return Missing (e, thisType, out type);
            }

        static string Missing (CodeExpression e, Type thisType, out Type type)
            {
            type = null;
            if (e is CodeThisReferenceExpression)
                type = thisType;
            else if (e is CodeTypeReferenceExpression)
                {
                string name = ((CodeTypeReferenceExpression)e).Type.BaseType;
                if (null == (type = FindType (name)))
                    return "Type '" + name + "' is not defined.";
                }
            else if (e is CodePropertyReferenceExpression || e is CodeMethodInvokeExpression)
                {
                CodeMethodInvokeExpression call = e as CodeMethodInvokeExpression;
                CodeExpression target = null != call ? call.Method.TargetObject : ((CodePropertyReferenceExpression)e).TargetObject;
                string name = null != call ? call.Method.MethodName : ((CodePropertyReferenceExpression)e).PropertyName;
                Type targetType;
                string missing = Missing (target, thisType, out targetType);
                if (null != missing)
                    return missing;
                if (null != call)
                    foreach (CodeExpression argument in call.Parameters)
                        if (null != (missing = Sub (argument)))
                            return missing;
                if (null == targetType)
                    return null;
                MemberInfo member = targetType.GetMember (name, Members).FirstOrDefault ();
                if (null == member)
                    return "'" + name + "' is not a member of '" + targetType.FullName + "'.";
                type = member is MethodInfo ? ((MethodInfo)member).ReturnType : member is PropertyInfo ? ((PropertyInfo)member).PropertyType : member is FieldInfo ? ((FieldInfo)member).FieldType : null;
                }
            else if (e is CodeBinaryOperatorExpression)
                return Sub (((CodeBinaryOperatorExpression)e).Left) ?? Sub (((CodeBinaryOperatorExpression)e).Right);
            return null;

            string Sub (CodeExpression inner) { Type t; return Evaluator.Missing (inner, thisType, out t); }
            }

        internal static object Eval (CodeExpression e, object subject)
            {
            if (e is CodePrimitiveExpression)
                return ((CodePrimitiveExpression)e).Value;
            if (e is CodeThisReferenceExpression)
                return subject;
            if (e is CodeTypeReferenceExpression)
                return FindType (((CodeTypeReferenceExpression)e).Type.BaseType);
            CodePropertyReferenceExpression property = e as CodePropertyReferenceExpression;
            if (null != property)
                {
                object target = Eval (property.TargetObject, subject);
                Type type = target as Type ?? target.GetType ();
                object instance = target is Type ? null : target;
                PropertyInfo info = type.GetProperty (property.PropertyName, Members);
                if (null != info)
                    return info.GetValue (instance);
                FieldInfo field = type.GetField (property.PropertyName, Members);
                if (null != field)
                    return field.GetValue (instance);
                throw new MissingMemberException (type.FullName, property.PropertyName);
                }
            CodeMethodInvokeExpression call = e as CodeMethodInvokeExpression;
            if (null != call)
                {
                object target = Eval (call.Method.TargetObject, subject);
                Type type = target as Type ?? target.GetType ();
                object[] args = call.Parameters.Cast<CodeExpression> ().Select (a => Eval (a, subject)).ToArray ();
                MethodInfo method = type.GetMethods (Members).FirstOrDefault (m => m.Name == call.Method.MethodName && Fits (m.GetParameters (), args));
                if (null == method)
                    throw new MissingMethodException (type.FullName, call.Method.MethodName);
                ParameterInfo[] parameters = method.GetParameters ();
                if (parameters.Length > 0 && parameters[parameters.Length - 1].IsDefined (typeof (ParamArrayAttribute), false) && !(args.Length == parameters.Length && (null == args[args.Length - 1] || parameters[parameters.Length - 1].ParameterType.IsInstanceOfType (args[args.Length - 1]))))
                    {
                    Type element = parameters[parameters.Length - 1].ParameterType.GetElementType ();
                    Array rest = Array.CreateInstance (element, args.Length - parameters.Length + 1);
                    for (int i = 0; i < rest.Length; i++)
                        rest.SetValue (Coerce (args[parameters.Length - 1 + i], element), i);
                    args = args.Take (parameters.Length - 1).Concat (new object[] { rest }).ToArray ();
                    }
                for (int i = 0; i < args.Length; i++)
                    args[i] = Coerce (args[i], parameters[i].ParameterType);
                return method.Invoke (target is Type ? null : target, args);
                }
            CodeBinaryOperatorExpression binary = e as CodeBinaryOperatorExpression;
            if (null != binary)
                return Binary (binary, subject);
            throw new NotSupportedException (e.GetType ().Name);
            }

        static bool Fits (ParameterInfo[] parameters, object[] args)
            {
            bool paramArray = parameters.Length > 0 && parameters[parameters.Length - 1].IsDefined (typeof (ParamArrayAttribute), false);
            return paramArray ? args.Length >= parameters.Length - 1 : args.Length == parameters.Length;
            }

        static object Coerce (object value, Type type)
            {
            if (null == value || type.IsInstanceOfType (value))
                return value;
            if (type.IsEnum)
                return Enum.ToObject (type, value);
            return Convert.ChangeType (value, type);
            }

        static object Binary (CodeBinaryOperatorExpression b, object subject)
            {
            object left = Eval (b.Left, subject);
            if (CodeBinaryOperatorType.BooleanAnd == b.Operator)
                return true.Equals (left) && true.Equals (Eval (b.Right, subject));
            if (CodeBinaryOperatorType.BooleanOr == b.Operator)
                return true.Equals (left) || true.Equals (Eval (b.Right, subject));
            object right = Eval (b.Right, subject);
            bool numbers = IsNumber (left) && IsNumber (right);
            switch (b.Operator)
                {
                case CodeBinaryOperatorType.ValueEquality:
                case CodeBinaryOperatorType.IdentityEquality:
                    return numbers ? Convert.ToDouble (left) == Convert.ToDouble (right) : Equals (left is Enum ? left.ToString () : left, right is Enum && !(left is Enum) ? right.ToString () : right) || Equals (left, right);
                case CodeBinaryOperatorType.IdentityInequality:
                    return !(bool)Binary (new CodeBinaryOperatorExpression (b.Left, CodeBinaryOperatorType.ValueEquality, b.Right), subject);
                case CodeBinaryOperatorType.LessThan: return Convert.ToDouble (left) < Convert.ToDouble (right);
                case CodeBinaryOperatorType.LessThanOrEqual: return Convert.ToDouble (left) <= Convert.ToDouble (right);
                case CodeBinaryOperatorType.GreaterThan: return Convert.ToDouble (left) > Convert.ToDouble (right);
                case CodeBinaryOperatorType.GreaterThanOrEqual: return Convert.ToDouble (left) >= Convert.ToDouble (right);
                case CodeBinaryOperatorType.Add: return left is string || right is string ? (object)(left + "" + right) : Convert.ToDouble (left) + Convert.ToDouble (right);
                case CodeBinaryOperatorType.Subtract: return Convert.ToDouble (left) - Convert.ToDouble (right);
                case CodeBinaryOperatorType.Multiply: return Convert.ToDouble (left) * Convert.ToDouble (right);
                case CodeBinaryOperatorType.Divide: return Convert.ToDouble (left) / Convert.ToDouble (right);
                }
            throw new NotSupportedException (b.Operator.ToString ());
            }

        static bool IsNumber (object o) { return o is sbyte || o is byte || o is short || o is ushort || o is int || o is uint || o is long || o is ulong || o is float || o is double || o is decimal; }
        }
    }
