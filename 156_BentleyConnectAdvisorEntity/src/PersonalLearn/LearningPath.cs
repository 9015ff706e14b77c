/*
 * Plain records for personal learning paths: one describing a path with its owner and assigner,
 * and one for each course in a path.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using System;

namespace Bentley.Connect.Advisor.Entity.PersonalLearn
{
    public class LearningPath
    {
        public String LearningPathID;
        public String CourseLevel;
        public String ProductID;
        public String Generation;
        public String LanguageCode;
        public String IsBentley;
        public String AccountID;
        /// <summary>
        /// Defaults to ContentSubType.None until a payload or a caller sets it.
        /// </summary>
        public ContentSubType SubType = ContentSubType.None;
        public double Percentage;
        public String AssignedByIMSGuid;
        public String UserIMSGuid;
    }

    public class LearningPathCourses
    {
        public string LearningPathID;
        public string CourseID;
        public string CourseLevel;
        public string ProductID;
        public string Generation;
        public string LanguageCode;
        public string CourseTitle;
        public string CourseDesciption;
        public double Percentage;
        /// <summary>
        /// Position of the course within its learning path.
        /// </summary>
        public int Sequence;
        public string ParentCourseID;
    }
}
