/*
 * Implements the operator rules of an expression evaluator: each Perform method takes
 * ECEvaluationResult operands, stops early on errors or nulls, brings the operands to a common CLR
 * type, computes, and wraps the answer in a new ECEvaluationResult. Problems found by the checks
 * are returned as error-carrying results built by CreateExceptionResult rather than thrown, so an
 * error from an inner operand travels outward through each later operator unchanged. The checking
 * and promotion helpers return null on success and take operands by ref, replacing them, so
 * callers read the converted values after the call. Promotion parses strings first, then pairs
 * mixed numeric types by preferring long, then double, then int.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using ECExpressionsException = Bentley.ECObjects.Expressions.ECExpressionsException;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Internal class containing helper methods for the ECExpressionEvaluator - do not instantiate this class.
    /// </summary>
    public class Operations
        {
        // cannot be instantiated
        private Operations()
            {
            }

        /// <summary>
        /// Wraps the message in an EvaluatorException held inside a result instead of throwing it,
        /// so HaveException and HaveGoodValues in the next operator can find it and pass the same
        /// result on.
        /// </summary>
        private static ECEvaluationResult CreateExceptionResult(string exceptionText)
            {
            ECExpressionsException.EvaluatorException ex = new ECExpressionsException.EvaluatorException(exceptionText);
            return new ECEvaluationResult(ex);
            }

        /// <summary>
        /// Despite the Throw prefix, this and the sibling helpers below only build and return an
        /// error result; control returns normally to the caller, which must return it in turn.
        /// </summary>
        private static ECEvaluationResult ThrowInvalidUseOfNull()
            {
            return CreateExceptionResult(ECObjects.GetLocalizedString("InvalidUseOfNull"));
            }

        private static ECEvaluationResult ThrowInvalidIntegerDivisionOperands()
            {
            return CreateExceptionResult(ECObjects.GetLocalizedString("IntegerDivNeedsInt"));
            }

        private static ECEvaluationResult ThrowDivideByZero()
            {
            return CreateExceptionResult(ECObjects.GetLocalizedString("DivideByZero"));
            }

        private static ECEvaluationResult ThrowInvalidArithmeticOperands(Type left, Type right)
            {
            // The localized template takes the two operand CLR type names as its arguments and is
            // formatted with the current culture.
            return CreateExceptionResult(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("CantPerformArith"), left.ToString(), right.ToString()));
            }

        private static ECEvaluationResult ThrowInvalidLikeOperands(Type left)
            {
            // The message is chosen from the left type alone: when the left operand is already a
            // string, the right operand must be the one that is not, so the right-hand message is
            // used.
            string msg = (left == typeof(string)) ? ECObjects.GetLocalizedString("RightLike") : ECObjects.GetLocalizedString("LeftLike");
            return CreateExceptionResult(msg);
            }

        private static ECEvaluationResult ThrowInvalidJunctionOperands(Type left, Type right)
            {
            return CreateExceptionResult(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("BadOpXor"), left.ToString(), right.ToString()));
            }

        /// <summary>
        /// Also serves PerformShift, which passes the shift token's enum name as the operation
        /// text.
        /// </summary>
        private static ECEvaluationResult ThrowInvalidUnaryArithmeticOperand(string operation, Type ecType)
            {
            return CreateExceptionResult(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("InvalidUnaryOp"), operation, ecType.ToString()));
            }

        private static ECEvaluationResult ThrowInvalidComparisonOperands(IECType left, IECType right)
            {
            return CreateExceptionResult(string.Format(CultureInfo.CurrentCulture, ECObjects.GetLocalizedString("CantCompare"), left.ToString(), right.ToString()));
            }

        /// <summary>
        /// Gives the TokenCategory member name, which PerformShift uses as the operator text in its
        /// error message.
        /// </summary>
        private static string OperandRepresentation(TokenCategory operand)
            {
            return operand.ToString();
            }

        /// <summary>
        /// This nested enum hides System.TypeCode inside this class; Enumerated is never produced
        /// by ConvertCLRTypeToTypeCode, and Null only for a null Type argument.
        /// </summary>
        enum TypeCode
            {
            Invalid = 0,
            Integer = 1,
            Long = 2,
            Double = 3,
            Enumerated = 4,
            Boolean = 5,
            String = 6,
            DateTime = 7,
            Null = 8
            };

        /// <summary>
        /// Any CLR type not listed, such as float, decimal or short, maps to Invalid, which the
        /// promotion helpers turn into an error result.
        /// </summary>
        private static TypeCode ConvertCLRTypeToTypeCode(Type clrType)
            {
            if (null == clrType)
                return TypeCode.Null;
            else if (clrType == typeof(double))
                return TypeCode.Double;
            else if (clrType == typeof(int))
                return TypeCode.Integer;
            else if (clrType == typeof(long))
                return TypeCode.Long;
            else if (clrType == typeof(string))
                return TypeCode.String;
            else if (clrType == typeof(DateTime))
                return TypeCode.DateTime;
            else if (clrType == typeof(bool))
                return TypeCode.Boolean;
            else
                return TypeCode.Invalid;
            }

        /// <summary>
        /// Tests NativeValue and returns the same result object when it is already an int;
        /// otherwise Convert.ToInt32 builds a new IntegerType result, so true gives 1 and 2.5 gives
        /// 2 (Convert rounds halves to even). Convert failures are not caught here.
        /// </summary>
        internal static ECEvaluationResult ConvertToInt32(ECEvaluationResult ecValue)
            {
            object clrValue = ecValue.NativeValue;

            if (clrValue is int)
                return ecValue;

            int i = Convert.ToInt32(clrValue);
            return new ECEvaluationResult(ECObjects.IntegerType, i);
            }

        /// <summary>
        /// Returns the same result when the expression value is already a long, else a new LongType
        /// result from Convert.ToInt64; an int 5 becomes 5L.
        /// </summary>
        internal static ECEvaluationResult ConvertToInt64(ECEvaluationResult ecValue)
            {
            object clrValue = ecValue.ExpressionValue;

            if (clrValue is long)
                return ecValue;

            long i = Convert.ToInt64(clrValue);
            return new ECEvaluationResult(ECObjects.LongType, i);
            }

        /// <summary>
        /// Returns the same result when the expression value is already a double, else a new
        /// DoubleType result; an int 7 becomes 7.0 and a long converts the same way.
        /// </summary>
        internal static ECEvaluationResult ConvertToDouble(ECEvaluationResult ecValue)
            {
            object clrValue = ecValue.ExpressionValue;

            if (clrValue is double)
                return ecValue;

            double d = Convert.ToDouble(clrValue);
            return new ECEvaluationResult(ECObjects.DoubleType, d);
            }

        /// <summary>
        /// Strings are parsed by Convert.ToDateTime using the current culture; any conversion
        /// failure throws out of this method rather than producing an error result.
        /// </summary>
        internal static ECEvaluationResult ConvertToDateTime(ECEvaluationResult ecValue)
            {
            object clrValue = ecValue.ExpressionValue;

            if (clrValue is System.DateTime)
                return ecValue;

            DateTime date = Convert.ToDateTime(clrValue);
            return new ECEvaluationResult(ECObjects.DateTimeType, date);
            }

        /// <summary>
        /// Replaces ecValue in place with the first type that its value converts to, tried in the
        /// fixed order int, bool, long, double, DateTime. The order decides the outcome: "1"
        /// becomes int 1, not true; "True" fails as int and becomes bool; "3000000000" overflows
        /// int and becomes long; "2.5" becomes double. When every attempt fails ecValue becomes a
        /// CantConvertOperand error, which callers detect with HaveException or IsException.
        /// </summary>
        internal static void ConvertStringToArithmeticOrBooleanOperand(ref ECEvaluationResult ecValue)
            {
            // A native bool is rewrapped as a BooleanType result directly, before any parsing of
            // the string form.
            if (ecValue.NativeValue is bool)
                {
                ecValue = new ECEvaluationResult(ECObjects.BooleanType, ecValue.NativeValue);
                return;
                }

            if (ecValue.NativeValue is int)
                {
                ecValue = new ECEvaluationResult(ECObjects.IntegerType, ecValue.NativeValue);
                return;
                }

            // Convert throws FormatException, OverflowException or InvalidCastException on a bad
            // value; each is swallowed so the next target type is tried.
            try
                {
                int i = Convert.ToInt32(ecValue.ExpressionValue);
                ecValue = new ECEvaluationResult(ECObjects.IntegerType, i);
                return;
                }
            catch (Exception) {}

            try
                {
                bool b = Convert.ToBoolean(ecValue.ExpressionValue);
                ecValue = new ECEvaluationResult(ECObjects.BooleanType, b);
                return;
                }
            catch (Exception) { }

            try
                {
                long l = Convert.ToInt64(ecValue.ExpressionValue);
                ecValue = new ECEvaluationResult(ECObjects.LongType, l);
                return;
                }
            catch (Exception) { }

            try
                {
                double d = Convert.ToDouble(ecValue.ExpressionValue);
                ecValue = new ECEvaluationResult(ECObjects.DoubleType, d);
                return;
                }
            catch (Exception) { }

            // Last attempt; no return is needed after it because both the success and the failure
            // branch assign ecValue and then leave the method.
            try
                {
                DateTime dt = Convert.ToDateTime(ecValue.ExpressionValue);
                ecValue = new ECEvaluationResult(ECObjects.DateTimeType, dt);
                }
            catch (Exception)
                {
                    ecValue = CreateExceptionResult(ECObjects.GetLocalizedString("CantConvertOperand"));
                }
            }

        /// <summary>
        /// Leaves a bool operand untouched and otherwise rewraps whatever the result's BooleanValue
        /// property yields as a BooleanType result.
        /// </summary>
        internal static void ConvertToBooleanOperand(ref ECEvaluationResult ecValue)
            {
            if (ecValue.ExpressionValue is bool)
                return;

            ecValue = new ECEvaluationResult(ECObjects.BooleanType, ecValue.BooleanValue);
            }

        /// <summary>
        /// Numeric-only variant of the parser above: a native int is kept, a native bool becomes 0
        /// or 1, and other values are tried as int, then long, then double. "42" gives int 42,
        /// "9999999999" gives long, "1e3" fails as int but becomes double 1000. A string such as
        /// "True" with no native bool ends as a CantConvertToNumeric error assigned to ecValue.
        /// </summary>
        internal static void ConvertStringToArithmeticOperand(ref ECEvaluationResult ecValue)
            {
            if (ecValue.NativeValue is int)
                {
                ecValue = new ECEvaluationResult(ECObjects.IntegerType, ecValue.NativeValue);
                return;
                }

            if (ecValue.NativeValue is bool)
                {
                int i = Convert.ToInt32(ecValue.NativeValue);
                ecValue = new ECEvaluationResult(ECObjects.IntegerType, i);
                return;
                }

            try
                {
                int i = Convert.ToInt32(ecValue.ExpressionValue);
                ecValue = new ECEvaluationResult(ECObjects.IntegerType, i);
                return;
                }
            catch (Exception) { }

            try
                {
                long l = Convert.ToInt64(ecValue.ExpressionValue);
                ecValue = new ECEvaluationResult(ECObjects.LongType, l);
                return;
                }
            catch (Exception) { }

            try
                {
                double d = Convert.ToDouble(ecValue.ExpressionValue);
                ecValue = new ECEvaluationResult(ECObjects.DoubleType, d);
                return;
                }
            catch (Exception)
                {
                    ecValue = CreateExceptionResult(ECObjects.GetLocalizedString("CantConvertToNumeric"));
                    return;
                }
            }

        /// <summary>
        /// Returns null when both operands are usable; otherwise the first problem, with errors
        /// taking precedence over nulls and left checked before right. So an error in right wins
        /// over a null left, and the caller's existing error result is passed on unchanged.
        /// </summary>
        internal static ECEvaluationResult HaveGoodValues(ECEvaluationResult left, ECEvaluationResult right)
            {
            if (left.IsException)
                return left;

            if (right.IsException)
                return right;

            if (left.IsNull)
                return ThrowInvalidUseOfNull();

            if (right.IsNull)
                return ThrowInvalidUseOfNull();

            return null;
            }

        /// <summary>
        /// Checks errors only and lets nulls through; callers use it after parsing strings, since
        /// the parse step can turn an operand into an error result.
        /// </summary>
        internal static ECEvaluationResult HaveException(ECEvaluationResult left, ECEvaluationResult right)
            {
            if (left.IsException)
                return left;

            if (right.IsException)
                return right;

            return null;
            }

        /// <summary>
        /// Brings both operands to the same CLR type for arithmetic. Example: "5" + 2.5 parses the
        /// left to int 5, sees Integer against Double, and converts both to double, giving 5.0 and
        /// 2.5. Returns null on success, leaving the replaced operands in left and right; otherwise
        /// returns an error result and the operands may be partly converted.
        /// </summary>
        internal static ECEvaluationResult PerformArithmeticPromotion(ref ECEvaluationResult left, ref ECEvaluationResult right)
            {
            ECEvaluationResult exceptionResult;

            exceptionResult = Operations.HaveGoodValues(left, right);
            if (null != exceptionResult)
                return exceptionResult;

            // Strings are parsed before type codes are taken, so a numeric string takes part in
            // promotion as the number it holds.
            if (left.ExpressionValueMatchesType(typeof(string)))
                Operations.ConvertStringToArithmeticOperand(ref left);

            if (right.ExpressionValueMatchesType(typeof(string)))
                Operations.ConvertStringToArithmeticOperand(ref right);

            exceptionResult = Operations.HaveException(left, right);
            if (null != exceptionResult)
             return exceptionResult;


            // Only int, long, double, string, DateTime and bool have codes, so any other CLR type
            // is rejected on the next check.
            TypeCode leftType = ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());
            TypeCode rightType = ConvertCLRTypeToTypeCode(right.ExpressionValue.GetType());

            if ((TypeCode.Invalid == leftType) || (TypeCode.Invalid == rightType))
                return ThrowInvalidArithmeticOperands(left.ExpressionValue.GetType(), right.ExpressionValue.GetType());

            // Equal codes need no conversion; this also passes bool/bool and DateTime/DateTime
            // pairs through, which the arithmetic switches later reject in their default branch.
            if (leftType == rightType)
                return null;

            // Long is tested before Double, so a pair holding any long is converted to long on
            // both sides.
            if ((TypeCode.Long == leftType) || (TypeCode.Long == rightType))
                {
                left = Operations.ConvertToInt64(left);
                right = Operations.ConvertToInt64(right);
                }

            else if ((TypeCode.Double == leftType) || (TypeCode.Double == rightType))
                {
                left = Operations.ConvertToDouble(left);
                right = Operations.ConvertToDouble(right);
                }

            else
                {
                // Remaining mixed pairs come here; for example int 3 with bool true converts both
                // through Convert.ToInt32, giving 3 and 1.
                left = Operations.ConvertToInt32(left);
                right = Operations.ConvertToInt32(right);
                }

            return null;
            }

        /// <summary>
        /// Prepares operands for And, Or and Xor. Strings may parse to bool as well as to numbers;
        /// if either side is then bool, both become BooleanType, so true with 5 turns 5 into its
        /// BooleanValue. Otherwise arithmetic promotion runs and only int or long pairs survive; a
        /// double pair is reported as a BadOpXor error naming the original operand types.
        /// </summary>
        internal static ECEvaluationResult PerformJunctionPromotion(ref ECEvaluationResult left, ref ECEvaluationResult right)
            {
            ECEvaluationResult exceptionResult;

            exceptionResult = Operations.HaveGoodValues(left, right);
            if (null != exceptionResult)
                return exceptionResult;

            // Taken before any parsing so an error names the types as written, such as String,
            // rather than their converted forms.
            Type leftType = left.ExpressionValue.GetType();
            Type rightType = right.ExpressionValue.GetType();

            if (left.ExpressionValue is string)
                Operations.ConvertStringToArithmeticOrBooleanOperand(ref left);

            if (right.ExpressionValue is string)
                Operations.ConvertStringToArithmeticOrBooleanOperand(ref right);

            exceptionResult = Operations.HaveException(left, right);
            if (null != exceptionResult)
                return exceptionResult;

            if ((left.ExpressionValue is bool) || (right.ExpressionValue is bool))
                {
                Operations.ConvertToBooleanOperand(ref left);
                Operations.ConvertToBooleanOperand(ref right);
                return null;
                }

            exceptionResult = Operations.PerformArithmeticPromotion(ref left, ref right);
            if (null != exceptionResult)
                return exceptionResult;

            // Promotion leaves both operands with the same type, so testing the left side alone
            // decides the pair.
            if (!(left.ExpressionValue is int) && !(left.ExpressionValue is long))
                return ThrowInvalidJunctionOperands(leftType, rightType);

            return null;
            }

        /// <summary>
        /// Prepares operands for the ordering and equality tests. Same-type pairs stay as they are,
        /// except that bool/bool becomes int/int; any DateTime forces both sides to DateTime;
        /// otherwise strings are parsed as numbers and the pair is promoted with long preferred,
        /// then double, then int. Two strings therefore compare as text, while "10" against 9
        /// compares as numbers.
        /// </summary>
        internal static ECEvaluationResult PerformComparisonPromotion(ref ECEvaluationResult left, ref ECEvaluationResult right)
            {
            ECEvaluationResult exceptionResult;

            exceptionResult = Operations.HaveGoodValues(left, right);
            if (null != exceptionResult)
                return exceptionResult;

            // if we have the same type, we skip all this nonsense
            if (left.ExpressionValue.GetType() == right.ExpressionValue.GetType())
                {
                // Mapping bools to 0 and 1 lets the callers' int branch order them: true > false
                // becomes 1 > 0.
                if (left.NativeValue is bool && right.NativeValue is bool)
                    {
                    left = Operations.ConvertToInt32(left);
                    right = Operations.ConvertToInt32(right);
                    return null;
                    }

                // ConvertToInt32 returns the same object when NativeValue is already an int, so an
                // int pair is usually left unchanged.
                if (left.NativeValue is int && right.NativeValue is int)
                    {
                    left = Operations.ConvertToInt32(left);
                    right = Operations.ConvertToInt32(right);
                    return null;
                    }

                return null;
                }

            // A DateTime against any other type goes through Convert.ToDateTime, so a string on
            // the other side is parsed as a date.
            if ((left.ExpressionValue is DateTime) || (right.ExpressionValue is DateTime))
                {
                left = Operations.ConvertToDateTime(left);
                right = Operations.ConvertToDateTime(right);
                return null;
                }

            if (left.ExpressionValue is string)
                Operations.ConvertStringToArithmeticOperand(ref left);

            if (right.ExpressionValue is string)
                Operations.ConvertStringToArithmeticOperand(ref right);

            exceptionResult = Operations.HaveException(left, right);
            if (null != exceptionResult)
                return exceptionResult;

            TypeCode leftType = ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());
            TypeCode rightType = ConvertCLRTypeToTypeCode(right.ExpressionValue.GetType());

            // Unlike arithmetic promotion, the error names the EC types of the operands rather
            // than their CLR types.
            if ((TypeCode.Invalid == leftType) || (TypeCode.Invalid == rightType))
                return ThrowInvalidComparisonOperands(left.ExpressionECType, right.ExpressionECType);

            if ((TypeCode.Long == leftType) || (TypeCode.Long == rightType))
                {
                left = Operations.ConvertToInt64(left);
                right = Operations.ConvertToInt64(right);
                return null;
                }

            if ((TypeCode.Double == leftType) || (TypeCode.Double == rightType))
                {
                left = Operations.ConvertToDouble(left);
                right = Operations.ConvertToDouble(right);
                return null;
                }

            left = Operations.ConvertToInt32(left);
            right = Operations.ConvertToInt32(right);
            return null;
            }

        /// <summary>
        /// Negates one operand. Left is passed twice because only its own error needs checking. A
        /// string is parsed as a number first, so -"7" gives int -7; a double, int or long is
        /// negated in its own type, and any other type, such as bool or DateTime, yields an
        /// InvalidUnaryOp error naming the original type.
        /// </summary>
        internal static ECEvaluationResult PerformUnaryMinus(ECEvaluationResult left)
            {
            ECEvaluationResult exceptionResult;

            exceptionResult = Operations.HaveException(left, left); // HaveGoodValues requires left and right to be non-null
            if (null != exceptionResult) // check for error condition we failed to carry forward from before...
                return left;

            if (left.IsNull)
                {
                exceptionResult = ThrowInvalidUseOfNull();
                return exceptionResult;
                }

            // Kept before parsing so the error message names the type the operand originally had.
            Type unaryOperandType = left.ExpressionValue.GetType();
            TypeCode unaryOperandTypeCode = ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());

            if (TypeCode.String == unaryOperandTypeCode)
                {
                Operations.ConvertStringToArithmeticOperand(ref left);
                if (left.IsException)
                    return left;
                unaryOperandTypeCode = ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());
                }

            switch (unaryOperandTypeCode)
                {
                case TypeCode.Double:
                    return new ECEvaluationResult(ECObjects.DoubleType, -left.DoubleValue);

                case TypeCode.Integer:
                    return new ECEvaluationResult(ECObjects.IntegerType, -left.IntValue);

                case TypeCode.Long:
                    long k = (long)left.ExpressionValue;
                    return new ECEvaluationResult(ECObjects.LongType, -k);

                default:
                    return ThrowInvalidUnaryArithmeticOperand("-", unaryOperandType);
                }
            }

        /// <summary>
        /// Applies Not: a bool is logically negated, while an int or long gets its bitwise
        /// complement, so Not 5 gives -6 and Not 0 gives -1. A string is parsed allowing bool, so
        /// "True" gives false and "5" gives -6; a double or DateTime yields an error naming the
        /// original type.
        /// </summary>
        internal static ECEvaluationResult PerformUnaryNot(ECEvaluationResult left)
            {
            ECEvaluationResult exceptionResult;

            exceptionResult = Operations.HaveException(left, left); // HaveGoodValues requires left and right to be non-null
            if (null != exceptionResult) // check for error condition we failed to carry forward from before...
                return left;

            if (left.IsNull)
                {
                exceptionResult = ThrowInvalidUseOfNull();
                return exceptionResult;
                }

            Type unaryOperandType = left.ExpressionValue.GetType();
            TypeCode unaryOperandTypeCode = ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());

            if (TypeCode.String == unaryOperandTypeCode)
                {
                Operations.ConvertStringToArithmeticOrBooleanOperand(ref left);
                if (left.IsException)
                    return left;
                unaryOperandTypeCode = ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());
                }

            switch (unaryOperandTypeCode)
                {
                case TypeCode.Boolean:
                    return new ECEvaluationResult(ECObjects.BooleanType, !left.BooleanValue);

                case TypeCode.Integer:
                    return new ECEvaluationResult(ECObjects.IntegerType, ~left.IntValue);

                case TypeCode.Long:
                    long k = (long)left.ExpressionValue;
                    return new ECEvaluationResult(ECObjects.LongType, ~k);

                default:
                    return ThrowInvalidUnaryArithmeticOperand("Not", unaryOperandType);
                }
            }

        /// <summary>
        /// Shifts left by a count taken straight from right.IntValue with no promotion of the right
        /// operand. The left operand always goes through numeric parsing, so a double converts to
        /// int; C# masks the count, so for an int 1 &lt;&lt; 33 gives 2, and for a long the count
        /// is taken modulo 64. For the unsigned shift the value is reinterpreted first: -8 as uint
        /// is 4294967288, and shifting right by 1 gives 2147483644.
        /// </summary>
        internal static ECEvaluationResult PerformShift(TokenCategory shiftOp, ECEvaluationResult left, ECEvaluationResult right)
            {
            ECEvaluationResult result = Operations.HaveGoodValues(left, right);
            if (result != null)
                return result;

            Type leftClrType = left.ExpressionValue.GetType();
            int n = right.IntValue;

            Operations.ConvertStringToArithmeticOperand(ref left);
            if (left.IsException)
                return left;

            TypeCode leftType = ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());

            switch (leftType)
                {
                case TypeCode.Integer:
                    if (shiftOp == TokenCategory.ShiftLeft)
                        {
                        return new ECEvaluationResult(ECObjects.IntegerType, left.IntValue << n);
                        }
                    else if (shiftOp == TokenCategory.ShiftRight)
                        {
                        return new ECEvaluationResult(ECObjects.IntegerType, left.IntValue >> n);
                        }
                    else if (shiftOp == TokenCategory.UnsignedShiftRight)
                        {
                        uint u = (uint)left.IntValue;
                        return new ECEvaluationResult(ECObjects.IntegerType, u >> n);
                        }
                    // An unrecognised shift token leaves the switch and reaches the error below.
                    break;
                case TypeCode.Long:
                    if (shiftOp == TokenCategory.ShiftLeft)
                        {
                        return new ECEvaluationResult(ECObjects.LongType, left.LongValue << n);
                        }
                    else if (shiftOp == TokenCategory.ShiftRight)
                        {
                        return new ECEvaluationResult(ECObjects.LongType, left.LongValue >> n);
                        }
                    else if (shiftOp == TokenCategory.UnsignedShiftRight)
                        {
                        ulong u = (ulong)left.LongValue;
                        return new ECEvaluationResult(ECObjects.LongType, u >> n);
                        }
                    break;
                }
            // Reports the shift token name with the left operand's original CLR type.
            return ThrowInvalidUnaryArithmeticOperand(OperandRepresentation(shiftOp), leftClrType);
            }

        /// <summary>
        /// Adds after promotion: "2" + 3 gives int 5, 2 + 3.5 gives double 5.5, and int with long
        /// gives long. A pair of bools or of DateTimes survives promotion unchanged and falls to
        /// the default error; text joining is handled by PerformConcatenation instead.
        /// </summary>
        internal static ECEvaluationResult PerformAddition(ECEvaluationResult left, ECEvaluationResult right)
            {
            ECEvaluationResult result;

            result = Operations.HaveGoodValues(left, right);
            if (null != result)
                return result;

            // Captured before promotion replaces the operands, so the error reports the types as
            // written.
            Type leftClr = left.ExpressionValue.GetType();
            Type rightClr = right.ExpressionValue.GetType();

            result = Operations.PerformArithmeticPromotion(ref left, ref right);
            if (null != result)
                return result;

            // After promotion both operands share one type, so the left type alone selects the
            // case.
            TypeCode commonType = ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());

            switch (commonType)
                {
                case TypeCode.Integer:
                    return new ECEvaluationResult(ECObjects.IntegerType, left.IntValue + right.IntValue);

                case TypeCode.Long:
                    return new ECEvaluationResult(ECObjects.LongType, left.LongValue + right.LongValue);

                case TypeCode.Double:
                    return new ECEvaluationResult(ECObjects.DoubleType, left.DoubleValue + right.DoubleValue);

                default:
                    return ThrowInvalidArithmeticOperands(leftClr, rightClr);
                }
            }

        /// <summary>
        /// Same flow as PerformAddition: check, promote, then subtract in the shared type, so 10 -
        /// "4" gives int 6 and 10L - 2.5 gives long because long is preferred in promotion.
        /// </summary>
        internal static ECEvaluationResult PerformSubtraction(ECEvaluationResult left, ECEvaluationResult right)
            {
            ECEvaluationResult result;

            result = Operations.HaveGoodValues(left, right);
            if (null != result)
                return result;

            Type leftClrType = left.ExpressionValue.GetType();
            Type rightClrType = right.ExpressionValue.GetType();

            result = Operations.PerformArithmeticPromotion(ref left, ref right);
            if (null != result)
                return result;

            TypeCode commonType = ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());

            switch (commonType)
                {
                case TypeCode.Integer:
                    return new ECEvaluationResult(ECObjects.IntegerType, left.IntValue - right.IntValue);

                case TypeCode.Long:
                    return new ECEvaluationResult(ECObjects.LongType, left.LongValue - right.LongValue);

                case TypeCode.Double:
                    return new ECEvaluationResult(ECObjects.DoubleType, left.DoubleValue - right.DoubleValue);

                default:
                    return ThrowInvalidArithmeticOperands(leftClrType, rightClrType);
                }
            }

        /// <summary>
        /// Same flow as PerformAddition: 3 * "4" gives int 12 and 1.5 * 2 gives double 3.0; the int
        /// and long products use C# operators on the promoted values.
        /// </summary>
        internal static ECEvaluationResult PerformMultiplication(ECEvaluationResult left, ECEvaluationResult right)
            {
            ECEvaluationResult result;

            result = Operations.HaveGoodValues(left, right);
            if (null != result)
                return result;

            Type leftClrType = left.ExpressionValue.GetType();
            Type rightClrType = right.ExpressionValue.GetType();

            result = Operations.PerformArithmeticPromotion(ref left, ref right);
            if (null != result)
                return result;

            TypeCode commonType = ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());

            switch (commonType)
                {
                case TypeCode.Integer:
                    return new ECEvaluationResult(ECObjects.IntegerType, left.IntValue * right.IntValue);

                case TypeCode.Long:
                    return new ECEvaluationResult(ECObjects.LongType, left.LongValue * right.LongValue);

                case TypeCode.Double:
                    return new ECEvaluationResult(ECObjects.DoubleType, left.DoubleValue * right.DoubleValue);

                default:
                    return ThrowInvalidArithmeticOperands(leftClrType, rightClrType);
                }
            }

        /// <summary>
        /// Joins two operands as text. Only errors stop it; a null operand is replaced by
        /// options.DefaultForNullStringProperty, and non-null operands are read through
        /// StringValue, so numbers take whatever text form that property gives. With a default of
        /// "" a null left and "x" give "x".
        /// </summary>
        internal static ECEvaluationResult PerformConcatenation(ECEvaluationResult left, ECEvaluationResult right, EvaluationOptions options)
            {
            ECEvaluationResult exceptionResult = HaveException(left, right);
            if (null != exceptionResult)
                return exceptionResult;

            string leftString = left.IsNull ? options.DefaultForNullStringProperty : left.StringValue;
            string rightString = right.IsNull ? options.DefaultForNullStringProperty : right.StringValue;

            // With no default string configured, the null operand itself is returned, left first,
            // so the whole concatenation stays null.
            if (leftString == null)
                return left;

            if (rightString == null)
                return right;

            ECEvaluationResult result = new ECEvaluationResult(ECObjects.StringType, leftString + rightString);
            // Both original operands, including any that were null, are passed to
            // PropagateFirstNullProperty; the default substitution above affects only the joined
            // text.
            result.PropagateFirstNullProperty(left, right);

            return result;
            }

        /// <summary>
        /// Raises to a power through Math.Pow on doubles; the left operand is converted, and the
        /// right is read through DoubleValue without promotion. Math.Pow rules apply: 2 ^ 10 gives
        /// 1024 and 2 ^ 0.5 about 1.414, while a negative base with a fractional exponent, as in -8
        /// ^ (1/3), gives NaN.
        /// </summary>
        internal static ECEvaluationResult PerformExponentiation(ECEvaluationResult left, ECEvaluationResult right)
            {
            ECEvaluationResult result = Operations.HaveGoodValues(left, right);
            if (null != result)
                return result;

            left = Operations.ConvertToDouble(left);

            double dv = Math.Pow(left.DoubleValue, right.DoubleValue);
            if (left.ExpressionValue is int)
                {
                return new ECEvaluationResult(ECObjects.IntegerType, Convert.ToInt32(dv));
                }
            else
                return new ECEvaluationResult(ECObjects.DoubleType, dv);
            }

        /// <summary>
        /// Divides and drops the fraction. For int and long, C# division truncates toward zero: 7 \
        /// 2 gives 3 and -7 \ 2 gives -3; a zero divisor returns DivideByZero. For doubles
        /// Math.Floor rounds down instead: 7.5 \ 2 gives 3.0 but -7.5 \ 2 gives -4.0, and a 0.0
        /// divisor produces infinity or NaN rather than the error.
        /// </summary>
        internal static ECEvaluationResult PerformIntegerDivision(ECEvaluationResult left, ECEvaluationResult right)
            {
            ECEvaluationResult result;

            result = Operations.HaveGoodValues(left, right);
            if (null != result)
                return result;

            Type leftClrType = left.ExpressionValue.GetType();
            Type rightClrType = right.ExpressionValue.GetType();

            result = Operations.PerformArithmeticPromotion(ref left, ref right);
            if (null != result)
                return result;

            TypeCode commonType = ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());

            switch (commonType)
                {
                case TypeCode.Integer:
                    if (0 == right.IntValue)
                        return ThrowDivideByZero();
                    return new ECEvaluationResult(ECObjects.IntegerType, left.IntValue / right.IntValue);

                case TypeCode.Long:
                    if (0 == right.LongValue)
                        return ThrowDivideByZero();
                    return new ECEvaluationResult(ECObjects.LongType, left.LongValue / right.LongValue);

                case TypeCode.Double:
                    return new ECEvaluationResult(ECObjects.DoubleType, Math.Floor(left.DoubleValue / right.DoubleValue));

                default:
                    return ThrowInvalidArithmeticOperands(leftClrType, rightClrType);
                }
            }

        /// <summary>
        /// Always divides in double, even for two ints, so 7 / 2 gives 3.5 rather than 3; a divisor
        /// equal to 0.0, which includes -0.0, returns DivideByZero.
        /// </summary>
        internal static ECEvaluationResult PerformDivision(ECEvaluationResult left, ECEvaluationResult right)
            {
            ECEvaluationResult result;

            result = Operations.HaveGoodValues(left, right);
            if (null != result)
                return result;

            left = Operations.ConvertToDouble(left);
            right = Operations.ConvertToDouble(right);

            double doubleRight = right.DoubleValue;
            if (0.0d == doubleRight)
                return ThrowDivideByZero();

            return new ECEvaluationResult(ECObjects.DoubleType, left.DoubleValue / doubleRight);
            }

        /// <summary>
        /// Remainder after promotion, defined only for int and long: a double pair such as 7.5 mod
        /// 2 falls through to the IntegerDivNeedsInt error. C# % takes the sign of the dividend, so
        /// -7 mod 3 gives -1 and 7 mod -3 gives 1; a zero divisor returns DivideByZero.
        /// </summary>
        internal static ECEvaluationResult PerformMod(ECEvaluationResult left, ECEvaluationResult right)
            {
            ECEvaluationResult result = Operations.HaveGoodValues(left, right);
            if (null != result)
                return result;

            result = Operations.PerformArithmeticPromotion(ref left, ref right);

            if (null != result)
                return result;

            TypeCode leftType = ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());

            switch (leftType)
                {
                case TypeCode.Integer:
                    int i = right.IntValue;
                    if (i == 0)
                        return ThrowDivideByZero();

                    return new ECEvaluationResult(ECObjects.IntegerType, left.IntValue % i);

                case TypeCode.Long:
                    long l = right.LongValue;
                    if (0 == l)
                        return ThrowDivideByZero();

                    return new ECEvaluationResult(ECObjects.LongType, left.LongValue % l);
                }

            return ThrowInvalidIntegerDivisionOperands();
            }

        /// <summary>
        /// Tests left &gt; right; callers pass invert to obtain the opposite test from the same
        /// code. Promotion runs first, so bools compare as 0 and 1 and "10" &gt; 9 compares
        /// numerically; two strings are compared with the current-culture, case-sensitive
        /// string.Compare.
        /// </summary>
        internal static ECEvaluationResult PerformGreaterThanTest(bool invert, ECEvaluationResult left, ECEvaluationResult right)
            {
            ECEvaluationResult result;

            // Any error from promotion, including a null operand caught by HaveGoodValues, is
            // returned as the test's result.
            if (null != (result = Operations.PerformComparisonPromotion(ref left, ref right)))
                return result;

            bool result2;
            if (left.ExpressionValue is string)
                {
                result2 = (1 == string.Compare(left.StringValue, right.StringValue, false));
                return new ECEvaluationResult(ECObjects.BooleanType, invert ? !result2 : result2);
                }
            else if (left.ExpressionValue is int)
                {
                result2 = (left.IntValue > right.IntValue);
                return new ECEvaluationResult(ECObjects.BooleanType, invert ? !result2 : result2);
                }
            else if (left.ExpressionValue is long)
                {
                result2 = (left.LongValue > right.LongValue);
                return new ECEvaluationResult(ECObjects.BooleanType, invert ? !result2 : result2);
                }
            else if (left.ExpressionValue is double)
                {
                result2 = (left.DoubleValue > right.DoubleValue);
                return new ECEvaluationResult(ECObjects.BooleanType, invert ? !result2 : result2);
                }
            else
                return ThrowInvalidArithmeticOperands(left.ExpressionValue.GetType(), right.ExpressionValue.GetType());
            }

        /// <summary>
        /// Mirror of PerformGreaterThanTest for left &lt; right, with invert flipping the outcome;
        /// 2 &lt; 2.5 promotes both to double and yields true.
        /// </summary>
        internal static ECEvaluationResult PerformLessThanTest(bool invert, ECEvaluationResult left, ECEvaluationResult right)
            {
            ECEvaluationResult result;

            if (null != (result = Operations.PerformComparisonPromotion(ref left, ref right)))
                return result;

            bool result2;
            if (left.ExpressionValue is string)
                {
                result2 = (string.Compare(left.StringValue, right.StringValue, false) == -1);
                return new ECEvaluationResult(ECObjects.BooleanType, invert ? !result2 : result2);
                }
            else if (left.ExpressionValue is int)
                {
                result2 = (left.IntValue < right.IntValue);
                return new ECEvaluationResult(ECObjects.BooleanType, invert ? !result2 : result2);
                }
            else if (left.ExpressionValue is long)
                {
                result2 = (left.LongValue < right.LongValue);
                return new ECEvaluationResult(ECObjects.BooleanType, invert ? !result2 : result2);
                }
            else if (left.ExpressionValue is double)
                {
                result2 = (left.DoubleValue < right.DoubleValue);
                return new ECEvaluationResult(ECObjects.BooleanType, invert ? !result2 : result2);
                }
            else
                return ThrowInvalidArithmeticOperands(left.ExpressionValue.GetType(), right.ExpressionValue.GetType());
            }

        /// <summary>
        /// Matches left against a wildcard pattern in right by translating the pattern into an
        /// anchored regular expression: ? becomes ., * becomes .*, # becomes [0-9], a bracket set
        /// is copied as is, and regex metacharacters are escaped. Example: "A?C*#" becomes
        /// "^A.C.*[0-9]$". Matching is case-sensitive.
        /// </summary>
        internal static ECEvaluationResult PerformLikeTest(ECEvaluationResult left, ECEvaluationResult right, EvaluationOptions options)
            {
            ECEvaluationResult result;

            if (null != (result = Operations.HaveException(left, right)))
                return result;

            // A configured default string stands in for null operands so they take part in the
            // match as text.
            if (left.IsNull && options.DefaultForNullStringProperty != null)
                left = new ECEvaluationResult(ECObjects.StringType, options.DefaultForNullStringProperty);

            if (right.IsNull && options.DefaultForNullStringProperty != null)
                right = new ECEvaluationResult(ECObjects.StringType, options.DefaultForNullStringProperty);

            // Still null after substitution: a null left matches only a null pattern, and a null
            // pattern matches nothing.
            if (left.IsNull)
                {
                return new ECEvaluationResult(ECObjects.BooleanType, right.IsNull);
                }

            if (right.IsNull)
                {
                return new ECEvaluationResult(ECObjects.BooleanType, false);
                }

            if (!(left.ExpressionValue is string) || !(right.ExpressionValue is string))
                return ThrowInvalidLikeOperands(left.ExpressionValue.GetType());

            StringBuilder patternBuilder = new StringBuilder();

            string candidate = left.StringValue;
            string pattern = right.StringValue;
            CharEnumerator enumerator = pattern.GetEnumerator();

            // State 0 means outside a bracket set and 2 means inside one; the translation depends
            // on it character by character.
            int state = 0;
            patternBuilder.Append('^');
            while (enumerator.MoveNext())
                {
                char c = enumerator.Current;
                switch (state)
                    {
                    case 0:

                        switch (c)
                            {
                            case '?':
                                patternBuilder.Append('.');
                                break;

                            case '*':
                                patternBuilder.Append('.');
                                patternBuilder.Append('*');
                                break;

                            case '.':
                            case '+':
                            case '$':
                            case '^':
                            case '(':
                            case '|':
                            case '{':
                            case ')':
                            case '\\':
                                patternBuilder.Append('\\');
                                patternBuilder.Append(c);
                                break;

                            case '#':
                                patternBuilder.Append('[');
                                patternBuilder.Append('0');
                                patternBuilder.Append('-');
                                patternBuilder.Append('9');
                                patternBuilder.Append(']');
                                break;

                            // Characters up to the next ']' are copied unchanged, so a range such
                            // as [a-z] keeps its regex meaning.
                            case '[':
                                patternBuilder.Append('[');
                                state = 2;
                                break;

                            default:
                                patternBuilder.Append(c);
                                break;

                            case ']':
                                patternBuilder.Append(c);
                                break;
                            }
                        break;

                    case 2:
                        patternBuilder.Append(c);
                        if (c == ']')
                            state = 0;
                        break;
                    }
                }
            patternBuilder.Append('$');

            // A pattern ending inside a bracket set, such as "ab[c", returns an IncompletePattern
            // error instead of reaching Regex.
            if (state != 0)
                return CreateExceptionResult(ECObjects.GetLocalizedString("IncompletePattern"));


            string text = patternBuilder.ToString();
            return new ECEvaluationResult(ECObjects.BooleanType, Regex.IsMatch(candidate, text, RegexOptions.None));
            }


        /// <summary>
        /// Tests equality, with invert giving the inequality. Nulls are handled before any error
        /// check: one null side yields false, or true when inverted, and two nulls yield true
        /// rather than an error. Otherwise the comparison promotion applies, so "1" = 1 parses the
        /// string and gives true, while two strings compare with ordinal ==.
        /// </summary>
        internal static ECEvaluationResult PerformEqualityTest(bool invert, ECEvaluationResult left, ECEvaluationResult right)
            {
            if (left.IsNull != right.IsNull)
                return new ECEvaluationResult(ECObjects.BooleanType, invert);

            // we want a NULL == NULL check to return true, not throw exception
            if (left.IsNull)
                {
                return new ECEvaluationResult(ECObjects.BooleanType, invert ? false : true);
                }

            ECEvaluationResult result;
            if (null != (result = Operations.HaveGoodValues(left, right)))
                return result;

            Operations.PerformComparisonPromotion(ref left, ref right);

            bool result2;
            if (left.ExpressionValue is string)
                {
                result2 = (left.StringValue == right.StringValue);
                return new ECEvaluationResult(ECObjects.BooleanType, invert ? !result2 : result2);
                }
            else if (left.ExpressionValue is int)
                {
                result2 = (left.IntValue == right.IntValue);
                return new ECEvaluationResult(ECObjects.BooleanType, invert ? !result2 : result2);
                }
            else if (left.ExpressionValue is long)
                {
                result2 = (left.LongValue == right.LongValue);
                return new ECEvaluationResult(ECObjects.BooleanType, invert ? !result2 : result2);
                }
            else if (left.ExpressionValue is double)
                {
                result2 = (left.DoubleValue == right.DoubleValue);
                return new ECEvaluationResult(ECObjects.BooleanType, invert ? !result2 : result2);
                }
            else
                return ThrowInvalidArithmeticOperands(left.ExpressionValue.GetType(), right.ExpressionValue.GetType());
            }

        /// <summary>
        /// Applies And, Or or Xor after junction promotion, which leaves both operands bool, both
        /// int or both long. Bools combine logically, with Xor as inequality; integers combine
        /// bitwise, so 6 Or 3 gives 7, 6 And 3 gives 2 and 6 Xor 3 gives 5. Any other token falls
        /// to the error at the end.
        /// </summary>
        internal static ECEvaluationResult PerformJunctionOperator(TokenCategory junctionOperator, ECEvaluationResult left, ECEvaluationResult right)
            {
            ECEvaluationResult result = PerformJunctionPromotion(ref left, ref right);
            if (null != result)
                return result;

            if (left.ExpressionValue is bool)
                {
                switch (junctionOperator)
                    {
                    case TokenCategory.Or:
                        // Both operands are already evaluated values here; the short-circuit
                        // operator only skips reading right.BooleanValue.
                        return new ECEvaluationResult(ECObjects.BooleanType, left.BooleanValue || right.BooleanValue);

                    case TokenCategory.And:
                        return new ECEvaluationResult(ECObjects.BooleanType, left.BooleanValue && right.BooleanValue);

                    case TokenCategory.Xor:
                        return new ECEvaluationResult(ECObjects.BooleanType, left.BooleanValue != right.BooleanValue);
                    }
                }

            if (left.ExpressionValue is int)
                {
                switch (junctionOperator)
                    {
                    case TokenCategory.Or:
                        return new ECEvaluationResult(ECObjects.IntegerType, left.IntValue | right.IntValue);

                    case TokenCategory.And:
                        return new ECEvaluationResult(ECObjects.IntegerType, left.IntValue & right.IntValue);

                    case TokenCategory.Xor:
                        return new ECEvaluationResult(ECObjects.IntegerType, left.IntValue ^ right.IntValue);
                    }
                }

            if (left.ExpressionValue is long)
                {
                switch (junctionOperator)
                    {
                    case TokenCategory.Or:
                        return new ECEvaluationResult(ECObjects.LongType, left.LongValue | right.LongValue);

                    case TokenCategory.And:
                        return new ECEvaluationResult(ECObjects.LongType, left.LongValue & right.LongValue);

                    case TokenCategory.Xor:
                        return new ECEvaluationResult(ECObjects.LongType, left.LongValue ^ right.LongValue);
                    }
                }

            return ThrowInvalidJunctionOperands(left.ExpressionValue.GetType(), right.ExpressionValue.GetType());
            }

        /// <summary>
        /// Both operands must be present and free of errors even when the left alone decides.
        /// Values are read through BooleanValue with no type promotion; a true left returns true
        /// without reading the right.
        /// </summary>
        internal static ECEvaluationResult PerformLogicalOr(ECEvaluationResult leftValue, ECEvaluationResult rightValue)
            {
            ECEvaluationResult result = HaveGoodValues(leftValue, rightValue);
            if (null != result)
                return result;

            bool b = leftValue.BooleanValue;
            if (b)
                return new ECEvaluationResult(ECObjects.BooleanType, true);

            b = rightValue.BooleanValue;
            return new ECEvaluationResult(ECObjects.BooleanType, b);
            }

        /// <summary>
        /// Same checks as PerformLogicalOr; a false left returns false at once, otherwise the right
        /// operand's BooleanValue becomes the result.
        /// </summary>
        internal static ECEvaluationResult PerformLogicalAnd(ECEvaluationResult leftValue, ECEvaluationResult rightValue)
            {
            ECEvaluationResult result = HaveGoodValues(leftValue, rightValue);
            if (null != result)
                return result;

            bool b = leftValue.BooleanValue;
            if (!b)
                return new ECEvaluationResult(ECObjects.BooleanType, false);

            b = rightValue.BooleanValue;
            return new ECEvaluationResult(ECObjects.BooleanType, b);
            }
        }
    }
