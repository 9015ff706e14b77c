/*
 * Holds one transcript row with properties only, no behavior, adding a parent link, library name
 * and domain name to the local record's fields.
 */
using System;

namespace Bentley.Connect.Advisor.Business.Database
{
    public class SharepointTranscriptRecord
    {
        public string UserId { get; set; }
        public string CourseId { get; set; }
        public string Title { get; set; }
        public string MediaType { get; set; }
        public string ParentLink { get; set; }
        public string LibraryName { get; set; }
        public string DomainName { get; set; }
        public string Status { get; set; }
        public string Duration { get; set; }
        public string LastTimeSpent { get; set; }
        /// <summary>
        /// Only the two dates are typed values; Duration and LastTimeSpent stay as text.
        /// </summary>
        public DateTime StartedOnDate { get; set; }
        public DateTime CompletedOnDate { get; set; }
    }
}
