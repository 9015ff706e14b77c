/*
 * Turns a knowledge-map item tree into the JSON that drives the knowledge-map chart.
 * GetDefaultHTMLMarkup first runs SetCourseStatus over the whole tree, which writes a Status on
 * each node: courses take theirs from the user's transcripts in
 * UserBasedSuggestion.knowledgeMapTranscripts, and grouping nodes take theirs from their children.
 * It then builds a root chart item and lets FillRecursive mirror every level beneath it.
 * FillRecursive picks badge and CSS class names from each node's Status, so the statuses must be
 * in place before it runs. The result is serialized with Json.NET and returned as a string.
 */
using System.Collections.Generic;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.KnowledgeMap;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Newtonsoft.Json;
using System.Linq;
using Bentley.Connect.Advisor.Entity.Enums;

namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    public class KMapChartHtmlProvider
    {
        #region Singleton KMapTileHtmlProvider

        /// <summary>
        /// Every read of Instance takes this lock, so only one instance is created even when
        /// threads race on first use.
        /// </summary>
        private static readonly object padlock = new object();
        private static KMapChartHtmlProvider instance = null;

        public static KMapChartHtmlProvider Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new KMapChartHtmlProvider();
                    }
                    return instance;
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns JSON rather than HTML. It also changes the input: SetCourseStatus overwrites
        /// Status on every course node and on every grouping node that has children.
        /// </summary>
        public string GetDefaultHTMLMarkup(KnowledgeMapItem knowledgeMapItem, string type)
        {
            // This must come before FillRecursive, because FillRecursive reads each node's Status
            // to choose its CSS classes.
            SetCourseStatus(knowledgeMapItem);

            KnowledgeMapChartItem kMapCourseTile = new KnowledgeMapChartItem();
            kMapCourseTile.Badge = "";
            kMapCourseTile.Badge = "";
            kMapCourseTile.BadgeNumber = "";
            kMapCourseTile.classLink = "Course";
            kMapCourseTile.className = "middle-level";
            kMapCourseTile.collapsed = false;
            kMapCourseTile.courseID = "";
            kMapCourseTile.title = knowledgeMapItem.Title;
            // The full text stays in title, and restrictedTitle gets the result of
            // GetRestrictedString with a limit of 28.
            kMapCourseTile.restrictedTitle = Globals.StringHelper.GetRestrictedString(knowledgeMapItem.Title, 28);
            kMapCourseTile.children = FillRecursive(knowledgeMapItem.children);
            var kMapCourseTileJson = JsonConvert.SerializeObject(kMapCourseTile);
            return kMapCourseTileJson;
        }

        /// <summary>
        /// Maps each node and its descendants into a chart item, and expects a non-null children
        /// list at every level. A node with an empty CourseID is a group: it gets a badge class
        /// from its Status, classLink "course", className "middle-level" and collapsed true. A node
        /// with a CourseID is a course: it gets no badge, "course-title" and a colour class, and
        /// collapsed is false. For example, a group with three children and Status InProgress gets
        /// Badge "badgeInProgress" and BadgeNumber "3".
        /// </summary>
        private static List<KnowledgeMapChartItem> FillRecursive(List<KnowledgeMapItem> flatObjects)
        {
            List<KnowledgeMapChartItem> kMapCourseTileGroup = new List<KnowledgeMapChartItem>();
            foreach (KnowledgeMapItem flatObject in flatObjects)
            {
                kMapCourseTileGroup.Add(new KnowledgeMapChartItem()
                {
                    Badge = (string.IsNullOrEmpty(flatObject.CourseID) ? getBadgeClassName(flatObject.Status) : ""),
                    BadgeNumber = (flatObject.children.Count).ToString(),
                    classLink = (string.IsNullOrEmpty(flatObject.CourseID) ? "course" : "course-title"),
                    className = (string.IsNullOrEmpty(flatObject.CourseID) ? "middle-level" : GetColorCodeClassName(flatObject.Status)),
                    collapsed = (string.IsNullOrEmpty(flatObject.CourseID) ? 1 : 0) != 0,
                    courseID = flatObject.CourseID,
                    title = flatObject.Title,
                    LibraryName=flatObject.LibraryName,
                    RelativeUrl=flatObject.RelativeUrl,
                    restrictedTitle = Globals.StringHelper.GetRestrictedString(flatObject.Title, 28),
                    children = FillRecursive(flatObject.children)
                });
            }
            return kMapCourseTileGroup;
        }
        /// <summary>
        /// Compares against the CourseStatus enum names. A null, empty or unrecognised status all
        /// fall back to "badgeNotStarted".
        /// </summary>
        private static string getBadgeClassName(string status)
        {
            string badgeClassName = "badgeNotStarted";
            if (string.IsNullOrEmpty(status))
            {
                badgeClassName = "badgeNotStarted";
            }
            else if (status.Equals(CourseStatus.InProgress.ToString()))
            {
                badgeClassName = "badgeInProgress";
            }
            else if (status.Equals(CourseStatus.Completed.ToString()))
            {
                badgeClassName = "badgeCompleted";
            }
            else
            {
                badgeClassName = "badgeNotStarted";
            }
            return badgeClassName;
        }

        /// <summary>
        /// Here status is dereferenced without a null check. FillRecursive calls this only for
        /// course nodes, and SetCourseStatus always gives those a Status.
        /// </summary>
        private static string GetColorCodeClassName(string status)
        {
            string colorCode = string.Empty;
            if (status.Equals(CourseStatus.InProgress.ToString()))
            {
                colorCode = "Course-LevelBlue";
            }
            else if (status.Equals(CourseStatus.Completed.ToString()))
            {
                colorCode = "Course-LevelGreen";
            }
            else
            {
                colorCode = "Course-LevelGray";
            }
            return colorCode;
        }
        /// <summary>
        /// Visits children before the node itself, so a group's rule sees its children's final
        /// statuses.
        /// </summary>
        private void SetCourseStatus(KnowledgeMapItem knowledgeMapItem)
        {
            foreach (var node in knowledgeMapItem.children)
            {
                SetCourseStatus(node);
            }

            if (!string.IsNullOrEmpty(knowledgeMapItem.CourseID))
            {
                var sRelatedCourses = UserBasedSuggestion.knowledgeMapTranscripts ?? null;
                // The first transcript with a matching CourseID supplies the status. With no
                // match, the course counts as NotStarted.
                var transcrip = (from p in sRelatedCourses where p.CourseID == knowledgeMapItem.CourseID select p).FirstOrDefault();
                if (transcrip != null)
                {
                    knowledgeMapItem.Status = transcrip.Status;
                }
                else
                {
                    knowledgeMapItem.Status = CourseStatus.NotStarted.ToString();
                }
            }
            else
            {
                // Any InProgress child makes the group InProgress. Otherwise it is Completed only
                // if every child is Completed, and NotStarted in all other cases. So children
                // [Completed, NotStarted] give NotStarted, and [Completed, Completed] give
                // Completed. A group without children keeps whatever Status it already had.
                if (knowledgeMapItem.children != null && knowledgeMapItem.children.Count >= 1)
                {
                    knowledgeMapItem.Status = CourseStatus.NotStarted.ToString();
                    int count = (from p in knowledgeMapItem.children where CourseStatus.InProgress.ToString().Equals(p.Status) select p).Count();
                    if (count >= 1)
                    {
                        knowledgeMapItem.Status = CourseStatus.InProgress.ToString();
                    }
                    else
                    {
                        count = (from p in knowledgeMapItem.children where CourseStatus.Completed.ToString().Equals(p.Status) select p).Count();
                        if (count == knowledgeMapItem.children.Count)
                        {
                            knowledgeMapItem.Status = CourseStatus.Completed.ToString();
                        }


                    }
                }

            }
        }
    }
}
