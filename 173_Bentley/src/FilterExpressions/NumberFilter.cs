using System;
using System.Collections.Generic;
using System.Reflection;

namespace Bentley.FilterExpressions
    {
    /// <summary>
    /// Class handling the Numeric Filters
    /// </summary>
    public class NumberFilter
        {
        #region Private members

        /// <summary>
        /// Filter Operator class
        /// </summary>
        class FilterOperators
            {
            /// <summary>
            /// Less than or equal
            /// </summary>
            public const String LESS_EQUAL = "<=";

            /// <summary>
            /// Greater than or equal
            /// </summary>
            public const String GREATER_EQUAL = ">=";

            /// <summary>
            /// Different than
            /// </summary>
            public const String NOT = "!=";

            /// <summary>
            /// Between characters
            /// </summary>
            public const String BETWEEN = "[--*--]";

            /// <summary>
            /// Less than
            /// </summary>
            public const String LESS = "<";

            /// <summary>
            /// Greater than
            /// </summary>
            public const String GREATER = ">";

            /// <summary>
            /// Convert the operator String into a Filter Operator enumeration
            /// </summary>
            /// <param name="filter_operator">Operator String</param>
            /// <returns>Enumeration of the operator</returns>
            public static FilterOperatorsEnum Convert(String filter_operator)
                {
                // Any string that is not one of the operator constants maps to EQUAL.
                if (filter_operator.Equals(BETWEEN))
                    {
                    return FilterOperatorsEnum.BETWEEN;
                    }
                else if (filter_operator.Equals(LESS))
                    {
                    return FilterOperatorsEnum.LESS;
                    }
                else if (filter_operator.Equals(LESS_EQUAL))
                    {
                    return FilterOperatorsEnum.LESS_EQUAL;
                    }
                else if (filter_operator.Equals(GREATER))
                    {
                    return FilterOperatorsEnum.GREATER;
                    }
                else if (filter_operator.Equals(GREATER_EQUAL))
                    {
                    return FilterOperatorsEnum.GREATER_EQUAL;
                    }
                else if (filter_operator.Equals(NOT))
                    {
                    return FilterOperatorsEnum.NOT;
                    }
                else
                    {
                    return FilterOperatorsEnum.EQUAL;
                    }
                }

            /// <summary>
            /// Replaces the between - with a the srbstitute tag
            /// </summary>
            /// <param name="filtervalue">Filter value to be converted</param>
            /// <returns></returns>
            public static string ReplaceBewteen(string filtervalue)
                {
                //remove spaces
                filtervalue = filtervalue.Replace(" ", "");
                string ret = "";

                // A '-' right after a digit becomes the BETWEEN tag, and any other '-' stays a
                // minus sign. Spaces are removed first, so "5 - 10" reads like "5-10". Example:
                // "-5--2" becomes "-5[--*--]-2", the range -5 to -2.
                if (filtervalue.IndexOf('-') > -1)
                    {
                    int valN = 0;
                    for (int i = 0; i < filtervalue.Length; i++)
                        {
                        if (i > 0)
                            {
                            char p = filtervalue[i - 1];
                            if (int.TryParse(p.ToString(), out valN))
                                {
                                if (filtervalue[i].Equals('-'))
                                    {
                                    ret += NumberFilter.FilterOperators.BETWEEN;
                                    continue;
                                    }
                                }
                            }
                        ret += filtervalue[i];
                        }
                    }
                else
                    {
                    ret = filtervalue;
                    }
                return ret;
                }
            }

        /// <summary>
        /// Basic Filter used internally to treat each part of the filter string expression.
        /// </summary>
        class BasicFilter
            {
            /// <summary>
            /// Operator of the filter
            /// </summary>
            public FilterOperatorsEnum Operator;

            /// <summary>
            /// List of values of the filter
            /// </summary>
            public List<Double> FilterValue = new List<Double>();

            /// <summary>
            /// Indicate if the value is valid to the filter.
            /// </summary>
            /// <param name="contender"></param>
            /// <returns></returns>
            public Boolean Pass(Double contender)
                {
                // A part that kept an operator but no parsable number has no values and accepts
                // every number.
                if (FilterValue.Count == 0) return true;

                if (Operator == FilterOperatorsEnum.EQUAL)
                    {
                    return contender.Equals(FilterValue[0]);
                    }
                else if (Operator == FilterOperatorsEnum.BETWEEN)
                    {
                    // A range with one value, as from "5-", accepts every number.
                    if (FilterValue.Count < 2)
                        return true;

                    // Bounds are ordered first and both are inclusive, so "10-5" acts like "5-10".
                    // Values past the second are ignored.
                    return (contender >= Math.Min(FilterValue[0], FilterValue[1]) &&
                            contender <= Math.Max(FilterValue[0], FilterValue[1]));
                    }
                else if (Operator == FilterOperatorsEnum.LESS)
                    {
                    return (contender < FilterValue[0]);
                    }
                else if (Operator == FilterOperatorsEnum.LESS_EQUAL)
                    {
                    return (contender <= FilterValue[0]);
                    }
                else if (Operator == FilterOperatorsEnum.GREATER)
                    {
                    return (contender > FilterValue[0]);
                    }
                else if (Operator == FilterOperatorsEnum.GREATER_EQUAL)
                    {
                    return (contender >= FilterValue[0]);
                    }
                else if (Operator == FilterOperatorsEnum.NOT)
                    {
                    return (!contender.Equals(FilterValue[0]));
                    }

                return false;
                }
            }

        /// <summary>
        /// A list of basic Filters
        /// </summary>
        private List<BasicFilter> m_filters;

        /// <summary>
        /// A function to attempt to translate the user string into a number (eg. 64bit SQL INT64 equivalent to 64 bit integer).
        /// </summary>
        NumericFormatterHandler m_numericFormatterCallback;
        #endregion

        /// <summary>
        /// Public constrtuctor taking the filter string expression.
        /// </summary>
        /// <param name="filterExpression">The filter that should be used. Using , to separate alternatives is allowed.</param>
        /// <param name="callback">function used to translate user string into a number</param>
        public NumberFilter(string filterExpression, NumericFormatterHandler callback)
            {
            // This must be set before the Decode calls below, which read it to choose how values
            // are parsed and whether '-' is rewritten.
            m_numericFormatterCallback = callback;

            if (filterExpression == null)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new System.ArgumentNullException("filterExpression", "Filter can not be null"));
                }

            else
                {
                // Each comma part is an alternative. The split happens before any number is
                // parsed, so "1,5" is always the two values 1 and 5, never a decimal. An empty
                // expression yields no filters, and Pass then rejects every number.
                string[] filtered = filterExpression.Split(',');
                m_filters = new List<BasicFilter>();
                for (int i = 0; i < filtered.Length; i++)
                    {
                    Decode(filtered[i]);
                    }
                }
            }

        /// <summary>
        /// Public constrtuctor taking the filter string expression.
        /// </summary>
        /// <param name="filterExpression">The filter that should be used. Using , to separate alternatives is allowed.</param>
        public NumberFilter(string filterExpression) : this (filterExpression, null)
            {
            }

        /// <summary>
        /// Returns false and leaves 0 when there is no callback or it returns no value, so the
        /// caller falls back to Double.TryParse with the current culture.
        /// </summary>
        bool TryGetFormattedValue (string value, out double newValue)
            {
            newValue = 0.0;
            if (null == m_numericFormatterCallback)
                return false;

            var nval = m_numericFormatterCallback(value);
            if (!nval.HasValue || !nval.HasValue)
                return false;

            newValue = nval.Value;
            return true;
            }
        /// <summary>
        /// Decode the filter string into a set of BasicFilter objects
        /// </summary>
        /// <param name="filterSingle">Single filter string</param>
        /// <returns></returns>
        private BasicFilter Decode(string filterSingle)
            {
            //Get all the filter operator declared in the class FilterOperator.
            System.Reflection.FieldInfo[] campos = (typeof(FilterOperators)).GetFields();
            String[] operadores = new String[campos.Length];
            FilterOperators op = new FilterOperators();
            for (int i = 0; i < operadores.Length; i++)
                {
                operadores[i] = (String)campos[i].GetValue(op);
                }

            BasicFilter resp = new BasicFilter();
            //If we are not using the callback, we need to check that the user has typed the - between separator with
            //no spaces between separator and values.
            //Only do this if we are not getting the callback. Otherwise the values could come with spaces.
            if(null == m_numericFormatterCallback)
                filterSingle = FilterOperators.ReplaceBewteen(filterSingle);

            // Each pass empties filterSingle, so the body runs at most once per part. A blank part
            // adds no filter.
            while (filterSingle.Trim().Length != 0)
                {
                int pos = -1;
                string current_op = string.Empty;

                //try to find the operator in the filter string
                for (int i = 0; i < operadores.Length; i++)
                    {
                    // The first operator in array order that occurs anywhere in the text wins, so
                    // each two-character operator must come before its one-character prefix. If
                    // "<" were tried first, "<=5" would split into "=5", which does not parse,
                    // leaving a LESS filter with no values that accepts everything.
                    pos = filterSingle.IndexOf(operadores[i], StringComparison.OrdinalIgnoreCase);
                    if (pos != -1)
                        {
                        current_op = operadores[i];
                        break;
                        }
                    }

                //if no operator is find, just try to parse the filter string. It's an equals
                if (pos == -1)
                    {
                    double value;
                    // Text with no operator that parses to nothing, such as "abc", adds no filter
                    // at all.
                    if (TryGetFormattedValue(filterSingle, out value) || Double.TryParse(filterSingle, out value))
                        {
                        resp.Operator = FilterOperatorsEnum.EQUAL;
                        resp.FilterValue.Add(value);
                        m_filters.Add(resp);
                        }
                    filterSingle = String.Empty;
                    continue;
                    }

                //if there is an operator, then get the other values from the filter string
                String[] parameters = filterSingle.Split(new string[] { current_op },
                    StringSplitOptions.RemoveEmptyEntries);

                // The operator's position is not checked: "5>" and ">5" both mean greater than 5.
                // "1<2" gives a LESS filter with values 1 and 2, where only the first is compared.
                resp.Operator = FilterOperators.Convert(current_op);
                foreach (String s in parameters)
                    {
                    double value;
                    // Pieces that fail both parsers are skipped. The callback receives the piece
                    // untrimmed.
                    if (TryGetFormattedValue(s, out value) || Double.TryParse(s.Trim(), out value))
                        {
                        resp.FilterValue.Add(value);
                        }
                    }
                filterSingle = String.Empty;
                m_filters.Add(resp);
                }
            return resp;
            }

        /// <summary>
        /// Decode the number respecting the filters.
        /// </summary>
        /// <param name="contender">The contender in need for decoding.</param>
        /// <returns>true if it passed the filter test.</returns>
        public Boolean Pass(Double contender)
            {
            //Operations always go from the first filter to the right one, and there's no operator precedence.
            Boolean resp = false;
            Boolean first = true;

            // Operations run left to right. Non-NOT filters are OR-ed, a failing NOT rejects at
            // once, and a passing NOT keeps the result only if it is first or something earlier
            // passed. So for 20, "!=5,1-10" passes but "1-10,!=5" fails. "!=5" alone passes
            // everything but 5.
            foreach (BasicFilter bf in this.m_filters)
                {
                Boolean current = bf.Pass(contender);
                if (bf.Operator != FilterOperatorsEnum.NOT)
                    {
                    resp = (resp ? true : current);
                    }
                else
                    {
                    if (!current)
                        return false;
                    resp = (!resp && !first ? false : current);
                    }
                first = false;
                }
            return resp;
            }

        /// <summary>
        /// Return the filter collection in the Filter format
        /// </summary>
        public System.Collections.Generic.ICollection<Filter> Filters
            {
            get
                {
                // A new list is built on each read, with values boxed as doubles in parse order.
                List<Filter> ft = new List<Filter>();
                foreach (BasicFilter bf in m_filters)
                    {
                    object[] os = new object[bf.FilterValue.Count];
                    for (int i = 0; i < os.Length; i++)
                        {
                        os[i] = bf.FilterValue[i];
                        }

                    Filter f = new Filter(bf.Operator, os);
                    ft.Add(f);
                    }
                return ft;
                }
            }
        }
    }
