/*
 * Loads the knowledge map from one of two service sources into a list of common items. It also
 * passes access lookups and QA uploads, updates and delete-status changes straight through to
 * KnowledgeMapService. Each method logs and swallows any exception, so callers never see a
 * failure. The fetch methods return whatever items were copied before the failure, and
 * GetAccessList returns an empty string. Both fetch methods overwrite the same static
 * knowledgeMapItemsList, so it holds the result of whichever ran last.
 */
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.KnowledgeMap;
using Bentley.Connect.Advisor.Logging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Bentley.Connect.Advisor.Business.DataManagers
{
    /// <summary>
    /// Manages some of the knowledge map data operations that need to be done in the Business layer
    /// </summary>
    public static class KMapRecorderDataManager
    {
        /// <summary>
        /// Each fetch replaces this list; it keeps the fetched KnowledgeMapItem objects, while the
        /// returned list holds the same objects typed as CommonItem.
        /// </summary>
        public static List<KnowledgeMapItem> knowledgeMapItemsList;
        public static List<CommonItem> CacheKnowledgeMap()
        {
            List<CommonItem> commonItemList = new List<CommonItem>();

            try
            {
                knowledgeMapItemsList = KnowledgeMapService.FetchKnowledgeMap();
                // The copy runs on a thread-pool task, but the caller blocks on WaitAll at once,
                // so only one thread fills the list and it is complete on return. A failure inside
                // the task, such as a null fetch result, surfaces from WaitAll as an
                // AggregateException and lands in the catch.
                Task t = Task.Run(() =>
                  {
                      foreach (var item in knowledgeMapItemsList)
                      {
                          commonItemList.Add(item);
                      }
                  });
                Task.WaitAll(t);
            }
            catch (Exception e)
            {
                Logger.Error("Unable to get data from CacheKnowledgeMap " + e.Message);
                // Returns the list as far as it was filled, which is empty when the fetch itself
                // threw.
                return commonItemList;
            }
            return commonItemList;
        }

        public static List<CommonItem> CacheKnowledgeMapQA()
        {
            List<CommonItem> commonItemList = new List<CommonItem>();
            try
            {
                knowledgeMapItemsList = KnowledgeMapService.FetchKnowledgeMapFromQA();
                // Same copy as CacheKnowledgeMap; only the source is the QA fetch.
                Task t = Task.Run(() =>
                {
                    foreach (var item in knowledgeMapItemsList)
                    {
                        commonItemList.Add(item);
                    }
                });
                Task.WaitAll(t);
            }
            catch (Exception e)
            {
                Logger.Error("Unable to get data from CacheKnowledgeMap " + e.Message);
                return commonItemList;
            }
            return commonItemList;
        }

        public static string GetAccessList(string guid)
        {
            string content = string.Empty;
            try
            {
                // If the service throws, content is still string.Empty, so callers get an empty
                // string rather than an exception.
                content = KnowledgeMapService.GetAccessList(guid);
                return content;
            }
            catch (Exception e)
            {
                Logger.Error("Unable to get the access" + e.Message);
                return content;
            }
        }
        public static void UpdateDeleteStatusFromQA(string json)
        {
            try
            {
                KnowledgeMapService.UpdateDeleteStatusFromQA(json);
            }
            catch (Exception e)
            {
                Logger.Error("Unable to Update delete status from QA." + e);
            }
        }

        public static void UploadKMapToQA(string json)
        {
            try
            {
                KnowledgeMapService.UploadKMapToQA(json);
            }
            catch (Exception e)
            {
                Logger.Error("Unable to Upload KMap to QA" + e);
            }
        }

        public static void UpdateKMapToQA(string json)
        {
            try
            {
                KnowledgeMapService.UpdateKMapToQA(json);
            }
            catch (Exception e)
            {
                Logger.Error("Unable to Update KMap to QA" + e);
            }
        }
    }
}
