/*
 * Evaluates expression operators on ECEvaluationResult values. Each Perform method receives
 * operands that are already evaluated. Most of them first run a promotion step, which turns string
 * operands into numbers, booleans or dates and widens mixed operands to one shared type. They then
 * apply the C# operator and wrap the result with the matching ECObjects type. There are three
 * promotion rules: arithmetic (long over double over int), junction (boolean, or integral only)
 * and comparison (DateTime first, then numeric). Failures are thrown as EvaluatorException with a
 * localized message, and the class holds no state between calls.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Bentley.ECObjects.Schema;
using ECExpressions = Bentley.ECObjects.Expressions;

namespace Bentley.ECObjects.Expressions
{
	/// <summary>
	/// All members are static and work only on their arguments. A method either returns its input
	/// unchanged or builds a new ECEvaluationResult, and the promotion methods replace their ref
	/// arguments.
	/// </summary>
	public class Operations
		{
        /// <summary>
        /// Inside this class the name TypeCode means this private enum, not System.TypeCode.
        /// Invalid marks any runtime type that the operators reject.
        /// </summary>
        private enum TypeCode
        {
            Invalid,
            Integer,
            Long,
            Double,
            Enumerated,
            Boolean,
            String,
            DateTime
        }

        /// <summary>
        /// The constructor is private, so the class cannot be instantiated and is used only through
        /// its static members.
        /// </summary>
        private Operations()
        {
        }

        /// <summary>
        /// Every Throw helper always throws. Callers still follow a call with break or return null,
        /// because the compiler cannot tell that a void method never returns.
        /// </summary>
        private static void ThrowInvalidIntegerDivisionOperands()
        {
            throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("IntegerDivNeedsInt") );
        }

        private static void ThrowInvalidArithmeticOperands (Type left, Type right)
            {
            throw new ECExpressionsException.EvaluatorException (string.Format (ECObjects.GetLocalizedString ("CantPerformArith"),left.ToString(),right.ToString()));
            }

        /// <summary>
        /// The message depends on which side failed. A non-string left operand gives LeftLike.
        /// Otherwise only the right operand can be the bad one, so RightLike is used.
        /// </summary>
        private static void ThrowInvalidLikeOperands(Type left, Type right)
            {
            if (left != typeof(string))
                throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("LeftLike") );

            throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("RightLike") );
            }

        private static void ThrowInvalidJunctionOperands(Type left, Type right)
            {
            throw new ECExpressionsException.EvaluatorException (string.Format (ECObjects.GetLocalizedString ("BadOpXor"),left.ToString(),right.ToString()));
            }

        private static void ThrowInvalidUnaryArithmeticOperand (string operation, Type ecType)
            {
            throw new ECExpressionsException.EvaluatorException(string.Format(ECObjects.GetLocalizedString("InvalidUnaryOp"), operation, ecType.ToString()));
            }

        private static void ThrowInvalidComparisonOperands (IECType left, IECType right)
            {
            throw new ECExpressionsException.EvaluatorException (string.Format (ECObjects.GetLocalizedString ("CantCompare"),left.ToString(),right.ToString()));
            }

        /// <summary>
        /// Supplies the operator's enum name for the shift error message.
        /// </summary>
        private static string OperandRepresentation (TokenCategory operand)
            {
            return operand.ToString();
            }

        /// <summary>
        /// Only exact type matches count. A boxed short, float or decimal has a different Type
        /// object, so it maps to Invalid and is rejected later.
        /// </summary>
        private static TypeCode ConvertCLRTypeToTypeCode (Type clrType)
            {
            if (clrType == typeof(double))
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
        /// Returns the same instance when the value is already an int, so callers may get back the
        /// object they passed in.
        /// </summary>
        internal static ECEvaluationResult ConvertToInt32(ECEvaluationResult ecValue)
            {
            int i;
            Object v = ecValue.NativeValue;

            if (v is int)
                return ecValue;

            // Convert.ToInt32 rounds a double to the nearest even integer (2.5 becomes 2, 3.5
            // becomes 4), maps true to 1, and throws OverflowException outside the int range.
            i = Convert.ToInt32(v);
            return new ECEvaluationResult(ECObjects.IntegerType, i);
            }

        /// <summary>
        /// Returns the same instance for a long. Other values go through Convert.ToInt64, which
        /// rounds doubles to even and parses strings.
        /// </summary>
        internal static ECEvaluationResult ConvertToInt64(ECEvaluationResult ecValue)
            {
            long l;
            Object v = ecValue.ExpressionValue;

            if (v is long)
                return ecValue;

            l = Convert.ToInt64(v);
            return new ECEvaluationResult(ECObjects.LongType, l);
            }

        /// <summary>
        /// An int or long becomes a double. A string is parsed with the current culture, and a
        /// value that cannot be converted throws from Convert.
        /// </summary>
        internal static ECEvaluationResult ConvertToDouble(ECEvaluationResult ecValue)
            {
            double d;
            Object v = ecValue.ExpressionValue;

            if (v is double)
                return ecValue;

            d = Convert.ToDouble(v);
            return new ECEvaluationResult(ECObjects.DoubleType, d);
            }

        /// <summary>
        /// Convert.ToDateTime parses strings and throws InvalidCastException for numeric and
        /// boolean values.
        /// </summary>
        internal static ECEvaluationResult ConvertToDateTime(ECEvaluationResult ecValue)
            {
            DateTime dt;
            Object v = ecValue.ExpressionValue;

            if (v is DateTime)
                return ecValue;

            dt = Convert.ToDateTime(v);
            return new ECEvaluationResult(ECObjects.DateTimeType, dt);
            }

        /// <summary>
        /// Finds the first type the value converts to, in this order: int, bool, long, double,
        /// DateTime. For example, "42" becomes Integer 42, "True" becomes Boolean, "3000000000"
        /// overflows int and becomes Long, and "2.5" becomes Double.
        /// </summary>
        internal static void ConvertStringToArithmeticOrBooleanOperand(ref ECEvaluationResult ecValue)
            {
            int i = 0;

            // Values that already are bool or int are only rewrapped with their EC type, so no
            // parsing is attempted.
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

            // The order is significant. int is tried before long so that small numbers stay
            // 32-bit, and bool is tried before long and double so that "True" and "False" do not
            // reach the numeric parsers.
            try
                {
                i = Convert.ToInt32(ecValue.ExpressionValue);
                ecValue = new ECEvaluationResult(ECObjects.IntegerType, i);
                }
            catch (Exception)
                {
                bool b;

                try
                    {
                    b = Convert.ToBoolean(ecValue.ExpressionValue);
                    ecValue = new ECEvaluationResult(ECObjects.BooleanType, b);
                    }
                catch (Exception)
                    {
                    long l;

                    try
                        {
                        l = Convert.ToInt64(ecValue.ExpressionValue);
                        ecValue = new ECEvaluationResult(ECObjects.LongType, l);
                        }
                    catch (Exception)
                        {
                        double d;

                        try
                            {
                            d = Convert.ToDouble(ecValue.ExpressionValue);
                            ecValue = new ECEvaluationResult(ECObjects.DoubleType, d);
                            }
                        catch (Exception)
                            {
                            DateTime dt;

                            // This last attempt has no catch. A string that is not a number, a
                            // boolean or a date, such as "abc", lets Convert's FormatException
                            // escape to the caller.
                            dt = Convert.ToDateTime(ecValue.ExpressionValue);
                            ecValue = new ECEvaluationResult(ECObjects.DateTimeType, dt);
                            }
                        }
                    }
                }
            
            }

        /// <summary>
        /// A value that already is bool is left untouched. Any other value is rewrapped using the
        /// boolean that its BooleanValue accessor yields.
        /// </summary>
        internal static void ConvertToBooleanOperand (ref ECEvaluationResult ecValue)
            {
            if (ecValue.ExpressionValue is bool)
                return;

            ecValue = new ECEvaluationResult(ECObjects.BooleanType, ecValue.BooleanValue);
            }

        /// <summary>
        /// Like ConvertStringToArithmeticOrBooleanOperand, but booleans are never accepted and no
        /// date fallback exists. The order is int, then long, then double, and anything else
        /// becomes a localized CantConvertToNumeric error.
        /// </summary>
        internal static void ConvertStringToArithmeticOperand (ref ECEvaluationResult ecValue)
            {
            int i;

            if (ecValue.NativeValue is int)
                {
                ecValue = new ECEvaluationResult(ECObjects.IntegerType, ecValue.NativeValue);
                return;
                }

            // Booleans take part in arithmetic as 1 or 0.
            if (ecValue.NativeValue is bool)
                {
                i = Convert.ToInt32(ecValue.NativeValue);
                ecValue = new ECEvaluationResult(ECObjects.IntegerType, i);
                return;
                }

            try
                {
                i = Convert.ToInt32(ecValue.ExpressionValue);
                ecValue = new ECEvaluationResult(ECObjects.IntegerType, i);
                }
            catch (Exception)
                {
                try
                    {
                    long l = Convert.ToInt64(ecValue.ExpressionValue);
                    ecValue = new ECEvaluationResult(ECObjects.LongType, l);
                    }
                catch (Exception)
                    {
                    try
                        {
                        double d = Convert.ToDouble(ecValue.ExpressionValue);
                        ecValue = new ECEvaluationResult(ECObjects.DoubleType, d);
                        }
                    catch (Exception)
                        {
                        // Reached for text such as "abc". Here the Convert failure is replaced by
                        // an EvaluatorException, unlike the boolean-or-arithmetic variant.
                        throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString("CantConvertToNumeric"));
                        }
                    }
                }
            }

        /// <summary>
        /// Leaves left and right holding the same numeric TypeCode, unless both already shared one.
        /// Each result operator relies on this, so it inspects only the left operand after the
        /// call.
        /// </summary>
        internal static void PerformArithmeticPromotion (ref ECEvaluationResult left, ref ECEvaluationResult right)
            {
            TypeCode leftCode, rightCode;

            // Strings are parsed first so that "2" + 3 behaves as 2 + 3.
            if (left.ExpressionValue is string)
                ECExpressions.Operations.ConvertStringToArithmeticOperand (ref left);

            if (right.ExpressionValue is string)
                ECExpressions.Operations.ConvertStringToArithmeticOperand (ref right);

            leftCode = ECExpressions.Operations.ConvertCLRTypeToTypeCode (left.ExpressionValue.GetType());
            rightCode = ECExpressions.Operations.ConvertCLRTypeToTypeCode (right.ExpressionValue.GetType ());

            // Rejects operands whose runtime type has no TypeCode. The error names the types after
            // string conversion.
            if ((leftCode == TypeCode.Invalid) || (rightCode == TypeCode.Invalid))
                ECExpressions.Operations.ThrowInvalidArithmeticOperands(left.ExpressionValue.GetType(), right.ExpressionValue.GetType());

            // Equal codes need no widening. This includes two booleans, which then reach the
            // operators' default case and are rejected.
            if (leftCode == rightCode)
                return;

            // Long outranks double. A long 5 combined with a double 2.5 gives two longs, and
            // Convert.ToInt64 rounds 2.5 down to 2 (round half to even).
            if ((leftCode == TypeCode.Long) || (rightCode == TypeCode.Long))
                {
                left = ECExpressions.Operations.ConvertToInt64(left);
                right = ECExpressions.Operations.ConvertToInt64(right);
                }
            else if ((leftCode == TypeCode.Double) || (rightCode == TypeCode.Double))
                {
                left = ECExpressions.Operations.ConvertToDouble(left);
                right = ECExpressions.Operations.ConvertToDouble(right);
                }
            else
                {
                // Remaining mixes have no long or double, for example int with bool, and are made
                // 32-bit. A true becomes 1.
                left = ECExpressions.Operations.ConvertToInt32(left);
                right = ECExpressions.Operations.ConvertToInt32(right);
                }
            }

        /// <summary>
        /// Prepares operands for Or, And and Xor. They end up either both bool, or both the same
        /// integral type after arithmetic promotion.
        /// </summary>
        internal static void PerformJunctionPromotion (ref ECEvaluationResult left, ref ECEvaluationResult right)
            {
            // The types are captured before any conversion, so the error reports the operands as
            // the user wrote them.
            Type leftType = left.ExpressionValue.GetType();
            Type rightType = right.ExpressionValue.GetType();

            if (left.ExpressionValue is string)
                ECExpressions.Operations.ConvertStringToArithmeticOrBooleanOperand (ref left);

            if (right.ExpressionValue is string)
                ECExpressions.Operations.ConvertStringToArithmeticOrBooleanOperand (ref right);

            // A single boolean side turns the whole operation into a logical one, and the other
            // side is coerced through BooleanValue.
            if ((left.ExpressionValue is bool) || (right.ExpressionValue is bool))
                {
                ConvertToBooleanOperand(ref left);
                ConvertToBooleanOperand(ref right);
                return;
                }

            PerformArithmeticPromotion(ref left, ref right);

            // Checking only the left side is enough, because arithmetic promotion leaves both
            // sides with the same type. Doubles, and strings parsed as doubles, are rejected here.
            if ((!(left.ExpressionValue is int) && !(left.ExpressionValue is long)))
                ThrowInvalidJunctionOperands(leftType, rightType);
            }

        /// <summary>
        /// Brings two operands to a shared type for the relational and equality tests. Values of
        /// one type keep that type, except that booleans become ints. A DateTime on either side
        /// makes both dates. Otherwise strings are parsed numerically and widened as in arithmetic.
        /// </summary>
        internal static void PerformComparisonPromotion (ref ECEvaluationResult left, ref ECEvaluationResult right)
            {
            TypeCode leftCode, rightCode;
            Type leftType, rightType;

            // If they're both the same type, we don't need to promote one.
            leftType = left.ExpressionValue.GetType();
            rightType = right.ExpressionValue.GetType();
            if (leftType == rightType)
                {
                // But Booleans are represented as integers, so do promote them.
                if ((left.NativeValue is bool) && (right.NativeValue is bool))
                    {
                    // Convert.ToInt32 maps true to 1 and false to 0, so true > false compares 1 >
                    // 0.
                    left = ConvertToInt32(left);
                    right = ConvertToInt32(right);
                    return;
                    }

                if ((left.NativeValue is int) && (right.NativeValue is int))
                    {
                    left = ConvertToInt32(left);
                    right = ConvertToInt32(right);
                    }
                
                // Other matching pairs stay as they are, so two strings are compared as text. For
                // example, "10" sorts before "9".
                return;
                }

            // DateTime wins over every other type. The opposite operand goes through
            // Convert.ToDateTime, which parses a string as a date.
            if ((left.ExpressionValue is DateTime) || (right.ExpressionValue is DateTime))
                {
                left = ConvertToDateTime(left);
                right = ConvertToDateTime(right);
                return;
                }

            // With mixed types a string is read as a number, so "10" compared with 9 compares 10
            // with 9.
            if (left.ExpressionValue is string)
                ECExpressions.Operations.ConvertStringToArithmeticOperand (ref left);

            if (right.ExpressionValue is string)
                ECExpressions.Operations.ConvertStringToArithmeticOperand (ref right);

            leftCode = ECExpressions.Operations.ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());
            rightCode = ECExpressions.Operations.ConvertCLRTypeToTypeCode(right.ExpressionValue.GetType());

            // The error uses the EC types of the operands, unlike the arithmetic error, which uses
            // CLR types.
            if ((leftCode == TypeCode.Invalid) || (rightCode == TypeCode.Invalid))
                    ECExpressions.Operations.ThrowInvalidComparisonOperands (left.ExpressionECType, right.ExpressionECType);

            // The widening order is the same as in PerformArithmeticPromotion: long, then double,
            // then int. A long compared with a double 2.5 therefore compares against 2.
            if ((leftCode == TypeCode.Long) || (rightCode == TypeCode.Long))
                {
                left = ConvertToInt64(left);
                right = ConvertToInt64(right);
                }
            else if ((leftCode == TypeCode.Double) || (rightCode == TypeCode.Double))
                {
                left = ConvertToDouble(left);
                right = ConvertToDouble(right);
                }
            else
                {
                left = ConvertToInt32(left);
                right = ConvertToInt32(right);
                }
            }

        #region Operators

        /// <summary>
        /// Negates a single operand and keeps its numeric type. A string is first parsed through
        /// ConvertStringToArithmeticOperand, so "5" becomes Integer -5.
        /// </summary>
        internal static ECEvaluationResult PerformUnaryMinus (ECEvaluationResult left)
            {
            Type leftType = left.ExpressionValue.GetType();

            TypeCode leftCode = ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());

            // Only strings are converted. A boolean operand keeps its Boolean code and is rejected
            // by the default case.
            if (leftCode == TypeCode.String)
                {
                ConvertStringToArithmeticOperand(ref left);
                leftCode = ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());
                }

            switch (leftCode)
                {
                case TypeCode.Double:
                    return new ECEvaluationResult(ECObjects.DoubleType, -left.DoubleValue);
                case TypeCode.Integer:
                    return new ECEvaluationResult(ECObjects.IntegerType, -left.IntValue);
                case TypeCode.Long:
                    long l;
                    // Unboxing directly is valid here, because the Long code guarantees the boxed
                    // value is a long.
                    l = (long)left.ExpressionValue;
                    return new ECEvaluationResult(ECObjects.LongType, -l);
                default:
                    // The error reports the operand's type as it was before the string conversion.
                    ThrowInvalidUnaryArithmeticOperand("-", leftType);
                    break;
                }

            return null;
            }

        /// <summary>
        /// Not is logical for booleans and bitwise for integers. A string can resolve to either
        /// kind through ConvertStringToArithmeticOrBooleanOperand.
        /// </summary>
        internal static ECEvaluationResult PerformUnaryNot(ECEvaluationResult left)
            {
            bool b;
            Type leftType = left.ExpressionValue.GetType();

            TypeCode leftCode = ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());

            if (leftCode == TypeCode.String)
                {
                ConvertStringToArithmeticOrBooleanOperand(ref left);
                leftCode = ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());
                }

            switch (leftCode)
                {
                case TypeCode.Boolean:
                    b = (bool)left.ExpressionValue;
                    return new ECEvaluationResult(ECObjects.BooleanType, !left.BooleanValue);
                case TypeCode.Integer:
                    // This is the bitwise complement, so ~5 gives -6 and ~0 gives -1.
                    return new ECEvaluationResult(ECObjects.IntegerType, ~left.IntValue);
                case TypeCode.Long:
                    long l;
                    l = (long)left.ExpressionValue;
                    return new ECEvaluationResult(ECObjects.LongType, ~l);
                default:
                    // Doubles, dates and strings that parse as a double or a date end up here.
                    ThrowInvalidUnaryArithmeticOperand("Not", leftType);
                    break;
                }

            return null;
            }

        /// <summary>
        /// Shifts an integral left operand by the right operand's int value. Shift direction and
        /// sign handling come from shiftOp.
        /// </summary>
        internal static ECEvaluationResult PerformShift (TokenCategory shiftOp, ECEvaluationResult left, ECEvaluationResult right)
            {
            Type leftType = left.ExpressionValue.GetType();
            // The shift count comes from the right operand through IntValue before the left side
            // is touched.
            int shiftBy = right.IntValue;

            // The conversion runs on every operand, not only strings. Any value that
            // Convert.ToInt32 accepts becomes Integer, so a long 5 is shifted as a 32-bit int, and
            // only longs outside the int range stay Long.
            ConvertStringToArithmeticOperand (ref left);
            TypeCode leftCode = ConvertCLRTypeToTypeCode (left.ExpressionValue.GetType());

            switch (leftCode)
                {
                case TypeCode.Integer:
                    // C# uses only the low 5 bits of an int shift count, so 1 << 33 gives 2.
                    if (shiftOp == TokenCategory.ShiftLeft)
                        return new ECEvaluationResult (ECObjects.IntegerType, left.IntValue << shiftBy);
                    else if (shiftOp == TokenCategory.ShiftRight)
                        return new ECEvaluationResult (ECObjects.IntegerType, left.IntValue >> shiftBy);
                    else if (shiftOp == TokenCategory.UnsignedShiftRight)
                        {
                        // Reinterpreting as uint shifts in zero bits. For example, -8 becomes
                        // 4294967288, and shifting right by 1 gives 2147483644.
                        uint ui = (uint)left.IntValue;
                        return new ECEvaluationResult (ECObjects.IntegerType, ui >> shiftBy);
                        }
                    break;
                case TypeCode.Long:
                    // For longs C# uses the low 6 bits of the count, so 1L << 65 gives 2.
                    if (shiftOp == TokenCategory.ShiftLeft)
                        return new ECEvaluationResult(ECObjects.LongType, left.LongValue << shiftBy);
                    else if (shiftOp == TokenCategory.ShiftRight)
                        return new ECEvaluationResult(ECObjects.LongType, left.LongValue >> shiftBy);
                    else if (shiftOp == TokenCategory.UnsignedShiftRight)
                        {
                        ulong ul = (ulong)left.LongValue;
                        return new ECEvaluationResult(ECObjects.LongType, ul >> shiftBy);
                        }
                    break;
                }

            // Reached for non-integral operands, or for an operator that is not one of the three
            // shift kinds.
            ThrowInvalidUnaryArithmeticOperand(OperandRepresentation(shiftOp), leftType);
            return null;
            }

        /// <summary>
        /// After promotion both sides share one numeric type, and the sum keeps that type. For
        /// example, 2 + 2.5 gives Double 4.5 and "2" + "3" gives Integer 5.
        /// </summary>
        internal static ECEvaluationResult PerformAddition (ECEvaluationResult left, ECEvaluationResult right)
            {
            Type leftType = left.ExpressionValue.GetType();
            Type rightType = right.ExpressionValue.GetType();

            ECExpressions.Operations.PerformArithmeticPromotion(ref left, ref right);

            TypeCode leftCode = ECExpressions.Operations.ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());

            switch (leftCode)
                {
                case TypeCode.Integer:
                    return new ECEvaluationResult(ECObjects.IntegerType, left.IntValue + right.IntValue);
                case TypeCode.Long:
                    return new ECEvaluationResult(ECObjects.LongType, left.LongValue + right.LongValue);
                case TypeCode.Double:
                    return new ECEvaluationResult(ECObjects.DoubleType, left.DoubleValue + right.DoubleValue);
                // Pairs that promotion leaves non-numeric, such as two booleans or two dates, are
                // rejected here using the original types.
                default:
                    ECExpressions.Operations.ThrowInvalidArithmeticOperands(leftType, rightType);
                    break;
                }

            return null;
            }

        /// <summary>
        /// Follows the same promotion and type dispatch as PerformAddition.
        /// </summary>
        internal static ECEvaluationResult PerformSubtraction (ECEvaluationResult left, ECEvaluationResult right)
            {
                Type leftType = left.ExpressionValue.GetType ();
                Type rightType = right.ExpressionValue.GetType ();

                ECExpressions.Operations.PerformArithmeticPromotion(ref left, ref right);

                TypeCode leftCode = ECExpressions.Operations.ConvertCLRTypeToTypeCode (left.ExpressionValue.GetType ());

                switch (leftCode)
                    {
                    case TypeCode.Integer:
                        return new ECEvaluationResult (ECObjects.IntegerType, left.IntValue - right.IntValue);
                    case TypeCode.Long:
                        return new ECEvaluationResult (ECObjects.LongType, left.LongValue - right.LongValue);
                    case TypeCode.Double:
                        return new ECEvaluationResult (ECObjects.DoubleType, left.DoubleValue - right.DoubleValue);
                    default:
                        ECExpressions.Operations.ThrowInvalidArithmeticOperands (leftType, rightType);
                        break;
                    }

                return null;
            }

        /// <summary>
        /// Follows the same promotion and type dispatch as PerformAddition. The product keeps the
        /// promoted type.
        /// </summary>
        internal static ECEvaluationResult PerformMultiplication (ECEvaluationResult left, ECEvaluationResult right)
            {
            Type leftType = left.ExpressionValue.GetType();
            Type rightType = right.ExpressionValue.GetType();

            ECExpressions.Operations.PerformArithmeticPromotion(ref left, ref right);

            TypeCode leftCode = ECExpressions.Operations.ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());

            switch (leftCode)
                {
                case TypeCode.Integer:
                    return new ECEvaluationResult(ECObjects.IntegerType, left.IntValue * right.IntValue);
                case TypeCode.Long:
                    return new ECEvaluationResult(ECObjects.LongType, left.LongValue * right.LongValue);
                case TypeCode.Double:
                    return new ECEvaluationResult(ECObjects.DoubleType, left.DoubleValue * right.DoubleValue);
                default:
                    ECExpressions.Operations.ThrowInvalidArithmeticOperands(leftType, rightType);
                    break;
                }

            return null;
            }

        /// <summary>
        /// Always joins text, with no promotion, so 2 &amp; 3 gives "23" if StringValue renders the
        /// numbers as digits.
        /// </summary>
        internal static ECEvaluationResult PerformConcatenation (ECEvaluationResult left, ECEvaluationResult right)
            {
            return new ECEvaluationResult(ECObjects.StringType, left.StringValue + right.StringValue);
            }

        /// <summary>
        /// Raises the left operand to the power of the right through Math.Pow, which works on
        /// doubles.
        /// </summary>
        internal static ECEvaluationResult PerformExponentiation (ECEvaluationResult left, ECEvaluationResult right)
            {
            left = ConvertToDouble(left);
            // The base is converted to double first, and the exponent is read through DoubleValue.
            // For example, 2 ^ 0.5 gives about 1.4142.
            double result = Math.Pow(left.DoubleValue, right.DoubleValue);

            if (left.ExpressionValue is int)
                return new ECEvaluationResult (ECObjects.IntegerType, Convert.ToInt32(result));

            return new ECEvaluationResult(ECObjects.DoubleType, result);
            }

        /// <summary>
        /// Integer division. Integral operands truncate, and double operands have their quotient
        /// floored.
        /// </summary>
        internal static ECEvaluationResult PerformIntegerDivision (ECEvaluationResult left, ECEvaluationResult right)
            {
            Type leftType = left.ExpressionValue.GetType();
            Type rightType = right.ExpressionValue.GetType();

            ECExpressions.Operations.PerformArithmeticPromotion(ref left, ref right);

            TypeCode leftCode = ECExpressions.Operations.ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());

            switch (leftCode)
                {
                case TypeCode.Integer:
                    // Integral division truncates toward zero, so -7 \ 2 gives -3. A zero divisor
                    // throws DivideByZeroException.
                    return new ECEvaluationResult(ECObjects.IntegerType, left.IntValue / right.IntValue);
                case TypeCode.Long:
                    return new ECEvaluationResult(ECObjects.LongType, left.LongValue / right.LongValue);
                case TypeCode.Double:
                    // Doubles are floored instead, so -7 \ 2.0 gives -4 (the floor of -3.5). A
                    // zero divisor gives infinity or NaN.
                    return new ECEvaluationResult (ECObjects.DoubleType, Math.Floor (left.DoubleValue / right.DoubleValue));
                default:
                    ECExpressions.Operations.ThrowInvalidArithmeticOperands(leftType, rightType);
                    break;
                }

            return null;
            }

        /// <summary>
        /// Always divides as doubles, whatever the operand types, so 7 / 2 gives 3.5.
        /// </summary>
        internal static ECEvaluationResult PerformDivision (ECEvaluationResult left, ECEvaluationResult right)
            {
            left = ConvertToDouble(left);
            right = ConvertToDouble(right);

            // Double division by zero does not throw. 1 / 0 gives positive infinity and 0 / 0
            // gives NaN.
            return new ECEvaluationResult(ECObjects.DoubleType, left.DoubleValue / right.DoubleValue);
            }

        /// <summary>
        /// Remainder, defined only for int and long after promotion.
        /// </summary>
        internal static ECEvaluationResult PerformMod (ECEvaluationResult left, ECEvaluationResult right)
            {
            Type leftType = left.ExpressionValue.GetType();
            Type rightType = right.ExpressionValue.GetType();

            ECExpressions.Operations.PerformArithmeticPromotion(ref left, ref right);

            TypeCode leftCode = ECExpressions.Operations.ConvertCLRTypeToTypeCode(left.ExpressionValue.GetType());

            switch (leftCode)
                {
                case TypeCode.Integer:
                    // In C# the remainder takes the sign of the dividend, so -7 Mod 3 gives -1. A
                    // zero divisor throws DivideByZeroException.
                    return new ECEvaluationResult(ECObjects.IntegerType, left.IntValue % right.IntValue);
                case TypeCode.Long:
                    return new ECEvaluationResult(ECObjects.LongType, left.LongValue % right.LongValue);
                default:
                    // A double operand, including a string that parses only as a double, gets the
                    // IntegerDivNeedsInt message.
                    ECExpressions.Operations.ThrowInvalidIntegerDivisionOperands();
                    break;
                }

            return null;
            }

        /// <summary>
        /// With invert false this is left &gt; right. With invert true the result is negated,
        /// giving left &lt;= right.
        /// </summary>
        internal static ECEvaluationResult PerformGreaterThanTest (bool invert, ECEvaluationResult left, ECEvaluationResult right)
            {
            bool theTest;

            PerformComparisonPromotion(ref left, ref right);

            if (left.ExpressionValue is string)
                {
                // String.Compare with ignoreCase false is culture-sensitive and case-sensitive.
                theTest = 1 == String.Compare(left.StringValue, right.StringValue, false);
                return new ECEvaluationResult(ECObjects.BooleanType, (invert ? !theTest : theTest));
                }

            // Boolean operands arrive here as ints after comparison promotion.
            if (left.ExpressionValue is int)
                {
                theTest = left.IntValue > right.IntValue;
                return new ECEvaluationResult(ECObjects.BooleanType, (invert ? !theTest : theTest));
                }

            if (left.ExpressionValue is long)
                {
                theTest = left.LongValue > right.LongValue;
                return new ECEvaluationResult(ECObjects.BooleanType, (invert ? !theTest : theTest));
                }

            if (left.ExpressionValue is double)
                {
                theTest = left.DoubleValue > right.DoubleValue;
                return new ECEvaluationResult(ECObjects.BooleanType, (invert ? !theTest : theTest));
                }

            // Only string, int, long and double are handled. Any other promoted type reaches this
            // error.
            ECExpressions.Operations.ThrowInvalidArithmeticOperands(left.ExpressionValue.GetType(), right.ExpressionValue.GetType());
            return null;
            }

        /// <summary>
        /// Mirrors PerformGreaterThanTest. With invert false this is left &lt; right, and with
        /// invert true it is left &gt;= right.
        /// </summary>
        internal static ECEvaluationResult PerformLessThanTest (bool invert, ECEvaluationResult left, ECEvaluationResult right)
            {
            bool theTest;

            PerformComparisonPromotion(ref left, ref right);

            if (left.ExpressionValue is string)
                {
                theTest = -1 == String.Compare(left.StringValue, right.StringValue, false);
                return new ECEvaluationResult(ECObjects.BooleanType, (invert ? !theTest : theTest));
                }

            if (left.ExpressionValue is int)
                {
                theTest = left.IntValue < right.IntValue;
                return new ECEvaluationResult(ECObjects.BooleanType, (invert ? !theTest : theTest));
                }

            if (left.ExpressionValue is long)
                {
                theTest = left.LongValue < right.LongValue;
                return new ECEvaluationResult(ECObjects.BooleanType, (invert ? !theTest: theTest));
                }

            if (left.ExpressionValue is double)
                {
                theTest = left.DoubleValue < right.DoubleValue;
                return new ECEvaluationResult(ECObjects.BooleanType, (invert ? !theTest : theTest));
                }

            ECExpressions.Operations.ThrowInvalidArithmeticOperands(left.ExpressionValue.GetType(), right.ExpressionValue.GetType());
            return null;
            }

        /// <summary>
        /// Converts the right operand's wildcard pattern into an anchored regular expression and
        /// matches the left string against it. For example, "A?C*#" becomes ^A.C.*[0-9]$, which
        /// matches "ABCxyz7".
        /// </summary>
        internal static ECEvaluationResult PerformLikeTest(ECEvaluationResult left, ECEvaluationResult right)
            {
            if (!(left.ExpressionValue is string) ||
                !(right.ExpressionValue is string))
                ThrowInvalidLikeOperands(left.ExpressionValue.GetType(), right.ExpressionValue.GetType());

            StringBuilder sb = new StringBuilder();

            string actual = left.StringValue;
            string str = right.StringValue;

            CharEnumerator cre = str.GetEnumerator();
            // lastChar is a state flag. 0 means outside a bracket range, and 2 means inside a
            // range whose characters are copied verbatim until a closing bracket.
            int lastChar = 0;

            // The anchors make the pattern match the whole string, not a substring.
            sb.Append('^');

            while (cre.MoveNext())
                {
                char c = cre.Current;

                switch (lastChar)
                    {
                    case 0:
                        switch (c)
                            {
                            // ? stands for exactly one character, and * for any run of characters,
                            // including an empty one.
                            case '?':
                                sb.Append('.');
                                break;
                            case '*':
                                sb.Append('.');
                                sb.Append('*');
                                break;
                            // # stands for one decimal digit.
                            case '#':
                                sb.Append('[');
                                sb.Append('0');
                                sb.Append('-');
                                sb.Append('9');
                                sb.Append(']');
                                break;
                            // These characters have regex meaning, so they are escaped to match
                            // literally. Other characters, including a closing brace and a lone
                            // closing bracket, are copied unescaped.
                            case '\\':
                            case '$':
                            case '.':
                            case '^':
                            case '{':
                            case '|':
                            case '(':
                            case ')':
                            case '+':
                                sb.Append('\\');        // Need to write an escape character
                                sb.Append(c);
                                break;
                            // Everything between [ and ] passes through untouched, so a range like
                            // [a-c] keeps its regex meaning.
                            case '[':                   // Starts a range
                                sb.Append('[');
                                lastChar = 2;
                                break;
                            default:
                                sb.Append(c);
                                break;
                            }

                        break;

                    case 2:
                        sb.Append(c);
                        if (c == ']')
                            lastChar = 0;
                        break;
                    }
                }

            // The closing anchor is appended before the range check, so the check concerns only
            // the state reached at the end of the pattern.
            sb.Append('$');

            // An unclosed range, such as "ab[cd", leaves the state at 2 and raises
            // IncompletePattern.
            if (lastChar != 0)
                throw new ECExpressionsException.EvaluatorException(ECObjects.GetLocalizedString ("IncompletePattern"));

            string pattern = sb.ToString();

            // No options are set, so matching is case-sensitive. "abc" does not match the pattern
            // "ABC".
            return new ECEvaluationResult(ECObjects.BooleanType, Regex.IsMatch(actual, pattern, RegexOptions.None));
            }

        /// <summary>
        /// With invert false this is equality, and with invert true it is inequality, after
        /// comparison promotion.
        /// </summary>
        internal static ECEvaluationResult PerformEqualityTest(bool invert, ECEvaluationResult left, ECEvaluationResult right)
            {
            bool theTest;

            PerformComparisonPromotion(ref left, ref right);

            if (left.ExpressionValue is string)
                {
                // String == compares characters ordinally and is case-sensitive, unlike the
                // culture-based ordering tests.
                theTest = left.StringValue == right.StringValue;
                return new ECEvaluationResult(ECObjects.BooleanType, (invert ? !theTest : theTest));
                }

            if (left.ExpressionValue is int)
                {
                theTest = left.IntValue == right.IntValue;
                return new ECEvaluationResult(ECObjects.BooleanType, (invert ? !theTest : theTest));
                }

            if (left.ExpressionValue is long)
                {
                theTest = left.LongValue == right.LongValue;
                return new ECEvaluationResult(ECObjects.BooleanType, (invert ? !theTest : theTest));
                }

            if (left.ExpressionValue is double)
                {
                // Double equality is exact, and NaN is never equal to anything, including another
                // NaN.
                theTest = left.DoubleValue == right.DoubleValue;
                return new ECEvaluationResult(ECObjects.BooleanType, (invert ? !theTest : theTest));
                }

            ECExpressions.Operations.ThrowInvalidArithmeticOperands(left.ExpressionValue.GetType(), right.ExpressionValue.GetType());
            return null;
            }

        /// <summary>
        /// Or, And and Xor. They are logical on booleans and bitwise on int or long, chosen by the
        /// type that PerformJunctionPromotion leaves behind.
        /// </summary>
        internal static ECEvaluationResult PerformJunctionOperator (TokenCategory junctionOperator, ECEvaluationResult left, ECEvaluationResult right)
            {
            PerformJunctionPromotion(ref left, ref right);

            if (left.ExpressionValue is bool)
                {
                switch (junctionOperator)
                    {
                    case TokenCategory.AndAlso:
                        break;      // See bool PerformLogicalAnd(...)

                    case TokenCategory.Or:
                        // Both operands are already evaluated here, so these boolean forms never
                        // short-circuit.
                        return new ECEvaluationResult(ECObjects.BooleanType, (left.BooleanValue | right.BooleanValue));

                    case TokenCategory.And:
                        return new ECEvaluationResult(ECObjects.BooleanType, (left.BooleanValue & right.BooleanValue));

                    case TokenCategory.Xor:
                        return new ECEvaluationResult(ECObjects.BooleanType, (left.BooleanValue ^ right.BooleanValue));
                    }
                }

            if (left.ExpressionValue is int)
                {
                switch (junctionOperator)
                    {
                    case TokenCategory.AndAlso:
                        break;      // See bool PerformLogicalAnd(...)

                    case TokenCategory.Or:
                        // These operators are bitwise. For example, 6 Or 3 gives 7, 6 And 3 gives
                        // 2 and 6 Xor 3 gives 5.
                        return new ECEvaluationResult(ECObjects.IntegerType, (left.IntValue | right.IntValue));

                    case TokenCategory.And:
                        return new ECEvaluationResult(ECObjects.IntegerType, (left.IntValue & right.IntValue));

                    case TokenCategory.Xor:
                        return new ECEvaluationResult(ECObjects.IntegerType, (left.IntValue ^ right.IntValue));
                    }
                }

            if (left.ExpressionValue is long)
                {
                switch (junctionOperator)
                    {
                    case TokenCategory.AndAlso:
                        break;      // See bool PerformLogicalAnd(...)

                    case TokenCategory.Or:
                        return new ECEvaluationResult(ECObjects.LongType, (left.LongValue | right.LongValue));

                    case TokenCategory.And:
                        return new ECEvaluationResult(ECObjects.LongType, (left.LongValue & right.LongValue));

                    case TokenCategory.Xor:
                        return new ECEvaluationResult(ECObjects.LongType, (left.LongValue ^ right.LongValue));
                    }
                }

            // Reached for operands that are neither boolean nor integral, or for an operator that
            // has no case in the matching switch.
            ThrowInvalidJunctionOperands (left.ExpressionValue.GetType(), right.ExpressionValue.GetType());
            return null;
            }

        /// <summary>
        /// Returns true when the left operand's BooleanValue is true. Otherwise the result is the
        /// right operand's BooleanValue.
        /// </summary>
        internal static ECEvaluationResult PerformLogicalOr(ECEvaluationResult leftValue, ECEvaluationResult rightValue)
            {
                bool left = leftValue.BooleanValue;

                if (left == true)
                {
                    // don't evaluate the second one (yet)
                    return new ECEvaluationResult(ECObjects.BooleanType, true);
                }

                // Read only when the left side is false, so for true Or x the right operand's
                // BooleanValue is never read.
                bool right = rightValue.BooleanValue;

                return new ECEvaluationResult(ECObjects.BooleanType, right);
                }

        /// <summary>
        /// Returns false when the left operand's BooleanValue is false. Otherwise the result is the
        /// right operand's BooleanValue.
        /// </summary>
        internal static ECEvaluationResult PerformLogicalAnd(ECEvaluationResult leftValue, ECEvaluationResult rightValue)
            {
            bool left = leftValue.BooleanValue;

            if (left == false)
                {
                // don't evaluate the second one (yet)
                return new ECEvaluationResult(ECObjects.BooleanType, false);
                }

            // Read only when the left side is true, so for false And x the right operand's
            // BooleanValue is never read.
            bool right = rightValue.BooleanValue;

            return new ECEvaluationResult(ECObjects.BooleanType, right);
            }
        #endregion
		}
	}
