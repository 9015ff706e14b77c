using System;
using System.Collections.Generic;
using System.Text;
using Bentley.Exceptions;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Units;
using Bentley.ECN;

namespace Bentley.DgnPlatformNET.DgnEC
{
    #region Criterion
    /// <summary>
    /// Joins a list of multiple criteria.
    /// </summary>
    public enum CriterionJoin
    {
        /// <summary>
        /// All criteria must be true.
        /// </summary>
        And,

        /// <summary>
        /// Any one of the criteria must be true.
        /// </summary>
        Or
    }

    /// <summary>
    /// Represents one criterion of a DgnEC query
    /// </summary>
    public abstract class Criterion
    {
        private CriterionJoin       m_join = CriterionJoin.And;

        /// <summary>
        /// Find out how this criteria is joined to the next one in the list.
        /// </summary>
        public CriterionJoin Join {get {return m_join;} set {m_join = value;}}

        /// <summary>
        /// Make a deep copy of this criterion.
        /// </summary>
        public abstract Criterion Clone ();

        /// <summary>
        /// Get a string that represents this criterion as an ECExpression.
        /// </summary>
        public abstract string ExpressionString {get;}

        /// <summary>
        /// Protected constructor to set up for derived classes.
        /// </summary>
        protected Criterion (CriterionJoin join)
            {
            m_join = join;
            }

        /// <summary>
        /// Turns a parsed where-clause into a Criterion; returns null when the clause is not a
        /// single property comparison this class can represent. A clause of more than one entry is
        /// handed to Condition as a whole.
        /// </summary>
        internal static Criterion FromWhereCriterion (WhereCriterion whereCriterion, LogicalOperator operatorFollowingCriterion, string symbolName)
            {
            Expression expression = whereCriterion as Expression;
            if (null == expression)
                {
                WhereCriteria whereCriteria = whereCriterion as WhereCriteria;
                if (null == whereCriteria)
                    return null;
                // Exactly one entry is unwrapped to its expression; zero or several go to
                // Condition.CreateFromWhereCriteria.
                if (1 != whereCriteria.Count)
                    {
                    // Starts false so the top-level group built from the where-clause is not
                    // treated as parenthesized.
                    bool parens = false;
                    return Condition.CreateFromWhereCriteria (ref parens, whereCriteria, symbolName);
                    }
                expression = whereCriteria[0] as Expression;
                }
            PropertyExpression propExpression = expression as PropertyExpression;
            if (null == propExpression)
                return null;
            // A comparison without a property on its left side cannot become a PropertyCriterion.
            IECProperty property = propExpression.LeftSideProperty;
            if (null == property)
                return null;
            PropertyCriterion.Operator op = PropertyCriterion.Operator.Equal;
            object comparand = expression.RightSide;
            // Compared as int because the expression operator and RelationalOperator are separate
            // enum types.
            int tok = (int) expression.Operator;
            // "Is null" becomes Equal against a null comparand, and "is not null" becomes NotEqual
            // against null, so neither needs an operator of its own.
            if ((int) RelationalOperator.ISNULL == tok)
                comparand = null;
            else if ((int) RelationalOperator.ISNOTNULL == tok)
                {
                comparand = null;
                op = PropertyCriterion.Operator.NotEqual;
                }
            else switch (tok)
                {
                case (int) RelationalOperator.GT:
                    op = PropertyCriterion.Operator.Greater;
                    break;
                case (int) RelationalOperator.GTEQ:
                    op = PropertyCriterion.Operator.GreaterEqual;
                    break;
                case (int) RelationalOperator.LT:
                    op = PropertyCriterion.Operator.Less;
                    break;
                case (int) RelationalOperator.LTEQ:
                    op = PropertyCriterion.Operator.LessEqual;
                    break;
                case (int) RelationalOperator.EQ:
                    op = PropertyCriterion.Operator.Equal;
                    break;
                case (int) RelationalOperator.NE:
                    op = PropertyCriterion.Operator.NotEqual;
                    break;
                // Any other operator, such as a pattern match, has no PropertyCriterion
                // equivalent, so the caller gets null.
                default:
                    return null;
                }
            PropertySpecification spec = new PropertySpecification (symbolName, property.ClassDefinition.Schema.Name, property.ClassDefinition.Name, property.Name);
            // Only the presence of a following logical operator is checked, so any operator, not
            // just Or, gives an Or join; no operator gives And.
            CriterionJoin join = (!Enum.IsDefined (typeof (LogicalOperator), operatorFollowingCriterion)) ? CriterionJoin.And : CriterionJoin.Or;
            return new PropertyCriterion (spec, op, comparand, join);
            }

