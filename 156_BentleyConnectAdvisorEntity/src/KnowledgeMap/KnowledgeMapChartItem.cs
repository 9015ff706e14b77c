/*
 * Plain data node for a knowledge-map chart: display titles, class and badge details, a course id,
 * a collapsed flag and the library location, nested through its own list of children.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Connect.Advisor.Entity.KnowledgeMap
{
    public class KnowledgeMapChartItem
    {
        public String title { get; set; }
        public String restrictedTitle { get; set; }
        public String className { get; set; }
        public String classLink { get; set; }
        public String BadgeNumber { get; set; }
        public String Badge { get; set; }
        public String courseID { get; set; }
        public bool collapsed { get; set; }

        public String RelativeUrl { get; set; }
        public String LibraryName { get; set; }

        /// <summary>
        /// Child nodes of the same type form the tree below this node; it starts null until
        /// assigned.
        /// </summary>
        public List<KnowledgeMapChartItem> children { get; set; }
    }
}
