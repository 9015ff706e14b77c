namespace Bentley.Connect.Advisor.Entity
{
    /// <summary>
    /// A LEARN transcript entry: the user started or viewed a course.
    /// </summary>
    public class TranscriptRecord
    {
        public TranscriptRecord(int courseId, string userId)
        {
            CourseId = courseId;
            UserId = userId;
        }

        public int CourseId { get; set; }
        public string UserId { get; set; }
    }
}
