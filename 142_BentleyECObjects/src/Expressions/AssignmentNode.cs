/*
 * Evaluates assignments, including compound forms such as "A += 2", by writing values into EC
 * properties or point members. GetValue resolves the left operand as a reference and the right as
 * a value. A null right clears the property. Otherwise PerformOperation combines the old and new
 * values according to the stored modifier, and the combined result is written back by a route
 * chosen from the left result's category and extended type. Targets that cannot be assigned
 * produce exception results through HandleException, and a successful assignment evaluates to the
 * value assigned.
 */
using System.Diagnostics;

using PropertyExtendedType = Bentley.ECObjects.UI.ECPropertyPane.PropertyExtendedType;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// A category which contains sub-operations for an assignment node - in other words, an operation that is performed before assignment. For example,
    /// "A += 2" will add A and 2 together and then assign the result to A.
    /// </summary>
    public class AssignmentNode: BinaryNode
        {
        /// <summary>
        /// Modifier token: None for plain "=", otherwise the binary operator applied to the current
        /// left value and the right value before writing.
        /// </summary>
        TokenCategory m_subtype;

        internal AssignmentNode (Node left, Node right, TokenCategory subtype) : base (left, right)
            {
            m_subtype = subtype;
            }

        // Perform the operation on the two given values.
        private ECEvaluationResult PerformOperation (TokenCategory operation, ECEvaluationResult left, ECEvaluationResult right, EvaluationOptions options)
            {
            ECEvaluationResult result;
            // Each operator case calls a helper in Operations and passes only exception results
            // through FilterResult with the options, so errors take whatever form the options
            // select while good results come back unchanged; for "A += 2" with A holding 3, Plus
            // yields 5, which becomes the value written.
            switch (operation)
                {
                case TokenCategory.Exponentiation:
                    result = Operations.PerformExponentiation (left, right);
                    return result.IsException ? FilterResult (result, options) : result;

                case TokenCategory.Star:
                    result = Operations.PerformMultiplication (left, right);
                    return result.IsException ? FilterResult (result, options) : result;

                case TokenCategory.Slash:
                    result = Operations.PerformDivision (left, right);
                    return result.IsException ? FilterResult (result, options) : result;

                case TokenCategory.IntegerDivide:
                    result = Operations.PerformIntegerDivision (left, right);
                    return result.IsException ? FilterResult (result, options) : result;

                case TokenCategory.Plus:
                    result = Operations.PerformAddition (left, right);
                    return result.IsException ? FilterResult (result, options) : result;

                case TokenCategory.Minus:
                    result = Operations.PerformSubtraction (left, right);
                    return result.IsException ? FilterResult (result, options) : result;

                case TokenCategory.ShiftLeft:
                // All three shift kinds share one helper, which is given the operation token to
                // tell them apart.
                case TokenCategory.ShiftRight:
                case TokenCategory.UnsignedShiftRight:
                    result = Operations.PerformShift (operation, left, right);
                    return result.IsException ? FilterResult (result, options) : result;

                case TokenCategory.Concatenate:
                    // Concatenation is the only helper that also receives the evaluation options.
                    result = Operations.PerformConcatenation (left, right, options);
                    return result.IsException ? FilterResult (result, options) : result;

                // Plain assignment returns the right value untouched, so the left's old value
                // never takes part.
                case TokenCategory.None:
                    return right; // Ordinary assignment

                default:
                    // An unknown modifier throws instead of returning an exception result, so
                    // FilterResult and the options never see it.
                    throw new ECExpressionsException.EvaluatorException ("Don't know how to handle assignment modifier.");
                }
            }
        
        /// <inheritDoc/>
        public override ECEvaluationResult GetValue (ECContext context, EvaluationOptions options)
            {
            // We only get references for the left hand side
            ECEvaluationResult left	= Left.GetReference (context, options);
            // The left reference is obtained before the right side is evaluated, fixing the order
            // in which the two operands run.
            ECEvaluationResult right = Right.GetValue (context, options);

            // The null check comes before the category switch and ignores the modifier, so "A +=
            // null" also clears A rather than combining anything.
            if (right.IsNull)
                {
                // Assignment of null value - we're clearing the given property.
                Bentley.ECObjects.Instance.IECPropertyValue lpv = left.PropertyValue;
                // A left result with no property value has nothing to clear, so it is reported as
                // not assignable.
                if (null == lpv)
                    return HandleException (ECObjects.GetLocalizedString ("CantAssignToThis"), options);
                lpv.SetToNull ();
                return right; // Return the null result
                }

            switch (left.Category)
                {
                case ResultCategory.PointMember:
                    // Get the existing value
                    right = PerformOperation (m_subtype, left, right, options);
                    // An exception result is returned before anything reaches DoubleValue below.
                    if (right.IsException)
                        return right;
                    // This assert only runs in debug builds; the early return above already rules
                    // out an exception result here.
                    Debug.Assert (!right.IsException);

                    // A point member always receives the combined result as a double.
                    left.ExpressionValue = right.DoubleValue;
                    break;

                case ResultCategory.PrimitiveProperty:
                    {
                    // Get the existing value
                    bool handled = false;
                    // After this call, right holds the combined value; it is both what gets
                    // written and what the node returns.
                    right = PerformOperation (m_subtype, left, right, options);
					// Same check as for point members.
					if (right.IsException)
						return right;
					Debug.Assert(!right.IsException);

                    // Coordinates copy the expression value, distance, area and volume copy a
                    // double, and color writes the string as the native value; any other extended
                    // type leaves handled false and takes the generic path below.
                    if (left.HasStandardExtendedType)
                        {
                        switch (left.StandardExtendedType)
                            {
                            case PropertyExtendedType.Coordinates:
                                left.ExpressionValue = right.ExpressionValue;
                                handled = true;
                                break;

                            case PropertyExtendedType.Distance:
                            case PropertyExtendedType.Area:
                            case PropertyExtendedType.Volume:
                                left.ExpressionValue = right.DoubleValue;
                                handled = true;
                                break;

                            case PropertyExtendedType.Color:
                                left.NativeValue = right.StringValue;
                                handled = true;
                                break;
                            }
                        }

                    if (!handled)
                        {
                        // With matching EC types the expression value is copied directly;
                        // otherwise the native value is handed over and any conversion is left to
                        // the NativeValue setter.
                        if (left.ExpressionECType == right.ExpressionECType)
                            left.ExpressionValue = right.ExpressionValue;
                        else
                            left.NativeValue = right.NativeValue;
                        }
                    }
                    break;

                // Arrays, instance lists, namespaces, static methods and structs cannot be
                // assignment targets; each reports its own localized message.
                case ResultCategory.ArrayProperty:
                    return HandleException (ECObjects.GetLocalizedString ("CantAssignArray"), options);

                case ResultCategory.InstanceListSymbol:
                case ResultCategory.InstanceListValue:
                    return HandleException (ECObjects.GetLocalizedString ("CantAssignObject"), options);

                case ResultCategory.Namespace:
                    return HandleException (ECObjects.GetLocalizedString ("CantAssignNamespace"), options);

                case ResultCategory.StaticMethod:
                    return HandleException (ECObjects.GetLocalizedString ("CantAssignMethod"), options);

                case ResultCategory.StructProperty:
                    return HandleException (ECObjects.GetLocalizedString ("CanAssignStruct"), options);

                case ResultCategory.Null:
                    // A left reference that currently holds null has no old value to combine with,
                    // so only plain "=" is accepted here.
                    if (TokenCategory.None != m_subtype)
                        return HandleException (ECObjects.GetLocalizedString ("CantAssignToThis"), options);
                    {
                    // We seem to be assigning a value to a property that is currently null. This might be ok if the
                    // property is a simple property, in which case we need to know that a value is being assigned (otherwise
                    // we could have received a null value because a query returned no results).
                    ResultCategory category = left.GetPropertyCategory ();
                    // Only a primitive property may be given its first value; the writes mirror
                    // the primitive branch but skip PerformOperation and return at once, with
                    // unrecognised extended types writing the native value.
                    if (ResultCategory.PrimitiveProperty == category)
                        {
                        if (left.HasStandardExtendedType)
                            {
                            switch (left.StandardExtendedType)
                                {
                                case PropertyExtendedType.Coordinates:
                                    left.ExpressionValue = right.ExpressionValue;
                                    return right;

                                case PropertyExtendedType.Distance:
                                case PropertyExtendedType.Area:
                                case PropertyExtendedType.Volume:
                                    left.ExpressionValue = right.DoubleValue;
                                    return right;

                                case PropertyExtendedType.Color:
                                    left.NativeValue = right.StringValue;
                                    return right;

                                default:
                                    left.NativeValue = right.NativeValue;
                                    return right;
                                }
                            }

                        left.NativeValue = right.NativeValue;
                        return right;
                        }
                    } 
                    // A null target that is not a primitive property, for example one that came
                    // from a query with no results, is rejected.
                    return HandleException (ECObjects.GetLocalizedString ("CantAssignToThis"), options);

                default:
                    return HandleException (ECObjects.GetLocalizedString ("CantAssignToThis"), options);
                }
            // Only the point-member and primitive-property branches reach this line.
            return right; // The value of an assignment is the value assigned to the left hand term
            }
        
        /// <inheritDoc/>
        public override ECEvaluationResult ApplyOperator (ECEvaluationResult leftValue, ECEvaluationResult rightValue, EvaluationOptions options)
            {
            // GetValue does its own combining through PerformOperation, so this entry point only
            // reports an internal error through HandleException.
            return HandleException ("Internal error: ApplyOperator not allowed for assignment", options);
            }
        }
    }