        /// <summary>
        /// Get an expression for how this criterion is joined to a prior criterion. For example, the <see cref="Criterion.Join"/> 
        /// property stores the information of how this particular criterion is joined to the next one in the list.
        /// </summary>
        /// <param name="join">The CriterionJoin object to find out how it's joined to the next one in the list.</param>
        public static string GetJoinString (CriterionJoin join)
            {
            // Produces the short-circuit keywords of the expression language, so a right-hand
            // criterion is not evaluated once the left one decides the result.
            switch (join)
                {
                case CriterionJoin.And: return "AndAlso";
                case CriterionJoin.Or: return "OrElse";
                }
            // Only reached for a value outside the enum, such as a cast integer; the text then
            // yields an expression that fails to parse.
            return "ERROR";
            }
        }

    /// <summary>
    /// A complex condition can nest other conditions and criteria. The top level query has a condition with no parens and a
    /// join of "AND".
    /// </summary>
    public partial class Condition : Criterion
        {
        /// <summary>
        /// Order matters: each criterion's Join says how it links to the one after it.
        /// </summary>
        private IList<Criterion>    m_criteria = new List<Criterion> ();

        /// <summary>
        /// Constructor to create a Condition with a certain join value.
        /// </summary>
        /// <param name="join">The CriterionJoin object to add to Condition for saving how this Condition joins to the next one in the list.</param>
        public Condition (CriterionJoin join) : base (join){}

        /// <summary>
        /// The list of criteria that are joined by this condition.
        /// </summary>
        public IList<Criterion>     Criteria {get {return m_criteria;}}

        /// <summary>
        /// Make a deep copy of this condition (and all its child criteria).
        /// </summary>
        public override Criterion   Clone ()
            {
            Condition condition = new Condition (Join);
            foreach (Criterion criterion in m_criteria)
                condition.m_criteria.Add (criterion.Clone());
            return condition;
            }

        /// <summary>
        /// Build a string from the property specification where appropriate for use as an ECExpression.
        /// </summary>
        public override string      ExpressionString
            {
            get
                {
                StringBuilder builder = new StringBuilder ();
                // For A(And), B(Or), C the text is "A AndAlso B OrElse C"; the last criterion's
                // Join is never written.
                for (int i = 0; i < m_criteria.Count; i++)
                    {
                    Criterion criterion = m_criteria[i];
                    // Only nested Conditions get parentheses, so a group's joins do not mix with
                    // its parent's.
                    bool parens = (null != criterion as Condition);
                    if (parens) builder.Append ("(");
                    builder.Append (criterion.ExpressionString);
                    if (parens) builder.Append (")");
                    if (i < (m_criteria.Count - 1))
                        {
                        builder.Append (" ");
                        builder.Append (GetJoinString (criterion.Join));
                        builder.Append (" ");
                        }
                    }
                return builder.ToString ();
                }
            }
        }

    /// <summary>
    /// A criterion that is a property with a value.
    /// </summary>
    public partial class PropertyCriterion : Criterion
        {

        /// <summary>
        /// This enum represents the different ways that properties can compare against each other or
        /// against constant values.
        /// </summary>
        public enum Operator
            {
            /// <summary>
            /// This property must be less than or equal to the comparand.
            /// </summary>
            LessEqual           = 59,

            /// <summary>
            /// This property must be greater than or equal to the comparand.
            /// </summary>
            GreaterEqual        = 60,

            /// <summary>
            /// This property must be less than the comparand.
            /// </summary>
            Less                = 61,

            /// <summary>
            /// This property must be greater than the comparand.
            /// </summary>
            Greater             = 62,

            /// <summary>
            /// This property must be equal to the comparand.
            /// </summary>
            Equal               = 63,

            /// <summary>
            /// This property must not be equal to the comparand.
            /// </summary>
            NotEqual            = 64,

            /// <summary>
            /// This property must resolve to the comparand (currently only supported for anyMatching).
            /// </summary>
            ResolvesTo          = 200,

            /// <summary>
            /// This property must not resolve to the comparand (currently only supported for anyMatching).
            /// </summary>
            DoesNotResolveTo    = 201

            };

