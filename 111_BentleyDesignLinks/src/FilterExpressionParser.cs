/*  This files contains the implementation of a filter expression parser. Regular expressions are used.
    Expressions have this general format:

        Expr = Type [:SubType] (\( Arg (, Arg)* \))*
        Arg = ArgType [:ArgValue | :"ArgValue"]

    Type, SubType, ArgType and ArgValue are alpha-numeric but must start with an alpha character.
    Arguments are optional and argument values can be quoted if they dont conform to the above naming requirements.
    Quoted argument values may contain whitespace, e.g. 'DGNI:file(name:"MY FILE.dgn")'.
*/

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Bentley.DesignLinks
{
    /// <summary>
    /// Builds both regular expressions once in the static constructor; Parse and FilterExpression
    /// share them.
    /// </summary>
    internal class FilterExpressionParser
    {
        static private Regex s_filterEx = null;
        static private Regex s_filterArgEx = null;

        static FilterExpressionParser()
        {
            String identifier1stAlpha = @"[a-zA-Z][a-zA-Z0-9]*";
            String strType = @"(?<Type>" + identifier1stAlpha + ")";
            String strSubType = @"(:(?<SubType>" + identifier1stAlpha + "))?";
            String strArgValueIdent = @"(?<ArgValue>" + identifier1stAlpha + ")";
            // A quoted value is non-greedy and may not contain a double quote, so the first
            // closing quote ends it.
            String strArgValueStr = "\"" + @"(?<ArgValue>[^" + "\"" + @"]+?)" + "\"";
            String strArgValue = @"(" + strArgValueIdent + @"|(" + strArgValueStr + "))";
            String strArg = @"(?<Arg>(?<ArgType>" + identifier1stAlpha + ")" + "(:(" + strArgValue + "))?)";
            // Each parenthesised list is a capture of Args and every argument a capture of Arg, so
            // several argument lists merge into one argument set.
            String strArgs = @"(?<Args>\(\s*" + strArg + "(,\\s*" + strArg + @")*\))*";
            // The pattern is not anchored: Match finds the first matching substring, so leading
            // junk such as "1DGN" still succeeds by matching "DGN".
            String filterEx = @"\s*" + strType + strSubType + strArgs + @"\s*";

            s_filterEx = new Regex(filterEx);
            // Argument-only pattern used to reparse each Arg capture, since captures of one group
            // keep no separate sub-group values.
            s_filterArgEx = new Regex(strArg);
        }

        static private Regex Filterex
        {
            get
            {
                return s_filterEx;
            }
        }

        static internal Regex FilterArgEx
        {
            get
            {
                return s_filterArgEx;
            }
        }

        /// <summary>
        /// The expression is always returned with the match; on failure Type and SubType read as
        /// empty and Arguments as empty.
        /// </summary>
        public static Pair<bool, FilterExpression> Parse(String expression)
        {
            Match match = s_filterEx.Match(expression);
            return new Pair<bool, FilterExpression>(match.Success, new FilterExpression(match,s_filterEx));
        }

        public static void Print()
        {
            Console.WriteLine(s_filterEx.ToString());
        }
    }


    /// <summary>
    /// The result from matching a link type expression.
    /// </summary>
    internal class FilterExpression
    {
        private Match m_match;
        private Regex m_regex;

        internal FilterExpression(Match match, Regex regex)
        {
            m_match = match;
            m_regex = regex;
        }

        /// <summary>
        /// Link type, e.g. 'DGNI' or 'DGN'.
        /// </summary>
        public String Type
        {
            get
            {
                Group t = m_match.Groups["Type"];

                if (t.Success)
                {
                    return t.Value;
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Link type subtype, e.g. 'item', 'region', 'awp'
        /// </summary>
        public String SubType
        {
            get
            {
                Group t = m_match.Groups["SubType"];

                if (t.Success)
                {
                    return t.Value;
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// The name/value parameters in a dictionary, possibly empty.
        /// </summary>
        public Dictionary<String, String> Arguments
        {
            get
            {
                Dictionary<String, String> resultArgs = new Dictionary<String, String>();

                Group argsGroup = m_match.Groups["Arg"];

                if (argsGroup.Success)
                {
                    foreach (Capture argCapture in argsGroup.Captures)
                    {
                        // Reparsing one capture text recovers ArgType and ArgValue for that
                        // argument; a quoted value comes back without its quotes.
                        Match argMatch = FilterExpressionParser.FilterArgEx.Match(argCapture.Value);

                        if (argMatch.Success)
                        {
                            Group typeGroup = argMatch.Groups["ArgType"];

                            if (typeGroup.Success)
                            {
                                String argValue = String.Empty;
                                Group valueGroup = argMatch.Groups["ArgValue"];
                                
                                // An argument without a value is stored with an empty string
                                // value.
                                if (valueGroup.Success)
                                {
                                    argValue = valueGroup.Value;
                                }

                                // Add throws on a repeated argument name, e.g. "(a:x, a:y)".
                                resultArgs.Add(typeGroup.Value, argValue);
                            }
                        }
                    }
                }

                return resultArgs;
            }
        }

        public void Print()
        {
            Console.WriteLine("Match: " + m_match.Value);

            int counter = 0;

            // Groups are numbered from 1 here, though group 0 is the whole match.
            foreach (Group g in m_match.Groups)
            {
                counter += 1;
                Console.WriteLine("   Group {0}: '{1}'", counter, g.Value);

                int counter2 = 0;

                foreach (Capture c in g.Captures)
                {
                    ++counter2;
                    Console.WriteLine("      Capture {0}: '{1}'", counter2, c.Value);
                }
            }
        }
    }
}
