using System;
using System.Collections.Generic;
using System.Globalization;

namespace Bentley.FilterExpressions
    {
    /// <summary>
    /// A filter over dates and times, written like the number filter: comma-separated
    /// alternatives, each an optional operator (&lt;=, &gt;=, !=, &lt;, &gt;) and a date, or a range
    /// "date1 - date2" (a dash with spaces around it). Derived filters may read dates their own way.
    /// </summary>
    public class TimeFilter
        {
        private static readonly string[] s_operators = { "<=", ">=", "!=", "<", ">" };
        private const string RANGE = " - ";

        private readonly List<Filter> m_filters = new List<Filter>();

        public TimeFilter (string filterExpression) : this(filterExpression, true)
            {
            }

        /// <summary>With decode false the derived class sets itself up first and then calls Decode.</summary>
        public TimeFilter (string filterExpression, bool decode)
            {
            if (filterExpression == null)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("filterExpression", "Filter can not be null"));
            if (decode)
                Decode(filterExpression);
            }

        protected void Decode (string filterExpression)
            {
            m_filters.Clear();
            foreach (string part in filterExpression.Split(','))
                {
                string text = part.Trim();
                if (text.Length == 0)
                    continue;

                FilterOperatorsEnum op = FilterOperatorsEnum.EQUAL;
                int range = text.IndexOf(RANGE, StringComparison.Ordinal);
                string[] values;
                if (range > 0)
                    {
                    op = FilterOperatorsEnum.BETWEEN;
                    values = new string[] { text.Substring(0, range), text.Substring(range + RANGE.Length) };
                    }
                else
                    {
                    foreach (string candidate in s_operators)
                        {
                        if (text.StartsWith(candidate, StringComparison.Ordinal))
                            {
                            op = Convert(candidate);
                            text = text.Substring(candidate.Length);
                            break;
                            }
                        }
                    values = new string[] { text };
                    }

                List<object> dates = new List<object>();
                foreach (string value in values)
                    {
                    DateTime date;
                    if (ConvertFilterToDateTime(value.Trim(), out date))
                        dates.Add(date);
                    }
                // A part whose dates do not all parse adds no filter.
                if (dates.Count == values.Length)
                    m_filters.Add(new Filter(op, dates.ToArray()));
                }
            }

        private static FilterOperatorsEnum Convert (string op)
            {
            switch (op)
                {
                case "<=": return FilterOperatorsEnum.LESS_EQUAL;
                case ">=": return FilterOperatorsEnum.GREATER_EQUAL;
                case "!=": return FilterOperatorsEnum.NOT;
                case "<": return FilterOperatorsEnum.LESS;
                default: return FilterOperatorsEnum.GREATER;
                }
            }

        /// <summary>Reads one date of the expression in the current culture.</summary>
        protected virtual bool ConvertFilterToDateTime (string filterValue, out DateTime dateTime)
            {
            return DateTime.TryParse(filterValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out dateTime);
            }

        /// <summary>
        /// True when the date passes: the alternatives are OR-ed, and a failing NOT rejects. An
        /// expression with no readable part passes nothing.
        /// </summary>
        public bool Pass (DateTime contender)
            {
            bool result = false;
            foreach (Filter f in m_filters)
                {
                DateTime first = (DateTime)f.FilterValues[0];
                bool current;
                switch (f.FilterOperator)
                    {
                    case FilterOperatorsEnum.BETWEEN:
                        DateTime second = (DateTime)f.FilterValues[1];
                        current = contender >= (first < second ? first : second) && contender <= (first < second ? second : first);
                        break;
                    case FilterOperatorsEnum.LESS: current = contender < first; break;
                    case FilterOperatorsEnum.LESS_EQUAL: current = contender <= first; break;
                    case FilterOperatorsEnum.GREATER: current = contender > first; break;
                    case FilterOperatorsEnum.GREATER_EQUAL: current = contender >= first; break;
                    case FilterOperatorsEnum.NOT:
                        if (contender == first)
                            return false;
                        current = true;
                        break;
                    default: current = contender == first; break;
                    }
                result = result || current;
                }
            return result;
            }

        /// <summary>The parsed parts, each an operator and its dates.</summary>
        public ICollection<Filter> Filters
            {
            get { return new List<Filter>(m_filters); }
            }
        }
    }
