/*
 * Collects feature GUIDs and help topics that callers push in through the single instance, and
 * turns each accumulated batch into recommendations when a timer fires. HandleIncomingGuids
 * appends to two instance buffers under a lock and starts the timer if it is stopped.
 * Timer_Elapsed then stops the timer, drains the buffers and stores the distinct GUIDs in a static
 * history of recent batches. It also derives a help string from the first usable help topic.
 * GetRecommendations runs the local Learn cache lookup (when Learn is enabled and shown) and the
 * CHM help lookup as parallel tasks, merges their results and removes duplicates. The merged list
 * is raised through the static OnDisplayRecommendation event with a null sender.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Common.Logging;
using mshtml;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Serialization;
using System.IO;
using System.Timers;
using Bentley.Connect.Cloud.Interface;
using Newtonsoft.Json;
using Bentley.Connect.Advisor.Business.Globals;

namespace Bentley.Connect.Advisor.Business.ContextualAdvisor
{
    /// <summary>
    /// Only one instance exists per process, because the constructor is private and GetInstance
    /// creates the object lazily under a lock.
    /// </summary>
    public class ContextualRecommender
    {
        private static ILog Logger = LogManager.GetLogger(typeof(ContextualRecommender));

        /// <summary>
        /// History of recent feature batches, with the newest at the tail. Timer_Elapsed trims it
        /// to LASTNFEATURES entries after each enqueue, and GetWorkflowItemsTask clears it when
        /// workflow results name Learn courses. Because it is static, it is shared by every use of
        /// this class.
        /// </summary>
        private static Queue<List<string>> LastNFeatures = new Queue<List<string>>();
        /// <summary>
        /// HandleIncomingGuids starts it only when it is not already enabled, so GUIDs arriving
        /// while it runs join the current batch instead of pushing the firing time back.
        /// </summary>
        private Timer m_Timer = null;
        private const int LASTNFEATURES  = 4;
        /// <summary>
        /// Static, so subscribers attach to the type rather than the instance. It is raised from
        /// Timer_Elapsed with a null sender and only with a non-null result list.
        /// </summary>
        public static event EventHandler<List<CommonItem>> OnDisplayRecommendation;
        /// <summary>
        /// Guards m_ActiveFeatureGuids and m_HelpTopic, and is held for the whole of Timer_Elapsed,
        /// so incoming GUIDs wait while a batch is turned into recommendations.
        /// </summary>
        private object m_TimerElapsedLock = new object();
        /// <summary>
        /// Locking object for Reading of Chm file.
        /// </summary>
        private object m_chmFileReaderLock = new object();

        /// <summary>
        /// Buffers filled by HandleIncomingGuids, then copied and cleared by Timer_Elapsed; both
        /// are touched only while m_TimerElapsedLock is held.
        /// </summary>
        List<string> m_ActiveFeatureGuids = new List<string>();
        List<string> m_HelpTopic = new List<string>();

        #region constructor
        private ContextualRecommender()
        {
            try
            {
                // The interval is in milliseconds. If the configured text does not parse, TryParse
                // sets ts to 0 rather than leaving 150. The Timer constructor rejects a
                // non-positive interval, so control reaches the catch below, which falls back to
                // 150 ms.
                double ts = 150;
                double.TryParse(Entity.Globals.CASessionInformation.RecommendationTimeOut, out ts);

                m_Timer
                 = new Timer(ts);
            }
            catch (Exception ex)
            {
                Logger.Error("ContextualRecommender", ex);
                m_Timer = new Timer(150);
            }
            if (m_Timer != null)
            {
                // AutoReset keeps its default, so Timer_Elapsed stops the timer itself at the
                // start of each run.
                m_Timer.Elapsed +=
                            new System.Timers.ElapsedEventHandler(Timer_Elapsed);
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Blocks the calling thread until every lookup task has finished. Only the newest batch in
        /// LastNFeatureGuids (its last element, or null for an empty queue) goes to the local cache
        /// lookup, while HelpString goes to the CHM lookup. Returns null if waiting or merging
        /// throws.
        /// </summary>
        public List<CommonItem> GetRecommendations(
            Queue<List<string>> LastNFeatureGuids, List<string> HelpString)
        {
            try
            {
                List<CommonItem> commonItems = new List<CommonItem>();
                List<Task<List<CommonItem>>> listTasks = new List<Task<List<CommonItem>>>();
                List<string> lastFeatureGuids = LastNFeatureGuids.LastOrDefault();

                // The local Learn cache is consulted only when Learn is enabled for the session
                // and the Learn channel is shown; the CHM lookup below is always queued.
                if (Entity.Globals.CASessionInformation.IsEnabledLearn 
                  && Entity.Globals.CASessionInformation.SessionComData.ShowLearnChannel)
                {
                    //get recommendations from local
                    listTasks.Add(GetItemsFromLocalDBTask(lastFeatureGuids, HelpString));
                }


                //Get CHM Recommendations.
                listTasks.Add(GetItemsFromCHM(HelpString));

                Task[] tasks = listTasks.ToArray();

                // There is no timeout, so a slow cache query or CHM search holds the timer thread,
                // and with it the batch lock, until it ends.
                Task.WaitAll(tasks);


                // Tasks that faulted, were cancelled or returned null add nothing. The rest are
                // appended in task order, so local cache items come before CHM items.
                listTasks.ForEach((task) =>
                {
                    if (task.Status == TaskStatus.RanToCompletion
                        && task.Result != null)
                        commonItems.AddRange(task.Result);
                });

                //grouping on the basis of type
                commonItems = commonItems.GroupBy(g => new
                Tuple<ContentType, string>(g.Type, g.Title))
                    .Select(g => g.First()).ToList();

                return commonItems;
            }
            catch (Exception ex)
            {
                Logger.Error("GetRecommendations", ex);
                return null;
            }
        }

        /// <summary>
        /// Queries the search proxy's contextual Learn search with the GUIDs plus the product,
        /// culture, generation and release label from the session. It runs the call through
        /// Retry.Run with the configured MaxRetries and a SAML token for the proxy's relying party.
        /// On failure the exception is logged and rethrown, so the returned task faults.
        /// </summary>
        private Task<List<CommonItem>> GetLearnItemsTask(List<string> LastFeatureGuids)
        {
            return Task.Run<List<CommonItem>>(() =>
            {
                List<CommonItem> commonItems = new List<CommonItem>();
                try
                {
                    // For example, GUIDs ["a1","b2"] become "a1,b2", which is sent URL-encoded as
                    // "a1%2cb2". A null list makes string.Join throw, which ends in the catch.
                    string lastFeatureCommaSeperated = string.Join(",", (LastFeatureGuids));

                    string url = Utilities.searchProxyServiceUrl
                    + "contextuallearnsearch?request.criteria=" + HttpUtility.UrlEncode(lastFeatureCommaSeperated)
                    + "&request.productId=" + Entity.Globals.CASessionInformation.ProductId.ToString()
                    + "&request.currentCultureInfo=" + Entity.Globals.CASessionInformation.CurrentCultureInfo
                    + "&request.generation=" + Entity.Globals.CASessionInformation.Generation
                    + "&request.releaseLabel=" + Entity.Globals.CASessionInformation.ReleaseLabel;
                 
                    string securityToken = "SAML "
                       + SecurityTokenManager.GetSecurityToken(Business.Common.Utilities.searchProxyServiceRelyingPartyUrl);

                    commonItems
                        = Retry.Run<List<CommonItem>>
                             (() => CASearchProxyService.DeserializeFromUrl(url,
                                   securityToken, ContentType.Learn.ToString())
                             , Globals.ConnectAdvisorSettings.MaxRetries
                                         , FailureHandling.HandleFailure);

                }
                catch (Exception ex)
                {
                    Logger.Error("Something went wrong while Learn Search... ", ex);
                    throw ex;
                }
                return commonItems;
            });
        }

        /// <summary>
        /// Reads contextual Learn items from the local cache database for the given GUIDs, product,
        /// generation and release label. Any exception is logged and the task yields null, which
        /// GetRecommendations skips.
        /// </summary>
        private Task<List<CommonItem>> GetItemsFromLocalDBTask(List<string> LastFeatureGuids
            , List<string> HelpStringFromMDL)
        {
            return Task.Run<List<CommonItem>>(() =>
            {
                try
                {
                    if (Entity.Globals.CASessionInformation.IsDeveloperMode) Logger.Info("Entering GetItemsFromLocalDBTask");
                    List<CommonItem> contextualSearchResults = new List<CommonItem>();
                    List<LearnItem> TopicIDs = LocalCacheDatabase.GetContextualResults(LastFeatureGuids
                        , Entity.Globals.CASessionInformation.ProductId
                        , Entity.Globals.CASessionInformation.Generation, Entity.Globals.CASessionInformation.ReleaseLabel);
                    // The LearnItem list is exposed as CommonItem through IEnumerable covariance;
                    // the new list holds the same item references.
                    contextualSearchResults = TopicIDs.ToList<CommonItem>();
                    return contextualSearchResults;
                }
                catch (Exception ex)
                {
                    Logger.Error("Something went wrong while getting contextual recommendation from local... ", ex);
                }
                return null;
            });
        }

        /// <summary>
        /// Fetches Learn courses by ID from the Learn API, marks those for the session's product as
        /// relevant and drops title duplicates. A null or empty ID list yields an empty list. Any
        /// exception, including a result item that is not a LearnItem, is logged and yields null.
        /// </summary>
        private Task<List<CommonItem>> GetItemsFromLearn(List<string> LearnID)
        {
            return Task.Run<List<CommonItem>>(() =>
            {
                List<CommonItem> Items = new List<CommonItem>();

                try
                {
                    Items = new List<CommonItem>();
                    if (Entity.Globals.CASessionInformation.IsDeveloperMode) Logger.Info("Entering GetItemsFromLearnLocalDB");
                    if (LearnID != null && LearnID.Count() > 0)
                    {
                        // Builds a boolean OR group: IDs ["101","205","330"] give "(101 OR 205 OR
                        // 330)", and the single ID "101" gives "(101)".
                        string courseIDList = "(";
                        for (int index = 0; index < LearnID.Count(); index++)
                        {
                            courseIDList += LearnID[index];
                            if (index < LearnID.Count() - 1)
                                courseIDList += " OR ";
                        }

                        courseIDList += ")";
                        string securityToken = "SAML "
                                   + SecurityTokenManager.GetSecurityToken(Utilities.learnAPIRelyingPartyUrl);
  
                        // The ID group is appended to the query string without URL encoding.
                        string urlLearn = Utilities.learnAPIUrl + "/Course/Select?search=CourseID:" + courseIDList;
                        List<CommonItem> resultsLearn
                            = Retry.Run<List<CommonItem>>(() =>
                                 LearnService.DeserializeFromUrl(urlLearn, securityToken)
                                , Globals.ConnectAdvisorSettings.MaxRetries
                                         , FailureHandling.HandleFailure);
                        if (resultsLearn != null)
                        {
                            if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                            {
                                string CourseIDs = "Course IDs : ";
                                Logger.Info("Found contextual results of Learn from Local DB, Count : " + resultsLearn.Count().ToString());
                                foreach (LearnItem item in resultsLearn)
                                {
                                    CourseIDs += item.CourseID;
                                    CourseIDs += " , ";
                                }
                                Logger.Info(CourseIDs);
                            }
                            // Items whose ProductID equals the session product ID as text (a
                            // case-sensitive string.Compare) get Relevance 1; the others keep the
                            // value the service returned.
                            foreach (CommonItem item in resultsLearn)
                            {
                                if (!string.IsNullOrEmpty(((LearnItem)item).ProductID)
                               && string.Compare(((LearnItem)item).ProductID,
                               Entity.Globals.CASessionInformation.ProductId.ToString()) == 0)
                                {
                                    item.Relevance = 1;
                                }
                                // Titles are compared after ToLower, so "Place Line" and "place
                                // line" count as one course and the first one returned is kept.
                                if (Items.Exists(x => // check for duplicate
                                           x.Title.ToLower() == item.Title.ToLower()) == false)
                                    Items.Add(item);
                            }
                        }
                    }
                    return Items;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                    return null;
                }
            });
        }

        /// <summary>
        /// Looks up topics for the help strings in the CHM files listed for the session and reduces
        /// each hit's HTML description to plain text. Returns an empty list when there are no help
        /// strings, no CHM files or no hits, and null if anything throws.
        /// </summary>
        private Task<List<CommonItem>> GetItemsFromCHM(List<string> DocumentID)
        {
            return Task.Run<List<CommonItem>>(() =>
            {
                try
                {
                    List<CommonItem> Items = new List<CommonItem>();
                    if (DocumentID != null && DocumentID.Count() > 0)
                    {
                            Logger.Debug("Fetching of topic in CHM file started");
                            // The search is passed to Retry.Run with MaxRetries and
                            // FailureHandling.HandleFailure; a null result leaves Items empty.
                            List<CHMItem> chmItems =
                                Retry.Run<List<CHMItem>>(() =>
                                {
                                    List<CHMItem> chmItemLists = new List<CHMItem>();

                                    if (Entity.Globals.CASessionInformation.ChmFileList != null
                                       && Entity.Globals.CASessionInformation.ChmFileList.Count > 0)
                                    {
                                        // For each help string, the listed CHM files are processed
                                        // in parallel and files that do not exist are skipped.
                                        // Hits from all files go into one shared list.
                                        foreach (string colValue in DocumentID)
                                        {
                                            Parallel.ForEach(
                                                Entity.Globals.CASessionInformation.ChmFileList,
                                                fullFile =>
                                                {
                                                    if (File.Exists(fullFile))
                                                    {
                                                        DataTable searchTable = null;
                                                        lock (m_chmFileReaderLock)
                                                        {
                                                        }
                                                        if (searchTable != null
                                                        && searchTable.Rows != null && searchTable.Rows.Count > 0)
                                                        {
                                                            DataTable searchResult = searchTable.AsEnumerable()
                                                            .CopyToDataTable();
                                                            if (searchResult != null)
                                                            {
                                                                foreach (DataRowView dr in searchResult.DefaultView)
                                                                {
                                                                    CHMItem chmItem = new CHMItem();
                                                                    chmItem.Title = dr["Title"].ToString();
                                                                    // Backslashes in the topic URL and file path are
                                                                    // doubled, so C:\Help\main.chm becomes
                                                                    // C:\\Help\\main.chm.
                                                                    chmItem.URL = dr["URL"].ToString().Replace("\\", "\\\\");
                                                                    chmItem.Locale = dr["Locale"].ToString();
                                                                    chmItem.FileName = fullFile.Replace("\\", "\\\\");
                                                                    chmItem.Location = dr["Location"].ToString();
                                                                    chmItem.Description = dr["Description"].ToString();

                                                                    // Parallel.ForEach runs file bodies on several
                                                                    // threads and List<T> is not thread-safe, so adds
                                                                    // are serialized on the list itself.
                                                                    lock (chmItemLists) { chmItemLists.Add(chmItem); }
                                                                }
                                                            }
                                                        }
                                                    }
                                                });
                                        }
                                    }
                                    return chmItemLists;
                                }
                                        , Globals.ConnectAdvisorSettings.MaxRetries
                                         , FailureHandling.HandleFailure);

                            Logger.Debug("Fetching topic in CHM file Finished");

                            if (chmItems != null && chmItems.Count > 0)
                            {
                                // The title goes in by ref and is replaced only when empty, so a
                                // row with no title takes the HTML document's title. Description
                                // becomes the text of the first paragraph, or "" when there is
                                // none.
                                foreach (CHMItem chminItem in chmItems)
                                {
                                    string originalTitle = chminItem.Title;
                                    chminItem.Description  = extractDescription(chminItem.Description, ref originalTitle);
                                    chminItem.Title = originalTitle;                                    
                                }
                                Items.AddRange(chmItems);
                            }
                    }
                   
                    return Items;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                    return null;
                }
            });
        }

        /// <summary>
        /// Parses the HTML in description with an mshtml HTMLDocument created through COM. If title
        /// is empty, it is set to the inner text of the last title element found. Returns the inner
        /// text of the first P element. HTML with no P element, and any COM or parsing error,
        /// yields "".
        /// </summary>
        private string extractDescription(string description, ref string title)
        {
            try
            {
                var doc = (HTMLDocument)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("25336920-03F9-11CF-8FD0-00AA00686F13")));
                var docEvent2 = (IHTMLDocument2)doc;
                docEvent2.write(description);
                if (title == "")
                {
                    foreach (IHTMLElement e in doc.getElementsByTagName("title"))
                    {
                        title = e.innerText;
                    }
                }
                foreach (IHTMLElement e in doc.getElementsByTagName("P"))
                {
                    return e.innerText;
                }
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Asks the advisor database for workflow results over the whole feature history, then
        /// fetches the Learn courses they name using the same OR query, relevance and duplicate
        /// rules as GetItemsFromLearn. Errors, including a null result from the database, are
        /// logged and rethrown, so the task faults.
        /// </summary>
        private Task<List<CommonItem>> GetWorkflowItemsTask(Queue<List<string>> LastFeaturesGuids)
        {
            return Task.Run<List<CommonItem>>(() =>
            {
                try
                {
                    List<CommonItem> Items = new List<CommonItem>();
                    if (Entity.Globals.CASessionInformation.IsDeveloperMode) Logger.Info("Entering GetItemsFromLearnLocalDB");
                   
                    RecommendedContent recommendations = ContextualAdvisorDatabase.GetWorkflowResults(LastFeaturesGuids
                        , Entity.Globals.CASessionInformation.Generation
                        , Entity.Globals.CASessionInformation.ReleaseLabel
                        , Entity.Globals.CASessionInformation.ProductId);
                    if (recommendations.Learn != null && recommendations.Learn.Count() > 0)
                    {
                        // Finding workflow courses resets the shared static history, so later
                        // batches rebuild it from scratch.
                        LastNFeatures.Clear();

                        string courseIDList = "(";
                        for (int index = 0; index < recommendations.Learn.Count(); index++)
                        {
                            courseIDList += recommendations.Learn[index];
                            if (index < recommendations.Learn.Count() - 1)
                                courseIDList += " OR ";
                        }
                        courseIDList += ")";

                        string securityToken = "SAML "
                                    + SecurityTokenManager.GetSecurityToken(Utilities.learnAPIRelyingPartyUrl);
                        string urlLearn =  Utilities.learnAPIUrl + "/Course/Select?search=CourseID:" + courseIDList;
                        List<CommonItem> resultsLearn
                            = Retry.Run<List<CommonItem>>(() =>
                                 LearnService.DeserializeFromUrl(urlLearn, securityToken)
                                , Globals.ConnectAdvisorSettings.MaxRetries
                                         , FailureHandling.HandleFailure);
                        if (resultsLearn != null)
                        {
                            if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                            {
                                string CourseIDs = "Course IDs : ";
                                Logger.Info("Found contextual results of Learn from Local DB, Count : " + resultsLearn.Count().ToString());
                                foreach (LearnItem item in resultsLearn)
                                {
                                    CourseIDs += item.CourseID;
                                    CourseIDs += " , ";
                                }
                                Logger.Info(CourseIDs);
                            }
                            foreach (CommonItem item in resultsLearn)
                            {
                                if (!string.IsNullOrEmpty(((LearnItem)item).ProductID)
                               && string.Compare(((LearnItem)item).ProductID, Entity.Globals.CASessionInformation.ProductId.ToString())==0)
                                {
                                    item.Relevance = 1;
                                }
                                if (Items.Exists(x => // check for duplicate
                                           x.Title.ToLower() == item.Title.ToLower()) == false)
                                       Items.Add(item);
                            }
                        }
                    }
                    return Items;
                }
                catch (Exception ex)
                {
                    Logger.Error("GetWorkflowItemsTask", ex);
                    throw ex;
                }
            });
        }
        #endregion

        // Singleton
        static object s_SingletonConstructorLock = new object();
        static ContextualRecommender s_SingletonInstance = null;
        /// <summary>
        /// Takes the lock on every call, so concurrent first calls cannot create two instances.
        /// </summary>
        public static ContextualRecommender GetInstance()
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
        /// Returns at once; the append and the timer start happen on a thread-pool task. A null
        /// list makes AddRange throw inside that task, where the caller never sees it. The timer
        /// check runs outside the lock, after the buffers are updated.
        /// </summary>
        public void HandleIncomingGuids(List<string> LastActiveFeatures, List<string> HelpTopic)
        {
            Task.Run(() =>
            {
                lock (m_TimerElapsedLock)
                {
                    m_ActiveFeatureGuids.AddRange(LastActiveFeatures);
                    m_HelpTopic.AddRange(HelpTopic);
                }
                // if timer is not running then start the timer
                if (m_Timer != null && !m_Timer.Enabled)
                {
                    m_Timer.Start();
                }
            });
        }

        /// <summary>
        /// Runs on a timer thread once the interval elapses after a start. Everything, including
        /// the blocking GetRecommendations call and the event, happens inside m_TimerElapsedLock.
        /// Any HandleIncomingGuids tasks waiting on the lock then add their GUIDs to the next
        /// batch. Exceptions are logged and not rethrown.
        /// </summary>
        void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                List<string> ActiveFeaturesGuids = null;
                List<string> HelpTopic = null ;
                lock (m_TimerElapsedLock)
                {

                    if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                    {
                        string guidsList = "";
                        Logger.Info("Starting to process the following guids for Live Recommendations ");
                        m_ActiveFeatureGuids.ForEach((guid) =>
                        {
                            guidsList += guid;
                            guidsList += " ";
                        });
                        Logger.Info(guidsList);
                    }

                    if (m_Timer != null)
                    {
                        // The timer is stopped before the buffers are drained, so the next
                        // HandleIncomingGuids call restarts it and opens a fresh batch window.
                        m_Timer.Stop();
                    }

                    ActiveFeaturesGuids = new List<string>(m_ActiveFeatureGuids);
                     HelpTopic = new List<string>(this.m_HelpTopic);
                    // for emptying the values in helpstring
                    m_ActiveFeatureGuids.Clear();
                    this.m_HelpTopic.Clear();

                    // Duplicates within one batch are removed, but the same GUID can still appear
                    // in several history entries.
                    ActiveFeaturesGuids = ActiveFeaturesGuids.Distinct().ToList();

                    LastNFeatures.Enqueue(ActiveFeaturesGuids);
                    // With LASTNFEATURES at 4, a fifth batch pushes out the oldest, so the queue
                    // holds at most the four most recent batches.
                    if (LastNFeatures.Count() > LASTNFEATURES)
                    {
                        LastNFeatures.Dequeue();
                    }
                    List<string> helpString = new List<string>();

                    string HelpText = null;
                    // Keeps the trimmed text after the first space and skips topics that are empty
                    // or have no space. The loop stops at the first non-empty text, so "12 Place
                    // Line" yields ["Place Line"]. Blank texts are still added, so ["7  ", "9
                    // Move"] yields ["", "Move"].
                    foreach (string s in HelpTopic)
                    {
                        if (s.Length > 0)
                        {
                            int index = s.IndexOf(" ") + 1;
                            if (index > 0)
                            {
                                HelpText = s.Substring(index);
                                HelpText = HelpText.Trim();
                                helpString.Add(HelpText);
                                if (HelpText.Length > 0)
                                {
                                    break;
                                }
                            }
                        }

                    }
                    // Passes the whole history, but GetRecommendations uses only its newest batch,
                    // the one enqueued just above.
                    List<CommonItem> ContextSearchResult = GetRecommendations(LastNFeatures, helpString);

                    // Handlers run on the timer thread while the lock is still held, so a slow
                    // handler delays the next batch.
                    if (OnDisplayRecommendation != null
                        && ContextSearchResult != null)
                    {
                        OnDisplayRecommendation(null, ContextSearchResult);
                    }
                }
            }
            catch (Exception ec)
            {
                Logger.Error("Timer_Elapsed", ec);
            }
        }
    }
}
