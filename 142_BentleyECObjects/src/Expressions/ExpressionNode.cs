using System;
using System.Collections.Generic;
using System.Globalization;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Base class for all nodes.
    /// </summary>
    public abstract class Node
        {
        #region Internal

        /// <summary>
        /// method to create a property value, using accessString aware method in order to allow ordinal, name and spaceless access.
        /// </summary>
        /// <param name="instanceList">Instance list of which we want to get the property value.</param>
        /// <param name="propertyName">string representing the property.</param>
        /// <param name="options">Options controlling exception behavior.</param>
        /// <returns></returns>
        internal ECEvaluationResult ProcessPropertyAccessString(ECInstanceList instanceList, string propertyName, EvaluationOptions options)
            {
            // Only the first instance in the list that has a value for the name is used. Later
            // instances are not consulted even if they also define the property.
            IECPropertyValue property = null;

            foreach (IECInstance instance in instanceList)
                {
                // GetPropertyValue is given the raw name here. The ordinal, name and spaceless
                // lookup described above depends on that method, not on this loop.
                property = instance.GetPropertyValue(propertyName);

                // The loop stops at the first hit, so the order of instances in the list decides
                // which value wins when several define the same property.
                if (property != null)
                    break;
                }

            // This flag is passed to CreatePropertyResult. It marks the value as not coming from
            // an existing instance value, and member and index access below carry the mark
            // forward.
            bool isTemporary = false;
            
            // The fallback runs only when AllowNull is set. Without it, a property that has no
            // value in any instance is reported as not found, even if its class defines it.
            if (property == null && options.AllowNull)
                {
                // This can still return null if no instance's class defines the property. The
                // check below then reports PropertyNotFound in both modes.
                property = CreateNullPropertyValue(instanceList, propertyName);
                isTemporary = true;
                }
                
            // This is reached either when nothing was found and AllowNull is off, or when
            // AllowNull is on but no class defines the name.
            if (property == null)
                return HandleException(String.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("PropertyNotFound"), propertyName), options);

            // The temporary flag tells the result that this value was built for evaluation and did
            // not already exist on an instance.
            return ECEvaluationResult.CreatePropertyResult(property, this, options, isTemporary);
            }

        /// <summary>
        /// Builds a value for the property against the given container, without reading an existing
        /// value from it.
        /// </summary>
        internal static IECPropertyValue CreateTemporaryPropertyValue(IECValueContainer container, IECProperty ecProperty)
            {
            return ecProperty.CreateValue(container);
            }

        /// <summary>
        /// Returns a value for the first instance whose class defines the property, or null when
        /// none does. An empty list always yields null.
        /// </summary>
        internal static IECPropertyValue CreateNullPropertyValue(ECInstanceList instanceList, string propertyName)
            {
            // Try to find a property in one of the instances, to see if we can create a new propertyValue from an existing ECProperty.
            foreach (IECInstance instance in instanceList)
                {
                // The class definition is checked rather than the instance's values, so a property
                // defined but never set can still be resolved.
                IECClass ecClass = instance.ClassDefinition;

                IECProperty ecProperty = ecClass[propertyName];

                if (ecProperty != null)
                    return CreateTemporaryPropertyValue(instance, ecProperty);
                }

            // No property could be created, we give up here.
            return null;
            }

        /// <summary>
        /// Filters the result of a subexpression. If the options say so, exceptions are
        /// thrown up if they were contained in the result. Otherwise, the result is returned
        /// directly.
        /// </summary>
        /// <param name="result"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        protected ECEvaluationResult FilterResult (ECEvaluationResult result, EvaluationOptions options)
            {
            // Results pass through unchanged in two cases: when exceptions are not thrown, or when
            // the result is not an exception. Only an exception result in throwing mode leaves
            // this method by throw.
            if (!options.EvaluationThrowsExceptions || !result.IsException)
                return result;

            // If the evaluator exception has no node yet, record this node as the one that failed.
            ECExpressionsException.EvaluatorException eval = result.EvaluationException as ECExpressionsException.EvaluatorException;
            // An inner node that already recorded itself is kept, so the reported node is the
            // deepest one that failed, not each enclosing operator.
            if (eval != null && eval.ExceptionNode == null)
                eval.ExceptionNode = this;

            // Rethrows the stored exception object itself rather than wrapping it, so the
            // ExceptionNode recorded above travels with it.
            throw result.EvaluationException;
            }

        /// <summary>
        /// Creates an exception with the given text for this node. Throws it if the options
        /// say so, otherwise returns an ECEvaluationResult containing it.
        /// </summary>
        /// <param name="exceptionText">Localized exception text describing the problem.</param>
        /// <param name="options">EvaluationOptions object, controlling the exception behavior.</param>
        /// <returns></returns>
        /// <exception cref="ECExpressionsException.EvaluatorException"> if EvaluationThrowsExceptions is true</exception>
        internal ECEvaluationResult HandleException(string exceptionText, EvaluationOptions options, Exception innerException = null)
            {
            // Every exception made here names this node as the failing one. FilterResult keeps
            // that node when the exception passes up through parent operators.
            ECExpressionsException.EvaluatorException ex = new ECExpressionsException.EvaluatorException(exceptionText, innerException);
            ex.ExceptionNode = this;

            // In throwing mode the exception leaves from here. Callers that test the returned
            // result only see it in non-throwing mode.
            if (options.EvaluationThrowsExceptions)
                throw ex;

            // In non-throwing mode the failure becomes an ordinary result, and the caller decides
            // whether to propagate it.
            return new ECEvaluationResult(ex);
            }
        #endregion

        /// <summary>
        /// If true, the node contains an exception of some sort in the tree beneath it.
        /// </summary>
        public virtual bool HasError { get { return false; } }

        /// <summary>
        /// The text of the node as it stands in the expression (a name, a literal); empty for operator nodes.
        /// </summary>
        public virtual string NodeValue { get { return string.Empty; } }

        /// <summary>
        /// Returns the node and its children as text, prefixed by spaces for its depth in the tree.
        /// </summary>
        public virtual string ToString(int indentation)
            {
            return Indent(indentation) + GetType().Name + " (" + NodeValue + ")\n";
            }

        /// <summary>
        /// Returns the nodes of the tree under this node in-order; a leaf returns itself.
        /// </summary>
        public virtual IList<Node> InOrder()
            {
            return new List<Node>() { this };
            }

        internal static string Indent(int indentation) { return new string(' ', indentation); }

        internal static int Increment(int indentation) { return indentation + 2; }

        internal static void ConcatILists(ref IList<Node> first, IList<Node> second)
            {
            foreach (Node node in second)
                first.Add(node);
            }

        /// <summary>
        /// Gets the value from the node, which may be a literal or an expression.
        /// </summary>
        /// <returns>The ECEvaluationResult obtained from evaluating the node.</returns>
        public abstract ECEvaluationResult GetValue(ECContext context, EvaluationOptions options);

        /// <summary>
        /// Gets the value from the node, which may be a literal or an expression.
        /// </summary>
        /// <returns>The ECEvaluationResult obtained from evaluating the node.</returns>
        /// <exception cref="ECExpressionsException.EvaluatorException"> If value cannot be resolved</exception>
        public virtual ECEvaluationResult GetValue(ECContext context)
            {
            // This overload uses the legacy options, which, per its documentation, makes failures
            // throw instead of coming back as results.
            return GetValue (context, EvaluationOptions.CreateLegacyOptions());
            }

        /// <summary>
        /// Resets the stored value to null, forcing reevaluation if GetValue is called again.
        /// </summary>
        public abstract void ResetValue();


        /// <summary>
        /// Gets a reference for the node. A reference can be used to SET a new value for a property.
        /// The base implementation reports that the node cannot be used as an lvalue.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="options">Options controlling exception behavior.</param>
        /// <returns></returns>
        /// <exception cref="ECExpressionsException.EvaluatorException"> if a reference cannot be resolved</exception>
        public virtual ECEvaluationResult GetReference(ECContext context, EvaluationOptions options)
            {
            // Nodes that are not overridden cannot serve as assignment targets. Literals and
            // operator nodes fall into this default.
            return HandleException(ECObjects.GetLocalizedString("NeedsLValue"), options);
            }

        /// <summary>
        /// Gets a reference of the node, throwing exceptions if not found.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public virtual ECEvaluationResult GetReference(ECContext context)
            {
            // Uses the legacy options, matching the GetValue overload above.
            return GetReference(context, EvaluationOptions.CreateLegacyOptions());
            }

        /// <summary>
        /// Creates an appropriate ECEvaluationResult for symbol, either a value or a reference, based on
        /// the type and onthe ExpressionsOptions.
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="name"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        protected ECEvaluationResult ProcessSymbol (Symbol symbol, string name, EvaluationOptions options)
            {
            // A null symbol is the only case handled here. Any other symbol is turned into a value
            // or a reference by GetEvaluationResult, according to its type.
            if (symbol == null)
                return HandleException(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("SymbolNotFound"), name), options);

            // This node is passed along so that results built from the symbol can refer back to
            // it.
            return ECEvaluationResult.GetEvaluationResult(symbol, this, options);
            }

        //
        // Node factory methods.
        //

        #region Factory methods
        internal static Node CreateLBracket(Node containerValue, Node indexerValue)
            {
            // The index node is evaluated only when the reference is resolved, so building the
            // tree does not touch any context.
            return new LBracketNode(containerValue, indexerValue);
            }

        internal static Node CreateBooleanLiteral(bool literalValue)
            {
            return new BooleanLiteralNode(literalValue);
            }

        internal static Node CreateIdentifier(string value)
            {
            return new IdentNode(value);
            }

        /// <summary>
        /// The member name is kept as text. It is resolved against whatever the container evaluates
        /// to, at evaluation time.
        /// </summary>
        internal static Node CreateMemberReference(Node container, string memberName)
            {
            return new DotNode(container, memberName);
            }

        internal static Node CreateStringLiteral(string value)
            {
            return new StringLiteralNode(value);
            }

        internal static Node CreateIntegerLiteral(int value)
            {
            return new IntegerLiteralNode(value);
            }

        internal static Node CreateLongLiteral(long value)
            {
            return new LongLiteralNode(value);
            }

        internal static Node CreateFloatLiteral(double value)
            {
            return new DoubleLiteralNode(value);
            }

        internal static Node CreateUnaryArithmetic(TokenCategory tokenID, Node left)
            {
            return new UnaryArithmeticNode(tokenID, left);
            }

        internal static Node CreateArithmetic(TokenCategory tokenID, Node left, Node right)
            {
            return new ArithmeticNode(tokenID, left, right);
            }

        internal static Node CreateShift(TokenCategory tokenID, Node left, Node right)
            {
            return new ShiftNode(tokenID, left, right);
            }

        internal static Node CreateComparison(TokenCategory tokenID, Node left, Node right)
            {
            return new ComparisonNode(tokenID, left, right);
            }

        internal static Node CreateBitWise(TokenCategory op, Node left, Node right)
            {
            return new BitWiseNode(op, left, right);
            }

        internal static Node CreateLogical(TokenCategory op, Node left, Node right)
            {
            return new LogicalNode(op, left, right);
            }

        internal static Node CreateAssignment(Node left, Node rightSide, TokenCategory assignmentSubtype)
            {
            return new AssignmentNode(left, rightSide, assignmentSubtype);
            }

        internal static Node CreateArgumentTree(Node left, Node right)
            {
            return new ArgumentTreeNode(left, right);
            }

        internal static Node CreateCall (Node methodSpecifier, Node arguments)
            {
            return new CallNode(methodSpecifier, arguments);
            }

        /// <summary>
        /// IIf takes an ArgumentTreeNode specifically, unlike CreateCall, which accepts any node as
        /// its arguments.
        /// </summary>
        internal static Node CreateIIf(Node conditional, ArgumentTreeNode arguments)
            {
            return new IIfNode(conditional, arguments);
            }
        #endregion
        }

	/// <summary>
	/// Class representing a string literal node.
	/// </summary>
	public class StringLiteralNode : Node
        {
        private string m_value;

        /// <summary>
        /// gets string value stored in node
        /// </summary>
        public string Value { get { return m_value; } }

        internal StringLiteralNode(string literalValue)
            {
            m_value = literalValue;
            }

        /// <summary>
        /// Always returns false
        /// </summary>
        public override bool HasError { get { return false; } }

        /// <summary>
        /// Get the value of the StringLiteral as a result.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="options">Evaluation Options.</param>
        /// <returns>String-typed result</returns>
        public override ECEvaluationResult GetValue(ECContext context, EvaluationOptions options)
            {
            // A string literal has no cache, so context and options are ignored and every call
            // builds a new result.
            return new ECEvaluationResult(ECObjects.StringType, m_value);
            }

        /// <summary>
        /// reset value to null. Always do this before reevaluating, as a cache is kept
        /// </summary>
        public override void ResetValue()
            {
            // There is nothing to reset. The value is fixed at construction.
            return;
            }
        }

	/// <summary>
	/// Node representing an integer literal
	/// </summary>
	public class IntegerLiteralNode : Node
	{
        private int m_value;

        /// <summary>
        /// Get the value of the IntegerLiteral
        /// </summary>
        public int Value { get { return m_value; } }

		/// <summary>
		/// Clear any memory of the IntegerLiteral definition
		/// </summary>
		public override void ResetValue ()
			{ /* no op */ }

        internal IntegerLiteralNode(int literalValue)
            {
            m_value = literalValue;
            }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public override bool HasError { get { return false; } }

        /// <summary>
        /// Gets the value of the IntegerLiteral
        /// </summary>
        /// <param name="context">ECContext for evaluation (ignored)</param>
        /// <param name="options">Evaluation Options.</param>
        /// <returns>Result containing the int value.</returns>
        public override ECEvaluationResult GetValue(ECContext context, EvaluationOptions options)
            {
            // The context is not consulted, so the same literal gives the same result in any
            // context.
            return new ECEvaluationResult(ECObjects.IntegerType, m_value);
            }
	    }

	/// <summary>
	/// Node representing an Long literal
	/// </summary>
	public class LongLiteralNode : Node
	{
        private long m_value;

        /// <summary>
        /// Get the value of the LongLiteral
        /// </summary>
        public long Value { get { return m_value; } }

        internal LongLiteralNode(long literalValue)
            {
            m_value = literalValue;
            }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public override bool HasError { get { return false; } }

        /// <summary>
        /// Gets the value of the LongLiteral
        /// </summary>
        /// <param name="context">ECContext for evaluation (ignored)</param>
        /// <param name="options">Evaluation Options.</param>
        /// <returns>Result containing the long value.</returns>
        public override ECEvaluationResult GetValue(ECContext context, EvaluationOptions options)
            {
            // The long value is wrapped with LongType.
            return new ECEvaluationResult(ECObjects.LongType, m_value);
            }

		/// <summary>
		/// Clear any memory of the LongLiteral definition
		/// </summary>
		public override void ResetValue ()
			{ /* no op */ }
	    }

    /// <summary>
    /// Node representing a floating point literal, that is to say, a number
    /// with a decimal point and fractional digits.
    /// </summary>
    public class DoubleLiteralNode : Node
        {
        private double m_value;

        /// <summary>
        /// Get the value of the DoubleLiteral
        /// </summary>
        public double Value { get { return m_value; } }

        internal DoubleLiteralNode(double literalValue)
            {
            m_value = literalValue;
            }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public override bool HasError { get { return false; } }

        /// <summary>
        /// Gets the value of the DoubleLiteral
        /// </summary>
        /// <param name="context">ECContext for evaluation (ignored)</param>
        /// <param name="options">Evaluation Options.</param>
        /// <returns>Result containing the double value.</returns>
        public override ECEvaluationResult GetValue(ECContext context, EvaluationOptions options)
            {
            // Built afresh on each call from the stored double.
            return new ECEvaluationResult(ECObjects.DoubleType, m_value);
            }

		/// <summary>
		/// Clear any memory of the DoubleLiteral definition
		/// </summary>
		public override void ResetValue ()
			{ /* no op */ }
        }

	/// <summary>
	/// Node representing a boolean literal, true or false.
	/// </summary>
	public class BooleanLiteralNode : Node
	{
        private bool m_value;

        /// <summary>
        /// Get the value of the BooleanLiteral
        /// </summary>
        public bool Value { get { return m_value; } }

        internal BooleanLiteralNode(bool literalValue)
            {
            m_value = literalValue;
            }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public override bool HasError { get { return false; } }

        /// <summary>
        /// Gets the value of the BooleanLiteral
        /// </summary>
        /// <param name="context">ECContext for evaluation (ignored)</param>
        /// <param name="options">Evaluation Options.</param>
        /// <returns>Result containing the Boolean value.</returns>
        public override ECEvaluationResult GetValue(ECContext context, EvaluationOptions options)
            {
            // Built afresh on each call from the stored bool.
            return new ECEvaluationResult(ECObjects.BooleanType, m_value);
            }

		/// <summary>
		/// Clear any memory of the BooleanLiteral definition
		/// </summary>
		public override void ResetValue()
			{ /* no op */ }
		}

    /// <summary>
    /// Node representing an identifier, that is to say, a scalar symbol name (not containing dots or brackets.)
    /// </summary>
    public class IdentNode : Node
        {
        private string m_value;
        /// <summary>
        /// Caches the resolved reference between evaluations. It stays valid until ResetValue is
        /// called, even if the context changes.
        /// </summary>
        private ECEvaluationResult m_reference;

        /// <summary>
        /// Name of the symbol
        /// </summary>
        public string Value { get { return m_value; } }

        internal IdentNode(string instance)
            {
            m_value = instance;
            }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public override bool HasError { get { return false; } }

        /// <summary>
        /// Gets the value of the Identifier
        /// </summary>
        /// <param name="context">ECContext for evaluation</param>
        /// <param name="options">Evaluation Options.</param>
        /// <returns>Result containing the object with identifier m_value.</returns>
        /// <remarks> For an explanation of the special internal cases for GetValue.
        /// see DotNode.GetNodeValue.
        /// </remarks>
        public override ECEvaluationResult GetValue(ECContext context, EvaluationOptions options)
            {
            // Values go through the shared DotNode routine, so an identifier that names an
            // instance list, namespace, array or struct is rejected the same way a member access
            // would be.
            return DotNode.GetNodeValue(this, context, options);
            }

		/// <summary>
		/// Clear any memory of the Identifier node
		/// </summary>
		public override void ResetValue()
			{
            // Clearing the cache forces the next GetReference to look the symbol up again in the
            // context it is given.
            m_reference = null;
			}
        /// <summary>
        /// Gets a reference to the value(s) that will be used to set the value, if it
        /// is settable. This means getting a symbol, and its instance list.
        /// </summary>
        /// <param name="context">ECContext for evaluation</param>
        /// <param name="options">Options controlling expression evaluation.</param>
        /// <returns>defined instance list for symbol m_value</returns>
        /// <exception cref="ECExpressionsException.EvaluatorException"> EvaluatorException  if ident is not found</exception>
        public override ECEvaluationResult GetReference(ECContext context, EvaluationOptions options)
            {
            // A cached reference is returned without consulting the context passed in. Callers
            // evaluating against a new context must call ResetValue first.
            if (m_reference != null)
                return m_reference;

            // AllowNull is forwarded so the context can decide whether an unresolved name is
            // acceptable under these options.
            Symbol symbol = context.Find(m_value, true, options.AllowNull);
            // The result is cached whether it succeeded or not. In non-throwing mode an exception
            // result for a missing symbol is therefore returned again until the next reset.
            return m_reference = ProcessSymbol(symbol, m_value, options);
            }
        }

    /// <summary>
    /// Node representing a member reference. This can be an ordinary ECProperty reference,
    /// a method call, or some of the other special forms listed in the DotNode.GetReference method.
    /// </summary>
    public class DotNode : Node
        {
        /// <summary>
        /// The container node is evaluated as a reference, not a value, so it can be an instance
        /// list, namespace, array or struct that has no value of its own.
        /// </summary>
        private Node m_container;
        private string m_memberName;
        /// <summary>
        /// Caches the resolved member. Some branches below return early without setting it, so
        /// those cases are resolved again on each call.
        /// </summary>
        private ECEvaluationResult m_reference;

        /// <summary>
        /// Container of the property being referenced.
        /// </summary>
        public Node Container { get { return m_container; } }

        /// <summary>
        /// Name of the property being referenced.
        /// </summary>
        public string MemberName { get { return m_memberName; } }

        /// <summary>
        /// The container is never null for trees built through CreateMemberReference with a parsed
        /// container. ResetValue relies on that.
        /// </summary>
        internal DotNode(Node container, string memberName)
            {
            m_container = container;
            m_memberName = memberName;
            }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public override bool HasError { get { return false; } }

        /// <summary>
        /// Gets the value of the Member reference
        /// </summary>
        /// <param name="context">ECContext for evaluation</param>
        /// <param name="options">Evaluation Options.</param>
        /// <returns>Result, depending on type of container</returns>
        internal static ECEvaluationResult GetNodeValue(Node node, ECContext context, EvaluationOptions options)
            {
            // A reference is resolved first, then its category decides whether it can serve as a
            // value. This keeps one lookup path for both reading and assigning.
            ECEvaluationResult r = node.GetReference(context, options);

            // The evaluating context is attached to the result on every call, including a cached
            // reference reused from an earlier evaluation.
            r.ExpressionContext = context;


            switch (r.Category)
                {
                // An array, an instance list, a namespace and a struct are all valid containers
                // for further access, but none has a scalar value. Each gets its own localized
                // message.
                case ResultCategory.ArrayProperty:
                    return node.HandleException(ECObjects.GetLocalizedString ("NoArrayValue"), options);
                case ResultCategory.InstanceListSymbol:
                case ResultCategory.InstanceListValue:
                    return node.HandleException(ECObjects.GetLocalizedString ("MemberNameRequired"), options);
                case ResultCategory.Namespace:
                    return node.HandleException(ECObjects.GetLocalizedString ("NamespaceValue"), options);
                // Plain properties, single point coordinates and computed values are the only
                // categories that can stand as a value.
                case ResultCategory.PrimitiveProperty:
                case ResultCategory.PointMember:
                case ResultCategory.Value:
                    return r;
                case ResultCategory.StructProperty:
                    return node.HandleException(ECObjects.GetLocalizedString ("StructValue"), options);
                // A null result passes through as a value, so that under AllowNull an unset
                // property evaluates instead of failing. An error result keeps its own message.
                case ResultCategory.Null:
                case ResultCategory.Exception:
                    return r;
                default:
                    // Any category not listed above, for example a method symbol, is reported as
                    // having no value.
                    return node.HandleException(ECObjects.GetLocalizedString ("NoValue"), options);
                }
            }


		/// <summary>
		/// Gets the value of the Member reference
		/// </summary>
		/// <param name="context">ECContext for evaluation</param>
        /// <param name="options">Evaluation Options.</param>
		/// <returns>Result, depending on type of container</returns>
		public override ECEvaluationResult GetValue (ECContext context, EvaluationOptions options)
			{
            // Member access shares the value rules of identifiers through GetNodeValue.
            return GetNodeValue(this, context, options);
            }

		/// <summary>
		/// Reset the cache of the Member reference
		/// </summary>
		public override void ResetValue ()
			{
			// The container is reset as well, because this node's cached reference came from the
			// container's cached reference.
			m_reference = null;
			m_container.ResetValue ();
			}

		/// <summary>
		/// Gets a reference to the value of the member, depending on the
		/// type of the container reference.
		/// </summary>
		/// <param name="context">ECContext used to evaluate the container node</param>
        /// <param name="allowInstanceMethod">True if conversion to instance method is allowed.</param>
        /// <param name="options">Options controlling expression evaluation.</param>
        /// <returns>Reference to the member</returns>
		/// <exception cref="ECExpressionsException.EvaluatorException"> EvaluatorException  if container is not a valid container.</exception>
        public ECEvaluationResult GetReference(ECContext context, bool allowInstanceMethod, EvaluationOptions options)
			{
            // A cached member is returned regardless of the allowInstanceMethod argument. A node
            // first resolved one way gives the same answer when asked the other way until it is
            // reset.
            if (m_reference != null)
				return m_reference;

            // The container is resolved with the same options, so in throwing mode a failing
            // container throws before this switch.
            ECEvaluationResult container = m_container.GetReference (context, options);

            switch (container.Category)
                {
                case ResultCategory.ArrayProperty:
                    // Arrays accept only the members Count and Last, matched without regard to
                    // case. Any other member name is an error.
                    if (string.Compare("Count", m_memberName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                        IECArrayValue arrayValue;

                        arrayValue = (IECArrayValue) container.PropertyValue;

                        // Count becomes a plain integer value. For example, an array of three
                        // entries gives 3.
                        return m_reference = new ECEvaluationResult(ECObjects.IntegerType, arrayValue.Count);
                        }
                    else if (string.Compare("Last", m_memberName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                        IECArrayValue arrayValue;

                        arrayValue = (IECArrayValue) container.PropertyValue;

                        // Last reads the entry at Count minus 1, so for a three-entry array it is
                        // index 2. This is a property result, so it can also be assigned through.
                        return m_reference =  ECEvaluationResult.CreatePropertyResult (arrayValue[arrayValue.Count - 1], this, options, false);
                        }
                    else
                        return HandleException(ECObjects.GetLocalizedString ("InvalidArrayMember"), options);

                // For an instance list, a member is either an instance method applied to the list
                // or a property of its instances.
                case ResultCategory.InstanceListSymbol:
                case ResultCategory.InstanceListValue:
                    ECInstanceList instanceList = container.InstanceList;

                    // Method lookup happens only when the caller permits it. The override of
                    // GetReference without this flag always passes false.
                    if (allowInstanceMethod)
                        {
                        Symbol procSymbol;

                        // The method name is searched in the evaluating context, not among the
                        // instances, because instance methods are context symbols.
                        procSymbol = context.Find(m_memberName, true);

                        if (procSymbol == null)
                            return HandleException(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString ("SymbolNotFound"),  m_memberName), options);

                        // A symbol that exists but is not an InstanceListMethodSymbol is rejected,
                        // so plain symbols cannot be called on a list.
                        if (!(procSymbol is InstanceListMethodSymbol))
                            return HandleException(string.Format (CultureInfo.CurrentCulture, ECObjects.GetLocalizedString ("NotInstanceMethod"), m_memberName), options);

                        // The result pairs the method symbol with the list it applies to. The call
                        // is made later with that list.
                        return m_reference = new ECEvaluationResult(procSymbol, instanceList);

                        }
                    else
                        {
                        // Property access goes through the shared helper, which honours AllowNull
                        // and the first-match order over instances.
                        m_reference = ProcessPropertyAccessString(instanceList, m_memberName, options);
                        return m_reference;
                        }

                case ResultCategory.Namespace:
                    // A namespace result is expected to hold a NamespaceSymbol. The member is
                    // looked up only in that namespace's own context.
                    NamespaceSymbol namespaceSymName = container.Symbol as NamespaceSymbol;
                    ECContext symName = namespaceSymName.NamedContext;
                    // AllowNull is forwarded as in identifier lookup, so namespaces behave the
                    // same way as top-level names.
                    Symbol symbol = symName.Find (m_memberName, true, options.AllowNull);
                    return m_reference = ProcessSymbol(symbol, m_memberName, options);

                case ResultCategory.PrimitiveProperty:
                    // Among primitive properties, only 3D point values accept members. Any other
                    // primitive reports NoMemberOfPrim.
                    if (!(container.NativeValue is Bentley.Geometry.DPoint3d))
                        return HandleException(ECObjects.GetLocalizedString ("NoMemberOfPrim"), options);

                    // A point member must be a single character, so names such as "xy" fail before
                    // any axis test.
                    if (m_memberName.Length != 1)
                        return HandleException(ECObjects.GetLocalizedString ("OnlyPointMembers"), options);

                    char axisMember = m_memberName[0];
                    // Axes are numbered 0, 1, 2 for X, Y, Z, in either case. For example, "y"
                    // selects 1.
                    int whichAxis = 0;

                    if (axisMember == 'x' || axisMember == 'X')
                        whichAxis = 0;
                    else if (axisMember == 'y' || axisMember == 'Y')
                        whichAxis = 1;
                    else if (axisMember == 'z' || axisMember == 'Z')
                        whichAxis = 2;
                    else
                        return HandleException(ECObjects.GetLocalizedString ("OnlyPointMembers"), options);

                    // The accessor refers to one coordinate of the container's point, rather than
                    // a copy of the value.
                    return m_reference = ECEvaluationResult.GetPointMemberAccessor(container, whichAxis);

                case ResultCategory.StructProperty:
                    // The member is looked up by name on the struct value first.
                    IECStructValue structValue =  (IECStructValue) container.PropertyValue;
                    IECPropertyValue memberValue = structValue.GetPropertyValue(m_memberName);

                    // If the struct has no value for the member yet, the class definition decides
                    // whether the name is valid at all.
                    if (memberValue == null)
                        {
                        IECClass ecClass = structValue.ClassDefinition;
                        IECProperty ecProperty = ecClass[m_memberName];

                        if (ecProperty == null)
                            return HandleException(ECObjects.GetLocalizedString ("NoValue"), options);

                        // Indexing the struct by name yields a value for a member that the class
                        // defines but that had none above.
                        memberValue = structValue[m_memberName];
                        }

                    // A temporary struct keeps its members temporary, so values built under
                    // AllowNull stay marked through nested access.
                    return m_reference = ECEvaluationResult.CreatePropertyResult (memberValue, this, options, container.PropertyValueIsTemporary);

                // A null container means a null value under AllowNull. The member name is still
                // checked against the type, so misspelled members are reported, while valid ones
                // pass the null through.
                case ResultCategory.Null:
                    IECPropertyValue propertyValue = container.PropertyValue;

                    if (propertyValue == null)
                        return HandleException(ECObjects.GetLocalizedString("NoValue"), options);

                    // The property's type decides which member names are valid, because there is
                    // no value to inspect.
                    IECType type = propertyValue.Type;
                    IECClass structClass = type as IECClass;

                    if (structClass != null)
                        {
                        // For a struct type, a member the class defines passes the null container
                        // through unchanged, so the whole access evaluates to null.
                        if (structClass[m_memberName] != null)
                            return container;

                        return HandleException(ECObjects.GetLocalizedString("NoValue"), options);
                        }

                    // Perhaps the property value is a point value.
                    if (m_memberName.Length == 1)
                        {
                        ECDPoint3dType point3dType = type as ECDPoint3dType;
                        // The 2D type is tested only when the value is not a 3D point, so each
                        // value matches at most one of them.
                        ECDPoint2dType point2dType = (point3dType == null) ? type as ECDPoint2dType : null;

                        if (point2dType == null && point3dType == null)
                            return HandleException(ECObjects.GetLocalizedString("NoValue"), options);

                        // X and Y are valid on both 2D and 3D points, while Z is valid only on 3D
                        // points.
                        switch (m_memberName[0])
                            {
                            case 'X':
                            case 'Y':
                            case 'x':
                            case 'y':
                                return container;

                            case 'Z':
                            case 'z':
                                if (point3dType != null)
                                    return container;

                                // Z on a 2D point leaves the switch and is reported as NoValue
                                // below, like any other letter.
                                break;
                            }
                        return HandleException(ECObjects.GetLocalizedString("NoValue"), options);
                        }

                    // A null container with a multi-character member on a non-struct type is
                    // passed through as null.
                    return container;

                default:
                    // Any other category, such as a plain value, cannot have members.
                    return HandleException(ECObjects.GetLocalizedString ("NoValue"), options);
                }
            }

        /// <summary>
        /// Version of GetReference that uses the legacy evaluation options.
        /// </summary>
        /// <param name="context">ECContext used to evaluate the container node</param>
        /// <param name="allowInstanceMethod">True if conversion to instance method is allowed.</param>
        /// <returns>Reference to the member</returns>
        /// <exception cref="ECExpressionsException.EvaluatorException"> EvaluatorException  if container is not a valid container.</exception>
        public ECEvaluationResult GetReference(ECContext context, bool allowInstanceMethod)
            {
            // Uses the legacy options, which throw on failure.
            return GetReference(context, allowInstanceMethod, EvaluationOptions.CreateLegacyOptions());
            }

        /// <summary>
        /// Override of base version of GetReference that disallows instance methods.
        /// </summary>
        /// <param name="context">ECContext used to evaluate the container node</param>
        /// <param name="options">Options controlling expression evaluation.</param>
        /// <returns>Reference to the member</returns>
        /// <exception cref="ECExpressionsException.EvaluatorException"> EvaluatorException  if container is not a valid container.</exception>
        public override ECEvaluationResult GetReference(ECContext context, EvaluationOptions options)
            {
            // Plain GetReference treats a member of an instance list as a property, never as a
            // method. Callers wanting methods use the overload with the flag.
            return GetReference(context, false, options);
            }
        }


    /// <summary>
    /// Node containing bracket reference. MemberName is in Brackets. If the MemberName is an integer (the bracket contains an integer),
    /// we use the expression as an Array reference.  Otherwise we use the expression to reference a propery using the propertyAccess string (name, ordinal, spaceless) algorithm
    /// </summary>
    public class LBracketNode : Node
        {
        /// <summary>
        /// Caches the resolved element. Branches that report an error or pass a null container
        /// through do not set it.
        /// </summary>
        private ECEvaluationResult m_reference;
        private Node m_container;
        private Node m_index;

        internal LBracketNode(Node container, Node index)
            {
            m_container = container;
            m_index = index;
            }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public override bool HasError { get { return false; } }

        /// <summary>
        /// Gets the value of the LBracket indexer
        /// </summary>
        /// <param name="context">ECContext for evaluation (ignored)</param>
        /// <param name="options">Evaluation Options.</param>
        /// <returns>value based on object references</returns>
        public override ECEvaluationResult GetValue(ECContext context, EvaluationOptions options)
            {
            // The value is taken from the reference in the same way as DotNode does, so a bracket
            // expression used as a value reads the element or member it reached.
            return DotNode.GetNodeValue(this, context, options);
            }

		/// <summary>
		/// Clear any memory of the indexer and its operands
		/// </summary>
		public override void ResetValue ()
			{
			// Both the container and the index are reset, since either may hold a cached reference
			// that fed this one.
			m_reference = null;
			m_container.ResetValue ();
			m_index.ResetValue ();
			}

        /// <summary>
        /// Gets a reference to the value(s) that will be used to set the value, if it
        /// is settable.
        /// </summary>
        /// <param name="options">Options controlling expression evaluation.</param>
        /// <param name="context">ECContext for evaluation</param>
        /// <returns></returns>
        public override ECEvaluationResult GetReference(ECContext context, EvaluationOptions options)
            {
            // As in DotNode, a cached reference is returned without re-evaluating the container or
            // the index.
            if (m_reference != null)
                return m_reference;

            ECEvaluationResult container = m_container.GetReference(context, options);

            switch (container.Category)
                {
                case ResultCategory.ArrayProperty:
                    {
                    // The index is evaluated as a value and then read as an int, so a computed
                    // expression can also serve as an array index.
                    ECEvaluationResult indexRef = m_index.GetValue(context, options);
                    int index = indexRef.IntValue;

                    IECArrayValue arrayValue = container.PropertyValue as IECArrayValue;

                    // An element of a temporary array stays temporary.
                    return m_reference = ECEvaluationResult.CreatePropertyResult(arrayValue[index], this, options, container.PropertyValueIsTemporary);
                    }

                case ResultCategory.InstanceListSymbol:
                case ResultCategory.InstanceListValue:
                    {
                    ECInstanceList instanceList = container.InstanceList;
                    // For an instance list, the bracket holds a property name that is looked up
                    // through the same helper as dot access.
                    ECEvaluationResult memberRef = m_index.GetValue(context, options);
                    string memberName = memberRef.StringValue;

                    return m_reference = ProcessPropertyAccessString(instanceList, memberName, options);
                    }

                case ResultCategory.Namespace:
                    NamespaceSymbol namespaceSymName = container.Symbol as NamespaceSymbol;
                    ECContext symName = namespaceSymName.NamedContext;
                    // The bracket text is evaluated and read as a string, so a namespace member
                    // can be chosen by a computed name.
                    ECEvaluationResult symRef = m_index.GetValue(context, options);
                    string symbolName = symRef.StringValue;

                    Symbol symbol = symName.Find (symbolName, true);

                    return m_reference = ProcessSymbol(symbol, symbolName, options);

                case ResultCategory.PrimitiveProperty:
                    // Primitive values, points included, cannot be indexed. Point coordinates are
                    // reached only through dot access.
                    return HandleException(ECObjects.GetLocalizedString ("CantIndexPrimitive"), options);

                case ResultCategory.StructProperty:
                    IECStructValue structValue = (IECStructValue)container.PropertyValue;

                    ECEvaluationResult memberRef1 = m_index.GetValue(context, options);
                    string memberName1 = memberRef1.StringValue;

                    // Unlike dot access, the struct's class definition is not consulted. A member
                    // without a value reports SymbolNotFound.
                    IECPropertyValue memberValue = structValue.GetPropertyValue(memberName1);

                    if (memberValue == null)
                        return HandleException(String.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString ("SymbolNotFound"), memberName1), options);

                    // A struct member inherits the struct's temporary flag.
                    return m_reference = ECEvaluationResult.CreatePropertyResult(memberValue, this, options, container.PropertyValueIsTemporary);

                case ResultCategory.Null:
                    // A null container is passed through without evaluating the index.
                    return container;

                default:
                    // Any other category has no indexer.
                    return HandleException(ECObjects.GetLocalizedString ("CantApplyIndexer"), options);
                }
            }


        }

    /// <summary>
    /// Node representing a unary operator, having only a single operand.
    /// </summary>
    public abstract class UnaryNode : Node
        {
        /// <summary>
        /// The single operand is fixed at construction, and both HasError and ResetValue delegate
        /// to it.
        /// </summary>
        private Node m_left;
        internal UnaryNode(Node left)
            {
            m_left = left;
            }

        /// <summary>
        /// The operand node
        /// </summary>
        public Node Left { get { return m_left; } }

        /// <summary>
        /// Always returns whether m_left has error.
        /// </summary>
        public override bool HasError { get { return m_left.HasError; } }

        /// <summary>
        /// Override that sets the contained Left cache to null
        /// </summary>
        public override void ResetValue()
            {
            // Unary nodes keep no cache of their own, so resetting the operand is enough.
            m_left.ResetValue();
            }
        }

    /// <summary>
    /// Node representing an unary,  i.e. only having a left and not right.
    /// </summary>
    public class UnaryArithmeticNode : UnaryNode
        {
        TokenCategory m_operator;
        /// <summary>Class Constructor.</summary>
        /// <param name="tokenID">The token representing the operator used.</param>
        /// <param name="left">The left operand.</param>
        internal UnaryArithmeticNode(TokenCategory tokenID, Node left) : base(left)
            {
            m_operator = tokenID;
            }

        /// <summary>
        /// Gets the value of the node by applying the unary operator to the operand.
        /// </summary>
        /// <param name="context">context within which to evaluate symbols</param>
        /// <param name="options">Evaluation Options.</param>
        /// <returns></returns>
        public override ECEvaluationResult GetValue(ECContext context, EvaluationOptions options)
        {
            // The operand is evaluated before the operator is chosen. In throwing mode, a failing
            // operand throws here.
            ECEvaluationResult left = Left.GetValue(context, options);

            switch (m_operator)
            {
                case TokenCategory.Plus:
                    // Unary plus returns the operand's result unchanged, without any type check.
                    return left;

                case TokenCategory.Minus:
                    {
                    ECEvaluationResult minusResult = Operations.PerformUnaryMinus(left);
                    
                    // Only exception results go through FilterResult. That call throws in throwing
                    // mode and otherwise returns the same result.
                    if (minusResult.IsException)
                        return FilterResult(minusResult, options);
                    
                    return minusResult;
                    }

                case TokenCategory.Not:
                    {
                    // Not is applied by the operations layer. Which operand types are valid
                    // depends on that layer.
                    ECEvaluationResult notResult = Operations.PerformUnaryNot(left);
                    
                    if (notResult.IsException)
                        return FilterResult(notResult, options);

                    return notResult;
                    }

                default:
                    // A token that is neither Plus, Minus nor Not is reported by name through the
                    // localized message.
                    return HandleException(String.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("UnrecogUnary"),m_operator.ToString()), options);
                }
            }
        }

    /// <summary>
    /// Node representing a binary operator (arithmetic, string, logical).
    /// </summary>
    public abstract class BinaryNode : Node
        {
        /// <summary>
        /// The right operand may be null for some subclass uses. ResetValue checks for null, while
        /// GetValue and HasError assume it is set.
        /// </summary>
        private Node m_left;
        private Node m_right;

        /// <summary>
        /// Applies the represented operator to the operands, result typed based on the node subclass.
        /// </summary>
        /// <param name="leftValue">Result of the left operand.</param>
        /// <param name="rightValue">Result of the right operand.</param>
        /// <param name="options">Evaluation Options.</param>
        /// <returns>Result of applying operator to operands. ECResult in cases of error.</returns>
        public abstract ECEvaluationResult ApplyOperator(ECEvaluationResult leftValue, ECEvaluationResult rightValue, EvaluationOptions options);

        internal BinaryNode(Node left, Node right)
            {
            m_left = left;
            m_right = right;
            }

        /// <summary>
        /// The left operand node
        /// </summary>
        public Node Left { get { return m_left; } }

        /// <summary>
        /// The right operand node
        /// </summary>
        public Node Right { get { return m_right; } }

        /// <summary>
        /// Always returns true if either operand node has an error.
        /// </summary>
        public override bool HasError { get { return m_left.HasError || m_right.HasError; } }

        /// <summary>
        /// Gets the value of the node by applying the operator to the operand nodes.
        /// </summary>
        /// <param name="context">Context used to evaluate symbols</param>
        /// <param name="options">Evaluation Options.</param>
        /// <returns>Result of the operation</returns>
        public override ECEvaluationResult GetValue(ECContext context, EvaluationOptions options)
            {
            // Both operands are always evaluated, left first, before the operator is applied.
            // AndAlso and OrElse therefore do not skip the right side here.
            ECEvaluationResult left = m_left.GetValue (context, options);
            ECEvaluationResult right = m_right.GetValue (context, options);

            // Operand exception results are not checked here. Each operator receives them and
            // decides what to return.
            ECEvaluationResult result = ApplyOperator (left, right, options);

            return result;
            }

        /// <summary>
        /// Override that sets the contained Left and Right nodes caches to null
        /// </summary>
        public override void ResetValue()
            {
            m_left.ResetValue();

            // Guards a null right operand during reset.
            if (m_right != null)
                m_right.ResetValue();
            }

        /// <summary>
        /// Version of the ApplyOperator method that produces old non-exception semantics.
        /// </summary>
        /// <param name="leftValue"></param>
        /// <param name="rightValue"></param>
        /// <returns>Result of applying operator to operands. ECResult in cases of error.</returns>
        public virtual ECEvaluationResult ApplyOperator(ECEvaluationResult leftValue, ECEvaluationResult rightValue)
            {
            // The legacy options make operator failures throw instead of coming back as results.
            return ApplyOperator(leftValue, rightValue, EvaluationOptions.CreateLegacyOptions());
            }
        }

    /// <summary>
    /// Node representing an arithmetic operator.
    /// </summary>
    public class ArithmeticNode : BinaryNode
        {
        TokenCategory m_operator;
        /// <summary>Class Constructor.</summary>
        /// <param name="operatorType">The type of operator in this node.</param>
        /// <param name="left">The left operand.</param>
        /// <param name="right">The right operand</param>
        internal ArithmeticNode(TokenCategory operatorType, Node left, Node right) : base(left, right)
            {
            m_operator = operatorType;
            }

        /// <summary>
        /// Applies the represented operator to the operands, result typed based on the node subclass.
        /// </summary>
        /// <param name="leftValue">Result of the left operand.</param>
        /// <param name="rightValue">Result of the right operand.</param>
        /// <param name="options">Evaluation Options.</param>
        /// <returns>Result of applying operator to operands. ECResult in cases of error.</returns>
        public override ECEvaluationResult ApplyOperator (ECEvaluationResult leftValue, ECEvaluationResult rightValue, EvaluationOptions options)
            {
            ECEvaluationResult caseResult;

            switch (m_operator)
                {
                case TokenCategory.Plus:
                    // Every case follows the same pattern. The operations layer returns a result,
                    // and only an exception result goes through FilterResult to apply the throw
                    // policy.
                    caseResult = Operations.PerformAddition (leftValue, rightValue);
                    if (caseResult.IsException)
                        return FilterResult(caseResult, options);
                    
                    return caseResult;

                case TokenCategory.Minus:
                    caseResult = Operations.PerformSubtraction(leftValue, rightValue);
                    if (caseResult.IsException)
                        return FilterResult(caseResult, options);

                    return caseResult;

                case TokenCategory.Star:
                    caseResult = Operations.PerformMultiplication(leftValue, rightValue);
                    if (caseResult.IsException)
                        return FilterResult(caseResult, options);

                    return caseResult;

                case TokenCategory.Slash:
                    caseResult = Operations.PerformDivision(leftValue, rightValue);
                    if (caseResult.IsException)
                        return FilterResult(caseResult, options);

                    return caseResult;

                case TokenCategory.Mod:
                    caseResult = Operations.PerformMod(leftValue, rightValue);
                    if (caseResult.IsException)
                        return FilterResult(caseResult, options);

                    return caseResult;

				case TokenCategory.Concatenate:
					// Concatenation is the only arithmetic operation that receives the options.
					caseResult = Operations.PerformConcatenation (leftValue, rightValue, options);
                    if (caseResult.IsException)
                        return FilterResult(caseResult, options);

                    return caseResult;

				case TokenCategory.IntegerDivide:
					caseResult = Operations.PerformIntegerDivision (leftValue, rightValue);
                    if (caseResult.IsException)
                        return FilterResult(caseResult, options);

                    return caseResult;
                
                case TokenCategory.Exponentiation:
					caseResult = Operations.PerformExponentiation (leftValue, rightValue);
                    if (caseResult.IsException)
                        return FilterResult(caseResult, options);

                    return caseResult;

                default:
                    // Unhandled tokens are named in a localized message rather than ignored.
                    return HandleException(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString ("OperatorNotImpl"), m_operator.ToString()), options);
                }
            }
        }

    /// <summary>
    /// Node representing a bit-shifting operator.
    /// </summary>
    public class ShiftNode : BinaryNode
        {
        TokenCategory m_operator;
        /// <summary>Class Constructor.</summary>
        /// <param name="operatorType">The type of operator in this node.</param>
        /// <param name="left">The left operand.</param>
        /// <param name="right">The right operand</param>
        internal ShiftNode(TokenCategory operatorType, Node left, Node right) : base(left, right)
            {
            m_operator = operatorType;
            }

        /// <summary>
        /// Applies the represented operator to the operands, result typed based on the node subclass.
        /// </summary>
        /// <param name="leftValue">Result of the left operand.</param>
        /// <param name="rightValue">Result of the right operand.</param>
        /// <param name="options">Evaluation Options.</param>
        /// <returns>Result of applying operator to operands. ECResult in cases of error.</returns>
        public override ECEvaluationResult ApplyOperator (ECEvaluationResult leftValue, ECEvaluationResult rightValue, EvaluationOptions options)
            {
            // Left and right shifts share one operation, which takes the token to choose the
            // direction.
            ECEvaluationResult caseResult = Operations.PerformShift(m_operator, leftValue, rightValue);

            if (caseResult.IsException)
                return FilterResult(caseResult, options);

            return caseResult;
            }
        }


    /// <summary>
    /// Node representing a bitwise operator.
    /// </summary>
    public class BitWiseNode : BinaryNode
        {
        TokenCategory m_operator;
        /// <summary>Class Constructor.</summary>
        /// <param name="operatorType">The type of operator in this node.</param>
        /// <param name="left">The left operand.</param>
        /// <param name="right">The right operand</param>
        internal BitWiseNode(TokenCategory operatorType, Node left, Node right) : base(left, right)
            {
            m_operator = operatorType;
            }

        /// <summary>
        /// Applies the represented operator to the operands, result typed based on the node subclass.
        /// </summary>
        /// <param name="leftValue">Result of the left operand.</param>
        /// <param name="rightValue">Result of the right operand.</param>
        /// <param name="options">Evaluation Options.</param>
        /// <returns>Result of applying operator to operands. ECResult in cases of error.</returns>
        public override ECEvaluationResult ApplyOperator (ECEvaluationResult leftValue, ECEvaluationResult rightValue, EvaluationOptions options)
            {
            // Bitwise operators use the same junction operation as the non-short-circuit logical
            // And, Or and Xor.
            ECEvaluationResult caseResult = Operations.PerformJunctionOperator(m_operator, leftValue, rightValue);

            if (caseResult.IsException)
                return FilterResult(caseResult, options);

            return caseResult;
            }
        }

    /// <summary>
    /// Node representing a comparison operator ==, !=, &gt;, &lt;, &gt;=, &lt;=.
    /// Result type is always boolean
    /// </summary>
    public class ComparisonNode : BinaryNode
        {
        TokenCategory m_operator;
        /// <summary>
        /// The type of the operator used in this node.
        /// </summary>
        public TokenCategory Operator { get { return m_operator; } }

        /// <summary>Class Constructor.</summary>
        /// <param name="operatorType">The type of operator in this node.</param>
        /// <param name="left">The left operand.</param>
        /// <param name="right">The right operand</param>
        internal ComparisonNode(TokenCategory operatorType, Node left, Node right) : base(left, right)
            {
            m_operator = operatorType;
            }

        /// <summary>
        /// Applies the represented operator to the operands, result typed based on the node subclass.
        /// </summary>
        /// <param name="leftValue">Result of the left operand.</param>
        /// <param name="rightValue">Result of the right operand.</param>
        /// <param name="options">Evaluation Options.</param>
        /// <returns>Result of applying operator to operands. ECResult in cases of error.</returns>
        public override ECEvaluationResult ApplyOperator (ECEvaluationResult leftValue, ECEvaluationResult rightValue, EvaluationOptions options)
            {
            ECEvaluationResult result;

            switch (m_operator)
                {
                case TokenCategory.LessEqual:
                    // LessEqual calls the greater-than test with true, and GreaterEqual calls the
                    // less-than test with true. This matches the Equal/NotEqual pair below, where
                    // true selects NotEqual.
                    result = Operations.PerformGreaterThanTest(true, leftValue, rightValue);

                    if (result.IsException)
                        return FilterResult(result, options);

                    return result;

                case TokenCategory.GreaterEqual:
                    result = Operations.PerformLessThanTest(true, leftValue, rightValue);

                    if (result.IsException)
                        return FilterResult(result, options);

                    return result;

                case TokenCategory.Less:
                    result = Operations.PerformLessThanTest(false, leftValue, rightValue);

                    if (result.IsException)
                        return FilterResult(result, options);
                    
                    return result;

                case TokenCategory.Greater:
                    result = Operations.PerformGreaterThanTest(false, leftValue, rightValue);

                    if (result.IsException)
                        return FilterResult(result, options);

                    return result;

                case TokenCategory.Equal:
                    result = Operations.PerformEqualityTest(false, leftValue, rightValue);

                    if (result.IsException)
                        return FilterResult(result, options);

                    return result;

                case TokenCategory.NotEqual:
                    result = Operations.PerformEqualityTest(true, leftValue, rightValue);

                    if (result.IsException)
                        return FilterResult(result, options);

                    return result;

				case TokenCategory.Like:
					// Like receives the options, unlike the other comparisons.
					result = Operations.PerformLikeTest (leftValue, rightValue, options);
                    if (result.IsException)
                        return FilterResult(result, options);

                    return result;

                default:
                    // This message is not localized, unlike the other operator errors.
                    return HandleException ("Unexpected comparison operator " + m_operator.ToString(), options);
                }
            }
       }

    /// <summary>
    /// Node representing a logical and, or, or xor operator (result type Bool.)
    /// </summary>
    public class LogicalNode : BinaryNode
        {
        TokenCategory m_operator;

        /// <summary>
        /// The type of operator in this node.
        /// </summary>
        public TokenCategory Operator { get { return m_operator; } }

        /// <summary>Class Constructor.</summary>
        /// <param name="operatorType">The type of operator in this node.</param>
        /// <param name="left">The left operand.</param>
        /// <param name="right">The right operand</param>
        internal LogicalNode(TokenCategory operatorType, Node left, Node right) : base(left, right)
            {
            m_operator = operatorType;
            }

        /// <summary>
        /// Applies the represented operator to the operands, result typed based on the node subclass.
        /// </summary>
        /// <param name="leftValue">Result of the left operand.</param>
        /// <param name="rightValue">Result of the right operand.</param>
        /// <param name="options">Evaluation Options.</param>
        /// <returns>Result of applying operator to operands. ECResult in cases of error.</returns>
        public override ECEvaluationResult ApplyOperator(ECEvaluationResult leftValue, ECEvaluationResult rightValue, EvaluationOptions options)
            {
            ECEvaluationResult result;

            switch (m_operator)
                {
                case TokenCategory.And:
                case TokenCategory.Or:
                case TokenCategory.Xor:
                    // And, Or and Xor go through the junction operation that BitWiseNode also
                    // uses. Both operands have already been evaluated.
                    result = Operations.PerformJunctionOperator(m_operator, leftValue, rightValue);

                    if (result.IsException)
                        return FilterResult(result, options);

                    return result;

                case TokenCategory.AndAlso:
                    // AndAlso and OrElse get both operand results already evaluated by
                    // BinaryNode.GetValue.
                    result = Operations.PerformLogicalAnd(leftValue, rightValue);

                    if (result.IsException)
                        return FilterResult(result, options);

                    return result;

                case TokenCategory.OrElse:
                    result = Operations.PerformLogicalOr(leftValue, rightValue);

                    if (result.IsException)
                        return FilterResult(result, options);

                    return result;

                default:
                    // This case always throws, whatever the options say, unlike the other nodes,
                    // which use HandleException.
                    throw new ECExpressionsException.EvaluatorException ("ApplyOperator: operator type " + m_operator.ToString() +
                        " not implemented");
                }
            }
        }
   }
