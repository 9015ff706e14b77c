/*
 * Gathers course and help-topic recommendations for recently used features and shows them in the
 * reader UI. Callers hand feature GUIDs and help topics to the single shared instance through
 * HandleIncomingGuids, which buffers them under a lock and starts a timer. When the timer fires,
 * Timer_Elapsed drains the buffers, picks one help string and calls GetRecommendations. That
 * method runs three lookups in parallel: a keyword search on the Learn service, a local database
 * lookup that fans out to Learn by course id and to CHM files, and a direct CHM search by help
 * string. The merged results, with duplicates by type and title dropped, are posted to the UI
 * dispatcher.
 */
using System.Collections.Generic;
using System.Linq;
using System;

using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.Model;

using System.Threading.Tasks;
using System.Data;
using System.Threading;
using Bentley.Connect.Advisor.UI.CHM;
using System.IO;
using System.Runtime.InteropServices;
using Bentley.Connect.Advisor.UI.Model.LearnModel;
namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// The class is a singleton: the constructor is private and the instance comes from
    /// GetInstance. State shared between caller threads and the timer thread lives in the two
    /// buffers guarded by m_TimerElapsedLock.
    /// </summary>
    class ContextualRecommender
    {
        /// <summary>
        /// Guards m_ActiveFeatureGuids and m_HelpTopic, which are filled by HandleIncomingGuids
        /// tasks and drained by Timer_Elapsed on the timer thread.
        /// </summary>
        private object m_TimerElapsedLock = new object();
        /// <summary>
        /// Serializes CHMParser creation and lookups across the Parallel.ForEach workers in
        /// GetItemsFromCHM, and also guards adds to their shared result list.
        /// </summary>
        private object m_chmFileReaderLock = new object();
        /// <summary>
        /// Holds the feature GUIDs buffered since the last timer tick; it may hold repeats, which
        /// Timer_Elapsed removes.
        /// </summary>
        private List<string> m_ActiveFeatureGuids = new List<string>();
        private List<string> m_HelpTopic = new List<string>();
        /// <summary>
        /// Debounce timer: it is started when input arrives and stopped in its own Elapsed handler,
        /// so each burst of input yields one recommendation pass after the interval.
        /// </summary>
        private System.Timers.Timer m_Timer;

        /// <summary>
        /// Fallback interval in milliseconds, used when the configured timeout cannot build a
        /// timer.
        /// </summary>
        const int RECOMMENDATION_TIMEOUT_IN_MS = 150;

        private ContextualRecommender()
        {
            try
            {
                Double processingTimer = 150;
                // On a failed parse TryParse sets processingTimer to 0, not 150. The Timer
                // constructor rejects a zero or negative interval with an exception, which the
                // catch below turns into the 150 ms fallback. For example, a timeout of "300"
                // gives 300 ms, while an empty or non-numeric value ends at 150 ms with an error
                // logged.
                Double.TryParse(SmartAdvisorInformation.RecommendationTimeOut, out processingTimer);
                m_Timer = new System.Timers.Timer(processingTimer);
            }
            catch (System.Exception e)
            {
                CALogger.Instance.Error("ContextualRecommender", e);
                m_Timer = new System.Timers.Timer(RECOMMENDATION_TIMEOUT_IN_MS);
            }
            if (m_Timer != null)
            {
                // Elapsed is raised on a thread-pool thread, which is why Timer_Elapsed posts its
                // UI update to the dispatcher.
                m_Timer.Elapsed += new System.Timers.ElapsedEventHandler(Timer_Elapsed);
            }
        }

        /// <summary>
        /// Runs the three sources concurrently and merges each one that completed with a non-null
        /// list. Each task catches its own exceptions and returns null, so a failing source is left
        /// out instead of faulting WaitAll. Merge order is Learn search, local database, then CHM,
        /// and the GroupBy keeps the first item per Type and Title, so an earlier source wins a
        /// duplicate. Returns null only if something outside the tasks throws.
        /// </summary>
        public List<CommonItem> GetRecommendations(List<string> LastNFeatureGuids, List<string> HelpString)
        {
            try
            {
                List<CommonItem> CommonItems = new List<CommonItem>();
                List<Task<List<CommonItem>>> tasksWithException = new List<Task<List<CommonItem>>>();
                tasksWithException.Add(GetLearnItemsTask(LastNFeatureGuids));
                tasksWithException.Add(GetItemsFromLocalDBTask(LastNFeatureGuids, HelpString));
                tasksWithException.Add(GetItemsFromCHM(HelpString));
                // Blocks the calling thread until all three lookups finish; Timer_Elapsed calls
                // this while holding m_TimerElapsedLock.
                Task.WaitAll(tasksWithException.ToArray());
                tasksWithException.ForEach(task =>
                {
                    if (task.Status == TaskStatus.RanToCompletion && task.Result != null)
                    {
                        CommonItems.AddRange(task.Result);
                    }
                });
                /// to remove the duplicate elements( based on title and type

                CommonItems = CommonItems.GroupBy(g => new {g.Type, g.Title })
                  .Select(g => g.First())
                  .ToList();
                return CommonItems;

            }
            catch (Exception e)
            {
                CALogger.Instance.Error("GetRecommendations", e);
                return null;
            }
        }




        /// <summary>
        /// Runs a keyword search on the Learn service. The feature GUIDs are matched against course
        /// keywords and filtered by product, language, generation and release label, with the
        /// newest courses first. Returns null for a null or empty GUID list or on any error, which
        /// makes GetRecommendations skip this source.
        /// </summary>
        private Task<List<CommonItem>> GetLearnItemsTask(List<string> LastNFeatureGuids)
        {
            return Task.Run(() =>
            {
                    using (CAScopedLogger logger = new CAScopedLogger("GetLearnItemsTask", true))
                    {
                        try
                        {
                            if (SmartAdvisorInformation.IsDeveloperMode)
                            {
                                CALogger.Instance.Info("Entering GetLearnItemsTask");
                            }


                            if (LastNFeatureGuids == null || LastNFeatureGuids.Count()==0)
                            {
                                return null;
                            }

                            // Builds an OR group. For example, ["a", "b", "c"] becomes "(a OR b OR
                            // c)", and a single GUID gives "(a)".
                            string guids = "(";
                            for (int i = 0; i < LastNFeatureGuids.Count(); i++)
                            {
                                guids += LastNFeatureGuids[i];
                                if (i < LastNFeatureGuids.Count() - 1)
                                {
                                    guids += " OR ";
                                }
                            }
                            guids += ")";
                            List<CommonItem> items = new List<CommonItem>();
                            string SecurityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.learnUrl);

                            string relatedProductIDs = null;
                            // Product 1000 is always part of the filter. For any other current
                            // product the filter becomes "(id OR 1000)", so 42 gives "(42 OR
                            // 1000)".
                            if (SmartAdvisorInformation.ProductId != 1000)
                            {
                                relatedProductIDs = "(" + SmartAdvisorInformation.ProductId + " OR 1000)";
                            }
                            else
                            {
                                relatedProductIDs = "1000";
                            }
                            // The query uses dismax matching of the GUID group against the
                            // Keywords field and asks for up to 999 rows as JSON, sorted by
                            // LastUpdatedDate descending.
                            string urlproductID = Utilities.learnUrl + "/api/v1/Learn/Course/select?q=" + guids + "&qf=Keywords &fq=RelatedProductID:" + relatedProductIDs + "&sort=LastUpdatedDate desc&rows=999&wt=json&indent=true&defType=dismax";
                            if (SmartAdvisorInformation.CurrentCultureInfo != String.Empty)
                            {
                                // English results are always allowed alongside the current
                                // culture.
                                urlproductID = urlproductID + "&fq=Language:(" + SmartAdvisorInformation.CurrentCultureInfo + " OR en)";
                            }

                            if (SmartAdvisorInformation.Generation != String.Empty)
                            {
                                urlproductID = urlproductID + "&fq=Generation:\"" + SmartAdvisorInformation.Generation + "\"";
                            }

                            if (!string.IsNullOrEmpty(SmartAdvisorInformation.ReleaseLabel))
                            {
                                // Spaces are backslash-escaped and the label is wrapped in
                                // wildcards. For example, "Update 8" becomes ReleaseLabel:*Update\
                                // 8*, which matches any stored label containing it.
                                string releaseLabel = SmartAdvisorInformation.ReleaseLabel.Replace(" ", "\\ ");
                                urlproductID = urlproductID + "&fq=ReleaseLabel:" + '*' + releaseLabel + '*';
                                // to match Release Label versions, whether 8.9 is there among Release labels info.
                            }

                            // The fetch is wrapped in Retry.Run with the retry count and failure
                            // handler from RssItemListManager. The security token is requested
                            // once, before the retries, and reused by every attempt.
                            items = Retry.Run<List<CommonItem>>(fun: () => Utilities.DeserializeFromUrl(urlproductID, SecurityToken),
                                                                     times: RssItemListManager.MAX_RETRIES, onFailure: RssItemListManager.HandleFailure);

                            // Send Items as list
                            if (items != null)
                            {
                                if (SmartAdvisorInformation.IsDeveloperMode)
                                {
                                    string ids = "Course IDs : ";
                                    CALogger.Instance.Info("Found contextual results of Learn from Live DB, Count : " + items.Count());
                                    // Developer-mode logging casts each result to LearnItem to
                                    // read its CourseID.
                                    foreach (LearnItem item in items)
                                    {
                                    ids += item.CourseID;
                                    ids += " , ";
                                    }
                                    CALogger.Instance.Info(ids);
                                }

                            }
                            return items;

                        }
                        catch (System.Exception e)
                        {
                            CALogger.Instance.Error("Something went wrong while Learn api Search during contextual recommendation ... ", e);
                            return null;
                        }
                    }
                   


            });

        }




        /// <summary>
        /// To query a local DB for all the related ids -- learn course id, document id.
        /// Get the details for the ids which are in HTML string. 
        /// </summary>
        private Task<List<CommonItem>> GetItemsFromLocalDBTask(List<string> LastNFeatureGuids, List<String> HelpStringFromMDL)
        {
            // The local database maps the feature GUIDs to Learn course ids and help ids. The
            // course ids go to GetItemsFromLearn and the help ids to GetItemsFromCHM, and both
            // tasks are awaited here. If the lookup returns null, reading ItemsFromDB.Learn
            // throws, and the method logs and returns null.
            return Task.Run(() =>
            {
                using (CAScopedLogger localScopeLogger = new CAScopedLogger("GetItemsFromLocalDBTask", true))
                {
                    try
                    {
                        if (SmartAdvisorInformation.IsDeveloperMode)
                        {
                            CALogger.Instance.Info("Entering GetItemsFromLocalDBTask");
                        }

                        List<CommonItem> CommonItems = new List<CommonItem>();
                        RecommendedContent ItemsFromDB = GetRecommendedCoursesFromLocalDB(LastNFeatureGuids);
                        List<Task<List<CommonItem>>> tasksWithException = new List<Task<List<CommonItem>>>();
                        // The Learn task is started even when ItemsFromDB.Learn is null or empty;
                        // GetItemsFromLearn then returns an empty list.
                        tasksWithException.Add(GetItemsFromLearn(ItemsFromDB.Learn));
                        List<String> HelpIdsToProcess = new List<String>();
                        if (ItemsFromDB.Documentation != null && ItemsFromDB.Documentation.Count > 0)
                        {
                            ItemsFromDB.Documentation.ForEach((String helpID) =>
                            {
                                if (!string.IsNullOrEmpty(helpID))
                                {
                                    // Help ids already in the caller's help strings are skipped,
                                    // because GetRecommendations searches the CHM files for those
                                    // directly.
                                    if (!HelpStringFromMDL.Contains(helpID))
                                    {
                                        HelpIdsToProcess.Add(helpID);
                                    }
                                }
                            });
                            // The CHM task is added only when ids remain, so an empty id list
                            // starts no CHM search.
                            if (HelpIdsToProcess.Count() > 0)
                            {
                                tasksWithException.Add(GetItemsFromCHM(HelpIdsToProcess));
                            }
                        }

                        Task.WaitAll(tasksWithException.ToArray());
                        tasksWithException.ForEach(task =>
                        {
                            if (task.Status == TaskStatus.RanToCompletion && task.Result != null)
                            {
                                CommonItems.AddRange(task.Result);
                            }
                        });

                        return CommonItems;
                    }
                    catch (System.Exception e)
                    {
                        CALogger.Instance.Error("Something went wrong while Learn api Search during contextual recommendation ... ", e);
                        return null;
                    }
                }

            });
        }


        /// <summary>
        /// Fetches Learn courses by exact CourseID; for example, ids ["12", "34"] query
        /// CourseID:(12 OR 34). Returns an empty list for null or no ids, and null on error.
        /// </summary>
        private Task<List<CommonItem>> GetItemsFromLearn(List<string> LearnID)
        {
            return Task.Run(() =>
            {
                using (CAScopedLogger localScopeLogger = new CAScopedLogger("GetItemsFromLearnDBTask", true))
                {
                    try
                    {
                        List<CommonItem> CommonItems = new List<CommonItem>();
                        if (SmartAdvisorInformation.IsDeveloperMode)
                        {
                            CALogger.Instance.Info("Entering GetItemsFromLearnLocalDB");
                        }

                        if ((LearnID != null) && (LearnID.Count() > 0))
                        {
                            string guids = "(";
                            for (int i = 0; i < LearnID.Count(); i++)
                            {
                                guids += LearnID[i];
                                if (i < LearnID.Count() - 1)
                                {
                                    guids += " OR ";
                                }
                            }
                            guids += ")";
                            string SecurityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.learnUrl);
                            string urlLearn = Utilities.learnUrl + "/api/Learn/Course/select?q=CourseID:" + guids + "&wt=json&indent=false";
                            List<CommonItem> Learnitems = Retry.Run<List<CommonItem>>(fun: () => Utilities.DeserializeFromUrl(urlLearn, SecurityToken),
                                                                     times: RssItemListManager.MAX_RETRIES, onFailure: RssItemListManager.HandleFailure);

                            if (Learnitems != null)
                            {
                                if (SmartAdvisorInformation.IsDeveloperMode)
                                {
                                    string ids = "Course IDs : ";
                                    CALogger.Instance.Info("Found contextual results of Learn from Local DB, Count : " + Learnitems.Count());
                                    foreach (LearnItem item in Learnitems)
                                    {
                                        ids += item.CourseID;
                                        ids += " , ";
                                    }
                                    CALogger.Instance.Info(ids);
                                }


                                // Items are taken in the order the service returns them. A later
                                // item whose title equals an earlier one, ignoring case, is
                                // dropped, so the first copy stays in the list.
                                foreach (CommonItem item in Learnitems)
                                {
                                    /// Items of the current product get relevance 1
                                    if (!String.IsNullOrEmpty(((LearnItem)item).ProductID))
                                    {
                                        // ProductID is compared as a string with the current
                                        // product id converted to text, so "42" matches product 42
                                        // but "042" does not. Items that don't match keep the
                                        // Relevance they arrived with.
                                        if (String.Compare(((LearnItem)item).ProductID, SmartAdvisorInformation.ProductId.ToString()) == 0)
                                        {
                                            item.Relevance = 1.0;
                                        }
                                    }
                                    /// Ignore adding to list if an item with the same title is already present.
                                    if (!CommonItems.Exists(x => x.Title.ToLower() == item.Title.ToLower()))
                                    {
                                        CommonItems.Add(item);
                                    }
                                }
                            }
                        }
                        return CommonItems;
                    }
                    catch (System.Exception e)
                    {
                        CALogger.Instance.Error(e.Message);
                        return null;
                    }
                }
            });
        }


        /// <summary>
        /// Searches the configured CHM files for each document id and turns the hits into items
        /// whose title and description come from the topic HTML. Returns an empty list when there
        /// are no ids or no CHM files, and null on error.
        /// </summary>
        private Task<List<CommonItem>> GetItemsFromCHM(List<String> DocumentID)
        {
            return Task.Run(() =>
            {
                try
                {
                    List<CommonItem> CommonItems = new List<CommonItem>();

                    if (DocumentID != null && DocumentID.Count() > 0)
                    {
                        CALogger.Instance.Debug("Fetching of topic in CHM file started");
                        Func<List<CHMItem>> getItemsFromChmFunc = new Func<List<CHMItem>>
                        (

                            () =>
                            {
                                List<CHMItem> chmItemLists = new List<CHMItem>();
                                if (SmartAdvisorInformation.ChmFileList != null && SmartAdvisorInformation.ChmFileList.Count > 0)
                                {
                                   
                                    foreach (string DocID in DocumentID)
                                    {
                                        
                                        // Files are searched in parallel, but the lock around the
                                        // parser means only one file is opened and queried at a
                                        // time. The parallel part mainly overlaps the row copying.
                                        Parallel.ForEach(SmartAdvisorInformation.ChmFileList, fullFile =>
                                        {
                                            if (File.Exists(fullFile))
                                            {
                                                DataTable foundHelpTopics = null;
                                                lock (m_chmFileReaderLock)
                                                {
                                                // A lookup runs only while the shared list is still
                                                // empty, which is checked under the same lock used
                                                // for adding. Once any document id yields hits,
                                                // later ids in the outer loop find a non-empty list
                                                // and are not searched. Files whose lookup already
                                                // ran in the same parallel pass can still add their
                                                // rows.
                                                CHMParser parser = new CHMParser(fullFile);
                                                    // same topics may be present in smaa terminal differently. so search only until results are found
                                                    if (chmItemLists.Count == 0)
                                                    {
                                                        // The lookup key is the document id with "?"
                                                        // appended.
                                                        foundHelpTopics = parser._reader.FindDetailsOnHelpID(DocID + "?");
                                                    }

                                                }
                                                if (foundHelpTopics != null && foundHelpTopics.Rows != null && foundHelpTopics.Rows.Count > 0)
                                                {
                                                    // Rows are copied into a new table before being read
                                                    // through its DefaultView.
                                                    DataTable output = foundHelpTopics.AsEnumerable().CopyToDataTable<DataRow>();
                                                    if (output != null)
                                                    {
                                                        foreach (DataRowView createdView in output.DefaultView)
                                                        {
                                                            CHMItem item = new CHMItem();
                                                            item.Title = createdView["Title"].ToString();
                                                            // Backslashes in the URL and the file path are
                                                            // doubled, so a path like a\b.chm becomes a\\b.chm.
                                                            item.URL = createdView["URL"].ToString().Replace(@"\", @"\\");
                                                            item.Locale = createdView["Locale"].ToString();
                                                            item.FileName = fullFile.Replace(@"\", @"\\");
                                                            item.Location = createdView["Location"].ToString();
                                                            item.Description = createdView["Description"].ToString();

                                                            lock (m_chmFileReaderLock)
                                                            {
                                                                chmItemLists.Add(item);
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                        }
                                        );
                                    }
                                }
                                return chmItemLists;

                            }
                         );

                        
                        // Retry.Run reruns the whole search on failure, and each attempt starts
                        // from a fresh empty list.
                        List<CHMItem> items = Retry.Run<List<CHMItem>>(fun: () => getItemsFromChmFunc(),
                                                                       times: RssItemListManager.MAX_RETRIES, onFailure: RssItemListManager.HandleFailure);
                        CALogger.Instance.Debug("Fetching topic in CHM file Finished");

                       
                        if (items != null && items.Count > 0)
                        {
                            foreach (var item in items)
                            {
                                string title = item.Title;
                                // Title is passed by reference, so an empty title can be filled
                                // from the topic's title element while the description is reduced
                                // to its first paragraph.
                                item.Description = extractDescription(item.Description, ref title);
                                item.Title = title;
                            }
                            CommonItems.AddRange(items);
                        }
                    }
                    return CommonItems;
                }
                catch (System.Exception e)
                {
                    CALogger.Instance.Error(e.Message);
                    return null;
                }
            });
        }

        /// <summary>
        /// Parses HTML through an MSHTML document created from its COM class id. If title is empty,
        /// it takes the text of the title element, the last one if there are several. The return
        /// value is the text of the first P element. Any exception, or HTML with no P element,
        /// yields an empty string, and title may already have been changed by then.
        /// </summary>
        private string extractDescription(string description, ref string title)
        {
            try
            {
                var doc = (mshtml.HTMLDocument)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("25336920-03F9-11CF-8FD0-00AA00686F13")));
                mshtml.IHTMLDocument2 doc2 = (mshtml.IHTMLDocument2)doc;
                doc2.write(description);

                if (title == "")
                {
                    var headers = doc.getElementsByTagName("title");
                    foreach (mshtml.IHTMLElement element in headers)
                    {
                        title = element.innerText;
                    }

                }
                var paragraphs = doc.getElementsByTagName("P");
                foreach (mshtml.IHTMLElement element in paragraphs)
                {
                    return element.innerText;
                }
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Builds the feature-sequence keys for the local database: every suffix of the feature
        /// list with at least three ids, joined by commas, plus the last id alone. For [A, B, C, D]
        /// the loop gives "A,B,C,D" and "B,C,D", stops at i = 2 because 4 - 2 is not above 2, and
        /// then "D" is appended. Two ids [A, B] give only "B". An empty or null list throws inside
        /// the try, is logged, and null is returned.
        /// </summary>
        private RecommendedContent GetRecommendedCoursesFromLocalDB(List<string> LastNActiveFeatures)
        {
            RecommendedContent content = null;
            try
            {
                string guids = "";
                List<string> featureIds = new List<string>();

                int featureCount = LastNActiveFeatures.Count();
                for (int i = 0; i < featureCount && featureCount - i > 2; i += 1)
                {
                    for (int j = i; j < LastNActiveFeatures.Count(); j++)
                    {
                        guids += LastNActiveFeatures[j].ToString();
                        if (j < LastNActiveFeatures.Count() - 1)
                        {
                            guids += ",";
                        }

                    }
                    featureIds.Add(guids);
                    guids = "";
                }
                featureIds.Add(LastNActiveFeatures[featureCount - 1].ToString());
                content = ContextualAdvisorDatabase.GetSearchResults(featureIds, SmartAdvisorInformation.Generation, SmartAdvisorInformation.ReleaseLabel, SmartAdvisorInformation.ProductId);
            }
            catch (System.Exception ex)
            {
                CALogger.Instance.Error(ex.Message);
            }
            return content;

        }

        private static object s_SingletonConstructorLock = new object();
        private static ContextualRecommender s_SingletonInstance = null;

        /// <summary>
        /// Creates the instance lazily under a static lock, so concurrent first calls share one
        /// object and one timer.
        /// </summary>
        internal static ContextualRecommender GetInstance()
        {
            lock (s_SingletonConstructorLock)
            {
                if (s_SingletonInstance == null)
                {
                    s_SingletonInstance = new ContextualRecommender();
                }

                return s_SingletonInstance;
            }
        }

        /// <summary>
        /// Returns at once, and the buffering runs on a pool thread. Input that arrives while the
        /// timer runs joins the pending batch, and the first input after a tick starts the timer
        /// again. While a recommendation pass holds m_TimerElapsedLock, the task waits at the lock
        /// until that pass ends.
        /// </summary>
        internal void HandleIncomingGuids(List<string> LastActiveFeatures, List<string> HelpTopic)
        {
            Task.Run(() =>
            {
                lock (m_TimerElapsedLock)
                {
                    m_ActiveFeatureGuids.AddRange(LastActiveFeatures);
                    m_HelpTopic.AddRange(HelpTopic);
                }
                // The timer is started only when it is disabled, so the deadline stays the one set
                // by the first input. A steady stream of input therefore does not push the pass
                // back.
                if (m_Timer != null && !m_Timer.Enabled)
                {
                    m_Timer.Start();
                }
            });
        }

        /// <summary>
        /// Handles one batch under m_TimerElapsedLock, so the snapshot, the clearing of the buffers
        /// and the whole recommendation pass happen without new input mixing in.
        /// </summary>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                List<string> activeGuids = null;
                List<string> helpTopic = null;
                lock (m_TimerElapsedLock)
                {
                    //Print Guids
                    if (SmartAdvisorInformation.IsDeveloperMode)
                    {
                        string guidsList = "";
                        CALogger.Instance.Info("Starting to process the following guids for Live Recommendations ");
                        m_ActiveFeatureGuids.ForEach(guid =>
                        {
                            guidsList += guid;
                            guidsList += " ";
                        });
                        CALogger.Instance.Info(guidsList);
                    }

                    if (m_Timer != null)
                    {
                        // The timer is stopped first so that, with its default AutoReset, it does
                        // not fire again while the pass runs; HandleIncomingGuids starts it for
                        // the next batch.
                        m_Timer.Stop();
                    }
                    // Copies are taken before clearing, so the pass works on a stable snapshot.
                    activeGuids = new List<string>(m_ActiveFeatureGuids);
                    helpTopic = new List<string>(m_HelpTopic);
                    m_ActiveFeatureGuids.Clear();
                    m_HelpTopic.Clear();

                    //remove repeated elements
                    activeGuids = activeGuids.Distinct().ToList();

                    List<string> HelpString = new List<string>();
                    string HelpStrings = null;
                    // Each help topic is read as a label, a space, then the help string. The text
                    // after the first space is trimmed and kept, and the loop stops at the first
                    // non-empty result; for example, ["X", "Topic  abc "] skips "X", which has no
                    // space, and yields ["abc"]. A topic that trims to empty is still added and
                    // the search goes on, while an empty topic is skipped.
                    foreach (string s in helpTopic)
                    {
                        if (s.Length > 0)
                        {
                            int posAfterLabelText = s.IndexOf(" ") + 1;
                            if (posAfterLabelText > 0)
                            {
                                HelpStrings = s.Substring(posAfterLabelText);
                                HelpStrings = HelpStrings.Trim();
                                HelpString.Add(HelpStrings);
                                if (HelpStrings.Length > 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    List<CommonItem> recommendations = GetRecommendations(activeGuids, HelpString);
                    // Elapsed runs off the UI thread, so the display call is posted to the WPF
                    // dispatcher. A null result from GetRecommendations shows nothing.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (recommendations != null)
                        {
                            UIController.RSSReaderUI.rssReader.DisplayLiveRecommendations(recommendations);
                        }
                    }));
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged and swallowed. If one is thrown after the timer was
                // stopped, the timer stays stopped until the next input arrives.
                CALogger.Instance.Error("Timer_Elapsed",ex);
            }

        }







    }
}
