/*
 * Provides operator support for shape validation: it classifies operator tokens, gives each one a
 * numeric weight, and evaluates binary arithmetic, a square-root form, comparisons and
 * length-bound checks. Operands arrive as strings and are converted through Utilities inside each
 * method, so callers can pass raw tokens. An unrecognised operator gives zero or false rather than
 * an error. The only thrown case is division by zero, which first records a ShapeException on
 * objShape.
 */
using System;
using Microsoft.VisualBasic;
using welvaLix.PC.Shape.DAL;
using welvaLix.PC.Framework;




namespace welvaLix.PC.Shape.Validation
{
    public partial class welvaLixShapeValidation
    {

        #region BLL functions

        /// <summary>
        /// Maps an operator token to a weight. "&lt;", "=", "&gt;", "+" and "-" give 1, "*" and "/"
        /// give 2, and "^" gives 3. Certain single characters built from character codes give 4 or
        /// 5. Anything else gives 0, including null, which is turned into an empty string first.
        /// </summary>
        private long GetSymbolWeight(string tmpStr)
        {
            long result = 0;
            switch (tmpStr ?? "")
            {
                case "<":
                    {
                        result = 1;
                        break;
                    }
                case "=":
                    {
                        result = 1;
                        break;
                    }
                case ">":
                    {
                        result = 1;
                        break;
                    }
                case "+":
                    {
                        result = 1;
                        break;
                    }
                case "-":
                    {
                        result = 1;
                        break;
                    }
                case "*":
                    {
                        result = 2;
                        break;
                    }
                case "/":
                    {
                        result = 2;
                        break;
                    }
                case "^":
                    {
                        result = 3;
                        break;
                    }
                default:
                    {
                        // Codes 171 through 243, except 231 to 234, give weight 4. The skipped
                        // band 231 to 234 is checked in the second loop and gives 5. A
                        // multi-character token never equals a single Chr result, so it falls
                        // through to 0.
                        string symbol = tmpStr ?? "";
                        for (int code = 171; code <= 243; code++)
                        {
                            if (code >= 231 && code <= 234)
                            {
                                continue;
                            }
                            if (string.CompareOrdinal(symbol, Strings.Chr(code).ToString()) == 0)
                            {
                                return 4;
                            }
                        }
                        for (int code = 231; code <= 234; code++)
                        {
                            if (string.CompareOrdinal(symbol, Strings.Chr(code).ToString()) == 0)
                            {
                                return 5;
                            }
                        }
                        break;
                    }
            }
            return result;
        }

