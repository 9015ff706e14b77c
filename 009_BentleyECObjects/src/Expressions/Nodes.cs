using System;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.State;
using Bentley.ECObjects.Instance;
using System.Windows.Forms;
using System.Globalization;

namespace Bentley.ECObjects.Expressions
{
	/// <summary>
	/// This is the abstract parent class for all nodes. A Node
	/// is an ExpressionTree entry that is either a value (literal)
	/// or an operator.
	/// </summary>
	public abstract class Node
		{
		public abstract ECEvaluationResult GetValue(ECContext context);

		//-------------------------------------------
		// There is only a need to reset an ECValue temporary
		// variable. We won't call ResetValue if there is no
		// Value present. Root expression node calls reset on 
		// the tree.
		//-------------------------------------------
		public abstract void ResetValue();
		/// <summary>
		/// The internal constructor keeps node types inside this assembly, where the factory
		/// methods below create them.
		/// </summary>
		internal Node () {}

		//-------------------------------------------
		// This function returns the error state of the node.
		// The error state is determined during the parsing of the tree 
		// by calling GetValue on the root node.
		//
		// A node can get into an 'error' state, in which case it will 
		// return an exception during GetValue(context) calls. However, the
		// parent node might handle the exception and continue parsing by
		// switching to another branch of the tree based on the exception.
		// The purpose of the HasError property is to halt the expression
		// by turning the HasError state into an exception for inquiry by
		// the user when it reaches the root. That is the only time the
		// HasError property will be queried by the system.
		//-------------------------------------------
		public virtual bool HasError { get { return false; } }
		
		//-------------------------------------------
		// Determine the LValue of the expression
		//-------------------------------------------
		public virtual ECEvaluationResult GetReference (ECContext context)
			{
			throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("NeedsLValue"));
			}

		//-------------------------------------------
		// ANTLR factory functions
		//-------------------------------------------
		internal static Node CreateThis ()
			{
			// The grammar's "this" produces no node, so callers receive null.
			return null;
			}
			
		internal static Node CreateLBracket (Node containerValue, Node indexerValue)
			{
			return new LBracketNode (containerValue, indexerValue);
			}
			
		internal static Node CreateBooleanLiteral (bool literalValue)
			{
			return new BooleanLiteralNode (literalValue);
			}
			
		internal static Node CreateIdentifier (string value)
			{
			return new IdentNode (value);
			}
			
		internal static Node CreateMemberReference (Node container, string memberName)
			{
			return new DotNode (container, memberName);
			}
			
		internal static Node CreateStringLiteral (string value)
			{
			return new StringLiteralNode (value);
			}
			
		internal static Node CreateIntegerLiteral (int value)
			{
			return new IntegerLiteralNode (value);
			}
		
		internal static Node CreateLongLiteral (Int64 value)
			{
			return new LongLiteralNode (value);
			}
			
		internal static Node CreateFloatLiteral (double value)
			{
			return new DoubleLiteralNode (value);
			}
						
		internal static Node CreateUnaryArithmetic (TokenCategory tokenID, Node left)
			{
			return new UnaryArithmeticNode (tokenID, left);
			}
			
		internal static Node CreateArithmetic (TokenCategory tokenID, Node left, Node right)
			{
			return new ArithmeticNode (tokenID, left, right);
			}
						
		internal static Node CreateShift (TokenCategory tokenID, Node left, Node right)
			{
			return new ShiftNode (tokenID, left, right);
			}
			
		internal static Node CreateComparison (TokenCategory tokenID, Node left, Node right)
			{
			return new ComparisonNode (tokenID, left, right);
			}

		internal static Node CreateBitWise (TokenCategory op, Node left, Node right)
			{
			return new BitWiseNode (op, left, right);
			}
			
		internal static Node CreateLogical (TokenCategory op, Node left, Node right)
			{
			return new LogicalNode (op, left, right);
			}

		internal static Node CreateAssignment (Node left, Node rightSide, TokenCategory assignmentSubtype)
			{
			return new AssignmentNode (left, rightSide, assignmentSubtype);
			}
			
		internal static Node CreateArgumentTree (Node left, Node right)
			{
			return new ArgumentTreeNode (left, right);
			}
			
		internal static Node CreateCall (Node methodSpecifier, Node arguments)
			{
			return new CallNode (methodSpecifier, arguments);
			}	
			
