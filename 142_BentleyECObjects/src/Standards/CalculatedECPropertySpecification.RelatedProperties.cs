/*
 * Finds the properties that a calculated-property expression reaches through related-instance
 * calls, and builds the specification from its expression, failure value and parser pattern. The
 * scanner walks the expression text from a given index and builds a RelatedClassSpecifier against
 * the schema for each quoted related-class argument. It follows chained calls until one is
 * followed by a property name, which it strips of special characters and looks up on the last
 * specifier's related class. It returns the property, the collected specifiers and an end index
 * that callers can use to resume scanning.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Remoting;
using System.Text.RegularExpressions;
using System.Linq;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// An encapsulation of the ECCustomAttribute of the class <b>CalculatedECPropertySpecification</b>.
    /// </summary>
    /// <remarks>This class is used to get/set values on the set .NET custom attribute. When an instance of this class is created, the values of the .NET attribute made availble, thereafter, use public properties to get and set data. Once you have made changes to the object and you are ready to permanently apply them to the custom attribute, call the public ApplyChanges() method.  Without this call, no updates will be applied</remarks>
    public partial class CalculatedECPropertySpecification : EncapsulatedECCustomAttribute<Bentley.ECObjects.Schema.IECProperty, Bentley.ECObjects.Standards.CalculatedECPropertySpecification>
        {
        /// <summary>
        /// Holds the short type name without its namespace.
        /// </summary>
        private static string CAClassName_CalculatedECPropertySpecification = typeof (CalculatedECPropertySpecification).Name;

        /// <summary>
        /// Only ecExpression must be non-null; the other arguments are stored as given, and the
        /// parser pattern is checked only after every field has been set.
        /// </summary>
        private CalculatedECPropertySpecification (string ecExpression, string failureValueAsString, string parserRegularExpression, bool isDefaultValueOnly, params string[] requiredSymbolSets)
            {
            if (ecExpression == null)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecExpression"));
                }
            m_ecExpression = ecExpression;
            m_failureValue = failureValueAsString;
            m_parserRegularExpression = parserRegularExpression;
            m_isDefaultValueOnly = isDefaultValueOnly;
            m_requiredSymbolSets = requiredSymbolSets;
            ValidateParserRegularExpression (parserRegularExpression);
            }

        /// <summary>
        /// When no call is found from startIndex, this returns null and leaves endIndex at 0;
        /// specifiers is always a fresh list with one entry per call matched in the chain.
        /// </summary>
        private static IECProperty getNextRelatedPropertyFromExpression (int startIndex, string expression, IECSchema schema, out int endIndex, out IList<RelatedClassSpecifier> specifiers)
            {
            IECProperty prop = null;
            RelatedClassSpecifier relatedClassSpecifier = null;
            string returnString;
            string relatedClassSpecifierString;
            var endBracketAndParen = 0;
            specifiers = new List<RelatedClassSpecifier> ();
            // Appending "(" means the method name only counts when it is directly followed by its
            // argument list.
            var relatedInstanceMethodName = CalculatedECPropertyEvaluator.GetRelatedInstanceMethodName + "(";
            endIndex = 0;
            for (int i = startIndex; i <= expression.Length; i++)
                {
                if (expression.Substring (i, relatedInstanceMethodName.Length) == relatedInstanceMethodName)
                    {
                    // Moves i just past the first double quote after the call, so the argument is
                    // read up to the next quote.
                    i = expression.IndexOf ("\"", i + relatedInstanceMethodName.Length) + 1;
                    var temp = expression.Substring (i, expression.IndexOf ("\"", i) - i);
                    // An argument of "S,extra" yields the specifier string "S"; only the text
                    // before the first comma is used.
                    relatedClassSpecifierString = (temp.Contains(","))?  temp.Substring(0,temp.IndexOf(",")):temp;
                    try
                        {
                        relatedClassSpecifier = new RelatedClassSpecifier (schema, null, relatedClassSpecifierString);
                        specifiers.Add(relatedClassSpecifier);
                        }
                    catch (Exception ex)
                        {
                        throw ThrowingPolicy.Apply (new CalculatedECPropertyException (String.Format ("Unable to validate expression properties due to accessor string {0}.", relatedClassSpecifierString), ex));
                        }
                    finally
                        {
                        if (relatedClassSpecifier == null)
                            {
                            ThrowingPolicy.Apply (new CalculatedECPropertyException (String.Format ("Unable to validate expression properties due to accessor string {0}.", relatedClassSpecifierString), new ECObjectsException("Null RelatedClassSpecifier")));
                            }
                        }
                    //The expression may have multiple .GetRelatedInstance
                    i = expression.IndexOf (").", i);
                    // Points at the first character after the ")." that closes this call.
                    endBracketAndParen = i + 2;
                    // If another related-instance call follows, the loop keeps scanning and the
                    // next specifier is added to the list; otherwise the following text is treated
                    // as the property name.
                    if ((expression.Length <= (endBracketAndParen + relatedInstanceMethodName.Length + 2) || (expression.Substring (endBracketAndParen, relatedInstanceMethodName.Length) != relatedInstanceMethodName))) // .GetRelatedInstance (
                        {
                        // The name runs up to the next space, so for "Width) " the substring
                        // "Width)" becomes "Width".
                        returnString = removeSpecialCharacters (expression.Substring (endBracketAndParen, expression.IndexOf (" ", endBracketAndParen) - endBracketAndParen));
                        if (relatedClassSpecifier.RelatedClass[returnString] == null)
                            {
                            throw ThrowingPolicy.Apply (new CalculatedECPropertyException (String.Format ("Unable to validate expression properties due to accessor string {0}.", relatedClassSpecifierString), new ECObjectsException.PropertyNotFound (returnString)));
                            }
                        prop = relatedClassSpecifier.RelatedClass[returnString];
                        // The end index uses the stripped name's length, so for "Width" it is
                        // endBracketAndParen + 5.
                        endIndex = endBracketAndParen + returnString.Length;
                        return prop;
                        }
                    }
                }
            return prop;
            }

        private static string removeSpecialCharacters(string input)
            {
            // Deletes every ")", "," and "/" character, wherever it appears in the text.
            return (Regex.Replace(input, @"\)|,|/", ""));
            }
        }
    }
