/*
 * Builds case-insensitive regular expressions for clash filters, and adds same-level and same-file
 * component-pair filters to a rule subject's engine. CreateRegularExpression returns null for a
 * null or empty pattern, so callers can treat a missing pattern as no filter. A pattern that fails
 * to compile becomes an ArgumentException with a localized message.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace Bentley.ClashDetection
{
    public class ClashFilterHelper
    {
        internal static Regex CreateRegularExpression(string strRegex, string filterTypeName, string typeRegexMatches)
        {
            // Argument Validation
            Regex regularExpressionToExclude = null;

            if (string.IsNullOrEmpty(strRegex))
            {
                return null;
            }

            // Compile the Regular Expression
            try
            {
                regularExpressionToExclude = new Regex(
                    strRegex,
                    RegexOptions.IgnoreCase);
            }
            catch (Exception ex)
            {
                // The message is filled with the filter type name, what the expression matches and
                // the bad pattern, and the parse error is kept as the inner exception.
                throw new ArgumentException(
                    String.Format(
                    CultureInfo.CurrentCulture,
                    Utility.GetLocalizedString("Message_InvalidRegularExpression"),
                    filterTypeName, 
                    typeRegexMatches,
                    strRegex),
                    ex);
            }
            return regularExpressionToExclude;
        }

        public static unsafe void AddSameLevelFilter(InterferenceRuleSubject ruleSubject)
        {
            SameLevelFilter* levelFilter = FilterFactory.CreateSameLevelFilter();
            // The factory's filter pointer is cast to its ComponentPairFilter base type before it
            // is added to the engine.
            ruleSubject.Engine.AddComponentPairFilter((ComponentPairFilter*)levelFilter);
        }

        public static unsafe void AddSameFileFilter(InterferenceRuleSubject ruleSubject)
        {
            SameFileFilter* fileFilter = FilterFactory.CreateSameFileFilter();
            ruleSubject.Engine.AddComponentPairFilter((ComponentPairFilter*)fileFilter);
        }
    }
}