		/// <summary>
		/// The arguments parameter is typed as ArgumentTreeNode rather than Node.
		/// </summary>
		internal static Node CreateIIf (Node conditional, ArgumentTreeNode arguments)
			{
			return new IIfNode (conditional, arguments);
			}	

		}

    /// <summary>
    /// StringLiteralNode which just stores a value
    /// </summary>
    public class StringLiteralNode : Node
		{
		private string m_value;
		internal StringLiteralNode(string literalValue)
			{
			m_value = literalValue;
			}
			
		public string Value
			{
			get { return m_value; }
			}
			
		public override bool HasError
			{
			get { return false; }
			}
		
		public override ECEvaluationResult GetValue(ECContext context)
			{
			return new ECEvaluationResult (ECObjects.StringType, m_value);
			}
			
		public override void ResetValue()
			{
			}
		}

    /// <summary>
    /// IntegerLiteralNode - stores a value
    /// </summary>
    public class IntegerLiteralNode : Node
		{
		private int m_value;
		public int Value
			{
			get { return m_value; }
			}
		
		public override void ResetValue()
		{
		}
		internal IntegerLiteralNode (int literalValue)
			{
			m_value = literalValue;
			}
			
		public override bool HasError
			{
			get { return false; }
			}
			
		public override ECEvaluationResult GetValue(ECContext context)
			{
			return new ECEvaluationResult (ECObjects.IntegerType, m_value);
			}
		}
		
    /// <summary>
    /// LongLiteralNode - stores a value
    /// </summary>
    public class LongLiteralNode : Node
		{
		private long m_value;
		public long Value
			{
			get { return m_value; }
			}

		internal LongLiteralNode (Int64 literalValue)
			{
			m_value = literalValue;
			}
			
		public override bool HasError
			{
			get { return false; }
			}
			
		public override ECEvaluationResult GetValue(ECContext context)
			{
			// The long value is wrapped with LongType.
			return new ECEvaluationResult (ECObjects.LongType, m_value);
			}

		public override void ResetValue()
			{
			}
		}

    /// <summary>
    /// DoubleLiteralNode - stores a value
    /// </summary>
    public class DoubleLiteralNode : Node
		{
		private double m_value;
		public double Value
			{
			get { return m_value; }
			}

		internal DoubleLiteralNode (double literalValue)
			{
			m_value = literalValue;
			}
			
		public override bool HasError
			{
			get { return false; }
			}
			
		public override ECEvaluationResult GetValue(ECContext context)
			{
			return new ECEvaluationResult (ECObjects.DoubleType, m_value);
			}
			
		public override void ResetValue()
			{
			}
		}

    /// <summary>
    /// BooleanLiteralNode - stores a value
    /// </summary>
    public class BooleanLiteralNode : Node
		{
		private bool m_value;
		public bool Value
			{
			get { return m_value; }
			}
		
		internal BooleanLiteralNode (bool literalValue)
			{
			m_value = literalValue;
			}
			
		public override bool HasError
			{
			get { return false; }
			}

		public override ECEvaluationResult GetValue(ECContext context)
			{
			return new ECEvaluationResult (ECObjects.BooleanType, m_value);
			}
			
		public override void ResetValue()
			{
			}
		}

	/// <summary>
	/// IdentNode is a reference to a variable. The trick is that though we
	/// retrieve a reference, any properties will get their own references
	/// anyway. That is, if you were doing actual property fetching, this
	/// should return a reference to a property, not a variable.
	/// </summary>
	public class IdentNode : Node
		{
		private string m_value;
		public string	Value
			{
			get { return m_value; }
			}
			
		internal IdentNode (string instance)
			{
			m_value = instance;
			}
			
		public override bool HasError
			{
			get { return false; }
			}
			
		public override ECEvaluationResult GetValue(ECContext context)
			{
			return DotNode.GetNodeValue (this, context);
			}

		public override void ResetValue()
			{
			// Drops the cached lookup so the next evaluation resolves the name again in the
			// context then in use.
			m_reference = null;
			}
			
		public override ECEvaluationResult GetReference (ECContext context)
			{
			// The symbol is resolved once and cached until ResetValue, so later changes to the
			// context are not seen until the tree is reset.
			if (null != m_reference)
				return m_reference;

			// Throws an evaluator exception that names the identifier when the lookup returns no
			// symbol.
			Symbol symbol = context.Find (m_value, true);
			if (null == symbol)
					throw new ECExpressionsException.EvaluatorException(String.Format(CultureInfo.CurrentCulture,  ECObjects.GetLocalizedString("SymbolNotFound"), m_value));

			return m_reference = ECEvaluationResult.GetEvaluationResult (symbol);
			}
	
		ECEvaluationResult m_reference;
		}
	}
