/*
 * Record of one course in a user's transcript, with status, time and dates.
 */
using Newtonsoft.Json;
using System;

namespace Bentley.Connect.Advisor.Entity.PersonalLearn
{
    public class UserTranscript
    {
        public String CourseID;
        public String CourseTitle;
        public String ParentCourseID;
        public String ParentCourseTitle;
        public String Status;
        public String DeliveryType;
        public String ClassroomType;
        public String TimeSpent;
        public String Duration;
        public DateTime LastAccessDate;
        /// <summary>
        /// Start and end dates may be absent; the last access date always holds a value.
        /// </summary>
        public DateTime? StartDate;
        public DateTime? EndDate;
    }
}
