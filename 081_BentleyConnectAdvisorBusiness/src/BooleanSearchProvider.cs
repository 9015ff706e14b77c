/*
 * Rewrites one user search string, written with Boolean operators, into the syntax each search
 * source expects. The constructor cuts out every double-quoted phrase, stores the phrases in
 * order, and puts a "/x/" marker in each one's place. Each Get method then applies its own
 * operator replacements to the marked string and finally puts the phrases back, one per marker, so
 * text inside quotes is never touched by the operator rules. Each method starts a fresh counter,
 * so the methods can be called in any order and more than once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Bentley.Connect.Advisor.Business
{
    public class BooleanSearchProvider
    {
        /// <summary>
        /// Each mapped-criteria field is overwritten by its Get method and then returned; both
        /// community methods share one field.
        /// </summary>
        private String communityMappedCriteria;
        private String learnMappedCriteria;
        private String youtubeMappedCriteria;
        private String sdlMappedCriteria;
        private String chmMappedCriteria;
        private String commonCriteria;
        private String searchHistoryCriteria;
        /// <summary>
        /// Holds the quoted phrases in input order, each still wrapped in its quote marks; the nth
        /// "/x/" marker is replaced by the nth entry.
        /// </summary>
        private List<String> qoutedCriteria;

        /// <summary>
        /// Extracts all quoted terms in passed Criteria and save it in internal list
        /// </summary>
        /// <param name="commonCriteria">Creteria input</param>
        public BooleanSearchProvider(String commonCriteria)
        {

            qoutedCriteria = new List<string>();
            foreach (var match in Regex.Matches(commonCriteria, "\"([^\"]*)\""))
            {
                qoutedCriteria.Add(match.ToString());
            }
            // Example: revit "family editor" NOT api becomes revit /x/ NOT api, with one stored
            // phrase "family editor" including its quotes.
            this.commonCriteria = Regex.Replace(commonCriteria, "\"([^\"]*)\"", "/x/");
        }

        /// <summary>
        /// Provides the version of Criteria supported for the Community search
        /// </summary>
        /// <returns></returns>
        public String GetCommunityMappedCriteria()
        {
            int matchCounter = 0;
            communityMappedCriteria = commonCriteria.Replace("&", "AND");
            communityMappedCriteria = communityMappedCriteria.Replace("+", "AND");
            communityMappedCriteria = communityMappedCriteria.Replace("|", "OR");
            // Continuing the example, " NOT " becomes " -", giving revit /x/ -api. The phrase is
            // then restored and spaces are escaped: revit%20"family%20editor"%20-api.
            communityMappedCriteria = Regex.Replace(communityMappedCriteria, " *NOT +", " -");
            communityMappedCriteria = Regex.Replace(communityMappedCriteria, "/x/", m =>
            qoutedCriteria.ElementAt(matchCounter++));
            communityMappedCriteria = communityMappedCriteria.Replace(" ", "%20");
            return communityMappedCriteria;
        }

        /// <summary>
        /// Provides the version of Criteria supported for the Community search
        /// </summary>
        /// <returns></returns>
        public String GetCommunitiesNewMappedCriteria()
        {
            int matchCounter = 0;
            // Every operator and NOT collapse to commas, so the result is a comma-separated list
            // of terms with no Boolean meaning. Spaces inside restored phrases become commas too.
            communityMappedCriteria = commonCriteria.Replace("&", ",");
            communityMappedCriteria = communityMappedCriteria.Replace("+", ",");
            communityMappedCriteria = communityMappedCriteria.Replace("|", ",");
            communityMappedCriteria = Regex.Replace(communityMappedCriteria, " *NOT +", " ,");
            communityMappedCriteria = Regex.Replace(communityMappedCriteria, "/x/", m =>
            qoutedCriteria.ElementAt(matchCounter++));
            communityMappedCriteria = communityMappedCriteria.Replace(" ", ",");
            return communityMappedCriteria;
        }

        /// <summary>
        /// Provides the version of Criteria supported for the Learn search
        /// </summary>
        /// <returns></returns>
        public String GetLearnMappedCriteria()
        {
            int matchCounter = 0;
            learnMappedCriteria = commonCriteria.Replace("&", "AND");
            learnMappedCriteria = learnMappedCriteria.Replace("+", "AND");
            learnMappedCriteria = learnMappedCriteria.Replace("|", "OR");
            learnMappedCriteria = Regex.Replace(learnMappedCriteria, " *NOT +", " %2D");
            // Hyphens are escaped after NOT is mapped, so both an explicit NOT and a leading minus
            // end up as %2D. Phrases are restored afterwards, so hyphens inside quotes stay
            // literal.
            learnMappedCriteria = learnMappedCriteria.Replace("-", "%2D");
            learnMappedCriteria = Regex.Replace(learnMappedCriteria, "/x/", m =>
            qoutedCriteria.ElementAt(matchCounter++));
            learnMappedCriteria = learnMappedCriteria.Replace(" ", "%20");
            return learnMappedCriteria;
        }

        /// <summary>
        /// Provides the version of Criteria supported for the Youtube search
        /// </summary>
        /// <returns></returns>
        public String GetYoutubeMappedCriteria()
        {
            int matchCounter = 0;
            //Youtube supports only AND -NOT OR
            youtubeMappedCriteria = Regex.Replace(commonCriteria, " +AND +", " & ");
            youtubeMappedCriteria = youtubeMappedCriteria.Replace("+", "&");
            youtubeMappedCriteria = Regex.Replace(youtubeMappedCriteria, " +OR +", " | ");
            youtubeMappedCriteria = Regex.Replace(youtubeMappedCriteria, " *NOT +", " -");
            youtubeMappedCriteria = Regex.Replace(youtubeMappedCriteria, "/x/", m =>
            qoutedCriteria.ElementAt(matchCounter++));
            return youtubeMappedCriteria;
        }

        public String GetSdlMappedCriteria()
        {
            int matchCounter = 0;
            sdlMappedCriteria = commonCriteria.Replace("&", "AND");
            sdlMappedCriteria = sdlMappedCriteria.Replace("+", "AND");
            sdlMappedCriteria = sdlMappedCriteria.Replace("|", "OR");
            sdlMappedCriteria = Regex.Replace(sdlMappedCriteria, " *NOT +", " -");
            sdlMappedCriteria = Regex.Replace(sdlMappedCriteria, "/x/", m =>
            qoutedCriteria.ElementAt(matchCounter++));
            return sdlMappedCriteria;
        }

        /// <summary>
        /// Provides the version of Criteria supported for the chm search
        /// </summary>
        /// <returns></returns>
        public String GetChmMappedCriteria()
        {
            int matchCounter = 0;
            // Operators are matched with their surrounding spaces, so "a+b" is left as is. The
            // result is lower-cased, which also lowers NOT. Example: a AND b -c becomes a & b NOT
            // c, then "a & b not c".
            chmMappedCriteria = commonCriteria.Replace(" AND ", " & ");
            chmMappedCriteria = chmMappedCriteria.Replace(" + ", " & ");
            chmMappedCriteria = chmMappedCriteria.Replace(" OR ", " || ");
            chmMappedCriteria = chmMappedCriteria.Replace(" | ", " || ");
            chmMappedCriteria = chmMappedCriteria.Replace(" -", " NOT ");
            chmMappedCriteria = Regex.Replace(chmMappedCriteria, "/x/", m =>
            qoutedCriteria.ElementAt(matchCounter++));
            chmMappedCriteria = chmMappedCriteria.Replace("\"", " ");
            return chmMappedCriteria.ToLower();
        }

        /// <summary>
        /// Provides the version of Criteria supported for the PDF search
        /// </summary>
        /// <returns></returns>
        public String GetPDFMappedCriteria()
        {
            int matchCounter = 0;
            // The string is upper-cased first so operator words match in any case, which is why
            // the marker is searched as "/X/". Phrases come back in their original case and lose
            // their quote marks, and then the whole result is lower-cased, leaving plain
            // space-separated words.
            String pdfSearchCriteria = commonCriteria.ToUpper().Replace(" &", " ");
            pdfSearchCriteria = pdfSearchCriteria.Replace("&", " ");
            pdfSearchCriteria = pdfSearchCriteria.Replace(" AND ", " ");
            pdfSearchCriteria = pdfSearchCriteria.Replace(" OR ", " ");
            pdfSearchCriteria = pdfSearchCriteria.Replace(" +", " ");
            pdfSearchCriteria = pdfSearchCriteria.Replace("+", " ");
            pdfSearchCriteria = pdfSearchCriteria.Replace(" |", " ");
            pdfSearchCriteria = pdfSearchCriteria.Replace("|", " ");
            pdfSearchCriteria = pdfSearchCriteria.Replace(" NOT ", " ");
            pdfSearchCriteria = Regex.Replace(pdfSearchCriteria, "/X/", m =>
            qoutedCriteria.ElementAt(matchCounter++));
            pdfSearchCriteria = pdfSearchCriteria.Replace("\"", " ");
            return pdfSearchCriteria.ToLower();
        }

        /// <summary>
        /// Provides the version of Criteria supported for the Internal database SearchHistory
        /// </summary>
        /// <returns></returns>
        public String GetDatabaseSearchHistoryMappedCriteria()
        {
            // Lower case for operators are saved in Internal database, so using that as is
            String[] seperators = { " " };
            int matchCounter = 0;
            // Splitting on spaces with empty entries removed collapses runs of spaces, so "Revit
            // AND Families" becomes "revit AND families". Only exact upper-case AND, OR and NOT
            // keep their case, and "/x/" is already lower case, so the markers survive.
            String[] tokens = commonCriteria.Split(seperators,StringSplitOptions.RemoveEmptyEntries);
            tokens = tokens.Select(s => (s.Equals("AND") || s.Equals("OR") || s.Equals("NOT"))? s:s.ToLowerInvariant()).ToArray();
            searchHistoryCriteria = string.Join(" ", tokens);
            searchHistoryCriteria = Regex.Replace(searchHistoryCriteria, "/x/", m =>
            qoutedCriteria.ElementAt(matchCounter++));
            return searchHistoryCriteria;
        }
    }
}
