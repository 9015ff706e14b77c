namespace Bentley.ECObjects.Expressions
{
    using System;

    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.Logging;

    /// <summary>
    /// Parses value expressions and evaluates them against an ECContext.
    /// </summary>
    public class ECEvaluator
        {
        #region Fields
        /// <summary>
        /// The lexer object that breaks up the symbols to be parsed into tokens.
        /// </summary>
        private Lexer _lexer;
        /// <summary>
        /// The context used in the evaluation of value expression objects
        /// </summary>
        private ECContext thisContext;
        /// <summary>
        /// Options that describe the behavior of the parser.
        /// </summary>
        private EvaluationOptions _options;
        #endregion Fields
        #region Constructors
        /// <summary>
        /// Constructs an ECEvaluator class instance and uses the default evaluation options.
        ///  The default options are the legacy options.
        /// </summary>
        /// <param name="thisContext">An ECContext object that contains methods that resolve the value expression objects.</param>
        public ECEvaluator(ECContext thisContext)
            {
            // A null context is accepted here. Parsing never reads it; only evaluation passes it
            // on to the tree.
            this.thisContext = thisContext;
            _options = EvaluationOptions.CreateLegacyOptions();
            }


        /// <summary>
        /// Constructs an ECEvaluator class instance
        /// </summary>
        /// <param name="thisContext">An ECContext object that contains methods that resolve the value expression objects.</param>
        /// <param name="options">The evaluator options that describe how the value expression behave.</param>
        public ECEvaluator(ECContext thisContext, EvaluationOptions options)
            {
            this.thisContext = thisContext;
            _options = options;
            }
        #endregion Constructors

        /// <summary>
        /// Gets or sets the Options used to configure the Evaluator.
        /// </summary>
        /// <value>The Options which configure the Evaluator.</value>
        public EvaluationOptions Options
            {
            get
                {
                // A null options value, set through this property or the two-argument constructor,
                // is replaced on first read by new EvaluationOptions(). It is not replaced by the
                // legacy options that the one-argument constructor uses.
                if (null == _options)
                    {
                    _options = new EvaluationOptions();
                    }
                return _options;
                }
            set
                {
                _options = value;
                }
            }
        #region Internal Methods for Parsing Value Expressions
        /// <summary>
        /// Test for and discard an expected token
        /// </summary>
        /// <param name="s">The expected tokenType</param>
        /// <param name="inputNode">Each call into Must passes an input node which will be returned.</param>
        /// <returns>If token matches expected token, returns advances token pointer, else throws ECParsingException and returns null.</returns>
        internal Node Must(TokenCategory s, Node inputNode)
            {
            // The token is consumed only on a match, so a mismatch leaves the lexer on the
            // offending token, whose text goes into the message. Returning inputNode lets a caller
            // build a node and check its closing token in one statement.
            if (_lexer.TokenType == s)
                {
                _lexer.Advance();
                return inputNode;
                }
            else
                {
                throw new ECExpressionsException.ParsingException(string.Format(System.Globalization.CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("ExpectedGot"), s.ToString(), _lexer.ToString()));
                }
            }

        /// <summary>
        /// Parse arguments from input stream.
        /// </summary>
        internal Node ParseArguments()
            {
            // Called after the opening parenthesis has been consumed. Arguments fold to the left:
            // f(a, b, c) yields ArgumentTree(ArgumentTree(a, b), c), and a single argument is
            // returned bare, not wrapped.
            Node argumentNode = null;
            Node nextArgument = null;

            // An empty call such as f() consumes the ')' and reports no arguments as null.
            if (_lexer.TokenType == TokenCategory.RParen)
                {
                _lexer.Advance();
                return null;
                }

            while (true)
                {
                // An Error token is reported as a missing argument before any expression rule is
                // entered.
                if (_lexer.TokenType == TokenCategory.Error)
                    {
                    throw new ECExpressionsException.ParsingException(ECObjects.GetLocalizedString("ArgExpected1"));
                    }

                nextArgument = ParseValueExpression();

                if (argumentNode == null)
                    {
                    argumentNode = nextArgument;
                    }
                else
                    {
                    argumentNode = Node.CreateArgumentTree(argumentNode, nextArgument);
                    }

                // Anything other than a comma ends the list, and Must then requires ')', so f(a b)
                // fails.
                if (_lexer.TokenType != TokenCategory.Comma)
                    {
                    break;
                    }
                _lexer.Advance();
                }
            argumentNode = Must(TokenCategory.RParen, argumentNode);
            return argumentNode;
            }


        /// <summary>
        /// Parse primary from input stream until expression can no longer be parsed.
        /// </summary>
        private Node ParsePrimary()
            {
            // Reads one atom, then any chain of calls, indexes and member accesses, applied left
            // to right. For example, a.b[1](x) becomes Call(Index(Member(a, b), 1), x). This is
            // the tightest-binding rule.
            Node node = null;

            switch (_lexer.TokenType)
                {
                case TokenCategory.None:
                    // None means the input ended where an operand was required, as in "1 +".
                    throw new ECExpressionsException.ParsingException(ECObjects.GetLocalizedString("UnexpectedEOI"));
                case TokenCategory.True:
                    node = Node.CreateBooleanLiteral(true);
                    _lexer.Advance();
                    break;
                case TokenCategory.False:
                    node = Node.CreateBooleanLiteral(false);
                    _lexer.Advance();
                    break;
                case TokenCategory.LParen:
                    _lexer.Advance();
                    node = ParseValueExpression();
                    node = Must(TokenCategory.RParen, node);
                    break;
                case TokenCategory.IIf:
                    // IIf takes exactly three comma-separated expressions in parentheses. The
                    // condition stays separate, and the two branch values are joined into one
                    // argument tree, which CreateIIf receives as an ArgumentTreeNode.
                    Node a, b;
                    _lexer.Advance();

                    if (_lexer.TokenType != TokenCategory.LParen)
                        {
                        throw new ECExpressionsException.ParsingException(ECObjects.GetLocalizedString("IIfError"));
                        }

                    _lexer.Advance();
                    a = ParseValueExpression();

                    if (_lexer.TokenType != TokenCategory.Comma)
                        {
                        throw new ECExpressionsException.ParsingException(ECObjects.GetLocalizedString("IIfError"));
                        }
                    _lexer.Advance();
                    b = ParseValueExpression();

                    if (_lexer.TokenType != TokenCategory.Comma)
                        {
                        throw new ECExpressionsException.ParsingException(ECObjects.GetLocalizedString("IIfError"));
                        }
                    _lexer.Advance();
                    b = Node.CreateArgumentTree(b, ParseValueExpression());
                    if (_lexer.TokenType != TokenCategory.RParen)
                        {
                        throw new ECExpressionsException.ParsingException(ECObjects.GetLocalizedString("IIfError"));
                        }
                    _lexer.Advance();
                    node = Node.CreateIIf(a, b as ArgumentTreeNode);
                    break;
                case TokenCategory.Ident:
                    node = Node.CreateIdentifier(_lexer.ToString());
                    _lexer.Advance();
                    break;
                case TokenCategory.StringConst:
                    node = Node.CreateStringLiteral(_lexer.ToString());
                    _lexer.Advance();
                    break;
                case TokenCategory.IntegerConstant:
                    // A literal that fits Int32 becomes an integer node, and a larger one becomes
                    // a long node: 2147483647 is an integer, 2147483648 a long. A value outside
                    // the Int64 range makes Convert throw OverflowException, which is not a
                    // ParsingException.
                    long l = Convert.ToInt64(_lexer.ToString());
                    if ((l < Int32.MinValue) || (l > Int32.MaxValue))
                        {
                        node = Node.CreateLongLiteral(l);
                        }
                    else
                        {
                        int i = (int) l;
                        node = Node.CreateIntegerLiteral(i);
                        }

                    _lexer.Advance();
                    break;
                case TokenCategory.FloatConst:
                    // The invariant culture fixes '.' as the decimal separator whatever the
                    // current culture, so "1.5" parses the same on every machine.
                    node = Node.CreateFloatLiteral(Convert.ToDouble(_lexer.ToString(), System.Globalization.CultureInfo.InvariantCulture));
                    _lexer.Advance();
                    break;
                default:
                    throw new ECExpressionsException.ParsingException(string.Format(System.Globalization.CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("TokenUnexpected"), _lexer.ToString()));
                }

            // Add any following primary expressions
            bool morePrimaries = true;
            while (morePrimaries)
                {
                switch (_lexer.TokenType)
                    {
                    // A ']' closes an index opened by an outer caller. The loop stops so that
                    // caller's Must can consume it.
                    case TokenCategory.RightBracket:
                        morePrimaries = false;
                        break;
                    case TokenCategory.LParen:
                        {
                        _lexer.Advance();
                        Node parameters = ParseArguments();
                        node = Node.CreateCall(node, parameters);
                        break;
                        }
                    case TokenCategory.LeftBracket:
                        {
                        _lexer.Advance();
                        Node index = ParseValueExpression();
                        node = Node.CreateLBracket(node, index);
                        node = Must(TokenCategory.RightBracket, node);
                        break;
                        }
                    case TokenCategory.Dot:
                        {
                        _lexer.Advance();
                        // The member name is read from the current token before Must confirms it
                        // is an identifier. A non-identifier after '.' throws.
                        node = Node.CreateMemberReference(node, _lexer.ToString());
                        node = Must(TokenCategory.Ident, node);
                        break;
                        }
                    default:
                        {
                        morePrimaries = false;
                        break;
                        }
                    }
                }
            return node;
            }

        /// <summary>
        /// Parse exponentiation expression from input.
        /// </summary>
        private Node ParseExponentiation()
            {
            // Both operands are primaries, so exponentiation is left-associative: 2^3^2 = (2^3)^2
            // = 64. A signed exponent such as 2^-1 is rejected, because '-' cannot start a
            // primary.
            Node node = ParsePrimary();

            while (_lexer.TokenType == TokenCategory.Exponentiation)
                {
                TokenCategory token = _lexer.TokenType;
                _lexer.Advance();
                Node right = ParsePrimary();
                node = Node.CreateArithmetic(token, node, right);
                }
            return node;
            }

        /// <summary>
        /// Parse unary arithmetic expression from input.
        /// </summary>
        private Node ParseUnaryArith()
            {
            Node unary_node = null;
            // Only one sign is accepted, and it applies to the whole power: -2^2 = -(2^2) = -4.
            // "--2" fails because the second '-' reaches ParsePrimary.
            if ((_lexer.TokenType == TokenCategory.Plus) || (_lexer.TokenType == TokenCategory.Minus))
                {
                TokenCategory token = _lexer.TokenType;
                _lexer.Advance();
                unary_node = ParseExponentiation();
                unary_node = Node.CreateUnaryArithmetic(token, unary_node);
                }
            else
                {
                unary_node = ParseExponentiation();
                }
            return unary_node;
            }

        /// <summary>
        /// Parse multiplicative expression from input.
        /// </summary>
        private Node ParseMultiplicative()
            {
            Node node = ParseUnaryArith();

            // The right operand goes through ParseUnaryArith, so 2 * -3 parses.
            while ((_lexer.TokenType == TokenCategory.Star) || (_lexer.TokenType == TokenCategory.Slash))
                {
                TokenCategory token = _lexer.TokenType;
                _lexer.Advance();
                Node right = ParseUnaryArith();
                node = Node.CreateArithmetic(token, node, right);
                }

            return node;
            }

        /// <summary>
        /// Parse integer division expression from input.
        /// </summary>
        private Node ParseIntegerDivision()
            {
            Node node = ParseMultiplicative();

            // Integer division binds looser than * and /: 6 \ 2 * 3 = 6 \ 6 = 1.
            while (_lexer.TokenType == TokenCategory.IntegerDivide)
                {
                TokenCategory token = _lexer.TokenType;
                _lexer.Advance();
                Node right = ParseMultiplicative();
                node = Node.CreateArithmetic(token, node, right);
                }

            return node;
            }

        /// <summary>
        /// Parse mod expression from input.
        /// </summary>
        private Node ParseMod()
            {
            Node node = ParseIntegerDivision();

            // Mod binds looser than integer division but tighter than + and -. For example, 7 Mod
            // 5 \ 2 = 7 Mod 2 = 1, and 1 + 7 Mod 4 = 1 + 3 = 4.
            while (_lexer.TokenType == TokenCategory.Mod)
                {
                TokenCategory token = _lexer.TokenType;
                _lexer.Advance();
                Node right = ParseIntegerDivision();
                node = Node.CreateArithmetic(token, node, right);
                }

            return node;
            }

        /// <summary>
        /// Parse additive expression from input.
        /// </summary>
        private Node ParseAdditive()
            {
            Node node = ParseMod();

            while ((_lexer.TokenType == TokenCategory.Plus) || (_lexer.TokenType == TokenCategory.Minus))
                {
                TokenCategory token = _lexer.TokenType;
                _lexer.Advance();
                Node right = ParseMod();
                node = Node.CreateArithmetic(token, node, right);
                }
            return node;
            }

        /// <summary>
        /// Parse concatenation expression from input.
        /// </summary>
        private Node ParseConcatenation()
            {
            Node node = ParseAdditive();

            // Concatenation binds looser than addition, so sums are computed before they are
            // concatenated. It is built as an arithmetic node carrying the Concatenate token.
            while (_lexer.TokenType == TokenCategory.Concatenate)
                {
                TokenCategory token = _lexer.TokenType;
                _lexer.Advance();
                Node right = ParseAdditive();
                node = Node.CreateArithmetic(token, node, right);
                }
            return node;
            }

        /// <summary>
        /// Parse shift expression from input.
        /// </summary>
        private Node ParseShift()
            {
            Node node = ParseConcatenation();

            // Shifts bind looser than concatenation and all arithmetic, and they are built with
            // CreateShift rather than CreateArithmetic.
            while ((_lexer.TokenType == TokenCategory.ShiftLeft) || (_lexer.TokenType == TokenCategory.ShiftRight) || (_lexer.TokenType == TokenCategory.UnsignedShiftRight))
                {
                TokenCategory token = _lexer.TokenType;
                _lexer.Advance();
                Node right = ParseConcatenation();
                node = Node.CreateShift(token, node, right);
                }

            return node;
            }

        /// <summary>
        /// Parse comparison expression from input.
        /// </summary>
        private Node ParseComparison()
            {
            Node node = ParseShift();

            while ((_lexer.TokenType == TokenCategory.Equal) || (_lexer.TokenType == TokenCategory.NotEqual) || (_lexer.TokenType == TokenCategory.Less) || (_lexer.TokenType == TokenCategory.LessEqual) || (_lexer.TokenType == TokenCategory.Greater) || (_lexer.TokenType == TokenCategory.GreaterEqual) || (_lexer.TokenType == TokenCategory.Like))
                {
                // A comparison token that carries a modifier ends the loop and stays unconsumed,
                // so at top level CheckComplete rejects it. Only ParseAssignment reads the
                // modifier on '='. Plain comparisons chain left: a < b = c is (a < b) = c.
                if (TokenCategory.None != _lexer.TokenModifier)
                    {
                    break;
                    }
                TokenCategory token = _lexer.TokenType;
                _lexer.Advance();
                Node right = ParseShift();
                node = Node.CreateComparison(token, node, right);
                }

            return node;
            }

        /// <summary>
        /// Parse operator binding NOT expression from input.
        /// </summary>
        private Node ParseNot()
            {
            Node not_node = null;

            // Not recurses, so Not Not x parses. It binds looser than comparisons: Not a = b is
            // Not (a = b). It is built as a unary node carrying the Not token.
            if (_lexer.TokenType == TokenCategory.Not)
                {
                _lexer.Advance();
                not_node = ParseNot();
                not_node = Node.CreateUnaryArithmetic(TokenCategory.Not, not_node);
                }
            else
                {
                not_node = ParseComparison();
                }

            return not_node;
            }

        /// <summary>
        /// Parse conjunction (logical AND) expression from input.
        /// </summary>
        private Node ParseConjunction()
            {
            Node node = ParseNot();

            // And and AndAlso share one level and bind tighter than Or, so a Or b And c is a Or (b
            // And c).
            while ((_lexer.TokenType == TokenCategory.And) || (_lexer.TokenType == TokenCategory.AndAlso))
                {
                TokenCategory s = _lexer.TokenType;
                _lexer.Advance();
                Node right = ParseNot();
                node = Node.CreateLogical(s, node, right);
                }
            return node;
            }

        /// <summary>
        /// Parse any kind of expression from input.
        /// </summary>
        private Node ParseValueExpression()
            {
            // Precedence, tightest first: primary, ^, unary sign, * and /, integer divide, Mod, +
            // and -, concatenation, shifts, comparisons, Not, And/AndAlso, Or/OrElse/Xor. Each
            // binary level loops, so its operators are left-associative.
            Node output = null;

            output = ParseConjunction();

            while ((_lexer.TokenType == TokenCategory.Or) || (_lexer.TokenType == TokenCategory.OrElse) || (_lexer.TokenType == TokenCategory.Xor))
                {
                TokenCategory s = _lexer.TokenType;
                _lexer.Advance();
                Node right = ParseConjunction();
                output = Node.CreateLogical(s, output, right);
                }

            return output;
            }

        /// <summary>
        /// Entry point for parser
        /// </summary>
        /// <param name="expression">Expression to be parsed.</param>
        private Node ParseValueExpression(string expression)
            {
            // The lexer lives in a field, so one evaluator instance can run only one parse at a
            // time, and each call replaces the lexer. Advance loads the first token before any
            // rule reads TokenType.
            _lexer = new Lexer(expression);
            _lexer.Advance();
            Node node = ParseValueExpression();
            // Without this check, input after a complete expression, such as the 2 in "1 2", would
            // be silently ignored.
            CheckComplete();
            return node;
            }
        #endregion Internal methods for parsing Value Expressions

        #region Public methods for Parsing and Evaluating Expressions
        /// <summary>
        /// Method to parse an expression and create an evaluation tree
        /// </summary>
        /// <param name="expression">The value expression</param>
        /// <param name="options">The evaluation options</param>
        public static Node ParseValueExpressionAndCreateTree(string expression, EvaluationOptions options)
            {
            // Parsing never touches the context, so null is passed. The tree is evaluated later
            // with Evaluate.
            ECEvaluator evaluator = new ECEvaluator(null, options);
            Node node = evaluator.ParseValueExpression(expression);

            return node;
            }

        /// <summary>
        /// Method to parse an expression and create an evaluation tree using the legacy options.
        /// </summary>
        /// <param name="expression">The value expression</param>
        public static Node ParseValueExpressionAndCreateTree(string expression)
            {
            return ParseValueExpressionAndCreateTree(expression, EvaluationOptions.CreateLegacyOptions());
            }

        /// <summary>
        /// Evaluates a previously parsed tree.
        /// </summary>
        /// <param name="parsedExpression">The parse tree to evaluate</param>
        /// <param name="expressionContext">The contextual data used to evaluate the expression
        /// (contains functions and IECInstance for accessing data)
        /// </param>
        /// <param name="options">The evaluation options</param>
        public static ECEvaluationResult Evaluate(Node parsedExpression, ECContext expressionContext, EvaluationOptions options)
            {
            // ResetValue is always called before GetValue here, so repeated Evaluate calls on one
            // parsed tree each start from a reset tree.
            parsedExpression.ResetValue();
            return parsedExpression.GetValue(expressionContext, options);
            }

        /// <summary>
        /// Evaluates a previously parsed tree using the default evaluation options. By default those are the legacy options.
        /// </summary>
        /// <param name="parsedExpression">The parse tree to evaluate</param>
        /// <param name="expressionContext">The contextual data used to evaluate the expression
        /// (contains functions and IECInstance for accessing data)
        /// </param>
        public static ECEvaluationResult Evaluate(Node parsedExpression, ECContext expressionContext)
            {
            return Evaluate(parsedExpression, expressionContext, EvaluationOptions.CreateLegacyOptions());
            }

        /// <summary>
        /// The target is a single primary, such as a.b or a[0]. If '=' follows, the right-hand side
        /// is a full value expression, and the modifier of the '=' token goes to the assignment
        /// node. Otherwise the primary alone is returned, so "1 + 2" fails in CheckComplete.
        /// </summary>
        private Node ParseAssignment()
            {
            Node node = ParsePrimary();

            if (_lexer.TokenType == TokenCategory.Equal)
                {
                TokenCategory modifier = _lexer.TokenModifier;
                _lexer.Advance();
                Node expression = ParseValueExpression();
                node = Node.CreateAssignment(node, expression, modifier);
                }
            return node;
            }

        #endregion
        /// <summary>
        /// Returns null when the class has no property for the access string, and also when any
        /// step throws. Callers cannot tell a missing property from a failure.
        /// </summary>
        internal static IECPropertyValue GetPropertyValue(IECInstance instance, string accessString)
            {
            try
                {
                IECClass ecClass = instance.ClassDefinition;
                var testProperty = ecClass[accessString];
                if (null == testProperty)
                    {
                    return null;
                    }

                return (IECPropertyValue)instance.GetPropertyValue(accessString);
                }
            catch
                {
                }
            return null;
            }

        private void CheckComplete()
            {
            if (TokenCategory.None != _lexer.TokenType)
                {
                throw new ECExpressionsException.ParsingException(string.Format(System.Globalization.CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("UnusedInput"), _lexer.ToString()));
                }
            }

        /// <summary>
        /// Entry-point for expression evaluations
        /// </summary>
        /// <param name="expression">The expression to be evaluated</param>
        /// <exception cref="ECExpressionsException.ParsingException">If parsing the expression fails.</exception>
        /// <exception cref="Bentley.ECObjects.EvaluationException">If evaluating the expression fails.</exception>
        public ECEvaluationResult EvaluateValueExpression(string expression)
            {
            // Only parse errors are governed by EvaluationThrowsExceptions. Errors raised by
            // GetValue are not caught here.
            Node root = null;

            // just to parse to check for exceptions
            try
                {
                 root = ParseValueExpression(expression);
                }
            catch (ECExpressionsException.ParsingException ex)
                {
                if (_options.EvaluationThrowsExceptions)
                    {
                    throw;
                    }
                else
                    {
                    // The parse exception is returned inside the result instead of being thrown.
                    return new ECEvaluationResult(ex);
                    }
                }
            ECEvaluationResult result = root.GetValue(thisContext, _options);

            return result;
            }

        /// <summary>
        /// errorMessage is written only on failure; on success it keeps the caller's value. The
        /// tree is discarded, and exceptions other than ParsingException still propagate.
        /// </summary>
        public bool TryParseValueExpression(string expression, ref string errorMessage)
            {
            try
                {
                ParseValueExpression(expression);
                }
            catch (ECExpressionsException.ParsingException ex)
                {
                errorMessage = ex.Message;
                return false;
                }

            return true;
            }

        #region Public methods for Evaluating Config File Expressions

        /// <summary>
        /// Public entry point for evaluating Config File Entry Expressions.
        /// </summary>
        /// <param name="expression">The expression to be evaluated</param>
        /// <exception cref="ECExpressionsException.ParsingException">If parsing the expression fails.</exception>
        /// <exception cref="Bentley.ECObjects.EvaluationException">If evaluating the expression fails.</exception>
        public ECEvaluationResult EvaluateAssignmentExpression(string expression)
            {
            Node root = null;
            // just to parse to check for exceptions
            try
                {
                // ParseAssignment is the top rule instead of ParseValueExpression, so the input
                // may be an assignment or a single primary.
                _lexer = new Lexer(expression);
                _lexer.Advance();
                root = ParseAssignment();
                CheckComplete();
                }
            catch (ECExpressionsException.ParsingException ex)
                {
                if (Options.EvaluationThrowsExceptions)
                    {
                    throw;
                    }
                else
                    {
                    return new ECEvaluationResult(ex);
                    }
                }
            ECEvaluationResult result = root.GetValue(thisContext, _options);

            return result;
            }

        #endregion Public methods for Evaluating Config File Expressions

        #region Access String Evaluators

        /// <summary>
        /// Resolves the property access string using IECInstance.GetPropertyValue. If GetPropertyValue throws an exception,
        /// this method will return null;
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="accessString"></param>
        /// <returns></returns>
        public static ECEvaluationResult EvaluateAccessString(IECInstance instance, string accessString)
            {
            // Any exception from GetPropertyValue or CreatePropertyResult is swallowed and
            // reported as null, the same as a missing value.
            try
                {
                IECPropertyValue resultValue = instance.GetPropertyValue(accessString);
                if (null == resultValue)
                    {
                    return null;
                    }

                return ECEvaluationResult.CreatePropertyResult(resultValue, false);
                }
            catch
                {
                }

            return null;
            }

        /// <summary>
        /// Resolves the property access string using IECInstance.GetPropertyValue. If GetPropertyValue throws an exception,
        /// this method will let the exception be rethrown.
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="accessString"></param>
        /// <returns></returns>
        public static ECEvaluationResult EvaluateAccessStringNoCatch(IECInstance instance, string accessString)
            {
            IECPropertyValue resultValue = instance.GetPropertyValue(accessString);
            if (null == resultValue)
                {
                return null;
                }

            return ECEvaluationResult.CreatePropertyResult(resultValue, false);
            }

        /// <summary>
        /// First tries "safe" evaluation: attempts to evaluate in each instance without allowing exceptions to be thrown.
        /// Returns first non-null, non empty result. If safe evaluation  yields no results, does "unsafe" evaluation (allowing
        /// exceptions to be thrown); returns first non-null result from unsafe evaluation.
        /// </summary>
        public static ECEvaluationResult EvaluateAccessString(ECInstanceList instanceList, string accessString)
            {
            // The first pass swallows exceptions per instance. The second pass repeats the lookups
            // without catching, so a failure reaches the caller as an exception instead of a
            // silent null. An empty list returns null.
            foreach (IECInstance instance in instanceList)
                {
                ECEvaluationResult safeResult = EvaluateAccessString(instance, accessString);
                if (null != safeResult)
                    {
                    return safeResult;
                    }
                }

            foreach (IECInstance instance in instanceList)
                {
                ECEvaluationResult unsafeResult = EvaluateAccessStringNoCatch(instance, accessString);
                if (null != unsafeResult)
                    {
                    return unsafeResult;
                    }
                }

            return null;
            }

        /// <summary>
        /// Tries "safe" evaluation: attempts to evaluate in each instance which satisfies the classDefinition and enablerName
        /// restrictions, without allowing exceptions to be thrown. Returns first non-null result, or null if there is none.
        /// </summary>
        /// <param name="instanceList"></param>
        /// <param name="accessString"></param>
        /// <param name="className"></param>
        /// <param name="enablerName"></param>
        /// <returns></returns>
        public static ECEvaluationResult EvaluateAccessString(ECInstanceList instanceList, string accessString, string className, string enablerName)
            {
            foreach (IECInstance instance in instanceList)
                {
                // Instances that are not IECNamed are skipped, even when both filters are null. A
                // null filter matches anything. Non-null filters compare with string.Equals, which
                // is ordinal and case-sensitive.
                IECNamed namedInstance = instance as IECNamed;
                if (null != namedInstance)
                    {
                    if ((null == className) || className.Equals(((IECNamed)instance.ClassDefinition).Name))
                        {
                        if ((null == enablerName) || enablerName.Equals(namedInstance.Name))
                            {
                            ECEvaluationResult safeResult = EvaluateAccessString(instance, accessString);
                            if (null != safeResult)
                                {
                                return safeResult;
                                }
                            }
                        }
                    }
                }
            return null;
            }
        #endregion
        }
    }
