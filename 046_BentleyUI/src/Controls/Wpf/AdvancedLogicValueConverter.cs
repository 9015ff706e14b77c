/*
 * Evaluates a list of boolean binding values against a logic string given as the converter
 * parameter, such as "and(or)". Convert checks the inputs, TokenizeLogicOrderString splits the
 * string into operator and parenthesis tokens, and EvaluateUntilEndGroup consumes both queues
 * together, taking one value per operand and recursing at each "(". Operators apply strictly left
 * to right with no precedence, so "andor" over true, false, true gives (true and false) or true =
 * true.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Bentley.UI.Controls.Wpf
    {
    /// <summary>
    /// An IMultiValueConverter which takes in a list of value-parameter pairs, and which performs logic
    /// operations between the two values in each pair, with the specified operation.
    /// </summary>
    public sealed class AdvancedLogicValueConverter : IMultiValueConverter
        {
        /// <summary>
        /// A string to represent the 'and' operation
        /// </summary>
        public const string LOGIC_STRING_And = "and";
        /// <summary>
        /// A string to represent the 'or' operation
        /// </summary>
        public const string LOGIC_STRING_Or = "or";
        /// <summary>
        /// A string to represent the beginning of a 'group'
        /// </summary>
        public const string LOGIC_STRING_BeginGroup = "(";
        /// <summary>
        /// A string to represent the end of a 'group'
        /// </summary>
        public const string LOGIC_STRING_EndGroup = ")";

        private static bool AreStringsEqualInRange (string lhs, int lhsStart, string rhs)
            {
            // The bounds check comes first so the loop never indexes past the end of lhs; a token
            // that would run past the input simply does not match.
            if (lhsStart + rhs.Length > lhs.Length)
                return false;
            for (int i = 0; i < rhs.Length; i++)
                {
                // Characters are compared exactly and case-sensitively, so "AND" or "Or" do not
                // match.
                if (lhs[i + lhsStart] != rhs[i])
                    return false;
                }
            return true;
            }

        private static Queue<string> TokenizeLogicOrderString (string logicOrder)
            {
            Queue<string> tokens = new Queue<string>();
            // Tokens must be packed with no separators: at the first character that starts no
            // known token, such as a space, scanning stops and only the tokens read so far are
            // returned.
            for (int i = 0; i < logicOrder.Length;)
                {
                if (AreStringsEqualInRange(logicOrder, i, LOGIC_STRING_BeginGroup))
                    {
                    tokens.Enqueue(LOGIC_STRING_BeginGroup);
                    i += LOGIC_STRING_BeginGroup.Length;
                    }
                else if (AreStringsEqualInRange(logicOrder, i, LOGIC_STRING_EndGroup))
                    {
                    tokens.Enqueue(LOGIC_STRING_EndGroup);
                    i += LOGIC_STRING_EndGroup.Length;
                    }
                else if (AreStringsEqualInRange(logicOrder, i, LOGIC_STRING_And))
                    {
                    tokens.Enqueue(LOGIC_STRING_And);
                    i += LOGIC_STRING_And.Length;
                    }
                else if (AreStringsEqualInRange(logicOrder, i, LOGIC_STRING_Or))
                    {
                    tokens.Enqueue(LOGIC_STRING_Or);
                    i += LOGIC_STRING_Or.Length;
                    }
                else
                    break; // Token error
                }
            return tokens;
            }

        private static bool EvaluateUntilEndGroup (Queue<bool> values, Queue<string> operations)
            {
            // Running out of operations here, for example after a trailing "(", makes this group
            // evaluate to false.
            if (operations.Count == 0)
                return false;
            bool result;
            // The first operand is either a nested group, whose opening token is consumed here, or
            // the next value.
            if ("(" == operations.Peek())
                {
                operations.Dequeue();
                result = EvaluateUntilEndGroup(values, operations);
                }
            else
                {
                // Running out of values returns false for the whole group at once, discarding any
                // partial result.
                if (values.Count == 0)
                    return false;
                result = values.Dequeue();
                }
            string operation;
            // A ")" ends this group and is consumed so the caller resumes after it; at top level a
            // stray ")" ends evaluation, and later tokens and unused values are ignored.
            while (operations.Count > 0 && ")" != (operation = operations.Dequeue()))
                {
                bool value;
                // For "and(or)" over true, false, true: the outer group takes true, reads "and",
                // sees "(" and recurses; the inner group computes false or true = true and
                // consumes ")", so the result is true and true = true.
                if (operations.Count > 0 && "(" == operations.Peek())
                    {
                    operations.Dequeue();
                    value = EvaluateUntilEndGroup(values, operations);
                    }
                else
                    {
                    if (values.Count == 0)
                        return false;
                    value = values.Dequeue();
                    }
                switch (operation)
                    {
                    case LOGIC_STRING_And:
                        result = result && value;
                        break;
                    case LOGIC_STRING_Or:
                        result = result || value;
                        break;
                    // An operator token other than "and" or "or" leaves result unchanged, although
                    // its operand has already been consumed.
                    default:
                        continue;
                    }
                }
            return result;
            }

        /// <inheritdoc/>
        public object Convert (object[] values, System.Type targetType, object parameter, CultureInfo culture)
            {
            if (0 == values.Length)
                {
                return false;
                }

            string logicOrderString = parameter as string;
            if (string.IsNullOrEmpty(logicOrderString))
                {
                return false;
                }

            Queue<string> tokens = TokenizeLogicOrderString(logicOrderString);
            // A token is needed even for a single value; with none the result is false.
            if (0 == tokens.Count)
                {
                return false;
                }

            Queue<bool> stuff = new Queue<bool>();
            for (int i = 0; i < values.Length; i++)
                {
                // Any input that is not a bool, including null, makes the whole result false
                // instead of being skipped.
                if (!(values[i] is bool))
                    {
                    return false;
                    }
                stuff.Enqueue((bool) values[i]);
                }
            return EvaluateUntilEndGroup(stuff, tokens);
            }

        /// <inheritdoc/>
        public object[] ConvertBack (object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
            {
            throw new System.NotImplementedException();
            }
        }
    }
