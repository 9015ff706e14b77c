using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Rewrites one user search string for each content source. Paired quoted phrases are cut out
    /// first and put back after the operator rewriting, so operators inside quotes are left alone.
    /// </summary>
    class BooleanSearchProvider
    {
        #region DataMembers
        string communityMappedCriteria;
        string learnMappedCriteria;
        string youtubeMappedCriteria;
        string sdlMappedCriteria;
        string chmMappedCriteria;        
        string commonCriteria;
        string searchHistoryCriteria;        
        List<string> qoutedCriteria;        
        #endregion
        #region Constructor
        public BooleanSearchProvider(string commonCriteria)
        {
            // The stored matches keep their quote marks. For `"steel beam" AND column`,
            // commonCriteria becomes `/x/ AND column` and the list holds `"steel beam"`. An
            // unpaired quote is not matched and stays in the text.
            qoutedCriteria = new List<string>();            
            //save qouted criteria
            foreach (var match in Regex.Matches(commonCriteria, "\"([^\"]*)\""))
            {
                qoutedCriteria.Add(match.ToString());
            }
            //process qouted criteria            
            this.commonCriteria = Regex.Replace(commonCriteria, "\"([^\"]*)\"", "/x/");
        }
        #endregion
        #region Methods

        /// <summary>
        /// This method maps common criterial to Community URL .
        /// Community URL uses double quotes for exact match, strictly allows case sensitve AND/OR/NOT, 
        /// space is equivalent of "AND", also supports + (AND) and | (OR) and "-" (NOT) as boolean operators
        /// dont modify the local Search criteria.
        /// </summary>
        /// <returns></returns>
        public string GetCommunityMappedCriteria()
        {
            //reset counter each time
            int matchCounter = 0;

            //& => AND
            communityMappedCriteria = commonCriteria.Replace("&", "AND");

            //+ => AND
            communityMappedCriteria = communityMappedCriteria.Replace("+", "AND");

            //| => or
            communityMappedCriteria = communityMappedCriteria.Replace("|", "OR");

            //Not xyz => -xyz
            communityMappedCriteria = Regex.Replace(communityMappedCriteria, " *NOT +", " -");

            //restore qouted criteria
            communityMappedCriteria = Regex.Replace(communityMappedCriteria, "/x/", m =>
            {
                // Placeholders are filled in order of appearance. The counter is local, so each
                // call starts again at the first phrase. Text that already contained "/x/" gives
                // more placeholders than phrases, and ElementAt then throws
                // ArgumentOutOfRangeException.
                return qoutedCriteria.ElementAt(matchCounter++);
            });            

            //replace spaces with url encode
            communityMappedCriteria = communityMappedCriteria.Replace(" ", "%20");
            // Spaces are encoded after the phrases are restored, so spaces inside quotes are
            // encoded too. `"steel beam" AND column` gives `"steel%20beam"%20AND%20column`. No
            // other character is encoded.
            return communityMappedCriteria;
        }

        /// <summary>
        /// This method maps common criterial to Bentley Learn URL .
        /// Learn URL uses "-" for NOT, do not , use logical operator PLUS (+), supports double qoute search,
        /// uses %22 for qoutes. Also supports  '&','|' for AND and OR 
        /// </summary>
        /// <returns></returns>
        public string GetLearnMappedCriteria()
        {
            //reset counter each time
            int matchCounter = 0;

            //& => AND
            learnMappedCriteria = commonCriteria.Replace("&", "AND");

            //+ => AND
            learnMappedCriteria = learnMappedCriteria.Replace("+", "AND");

            //| => or
            learnMappedCriteria = learnMappedCriteria.Replace("|", "OR");

            //- => %2D; careful dash can appear for NOT op or
            //general use e.g. - projects --
            learnMappedCriteria = Regex.Replace(learnMappedCriteria, " *NOT +", " %2D");
            // NOT becomes %2D first, then every remaining dash does too. This runs before the
            // phrases are restored, so dashes inside quotes are kept. `a NOT b-c` gives `a
            // %2Db%2Dc`.
            learnMappedCriteria = learnMappedCriteria.Replace("-", "%2D");

            //restore qouted criteria
            learnMappedCriteria = Regex.Replace(learnMappedCriteria, "/x/", m =>
            {
                return qoutedCriteria.ElementAt(matchCounter++);
            });            

            //replace spaces with url encode
            learnMappedCriteria = learnMappedCriteria.Replace(" ", "%20");            
            return learnMappedCriteria;
        }


        /// <summary>
        /// This method maps common criterial to Youtube URL .
        /// Youtuve URL uses "-" for NOT, do not , use logical operator '&' and '|' AND & OR,
        /// supports double qoute search, uses %22 for qoutes
        /// </summary>
        /// <returns></returns>
        public string GetYoutubeMappedCriteria()
        {
            //reset counter each time
            int matchCounter = 0;

            //AND => &
            youtubeMappedCriteria = Regex.Replace(commonCriteria, " +AND +", " & ");

            //+ => &
            youtubeMappedCriteria = youtubeMappedCriteria.Replace("+", "&");

            //OR => |
            youtubeMappedCriteria = Regex.Replace(youtubeMappedCriteria, " +OR +", " | ");

            //Not xyz, using 'NOT' is almost as using space
            youtubeMappedCriteria = Regex.Replace(youtubeMappedCriteria, " *NOT +", " -");

            //restore qouted criteria
            youtubeMappedCriteria = Regex.Replace(youtubeMappedCriteria, "/x/", m =>
            {
                return qoutedCriteria.ElementAt(matchCounter++);
            });
      
            // Here the mapping runs from words to symbols. AND and OR are matched only in upper
            // case and with spaces around them, so `a AND b OR c` gives `a & b | c` and "and" is
            // left as a term. Spaces are not encoded.
            return youtubeMappedCriteria;
        }

        /// <summary>
        /// This method maps common criterial to SDL lites render
        /// SDL renders support double qouted search. Uses "AND", "OR", "-" (NOT) and supports '&' & '|' for boolean operations
        /// 
        /// </summary>
        /// <returns></returns>
        public string GetSdlMappedCriteria()
        {
            //reset counter each time
            int matchCounter = 0;

            //& => AND
            sdlMappedCriteria = commonCriteria.Replace("&", "AND");
            
            //+ => AND
            sdlMappedCriteria = sdlMappedCriteria.Replace("+", "AND");

            //| => or
            sdlMappedCriteria = sdlMappedCriteria.Replace("|", "OR");

            //Not xyz, using 'NOT' is almost as using space
            sdlMappedCriteria = Regex.Replace(sdlMappedCriteria, " *NOT +", " -");

            //restore qouted criteria
            sdlMappedCriteria = Regex.Replace(sdlMappedCriteria, "/x/", m =>
            {
                return qoutedCriteria.ElementAt(matchCounter++);
            });            
            
            // Same mapping as Community, without encoding spaces.
            return sdlMappedCriteria;
        }


        /// <summary>
        /// This method maps common criterial to CHM lite render
        /// Search engine on CHM render currently does not supported qouted search, boolean operators
        /// to suport qoutes, and operators convert it to space seperated search criteria
        /// </summary>
        /// <returns></returns>
        public string GetChmMappedCriteria()
        {

            // The text is upper-cased first so that and/or/not in any case match, and the result
            // is lower-cased on return. AND, OR and NOT need a space on both sides, so a leading
            // "NOT x" is kept. `a AND b` gives `a b`.
            chmMappedCriteria = commonCriteria.ToUpper().Replace(" &", "");
            chmMappedCriteria = chmMappedCriteria.Replace("&", "");
            chmMappedCriteria = chmMappedCriteria.Replace(" AND ", " ");
            chmMappedCriteria = chmMappedCriteria.Replace(" OR ", " ");
            chmMappedCriteria = chmMappedCriteria.Replace(" +", "");
            chmMappedCriteria = chmMappedCriteria.Replace("+", "");
            chmMappedCriteria = chmMappedCriteria.Replace(" |", "");
            chmMappedCriteria = chmMappedCriteria.Replace("|", "");
            chmMappedCriteria = chmMappedCriteria.Replace(" NOT ", " ");
            chmMappedCriteria = chmMappedCriteria.Replace("\"", "");
            //restore qouted criteria
            int matchCounter = 0;
            chmMappedCriteria = Regex.Replace(chmMappedCriteria, "/X/", m =>
            {
                return qoutedCriteria.ElementAt(matchCounter++).Replace("\"", "");
            });
            return chmMappedCriteria.ToLower();
        }

        /// <summary>
        /// This method maps common criterial to PDF  lite render
        /// Search engine on PDF render currently does not supported qouted search, boolean operators
        /// to suport qoutes, and operators; qoutes not supported(converted to spaces)
        /// </summary>
        /// <returns></returns>
        public string GetPDFMappedCriteria()
        {
            // Operators are replaced with spaces rather than removed, so runs of spaces can
            // remain. `a & b` gives `a  b`.
            string pdfMappedCriteria = commonCriteria.ToUpper().Replace(" &", " ");
            pdfMappedCriteria = pdfMappedCriteria.Replace("&", " ");
            pdfMappedCriteria = pdfMappedCriteria.Replace(" AND ", " ");
            pdfMappedCriteria = pdfMappedCriteria.Replace(" OR ", " ");
            pdfMappedCriteria = pdfMappedCriteria.Replace(" +", " ");
            pdfMappedCriteria = pdfMappedCriteria.Replace("+", " ");
            pdfMappedCriteria = pdfMappedCriteria.Replace(" |", " ");
            pdfMappedCriteria = pdfMappedCriteria.Replace("|", " ");
            pdfMappedCriteria = pdfMappedCriteria.Replace(" NOT ", " ");
            pdfMappedCriteria = pdfMappedCriteria.Replace("\"", " ");
            //restore qouted criteria
            int matchCounter = 0;
            pdfMappedCriteria = Regex.Replace(pdfMappedCriteria, "/X/", m =>
            {
                return qoutedCriteria.ElementAt(matchCounter++).Replace("\"", " ");
            });
            return pdfMappedCriteria.ToLower();
        }

        /// <summary>
        /// This method gets database
        /// </summary>
        /// <returns>search history mapped criteria.</returns>
        public string GetDatabaseSearchHistoryMappedCriteria()
        {
            //reset counter each time
            int matchCounter = 0;

            //processing common criteria
            var splittedCriteriaArray = commonCriteria.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            // Splitting on spaces collapses repeated spaces. Only upper-case AND/OR/NOT stay as
            // operators, and everything else is lower-cased. Restored phrases keep their own case:
            // `Steel  AND "Beam X"` gives `steel AND "Beam X"`.
            splittedCriteriaArray = splittedCriteriaArray.Select(s =>
            {
                if (s.Equals("AND") || s.Equals("OR") || s.Equals("NOT"))
                    return s;

                return s.ToLowerInvariant();
            }).ToArray();
            searchHistoryCriteria = string.Join(" ", splittedCriteriaArray);
            //restore qouted criteria
            searchHistoryCriteria = Regex.Replace(searchHistoryCriteria, "/x/", m =>
            {
                return qoutedCriteria.ElementAt(matchCounter++);
            });

            return searchHistoryCriteria;

        }


        #endregion
    }
}
