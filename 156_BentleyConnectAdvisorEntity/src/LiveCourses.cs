/*
 * Holds one response page: the count read from '@odata.count' and the list of LiveCoursesItem
 * entries, which starts empty.
 */
using System.Collections.Generic;

namespace Bentley.Connect.Advisor.Entity
{
    /// <summary>
    /// LiveCourses class
    /// </summary>
    public class LiveCourses
    {
        [Newtonsoft.Json.JsonProperty("@odata.count")]
        public int datacount;       
        public List<LiveCoursesItem> value = new List<LiveCoursesItem>();

    }
}