        public bool IsOperator(string sOperator)
        {
            sOperator = Utilities.vTStr(sOperator);
            // Only these six tokens count, and "^" is not among them even though GetSymbolWeight
            // and PerformArithCalc handle it. The bitwise | evaluates every comparison but gives
            // the same result as ||.
            if (string.Compare(sOperator, "+", false) == 0
                | string.Compare(sOperator, "-", false) == 0
                | string.Compare(sOperator, "/", false) == 0
                | string.Compare(sOperator, "\\", false) == 0
                | string.Compare(sOperator, "%", false) == 0
                | string.Compare(sOperator, "*", false) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks a length against a bound chosen by the operator character. Code 171 passes when
        /// i_Length &gt;= i_Op1, code 172 passes when i_Length &lt;= i_Op1, and any other operator
        /// fails. For example, length 5 with bound 3 passes under 171 and fails under 172.
        /// </summary>
        public bool CheckMinMax(string s_Operator, int i_Length, int i_Op1)
        {
            bool result = default;
            int Op1 = default;
            try
            {
                string op = s_Operator;
                if (string.Compare(op, Strings.Chr(171).ToString(), false) == 0)
                {
                    Op1 = i_Op1;
                    if (i_Length >= Op1)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                else if (string.Compare(op, Strings.Chr(172).ToString(), false) == 0)
                {
                    Op1 = i_Op1;
                    if (i_Length <= Op1)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception)
            {
                // Any exception raised during the check is swallowed and reported as false.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Binary arithmetic on string operands. "\\" is treated as the same floating division as
        /// "/", while "%" and any other token return 0. For example, ("2", "3", "^") gives 8.
        /// </summary>
        public double PerformArithCalc(string sOp1, string sOp2, string sOp)
        {
            sOp = Utilities.vTStr(sOp);
            RuleViolatedException sh_ex;
            string msg;
            string op = sOp;
            double result;
            if (string.Compare(op, "+", false) == 0)
            {
                result = Utilities.vDbl(sOp1) + Utilities.vDbl(sOp2);
            }
            else if (string.Compare(op, "-", false) == 0)
            {
                result = Utilities.vDbl(sOp1) - Utilities.vDbl(sOp2);
            }
            else if (string.Compare(op, "/", false) == 0 || string.Compare(op, "\\", false) == 0)
            {
                // A zero divisor is rejected before dividing, instead of letting double division
                // produce infinity or NaN.
                if (Utilities.vDbl(sOp2) == 0)
                {
                    msg = "";
                    if (m_Local != null)
                    {
                        // Uses localized message 3960 when m_Local is set, and the fixed English
                        // text otherwise.
                        msg = m_Local.GetLocalMessage(3960, "", "", "", "", "", "");
                    }
                    else
                    {
                        msg = "Division by zero.";
                    }

                    sh_ex = new RuleViolatedException(msg);
                    // The error is stored on objShape before the throw, so the shape keeps the
                    // failure text even if the caller catches the exception.
                    objShape.m_ShapeException = new ShapeException(sh_ex.Message);
                    throw sh_ex;
                }
                else
                {
                    result = Utilities.vDbl(sOp1) / Utilities.vDbl(sOp2);
                }
            }
            else if (string.Compare(op, "*", false) == 0)
            {
                result = Utilities.vDbl(sOp1) * Utilities.vDbl(sOp2);
            }
            else if (string.Compare(op, "^", false) == 0)
            {
                result = global::System.Math.Pow(Utilities.vDbl(sOp1), Utilities.vDbl(sOp2));
            }
            else
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Unary form. The operator is upper-cased first, so "sqrt" and "Sqrt" also match. Only
        /// SQRT is evaluated, and its result is returned as an int through Utilities.vInt. Any
        /// other operator returns 0.
        /// </summary>
        public int PerformArithCalc(string sOp1, string sOp)
        {
            sOp = Strings.UCase(Utilities.vTStr(sOp));
            int result = default;
            string op = sOp;
            if (string.Compare(op, "SQRT", false) == 0)
            {
                result = Utilities.vInt(Convert.SymArith(Convert.Sqrt(Utilities.vDbl(sOp1)), 1));
            }
            return result;
        }

        /// <summary>
        /// Compares both operands as doubles and converts the boolean outcome through
        /// Utilities.vInt. "=" uses exact double equality, so values that differ only by rounding
        /// are not equal. Unknown operators return 0.
        /// </summary>
        public int PerformCompareCalc(string sOp1, string sOp2, string sOp)
        {
            sOp = Utilities.vTStr(sOp);
            string op = sOp;
            int result;
            if (string.Compare(op, "<", false) == 0)
            {
                result = Utilities.vInt(Utilities.vDbl(sOp1) < Utilities.vDbl(sOp2));
            }
            else if (string.Compare(op, "=", false) == 0)
            {
                result = Utilities.vInt(Utilities.vDbl(sOp1) == Utilities.vDbl(sOp2));
            }
            else if (string.Compare(op, ">", false) == 0)
            {
                result = Utilities.vInt(Utilities.vDbl(sOp1) > Utilities.vDbl(sOp2));
            }
            else
            {
                result = 0;
            }
            return result;
        }

        #endregion

    }
}
