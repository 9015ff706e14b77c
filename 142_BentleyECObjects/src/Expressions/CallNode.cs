/*
 * Evaluates a method call whose left node names the method and whose right node holds the
 * arguments as a left-nested chain of ArgumentTreeNode, with the last argument on the right of the
 * top node. The argument count comes from walking that chain down its left side, an object array
 * is sized to it, and ProcessArguments recurses to the deepest node first so arguments fill the
 * array in source order. Static methods, which may take the context first, and instance-list
 * methods, which take their instance list as argument zero, are then invoked. Exceptions they
 * throw are either caught and wrapped as results or left to propagate, depending on the options.
 * GetValue handles IsNull and IfNull itself, GetReference handles IfNull.
 */
using System;
using System.Globalization;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// A call node represents a method call. The left node represents the object ECMethod of the ECType.
    /// The right node represents the parameter list for the method.
    /// </summary>
    public class CallNode : BinaryNode
        {
        internal CallNode (Node left, Node right) : base (left, right)
            {
            }
 
        /// <inheritDoc/>
        public override ECEvaluationResult ApplyOperator (ECEvaluationResult leftValue, ECEvaluationResult rightValue, EvaluationOptions options)
            {
            return HandleException ("CallNode.ApplyOperator not implemented", options);
            }

        /// <summary>
        /// Fills argArray in source order, with index shared by reference across the recursion and
        /// starting at the first free slot. For "f(a, b, c)" the tree is ((a, b), c): the recursion
        /// writes a at 0, then increments and writes b at 1, then c at 2. The first exception
        /// result stops the walk and leaves later slots unset.
        /// </summary>
        private void ProcessArguments (out ECEvaluationResult exceptionResult, ECContext context, Node argTree, ref int index, object[] argArray, EvaluationOptions options)
            {
            exceptionResult = null;

            ArgumentTreeNode treeNode = argTree as ArgumentTreeNode;
            Node actualNode = argTree;
            if (null != treeNode)
                {
                ProcessArguments (out exceptionResult, context, treeNode.Left, ref index, argArray, options);
                
                if (null != exceptionResult)
                    return;

                // The increment comes only after the left subtree succeeded, so each tree level
                // advances exactly one slot.
                index++;
                actualNode = treeNode.Right;
                }

            ECEvaluationResult referenceValue = actualNode.GetValue (context, options);

            if (referenceValue.IsException)
                {
                exceptionResult = referenceValue;
                return;
                }

            argArray[index] = referenceValue.NativeValue;
            // A null primitive string property is replaced by the options' default for null
            // strings, so the method receives that default instead of the null native value.
            if (referenceValue.IsNull && (referenceValue.GetPropertyCategory() == ResultCategory.PrimitiveProperty) && referenceValue.PropertyValue.Type == ECObjects.StringType)
                argArray[index] = options.DefaultForNullStringProperty;
            }

        /// <summary>
        /// Returns null when there are neither arguments nor an instance list. If an argument
        /// fails, the out result is set and the caller must check it before using the array.
        /// </summary>
        private object[] GetArgumentArray (out ECEvaluationResult exceptionResult, ECContext context, Bentley.ECObjects.Instance.ECInstanceList instanceList, EvaluationOptions options)
            {
            exceptionResult = null;

            Node aNode = this.Right;
            if (null == aNode && null == instanceList)
                return null;

            Node tempNode = aNode;
            // The instance list takes one slot ahead of the arguments: a list plus "(a, b)" gives
            // a count of 1 + 2 = 3, with the list at index 0.
            int count = (null == instanceList) ? 0 : 1;
            ArgumentTreeNode argNode;
            if (null != aNode)
                {
                // Each pass counts one argument; the walk stops at the first node that is not an
                // ArgumentTreeNode, which is the leftmost argument.
                do
                    {
                    count++;
                    argNode = tempNode as ArgumentTreeNode;
                    if (null == argNode)
                        break;
                    tempNode = argNode.Left;
                    } while(true);
                }

            object[] args = new object[count];

            int offset = 0;
            if ( null != instanceList)
            {
                args[0] = instanceList;
                offset = 1;
            }

            if (null != aNode)
                ProcessArguments (out exceptionResult, context, aNode, ref offset, args, options);

            return args;
            }

        /// <summary>
        /// Counts arguments the same way without evaluating them: zero with no right node, one for
        /// a single argument that is not an ArgumentTreeNode.
        /// </summary>
        private int GetArgumentCount ()
            {
            Node aNode = this.Right;
            if (null == aNode)
                return 0;

            int count = 0;
            do
                {
                count++;
                ArgumentTreeNode tempNode = aNode as ArgumentTreeNode;
                if (null == tempNode)
                    break;
                aNode = tempNode.Left;
                } while(true);

            return count;
            }

        /// <summary>
        /// Runs a static method symbol; a method that takes the context gets it ahead of the call's own arguments.
        /// </summary>
        private static object ExecuteStaticMethod (Symbol symbol, ECContext context, object[] args)
            {
            StaticMethodSymbol staticMethod = symbol as StaticMethodSymbol;
            if (null != staticMethod)
                return staticMethod.ExecuteMethod (args);

            // A context-taking method gets a new array one longer with the context at index 0; a
            // null args array yields an array holding only the context.
            if (symbol is StaticMethodWithContextSymbol)
                {
                object[] withContext = new object[(null == args ? 0 : args.Length) + 1];
                withContext[0] = context;
                if (null != args)
                    args.CopyTo (withContext, 1);
                args = withContext;
                }
            // Any other symbol is cast to MethodSymbol, so a symbol of another type throws
            // InvalidCastException here.
            return ((MethodSymbol)symbol).ExecuteMethod (args);
            }

        /// <summary>
        /// Expression exceptions are kept as they are, others are wrapped with a localized message
        /// naming the method. Either way the exception is tied to this node and returned as a
        /// result rather than thrown.
        /// </summary>
        private ECEvaluationResult CreateInvocationException (Symbol methodSymbol, Exception ex)
            {
            ECExpressionsException eex = ex as ECExpressionsException;
            if (null == eex)
                {
                string format = String.Format (CultureInfo.CurrentCulture, ECObjects.GetLocalizedString ("MethodException"), methodSymbol.Name);
                eex = new ECExpressionsException.ExternalException (format, ex);
                }

            eex.ExceptionNode = this;
           
            return new ECEvaluationResult(eex);
            }

        /// <inheritDoc/>
        public override ECEvaluationResult GetReference (ECContext context, EvaluationOptions options)
            {
            // Special cases
            IdentNode ident = Left as IdentNode;
            // On the reference path IfNull needs exactly two arguments; the second is resolved
            // only when the first's reference is null.
            if (null != ident && ident.Value.Equals ("IfNull"))
                {
                if (GetArgumentCount() != 2)
                    return HandleException (ECObjects.GetLocalizedString ("CantInvoke"), options);

                // With two arguments the right node is an ArgumentTreeNode whose left and right
                // are the two arguments.
                ArgumentTreeNode trueFalseParams = Right as ArgumentTreeNode;
                ECEvaluationResult result = trueFalseParams.Left.GetReference (context, options);
                if (!result.IsNull)
                    return result;

                return trueFalseParams.Right.GetReference (context, options);
                }
                        
            ECEvaluationResult left;
            DotNode dotLeft = Left as DotNode;
            // A dotted method name is resolved through the DotNode overload taking an extra true
            // flag; other names use the ordinary reference lookup.
            if (null != dotLeft)
                left = dotLeft.GetReference (context, true, options);
            else
                left = Left.GetReference (context, options);
            
            if (left.IsException)
                return left;

            object value = null;
            if (ResultCategory.StaticMethod == left.Category)
                {
                ECEvaluationResult exceptionResult;
                Symbol sms = left.Symbol;
                object[] args = GetArgumentArray (out exceptionResult, context, null, options);
                if (null != exceptionResult)
                    return exceptionResult;

                // When evaluation should not throw, exceptions from the method become exception
                // results; otherwise they propagate to the caller unchanged.
                if(!options.EvaluationThrowsExceptions)
                {
                    try
                    {
                        value = ExecuteStaticMethod(sms, context, args);
                    }
                    catch(Exception ex)
                    {
                        return CreateInvocationException(sms, ex);
                    }
                }
                else
                {
                    value = ExecuteStaticMethod(sms, context, args);
                }
                }
            else if (ResultCategory.InstanceMethod == left.Category)
                {
                ECEvaluationResult exceptionResult;
                InstanceListMethodSymbol ims = left.Symbol as InstanceListMethodSymbol;
                // The instance list the method was found on is passed as argument zero, ahead of
                // the call's own arguments.
                object[] args = GetArgumentArray (out exceptionResult, context, left.InstanceList, options);
                if (null != exceptionResult)
                    return exceptionResult;

                if(!options.EvaluationThrowsExceptions)
                {
                    try
                    {
                        value = ims.ExecuteMethod (args);
                    }
                    catch (Exception ex)
                    {
                        return CreateInvocationException (ims, ex);
                    }
                }
                else
                {
                    value = ims.ExecuteMethod(args);
                }
                }
            else
                {
                return HandleException (ECObjects.GetLocalizedString ("CantInvoke"), options);
                }

            // A reference must be an instance list, so a call returning anything else, null
            // included, gives the CantInvoke result.
            Bentley.ECObjects.Instance.ECInstanceList returnValue = value as Bentley.ECObjects.Instance.ECInstanceList;
            if (null == returnValue)
                return HandleException (ECObjects.GetLocalizedString ("CantInvoke"), options);

            return ECEvaluationResult.GetEvaluationResult (returnValue);
            }

        /// <inheritDoc/>
        public override ECEvaluationResult GetValue (ECContext context, EvaluationOptions options)
            {
            // Special cases only exist for IsNull and IfNull
            IdentNode ident = Left as IdentNode;
            if (null != ident)
                {
                if (ident.Value.Equals ("IsNull"))
                    {
                    // IsNull takes one argument and yields a Boolean that is true only when that
                    // argument's result category is Null.
                    if (1 != GetArgumentCount())
                        return HandleException (ECObjects.GetLocalizedString ("CantInvoke"), options);

                    ECEvaluationResult result = this.Right.GetValue (context, options);
                    return new ECEvaluationResult (ECObjects.BooleanType, ResultCategory.Null == result.Category);
                    }
                if (ident.Value.Equals ("IfNull"))
                    {
                    if (2 != GetArgumentCount())
                        return HandleException (ECObjects.GetLocalizedString ("CantInvoke"), options);

                    ArgumentTreeNode trueFalseParams = this.Right as ArgumentTreeNode;
                    ECEvaluationResult result = trueFalseParams.Left.GetValue (context, options);
                    // The second argument is evaluated only when the first's category is Null, so
                    // IfNull(x, 0) yields x when it has a value and 0 otherwise.
                    if (ResultCategory.Null != result.Category)
                        return result;

                    return trueFalseParams.Right.GetValue (context, options);
                    }
                }

            ECEvaluationResult left;
            DotNode dotLeft = Left as DotNode;
            if (null != dotLeft)
                left = dotLeft.GetReference (context, true, options);
            else
                left = Left.GetReference (context, options);
            
            object value = null;
            if (ResultCategory.StaticMethod == left.Category)
                {
                ECEvaluationResult exceptionResult;
                Symbol sms = left.Symbol;
                object[] args = GetArgumentArray (out exceptionResult, context, null, options);
                if (null != exceptionResult)
                    return exceptionResult;

                if(!options.EvaluationThrowsExceptions)
                {
                    try
                    {
                        value = ExecuteStaticMethod(sms, context, args);
                    }
                    catch(Exception ex)
                    {
                        return CreateInvocationException(sms, ex);
                    }
                }
                else
                {
                    value = ExecuteStaticMethod(sms, context, args);
                }
                }
            else if (ResultCategory.InstanceMethod == left.Category)
                {
                ECEvaluationResult exceptionResult;
                InstanceListMethodSymbol ims = left.Symbol as InstanceListMethodSymbol;
                object[] args = GetArgumentArray (out exceptionResult, context, left.InstanceList, options);
                if (null != exceptionResult)
                    return exceptionResult;

                if(!options.EvaluationThrowsExceptions)
                {
                    try
                    {
                        value = ims.ExecuteMethod (args);
                    }
                    catch (Exception ex)
                    {
                        return CreateInvocationException (ims, ex);
                    }
                }
                else
                {
                    value = ims.ExecuteMethod(args);
                }
                }
            else
                {
                return HandleException (ECObjects.GetLocalizedString ("CantInvoke"), options);
                }

            // A null return becomes a null result for this node; any other value is wrapped as a
            // value result, without the instance-list requirement of GetReference.
            if (null == value)
                return ECEvaluationResult.CreateNullResult (this, options);

            return ECEvaluationResult.CreateValueResult(value);
            }
        }
    }