        /// <summary>
        /// Convert from a private query to a public SDK
        /// </summary>
        internal static ExpressionToken OperatorToToken (PropertyCriterion.Operator op)
            {
            // ResolvesTo and DoesNotResolveTo have no token and map to 0; every other value is
            // cast directly because the enum values equal the token numbers.
            return (PropertyCriterion.Operator.ResolvesTo == op || PropertyCriterion.Operator.DoesNotResolveTo == op) 
                ? 0 
                : (ExpressionToken)op;
            }

        /// <summary>
        /// Convert from a public SDK to a private query's operator.
        /// </summary>
        internal static bool TokenToOperator (ref PropertyCriterion.Operator op, ExpressionToken tok)
            {
            // Only tokens 59 through 64, the six relational operators, map back; anything else
            // reports false and leaves Equal in op.
            if (tok >= (ExpressionToken) Operator.LessEqual && tok <= (ExpressionToken) Operator.NotEqual)
                {
                op = (PropertyCriterion.Operator)tok;
                return true;
                }
            else
                {
                op = Operator.Equal;
                return false;
                }
            }

        private PropertySpecification   m_property;
        private UnitInfo                m_units;
        private Operator                m_comparisonOperator = Operator.Equal;
        private bool                    m_caseInsensitiveComparison = false;
        private object                  m_comparand;

        /// <summary>
        /// Create a simple criterion.
        /// </summary>
        public PropertyCriterion (PropertySpecification spec, Operator op, object rhs, CriterionJoin join) : base(join)
            {
            m_property = spec;
            m_comparisonOperator = op;
            m_comparand = rhs;
            m_caseInsensitiveComparison = false;
            }

        /// <summary>
        /// The property that will compare to the constant on the right side of the operator.
        /// </summary>
        public PropertySpecification Property {get {return m_property;}}

        /// <summary>
        /// The value on the left side will be interpreted as being in these units.
        /// </summary>
        public UnitInfo Units {get {return m_units;} set {m_units = value;}}

        /// <summary>
        /// The operator between the property and the value.
        /// </summary>
        public Operator ComparisonOperator {get {return m_comparisonOperator;} set {m_comparisonOperator = value;}}

        /// <summary>
        /// Whether to ignore the case of characters when comparing string properties.
        /// </summary>
        public bool CaseInsensitiveComparison {get {return m_caseInsensitiveComparison;} set {m_caseInsensitiveComparison = value;}}

        /// <summary>
        /// The constant on the right side of the operator.
        /// </summary>
        public object Comparand {get {return m_comparand;} set {m_comparand = value;}}

        /// <summary>
        /// Make a deep copy of this criterion.
        /// </summary>
        public override Criterion Clone ()
            {
            PropertySpecification spec = (PropertySpecification) m_property.Clone ();
            object comparand = m_comparand;
            // Comparands that are not ICloneable, including strings and boxed values, are shared
            // rather than copied.
            if (null != comparand as ICloneable)
                comparand = ((ICloneable) comparand).Clone ();
            // Units are not passed to the copy, so a clone has null Units.
            PropertyCriterion clone =  new PropertyCriterion (spec, m_comparisonOperator, comparand, Join);
            clone.m_caseInsensitiveComparison = m_caseInsensitiveComparison;
            return clone;
            }
        }

    /// <summary>
    /// Describes a criterion for an array property that has a set of elements that must either all match a criterion
    /// or any match a criterion.
    /// </summary>
    public partial class ArrayCriterion : PropertyCriterion
        {
        /// <summary>
        /// Specifies a criterion that must match every element in an array property.
        /// </summary>
        public enum PropertyType
            {
            /// <summary>
            /// Only one element in the array must match the criterion for the array criterion to succeed.
            /// </summary>
            Any,

            /// <summary>
            /// Every element in the array must match the criterion for the array criterion to succeed.
            /// </summary>
            All
            }

        private PropertyType            m_type;
        private string                  m_subAccessString;
        private string                  m_innerSymbol;

        /// <summary>
        /// Say whether this criterion requires any property, or all properties to match the criterion.
        /// </summary>
        public PropertyType Type {get {return m_type;} set {m_type = value;}}

        /// <summary>
        /// If not null, this string represents an ECExpression to reach into the properties of each element in the array when performing matches.
        /// For example, if the array contains Reinforcement points, each array element will be a Point3d. To match points with X greater than 0, you
        /// could create an ArrayCriterion and set its sub-accessString to "X", set its comparison operator to "GT", and specify a comparand of 0.
        /// The sub access string can be null, in which case the entire member of the array is used in the match.
        /// </summary>
        public string SubAccessString {get {return m_subAccessString;} set {m_subAccessString = value;}}

