/*
 * Holds four optional lists of recommended items grouped by source, as filled by the contextual
 * advisor lookup.
 */
using System.Collections.Generic;

namespace Bentley.Connect.Advisor.UI
{
    public class RecommendedContent
    {
        public List<string> Learn { set; get; }
        public List<string> YouTube { set; get; }
        public List<string> Communities { set; get; }
        public List<string> Documentation { set; get; }

        /// <summary>
        /// Returns false only when all four lists are null or empty; a single item in any one of
        /// them makes it true.
        /// </summary>
        public bool HasAnyRecommendation()
        {
            if (Learn == null || Learn != null && Learn.Count == 0)
            {
                if (YouTube == null || YouTube != null && YouTube.Count == 0)
                {
                    if (Communities == null || Communities != null && Communities.Count == 0)
                    {
                        if (Documentation == null || Documentation != null && Documentation.Count == 0)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }
    }
}
