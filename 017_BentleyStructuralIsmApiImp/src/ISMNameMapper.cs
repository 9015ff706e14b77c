/*
 * Normalizes structural names into key strings so that differently written forms of one name can
 * be looked up as a single stored true name. Callers register names or synonyms with
 * IsmNameMapper, which stores each under the key from GenerateKeyName, and MatchName later runs a
 * query through the same GenerateKeyName and returns the stored name or null. The base key
 * replaces fraction characters, lowercases and collapses whitespace; IsmDeckNameMapper overrides
 * GenerateKeyName with a longer chain that turns fractions into decimals, reformats decimals,
 * strips leading zeroes, sorts the words ahead of the numbers and drops the word "x". Because
 * adding and matching share one virtual key function, the key scheme is fixed by the mapper's
 * type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmNameMapper
    {
        /// <summary>
        /// Controls what AddName and AddSynonymName do when the generated key is already taken; in
        /// every case the existing entry is kept and the new one is not stored.
        /// </summary>
        public enum DuplicatesHandling
        {
            /// <summary>
            /// Keep the existing entry and return without reporting anything.
            /// </summary>
            Ignore,
            /// <summary>
            /// Accept the duplicate only when the stored true name equals the new one exactly
            /// (case-sensitive); otherwise report it as Throw does.
            /// </summary>
            IgnoreExactEquivalent,
            /// <summary>
            /// Build an exception naming the key and both names and pass it to
            /// IsmExceptionHelper.Throw.
            /// </summary>
            Throw
        }

        /// <summary>
        /// Maps each generated key to the name MatchName returns; synonyms add further keys
        /// pointing at a true name. Keys are already lowercased, so the default ordinal comparer is
        /// enough.
        /// </summary>
        private Dictionary<string, string> m_keyNameToTrueName;
        /// <summary>
        /// Cache of key names per original input string, filled only by GetKeyName.
        /// </summary>
        private Dictionary<string, string> m_trueNameToKeyName;

        /// <summary>
        /// Builds the four shared regexes once per type; RegexOptions.Compiled trades start-up cost
        /// for faster repeated matching, which suits key generation on every add and lookup.
        /// </summary>
        static IsmNameMapper()
        {
            // Mixed number: whole digits, then at least one space or hyphen, then
            // numerator/denominator, e.g. "3 1/4" or "3-1/4"; the named groups are read by
            // ChangeFractionsToDecimals.
            s_numberFractionExpression = new Regex (
                @"(?<whole>(?<number>(\d+))\s*[\s-]\s*(?<numerator>(\d+))\s*/\s*(?<denominator>(\d+)))",
                RegexOptions.Compiled);

            // Bare fraction such as "1/4", with optional spaces around the slash.
            s_fractionExpression = new Regex (
                @"(?<whole>(?<numerator>(\d+))\s*/\s*(?<denominator>(\d+)))",
                RegexOptions.Compiled);

            // A dot with optional digit runs on either side; groups 1 and 2 hold the digits before
            // and after it, and both may be empty.
            s_decimalExpression = new Regex (
                @"(\d*)\.(\d*)",
                RegexOptions.Compiled);

            // A digit run, with the dot before it included when present, so fractional digits can
            // be told apart from whole numbers.
            s_nonDecimalNumberExpression = new Regex(
                @"\.?(\d+)",
                RegexOptions.Compiled);
        }

        public IsmNameMapper ()
        {
            m_keyNameToTrueName = new Dictionary<string, string>();
            m_trueNameToKeyName = new Dictionary<string, string>();
        }

        #region Add Methods

        /// <summary>
        /// Stores the name under its own generated key; duplicatesHandling only decides whether a
        /// taken key is reported. Exceptions from GenerateKeyName, such as for a null name, are not
        /// caught here, unlike in MatchName.
        /// </summary>
        public void AddName (string name, DuplicatesHandling duplicatesHandling = DuplicatesHandling.Throw)
        {
            string keyName = GenerateKeyName (name);
            if (m_keyNameToTrueName.ContainsKey (keyName))
            {
                string otherName = m_keyNameToTrueName[keyName];
                string message = String.Format ("The key name \"{0}\" is already in the matching dictionary for {1}, so it cannot be used for {2}.", keyName, otherName, name);
                if (duplicatesHandling == DuplicatesHandling.Throw)
                {
                    IsmExceptionHelper.Throw (new Exception (message));
                }

                if (duplicatesHandling == DuplicatesHandling.IgnoreExactEquivalent &&
                    otherName != name)
                {
                    IsmExceptionHelper.Throw (new Exception (message));
                }

                // Reached for Ignore, or for IgnoreExactEquivalent with identical names; the
                // earlier entry stays.
                return;
            }

            m_keyNameToTrueName[keyName] = name;
        }

        /// <summary>
        /// Maps a further spelling onto trueName, which becomes the stored value.
        /// IgnoreExactEquivalent compares the existing value with trueName, not with synonymName,
        /// so re-adding a synonym of the same true name is accepted. trueName itself need not have
        /// been added first.
        /// </summary>
        public void AddSynonymName (string synonymName, string trueName, DuplicatesHandling duplicatesHandling)
        {
            string keyName = GenerateKeyName (synonymName);
            if (m_keyNameToTrueName.ContainsKey (keyName))
            {
                string otherName = m_keyNameToTrueName[keyName];
                string message = String.Format ("The key name \"{0}\" is already in the matching dictionary for {1}, so it cannot be used for {2}.", keyName, otherName, synonymName);
                if (duplicatesHandling == DuplicatesHandling.Throw)
                {
                    IsmExceptionHelper.Throw (new Exception (message));
                }

                if (duplicatesHandling == DuplicatesHandling.IgnoreExactEquivalent &&
                    otherName != trueName)
                {
                    IsmExceptionHelper.Throw (new Exception (message));
                }

                return;
            }

            m_keyNameToTrueName[keyName] = trueName;
        }

        /// <summary>
        /// Adds names in enumeration order with the same handling, so under Throw a later duplicate
        /// within the collection is reported after the earlier items have already been stored.
        /// </summary>
        public void AddNames (ICollection<string> names, DuplicatesHandling duplicatesHandling)
        {
            foreach (string name in names)
            {
                AddName (name, duplicatesHandling);
            }
        }

        #endregion

        #region Retrieval / Matching Methods

        /// <summary>
        /// Uses the same key function as adding, so in the base mapper "W  12x26" and "w 12X26"
        /// both find the key "w 12x26". Returns null both for an unknown key and for any exception
        /// during key generation, e.g. a null name or, in the deck mapper, a digit run too large
        /// for int.Parse.
        /// </summary>
        public string MatchName (string name)
        {
            try
            {
                string keyName = GenerateKeyName (name);
                if (!m_keyNameToTrueName.ContainsKey (keyName))
                {
                    return null;
                }

                return m_keyNameToTrueName[keyName];
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a new list of the stored values; a true name appears once for every key that
        /// maps to it, so synonyms repeat it.
        /// </summary>
        public List<string> GetProperNames()
        {
            return new List<string> (m_keyNameToTrueName.Values);
        }

        #endregion

        #region Key Name Generation

        /// <summary>
        /// Memoizes GenerateKeyName per exact input string; the cache never expires and is not
        /// touched by AddName or AddSynonymName.
        /// </summary>
        private string GetKeyName (string name)
        {
            if (m_trueNameToKeyName.ContainsKey (name))
            {
                return m_trueNameToKeyName[name];
            }

            string keyName = GenerateKeyName (name);
            m_trueNameToKeyName[name] = keyName;

            return keyName;
        }

        /// <summary>
        /// Fraction characters become " n/d" text, the result is lowercased with invariant rules,
        /// then whitespace is collapsed. Example: "W  ½×10 " becomes "W   1/2x10 ", then "w
        /// 1/2x10 ", then "w 1/2x10". Overrides should be deterministic, since stored keys are
        /// never recomputed.
        /// </summary>
        protected virtual string GenerateKeyName (string name)
        {
            string replaceVulgarChars = IsmNameMapper.ReplaceVulgarCharacters (name);
            string lowercaseName = replaceVulgarChars.ToLowerInvariant();
            string simplifiedWhiteSpace = IsmNameMapper.SimplifyWhiteSpace (lowercaseName);

            return simplifiedWhiteSpace;
        }

        /// <summary>
        /// Collapses each whitespace run to one space and removes leading and trailing whitespace;
        /// the flag starts true so whitespace at the start is never written. Empty input yields an
        /// empty string.
        /// </summary>
        protected static string SimplifyWhiteSpace (string originalName)
        {
            StringBuilder builder = new StringBuilder (originalName.Length);
            bool previousIsSpaceOrUndefined = true;

            for (int index = 0, strLength = originalName.Length; index < strLength; index++)
            {
                char chr = originalName[index];

                if (Char.IsWhiteSpace (chr))
                {
                    if (!previousIsSpaceOrUndefined)
                    {
                        builder.Append (' ');
                    }

                    previousIsSpaceOrUndefined = true;
                }
                else
                {
                    builder.Append (chr);

                    previousIsSpaceOrUndefined = false;
                }
            }

            // Runs are already collapsed, so at most one trailing space can remain and removing a
            // single character suffices.
            int len = builder.Length - 1;
            if (len >= 0 && builder[len] == ' ')
            {
                builder.Remove (len, 1);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Rewrites fractions as decimal text formatted "#.###", which rounds to three places and
        /// drops a leading zero: "1/2" becomes ".5", "3 1/4" and "3-1/4" become "3.25", "1/3"
        /// becomes ".333". Mixed numbers are replaced in the first pass so the bare-fraction pass
        /// cannot turn "3 1/4" into "3 .25".
        /// </summary>
        protected static string ChangeFractionsToDecimals (string originalName)
        {
            string result = originalName;
            Regex[] fractionExpressions = { IsmNameMapper.s_numberFractionExpression, IsmNameMapper.s_fractionExpression };
            for (int i = 0; i < 2; ++i)
            {
                bool hasNumber = (i == 0);
                int nextIndex = 0;
                while (true)
                {
                    Match match = fractionExpressions[i].Match (result, nextIndex);
                    if (!match.Success)
                    {
                        break;
                    }

                    string matchValue = match.Groups["whole"].Captures[0].Value;
                    int numerator = int.Parse (match.Groups["numerator"].Captures[0].Value);
                    int denominator = int.Parse (match.Groups["denominator"].Captures[0].Value);
                    int number = 0;
                    if (hasNumber)
                    {
                        number = int.Parse (match.Groups["number"].Captures[0].Value);
                    }

                    // A zero numerator or denominator is left as written, avoiding division by
                    // zero; the search resumes after the matched text.
                    if (numerator <= 0 ||
                        denominator <= 0)
                    {
                        nextIndex = result.IndexOf (matchValue, nextIndex) + matchValue.Length;
                        continue;
                    }

                    double decimalValue = number + (double)numerator / (double)denominator;
                    string replacement = decimalValue.ToString ("#.###");
                    int foundIndex = result.IndexOf (matchValue, nextIndex);

                    // When the fraction touches the preceding character, a space is put in front
                    // so the decimal stays a separate token, e.g. "l1/2" becomes "l .5".
                    if (foundIndex != 0 &&
                        !Char.IsWhiteSpace (result[foundIndex - 1]))
                    {
                        replacement = " " + replacement;
                    }

                    result = result.Remove (foundIndex, matchValue.Length);
                    result = result.Insert (foundIndex, replacement);

                    // Resuming after the inserted text keeps the new decimal from being matched
                    // again in this pass.
                    nextIndex = foundIndex + replacement.Length;
                }
            }

            return result;
        }

        /// <summary>
        /// Looks only at the first digit: if it directly follows a dot that itself follows a
        /// non-whitespace character, a space goes between the dot and the digit, so "no.5" becomes
        /// "no. 5".
        /// </summary>
        protected static string SeparateNameDotPrefix (string originalName)
        {
            string result = originalName;
            int splitIndex = -1;
            for (int i = 0; i < result.Length; ++i)
            {
                if (Char.IsDigit (result[i]))
                {
                    splitIndex = i;
                    break;
                }
            }
            // -1 means no digit at all; with a digit at index 1 there is no character two places
            // before it to examine.
            if (splitIndex <= 1)
            {
                return result;
            }

            char before = result[splitIndex - 1];

            if (before == '.')
            {
                char twoBefore = result[splitIndex - 2];
                if (!Char.IsWhiteSpace (twoBefore))
                {
                    result = result.Insert (splitIndex, " ");
                }
            }

            return result;
        }

        /// <summary>
        /// Parses each decimal with the invariant culture and rewrites it with "#.###", so "0.50",
        /// ".5" and "0.500" all become ".5", "2.0" becomes "2" and "1.23456" becomes "1.235". Typed
        /// decimals thus take the same form the fraction conversion produces.
        /// </summary>
        protected static string MakeDecimalsConsistent (string originalName)
        {
            string result = originalName;
            int nextIndex = 0;
            while(true)
            {
                Match match = s_decimalExpression.Match (result, nextIndex);
                if (!match.Success)
                {
                    break;
                }

                Group fullCapture = match.Groups[0];
                Group beforeCapture = match.Groups[1];
                Group afterCapture = match.Groups[2];

                string fullValue = fullCapture.Captures[0].Value;
                string beforeValue = beforeCapture.Captures[0].Value;
                string afterValue = afterCapture.Captures[0].Value;
                bool beforeEmpty = beforeValue == "";
                bool afterEmpty = afterValue == "";

                // A lone dot with no digits on either side is not a number; skip just past it.
                if(beforeEmpty && afterEmpty)
                {
                    nextIndex = result.IndexOf(fullValue, nextIndex) + 1;
                    continue;
                }

                double doubleValue = Double.Parse (fullValue, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                string newValue = doubleValue.ToString ("#.###");

                int foundIndex = result.IndexOf (fullValue, nextIndex);
                result = result.Remove (foundIndex, fullValue.Length);
                result = result.Insert (foundIndex, newValue);

                nextIndex = foundIndex + newValue.Length;
            }

            return result;
        }

        /// <summary>
        /// Strips leading zeroes from whole-number digit runs, so "08" becomes "8" and "00" becomes
        /// "0". A run preceded by a dot is fractional and left alone, so ".05" keeps its zero; a
        /// zero-led run too large for int makes int.Parse throw.
        /// </summary>
        protected static string RemoveLeadingZeroes (string originalName)
        {
            string result = originalName;

            Regex decimalExpression = IsmNameMapper.s_nonDecimalNumberExpression;
            int nextIndex = 0;
            while (true)
            {
                Match match = decimalExpression.Match (result, nextIndex);
                if (!match.Success)
                {
                    break;
                }

                Group fullCapture = match.Groups[0];
                Group numberCapture = match.Groups[1];
                string fullValue = fullCapture.Captures[0].Value;
                string numberValue = numberCapture.Captures[0].Value;

                // Runs starting with a dot or with a nonzero digit need no change.
                if (fullValue[0] == '.' ||
                    fullValue[0] != '0')
                {
                    nextIndex = result.IndexOf (fullValue, nextIndex) + fullValue.Length;
                    continue;
                }

                int numberInt = int.Parse (numberValue);
                string newString = numberInt.ToString ("");

                int foundIndex = result.IndexOf (fullValue, nextIndex);
                result = result.Remove (foundIndex, fullValue.Length);
                result = result.Insert (foundIndex, newString);

                nextIndex = foundIndex + newString.Length;
            }

            return result;
        }

        /// <summary>
        /// Each fraction character becomes its numerator/denominator text with a leading space, so
        /// "3½" becomes "3 1/2", which the mixed-number pattern then reads as 3.5; the
        /// multiplication sign becomes the letter "x".
        /// </summary>
        protected static string ReplaceVulgarCharacters(string originalName)
        {
            string result = originalName;
            result = result.Replace("¼", " 1/4");
            result = result.Replace("½", " 1/2");
            result = result.Replace("¾", " 3/4");
            result = result.Replace("⅓", " 1/3");
            result = result.Replace("⅔", " 2/3");
            result = result.Replace("⅕", " 1/5");
            result = result.Replace("⅖", " 2/5");
            result = result.Replace("⅗", " 3/5");
            result = result.Replace("⅘", " 4/5");
            result = result.Replace("⅙", " 1/6");
            result = result.Replace("⅚", " 5/6");
            result = result.Replace("⅛", " 1/8");
            result = result.Replace("⅜", " 3/8");
            result = result.Replace("⅝", " 5/8");
            result = result.Replace("⅞", " 7/8");
            result = result.Replace("×", "x");
            return result;
        }

        /// <summary>
        /// Splits the text into letter runs (words) and all other non-whitespace characters (number
        /// text), then returns the words sorted, each followed by a space, and then the number
        /// text. Adjacent number characters stay together and groups apart in the input get one
        /// space between them. Example: "12x26 w" gives words "x", "w" and numbers "12 26", so "w x
        /// 12 26"; word order stops mattering but number order is kept. A name without numbers ends
        /// in a space.
        /// </summary>
        protected static string OrderName(string originalName)
        {
            StringBuilder numBuilder = new StringBuilder();
            List<string> words = new List<string>();

            // Starting far below any index means the first number character is never taken as
            // adjacent to an earlier one.
            int lastNumIndex = Int32.MinValue;
            int index = 0;
            int len = originalName.Length;
            while (index < len)
            {
                char currentChar = originalName[index];
                if(Char.IsLetter(currentChar))
                {
                    int start = index;
                    ++index;
                    for (; index < len; ++index)
                    {
                        if (!Char.IsLetter (originalName[index]))
                        {
                            break;
                        }
                    }
                    int wordLength = index - start;
                    words.Add (originalName.Substring (start, wordLength));
                    continue;
                }
                else if (Char.IsWhiteSpace (currentChar))
                {
                    ++index;

                    // big performance gain when we get a lot of whitespace, of if we're still at the start of the string
                    for (; index < len; ++index)
                    {
                        if (!Char.IsWhiteSpace (originalName[index]))
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // True when the previous character was also a number character, so no
                    // separating space is needed.
                    bool spaceBefore = lastNumIndex == index - 1;
                    bool nothingBefore = numBuilder.Length == 0;
                    bool willAddSpace = !spaceBefore && !nothingBefore;

                    if (willAddSpace)
                    {
                        numBuilder.Append (' ');
                    }

                    numBuilder.Append (currentChar);

                    lastNumIndex = index;

                    ++index;
                }
            }

            StringBuilder builder = new StringBuilder();
            // Default string comparison, which is culture-sensitive.
            words.Sort();
            foreach (string word in words)
            {
                builder.Append (word);
                builder.Append (' ');
            }
            builder.Append (numBuilder.ToString());

            return builder.ToString();
        }

        /// <summary>
        /// Removes whole-word occurrences, bounded by whitespace or the string ends; matches inside
        /// longer tokens are skipped. Each removal also takes the following whitespace character,
        /// while an occurrence at the very end cuts the text before the preceding whitespace and
        /// returns at once; text equal to the word yields "". Example: "w x 12 26" becomes "w 12
        /// 26".
        /// </summary>
        protected static string RemoveWord(string originalName, string wordToRemove)
        {
            string result = originalName;

            int foundIndex = result.IndexOf(wordToRemove, 0);
            while(foundIndex >= 0)
            {
                int previousIdx = foundIndex - 1;
                if (previousIdx >= 0 &&
                    !Char.IsWhiteSpace(result[previousIdx]))
                {
                    foundIndex = result.IndexOf(wordToRemove, foundIndex + 1);
                    continue;
                }

                int nextIdx = foundIndex + wordToRemove.Length;
                if (nextIdx == result.Length)
                {
                    if (previousIdx >= 0)
                    {
                        return result.Substring(0, previousIdx);
                    }
                    else
                    {
                        return "";
                    }
                }

                if (!Char.IsWhiteSpace (result[nextIdx]))
                {
                    foundIndex = result.IndexOf (wordToRemove, foundIndex + 1);
                    continue;
                }

                // Dropping the character at nextIdx keeps a single space between the neighbours;
                // the search resumes at the same index because later text has shifted into it.
                result = result.Substring (0, foundIndex) + result.Substring (nextIdx + 1);
                foundIndex = result.IndexOf(wordToRemove, foundIndex);
            }

            return result;
        }

        #endregion

        #region Private Static Members

        /// <summary>
        /// Shared by all instances and subclasses; set only in the static constructor.
        /// </summary>
        private static Regex s_numberFractionExpression;
        private static Regex s_fractionExpression;
        private static Regex s_decimalExpression;
        private static Regex s_nonDecimalNumberExpression;

        #endregion
    }

    #region Deck Specific
    
    /// <summary>
    /// Key scheme for deck names, in which spacing, word order, fraction or decimal spelling,
    /// leading zeroes and a separating "x" do not change the key.
    /// </summary>
    public class IsmDeckNameMapper : IsmNameMapper
    {
        public IsmDeckNameMapper()
        {

        }

        /// <summary>
        /// Lowercasing comes first so an uppercase "X" matches the removed word; fractions become
        /// decimals before decimals are normalized, and numbers are final before OrderName regroups
        /// them, which also discards whitespace. Example: "W12X26", "w 12 x 26" and "12x26 W" all
        /// give "w 12 26", and "Deck 1½" and "1 1/2 deck" both give "deck 1.5".
        /// </summary>
        protected override string GenerateKeyName (string name)
        {
            string replaceVulgarChars       = IsmNameMapper.ReplaceVulgarCharacters (name);
            string lowercaseName            = replaceVulgarChars.ToLowerInvariant();
            string changeFractionsToDecimal = IsmNameMapper.ChangeFractionsToDecimals (lowercaseName);
            string makeDecimalsConsistent   = IsmNameMapper.MakeDecimalsConsistent (changeFractionsToDecimal);
            string removeLeadingZeroes      = IsmNameMapper.RemoveLeadingZeroes (makeDecimalsConsistent);
            string orderName                = IsmNameMapper.OrderName (removeLeadingZeroes);
            string removeWordx              = IsmNameMapper.RemoveWord (orderName, "x");

            return removeWordx;
        }
    }

    #endregion
}