        /// <summary>
        /// For internal use only. The inner symbol name to associate with the inner elements.
        /// </summary>
        public string InnerSymbolName {get {return m_innerSymbol;} set {m_innerSymbol = value;}}

        /// <summary>
        /// Create a criterion for an array property with the specified type and sub-access string.
        /// </summary>
        public ArrayCriterion (PropertySpecification spec, Operator op, object rhs, CriterionJoin join, PropertyType type, string subAccessString, string innerSymbolName)
            : base (spec, op, rhs, join)
            {
            m_type = type;
            m_subAccessString = subAccessString;
            m_innerSymbol = innerSymbolName;
            }

        /// <summary>
        /// Get a string that represents an expression for an EC query.
        /// </summary>
        public override string ExpressionString
            {
            get
                {
                StringBuilder builder = new StringBuilder ();
                builder.Append (Property.ExpressionString);
                builder.Append (".");
                // For symbol "p", sub-access "X", operator Greater and comparand 0 this gives
                // roughly "spec.AnyMatches(p=>p.X > 0)", with the comparison text from
                // AppendComparisonExpression.
                builder.Append (PropertyType.Any == m_type ? "AnyMatches(" : "AllMatch(");
                builder.Append (m_innerSymbol);
                builder.Append ("=>");
                builder.Append (m_innerSymbol);
                // With no sub-access string the whole array member is compared.
                if (!String.IsNullOrEmpty (m_subAccessString))
                    {
                    builder.Append (".");
                    builder.Append (m_subAccessString);
                    }
                AppendComparisonExpression (builder);
                builder.Append (")");
                return builder.ToString ();
                }
            }

        /// <summary>
        /// Make a copy of this class.
        /// </summary>
        public override Criterion Clone ()
            {
            PropertySpecification prop = (PropertySpecification)Property.Clone();
            object comparand = Comparand;
            if (null != comparand as ICloneable)
                comparand = ((ICloneable) comparand).Clone ();
            // Like the base Clone, this copy drops Units, and it also drops
            // CaseInsensitiveComparison.
            return new ArrayCriterion (prop, this.ComparisonOperator, comparand, this.Join, m_type, m_subAccessString, m_innerSymbol);
            }
        }

    /// <summary>
    /// An ECClass restriction on the query.
    /// </summary>
    public partial class ClassCriterion : Criterion
        {
        private string              m_symbolName;
        private string              m_classname;
        private string              m_schemaname;
        private bool                m_testPositive;

        /// <summary>
        /// Create a simple criterion.
        /// </summary>
        /// <param name="positiveMatch">true if this criterion should return true for matching ECClasses, false if the condition is that the ECObjects
        /// must not be part of the specified ECClass.</param>
        public ClassCriterion (string symbol, string ecclass, string schema, bool positiveMatch, CriterionJoin join) : base(join)
            {
            m_symbolName    = symbol;
            m_classname     = ecclass;
            m_schemaname    = schema;
            m_testPositive  = positiveMatch;
            }

        /// <summary>
        /// Make a deep copy of this class.
        /// </summary>
        public override Criterion Clone ()
            {
            return new ClassCriterion (this.m_symbolName, this.m_classname, this.m_schemaname, this.m_testPositive, this.Join);
            }

        /// <summary>
        /// The symbol name for the ECClass that this test will apply to (or not apply to if it's inverted).
        /// </summary>
        public string SymbolName {get {return m_symbolName;} set {if (!String.IsNullOrEmpty (value)) m_symbolName = value;}}

        /// <summary>
        /// The name of the ECClass that this criterion should test.
        /// </summary>
        public string ClassName {get {return m_classname;} set {if (!String.IsNullOrEmpty (value)) m_classname = value;}}

        /// <summary>
        /// The schema name for the schema that contains the ECClass to test.
        /// </summary>
        public string SchemaName {get {return m_schemaname;} set {if (!String.IsNullOrEmpty (value)) m_schemaname = value;}}

        /// <summary>
        /// whether this criterion should return true for matching ECClasses, false if the condition is that the ECObjecst
        /// must not be part of the specified ECClass.
        /// </summary>
        public bool TestPositive {get {return m_testPositive;} set {m_testPositive = value;}}
        }

