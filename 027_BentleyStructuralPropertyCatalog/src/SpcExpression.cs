/*
 * Turns arithmetic text into a number in three passes that share state through two token lists:
 * Parse fills _infix, Infix2Postfix rewrites it into _postfix using an operator stack, and
 * EvaluatePostfix reduces _postfix on a value stack into Result. The calls must run in that order,
 * because each pass reads only the list the one before it left. Parse and Infix2Postfix clear
 * their output list first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Evaluates the arithmetic of a nonlinear unit conversion such as "(50-32)*5/9": Parse splits the text into
    /// numbers, operators (+ - * / ^) and brackets, Infix2Postfix orders them, EvaluatePostfix leaves the value
    /// in Result.
    /// </summary>
    public class SpcExpression
    {
        private List<string> _infix = new List<string>();
        private List<string> _postfix = new List<string>();

        public double Result { get; private set; }

        public void Parse(string strExpression)
        {
            _infix.Clear();
            int i = 0;
            while (i < strExpression.Length)
            {
                char c = strExpression[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                // A sign at the start or after an operator or "(" belongs to the number.
                bool unary = (c == '-' || c == '+') && (_infix.Count == 0 || IsOperator(_infix[_infix.Count - 1]) || _infix[_infix.Count - 1] == "(");
                if (char.IsDigit(c) || c == '.' || unary)
                {
                    // A number runs on over digits, points, commas, an E or e that is not the last
                    // character, and a sign right after that E, so "2.5e-3" and "-4" each stay one
                    // token.
                    int start = i++;
                    while (i < strExpression.Length && (char.IsDigit(strExpression[i]) || strExpression[i] == '.' || strExpression[i] == ',' ||
                           ((strExpression[i] == 'E' || strExpression[i] == 'e') && i + 1 < strExpression.Length) ||
                           ((strExpression[i] == '-' || strExpression[i] == '+') && (strExpression[i - 1] == 'E' || strExpression[i - 1] == 'e'))))
                        i++;
                    // Commas become points, so "1,5" reaches the invariant-culture parse as "1.5".
                    _infix.Add(strExpression.Substring(start, i - start).Replace(',', '.'));
                    continue;
                }
                // Any other character, such as an operator, a bracket or a letter, becomes a
                // one-character token.
                _infix.Add(c.ToString());
                i++;
            }
        }

        private static bool IsOperator(string s)
        {
            return s == "+" || s == "-" || s == "*" || s == "/" || s == "^";
        }

        private static int Precedence(string op)
        {
            return op == "^" ? 3 : (op == "*" || op == "/") ? 2 : 1;
        }

        public void Infix2Postfix()
        {
            _postfix.Clear();
            Stack<string> ops = new Stack<string>();
            foreach (string token in _infix)
            {
                if (token == "(")
                    ops.Push(token);
                else if (token == ")")
                {
                    // Moves operators out until the matching "(", which is then dropped; with no
                    // "(" on the stack the loop just empties it.
                    while (ops.Count > 0 && ops.Peek() != "(")
                        _postfix.Add(ops.Pop());
                    if (ops.Count > 0)
                        ops.Pop();
                }
                else if (IsOperator(token))
                {
                    // Pops while the stacked operator binds tighter, or equally tight unless both
                    // are ^: "8-3-2" gives 8 3 - 2 - (3), left to right, while "2^3^2" gives 2 3 2
                    // ^ ^ (2^9 = 512), right to left.
                    while (ops.Count > 0 && IsOperator(ops.Peek()) &&
                           (Precedence(ops.Peek()) > Precedence(token) || (Precedence(ops.Peek()) == Precedence(token) && token != "^")))
                        _postfix.Add(ops.Pop());
                    ops.Push(token);
                }
                else
                    _postfix.Add(token);
            }
            while (ops.Count > 0)
                _postfix.Add(ops.Pop());
        }

        public void EvaluatePostfix()
        {
            Stack<double> values = new Stack<double>();
            foreach (string token in _postfix)
            {
                if (!IsOperator(token))
                {
                    values.Push(double.Parse(token, NumberStyles.Float, CultureInfo.InvariantCulture));
                    continue;
                }
                // The right operand is on top, so b is popped before a; for "-", "/" and "^" this
                // order decides the result.
                double b = values.Pop();
                double a = values.Pop();
                switch (token)
                {
                    case "+": values.Push(a + b); break;
                    case "-": values.Push(a - b); break;
                    case "*": values.Push(a * b); break;
                    case "/": values.Push(a / b); break;
                    case "^": values.Push(Math.Pow(a, b)); break;
                }
            }
            // Example: "(50-32)*5/9" gives 50 32 - 5 * 9 /, which reduces to 18, then 90, then 10.
            // An empty expression leaves 0.
            Result = values.Count > 0 ? values.Pop() : 0;
        }
    }

    /// <summary>
    /// Constants of the hot-rolled steel shape plug-ins that the pipe-support extension passes on: NoneUnit
    /// ("") leaves a dimension out of a unit ID.
    /// </summary>
    internal static class Structural_MediumSteelHotRolled
    {
        internal static class ShapeConstants
        {
            internal const string NoneUnit = "";
        }
    }
}
