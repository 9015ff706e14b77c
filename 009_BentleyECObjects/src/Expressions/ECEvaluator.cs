/*
 * Expression-tree nodes that evaluate parsed EC expressions against an ECContext: member access,
 * indexing, unary and binary operators, assignment, method calls and IIf. Each node answers
 * GetValue for a readable value, or GetReference for a target that an outer dot, index or
 * assignment node can go on resolving; DotNode.GetNodeValue turns such a reference into a value
 * and rejects arrays, lists, namespaces and structs. DotNode and LBracketNode cache the reference
 * they resolve until ResetValue, and the nodes here pass ResetValue down to their children, so a
 * tree reused for a new evaluation must be reset first. Binary nodes evaluate left then right and
 * pass both results to ApplyOperator, which maps the token onto an Operations routine; assignment,
 * call and IIf nodes override GetValue instead and refuse ApplyOperator.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.Geometry;
using System;
using System.Globalization;

namespace Bentley.ECObjects.Expressions
    {
    #region DotNode
    /// <summary>
    /// Represents container.member: the container is resolved as a reference first, and the member
    /// name then selects a count, an element, a namespace symbol, a list member, a point coordinate
    /// or a struct member, depending on what the container turned out to be.
    /// </summary>
    public class DotNode : Node
        {
        //-------------------------------------------------------------------
        //
        internal DotNode(Node container, string memberName)
            {
            m_container = container;
            m_memberName = memberName;
            }

        //-------------------------------------------------------------------
        //
        public override bool HasError
            {
            // Always reports no error and does not consult the container, unlike UnaryNode and
            // BinaryNode, which pass the question on to their operands.
            get { return false; }
            }

        //-------------------------------------------------------------------
        //
        private Node m_container;
        public Node Container
            {
            get { return m_container; }
            }

        //-------------------------------------------------------------------
        //
        private string m_memberName;
        /// <summary>
        /// The member text as parsed; Count, Last and x/y/z are matched case-insensitively, while
        /// lookups in contexts, lists and structs receive the name as written.
        /// </summary>
        public string MemberName
            {
            get { return m_memberName; }
            }

        //-------------------------------------------------------------------
        //
        internal static ECEvaluationResult GetNodeValue(Node node, ECContext context)
            {
            // Shared by DotNode and LBracketNode to turn a resolved reference into a readable
            // value: only primitive properties, point members and plain values pass through, and
            // every other category raises a localized evaluator error that says why it has no
            // value.
            ECEvaluationResult result = node.GetReference(context);
            // The context is stamped onto the result, which for DotNode and LBracketNode is the
            // cached reference object itself, so a cached reference carries the context of its
            // latest read.
            result.ExpressionContext = context;

            switch (result.Category)
                {
                case ResultCategory.ArrayProperty:
                    // An array reached without an index or a Count/Last member cannot be read as a
                    // single value.
                    throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("NoArrayValue"));

                case ResultCategory.InstanceListSymbol:
                case ResultCategory.InstanceListValue:
                    // Lists must be narrowed by a member name, as in list.Name, before they yield
                    // a value.
                    throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("MemberNameRequired"));

                case ResultCategory.Namespace:
                    // A namespace on its own names no value; a member must follow it.
                    throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("NamespaceValue"));

                case ResultCategory.PrimitiveProperty:
                case ResultCategory.PointMember:
                case ResultCategory.Value:
                    // These categories already hold a readable value, so the reference is returned
                    // as is.
                    return result;

                case ResultCategory.StructProperty:
                    // A struct must be narrowed to one member before it can be read.
                    throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("StructValue"));

                default:
                    throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("NoValue"));
                }
            }


        //-------------------------------------------------------------------
        //
        public override ECEvaluationResult GetValue(ECContext context)
            {
            return DotNode.GetNodeValue(this, context);
            }

        //-------------------------------------------------------------------
        //
        public override void ResetValue()
            {
            // Clearing the cache and then resetting the container makes the next GetReference walk
            // the whole chain again; without this, a changed array length or property would keep
            // its earlier result.
            m_reference = null;
            m_container.ResetValue();
            }


        //-------------------------------------------------------------------
        //
        private ECEvaluationResult m_reference;

        //-------------------------------------------------------------------
        //
        public ECEvaluationResult GetReference(ECContext context, bool allowInstanceMethod)
            {
            // Returns the cached reference when one exists. allowInstanceMethod only affects the
            // list case: CallNode passes true so that list.Method(...) resolves Method as a method
            // symbol instead of as a member access string.
            if (null != m_reference)
                return m_reference;

            // The container is resolved as a reference, not a value, so arrays, lists, namespaces
            // and structs keep their category for the switch below.
            ECEvaluationResult evaluationResult = m_container.GetReference(context);
            Symbol symbol;
            switch (evaluationResult.Category)
                {
                    case ResultCategory.ArrayProperty:
                        {
                        // Count yields an integer result built from the array's length at
                        // resolution time, e.g. an array of 4 elements gives 4; like any other
                        // reference, it stays cached until ResetValue.
                        if (0 == string.Compare(m_memberName, "Count", StringComparison.OrdinalIgnoreCase))
                            {
                            IECArrayValue arrayValue = (IECArrayValue) evaluationResult.PropertyValue;
                            return m_reference = new ECEvaluationResult(ECObjects.IntegerType, arrayValue.Count);
                            }

                        if (0 == string.Compare(m_memberName, "Last", StringComparison.OrdinalIgnoreCase))
                            {
                            IECArrayValue arrayValue = (IECArrayValue) evaluationResult.PropertyValue;
                            // Last reads the element at Count - 1, so for 4 elements it reads
                            // index 3, and wraps that element's property value as the reference.
                            return m_reference = new ECEvaluationResult(arrayValue[arrayValue.Count - 1]);
                            }

                        // Any other member name on an array is rejected.
                        throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("InvalidArrayMember"));
                        }
                    case ResultCategory.Namespace:
                        {
                        // Members of a namespace are looked up in the namespace's own context, not
                        // in the context passed to this call.
                        NamespaceSymbol namespaceSymbol = evaluationResult.Symbol as NamespaceSymbol;
                        ECContext namespaceContext = namespaceSymbol.NamedContext;
                        symbol = namespaceContext.Find(m_memberName, true);
                        if (null == symbol)
                            {
                            throw new ECExpressionsException.EvaluatorException(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("SymbolNotFound"), m_memberName));
                            }
                        // The symbol is converted to its evaluation result, and that result's
                        // category drives any further dot, index or call node.
                        return m_reference = (ECEvaluationResult.GetEvaluationResult(symbol));
                        }
                    case ResultCategory.InstanceListSymbol:
                    case ResultCategory.InstanceListValue:
                        {
                        ECInstanceList instanceList = evaluationResult.InstanceList;
                        if (allowInstanceMethod)
                            {
                            // Method names are looked up in the evaluation context passed in, not
                            // in the list, and must be instance-list methods; the result pairs the
                            // symbol with the list so CallNode can pass the list as the first
                            // argument.
                            symbol = context.Find(m_memberName, true);
                            if (null == symbol)
                                throw new ECExpressionsException.EvaluatorException(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("SymbolNotFound"), m_memberName));

                            if (!(symbol is InstanceListMethodSymbol))
                                throw new ECExpressionsException.EvaluatorException(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("NotInstanceMethod"), m_memberName));

                            return m_reference = (new ECEvaluationResult(symbol, instanceList));
                            }
                        // Without a call, the member name is evaluated as an access string against
                        // the list, and a null result means no member matched.
                        m_reference = (ECEvaluator.EvaluateAccessString(instanceList, m_memberName));
                        if (null == m_reference)
                            {
                            throw new ECExpressionsException.EvaluatorException(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("SymbolNotFound"), m_memberName));
                            }
                        return m_reference;
                        }
                    case ResultCategory.PrimitiveProperty:
                        {
                        //some assemblies return math objects as their native
                        //value. For example DPoint3d.

                        if (!(evaluationResult.NativeValue is DPoint3d))
                            {
                            // Any primitive whose native value is not a DPoint3d has no members.
                            throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("NoMemberOfPrim"));
                            }

                        // Point members are single letters, so names such as Origin.xy or
                        // Origin.len fail here before any letter is examined.
                        if (1 != m_memberName.Length)
                            {
                            throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("OnlyPointMembers"));
                            }

                        // The letter maps case-insensitively to a coordinate index: x or X to 0, y
                        // or Y to 1, z or Z to 2; for Origin.Y the accessor is built for index 1.
                        char memberCode = m_memberName[0];
                        int index = 0;

                        if ('x' == memberCode || 'X' == memberCode)
                            {
                            index = 0; //'x'
                            }
                        else if ('y' == memberCode || 'Y' == memberCode)
                            {
                            index = 1; //'y'
                            }
                        else if ('z' == memberCode || 'Z' == memberCode)
                            {
                            index = 2; //'z'
                            }
                        else
                            {
                            throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("OnlyPointMembers"));
                            }

                        // The accessor is a PointMember result, which GetNodeValue reads and
                        // AssignmentNode writes through as a double.
                        return m_reference = ECEvaluationResult.GetPointMemberAccessor(evaluationResult, index);
                        }
                    case ResultCategory.StructProperty:
                        {
                        //
                        // A member of a struct will return an IECPropertyValue of the child.
                        //
                        IECStructValue structValue = (IECStructValue) evaluationResult.PropertyValue;
                        // The member value is read through the struct's indexer with the name as
                        // written and wrapped as the new reference.
                        IECPropertyValue value = structValue[m_memberName];
                        return m_reference = new ECEvaluationResult(value);
                        }


                default:
                    // Values, methods and any other category have no members.
                    throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("NoValue"));
                }
            }

        //-------------------------------------------------------------------
        //
        public override ECEvaluationResult GetReference(ECContext context)
            {
            // Plain member access never resolves instance methods; only CallNode asks for that.
            return GetReference(context, false);
            }
        }

    #endregion DotNode

    #region LBracketNode
    /// <summary>
    /// Represents container[index]: the index expression is evaluated as a value, then used as a
    /// numeric position for arrays or as a name for lists, namespaces and structs.
    /// </summary>
    public class LBracketNode : Node
        {
        //-------------------------------------------------------------------
        //
        internal LBracketNode(Node container, Node index)
            {
            m_container = container;
            m_index = index;
            }

        //-------------------------------------------------------------------
        //
        public override bool HasError
            {
            // Reports no error of its own, whatever the container or index node holds.
            get { return false; }
            }

        //-------------------------------------------------------------------
        //
        public override ECEvaluationResult GetValue(ECContext context)
            {
            // The value is taken from the reference in the same way as DotNode does, so a bracket
            // expression used as a value reads the element or member it reached.
            return DotNode.GetNodeValue(this, context);
            }

        //-------------------------------------------------------------------
        //
        public override void ResetValue()
            {
            // Both the container and the index are reset, since either one may depend on data that
            // changed between evaluations.
            m_reference = null;
            m_container.ResetValue();
            m_index.ResetValue();
            }


        //-------------------------------------------------------------------
        //
        private ECEvaluationResult m_reference;

        //-------------------------------------------------------------------
        //
        private Node m_container, m_index;

        //-------------------------------------------------------------------
        //
        public override ECEvaluationResult GetReference(ECContext context)
            {
            // The cached reference is reused until ResetValue clears it, so the index expression
            // is evaluated only on the first resolution.
            if (null != m_reference)
                return m_reference;

            // As in DotNode, the container is resolved as a reference so that its category is
            // preserved.
            ECEvaluationResult evaluationResult = m_container.GetReference(context);
            switch (evaluationResult.Category)
                {
                    case ResultCategory.ArrayProperty:
                        {
                        //
                        // Left was an array property, so just retrieve the item at the numeric offset.
                        //
                        ECEvaluationResult indexExpressionResult = m_index.GetValue(context);
                        // The index is read as an integer, e.g. Points[2] reads the element at
                        // position 2, and that element is wrapped as the reference.
                        int index = indexExpressionResult.IntValue;
                        IECArrayValue arrayValue = evaluationResult.PropertyValue as IECArrayValue;
                        return m_reference = new ECEvaluationResult(arrayValue[index]);
                        }
                    case ResultCategory.InstanceListSymbol:
                    case ResultCategory.InstanceListValue:
                        {
                        ECInstanceList instanceList = evaluationResult.InstanceList;
                        ECEvaluationResult indexResult = m_index.GetValue(context);
                        // The index's string value serves as an access string, so list['Name']
                        // resolves like list.Name, but the name can be computed at run time.
                        string accessString = indexResult.StringValue;
                        m_reference = ECEvaluator.EvaluateAccessString(instanceList, accessString);
                        if (null == m_reference)
                            {
                            throw new ECExpressionsException.EvaluatorException(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("SymbolNotFound"), accessString));
                            }
                        return m_reference;
                        }
                    case ResultCategory.Namespace:
                        {
                        NamespaceSymbol namespaceSymbol = evaluationResult.Symbol as NamespaceSymbol;
                        ECContext namespaceContext = namespaceSymbol.NamedContext;
                        ECEvaluationResult indexResult = m_index.GetValue(context);
                        string accessString = indexResult.StringValue;
                        // As in DotNode, the name is resolved in the namespace's own context.
                        Symbol symbol = namespaceContext.Find(accessString, true);
                        if (null == symbol)
                            {
                            throw new ECExpressionsException.EvaluatorException(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("SymbolNotFound"), accessString));
                            }
                        return m_reference = (ECEvaluationResult.GetEvaluationResult(symbol));
                        }
                    case ResultCategory.PrimitiveProperty:
                        {
                        // Primitives, including points, cannot be indexed; point coordinates are
                        // reachable only through dot access.
                        throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("CantIndexPrimitive"));
                        }

                    case ResultCategory.StructProperty:
                        {
                        //
                        // A member of a struct will return an IECPropertyValue of the child.
                        //
                        IECStructValue structValue = (IECStructValue) evaluationResult.PropertyValue;
                        // The index is read as a string member name and looked up with
                        // GetPropertyValue; a null result raises SymbolNotFound with that name.
                        ECEvaluationResult memberNameResult = m_index.GetValue(context);
                        string memberName = memberNameResult.StringValue;
                        IECPropertyValue value = structValue.GetPropertyValue(memberName);
                        if (null == value)
                            {
                            throw new ECExpressionsException.EvaluatorException(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("SymbolNotFound"), memberName));
                            }
                        return m_reference = new ECEvaluationResult(value);
                        }

                default:
                    // Values, methods and any other category have no indexer.
                    throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("CantApplyIndexer"));
                }
            }
        }

    #endregion LBracketNode

    #region UnaryNode

    /// <summary>
    /// Base for nodes with one operand; error state and reset are passed on to the operand, and
    /// nothing is cached at this level.
    /// </summary>
    public abstract class UnaryNode : Node
        {
        internal UnaryNode(Node left)
            {
            m_left = left;
            }

        private Node m_left;
        public Node Left
            {
            get { return m_left; }
            }

        public override bool HasError
            {
            get { return m_left.HasError; }
            }

        public override void ResetValue()
            {
            m_left.ResetValue();
            }

        }

    /// <summary>
    /// Applies a unary plus, minus or not token to the value of its single operand.
    /// </summary>
    public class UnaryArithmeticNode : UnaryNode
        {
        internal UnaryArithmeticNode(TokenCategory tokenID, Node left)
            : base(left)
            {
            m_operator = tokenID;
            }

        public override ECEvaluationResult GetValue(ECContext context)
            {
            // The operand is evaluated first, then the operator token selects the transformation.
            ECEvaluationResult result = Left.GetValue(context);

            switch (m_operator)
                {
                case TokenCategory.Plus:
                    // Unary plus hands back the operand's own result object without conversion.
                    return result;
                case TokenCategory.Minus:
                    return Operations.PerformUnaryMinus(result);
                case TokenCategory.Not:
                    return Operations.PerformUnaryNot(result);
                default:
                    // Any other token is reported by name in a localized message.
                    throw new ECExpressionsException.EvaluatorException(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("UnrecogUnary"), m_operator.ToString()));
                }
            }

        private TokenCategory m_operator;
        }
    #endregion UnaryNode

    #region BinaryNode
    /// <summary>
    /// Base for nodes with two operands: GetValue evaluates left, then right, and passes both
    /// results to ApplyOperator, so every operator that does not override GetValue, AndAlso and
    /// OrElse included, sees both operands fully evaluated.
    /// </summary>
    public abstract class BinaryNode : Node
        {
        /// <summary>
        /// Subclasses map their token to an Operations routine here; subclasses that override
        /// GetValue throw from it instead.
        /// </summary>
        public abstract ECEvaluationResult ApplyOperator(ECEvaluationResult leftValue, ECEvaluationResult rightValue);

        internal BinaryNode(Node left, Node right)
            {
            m_left = left;
            m_right = right;
            }

        private Node m_left;
        public Node Left
            {
            get { return m_left; }
            }

        private Node m_right;
        public Node Right
            {
            get { return m_right; }
            }

        public override bool HasError
            {
            // An error in either operand marks the whole node.
            get { return (m_left.HasError || m_right.HasError); }
            }

        public override ECEvaluationResult GetValue(ECContext context)
            {
            // Left is always evaluated before right, so any side effect in the left operand
            // happens first.
            ECEvaluationResult leftValue = m_left.GetValue(context);
            ECEvaluationResult rightValue = m_right.GetValue(context);
            ECEvaluationResult result = ApplyOperator(leftValue, rightValue);
            return result;
            }

        public override void ResetValue()
            {
            m_left.ResetValue();
            // Right can be null, as for a call without arguments, so it is reset only when
            // present.
            if (m_right != null)
                m_right.ResetValue();
            }
            }

    #endregion BinaryNode
    #region ArithmeticNode
    /// <summary>
    /// Applies a binary arithmetic or concatenation token to two operands that are already
    /// evaluated.
    /// </summary>
    public class ArithmeticNode : BinaryNode
        {
        private TokenCategory m_operator;

        internal ArithmeticNode(TokenCategory operatorType, Node left, Node right) : base(left, right) { m_operator = operatorType; }

        public override Bentley.ECObjects.Expressions.ECEvaluationResult ApplyOperator(Bentley.ECObjects.Expressions.ECEvaluationResult leftValue, Bentley.ECObjects.Expressions.ECEvaluationResult rightValue)
            {
            // Each token maps to exactly one Operations routine, which receives both results
            // unchanged.
            switch (m_operator)
                {
                case TokenCategory.Plus:
                    return Operations.PerformAddition(leftValue, rightValue);
                case TokenCategory.Minus:
                    return Operations.PerformSubtraction(leftValue, rightValue);
                case TokenCategory.Star:
                    return Operations.PerformMultiplication(leftValue, rightValue);
                case TokenCategory.Slash:
                    return Operations.PerformDivision(leftValue, rightValue);
                case TokenCategory.Mod:
                    return Operations.PerformMod(leftValue, rightValue);
                case TokenCategory.Concatenate:
                    return Operations.PerformConcatenation(leftValue, rightValue);
                case TokenCategory.IntegerDivide:
                    return Operations.PerformIntegerDivision(leftValue, rightValue);
                case TokenCategory.Exponentiation:
                    return Operations.PerformExponentiation(leftValue, rightValue);
                }

            // A token with no mapping here, such as a shift or comparison token, falls through to
            // a localized not-implemented error.
            throw new ECExpressionsException.EvaluatorException(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("OperatorNotImpl"), m_operator.ToString()));
            }
        }
    #endregion ArithmeticNode
    #region ShiftNode
    /// <summary>
    /// Passes its own token to PerformShift along with both operands, so that one routine serves
    /// every shift form.
    /// </summary>
    public class ShiftNode : BinaryNode
        {
        private TokenCategory m_operator;

        internal ShiftNode(TokenCategory operatorType, Node left, Node right) : base(left, right) { m_operator = operatorType; }

        public override Bentley.ECObjects.Expressions.ECEvaluationResult ApplyOperator(Bentley.ECObjects.Expressions.ECEvaluationResult leftValue, Bentley.ECObjects.Expressions.ECEvaluationResult rightValue)
            {
            return Operations.PerformShift(m_operator, leftValue, rightValue);
            }
        }
    #endregion ShiftNode
    #region BitWiseNode
    /// <summary>
    /// Calls the same junction routine that LogicalNode uses for And, Or and Xor, passing the token
    /// along with both operands.
    /// </summary>
    public class BitWiseNode : BinaryNode
        {
        private TokenCategory m_operator;

        internal BitWiseNode(TokenCategory operatorType, Node left, Node right) : base(left, right) { m_operator = operatorType; }

        public override Bentley.ECObjects.Expressions.ECEvaluationResult ApplyOperator(Bentley.ECObjects.Expressions.ECEvaluationResult leftValue, Bentley.ECObjects.Expressions.ECEvaluationResult rightValue)
            {
            return (Operations.PerformJunctionOperator(m_operator, leftValue, rightValue));
            }
        }
    #endregion BitWiseNode
    #region ComparisonNode
    /// <summary>
    /// Turns two operand results into a comparison result through the Operations test routines.
    /// </summary>
    public class ComparisonNode : BinaryNode
        {
        private TokenCategory m_operator;

        /// <summary>
        /// Exposed so callers can see which comparison the node performs without evaluating it.
        /// </summary>
        public TokenCategory Operator
            {
            get { return m_operator; }
            }

        internal ComparisonNode(TokenCategory operatorType, Node left, Node right) : base(left, right) { m_operator = operatorType; }

        public override Bentley.ECObjects.Expressions.ECEvaluationResult ApplyOperator(Bentley.ECObjects.Expressions.ECEvaluationResult leftValue, Bentley.ECObjects.Expressions.ECEvaluationResult rightValue)
            {
            // LessEqual and Greater both call PerformGreaterThanTest, and GreaterEqual and Less
            // both call PerformLessThanTest; the boolean argument is true for LessEqual and
            // GreaterEqual and false for the strict forms, and for the equality routine it is true
            // only for NotEqual.
            switch (m_operator)
                {
                case TokenCategory.LessEqual:
                    return Operations.PerformGreaterThanTest(true, leftValue, rightValue);
                case TokenCategory.GreaterEqual:
                    return Operations.PerformLessThanTest(true, leftValue, rightValue);
                case TokenCategory.Less:
                    return Operations.PerformLessThanTest(false, leftValue, rightValue);
                case TokenCategory.Greater:
                    return Operations.PerformGreaterThanTest(false, leftValue, rightValue);
                case TokenCategory.Equal:
                    return Operations.PerformEqualityTest(false, leftValue, rightValue);
                case TokenCategory.NotEqual:
                    return Operations.PerformEqualityTest(true, leftValue, rightValue);
                case TokenCategory.Like:
                    return Operations.PerformLikeTest(leftValue, rightValue);
                }

            // An unmapped token is reported by name in an unlocalized message.
            throw new ECExpressionsException.EvaluatorException("Unexpected comparison operator " + m_operator.ToString());
            }
        }
    #endregion ComparisonNode
    #region LogicalNode
    /// <summary>
    /// Handles And, Or and Xor through the junction routine and AndAlso and OrElse through their
    /// own routines; as a BinaryNode, both operands are already evaluated when ApplyOperator runs.
    /// </summary>
    public class LogicalNode : BinaryNode
        {
        private TokenCategory m_operator;

        public TokenCategory Operator
            {
            get { return m_operator; }
            }

        internal LogicalNode(TokenCategory operatorType, Node left, Node right) : base(left, right) { m_operator = operatorType; }

        public override Bentley.ECObjects.Expressions.ECEvaluationResult ApplyOperator(Bentley.ECObjects.Expressions.ECEvaluationResult leftValue, Bentley.ECObjects.Expressions.ECEvaluationResult rightValue)
            {
            switch (m_operator)
                {
                    case TokenCategory.And:
                    case TokenCategory.Or:
                    case TokenCategory.Xor:
                        // These three tokens share the junction routine with BitWiseNode; the
                        // token passed along tells the routine which to apply.
                        return Operations.PerformJunctionOperator(m_operator, leftValue, rightValue);
                    case TokenCategory.AndAlso:
                        return Operations.PerformLogicalAnd(leftValue, rightValue);
                    case TokenCategory.OrElse:
                        return Operations.PerformLogicalOr(leftValue, rightValue);
                }

            throw new ECExpressionsException.EvaluatorException("ApplyOperator: operator type " + m_operator.ToString() + " not implemented");
            }
        }
    #endregion LogicalNode
    #region AssignmentNode
    /// <summary>
    /// Writes a value through the reference on its left; the subtype token is None for plain
    /// assignment, or the operator of a compound form such as +=.
    /// </summary>
    public class AssignmentNode : BinaryNode
        {
        internal AssignmentNode(Node left, Node right, TokenCategory subtype)
            : base(left, right)
            {
            m_subtype = subtype;
            }

        /// <summary>
        /// Computes the value to store: with None the right result is used unchanged; otherwise the
        /// left reference's current value is combined with the right, e.g. x *= 3 with x holding 4
        /// yields PerformMultiplication(4, 3).
        /// </summary>
        private static ECEvaluationResult PerformOperation(TokenCategory operation, ECEvaluationResult left, ECEvaluationResult right)
            {
            switch (operation)
                {
                case TokenCategory.None:
                    return right; // straight assignment; no operation to perform first.
                case TokenCategory.Star:
                    return Operations.PerformMultiplication(left, right);
                case TokenCategory.Slash:
                    return Operations.PerformDivision(left, right);
                case TokenCategory.IntegerDivide:
                    return Operations.PerformIntegerDivision(left, right);
                case TokenCategory.Exponentiation:
                    return Operations.PerformExponentiation(left, right);
                case TokenCategory.Plus:
                    return Operations.PerformAddition(left, right);
                case TokenCategory.Minus:
                    return Operations.PerformSubtraction(left, right);
                case TokenCategory.Concatenate:
                    return Operations.PerformConcatenation(left, right);
                // All three shift tokens share PerformShift, which receives the token itself.
                case TokenCategory.ShiftLeft:
                case TokenCategory.ShiftRight:
                case TokenCategory.UnsignedShiftRight:
                    return Operations.PerformShift(operation, left, right);
                }

            // A subtype outside this list, such as a comparison token, is rejected.
            throw new ECExpressionsException.EvaluatorException("Don't know how to handle assignment modifier.");
            }

        public override ECEvaluationResult GetValue(ECContext context)
            {
            // The left side is resolved as a reference so it can be written, while the right side
            // is an ordinary value.
            ECEvaluationResult leftResult = Left.GetReference(context);
            ECEvaluationResult rightResult = Right.GetValue(context);
            switch (leftResult.Category)
                {
                case ResultCategory.PointMember:
                    // A point coordinate stores the computed result as a double, e.g. Origin.x +=
                    // 1.5 with x at 2 stores PerformAddition(2, 1.5) as a double.
                    rightResult = AssignmentNode.PerformOperation(m_subtype, leftResult, rightResult);
                    leftResult.ExpressionValue = rightResult.DoubleValue;
                    break;
                case ResultCategory.PrimitiveProperty:
                    bool consumed = false;

                    rightResult = AssignmentNode.PerformOperation(m_subtype, leftResult, rightResult);
                    // Coordinates, Distance, Area, Volume and Color properties are written in a
                    // form specific to their type and marked consumed; other extended types and
                    // plain properties fall through to the general write below.
                    if (leftResult.HasStandardExtendedType)
                        {
                        ECPropertyPane.PropertyExtendedType extendedType = leftResult.StandardExtendedType;
                        switch (extendedType)
                            {
                            case ECPropertyPane.PropertyExtendedType.Coordinates:
                                // Coordinates receive the computed expression value as it stands.
                                leftResult.ExpressionValue = rightResult.ExpressionValue;
                                consumed = true;
                                break;
                            case ECPropertyPane.PropertyExtendedType.Distance:
                            case ECPropertyPane.PropertyExtendedType.Area:
                            case ECPropertyPane.PropertyExtendedType.Volume:
                                // Distance, area and volume are stored from the double form of the
                                // result.
                                leftResult.ExpressionValue = rightResult.DoubleValue;
                                consumed = true;
                                break;
                            case ECPropertyPane.PropertyExtendedType.Color:
                                // Colors are stored from the string form of the result, through
                                // NativeValue.
                                leftResult.NativeValue = rightResult.StringValue;
                                consumed = true;
                                break;
                            default:
                                break;
                            }
                        }
                    if (!consumed)
                        {
                        // When both sides share an EC type, the expression value is copied;
                        // otherwise the native value is assigned through the NativeValue setter.
                        if (leftResult.ExpressionECType == rightResult.ExpressionECType)
                            leftResult.ExpressionValue = rightResult.ExpressionValue;
                        else
                            leftResult.NativeValue = rightResult.NativeValue;
                        }
                    break;
                // Arrays, lists, namespaces, methods and structs cannot be assignment targets, and
                // each gets its own localized message.
                case ResultCategory.ArrayProperty:
                    throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("CantAssignArray"));

                case ResultCategory.InstanceListSymbol:
                case ResultCategory.InstanceListValue:
                    throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("CantAssignObject"));

                case ResultCategory.Namespace:
                    throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("CantAssignNamespace"));

                case ResultCategory.StaticMethod:
                    throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("CantAssignMethod"));

                case ResultCategory.StructProperty:
                    throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("CanAssignStruct"));

                default:
                    throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("CantAssignToThis"));
                }
            // The computed right value is returned, so the expression evaluates to what was
            // stored, e.g. x += 2 with x at 3 evaluates to the result of PerformAddition(3, 2).
            return rightResult;
            }


        public override ECEvaluationResult ApplyOperator(ECEvaluationResult leftValue, ECEvaluationResult rightValue)
            {
            // GetValue is overridden, so the generic operator path must never be reached for
            // assignments.
            throw new ECExpressionsException.EvaluatorException("Internal error: ApplyOperator not allowed for assignment");
            }
        private TokenCategory m_subtype;
        }
    #endregion AssignmentNode
    #region ArgumentTree
    /// <summary>
    /// Links call arguments into a tree that CallNode reads as nested to the left: arguments a, b,
    /// c form ArgumentTree(ArgumentTree(a, b), c), and IIf's two branches form one node. Only
    /// CallNode and IIfNode walk it, and it is never applied as an operator.
    /// </summary>
    public class ArgumentTreeNode : BinaryNode
        {
        internal ArgumentTreeNode(Node left, Node right)
            : base(left, right)
            { }

        public override Bentley.ECObjects.Expressions.ECEvaluationResult ApplyOperator(Bentley.ECObjects.Expressions.ECEvaluationResult leftValue, Bentley.ECObjects.Expressions.ECEvaluationResult rightValue)
            {
            // The tree node itself has no value of its own; its children are evaluated one by one
            // by the node that owns it.
            throw new ECExpressionsException.EvaluatorException("Cannot use ApplyOperator on ArgumentTree node");
            }
        }
    #endregion ArgumentTree
    #region CallNode
    /// <summary>
    /// Invokes a static method or an instance-list method; Left names the method, and Right holds
    /// the argument tree, or null when there are no arguments.
    /// </summary>
    public class CallNode : BinaryNode
        {
        internal CallNode(Node left, Node right)
            : base(left, right)
            { }

        public override Bentley.ECObjects.Expressions.ECEvaluationResult ApplyOperator(Bentley.ECObjects.Expressions.ECEvaluationResult leftValue, Bentley.ECObjects.Expressions.ECEvaluationResult rightValue)
            {
            throw new ECExpressionsException.EvaluatorException("CallNode.ApplyOperator not implemented");
            }

        /// <summary>
        /// Fills argArray in source order by recursing down the left spine first, then storing each
        /// right child at the next index; for ArgumentTree(ArgumentTree(a, b), c) starting at 0, it
        /// stores a at 0, b at 1 and c at 2. Only native values are stored, not evaluation results.
        /// </summary>
        private void ProcessArguments(ECContext context, Node argTree, ref int index, object[] argArray)
            {
            ArgumentTreeNode node = argTree as ArgumentTreeNode;
            if (null != node)
                {
                ProcessArguments(context, node.Left, ref index, argArray);
                ++index;
                // index is advanced before the store because the recursive call leaves it on the
                // slot it filled last.
                argArray[index] = node.Right.GetValue(context).NativeValue;
                }
            else
                {
                argArray[index] = argTree.GetValue(context).NativeValue;
                }
            }

        /// <summary>
        /// Builds the argument array, reserving slot 0 for the instance list when one is given;
        /// with no arguments and no list it returns null rather than an empty array.
        /// </summary>
        private object[] GetArgumentArray(ECContext context, ECInstanceList instanceList)
            {
            if (null == Right && null == instanceList)
                return null;

            Node argTreeNode = Right;
            // The count starts at 1 when an instance list takes the first slot.
            int argArrayLength = (null == instanceList) ? 0 : 1;
            if (null != argTreeNode)
                {
                //
                // Count how many args to see how big array should be, and
                // save the effort of dynamically resizing the arg array.
                //
                do
                    {
                    // Each step down the left spine adds one argument, and the final node that is
                    // not a tree adds the last; for a, b, c the loop counts 3, plus 1 when a list
                    // is present.
                    ++argArrayLength;
                    ArgumentTreeNode asTreeNode = argTreeNode as ArgumentTreeNode;
                    if (null == asTreeNode)
                        break;
                    argTreeNode = asTreeNode.Left;
                    }
                while (true);
                }

            //
            // Evaluate each arg node and save the value in the argument array.
            //
            object[] argArray = new object[argArrayLength];
            int index = 0;
            if (null != instanceList)
                {
                // The list goes first, so the method receives it as argument 0 and the call's own
                // arguments from 1 on.
                argArray[0] = instanceList;
                index = 1;
                }

            if (null != Right)
                {
                ProcessArguments(context, Right, ref index, argArray);
                }

            return argArray;
            }

        /// <summary>
        /// Invokes the method and requires it to return an ECInstanceList, which becomes a
        /// reference that an outer dot or index node can resolve, as in a call followed by .Name.
        /// Nothing is cached here, so every resolution invokes the method again.
        /// </summary>
        public override Bentley.ECObjects.Expressions.ECEvaluationResult GetReference(ECContext context)
            {
            ECEvaluationResult result;
            // A dot on the left is asked to allow instance methods, so list.Method resolves to the
            // method symbol bound to its list.
            DotNode dotNode = Left as DotNode;
            if (null != dotNode)
                result = dotNode.GetReference(context, true);
            else
                result = Left.GetReference(context);

            object method = null;
            // Static methods get only the call's own arguments; instance methods get the list
            // first.
            if (ResultCategory.StaticMethod == result.Category)
                {
                StaticMethodSymbol executable = result.Symbol as StaticMethodSymbol;
                object[] argList = GetArgumentArray(context, null);
                method = executable.ExecuteMethod(argList);
                }
            else if (ResultCategory.InstanceMethod == result.Category)
                {
                InstanceListMethodSymbol executable = result.Symbol as InstanceListMethodSymbol;
                object[] argList = GetArgumentArray(context, result.InstanceList);
                method = executable.ExecuteMethod(argList);
                }
            else
                throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("CantInvoke"));

            ECInstanceList asInstanceList = method as ECInstanceList;
            // Any return that is not a list, null included, cannot be dotted into or indexed, so
            // it raises an error.
            if (null == asInstanceList)
                throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("Can't use this as an LValue"));

            return ECEvaluationResult.GetEvaluationResult(asInstanceList);
            }


        /// <summary>
        /// Resolves and invokes the method the same way as GetReference, but wraps any return
        /// value, including one that is not a list, as a plain value result.
        /// </summary>
        public override Bentley.ECObjects.Expressions.ECEvaluationResult GetValue(ECContext context)
            {
            ECEvaluationResult result;
            DotNode dotNode = Left as DotNode;
            if (null != dotNode)
                result = dotNode.GetReference(context, true);
            else
                result = Left.GetReference(context);

            object method = null;
            if (ResultCategory.StaticMethod == result.Category)
                {
                StaticMethodSymbol executable = result.Symbol as StaticMethodSymbol;
                object[] argList = GetArgumentArray(context, null);
                method = executable.ExecuteMethod(argList);
                }
            else if (ResultCategory.InstanceMethod == result.Category)
                {
                InstanceListMethodSymbol executable = result.Symbol as InstanceListMethodSymbol;
                object[] argList = GetArgumentArray(context, result.InstanceList);
                method = executable.ExecuteMethod(argList);
                }
            else
                throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("CantInvoke"));

            return ECEvaluationResult.CreateValueResult(method);
            }
        }
    #endregion CallNode
    #region IIfNode
    /// <summary>
    /// Evaluates IIf(condition, whenTrue, whenFalse): Left is the condition, and Right is an
    /// ArgumentTreeNode whose Left and Right children are the two branches.
    /// </summary>
    public class IIfNode : BinaryNode
        {
        internal IIfNode(Node left, Node right) : base(left, right) { }

        public override Bentley.ECObjects.Expressions.ECEvaluationResult ApplyOperator(Bentley.ECObjects.Expressions.ECEvaluationResult leftValue, Bentley.ECObjects.Expressions.ECEvaluationResult rightValue)
            {
            throw new ECExpressionsException.EvaluatorException("IIfNode.ApplyOperator not implemented");
            }

        public override Bentley.ECObjects.Expressions.ECEvaluationResult GetValue(ECContext context)
            {
            // The condition is read through BooleanValue before either branch is touched.
            ECEvaluationResult leftResult = Left.GetValue(context);
            ArgumentTreeNode right = Right as ArgumentTreeNode;
            bool value = leftResult.BooleanValue;
            // Only the chosen branch is evaluated, so errors and side effects in the other branch
            // do not occur; this differs from BinaryNode.GetValue, which evaluates both sides.
            if (value)
                {
                return(right.Left.GetValue(context));
                }
            else
                {
                return(right.Right.GetValue(context));
                }
            }
        }
    #endregion IIfNode
    }