    /// <summary>
    /// Used to store an unrecognized expression criterion.
    /// </summary>
    public class UnrecognizedCriterion : Criterion
        {
        private string  m_expressionString;

        internal UnrecognizedCriterion (string expr, CriterionJoin join) : base (join)
            {
            m_expressionString = expr;
            }

        /// <summary>
        /// Make a deep copy of this class.
        /// </summary>
        public override Criterion   Clone()
            {
            // Only holds the raw text; it is passed on unchanged when the expression is rebuilt.
            return new UnrecognizedCriterion (this.ExpressionString, this.Join);
            }

        /// <summary>
        /// The expression string for the unrecognized criterion.
        /// </summary>
        public override string      ExpressionString {get {return m_expressionString;}}
        }

    #endregion // Criterion classes

    #region Specification classes

    /// <summary>
    /// Represents the specification of an ECProperty.
    /// </summary>
    public class PropertySpecification : ICloneable
        {
        private string      m_symbolName;
        private string      m_schemaName;
        private string      m_ecClassName;
        private string      m_accessString;

        /// <summary>
        /// Create a property specification with given parameters.
        /// </summary>
        public PropertySpecification (string symbolName, string schemaName, string className, string accessString)
            {
            m_symbolName    = symbolName;
            m_schemaName    = schemaName;
            m_ecClassName   = className;
            m_accessString  = accessString;
            }

        /// <summary>
        /// The symbol name within the query of the ECClass that has the ECProperty.
        /// </summary>
        public string SymbolName {get {return m_symbolName;} set {m_symbolName = value;}}

        /// <summary>
        /// The name of the ECSchema that contains the ECClass.
        /// </summary>
        public string SchemaName {get {return m_schemaName;} set {m_schemaName = value;}}

        /// <summary>
        /// The name of the ECClass that contains the ECProperty.
        /// </summary>
        public string ClassName {get {return m_ecClassName;} set {m_ecClassName = value;}}

        /// <summary>
        /// The access string for the ECProperty; this can be multiple segments, e.g. "MyPoint.X" if one of the members of the ECProperty is a struct.
        /// </summary>
        public string AccessString {get {return m_accessString;} set {m_accessString = value;}}

        /// <summary>
        /// Build a string from the property specification for use as an ECExpression.
        /// </summary>
        public virtual string       ExpressionString
            {
            get
                {
                StringBuilder builder = new StringBuilder ();
                // Gives "symbol.Schema::Class::Access", for example
                // "this.MySchema::Wall::MyPoint.X".
                builder.Append (m_symbolName);
                builder.Append (".");
                builder.Append (m_schemaName);
                builder.Append ("::");
                builder.Append (m_ecClassName);
                builder.Append ("::");
                builder.Append (m_accessString);
                return builder.ToString ();
                }
            }

        /// <summary>
        /// Create a clone of the specification.
        /// </summary>
        public virtual object       Clone()
            {
            return new PropertySpecification (m_symbolName, m_schemaName, m_ecClassName, m_accessString);
            }
        }

    #endregion // Specification classes

    #region FromQuery classes

    partial class NodeProcessor : IConditionContext
        {
        Condition m_condition;
        IConditionContext m_context;

        /// <summary>
        /// The condition is created before ProcessNode runs, so processing can add criteria to it;
        /// its join comes from the context.
        /// </summary>
        internal unsafe NodeProcessor (IConditionContext context, Node* node, bool ignoreParens)
            {
            m_context = context;
            m_condition = new Condition (DefaultJoin);
            ProcessNode (node, ignoreParens);
            }

        private unsafe void ConvertToCriterion (Node* node, CriterionJoin join)
            {
            ConvertToCriterion (node, join, false);
            }

        internal Condition GetCondition() { return m_condition; }

        /// <summary>
        /// With no parent context the defaults accept every name and join with And.
        /// </summary>
        public virtual CriterionJoin DefaultJoin { get { return (null != m_context) ? m_context.DefaultJoin : CriterionJoin.And; } }
        public virtual bool IsValidSymbolName (string name) { return (null != m_context) ? m_context.IsValidSymbolName (name) : true; }
        public virtual bool IsValidClassName (string schemaName, string className) { return (null != m_context) ? m_context.IsValidClassName (schemaName, className) : true; }
        public virtual bool IsValidProperty (PropertySpecification spec) { return (null != m_context) ? m_context.IsValidProperty (spec) : true; }
        }
        
    #endregion
}
