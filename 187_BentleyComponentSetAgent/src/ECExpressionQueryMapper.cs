/*
 * Converts SQL-like text of the form "SELECT class WHERE condition" into an ECQuery, and turns an
 * ECQuery back into such text. ToQuery creates a mapper bound to a schema. parseExpression splits
 * the text into select and where parts, resolves the class in the schema and adds it as the
 * query's search class. It then parses the where text into an ECExpression node tree and walks it
 * recursively, with addWhereNode dispatching to the comparison, logical and call handlers, to
 * build nested WhereCriteria. toValue turns leaf nodes into schema properties, names or typed
 * literals, and needs the search class to be added first. ToExpression and
 * formatExpressionFromWhereCriteria walk the criteria the other way, and every error message comes
 * from a lazily created resource manager.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Text;

using Bentley.ECObjects.Expressions;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Schema;

namespace Bentley.ComponentSetAgent
    {
    /// <summary>
    /// This class extends ECExpressionsExeption to represent exceptions encountered when mapping 
    /// ECExpressions to EC persistence ECQuery objects.
    /// </summary>
    public class ECExpressionQueryMappingException : ECExpressionsException
        {
        /// <summary>
        /// Internal, so only code in this assembly raises it; every message passed here has already
        /// been formatted, mostly from localized strings.
        /// </summary>
        internal ECExpressionQueryMappingException(string message)
            : base(message)
            {
            }
        }
    /// <summary>
    /// The ECExpressionQueryMapper class contains methods to covert strings, with SQL-like syntax, 
    /// to ECExpression trees and EC persistence ECQuery objects; as well as the reverse: ECQuery objects
    /// into a SQL-like ECExpression strings.
    /// </summary>
    public class ECExpressionQueryMapper
        {
        #region local variables 
        /// <summary>
        /// Schema in which the select clause's class name is resolved.
        /// </summary>
        IECSchema m_schema;
        /// <summary>
        /// Query under construction; parseExpression replaces it on each call, and toValue reads
        /// its first search class, so it must be created and given a search class before any where
        /// text is processed.
        /// </summary>
        ECQuery m_query;
        #endregion

        #region Query
        /// <summary>
        /// Exposes the query under construction to members of this class only; the methods shown
        /// use the field directly.
        /// </summary>
        private ECQuery Query
            {
            get
            {
            return m_query;
            }
            }
        #endregion

        #region Constructor/destructor
        /// <summary>
        /// Internal, so outside callers go through ToQuery; the query field stays null until
        /// parseExpression runs.
        /// </summary>
        internal ECExpressionQueryMapper(IECSchema schema)
            {
            m_schema = schema;

            ECContext globalContext = Bentley.ECObjects.Expressions.ECContext.Globals;
            }
        #endregion

        #region private method    

        /// <summary>
        /// Only And and Or map to a query operator; any other token raises an exception whose
        /// message includes the token's name.
        /// </summary>
        private LogicalOperator toLogicalOperator (TokenCategory tokenCategory)
            {
            switch (tokenCategory)
                {
                    case TokenCategory.And:
                    return LogicalOperator.AND;
                    case TokenCategory.Or:
                    return LogicalOperator.OR;
                    default:
                        string msg = tokenCategory.ToString();
                        throw new ECExpressionQueryMappingException (string.Format(GetLocalizedString ("LogicalOperatorNotSupported"), msg));
                    }
            }

        /// <summary>
        /// Covers the six ordering and equality tokens plus Like; any other token raises an
        /// exception naming it.
        /// </summary>
        private RelationalOperator toRelationalOperator(TokenCategory tokenCategory, string rhs)
            {
            switch (tokenCategory)
                {
                case TokenCategory.Greater:
                return RelationalOperator.GT;
                case TokenCategory.Less:
                return RelationalOperator.LT;
                case TokenCategory.GreaterEqual:
                return RelationalOperator.GTEQ;
                case TokenCategory.LessEqual:
                return RelationalOperator.LTEQ;
                case TokenCategory.Equal:
                return RelationalOperator.EQ;
                case TokenCategory.NotEqual:
                return RelationalOperator.NE;
                case TokenCategory.Like:
                return RelationalOperator.LIKE;
                default:
                string msg = tokenCategory.ToString();
                throw new ECExpressionQueryMappingException(string.Format(GetLocalizedString("RelationalOperatorNotSupported"), msg));
                }
            }

        /// <summary>
        /// Default form: identifiers are looked up as properties and literals are returned with
        /// their parsed type, without coercion.
        /// </summary>
        private void toValue(out object val, Node node)
            {
            bool identifierIsProperty = true;
            toValue(out val, node, identifierIsProperty, null);
            }

        /// <summary>
        /// With identifierIsProperty true an identifier must name a property of the first search
        /// class, otherwise it throws; with false the bare name string is returned. propType is the
        /// schema type name of the property on the other side of a comparison and coerces literals:
        /// a string literal "5" with propType "int" becomes Int32 5, and a double 3.7 with "int"
        /// becomes 3. Null or any other type name leaves literals as parsed, and unhandled node
        /// kinds throw.
        /// </summary>
        private void toValue(out object val, Node node, bool identifierIsProperty, string propType)
            {
            val = null;
            if (node is IdentNode)   
                {
                // Indexing element 0 assumes addSelectClause has already added the search class;
                // this runs for every identifier.
                IECClass searchClass = m_query.SearchClasses[0].Class;
                string id = (node as IdentNode).Value.ToString();
                if (identifierIsProperty)
                    {
                    string propertyName = id;
                    // A null lookup result becomes a mapping exception that names both the
                    // property and the class.
                    IECProperty ecp = searchClass[propertyName];
                    if (ecp == null)
                        {
                        string msg = string.Format(GetLocalizedString("CouldNotFindPropertyInClass"), propertyName, searchClass.Name);
                        throw new ECExpressionQueryMappingException(msg);
                        }
                    val = ecp;
                    return;
                    }
                val = id;
                return;
                }

            if (node is StringLiteralNode) // just a simple value
                {
                    // String literals are converted to a number only for double or int properties;
                    // text that is not a number makes the Convert call throw rather than produce a
                    // mapping exception.
                    if (propType == "double")
                    val = System.Convert.ToDouble((node as StringLiteralNode).Value);
                    else if (propType == "int")
                    val = System.Convert.ToInt32((node as StringLiteralNode).Value);
                    else
                    val = (node as StringLiteralNode).Value;  
                return;
                }

            if (node is IntegerLiteralNode) // just a simple value
                {
                    // Integer literals are widened to double or formatted as text to match the
                    // property type.
                    if (propType == "double")
                    val = (double) (node as IntegerLiteralNode).Value;
                    else if (propType == "string")
                    val = (node as IntegerLiteralNode).Value.ToString ();
                    else
                    val = (node as IntegerLiteralNode).Value;               
                return;
                }

            // Booleans are only converted to text; for any other property type the bool is kept.
            if (node is BooleanLiteralNode) // just a simple value
                {
                    if (propType == "string")
                    val = (node as BooleanLiteralNode).Value.ToString();
                    else
                    val = (node as BooleanLiteralNode).Value;
                return;
                }

            if (node is DoubleLiteralNode) // just a simple value
                {
                    // The cast to int truncates toward zero, so 3.7 becomes 3 and -3.7 becomes -3.
                    if (propType == "int")
                    val = (int) (node as DoubleLiteralNode).Value;
                    else if (propType == "string")
                    val = (node as DoubleLiteralNode).Value.ToString ();
                    else
                    val = (node as DoubleLiteralNode).Value;  
                return;
                }

             // Dotted names are rebuilt recursively, with containers read as plain names rather
             // than properties, so the nested DotNodes of System.String.Contains yield the string
             // "System.String.Contains"; with no container only the member name is returned.
             if (node is DotNode)   
                {
                DotNode dotNode = node as DotNode;
                object containerVal = null;
                if (dotNode.Container != null)
                    toValue (out containerVal, dotNode.Container, false, null);

                if (containerVal == null)
                    {
                    val = dotNode.MemberName;
                    }
                else
                    val = containerVal.ToString() + "." + dotNode.MemberName;
                return;
                }

            // Reached for any node kind not handled above.
            throw new ECExpressionQueryMappingException(GetLocalizedString("CouldNotDetermineValue"));
            }

        /// <remarks>
        /// Example:
        ///      System.String.Contains ("abc", Xyz)
        /// </remarks>
        private void addCallNode (WhereCriteria whereCriteria, CallNode callNode)
            {
            // A call is accepted only as a dotted function name applied to an argument list.
            if (!(callNode.Left is DotNode)
                || !(callNode.Right is ArgumentTreeNode))
                {
                    string msg = GetLocalizedString("FunctionCallHasInvalidSyntax");
                    // Example: System.String.Contains ("abc", Xyz)
                    throw new ECExpressionQueryMappingException(msg);
                }
            

            object funcVal;
            // The callee is a DotNode here, so toValue returns its dotted name as a string.
            toValue(out funcVal, callNode.Left);
            string funcName = funcVal.ToString();
            // Case-sensitive match: System.String.Contains is the only function accepted.
            if (0 != System.String.Compare (funcName, "System.String.Contains", false))
                {
                string msg = string.Format(GetLocalizedString("FunctionCallCouldNotBeRecognized"), funcName);
                throw new ECExpressionQueryMappingException(msg);
                }

            // The first argument is taken from the tree's Left and the second from its Right.
            ArgumentTreeNode argList = callNode.Right as ArgumentTreeNode;
            
            object lio;
            object ro;
            toValue (out lio, argList.Left);
            toValue(out ro, argList.Right);
            // The second argument must resolve to a property; the first may be a literal or a
            // property.
            if (!(ro is IECProperty))
                {
                string msg = string.Format(GetLocalizedString("FunctionCallNeedsAPropertyAsTheSecondArgument"), funcName);
                throw new ECExpressionQueryMappingException(msg);
                }

            // Contains is stored as an expression that uses the default RelationalOperator value,
            // with the property on the left. For example, System.String.Contains ("abc", Xyz)
            // gives left Xyz and right "abc"; formatExpressionFromWhereCriteria checks for that
            // default value to write the call back.
            RelationalOperator relationalOperator = default(RelationalOperator);
            Expression expr = makeExpression(ro, lio, relationalOperator);
            whereCriteria.Add(expr);
            }

        private void addLogicalNode(WhereCriteria whereCriteria, LogicalNode logicalNode)
            {
            // Each side must itself be a binary node, such as a comparison or another logical
            // node; a lone identifier or literal on either side is rejected.
            if (!(logicalNode.Left is BinaryNode)
                || !(logicalNode.Right is BinaryNode))
                {
                    string lop = logicalNode.Operator.ToString();
                string msg = string.Format(GetLocalizedString("CouldNotProcessLogicalOperator"), lop);
                throw new ECExpressionQueryMappingException(msg);
                }
            // Each logical node gets its own nested group, so the criteria tree mirrors the parse
            // tree, and ToExpression wraps each group in parentheses.
            WhereCriteria newWhere = new WhereCriteria();

            addWhereNode(newWhere, logicalNode.Left);
            addWhereNode(newWhere, logicalNode.Right);
            // Setting the operator after index 0 joins the group's two entries; this holds because
            // every branch of addWhereNode adds exactly one criterion.
            newWhere.SetLogicalOperatorAfter(0, toLogicalOperator (logicalNode.Operator));
            whereCriteria.Add(newWhere);
            }

        /// <summary>
        /// The left side must be a property. It may be compared with another property or with a
        /// value. A value on the left with a property on the right throws, as do two non-property
        /// operands.
        /// </summary>
        private Expression makeExpression(object lhs, object rhs, RelationalOperator op)
            {
            Expression expr = null;
            if (lhs is IECProperty && rhs is IECProperty)
            {
                expr = new PropertyExpression(op, lhs as IECProperty, rhs as IECProperty);
            }
            else if (lhs is IECProperty)
                expr = new PropertyExpression(op, lhs as IECProperty, rhs);
            else if (rhs is IECProperty)
                {
                string msg = string.Format(GetLocalizedString("ComparisonNeedsPropertyInLhs"), (rhs as IECProperty).Name);
                throw new ECExpressionQueryMappingException(msg);
                }
            else
                {
                    throw new ECExpressionQueryMappingException(GetLocalizedString("OperationNotSupported"));
                }
            return expr;
            }

        private void addComparisonNode(WhereCriteria whereCriteria, ComparisonNode comparisonNode)
            {
            // Comparison operands must be leaves or dotted names; an operand that is a binary
            // node, such as a nested comparison, throws.
            if (comparisonNode.Left is BinaryNode
                || comparisonNode.Right is BinaryNode)
                {
                string lop = comparisonNode.Operator.ToString();
                string msg = string.Format(GetLocalizedString("CouldNotProcessComparisonOperator"), lop);
                throw new ECExpressionQueryMappingException(msg);
                }

            object lio;
            object ro;
            // The first pass resolves identifiers as properties, so it throws if either side names
            // a property that does not exist.
            toValue (out lio, comparisonNode.Left);
            toValue (out ro, comparisonNode.Right);

            // The second pass re-reads the right side using the left property's type name. For
            // example, in Count > "5" with Count's type named "int", the right side becomes Int32
            // 5.
            if (lio is IECProperty && !(ro is IECProperty))
                {
                IECProperty prop = lio as IECProperty;
                toValue (out ro, comparisonNode.Right, false, prop.Type.Name);
                }

            RelationalOperator relationalOperator = toRelationalOperator(comparisonNode.Operator, ro.ToString ());
            Expression expr = makeExpression(lio, ro, relationalOperator);
            whereCriteria.Add(expr);
            }

        /// <summary>
        /// Each handler adds exactly one criterion to the given group; a node that is not a
        /// comparison, logical or call node throws.
        /// </summary>
        private void addWhereNode(WhereCriteria whereCriteria, Node whereNode)
            {
            if (whereNode is ComparisonNode)
                {
                addComparisonNode(whereCriteria, whereNode as ComparisonNode);
                return;
                }

            if (whereNode is LogicalNode)
                {
                addLogicalNode(whereCriteria, whereNode as LogicalNode);
                return;
                }

            if (whereNode is CallNode)
                {
                addCallNode(whereCriteria, whereNode as CallNode);
                return;
                }

            throw new ECExpressionQueryMappingException(GetLocalizedString("OperationNotSupported"));
            }

        private  void addWhereClause (string whereClause)
            {
            // The parsed tree replaces any where clause already on the query with a fresh
            // top-level group.
            Node whereNode = ECEvaluator.ParseValueExpressionAndCreateTree(whereClause);
            m_query.WhereClause = new WhereCriteria();
            addWhereNode (m_query.WhereClause, whereNode);
            }

        private  void addSelectClause(string selectClause)
            {
            // The whole trimmed select text is used as the class name, so "SELECT a, b" is looked
            // up as one name.
            string classAlias = selectClause;
            IECClass selectClass = m_schema.GetClass(classAlias);
            if (selectClass == null)
                {
                string msg = string.Format(GetLocalizedString("CouldNotFindClassInSchema"), selectClause, m_schema.Name);
                throw new ECExpressionQueryMappingException(msg);
                }


            // A fresh query is created for each parse, so this class becomes search class 0, which
            // toValue and ToExpression rely on.
            m_query.SearchClasses.Add(new SearchClass(selectClass));
            m_query.SelectClause.SelectAllProperties = true;
            }


        /// <summary>
        /// Finds each keyword by its first case-insensitive occurrence anywhere in the text, even
        /// inside a name. For example, in "select Pipe where Size &gt; 2" selectPos is 0,
        /// class_start 6 and wherePos 12, so the class text is indices 6 to 11, trimmed to "Pipe",
        /// and the where text starts at 17, trimmed to "Size &gt; 2".
        /// </summary>
        static private void splitExpression(out string selectClause, out string whereClause, string expressionText)
            {
            selectClause = null;
            whereClause = null;

            string upperCaseText = expressionText.ToUpper();
            int selectPos = upperCaseText.IndexOf("SELECT");
            int wherePos = upperCaseText.IndexOf("WHERE");

            if (selectPos < 0)
                throw new ECExpressionQueryMappingException(GetLocalizedString("CouldNotFindSelectClause"));

            int lengthOfSELECT = "select".Length;
            int class_start = selectPos + lengthOfSELECT;
            // Without WHERE the class name runs to the end of the text.
            int class_end = (0 < wherePos) ?  (wherePos-1) :  (expressionText.Length-1);
            
            int class_length = class_end - class_start + 1;
            if (0 < class_length)
                selectClause = expressionText.Substring(class_start, class_length).Trim();
            // Empty class text throws: in "SELECT WHERE x" the class text is a single space, which
            // trims to empty.
            if (selectClause == null || selectClause.Length == 0)
                throw new ECExpressionQueryMappingException(GetLocalizedString("CouldNotFindSelectClause"));


            // No WHERE leaves whereClause null, and callers then skip the where step.
            if (wherePos < 0)
                return;
            int lengthOfWHERE = "where".Length;
            int where_start = wherePos + lengthOfWHERE;

            int where_end = (expressionText.Length-1);

            int where_length = where_end - where_start + 1;
            // Text that ends with WHERE gives a length of 0 and leaves whereClause null.
            if (0 < where_length)
                whereClause = expressionText.Substring(where_start, where_length).Trim();

            }

        /// <summary>
        /// The select clause must be added before the where clause, because resolving properties
        /// needs the search class; empty where text adds no criteria.
        /// </summary>
        private ECQuery parseExpression(string expressionText)
            {
            //    SELECT.WHERE = search criteria
            //is supported.
            m_query = new ECQuery();

            string whereClause=null;
            string selectClause=null;
            splitExpression (out selectClause, out whereClause, expressionText);

            addSelectClause(selectClause);
            if (whereClause != null && 0 < whereClause.Length)
                addWhereClause(whereClause);

            return m_query;
            }
        #endregion

        #region private static 

        /// <summary>
        /// Writes criteria in order, with the logical operator that comes before each entry after
        /// the first; nested groups are written recursively inside parentheses. An entry that is
        /// neither a group nor an expression adds no text.
        /// </summary>
        static private string formatExpressionFromWhereCriteria(WhereCriteria whereCriteria)
            {
            string expText = "";
            for(int c=0; c<whereCriteria.Count; c++)
                {
                WhereCriterion whereCriterion = whereCriteria[c];
                if (0 < c)
                    {
                    // Any operator other than AND or OR throws, with a fixed English message
                    // rather than a localized one.
                    LogicalOperator lop = whereCriteria.GetLogicalOperatorBefore(c);
                    if ((LogicalOperator.OR == lop))
                        expText += " OR ";
                    else if ((LogicalOperator.AND == lop))
                        expText += " AND ";
                    else
                        throw new ECExpressionQueryMappingException ("Cannot recognize logical operator");
                    }

                if (whereCriterion is WhereCriteria)
                    {
                    expText += "(";
                    expText += formatExpressionFromWhereCriteria((whereCriterion as WhereCriteria));
                    expText += ")";
                    continue;
                    }

                if (!(whereCriterion is Expression))
                    continue;

                Expression pexpr = (whereCriterion as Expression);

                string lhs = pexpr.LeftSideString;
                bool  lhsStringQuote = true;
                // Values are quoted only when the left property's type name is "string" or
                // "ECArray"; when the left side is not a property, quoting stays on.
                if (pexpr.LeftSide is IECProperty)
                    {
                    IECProperty prop = (IECProperty) pexpr.LeftSide;
                    lhsStringQuote = ("string" == prop.Type.Name  ||  "ECArray" == prop.Type.Name);
                    }

                string rhs; 
                if (pexpr.RightSide is IECProperty)
                    {
                    rhs = pexpr.RightSideString;
                    }
                else
                    {
                    // Embedded double quotes are doubled even when no enclosing quotes are
                    // written, so He said "hi" becomes "He said ""hi""" for a string property.
                    StringBuilder escapedRhs = new StringBuilder ();
                    if (lhsStringQuote)
                        escapedRhs.Append ("\"");
                    rhs = pexpr.RightSideString;
                    for (int a=0; a<rhs.Length; a++)
                        {
                        if ('"' == rhs[a])
                            escapedRhs.Append ("\"\"");
                        else
                            escapedRhs.Append(rhs[a]);
                        }
                    if (lhsStringQuote)
                        escapedRhs.Append("\"");

                    rhs = escapedRhs.ToString ();
                    }

                StringBuilder subExpr = new StringBuilder ();
                // The default operator marks a Contains criterion and is written with the value
                // first and the property second, reversing addCallNode; left Xyz and right abc
                // give System.String.Contains ("abc", Xyz).
                if (default(RelationalOperator) == pexpr.Operator)
                    {
                    subExpr.AppendFormat ("System.String.Contains ({0}, {1})", rhs, lhs);
                    }
                else
                    {
                    subExpr.AppendFormat ("{0} ", lhs);
                    switch (pexpr.Operator)
                        {
                        case RelationalOperator.LIKE:
                        subExpr.Append("LIKE ");
                        break;
                        case RelationalOperator.EQ:
                        subExpr.Append("= ");
                        break;
                        case RelationalOperator.NE:
                        subExpr.Append("<> ");
                        break;
                        case RelationalOperator.GT:
                        subExpr.Append("> ");
                        break;
                        case RelationalOperator.GTEQ:
                        subExpr.Append(">= ");
                        break;
                        case RelationalOperator.LT:
                        subExpr.Append("< ");
                        break;
                        case RelationalOperator.LTEQ:
                        subExpr.Append("<= ");
                        break;
                        // An operator not listed here writes the left side followed directly by
                        // the right side, with no operator between them.
                        default:
                        break;
                        }
                    subExpr.Append(rhs);
                    }
                expText += subExpr.ToString();
                }
            return expText;
            }
       
        #endregion 

        #region public static

        /// <summary>
        /// To convert a SQL-like expression string into ECQuery
        /// </summary>
        /// <remarks>
        /// Examples of expressions:
        ///     select class-name where (property-name > 10)
        ///     select class-name where ("abc" = property-name)
        /// Things we need to support:
        ///     o select
        ///     o where property < value or property = value or property > value etc.
        ///     o where property like string
        ///     o where (compoundWhere1) AND (compoundWhere2)
        ///     o where (compoundWhere1) OR (compoundWhere2)
        /// </remarks>
        public static ECQuery ToQuery(string expressionText, IECSchema schema)
            {
            // Each call builds its own mapper, so query state is never shared between conversions.
            ECExpressionQueryMapper mapper = new ECExpressionQueryMapper(schema);
            ECQuery query = mapper.parseExpression(expressionText);
            return query;
            }

        /// <summary>
        /// To identify a class name from an expression string
        /// </summary>
        /// <remarks>
        /// Only SELECT is supported.  Examples of expressions that are supported:
        ///     select class-name where (property-name > 10)
        ///     select class-name where ("abc" = property-name)
        ///     select class-name 
        /// Expressions that are not currently supported include:
        ///     select class-name where relationship(foo)
        /// </remarks>
        public static IECClass FindSelectClass (string expressionText, IECSchema schema)
            {
            // Only splits the text, so the where part is neither parsed nor checked; a class name
            // not in the schema gives whatever GetClass returns, where ToQuery would throw.
            string whereClause=null;
            string selectClause=null;
            splitExpression (out selectClause, out whereClause, expressionText);

            string classAlias = selectClause;
            IECClass selectClass = schema.GetClass(classAlias);
            return selectClass;
            }

        /// <summary>
        /// To convert an ECQuery into a SQL-like expression string
        /// </summary>
        public static string ToExpression (ECQuery query)
            {
            // Requires at least one search class and a non-null where clause; only the first
            // class's name is written, and the selected properties are not.
            string expText = "SELECT " + query.SearchClasses[0].Class.Name;

            WhereCriteria whereCriteria = query.WhereClause;
            if (0 < whereCriteria.Count)
                {
                expText += " WHERE ";
                expText += formatExpressionFromWhereCriteria(whereCriteria);
                }
            return expText;
            }
        #endregion

        #region localized GetString
        /// <summary>
        /// Creates the resource manager on first use; a key with no resource yields a visible
        /// marker, for example "XX-OperationNotSupported-XX", instead of null.
        /// </summary>
        internal static string GetLocalizedString(string key)
            {
            if (null == s_stringResourceManager)
                    s_stringResourceManager = new ResourceManager("Bentley.MarkupManager.LocalizableStrings", Assembly.GetExecutingAssembly());

            string s;
            if (null == (s = s_stringResourceManager.GetString(key)))
                return String.Format("XX-{0}-XX", key);

            return s;
            }

        /// <summary>
        /// Shared by every mapper and static call; it stays null until the first lookup.
        /// </summary>
        private static ResourceManager s_stringResourceManager = null;
        #endregion local
        }
    }
