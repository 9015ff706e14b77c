/*
 * Pairs a course id with a status string, both kept as plain text.
 */
namespace Bentley.Connect.Advisor.Entity.KnowledgeMap
{
    public class KnowledgeMapCoursesTranscript
    {
        public string CourseID;
        public string Status;
    }
}
