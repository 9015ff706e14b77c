/*
 * Turns a learning-path tree into a JSON string that drives a chart. SetCourseStatus first walks
 * the tree bottom-up: it writes each course's status from the user's transcripts and rolls child
 * statuses up into the group nodes. FillRecursive then maps every node to a KnowledgeMapChartItem,
 * picking CSS class names and badges from that status and from whether the node has a CourseID.
 * The status pass changes the passed-in items in place, so it has to run before the mapping that
 * reads Status. One shared instance is handed out through a lock-guarded property.
 */
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.KnowledgeMap;
using Bentley.Connect.Advisor.Entity.LearningPathKMap;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    public class LPChartHtmlProvider
    {
        #region Singleton Instance
        /// <summary>
        /// Both recursive passes log their exceptions here instead of throwing them to the caller.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(LPChartHtmlProvider));
        private static readonly object padlock = new object();
        private static LPChartHtmlProvider instance = null;

        /// <summary>
        /// The instance is created on first access, and the lock makes concurrent first callers
        /// receive the same object.
        /// </summary>
        public static LPChartHtmlProvider Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new LPChartHtmlProvider();
                    }
                    return instance;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The result is JSON text, not HTML markup. The root item is fixed as an expanded
        /// "middle-level" node with empty badge and course fields, and only its children are mapped
        /// from the tree.
        /// </summary>
        public string GetDefaultHTMLMarkup(LearningPathItem learningPathKMap, string type)
        {
            // Must come first, because FillRecursive builds badge and color classes from the
            // Status values written here.
            SetCourseStatus(learningPathKMap);
            
            KnowledgeMapChartItem outputJson = new KnowledgeMapChartItem();
            outputJson.Badge = "";
            outputJson.Badge = "";
            outputJson.BadgeNumber = "";
            outputJson.classLink = "Course";
            outputJson.className = "middle-level";
            outputJson.collapsed = false;
            outputJson.courseID = "";
            outputJson.title = learningPathKMap.Title;
            // Uses the same limit of 28 as the child nodes, so every chart label goes through
            // identical shortening.
            outputJson.restrictedTitle = Globals.StringHelper.GetRestrictedString(learningPathKMap.Title, 28);
            outputJson.children = FillRecursive(learningPathKMap.children);
            string outputJsonString = JsonConvert.SerializeObject(outputJson);
            return outputJsonString;
        }

        /// <summary>
        /// A node without a CourseID is a group: collapsed, link class "course", "middle-level",
        /// with a badge from its status. A node with a CourseID is a course: no badge, link class
        /// "course-title", color class from its status. For example, a group with three children
        /// and status Started gets Badge "badgeInProgress" and BadgeNumber "3". A leaf gets
        /// children null rather than an empty list.
        /// </summary>
        private static List<KnowledgeMapChartItem> FillRecursive(List<LearningPathItem> flatObjects)
        {
            List<KnowledgeMapChartItem> knowledgeMapChartItemList = new List<KnowledgeMapChartItem>();

            // On an exception the error is logged and the items added so far are returned. A
            // failure deep in the tree therefore only trims that branch, and the parent still
            // receives a partial list.
            try
            {
                foreach (LearningPathItem kmap in flatObjects)
                {
                    knowledgeMapChartItemList.Add(new KnowledgeMapChartItem
                    {
                        Badge = string.IsNullOrEmpty(kmap.CourseID) ? getBadgeClassName(kmap.Status) : "",
                        BadgeNumber = kmap.children != null && kmap.children.Count > 0 ? kmap.children.Count.ToString() : "0",
                        classLink = string.IsNullOrEmpty(kmap.CourseID) ? "course" : "course-title",
                        className = string.IsNullOrEmpty(kmap.CourseID) ? "middle-level" : GetColorCodeClassName(kmap.Status),
                        collapsed = string.IsNullOrEmpty(kmap.CourseID) ? true : false,
                        courseID = kmap.CourseID,
                        title = kmap.Title,
                        restrictedTitle = Globals.StringHelper.GetRestrictedString(kmap.Title, 28),
                        children = (kmap.children != null && kmap.children.Count > 0) ? FillRecursive(kmap.children) : null
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LPChartHtmlProvider FillRecursive", ex);
            }
            return knowledgeMapChartItemList;
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Compares with the exact enum names using case-sensitive string equality. Null, empty and
        /// any unrecognised value all map to "badgeNotStarted".
        /// </summary>
        private static string getBadgeClassName(string status)
        {
            string result = "badgeNotStarted";
            if (string.IsNullOrEmpty(status))
            {
                result = "badgeNotStarted";
            }
            else if (status.Equals(CourseStatus.Started.ToString()))
            {
                result = "badgeInProgress";
            }
            else if (status.Equals(CourseStatus.Completed.ToString()))
            {
                result = "badgeCompleted";
            }
            else
            {
                result = "badgeNotStarted";

            }
            return result;
        }

        /// <summary>
        /// Started maps to blue, Completed to green, and everything else to gray. It is only called
        /// for course nodes, whose Status SetCourseStatus has already set.
        /// </summary>
        private static string GetColorCodeClassName(string status)
        {
            string result = string.Empty;
            if (status.Equals(CourseStatus.Started.ToString()))
            {
                result = "Course-LevelBlue";
            }
            else if (status.Equals(CourseStatus.Completed.ToString()))
            {
                result = "Course-LevelGreen";
            }
            else
            {
                result = "Course-LevelGray";
            }
            return result;
        }

        #region set Course status in learningMap 
        /// <summary>
        /// Children are processed before their parent, so a group's rollup reads statuses its
        /// subtree has already computed.
        /// </summary>
        private void SetCourseStatus(LearningPathItem learningPathItem)
        {
            try
            {
                if (learningPathItem.children != null && learningPathItem.children.Count > 0)
                {
                    foreach (LearningPathItem item in learningPathItem.children)
                    {
                        SetCourseStatus(item);
                    }
                }

                if (!string.IsNullOrEmpty(learningPathItem.CourseID))
                {
                    // Looks up the static transcript list shared through UserBasedSuggestion, and
                    // the first transcript with a matching CourseID wins. A course with no
                    // transcript counts as NotStarted.
                    LearningPathKMapTranscript userLearningPathKMapTranscript = UserBasedSuggestion.learningPathKMapTranscripts.Where(p => p.CourseID == learningPathItem.CourseID).FirstOrDefault();
                    if (userLearningPathKMapTranscript != null)
                    {
                        learningPathItem.Status = userLearningPathKMapTranscript.Status.ToString();
                    }
                    else
                    {
                        learningPathItem.Status = CourseStatus.NotStarted.ToString();
                    }

                }
                else if (learningPathItem.children != null && learningPathItem.children.Count >= 1)
                {
                    // A group is Started if any child is Started. It is Completed only if every
                    // child is Completed, and otherwise it stays NotStarted. For example, children
                    // {Completed, NotStarted} give NotStarted, while {Completed, Completed} give
                    // Completed.
                    learningPathItem.Status = CourseStatus.NotStarted.ToString();
                    var result = learningPathItem.children.Where(p => p.Status.Equals(CourseStatus.Started.ToString())).Count();
                    if (result >= 1)
                    {
                        learningPathItem.Status = CourseStatus.Started.ToString();
                    }
                    else
                    {
                        result = learningPathItem.children.Where(p => p.Status.Equals(CourseStatus.Completed.ToString())).Count();
                        if (result == learningPathItem.children.Count)
                        {
                            learningPathItem.Status = CourseStatus.Completed.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Statuses already written before the failure stay on the items.
                Logger.Error("LPChartHtmlProvider SetCourseStatus", ex);
            }
        }
        #endregion
        #endregion
    }
}
