/*
 * Holds lists of recommended content identifiers per channel.
 * ContextualAdvisorDatabase.GetWorkflowResults returns one, and ContextualRecommender builds a
 * course query from its Learn list.
 */
using Common.Logging;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bentley.Connect.Advisor.Business.ContextualAdvisor
{
    public class RecommendedContent
    {
        public List<string> Learn
        {
            get;
            set;            
        }

        public List<string> YouTube
        {
            get;
            set;
        }

        public List<string> Communities
        {
            get;
            set;
        }

        public List<string> Documentation
        {
            get;
            set;
        }

        /// <summary>
        /// Returns false only when all four lists are null or empty; a single entry in any list,
        /// such as Documentation, makes it true.
        /// </summary>
        public bool HasAnyRecommendation()
        {
            if ((Learn == null || (Learn != null && Learn.Count == 0))
                && (YouTube == null || (YouTube != null && YouTube.Count == 0))
                && (Communities == null || (Communities != null && Communities.Count == 0))
                && (Documentation == null || (Documentation != null && Documentation.Count == 0)))
                return false;
            else
                return true;
        }
    }
}
