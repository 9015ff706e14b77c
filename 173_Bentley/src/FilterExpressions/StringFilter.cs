namespace Bentley.FilterExpressions
    {
    ///<summary>
    ///Class that represents filter expression functionality in which a user defines a simple expression to filter a string rather than just a simple string with asterisks for wildcards.<para/>
    /// Here are valid operations that should be able to be performed with the filter expressions:<para/>
    /// *Simple filtering based on a contained string test. Example, 'Foo' returns all strings with 'Foo'.Foo,FooBar,BarFoo would all be returned.<para/>
    /// *Filtering by * wildcard. Example, 'Foo*' returns strings with 'Foo' but not 'BarFoo'. Foo,FooBar would be returned but not BarFoo.<para/>
    /// *Filtering by ? wildcard. Example, 'Fo?' returns strings with 'Fo' followed by any single character.Foo,FooBar,Fo2 would be returned.<para/>
    /// *Filtering by '-' operator to specify items that should be excluded. Example, 'Foo-FooBar' returns strings with 'Foo' but not 'FooBar'. Foo would be returned but not FooBar.<para/>
    /// *Prioritization whenever specified. Example, '(Foo-Bar)|(Foo*' returns strings with 'Foo' and no 'Bar' as well as strings starting with 'Foo'. 'Foo', 'FooBar' would be returned, but not 'Bar'.<para/>
    /// </summary>
    public class StringFilter
        {
        /// <summary>
        /// Parsed groups are shared by every StringFilter equal in expression text and regex
        /// options, and entries are never removed. Equal instances hold the same list object, so it
        /// must not be modified after parsing.
        /// </summary>
        private static System.Collections.Generic.Dictionary<StringFilter, System.Collections.Generic.List<ComplexFilter>> m_cachedComplexFilters = new System.Collections.Generic.Dictionary<StringFilter, System.Collections.Generic.List<ComplexFilter>>();
        ///<summary>
        ///Constant string that replaces range expressions while a filter is converted. A user should never type this as a filter.
        ///</summary>
        public const string RangeExpressionPlaceholder = "@@RangeExpPlaceHolder@@";

        /// <summary>
        /// NOP marks a parenthesised group with no operator piece before it. Basic filters only
        /// ever get OR, AND or NOT.
        /// </summary>
        internal enum FilterOperator
            {
            OR,
            AND,
            NOT,
            NOP,
            }

        public static class FilterOperators
            {
            public const char OR = '|';
            public const char AND = '&';
            public const char NOT = '-';
            /// <summary>
            /// Parentheses are absent because SplitAtParentheses removes them before these
            /// characters are scanned.
            /// </summary>
            internal static char[] Operators = { FilterOperators.OR, FilterOperators.AND, FilterOperators.NOT };

            internal static FilterOperator ConvertCharacterToOperator (char filter_operator)
                {
                if (filter_operator.Equals (FilterOperators.OR))
                    return FilterOperator.OR;
                if (filter_operator.Equals (FilterOperators.AND))
                    return FilterOperator.AND;
                if (filter_operator.Equals (FilterOperators.NOT))
                    return FilterOperator.NOT;

                throw Bentley.Exceptions.ThrowingPolicy.Apply (new Bentley.Exceptions.ProgrammerException ("The character '" + filter_operator + "' does not represent a filter operator."));
                }

            /// <summary>
            /// The characters a backslash can escape. After any other character the backslash stays
            /// and is matched literally.
            /// </summary>
            internal static bool IsEscapedCharacter (char character)
                {
                switch (character)
                    {
                    case ' ':   //Escaped blank
                    case '"':   //Escaped doubleQuotes
                    case '&':   //Escaped AND
                    case '(':   //Escaped leftParenthesis
                    case ')':   //Escaped rightParenthesis
                    case '*':   //Escaped any
                    case '-':   //Escaped NOT
                    case '?':   //Escaped anySingle
                    case '[':   //Escaped leftSquareBracket
                    case ']':   //Escaped rightSquareBracket
                    case '|':   //Escaped OR
                        return true;
                    default:
                        return false;
                    }
                }
            }

        private class BasicFilter
            {
            private const char ESCAPED_ANY = '\uFFE9';
            private const char ESCAPED_BLANK = '\uFFEA';
            private const char ESCAPED_DOUBLEQUOTES = '\uFFEB';
            private const char ESCAPED_LEFTSQUAREBRACKET = '\uFFEC';
            private const char ESCAPED_RIGHTSQUAREBRACKET = '\uFFED';
            private const char ESCAPED_ANY_SINGLE = '\uFFEE';
            private const char ESCAPED_LEFTPARENTHESIS = '\uFFF9';
            private const char ESCAPED_RIGHTPARENTHESIS = '\uFFFA';
            private const char ESCAPED_OR = '\uFFFB';
            private const char ESCAPED_AND = '\uFFFD';
            private const char ESCAPED_NOT = '\uFFFE';
            /// <summary>
            /// Same value as ESCAPED_NOT, so a dash inside brackets and a dash escaped with '\-'
            /// both decode to a literal '-'.
            /// </summary>
            public static char s_EscapedDash = '\uFFFE';

            private System.Text.RegularExpressions.RegexOptions m_regexOptions;
            public FilterOperator Operator;
            private System.Text.RegularExpressions.Regex m_regex;
            private System.Collections.Generic.List<NumberFilter> m_rangeExpressions;
            /// <summary>
            /// Shared by all basic filters. It is reached only from the FilterValue setter, which
            /// runs during parsing under the StringFilter cache lock.
            /// </summary>
            private static System.Collections.Generic.Dictionary<BasicFilter, System.Text.RegularExpressions.Regex> s_regexCache = new System.Collections.Generic.Dictionary<BasicFilter, System.Text.RegularExpressions.Regex> ();
            private string m_filterValue;

            internal BasicFilter (System.Text.RegularExpressions.RegexOptions regexOptions)
                {
                m_regexOptions = regexOptions;
                }

            /// <summary>
            /// Must cover every character IsEscapedCharacter accepts. One missing here would be
            /// returned unchanged and still act as syntax.
            /// </summary>
            public static char GetPlaceHolderForEscapedMetaCharacter (char metaCharacter)
                {
                switch (metaCharacter)
                    {
                    case '(':
                        return ESCAPED_LEFTPARENTHESIS;
                    case ')':
                        return ESCAPED_RIGHTPARENTHESIS;
                    case '|':
                        return ESCAPED_OR;
                    case '&':
                        return ESCAPED_AND;
                    case '-':
                        return ESCAPED_NOT;
                    case '?':
                        return ESCAPED_ANY_SINGLE;
                    case '*':
                        return ESCAPED_ANY;
                    case ' ':
                        return ESCAPED_BLANK;
                    case '"':
                        return ESCAPED_DOUBLEQUOTES;
                    case '[':
                        return ESCAPED_LEFTSQUAREBRACKET;
                    case ']':
                        return ESCAPED_RIGHTSQUAREBRACKET;
                    default:
                        return metaCharacter;
                    }
                }

            public static char GetMetaCharacterFromPlaceHolder (char placeHolder)
                {
                switch (placeHolder)
                    {
                    case ESCAPED_LEFTPARENTHESIS:
                        return '(';
                    case ESCAPED_RIGHTPARENTHESIS:
                        return ')';
                    case ESCAPED_OR:
                        return '|';
                    case ESCAPED_AND:
                        return '&';
                    case ESCAPED_NOT:
                        return '-';
                    case ESCAPED_ANY_SINGLE:
                        return '?';
                    case ESCAPED_ANY:
                        return '*';
                    case ESCAPED_BLANK:
                        return ' ';
                    case ESCAPED_DOUBLEQUOTES:
                        return '"';
                    case ESCAPED_LEFTSQUAREBRACKET:
                        return '[';
                    case ESCAPED_RIGHTSQUAREBRACKET:
                        return ']';
                    default:
                        return placeHolder;
                    }
                }

            ///<summary>
            ///Sets the filter value. The regular expression and range expressions are generated when this property is set.
            ///</summary>
            public string FilterValue
                {
                get { return m_filterValue; }
                set
                    {
                    // Assigned before the cache lookup because Equals and GetHashCode read
                    // FilterValue. Operator is part of Equals too, so it must be set before
                    // FilterValue, as Decode does. Range expressions are recomputed on every set;
                    // only the Regex is reused.
                    m_filterValue = value;
                    System.Collections.Generic.List<NumberFilter> rangeExpressions = new System.Collections.Generic.List<NumberFilter> ();
                    string regularExpression = ConvertFilterToRegularExpression (value, out rangeExpressions);
                    m_rangeExpressions = rangeExpressions;
                    if (!s_regexCache.TryGetValue (this, out m_regex))
                        {
                        m_regex = new System.Text.RegularExpressions.Regex (regularExpression, m_regexOptions);
                        s_regexCache.Add (this, m_regex);
                        }
                    }
                }

            public bool Pass (string contender)
                {
                System.Text.RegularExpressions.Match match = m_regex.Match (contender);
                if (match.Success)
                    {
                    if (null != m_rangeExpressions) // check each pair of numbers, if any don't match we fail
                        {
                        System.Text.RegularExpressions.CaptureCollection capturedDigits = match.Groups["digits"].Captures;
                        // Captures and ranges must line up one to one. With no ranges the list is
                        // empty rather than null, so both counts are 0 and the loop is skipped.
                        if (capturedDigits.Count != m_rangeExpressions.Count)
                            return false;
                        for (int i = 0; i < capturedDigits.Count; i++)
                            {
                            NumberFilter currRangeExp = m_rangeExpressions[i];
                            double num;
                            // TryParse uses the current culture, which matches the
                            // DecimalSeparator used when the pattern was built.
                            if (!double.TryParse (match.Groups["digits"].Captures[i].Value, out num))
                                return false;
                            if (!currRangeExp.Pass (num))
                                return false;
                            }
                        }
                    return true;
                    }
                return false;
                }

            public string Replace (string input, string replacement)
                {
                if (Pass(input))
                    return m_regex.Replace (input, replacement);

                return input;
                }

            ///<summary>
            ///Convert the filter to a regular expression.
            ///</summary>
            internal static string ConvertFilterToRegularExpression (string filter)
                {
                System.Collections.Generic.List<NumberFilter> nr = null;
                return ConvertFilterToRegularExpression (filter, out nr);
                }

            internal static string ConvertFilterToRegularExpression (string filter, out System.Collections.Generic.List<NumberFilter> numericRangeExpressions)
                {
                numericRangeExpressions = new System.Collections.Generic.List<NumberFilter> ();

                // An empty filter yields an empty pattern, which matches every string.
                if (string.IsNullOrEmpty (filter))
                    return filter;

                string regularExpression;
                System.Collections.Generic.List<System.Text.RegularExpressions.Match> rawMatches = null;
                // Ranges are pulled out before Regex.Escape, which would otherwise escape the
                // brackets and leave no place to insert the digits group.
                filter = StringFilter.ExtractRangeExpressions (filter, out rawMatches);
                // After range extraction there are three forms. A quoted filter of length 2 or
                // more must match the whole string with the quotes removed ("\"Foo\"" gives
                // "^Foo$"). A leading or trailing '*' anchors both ends ("Foo*" gives "^Foo.*$",
                // so BarFoo fails). Anything else is an unanchored substring search ("Fo?" gives
                // "Fo."). A lone '"' is not treated as quoted.
                if (filter.StartsWith ("\"", System.StringComparison.OrdinalIgnoreCase) && filter.EndsWith ("\"", System.StringComparison.OrdinalIgnoreCase) && filter.Length > 1)
                    regularExpression = "^" + System.Text.RegularExpressions.Regex.Escape (filter.Substring (1, filter.Length - 2)).Replace ("\\*", ".*").Replace ("\\?", ".") + "$";
                else if (filter.StartsWith ("*", System.StringComparison.OrdinalIgnoreCase) || filter.EndsWith ("*", System.StringComparison.OrdinalIgnoreCase))
                    regularExpression = "^" + System.Text.RegularExpressions.Regex.Escape (filter).Replace ("\\*", ".*").Replace ("\\?", ".") + "$";
                else
                    regularExpression = System.Text.RegularExpressions.Regex.Escape (filter).Replace ("\\*", ".*").Replace ("\\?", ".");

                string expressionFragment = string.Empty;

                // Regex.Escape leaves the private placeholder characters untouched, so they reach
                // this loop and are turned back into their metacharacter, escaped as a literal.
                // For example, "a\*b" arrives as 'a', placeholder, 'b' and leaves as "a\*b", which
                // matches a real asterisk. An unescaped '*' has already become ".*".
                for (int i = 0; i < regularExpression.Length; i++)
                    {
                    char metaCharacyer = regularExpression[i];
                    char escapedChar = StringFilter.BasicFilter.GetMetaCharacterFromPlaceHolder (metaCharacyer);
                    if (escapedChar != metaCharacyer)
                        expressionFragment += System.Text.RegularExpressions.Regex.Escape (escapedChar.ToString());
                    else
                        expressionFragment += metaCharacyer;
                    }

                //allow for '*' qualifier to be matched for 'digits' groups
                expressionFragment = expressionFragment.Replace (".*" + RangeExpressionPlaceholder, ".*?" + RangeExpressionPlaceholder);

                int reStart = 0;
                System.Text.StringBuilder sb = new System.Text.StringBuilder ();
                foreach (System.Text.RegularExpressions.Match match in rawMatches)
                    {
                    // Placeholders are paired with rawMatches by position, left to right. This
                    // holds only while Regex.Escape leaves the placeholder text unchanged and the
                    // filter holds no other copy of it.
                    int replacePatternIdx = expressionFragment.IndexOf (RangeExpressionPlaceholder, reStart, System.StringComparison.OrdinalIgnoreCase);
                    int length = replacePatternIdx - reStart;
                    if (length > 0)
                        sb.Append (expressionFragment.Substring (reStart, length));
                    // Bracket text without a digit is inserted raw, so it acts as a regex
                    // character class: "[a-c]" matches one of a, b or c. Bracket text with a digit
                    // becomes a digits group whose value Pass later checks against the
                    // NumberFilter.
                    if (System.Text.RegularExpressions.Regex.IsMatch(match.Value, ".*?\\d+.*?"))
                        {
                        // Every numeric range shares the group name "digits". Its Captures then
                        // hold one value per range in pattern order, which Pass pairs with
                        // m_rangeExpressions by index.
                        sb.Append ("(?<digits>(\\d+(\\" + StringFilter.DecimalSeparator + "\\d+)?))");
                        if (null == numericRangeExpressions)
                            numericRangeExpressions = new System.Collections.Generic.List<NumberFilter> (rawMatches.Count);
                        // Brackets are stripped and escaped dashes restored, so "[15-50]" gives
                        // the NumberFilter text "15-50".
                        NumberFilter rangeExp = new NumberFilter (match.Value.Replace (s_EscapedDash, '-').Trim ('[', ']'));
                        numericRangeExpressions.Add (rangeExp);
                        }
                    else
                        sb.Append (match.Value.Replace (s_EscapedDash, '-'));
                    reStart = replacePatternIdx + RangeExpressionPlaceholder.Length;                    
                    }
                if (rawMatches.Count > 0)
                    {
                    if (reStart < expressionFragment.Length)
                        sb.Append (expressionFragment.Substring (reStart));
                    return sb.ToString();
                    }
                return expressionFragment;
                }

            protected bool Equals (StringFilter.BasicFilter basicFilter)
                {
                if (null == basicFilter)
                    return false;

                // Operator takes part in equality but not in the hash, which is allowed because
                // equal filters still hash alike.
                return Equals (m_regexOptions, basicFilter.m_regexOptions) && Equals (FilterValue, basicFilter.FilterValue) && Operator.Equals (basicFilter.Operator);
                }

            public override bool Equals (object obj)
                {
                if (ReferenceEquals (this, obj))
                    return true;

                return Equals (obj as StringFilter.BasicFilter);
                }

            public override int GetHashCode ()
                {
                return m_regexOptions.GetHashCode () + 29 * FilterValue.GetHashCode ();
                }
            }

        private class BasicFilters
            {
            public System.Collections.Generic.List<BasicFilter> Filters = new System.Collections.Generic.List<BasicFilter>();

            /// <summary>
            /// Operators fold strictly left to right with no precedence, so "Foo&amp;Bar|Baz" is
            /// (Foo &amp;&amp; Bar) || Baz. The result starts true, so a leading AND or NOT works
            /// alone: "-Bar" passes everything without Bar. A leading OR resets the result to
            /// false. An empty list passes everything.
            /// </summary>
            public bool Pass (string contender)
                {
                bool result = true;
                for (int i = 0; i < this.Filters.Count; i++)
                    {
                    StringFilter.BasicFilter filter = this.Filters[i];
                    if (filter.Operator == StringFilter.FilterOperator.OR)
                        {
                        if (0 == i) //first OR sets initial state to false;everything follows as a AND unless it is (A | B) | C in which case the fisrt would make
                                      //the test pass no matter what because its value is true.
                            result = false;
                        result = result || filter.Pass (contender);
                        }
                    else if (filter.Operator == StringFilter.FilterOperator.AND)
                        {
                        result = result && filter.Pass (contender);
                        }
                    else if (filter.Operator == StringFilter.FilterOperator.NOT)
                        {
                        result = result && !filter.Pass (contender);
                        }
                    }
                return result;
                }

            public bool CanReplace ()
                {
                if (null != Filters && Filters.Count > 1)
                    return false;

                return true;
                }

            public string Replace (string input, string replacement)
                {
                if (!CanReplace ())
                    return input;

                if (this.Filters.Count == 1 && this.Filters[0].Pass (input))
                    return this.Filters[0].Replace (input, replacement);

                return input;
                }
            }

        private class ComplexFilter
            {
            private System.Text.RegularExpressions.RegexOptions m_regexOptions;
            public FilterOperator MainOperator;
            private BasicFilters m_basicFilters;// consists of 1 or more filters

            public ComplexFilter (System.Text.RegularExpressions.RegexOptions regexOptions)
                {
                m_regexOptions = regexOptions;
                }

            public bool CanReplace ()
                {
                if (null == m_basicFilters)
                    return true;

                return m_basicFilters.CanReplace ();
                }

            public string Replace (string input, string replacement)
                {
                if (null == m_basicFilters)
                    return input;

                return m_basicFilters.Replace (input, replacement);
                }

            public void Decode (string filterExpression)
                {
                m_basicFilters = new BasicFilters ();

                // Dashes inside brackets are swapped for a placeholder first, so the '-' in
                // "[15-50]" is not split off as a NOT operator below.
                filterExpression = EscapeDashesInsideOfRangeExpressions (filterExpression);
                while (filterExpression.Trim ().Length != 0)
                    {
                    int operatorLocation = filterExpression.IndexOfAny (FilterOperators.Operators);
                    // IndexOfAny gives -1 when there is no operator and a positive index when text
                    // comes first. Both get an implicit leading '|', so "Foo-Bar" is read as
                    // "|Foo-Bar".
                    if (0 != operatorLocation)
                        {
                        filterExpression = FilterOperators.OR + filterExpression; //at least one filter can be expressed without operators.
                        operatorLocation = 0; //move to start of the prepended '|' operator.
                        }
                    BasicFilter filter = new BasicFilter (m_regexOptions);
                    filter.Operator = FilterOperators.ConvertCharacterToOperator (filterExpression[operatorLocation]);
                    filterExpression = filterExpression.Substring (1);//remove the operator.
                    int nextOperatorLocation = filterExpression.IndexOfAny (FilterOperators.Operators);
                    if (nextOperatorLocation < 0)
                        nextOperatorLocation = filterExpression.Length;
                    // A trailing operator, as in "Foo|", leaves an empty value here, and its empty
                    // regex matches every string.
                    filter.FilterValue = filterExpression.Substring (0, nextOperatorLocation).Trim ();
                    filterExpression = filterExpression.Substring (nextOperatorLocation);
                    m_basicFilters.Filters.Add (filter);
                    }
                }

            private static string EscapeDashesInsideOfRangeExpressions (string filterExpression)
                {
                int openSquareBracketIndex = filterExpression.IndexOf ('[');
                if (openSquareBracketIndex > -1)
                    {
                    int closingSquareBracketIndex = filterExpression.IndexOf (']');
                    // A '[' with no ']' anywhere is rejected here. A later '[' whose ']' is
                    // missing is rejected by the check in the loop.
                    if (closingSquareBracketIndex < 0)
                        throw Bentley.Exceptions.ThrowingPolicy.Apply (new Bentley.Exceptions.UserFriendlyException (string.Format (System.Globalization.CultureInfo.CurrentCulture, LocalizableStrings.InvalidExpression_NoRange, filterExpression)));
                    while (closingSquareBracketIndex > 0)
                        {
                        for (int i = openSquareBracketIndex + 1; i < closingSquareBracketIndex; i++)
                            {
                            // Each replacement swaps one character for one, so the bracket indices
                            // found earlier stay valid.
                            if ('-' == filterExpression[i])
                                filterExpression = filterExpression.Substring (0, i) + StringFilter.BasicFilter.s_EscapedDash + filterExpression.Substring (i + 1);
                            }
                        // Stops when the closing bracket is the last character, since no further
                        // range can follow.
                        if (closingSquareBracketIndex >= filterExpression.Length-1)
                            break;
                        openSquareBracketIndex = filterExpression.IndexOf('[', closingSquareBracketIndex);
                        closingSquareBracketIndex = filterExpression.IndexOf(']', closingSquareBracketIndex + 1);
                        if (closingSquareBracketIndex < openSquareBracketIndex)
                            throw Bentley.Exceptions.ThrowingPolicy.Apply (new Bentley.Exceptions.UserFriendlyException (string.Format (System.Globalization.CultureInfo.CurrentCulture, LocalizableStrings.InvalidExpression_BracketsNotClosed, filterExpression)));
                        }
                    }
                return filterExpression;
                }


            #region Evaluating filter expression against hashSet values
            public bool Pass (string contender)
                {
                return m_basicFilters.Pass (contender);
                }
            #endregion

            #region Specific methods to make logic maintenance easier since it is encapsulated.

            public FilterOperator PseudoOperator //only true for NOP filters.
                {
                get
                    {
                    // A group with no basic filters, such as a blank group, counts as OR.
                    return (this.m_basicFilters.Filters.Count > 0) ? this.m_basicFilters.Filters[0].Operator : FilterOperator.OR; //because when it is a basic filter type it does
                    //not have a defined operator, but it relegates it OR operation instead of NOP when it is in this context. Since this context is just a GROUP
                    //of filters around which the '(' and ')' parenthesees are set.
                    }
                }
            #endregion
            }

        /// <summary>
        /// Read when a pattern is built, so a cached Regex keeps the separator of the culture
        /// current at that time.
        /// </summary>
        private static string DecimalSeparator
            {
            get
                {
                return System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                }
            }

        System.Collections.Generic.List<ComplexFilter> m_complexFilters;
        System.Text.RegularExpressions.RegexOptions m_regexOptions;

        ///<summary>
        ///The options that were used to construct this object.
        ///</summary>
        public System.Text.RegularExpressions.RegexOptions RegexOptions
            {
            get { return m_regexOptions; }
            }
        private string m_filterExpression;

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="stringFilter">The stringFilter to compare with the current object. </param>
        /// <filterpriority>2</filterpriority>
        protected bool Equals (StringFilter stringFilter)
            {
            if (null == stringFilter)
                return false;

            return Equals (m_regexOptions, stringFilter.m_regexOptions) && Equals (m_filterExpression, stringFilter.m_filterExpression);
            }

        ///<summary>
        ///Testing if a string passes this filter.
        ///</summary>
        ///<param name="contender">The string to test.</param>
        public bool Pass (string contender)
            {
            if (null == contender)
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new System.ArgumentNullException ("contender", "String to check cannot be null"));
            // This is the same left-to-right fold as BasicFilters.Pass, one level up. For
            // "(Foo-Bar)|(Foo*", the NOP group has pseudo operator OR, giving false || (Foo &&
            // !Bar). The OR group then adds || ^Foo.*$. FooBar passes through the second group;
            // Bar passes neither.
            bool result = true;
            for (int i = 0; i < this.m_complexFilters.Count; i++)
                {
                ComplexFilter filter = this.m_complexFilters[i];
                if (filter.MainOperator == FilterOperator.OR)
                    {
                    if (0 == i) //first OR sets initial state to false;everything follows as a AND unless it is (A | B) | C in which case the fisrt would make
                                  //the test pass no matter what because its value is true.
                        result = false;
                    result = result || filter.Pass (contender);
                    }
                else if (filter.MainOperator == FilterOperator.AND)
                    {
                    result = result && filter.Pass (contender);
                    }
                else if (FilterOperator.NOP == filter.MainOperator)
                    {
                    bool orRes = filter.Pass (contender);
                    FilterOperator filterOperator = filter.PseudoOperator;
                    if (filterOperator == FilterOperator.OR)
                        {
                        if (0 == i) //first OR sets initial state to false;everything follows as a AND unless it is (A | B) | C in which case the fisrt would make
                                       //the test pass no matter what because its value is true.
                            result = false;
                        result = result || orRes;
                        }
                    else if (filterOperator == FilterOperator.AND)
                        {
                        result = result && orRes;
                        }
                    else if (filterOperator == FilterOperator.NOT)
                        {
                        result = result && orRes;
                        }
                    }
                else if (filter.MainOperator == FilterOperator.NOT)
                    {
                    result = result && !filter.Pass (contender);
                    }
                }
            return result;
            }

        void ConstructComplexFilters (string filterExpression)
            {
            string handledEscapedCharacters = HandleEscapedCharacters (filterExpression);
            System.Collections.Generic.List<string> splittedStrings = SplitAtParentheses (handledEscapedCharacters);
            m_complexFilters = new System.Collections.Generic.List<ComplexFilter>();
            for (int i = 0; i < splittedStrings.Count; i++)
                {
                string currSplittString = splittedStrings[i];
                FilterOperator currOperator;
                // A lone operator piece comes from the text between two groups and becomes the
                // MainOperator of the following group. A group with no such piece before it is
                // NOP.
                if (currSplittString.Length == 1 && (currSplittString[0] == FilterOperators.AND || currSplittString[0] == FilterOperators.OR || currSplittString[0] == FilterOperators.NOT))
                    {
                    currOperator = FilterOperators.ConvertCharacterToOperator (currSplittString[0]); // we have (...)|(...)
                    i++; // go to next group, skip the parenthese
                    // An operator piece with no group after it is rejected.
                    if (i >= splittedStrings.Count)
                        throw Bentley.Exceptions.ThrowingPolicy.Apply (new Bentley.Exceptions.UserFriendlyException (string.Format (System.Globalization.CultureInfo.CurrentCulture, LocalizableStrings.InvalidExpression_BracketsNotClosed, filterExpression)));
                    }
                else
                    {
                    currOperator = FilterOperator.NOP;
                    }
                string unparsedComplexFilter = splittedStrings[i];
                try
                    {
                    ComplexFilter parsedComplexFilter = new ComplexFilter (m_regexOptions);
                    parsedComplexFilter.MainOperator = currOperator;
                    parsedComplexFilter.Decode (unparsedComplexFilter);
                    m_complexFilters.Add (parsedComplexFilter);
                    }
                catch (System.Exception e)
                    {
                    // Wraps any parse failure, including the bracket errors raised in Decode, with
                    // the text of the group that failed.
                    throw Bentley.Exceptions.ThrowingPolicy.Apply (new Bentley.Exceptions.UserFriendlyException (string.Format (System.Globalization.CultureInfo.CurrentCulture, LocalizableStrings.InvalidExpression, unparsedComplexFilter, e)));
                    }
                }
            }

        ///<summary>
        ///The constructor. The filter expression syntax is as follows:
        ///<para />
        ///Default matching is to find all strings with the 'Foo' substring.
        ///<para />
        ///Using '&' operator is used to specify logical AND. Example, 'Foo&Bar' returns all strings with both 'Foo' and 'Bar'. FooBar, BarFoo would be returned but not Foo.
        ///<para />
        ///Using '|' operator is used to specify logical OR. Example, '|Foo|Bar' returns both strings with 'Foo' as well 'Bar'.
        ///<para />
        ///Using '-' operator is used to specify logical NOT to exclude results. Example, 'Foo-FooBar' returns strings with 'Foo' but not 'FooBar'. Foo would be returned but not FooBar.
        ///<para />
        ///Using '*' as a prefix or suffix is used to specify filtering by wildcard substring.
        /// Example, '*Foo' returns strings ending with 'Foo'. Foo, BarFoo would be returned but not FooBar.
        ///<para /> The asterisks can also be placed on both the beginning and end of the filter to specify a pure substring hit.
        /// Example, '*Foo*' returns strings with substring 'Foo'. Foo, FooBar, BarFoo, BarFooBar would all be returned.
        ///<para /> An interior asterisk can be placed anywhere in the filter where it will denote 'some number' of any characters all lined up together.
        /// Example, 'Foo*Bar' returns strings with substring 'Foo', any length of intervening characters and substring 'Bar'. FooFooBar and even 'FooBar' would all be returned.
        ///<para /> '[' and ']' brackets used around a numeric sequence to denote number ranges, 
        /// Example, 'Foo[15-50]' returns strings with 'Foo' followed by a number in the range 15 to 50.
        ///<para />
        ///Using '( )' parentheses is used to do specific group filtering and prioritization. Example, '(Foo-Bar)|(Foo*' returns strings with 'Foo' and no 'Bar' as well as strings starting with 'Foo'. 'Foo', 'FooBar' would be returned, but not 'Bar'. 
        ///</summary>
        ///<param name="filterExpression">String that consists of the filter expression.</param>
        public StringFilter (string filterExpression) : this (filterExpression, System.Text.RegularExpressions.RegexOptions.IgnoreCase)
            {
            }

        public StringFilter (string filterExpression, System.Text.RegularExpressions.RegexOptions regexOptions)
            {
            if (filterExpression == null)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new System.ArgumentNullException("filterExpression"));

            m_filterExpression = filterExpression;
            m_regexOptions = regexOptions;
            // The expression and options must be assigned before this lookup, because Equals and
            // GetHashCode read them. A hit here skips parsing.
            lock (m_cachedComplexFilters)
                {
                if (m_cachedComplexFilters.TryGetValue(this, out m_complexFilters))
                    return;
                }

            //Use this lock object to prevent execution of multiple threads over this small code block.
            bool lockTaken = false;
            System.Collections.Generic.Dictionary<StringFilter, System.Collections.Generic.List<ComplexFilter>> sync = m_cachedComplexFilters;
            try
                {
                // lockTaken ensures Exit runs only if Enter actually acquired the monitor.
                System.Threading.Monitor.Enter(sync, ref lockTaken);
                // The lookup is repeated under the lock so that two threads do not both parse and
                // Add the same key, which would throw.
                if (m_cachedComplexFilters.TryGetValue(this, out m_complexFilters)) //re-test 
                    return;

                try
                    {
                    ConstructComplexFilters(filterExpression);
                    }
                catch (System.Exception e)
                    {
                    Bentley.Exceptions.HandlingPolicy.Apply(e);
                    // throw; keeps the original stack trace. Nothing is added to the cache, so a
                    // later construction with the same text parses again.
                    throw;
                    }
                m_cachedComplexFilters.Add(this, m_complexFilters);
                }
            finally
                {
                if (lockTaken)
                    System.Threading.Monitor.Exit(sync);
                }
            }

        /// <summary>
        /// Replacing needs at most one group holding at most one basic filter, since a single regex
        /// does the rewrite.
        /// </summary>
        public bool CanReplace ()
            {
            if (null != m_complexFilters && m_complexFilters.Count > 1)
                return false;

            if (0 == m_complexFilters.Count)
                return true;

            return m_complexFilters[0].CanReplace ();
            }

        public string Replace (string input, string replacement)
            {
            if (null == input)
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new System.ArgumentNullException ("input"));

            if (null == replacement)
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new System.ArgumentNullException ("replacement"));

            // The whole filter must pass first. The single regex then rewrites every match in
            // input, and replacement follows .NET substitution syntax such as $1 or ${digits}.
            if (CanReplace () && Pass (input) && m_complexFilters.Count > 0)
                return m_complexFilters[0].Replace (input, replacement);

            return input;
            }

        /// <summary>
        /// Runs before splitting, so escaped parentheses and operators are no longer seen as
        /// syntax. For example, "a\|b" becomes 'a', placeholder, 'b' and forms a single filter. A
        /// trailing '\', or one before an unlisted character, is kept and later matched literally.
        /// </summary>
        private static string HandleEscapedCharacters (string originalFilterExpression)
            {
            string handledFilterExpression = string.Empty;
            if (originalFilterExpression.Length < 1)
                return originalFilterExpression;

            for (int i = 0; i < originalFilterExpression.Length; i++)
                {
                if (originalFilterExpression[i].Equals ('\\'))
                    {
                    if (i == originalFilterExpression.Length - 1)
                        handledFilterExpression += originalFilterExpression[i];
                    else if (StringFilter.FilterOperators.IsEscapedCharacter (originalFilterExpression[i + 1]))
                        {
                        handledFilterExpression += BasicFilter.GetPlaceHolderForEscapedMetaCharacter (originalFilterExpression[i + 1]);
                        i++;
                        }
                    else
                        handledFilterExpression += originalFilterExpression[i];
                    }
                else
                    handledFilterExpression += originalFilterExpression[i];
                }

            return handledFilterExpression;
            }

        ///<summary>
        ///Method used by the filtering algorithm.
        ///</summary>
        ///<param name="filterExpression">The filter string to extract ranges from</param>
        ///<param name="rangeExpressions">Numeric filter match collection from which range expressions that were present in the filter can be derived from</param>
        ///<returns>A translated filter expression that has the ranges replaced by a pre-defined constant RangeExpressionPlaceHolder string</returns>
        public static string ExtractRangeExpressions (string filterExpression, out System.Collections.Generic.List<System.Text.RegularExpressions.Match> rangeExpressions)
            {
            // The lazy "\[.*?\]" pairs each '[' with the nearest following ']'. Matches come back
            // in text order, which ConvertFilterToRegularExpression relies on. The out list is
            // empty, not null, when there is no bracket.
            int openSquareBracket = filterExpression.IndexOfAny (new char[] { '[', ']' });
            if (openSquareBracket > -1)
            {
                System.Text.RegularExpressions.Regex RangeExpressionRegex = new System.Text.RegularExpressions.Regex ("(\\[.*?\\])");
                System.Text.RegularExpressions.MatchCollection matchedExpressions;
                matchedExpressions = RangeExpressionRegex.Matches (filterExpression);

                rangeExpressions = new System.Collections.Generic.List<System.Text.RegularExpressions.Match>();
                foreach (System.Text.RegularExpressions.Match m in matchedExpressions)
                    rangeExpressions.Add (m);
                filterExpression = RangeExpressionRegex.Replace (filterExpression, RangeExpressionPlaceholder);
                }
            else
                {
                rangeExpressions = new System.Collections.Generic.List<System.Text.RegularExpressions.Match> ();
                }

            return filterExpression;
            }

        /// <summary>
        /// Splits at ')' and then at the first '(' of each piece; text before that '(' becomes its
        /// own entry. For example, "(Foo-Bar)|(Foo*" gives "Foo-Bar", "|", "Foo*". Any further '('
        /// inside a group is dropped, so groups do not nest.
        /// </summary>
        private static System.Collections.Generic.List<string> SplitAtParentheses (string filterExpression)
            {
            string[] splittedString = filterExpression.Split (')');
            var returnedList = new System.Collections.Generic.List<string> ();
            for (int i = 0; i < splittedString.Length; i++)
                {
                if (0 == splittedString[i].Length)
                    continue;

                int sindex = splittedString[i].IndexOf ('(');
                string j = string.Empty;
                string k;
                if (sindex < 0)
                    k = splittedString[i];
                else
                    {
                    k = splittedString[i].Substring (0, sindex);
                    j = splittedString[i].Substring (sindex + 1).Replace ("(", string.Empty);
                    }
                if (k.Length > 0)
                    returnedList.Add (k.Trim());
                if (j.Length > 0)
                    returnedList.Add (j.Trim());
                }

            return returnedList;
            }


        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        /// <filterpriority>2</filterpriority>
        public override bool Equals (object obj)
            {
            if (ReferenceEquals (this, obj))
                return true;

            return Equals (obj as StringFilter);
            }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode ()
            {
            return m_regexOptions.GetHashCode () + 29 * m_filterExpression.GetHashCode ();
            }

        /// <summary>
        /// Quickly validates whether the filter string contains range expressions, if input is null this will return false.
        /// </summary>
        /// <param name="filterExpression">The string to test against</param>
        /// <returns>True if the string has range expressions</returns>
        public static bool ContainsNumericRangeExpressions (string filterExpression)
            {
            if (string.IsNullOrEmpty (filterExpression))
                return false;

            int openSquareBracket = filterExpression.IndexOfAny (new char[] { '[', ']' });
            if (openSquareBracket > -1)
                {
                System.Text.RegularExpressions.Regex rangeExpRegex = new System.Text.RegularExpressions.Regex ("(\\[([0-9]+-[0-9]+)?\\])");
                return rangeExpRegex.IsMatch (filterExpression);
                }
            return false;
            }

        /// <summary>
        /// Converts any simple filter or regular expression into an Regular expression that can be used in a StringFilter.
        /// </summary>
        /// <param name="filter">Anything that is a valid filterExpression such as ?oy or oy.</param>
        /// <returns>The filter converted to a regular expression or return the input parameter (if it was not recognized)</returns>
        public static string GetRegularExpressionForFilter (string filter)
            {
            return StringFilter.BasicFilter.ConvertFilterToRegularExpression (filter);
            }
        }
    }
