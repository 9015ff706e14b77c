/*
 * Runs one search phrase against several sources at once and hands the caller one running task per
 * source: a community RSS feed, the LEARN course API, a YouTube channel, and a combined task for
 * local CHM help files and PDF documents. ProcessGlobalSearch trims the phrase, restarts the
 * shared RssItemListManager timer, stores the phrase in SmartAdvisorInformation and starts the
 * tasks. The CHM and PDF searches run as two inner tasks that are joined and scored together.
 * Remote and file work goes through Retry.Run with the shared retry count and failure handler, and
 * the timer started here is stopped inside the YouTube task.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.CHM;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.Model;
using mshtml;

namespace Bentley.Connect.Advisor.UI
{
    class GlobalSearchEngine
    {
        CancellationTokenSource m_globalSearchtokenSource = new CancellationTokenSource();

        /// <summary>
        /// Returns tasks that are already running, because Task.Run starts each one as the list is
        /// built, so the caller only has to wait on them. A phrase that is empty or only whitespace
        /// becomes "" after Trim and yields null. A null phrase makes Trim throw; the exception is
        /// caught, logged and also yields null.
        /// </summary>
        public List<Task<List<CommonItem>>> ProcessGlobalSearch(string criteria)
        {
            try
            {
                criteria = criteria.Trim();
                using (new CAScopedLogger("ProcessGlobalSearch", true))
                {
                    // Reset comes before Start so the elapsed time covers only this search. The
                    // matching Stop is in GetSearchYouTubeTask, so the measured span ends when the
                    // YouTube search finishes, whatever the other sources are doing.
                    RssItemListManager.timer.Reset();
                    RssItemListManager.timer.Start();

                    if (string.IsNullOrEmpty(criteria))
                    {
                        return null;
                    }

                    // The trimmed phrase is stored before any source task starts, so it is in
                    // place while they run.
                    SmartAdvisorInformation.SearchKeyword = criteria;

                    // The list order is communities, LEARN, YouTube, then CHM with PDF. The first
                    // three rethrow their errors, so reading Result on a failed one throws an
                    // AggregateException. The combined CHM and PDF task catches its own errors and
                    // returns null instead.
                    var tasks = new List<Task<List<CommonItem>>>()
                    {
                        GetSearchCommunitiesTask(criteria),
                        GetSearchLEARNTask(criteria),
                        GetSearchYouTubeTask(criteria),
                        GetSearchCHMAndPDFTask(criteria),
                    };
                    
                    return tasks;
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("rssReader ProcessGlobalSearch", ex);
            }
            return null;
        }

        /// <summary>
        /// Runs the CHM and PDF searches side by side, waits for both, merges their items and
        /// scores the merged list as one set.
        /// </summary>
        private Task<List<CommonItem>> GetSearchCHMAndPDFTask(string criteria)
        {
            return Task.Run<List<CommonItem>>(() =>
            {
                List<Task<List<CommonItem>>> tasks = new List<Task<List<CommonItem>>>();

                try
                {
                    tasks.Add(GetSearchCHMTask(criteria));
                    tasks.Add(GetSearchPDFTask(criteria));
                    // Blocks this pool thread until both inner tasks end. The CHM task rethrows
                    // its errors, so a CHM failure makes WaitAll throw an AggregateException. The
                    // catch below then returns null for the whole combined result, and any PDF
                    // items are lost with it. The PDF task never rethrows; it returns null when it
                    // fails.
                    Task.WaitAll(tasks.ToArray());

                    List<CommonItem> resultList = new List<CommonItem>();

                    tasks.ForEach(task =>
                    {
                        // WaitAll has already thrown if either task faulted, so the null check
                        // mainly handles the PDF task returning null when it found no
                        // documentation folder or hit an error.
                        if (task.IsCompleted && task.Status != TaskStatus.Faulted && task.Result != null)
                        {
                            resultList.AddRange(task.Result);
                        }
                    });

                    if (resultList.Count() > 0)
                    {
                        // Both inner tasks set each item's Relevance to 0 after trimming to their
                        // top 20, so this call rescores every merged item against the original
                        // criteria.
                        calculateRelevance(resultList, criteria);
                    }

                    return resultList;
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("GetSearchCHMAndPDFTask", ex);
                }

                return null;
            });
        }

        /// <summary>
        /// Parses an HTML fragment with an MSHTML document and returns the most useful paragraph
        /// text. It returns the first &lt;p&gt; whose text contains searchWord, or else the first
        /// &lt;p&gt; of any kind. It returns "" when there are no paragraphs or when any COM or
        /// parse call throws. If title is passed in as "", it is filled from the fragment's
        /// &lt;title&gt; element through the ref parameter.
        /// </summary>
        private string extractDescription(string description, string searchWord, ref string title)
        {
            try
            {
                HTMLDocument doc = new HTMLDocument();
                IHTMLDocument2 docu = doc as IHTMLDocument2;
                docu.write(description);
                // Only an exact empty string triggers the lookup; a null title is left as it is.
                // When several <title> elements exist, the loop overwrites on each pass, so the
                // last one wins.
                if (title == "")
                {
                    IHTMLElementCollection elements = doc.getElementsByTagName("title");
                    foreach (IHTMLElement element in elements)
                    {
                        title = element.innerText;
                    }
                }
                IHTMLElementCollection pElements = doc.getElementsByTagName("P");
                foreach (IHTMLElement pelement in pElements)
                {
                    // Contains is ordinal and case-sensitive: a search word "beam" does not match
                    // a paragraph holding only "Beam". Such a paragraph is then reached only
                    // through the first-paragraph fallback.
                    if (pelement != null && pelement.innerText != null && pelement.innerText.Contains(searchWord))
                    {
                        return pelement.innerText;
                    }
                }
                // This loop returns on its first pass, so it yields the text of the first
                // paragraph when no paragraph held the search word.
                foreach (IHTMLElement pelement in pElements)
                {
                    return pelement.innerText;
                }
            }
            catch { }

            return "";
        }

        /// <summary>
        /// Fetches the community RSS search feed for the mapped criteria, keeps one item per title
        /// ignoring case, and scores the list. Errors are logged and rethrown so the task faults.
        /// </summary>
        private Task<List<CommonItem>> GetSearchCommunitiesTask(string criteria)
        {
            return Task.Run<List<CommonItem>>(() =>
            {
                try
                {
                    List<CommonItem> resultList = new List<CommonItem>();
                    var booleanSearchProvider = new BooleanSearchProvider(criteria);
                    // The search-history string is recorded before the network call, so it is
                    // saved even when the feed request fails.
                    SearchHistoryDatabase.SetSearchString(booleanSearchProvider.GetDatabaseSearchHistoryMappedCriteria());
                    string feedsUrl = "https://communities.example/searchrss?q=" + booleanSearchProvider.GetCommunityMappedCriteria();
                    // Equals is ordinal and case-sensitive, so only a BuddiName of exactly
                    // "Autodesk" switches to the alternate forum feed. That feed also adds label
                    // filtering and thread search parameters.
                    if(!string.IsNullOrEmpty(SmartAdvisorInformation.BuddiName) && SmartAdvisorInformation.BuddiName.Equals("Autodesk"))
                    {
                        feedsUrl = "http://forums.autodesk.com/autodesk/rss/search?q=" + booleanSearchProvider.GetCommunityMappedCriteria() + "&filter=labels&search_type=thread";
                    }

                    CALogger.Instance.Debug("Searching in Communities started");
                    var rss = Retry.Run(() => Utilities.DeserializeFromUrl(feedsUrl),
                        RssItemListManager.MAX_RETRIES,
                        RssItemListManager.HandleFailure);

                    CALogger.Instance.Debug("Searching in Communities Finished");

                    if (rss != null)
                    {
                        foreach(RSSItem rssItem in rss.Channel.Items) {
                            // The item's content type is derived from the feed URL that produced
                            // it, so items from the alternate feed are typed from that URL.
                            rssItem.SetContentType(feedsUrl);
                            // Titles are compared lower-cased. For example, "Beam Design" followed
                            // by "beam design" keeps only the first, but developer-mode logging
                            // still runs for both.
                            if (!resultList.Exists(x => x.Title.ToLower() == rssItem.Title.ToLower()))
                            { 
                                resultList.Add(rssItem);
                            }

                            if (SmartAdvisorInformation.IsDeveloperMode)
                            {
                                CALogger.Instance.Debug("GetSearchCommunitiesTask for RSS returned: " + rssItem.ToDebugString());
                            }
                        }
                    }

                    // Scoring runs even on an empty list, which happens when the feed returned
                    // null.
                    calculateRelevance(resultList, criteria);
                    return resultList;
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("Something went wrong while communities Search... ", ex);
                    throw ex;
                }
            });
        }

        /// <summary>
        /// Queries LEARN in two passes and keeps at most the 20 most relevant items. The first pass
        /// keeps items whose ParentCourseID is "0" and collects the other items' parent IDs. The
        /// second pass fetches the items with those IDs.
        /// </summary>
        private Task<List<CommonItem>> GetSearchLEARNTask(string criteria)
        {
            return Task.Run<List<CommonItem>>(() =>
            {
                try
                {
                    List<CommonItem> resultList = new List<CommonItem>();
                    var booleanSearchProvider = new BooleanSearchProvider(criteria);
                    CALogger.Instance.Debug("Searching in LEARN started");
                    // The token is fetched for the LEARN base URL and sent with the "SAML " prefix
                    // on both requests below.
                    string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.learnUrl);
                    // The query searches the Description, Title and SkillsTaught fields with the
                    // edismax parser, sorts by score, asks for 50 rows in JSON, and returns all
                    // fields plus the score.
                    string feedsUrl = Utilities.learnUrl + "/api/v1/Learn/Course/select?q=" + booleanSearchProvider.GetLearnMappedCriteria() + "&qf=Description Title SkillsTaught&defType=edismax&sort=score desc&rows=50&wt=json&fl=*%2Cscore";

                    var rssObject = Retry.Run(() => Utilities.DeserializeFromUrl(feedsUrl, securityToken),
                        RssItemListManager.MAX_RETRIES,
                        RssItemListManager.HandleFailure);

                    // One counter is shared by both passes, so together they add at most 50 items
                    // before the top-20 cut below.
                    int counter = 0;
                    string parentModuleId = string.Empty;
                    if (rssObject != null)
                    {
                        foreach (CommonItem item in rssObject)
                        {
                            LearnModel.LearnItem learnItem = item as LearnModel.LearnItem;
                            if (learnItem != null)
                            {
                                if (learnItem.ParentCourseID == "0")
                                {
                                    if (!resultList.Exists(x => x.Title.ToLower() == item.Title.ToLower()) && counter < 50)
                                    {
                                        resultList.Add(item);
                                        counter++;
                                        if (SmartAdvisorInformation.IsDeveloperMode)
                                        {
                                            CALogger.Instance.Debug("GetSearchLEARNTask for courses returned: " + item.ToDebugString());
                                        }
                                    }
                                }
                                else
                                {
                                    // Builds the ID list for the second query. For example, items
                                    // with parents 12 and 34 produce "12 , 34 , ". Duplicate
                                    // parent IDs are appended again.
                                    parentModuleId = parentModuleId + learnItem.ParentCourseID + " , ";
                                }
                            }
                        }

                        // The second request is sent whenever the first one returned data, even if
                        // no parent IDs were collected. Its items are added without the
                        // ParentCourseID check. Titles already taken in the first pass are
                        // skipped.
                        feedsUrl = Utilities.learnUrl + "/api/v1/Learn/Course/select?q=CourseID:(" + parentModuleId + ")&qf=Description Title SkillsTaught&defType=edismax&sort=score desc&rows=50&wt=json&fl=*%2Cscore";
                        rssObject = Retry.Run(() => Utilities.DeserializeFromUrl(feedsUrl, securityToken),
                                                        RssItemListManager.MAX_RETRIES,
                                                        RssItemListManager.HandleFailure);
                        
                        if (rssObject != null)
                        {
                            foreach (CommonItem item in rssObject)
                            {
                                if (!resultList.Exists(x => x.Title.ToLower() == item.Title.ToLower()) && counter < 50)
                                {
                                    resultList.Add(item);
                                    counter++;
                                    if (SmartAdvisorInformation.IsDeveloperMode)
                                    {
                                        CALogger.Instance.Debug("GetSearchLEARNTask for parent of modules returned: " + item.ToDebugString());
                                    }
                                }
                            }
                        }
                    }

                    calculateRelevance(resultList, criteria);
                    CALogger.Instance.Debug("Searching in LEARN finished");

                    if (resultList.Count > 0)
                    {
                        // Sorts by the relevance just computed and keeps the top 20. For example,
                        // 35 items become the 20 highest, and 7 items stay 7.
                        resultList = resultList.OrderByDescending(p => p.Relevance).ToList();
                        resultList = resultList.GetRange(0, resultList.Count < 20 ? resultList.Count : 20);
                    }

                    return resultList;
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("Something went wrong while Learn Search... ", ex);
                    throw ex;
                }
            });
        }

        /// <summary>
        /// Looks up the configured YouTube channel, fetches the videos that match the mapped
        /// criteria, removes duplicate titles and scores the list. It also stops the shared search
        /// timer.
        /// </summary>
        private Task<List<CommonItem>> GetSearchYouTubeTask(string criteria)
        {
            return Task.Run<List<CommonItem>>(() =>
            {
                try
                {
                    List<CommonItem> resultList = new List<CommonItem>();
                    var searchProvider = new BooleanSearchProvider(criteria);
                    List<CommonItem> youtubeItem = new List<CommonItem>();

                    string channelId = string.Empty;
                    CALogger.Instance.Debug("Searching in YouTube started");

                    // The channel lookup runs outside Retry.Run, so an error here goes straight to
                    // the catch and faults the task.
                    channelId = RssItemListManager.GetYoutubeChannelId(SmartAdvisorInformation.YoutubeChannelName);
                    List<YouTubeModel.YouTubeItem> ytbItems = new List<YouTubeModel.YouTubeItem>();
                    ytbItems = Retry.Run(() => RssItemListManager.GetYouTubeVideos(channelId, searchProvider.GetYoutubeMappedCriteria()),
                        RssItemListManager.MAX_RETRIES,
                        RssItemListManager.HandleFailure);

                    if (ytbItems != null)
                    {
                        // The first pass drops videos whose lower-cased title matches one already
                        // kept.
                        foreach (YouTubeModel.YouTubeItem item in ytbItems)
                        {
                            if (!youtubeItem.Exists(x => x.Title.ToLower() == item.Title.ToLower()))
                            {
                                youtubeItem.Add(item);
                            }
                        }
                    }

                    CALogger.Instance.Debug("Searching in YouTube finished");
                    // This ends the timing that ProcessGlobalSearch started. The timer stops
                    // whether or not the other sources have finished.
                    RssItemListManager.timer.Stop();

                    // This pass copies the deduplicated videos into the result with the same title
                    // check. In developer mode, every item is logged.
                    foreach (CommonItem item in youtubeItem)
                    {
                        if (!resultList.Exists(x => x.Title.ToLower() == item.Title.ToLower()))
                        {
                            resultList.Add(item);
                        }
                        if (SmartAdvisorInformation.IsDeveloperMode)
                        {
                            CALogger.Instance.Debug("GetSearchYouTubeTask returned: " + item.ToDebugString());
                        }
                    }

                    calculateRelevance(resultList, criteria);

                    return resultList;
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("Something went wrong while YouTube Search... ", ex);
                    throw ex;
                }
            });
        }

        /// <summary>
        /// Scans every PDF under the product documentation folder, page by page, for the mapped
        /// search words. It makes one item per matching page and keeps the 20 most relevant. Unlike
        /// the other sources, it logs errors and returns null instead of rethrowing.
        /// </summary>
        private Task<List<CommonItem>> GetSearchPDFTask(string criteria)
        {
            return Task.Run<List<CommonItem>>(() =>
            {
                try
                {
                    List<CommonItem> resultList = new List<CommonItem>();
                    var searchProvider = new BooleanSearchProvider(criteria);

                    CALogger.Instance.Debug("Searching in PDF file started");
                    string DocumentationDirectory = string.Empty;

                    // Without a configured folder, the search moves one level up from the
                    // executable's folder and takes the first subfolder whose lower-cased path
                    // contains "doc". For example, a startup path of C:\App\bin leads to C:\App\
                    // and could select C:\App\Documentation. The test runs on the whole path, not
                    // just the folder name.
                    if (string.IsNullOrEmpty(SmartAdvisorInformation.ProductDocumentationDirectory))
                    {
                        var defaultPath = System.Windows.Forms.Application.StartupPath;

                        defaultPath = Path.GetFullPath(Path.Combine(defaultPath, "..\\"));

                        // if level up folder not found
                        if (!Directory.Exists(defaultPath))
                        {
                            CALogger.Instance.Error("Default Documentation directory not found: {" + defaultPath + "}");
                            // default(List<CommonItem>) is null here, so the combined CHM and PDF
                            // task treats this as no PDF results.
                            return default(List<CommonItem>);
                        }

                        DocumentationDirectory = Directory.GetDirectories(defaultPath).ToList().Find(i => i.ToLower().Contains("doc"));

                        if (string.IsNullOrEmpty(DocumentationDirectory))
                        {
                            CALogger.Instance.Error("Product Documentation directory not found: {" + DocumentationDirectory + "} inside of {" + defaultPath + "}");
                            return default(List<CommonItem>);
                        }
                    }
                    else
                    {
                        DocumentationDirectory = SmartAdvisorInformation.ProductDocumentationDirectory;

                    }
                    CALogger.Instance.Debug("Searching in PDF files in Directory " + DocumentationDirectory);
                    // The folder listing, library initialisation and the full scan all run inside
                    // Retry.Run. Any attempt that throws repeats the whole scan from the start.
                    var PdfItemList = Retry.Run(() => { 
                        List<PDFItem> pdfItemList = new List<PDFItem>();

                        string[] directories = Directory.GetFiles(DocumentationDirectory, "*.pdf", SearchOption.AllDirectories);

                        CALogger.Instance.Debug("found the following files:" + string.Join(", ", directories));

                        bool isIntialized = PDFLUtility.InitializePDFL();

                        // A failed initialisation returns null from the attempt. That leaves
                        // PdfItemList null and the result empty.
                        if (!isIntialized)
                            return null;

                        string pdfSearchCriteria = searchProvider.GetPDFMappedCriteria();
                        // Splitting on single spaces can produce empty pieces when spaces repeat.
                        // The checks below skip those pieces.
                        string[] searchArray = pdfSearchCriteria.Split(' ');
                        List<string> searchWords = new List<string>();

                        searchWords.AddRange(searchArray);

                        foreach (string filename in directories)
                        {
                            if (File.Exists(filename))
                            {
                                CALogger.Instance.Debug("PDF search: Started looking in file: " + filename);
                                using (PDFLDoc pdfDoc = new global::Bentley.Connect.Advisor.PDFWrapper.PDFLDoc(filename))
                                {
                                    int pageCount = pdfDoc.GetPageCount();
                                    for (int i = 0; i < pageCount; i++)
                                    {
                                        string currentPageTextPlain = pdfDoc.GetPageText(i);

                                        int location = -1;
                                        // Any stops at the first word found on the page, so
                                        // location holds that word's index in list order, not the
                                        // earliest match. For example, with words ["beam","load"],
                                        // "load" at index 10 and "beam" at index 200, location is
                                        // 200.
                                        var contains = searchWords.Any(s =>
                                        {
                                            if (!string.IsNullOrEmpty(s) && !string.IsNullOrWhiteSpace(s))
                                            { 
                                            location = currentPageTextPlain.IndexOf(s, StringComparison.OrdinalIgnoreCase);

                                            if (location >= 0)
                                            {
                                                    return true;
                                                }
                                                else
                                                {
                                                    return false;
                                                }
                                            }
                                                else
                                                {
                                                    return false;
                                                }
                                            });
                                        // match found
                                        if (contains && location >= 0)
                                        {
                                            PDFItem item = new PDFItem();
                                            // Page indexes start at 0, but titles and PageNumber
                                            // start at 1. For example, index 4 appears as "Manual
                                            // Page 5".
                                            int pageNumber = i + 1;
                                            // The snippet is built around the index of the
                                            // matching word. The two numeric arguments are passed
                                            // through to WordsExtractor unchanged.
                                            item.Description = WordsExtractor.GetWordsNearIndex(currentPageTextPlain, location, 2, 10);
                                            item.Title = Path.GetFileNameWithoutExtension(filename) + " Page " + pageNumber;
                                            item.File = filename;
                                            item.PageNumber = pageNumber;
                                            item.SearchString = pdfSearchCriteria;
                                            item.PageOccurrenceCount = 0;
                                            item.TitleOccurrenceCount = 0;
                                            // Sums, over all non-blank search words, how often
                                            // each word occurs in the page text and in the
                                            // generated title. Both counts are compared
                                            // lower-cased.
                                            searchWords.ForEach(str =>
                                            {
                                                if (!string.IsNullOrEmpty(str) && !string.IsNullOrWhiteSpace(str))
                                                {
                                                item.PageOccurrenceCount += Relevance.FindWordCount(str.ToLower(), currentPageTextPlain.ToLower());
                                                item.TitleOccurrenceCount += Relevance.FindWordCount(str.ToLower(), item.Title.ToLower());
                                            }
                                            });
                                            pdfItemList.Add(item);                                            
                                        }
                                    }
                                }

                                CALogger.Instance.Debug("PDF search: Finished looking in file: " + filename);
                            }
                        }
                        // The library is shut down only after every file has been scanned.
                        PDFLUtility.TerminatePDFL();
                        return pdfItemList;
                        },
                        RssItemListManager.MAX_RETRIES,
                        RssItemListManager.HandleFailure);

                    CALogger.Instance.Debug("Searching in PDF file Finished");

                    if (PdfItemList != null)
                    {
                        resultList.AddRange(PdfItemList);
                    }

                    CALogger.Instance.Debug("Searching in PDF found " + resultList.Count + " items");

                    if (resultList.Count > 0)
                    {
                        calculateRelevance(resultList, criteria);

                        // Keeps the top 20 by relevance, then clears Relevance so the combined
                        // task can rescore the merged CHM and PDF list.
                        resultList = resultList.OrderByDescending(item => item.Relevance).ToList();
                        resultList = resultList.GetRange(0, resultList.Count < 20 ? resultList.Count : 20);

                        foreach (CommonItem item in resultList)
                            item.Relevance = 0;
                    }

                    return resultList;
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error(ex.Message);
                }

                return default(List<CommonItem>);
            });
        }

        /// <summary>
        /// Searches every registered CHM file in parallel and keeps at most 20 rows per file. It
        /// reduces the results to one item per title, fills in descriptions from their HTML, and
        /// returns the top 20. Errors are logged and rethrown.
        /// </summary>
        private Task<List<CommonItem>> GetSearchCHMTask(string criteria)
        {
            return Task.Run<List<CommonItem>>(() =>
            {
                try
                {
                    List<CommonItem> resultList = new List<CommonItem>();
                    var searchProvider = new BooleanSearchProvider(criteria);
                    
                    CALogger.Instance.Debug("Searching in CHM file started");
                 
                    var chmItemList = Retry.Run(() => {
                                        
                        List<CHMItem> chmItemLists = new List<CHMItem>();
                        if (SmartAdvisorInformation.ChmFileList != null && SmartAdvisorInformation.ChmFileList.Count >0)
                        {
                            // Files are searched concurrently, so each add to the shared list
                            // happens under a lock, because List<T> is not thread-safe. Paths that
                            // no longer exist are skipped.
                            Parallel.ForEach<String>(SmartAdvisorInformation.ChmFileList, (fullFile) =>
                            {
                                if (File.Exists(fullFile))
                                {
                                    CHMParser reader = new CHMParser(fullFile);
                                    DataTable dataTable = reader._reader.PerformSearch(searchProvider.GetChmMappedCriteria(), 1000, false, false);
                                    if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                                    {
                                        // Keeps the first 20 rows in the order the search returned
                                        // them. Each row becomes one CHMItem.
                                        var customTable = dataTable.AsEnumerable().Take(20).CopyToDataTable();
                                        if (customTable != null)
                                        {
                                            CHMItem item;
                                            foreach (DataRowView row in customTable.DefaultView)
                                            {
                                                item = new CHMItem();
                                                item.Title = row["Title"].ToString();
                                                // Backslashes in the URL and file path are doubled.
                                                // For example, a\b becomes a\\b.
                                                item.URL = row["URL"].ToString().Replace("\\", "\\\\");
                                                // The search rating becomes the item's Relevance. A
                                                // rating that does not parse as a double throws,
                                                // which ends the current Retry.Run attempt.
                                                item.Relevance = double.Parse(row["Rating"].ToString());
                                                item.Locale = row["Locale"].ToString();
                                                item.FileName = fullFile.Replace("\\", "\\\\");
                                                item.Location = row["Location"].ToString();
                                                item.Description = row["Description"].ToString();
                                                lock (chmItemLists)
                                                {
                                                    chmItemLists.Add(item);
                                                }
                                            }
                                        }
                                    }
                                }
                            });
                        }
                        return chmItemLists;
                    }, RssItemListManager.MAX_RETRIES, RssItemListManager.HandleFailure);

                    CALogger.Instance.Debug("Searching in CHM file Finished");

                    if (chmItemList != null && chmItemList.Count > 0)
                    {
                        // Orders by Ratings, highest first, then groups by exact, case-sensitive
                        // Title. Each group keeps its first item, and the list is capped at 50.
                        // GroupBy keeps the order in which titles first appear, so the first item
                        // of each title is the highest-rated one.
                        chmItemList = chmItemList.OrderByDescending(o => o.Ratings).GroupBy(o => o.Title).Select(y => y.FirstOrDefault()).Take(50).ToList();
                        string titleofCHM;
                        foreach (CHMItem chmItem in chmItemList)
                        {
                            titleofCHM = chmItem.Title;
                            // Description holds HTML at this point and is replaced by the chosen
                            // paragraph text. The title goes by ref, so an empty title is filled
                            // from the HTML <title>.
                            chmItem.Description = extractDescription(chmItem.Description, criteria, ref titleofCHM);
                            chmItem.Title = titleofCHM;
                            if (SmartAdvisorInformation.IsDeveloperMode)
                            {
                                CALogger.Instance.Debug("GetSearchYouTubeTask returned: " + chmItem.ToDebugString());
                            }
                        }
                        resultList.AddRange(chmItemList);
                    }

                    if (resultList.Count > 0)
                    {
                        // Sorts on the Relevance copied from each rating and keeps 20. It then
                        // clears Relevance so the combined task's scoring decides the final order.
                        resultList = resultList.OrderByDescending(item => item.Relevance).ToList();
                        resultList = resultList.GetRange(0, resultList.Count < 20 ? resultList.Count : 20);

                        foreach (CommonItem item in resultList)
                            item.Relevance = 0;
                    }

                    return resultList;
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error(ex.Message);
                    // Rethrowing faults this task, which makes WaitAll in GetSearchCHMAndPDFTask
                    // throw. The combined result then comes back null.
                    throw ex;
                }
            });
        }

        /// <summary>
        /// Every scored source passes its list and the original criteria here. The scoring itself
        /// is done by Relevance.InitializeRelevance.
        /// </summary>
        private void calculateRelevance(List<CommonItem> commonItems, string searchStr)
        {
            Relevance.InitializeRelevance(commonItems, searchStr);
        }
    }
}
