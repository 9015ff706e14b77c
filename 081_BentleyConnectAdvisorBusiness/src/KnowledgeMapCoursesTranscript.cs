/*
 * Holds a course identifier and its status string as two public fields, with no behavior of its
 * own.
 */
using Bentley.Connect.Advisor.Logging;
using Newtonsoft.Json;
using System;
using System.Web.Script.Serialization;

namespace Bentley.Connect.Advisor.Business
{
    public class KnowledgeMapCoursesTranscript
    {
        public string CourseID;
        public String Status;
    }
}
