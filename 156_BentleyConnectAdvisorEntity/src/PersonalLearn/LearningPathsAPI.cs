/*
 * OData-style list wrappers: "@odata.count" gives a total, and value holds the items.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Bentley.Connect.Advisor.Entity.PersonalLearn
{
    public class LearningPathsAPI
    {
        [JsonProperty("@odata.count")]
        public int datacount;
        /// <summary>
        /// Starts as an empty list, so a payload without value yields no items rather than null.
        /// </summary>
        public List<LearningPath> value = new List<LearningPath>();
    }
    public class LearningPathsCoursesAPI
    {
        [JsonProperty("@odata.count")]
        public int count;
        public List<LearningPathCourses> value = new List<LearningPathCourses>();
    }
}
