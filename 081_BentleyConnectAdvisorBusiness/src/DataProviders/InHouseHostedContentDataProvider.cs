/*
 * Turns in-house hosted training data into display items. Each public method calls one
 * InHouseHostedContentService operation through Retry.Run, using the configured MaxRetries and
 * FailureHandling.HandleFailure. It then copies every returned course or module field by field
 * into a new InHouseContentItem and collects the items, skipping equal duplicates. Course queries
 * (recommended, search, ongoing) return List<CommonItem>; module queries return
 * List<InHouseContentItem>, with module IDs and types stored in the course-named fields. Every
 * method catches and logs exceptions thrown inside its try block, so callers get a possibly empty
 * list instead of an error, and the class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.Entity.InHouseHostedContent;

namespace Bentley.Connect.Advisor.Business.DataProviders
{
    /// <summary>
    /// In-house hosted content data provider
    /// </summary>

    public class InHouseHostedContentDataProvider
    {
        ///<Summary>
        /// Gets Courses for Recommended Trainings.
		///</Summary>
        public static List<CommonItem> GetCourses()
        {
            PerformanceLogger performanceLogger = new PerformanceLogger("GetCourses");
            // Result list starts empty, so a null value list, an empty value list and an exception
            // thrown before the first add all give the caller zero items.
            List<CommonItem> InHousecommonItem = new List<CommonItem>();
            try
            {
                // The service call is passed as a lambda so Retry.Run decides when and how often
                // it runs; the attempt limit comes from Globals.ConnectAdvisorSettings.MaxRetries
                // and FailureHandling.HandleFailure is supplied as the failure callback.
                CoursesResponse InHousecourseResponse = Retry.Run(() => InHouseHostedContentService.GetCourses(),
                    Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                // A null response makes this dereference throw, which the catch below turns into a
                // logged error and an empty result; a null or empty value list simply skips
                // mapping.
                if (InHousecourseResponse.value != null && InHousecourseResponse.value.Count > 0)
                {
                    var courseList = InHousecourseResponse.value;
                    foreach (var course in courseList)
                    {
                        // Each course becomes a new InHouseContentItem stored in a
                        // List<CommonItem>, so callers that need in-house fields such as VideoURL
                        // or Modules must cast back; Duration is not copied for courses, unlike
                        // the module mappers below.
                        var commonItem = new InHouseContentItem();
                        commonItem.DocumentID = course.DocumentID;
                        commonItem.CourseID = course.CourseID;
                        commonItem.Title = course.Title;
                        commonItem.Description = course.Description;
                        commonItem.CourseType = course.CourseType;
                        commonItem.CourseLevel = course.CourseLevel;
                        commonItem.Generation = course.Generation;
                        commonItem.Language = course.Language;
                        commonItem.ReleaseLabels = course.ReleaseLabels;
                        commonItem.VideoURL = course.VideoURL;
                        commonItem.SortOrder = course.SortOrder;
                        commonItem.ProductID = course.ProductID;
                        commonItem.ProductName = course.ProductName;
                        commonItem.LastUpdatedDate = course.LastUpdatedDate;
                        commonItem.SkillsTaught = course.SkillsTaught;
                        commonItem.Tags = course.Tags;
                        commonItem.Status = course.Status;
                        commonItem.ReleaseDate = course.ReleaseDate;
                        commonItem.NumberOfViews = course.NumberOfViews;
                        commonItem.Modules = course.Modules;
                        commonItem.Type = course.Type;
                        // Contains uses InHouseContentItem's equality, so an item is dropped only
                        // when an earlier one compares equal; the first occurrence wins and
                        // service order is otherwise kept. Each check scans the list, so 100
                        // courses cost up to 100*99/2 = 4,950 comparisons.
                        if (!InHousecommonItem.Contains(commonItem))
                        {
                            InHousecommonItem.Add(commonItem);
                        }
                    }
                }

            }
            catch (Exception excp)
            {
                // Only the exception message is logged; the method then falls through and returns
                // whatever items were added before the failure, so a partial list is possible.
                Logger.Error("Unable to get In-house Hosted Courses " + excp.Message);
            }
            // Failures inside the try never reach the caller; the list is returned in every such
            // case.
            return InHousecommonItem;
        }

        ///<Summary>
        /// Gets Modules for Recommmended Trainings.
		///</Summary>
        public static List<InHouseContentItem> GetModules(InHouseContentItem course)
        {
            PerformanceLogger performanceLogger = new PerformanceLogger("GetModules");
            List<InHouseContentItem> InHouseModuleitem = new List<InHouseContentItem>();
            try
            {
                // The course object is captured by the lambda and handed to the service as is;
                // this method does not check it for null.
                ModulesResponse InHouseModuleResponse = Retry.Run(() => InHouseHostedContentService.GetModules(course),
                    Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                if (InHouseModuleResponse.value != null && InHouseModuleResponse.value.Count > 0)
                {
                    var moduleList = InHouseModuleResponse.value;
                    foreach (var module in moduleList)
                    {
                        var commonItem = new InHouseContentItem();
                        commonItem.DocumentID = module.DocumentID;
                        // Module values go into course-named slots: ModuleID into CourseID,
                        // ModuleType into CourseType and ModuleLevel into CourseLevel, so code
                        // reading these items must know they hold module data.
                        commonItem.CourseID = module.ModuleID;
                        commonItem.Title = module.Title;
                        commonItem.Description = module.Description;
                        commonItem.CourseType = module.ModuleType;
                        commonItem.CourseLevel = module.ModuleLevel;
                        commonItem.Generation = module.Generation;
                        commonItem.Language = module.Language;
                        commonItem.ReleaseLabels = module.ReleaseLabels;
                        commonItem.VideoURL = module.VideoURL;
                        commonItem.SortOrder = module.SortOrder;
                        commonItem.ProductID = module.ProductID;
                        commonItem.ProductName = module.ProductName;
                        commonItem.LastUpdatedDate = module.LastUpdatedDate;
                        commonItem.SkillsTaught = module.SkillsTaught;
                        commonItem.Tags = module.Tags;
                        // Duration is copied only on the module paths.
                        commonItem.Duration = module.Duration;
                        commonItem.Status = module.Status;
                        commonItem.ReleaseDate = module.ReleaseDate;
                        commonItem.NumberOfViews = module.NumberOfViews;
                        // A module item carries no nested module list, unlike course items, which
                        // keep course.Modules.
                        commonItem.Modules = null;
                        commonItem.Type = module.Type;
                        if (!InHouseModuleitem.Contains(commonItem))
                        {
                            InHouseModuleitem.Add(commonItem);
                        }
                    }
                }

            }
            catch (Exception excp)
            {
                Logger.Error("Unable to get modules for Course " + excp.Message);
            }
            return InHouseModuleitem;
        }

        ///<Summary>
        /// Gets Modules for On-Going Trainings.
        ///</Summary>
        public static List<InHouseContentItem> GetOngoingCourseModules(List<CommonItem> ongoingCourses)
        {
            PerformanceLogger performanceLogger = new PerformanceLogger("GetOngoingCourseModules");
            List<InHouseContentItem> InHouseModuleitem = new List<InHouseContentItem>();
            try
            {
                // The whole ongoing-course list goes to the service in one call, so modules for
                // all courses come back as one flat list. Nothing in the mapping records which
                // course a module belongs to, and equal modules across courses are reduced to one
                // by the Contains check.
                ModulesResponse InHouseModuleResponse = Retry.Run(() => InHouseHostedContentService.GetOngoingCourseModules(ongoingCourses),
                    Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                if (InHouseModuleResponse.value != null && InHouseModuleResponse.value.Count > 0)
                {
                    var moduleList = InHouseModuleResponse.value;
                    foreach (var module in moduleList)
                    {
                        var commonItem = new InHouseContentItem();
                        commonItem.DocumentID = module.DocumentID;
                        // Same module-to-course field mapping as GetModules; keep the two in step
                        // when fields change.
                        commonItem.CourseID = module.ModuleID;
                        commonItem.Title = module.Title;
                        commonItem.Description = module.Description;
                        commonItem.CourseType = module.ModuleType;
                        commonItem.CourseLevel = module.ModuleLevel;
                        commonItem.Generation = module.Generation;
                        commonItem.Language = module.Language;
                        commonItem.ReleaseLabels = module.ReleaseLabels;
                        commonItem.VideoURL = module.VideoURL;
                        commonItem.SortOrder = module.SortOrder;
                        commonItem.ProductID = module.ProductID;
                        commonItem.ProductName = module.ProductName;
                        commonItem.LastUpdatedDate = module.LastUpdatedDate;
                        commonItem.SkillsTaught = module.SkillsTaught;
                        commonItem.Tags = module.Tags;
                        commonItem.Duration = module.Duration;
                        commonItem.Status = module.Status;
                        commonItem.ReleaseDate = module.ReleaseDate;
                        commonItem.NumberOfViews = module.NumberOfViews;
                        commonItem.Modules = null;
                        commonItem.Type = module.Type;
                        if (!InHouseModuleitem.Contains(commonItem))
                        {
                            InHouseModuleitem.Add(commonItem);
                        }
                    }
                }

            }
            catch (Exception excp)
            {
                Logger.Error("Unable to get modules for ongoingCourses " + excp.Message);
            }
            return InHouseModuleitem;
        }

        ///<Summary>
        /// Gets Training courses for search results.
        /// <param name="criteria">search string</param>
        ///</Summary>
        public static List<CommonItem> GetSearchResults(string criteria)
        {
            PerformanceLogger performanceLogger = new PerformanceLogger("GetSearchResults");
            List<CommonItem> InhouseCourseitem = new List<CommonItem>();
            try
            {
                // criteria is forwarded exactly as given, with no trimming, null or empty check in
                // this method.
                CoursesResponse InHousecourseResponse = Retry.Run(() => InHouseHostedContentService.GetSearchResults(criteria),
                    Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                if (InHousecourseResponse.value != null && InHousecourseResponse.value.Count > 0)
                {
                    var courseList = InHousecourseResponse.value;
                    foreach (var course in courseList)
                    {
                        // Search hits are mapped exactly like GetCourses, so a search result and a
                        // recommended course with equal data yield items that compare alike.
                        var commonItem = new InHouseContentItem();
                        commonItem.DocumentID = course.DocumentID;
                        commonItem.CourseID = course.CourseID;
                        commonItem.Title = course.Title;
                        commonItem.Description = course.Description;
                        commonItem.CourseType = course.CourseType;
                        commonItem.CourseLevel = course.CourseLevel;
                        commonItem.Generation = course.Generation;
                        commonItem.Language = course.Language;
                        commonItem.ReleaseLabels = course.ReleaseLabels;
                        commonItem.VideoURL = course.VideoURL;
                        commonItem.SortOrder = course.SortOrder;
                        commonItem.ProductID = course.ProductID;
                        commonItem.ProductName = course.ProductName;
                        commonItem.LastUpdatedDate = course.LastUpdatedDate;
                        commonItem.SkillsTaught = course.SkillsTaught;
                        commonItem.Tags = course.Tags;
                        commonItem.Status = course.Status;
                        commonItem.ReleaseDate = course.ReleaseDate;
                        commonItem.NumberOfViews = course.NumberOfViews; 
                        commonItem.Modules = course.Modules;
                        commonItem.Type = course.Type;
                        if (!InhouseCourseitem.Contains(commonItem))
                        {
                            InhouseCourseitem.Add(commonItem);
                        }
                    }
                }

            }
            catch (Exception excp)
            {
                Logger.Error("Unable to get search results " + excp.Message);
            }
            return InhouseCourseitem;
        }

        ///<Summary>
        /// Gets ongoing training courses.
		///</Summary>
        public static List<CommonItem> GetOngoingTrainings()
        {
            PerformanceLogger performanceLogger = new PerformanceLogger("GetOngoingTrainings");
            List<CommonItem> inhouseCourseItem = new List<CommonItem>();
            try
            {
                // Takes no arguments; which trainings count as ongoing is decided by the service
                // call.
                CoursesResponse inHousecourseResponse = Retry.Run(() => InHouseHostedContentService.GetOngoingTrainings(),
                    Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                if (inHousecourseResponse.value != null && inHousecourseResponse.value.Count > 0)
                {
                    var courseList = inHousecourseResponse.value;
                    foreach (var course in courseList)
                    {
                        var commonItem = new InHouseContentItem();
                        commonItem.DocumentID = course.DocumentID;
                        commonItem.CourseID = course.CourseID;
                        commonItem.Title = course.Title;
                        commonItem.Description = course.Description;
                        commonItem.CourseType = course.CourseType;
                        commonItem.CourseLevel = course.CourseLevel;
                        commonItem.Generation = course.Generation;
                        commonItem.Language = course.Language;
                        commonItem.ReleaseLabels = course.ReleaseLabels;
                        commonItem.VideoURL = course.VideoURL;
                        commonItem.SortOrder = course.SortOrder;
                        commonItem.ProductID = course.ProductID;
                        commonItem.ProductName = course.ProductName;
                        commonItem.LastUpdatedDate = course.LastUpdatedDate;
                        commonItem.SkillsTaught = course.SkillsTaught;
                        commonItem.Tags = course.Tags;
                        commonItem.Status = course.Status;
                        commonItem.ReleaseDate = course.ReleaseDate;
                        commonItem.NumberOfViews = course.NumberOfViews;
                        commonItem.Modules = course.Modules;
                        commonItem.Type = course.Type;
                        if (!inhouseCourseItem.Contains(commonItem))
                        {
                            inhouseCourseItem.Add(commonItem);
                        }
                    }
                }

            }
            catch (Exception excp)
            {
                Logger.Error("Unable to get In-house Ongoing Trainings " + excp.Message);
            }
            // The returned List<CommonItem> has the type GetOngoingCourseModules accepts, so it
            // can be passed on directly to fetch these courses' modules.
            return inhouseCourseItem;
        }
    }
}
