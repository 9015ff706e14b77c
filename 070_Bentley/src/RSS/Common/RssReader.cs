namespace Bentley.RSS.Common
{
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Drawing;
   using System.IO;
   using System.Drawing.Imaging;
   using System.Net.NetworkInformation;
   using System.Reflection;
   using System.Text;
   using System.Text.RegularExpressions;
   using System.Threading;
   using System.Windows.Forms;

   using Microsoft.Win32;

   using Bentley.RSS.Common.Controls;
   using Bentley.RSS.Common.Support;

   /// <summary>
   /// Displays the subscribed RSS feeds with search, sort and filter options.
   /// </summary>
   public class RssReader : UserControl
   {
      #region Private members

      private delegate void UpdateDelegate();

      // Items
      private List<RSSItem> m_rssItems;
      private Dictionary<string, List<RSSItem>> m_categoryRssItems;
      private Dictionary<string, List<RSSItem>> m_regionRssItems;
      private Dictionary<string, string> m_itemsCategory;

      // Sorted Items
      private SortedDictionary<string, RSSItem> m_titleSortedItems;
      private SortedDictionary<string, RSSItem> m_authorSortedItems;
      private StringBuilder m_sortedByTitleAsc;
      private StringBuilder m_sortedByTitleDes;
      private StringBuilder m_sortedByAuthorAsc;
      private StringBuilder m_sortedByAuthorDes;
      private StringBuilder m_sortedByDateAsc;
      private StringBuilder m_sortedByDateDes;

      // Others
      private readonly string m_showAllBtnID = "btnShowAll";
      private bool m_displayEntire;
      private bool m_sortByTitleAscending = true;
      private bool m_sortByAuthorAscending = true;
      private bool m_isFilterActive = false;
      private bool m_sortByDateAscending = false;

      // Web browser background Dictionary<K,V>
      private Dictionary<CategoryCode, string> m_categoryImages;
      private string m_cssStyle;
      private string m_footer;

      // Toolstrip Images
      private Image m_upImage;
      private Image m_downImage;
      private Image m_activeFilterImg;
      private Image m_inactiveFilterImg;

      // Create a Thread Object
      private Thread m_threadPersistent;
      private Thread m_threadOnce;
      private volatile bool m_endAllThreads = false;
      private volatile bool m_endUpdateThread = false;
      private readonly int INTERVAL_TIME = 600000;     // 10 minutes
      private readonly int DELAY_TIME = 3000;
      private AutoResetEvent m_autoResetEvent = new AutoResetEvent(false);   // Uses for notifying background thread, if user online or back from sleep.

      private UpdateDelegate m_updator;
      private IAsyncResult m_asyncResult;
      private BackgroundWorker m_backgroundWorker;

      private bool m_isOnline = true;

      private System.ComponentModel.IContainer components;

      #endregion

      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="RssReader"/> class.
      /// </summary>
      public RssReader()
      {
         InitializeComponent();
      }

      #endregion

      #region Initialize and Navigate

      /// <summary>
      /// Initialize
      /// </summary>
      public void Initialize()
      {
         // Load RSSFeed
         RssFeedTool.Initialize();

         // Clear web browser
         this.webBrowser1.DocumentText = "";

         // Hide Filter buttons
         this.filterByRegion.Visible = false;
         this.regionFilterCombo.Visible = false;
         this.filterByCategory.Visible = false;
         this.categoryFilterCombo.Visible = false;
         this.filterSplitBtn.DefaultItem = this.sortByDate;

         // Toolstrip
         this.toolStrip1.Paint += new PaintEventHandler(ToolStrip_Paint);
         this.searchBtn.Click += new EventHandler(SearchButton_Click);
         this.toolStrip1.Margin = new Padding(1, 15, 0, 15);
         this.searchBox.Margin = new Padding(15, 15, 1, 15);
         this.searchBtn.Margin = this.filterSplitBtn.Margin = this.settingsBtn.Margin = new Padding(1);
         this.searchBtn.Padding = this.filterSplitBtn.Padding = this.settingsBtn.Padding = new Padding(1);

         // Initialize global data storage
         m_itemsCategory = new Dictionary<string, string>();
         m_titleSortedItems = new SortedDictionary<string, RSSItem>();
         m_authorSortedItems = new SortedDictionary<string, RSSItem>();
         m_rssItems = new List<RSSItem>();
         m_categoryRssItems = new Dictionary<string, List<RSSItem>>();
         m_regionRssItems = new Dictionary<string, List<RSSItem>>();
         m_sortedByDateAsc = new StringBuilder();
         m_sortedByDateDes = new StringBuilder();
         m_sortedByTitleAsc = new StringBuilder();
         m_sortedByTitleDes = new StringBuilder();
         m_sortedByAuthorAsc = new StringBuilder();
         m_sortedByAuthorDes = new StringBuilder();
         m_displayEntire = false;
         m_categoryImages = new Dictionary<CategoryCode, string>();
         GetCategoryImages();

         // Toolstrip item - Filter
         Image filter = BentleyRSSResourceManager.GetIconBitmapByName("RssFilter", new Size(16, 16));
         Image active = BentleyRSSResourceManager.GetIconBitmapByName("StatusGood_Subicon", new Size(16, 16));
         Image inactive = BentleyRSSResourceManager.GetIconBitmapByName("StatusInactive_Subicon", new Size(16, 16));

         m_activeFilterImg = DrawOverlayImage(active, filter);
         m_inactiveFilterImg = DrawOverlayImage(inactive, filter);

         // Toolstrip item - Sortby
         m_downImage = BentleyRSSResourceManager.GetIconBitmapByName("DownItem", new Size(16, 16));
         m_upImage = BentleyRSSResourceManager.GetIconBitmapByName("UpItem", new Size(16, 16));

         this.settingsBtn.Image = (Image)BentleyRSSResourceManager.GetIconBitmapByName("RssSettings", new Size(16, 16));
         this.searchBtn.Image = (Image)BentleyRSSResourceManager.GetIconBitmapByName("RssSearch", new Size(16, 16));
         SetFilterButtonImage(m_isFilterActive);

         // @Network online or offline
         m_isOnline = Utilities.IsNetworkAvailable();
         NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(NetworkChange_NetworkAddressChanged);
         NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);

         // @WebBrowser
         InitializeWebBrowser();

         // @Background thread
         InitializeBackgroundWorker();
         m_backgroundWorker.RunWorkerAsync();
         m_updator = new UpdateDelegate(m_backgroundWorker.RunWorkerAsync);

         // @Persistent working thread for periodically checking RSS Feed update
         m_threadPersistent = new Thread(new ThreadStart(UpdateFeedsPeriodically));
         m_threadPersistent.IsBackground = true;
         m_threadPersistent.Start();

         this.Validated += new EventHandler(RssReader_Validated);
      }

      void RssReader_Validated(object sender, EventArgs e)
      {
         SetWebBrowserProperties();
      }

      /// <summary>
      /// Initializes the background worker.
      /// </summary>
      private void InitializeBackgroundWorker()
      {
         m_backgroundWorker = new BackgroundWorker();
         m_backgroundWorker.WorkerReportsProgress = true;
         m_backgroundWorker.WorkerSupportsCancellation = true;
         m_backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
         m_backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(BackgroundWorker_ProgressChanged);
      }

      /// <summary>
      /// Initializes the web browser.
      /// </summary>
      private void InitializeWebBrowser()
      {
         // Disable webBrowser default context
         this.webBrowser1.IsWebBrowserContextMenuEnabled = false;

         // Create the Context Menu Strip control.
         ToolStripMenuItem copyItem = new ToolStripMenuItem(BentleyRSSResourceManager.GetLocalizedString("Copy"));
         ToolStripMenuItem copyAllItem = new ToolStripMenuItem(BentleyRSSResourceManager.GetLocalizedString("CopyAll"));

         copyItem.Click += new EventHandler(CopyItem_Click);
         copyAllItem.Click += new EventHandler(CopyAllItem_Click);

         // Assign the ContextMenuStrip control to the webbrowser
         this.webBrowser1.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
         this.webBrowser1.ContextMenuStrip.Items.Add(copyItem);
         this.webBrowser1.ContextMenuStrip.Items.Add(copyAllItem);

         // Add event handler
         this.webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(WebBrowser_DocumentCompleted);
         this.webBrowser1.NewWindow += new CancelEventHandler(WebBrowser_NewWindow);
      }

      /// <summary>
      /// Sets the web browser properties.
      /// </summary>
      private void SetWebBrowserProperties()
      {
         // General
         this.webBrowser1.AllowWebBrowserDrop = false;
         this.webBrowser1.WebBrowserShortcutsEnabled = true;
         this.webBrowser1.ScriptErrorsSuppressed = true;
      }

      /// <summary>
      /// Event handled - network availability changed
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.Net.NetworkInformation.NetworkAvailabilityEventArgs"/> instance containing the event data.</param>
      private void NetworkChange_NetworkAvailabilityChanged(object sender, System.Net.NetworkInformation.NetworkAvailabilityEventArgs e)
      {
         // Waits DELAY_TIME to check whether the network is really here. Otherwise Network could be changed twice or more with one network requirement.
         Thread.Sleep(DELAY_TIME);
         m_isOnline = Utilities.IsNetworkAvailable();
         if (m_isOnline)
         {
            m_autoResetEvent.Set();
         }
      }

      /// <summary>
      /// Event handled - network address changed
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
      {
         // Waits DELAY_TIME to check whether the network is really here. Otherwise Network could be changed twice or more with one network requirement.
         Thread.Sleep(DELAY_TIME);
         m_isOnline = Utilities.IsNetworkAvailable();
         if (m_isOnline)
         {
            m_autoResetEvent.Set();
         }
      }

      /// <summary>
      /// Updates the RSS feeds periodically.
      /// </summary>
      private void UpdateFeedsPeriodically()
      {
         while (!this.Disposing)
         {
            m_autoResetEvent.WaitOne(INTERVAL_TIME);
            m_autoResetEvent.Reset();

            // Normally main UI closes by calling dispose() 
            if (m_endAllThreads || this.Disposing)
            {
               break;
            }

            // Desktop is resumed from the state of hibernation or sleep. However, the application may not shut down.
            // Then we need this code block. 
            if (this.IsDisposed)
            {
               return;
            }

            if (!m_backgroundWorker.IsBusy)
            {
               if (null == m_asyncResult || m_asyncResult.IsCompleted)
               {
                  if (this.IsHandleCreated && this.Visible)
                  {
                     this.m_asyncResult = this.BeginInvoke(m_updator);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Updates the once.
      /// </summary>
      private void UpdateFeedsOnce()
      {
         while (!this.Disposing && !m_endAllThreads)
         {
            if (!m_backgroundWorker.IsBusy && (null == m_asyncResult || m_asyncResult.IsCompleted))
            {
               m_endUpdateThread = false;

               if (!this.IsHandleCreated || !this.Visible)
               {
                  return;
               }

               m_asyncResult = this.BeginInvoke(m_updator);
               return;
            }

            Thread.Sleep(DELAY_TIME);
         }
      }

      /// <summary>
      /// Reads the RSSFeeds async.
      /// </summary>
      public void ReadRssFeedsAsync()
      {
         m_endUpdateThread = true;

         // If thread state is Stopped, start a new read thread. Otherwise, abort current one and start a new read thread;
         if (null == m_threadOnce || ThreadState.Stopped == m_threadOnce.ThreadState)
         {
            m_threadOnce = new Thread(new ThreadStart(UpdateFeedsOnce));
            m_threadOnce.IsBackground = true;
            m_threadOnce.Start();
         }
         else
         {
            m_threadOnce.Abort();
            m_threadOnce = new Thread(new ThreadStart(UpdateFeedsOnce));
            m_threadOnce.IsBackground = true;
            m_threadOnce.Start();
         }
      }

      /// <summary>
      /// Sets the filter button image.
      /// </summary>
      /// <param name="isActive">if set to <c>true</c> [is active].</param>
      private void SetFilterButtonImage(bool isActive)
      {
         if (isActive)
         {
            this.filterSplitBtn.Image = m_activeFilterImg;
         }
         else
         {
            this.filterSplitBtn.Image = m_inactiveFilterImg;
         }
      }

      /// <summary>
      /// Draws the overlay image.
      /// </summary>
      /// <param name="overlayImg">The overlay img.</param>
      /// <param name="backgroundImg">The background img.</param>
      /// <returns></returns>
      private Image DrawOverlayImage(Image overlayImg, Image backgroundImg)
      {
         if (null == overlayImg || null == backgroundImg)
         {
            return null;
         }

         Image img = new Bitmap(backgroundImg.Width, backgroundImg.Height);

         using (Graphics g = Graphics.FromImage(img))
         {
            g.DrawImage(backgroundImg, new Point(0, 0));
            g.DrawImage(overlayImg, new Point(0, 0));
         }

         return img;
      }

      /// <summary>
      /// Shows the RSS feeds.
      /// </summary>
      private void ShowRssFeeds()
      {
         // Append regions into region combo
         InitializeRegionFilter();

         // Append categories into category combo
         InitializeCategoryFilter();

         // Update Displaying ...
         SetDisplayingText(m_rssItems.Count);

         // Sort by date
         m_isFilterActive = false;
         SetFilterButtonImage(m_isFilterActive);
         m_sortByDateAscending = false;
         SortByDate_Click(null, null);
      }

      /// <summary>
      /// Shows the RSS feeds cross thread.
      /// </summary>
      private void ShowRssFeedsCrossThread()
      {
         // Show feeds on the UI thread
         this.Invoke(new MethodInvoker(() =>
         {
            ShowRssFeeds();
         }));
      }

      /// <summary>
      /// Inits the region filter.
      /// </summary>
      private void InitializeRegionFilter()
      {
         this.regionFilterCombo.Items.Clear();
         this.regionFilterCombo.SelectedIndex = -1;
         this.regionFilterCombo.Text = "";

         if (0 < m_regionRssItems.Keys.Count)
         {
            foreach (string key in m_regionRssItems.Keys)
            {
               this.regionFilterCombo.Items.Add(string.Format("{0}  ({1})", key, m_regionRssItems[key].Count));
            }

            filterByRegion.Visible = true;
            regionFilterCombo.Visible = true;
         }
         else
         {
            filterByRegion.Visible = false;
            regionFilterCombo.Visible = false;
         }
      }

      /// <summary>
      /// Inits the category filter.
      /// </summary>
      private void InitializeCategoryFilter()
      {
         this.categoryFilterCombo.Items.Clear();
         this.categoryFilterCombo.SelectedIndex = -1;
         this.categoryFilterCombo.Text = "";

         if (0 < m_categoryRssItems.Keys.Count)
         {
            foreach (string key in m_categoryRssItems.Keys)
            {
               this.categoryFilterCombo.Items.Add(string.Format("{0}  ({1})", key, m_categoryRssItems[key].Count));
            }

            filterByCategory.Visible = true;
            categoryFilterCombo.Visible = true;
         }
         else
         {
            filterByCategory.Visible = false;
            categoryFilterCombo.Visible = false;
         }
      }

      /// <summary>
      /// Sets the displaying text.
      /// </summary>
      private void SetDisplayingText(int displayItemsCount)
      {
         this.displaying.Text = string.Format("{0}  ({1}/{2})", BentleyRSSResourceManager.GetLocalizedString("Displaying"), displayItemsCount, m_rssItems.Count);
      }

      #endregion

      #region Image Method

      /// <summary>
      /// Gets the category images.
      /// </summary>
      private void GetCategoryImages()
      {
         // @General
         GetImage(CategoryCode.C0, "RssGeneral");
         // @Release
         GetImage(CategoryCode.C1, "RssReleases");
         // @News
         GetImage(CategoryCode.C2, "RssNews");
         // @Education
         GetImage(CategoryCode.C3, "RssEducation");
         // @Important
         GetImage(CategoryCode.C4, "RssImportant");
      }

      /// <summary>
      /// Gets the image.
      /// </summary>
      /// <param name="code">The code.</param>
      /// <param name="searchName">Name of the search.</param>
      /// <returns></returns>
      private string GetImage(CategoryCode code, string searchName)
      {
         string bmpFileLocation = System.IO.Path.GetTempPath() + "rss_category_" + code.ToString() + ".bmp";

         // Delete file
         System.IO.File.Delete(bmpFileLocation);

         Bitmap bmp = BentleyRSSResourceManager.GetIconBitmapByName(searchName, new Size(32, 32));
         if (null != bmp)
         {
            bmp.Save(bmpFileLocation, ImageFormat.Bmp);
         }

         // We add only one bmp path per category
         if (!m_categoryImages.ContainsKey(code))
         {
            m_categoryImages.Add(code, bmpFileLocation);
         }

         return bmpFileLocation;
      }

      #endregion

      #region Data Manipulation Method

      /// <summary>
      /// Resets this instance.
      /// </summary>
      public void Reset()
      {
         this.m_rssItems.Clear();
         this.m_categoryRssItems.Clear();
         this.m_regionRssItems.Clear();
         this.m_itemsCategory.Clear();
         ResetSortItems();
      }

      /// <summary>
      /// Resets the sort items.
      /// </summary>
      private void ResetSortItems()
      {
         m_titleSortedItems.Clear();
         m_authorSortedItems.Clear();
         m_sortedByDateAsc = new StringBuilder();
         m_sortedByDateDes = new StringBuilder();
         m_sortedByTitleAsc = new StringBuilder();
         m_sortedByTitleDes = new StringBuilder();
         m_sortedByAuthorAsc = new StringBuilder();
         m_sortedByAuthorDes = new StringBuilder();
      }

      /// <summary>
      /// Resets the index of the filter.
      /// </summary>
      private void ResetFilterIndex()
      {
         this.categoryFilterCombo.SelectedIndex = -1;
         this.regionFilterCombo.SelectedIndex = -1;
      }

      /// <summary>
      /// Cleans the sort icons.
      /// </summary>
      private void CleanSortIcons()
      {
         this.sortByDate.Image = null;
         this.sortByTitle.Image = null;
         this.sortByAuthor.Image = null;
      }

      /// <summary>
      /// Sorts by date.
      /// </summary>
      /// <param name="isAscending">The is ascending.</param>
      private void SortByDate(bool isAscending)
      {
         // We know that both asc and des string builders are same
         if (1 > m_rssItems.Count)
         {
            return;
         }

         // @Sort By Date
         if (isAscending)
         {
            if (2 > m_sortedByDateAsc.Length)
            {
               for (int i = m_rssItems.Count - 1; i >= 0; i--)
               {
                  WriteFeedAsHtml(ref m_sortedByDateAsc, m_rssItems[i], m_itemsCategory[m_rssItems[i].title], m_displayEntire);
               }
            }
         }
         else
         {
            if (2 > m_sortedByDateDes.Length)
            {
               for (int i = 0; i < m_rssItems.Count; i++)
               {
                  WriteFeedAsHtml(ref m_sortedByDateDes, m_rssItems[i], m_itemsCategory[m_rssItems[i].title], m_displayEntire);
               }
            }
         }
      }

      /// <summary>
      /// Sorts the by title.
      /// </summary>
      /// <param name="isAscending">if set to <c>true</c> [is ascending].</param>
      private void SortByTitle(bool isAscending)
      {
         // We know that both asc and des string builders are same
         if (1 > m_rssItems.Count)
         {
            return;
         }

         // @Sort By Title
         if (1 > m_titleSortedItems.Count)
         {
            int tempoTitleCount = 0;
            string title;
            foreach (RSSItem item in m_rssItems)
            {
               title = item.title;

               title = !string.IsNullOrEmpty(title) ? title : string.Empty;

               if (!m_titleSortedItems.ContainsKey(title))
               {
                  m_titleSortedItems.Add(title, item);
               }
               else
               {
                  title = string.Format("{0}+title+{1}", title, ++tempoTitleCount);
                  m_titleSortedItems.Add(title, item);
               }
            }
         }

         // Sort items by title
         Sort(isAscending, m_sortedByTitleAsc, m_sortedByTitleDes, m_titleSortedItems, m_displayEntire);
      }

      /// <summary>
      /// Sorts the by author.
      /// </summary>
      /// <param name="isAscending">if set to <c>true</c> [is ascending].</param>
      private void SortByAuthor(bool isAscending)
      {
         // We know that both asc and des string builders are same
         if (1 > m_rssItems.Count)
         {
            return;
         }

         // @Sort By Author, some RSS Feeds do not have Author
         if (1 > m_authorSortedItems.Count)
         {
            int tempoAuthorCount = 0;
            string author;
            foreach (RSSItem item in m_rssItems)
            {
               author = !string.IsNullOrEmpty(item.author) ? item.author : item.creator;

               author = !string.IsNullOrEmpty(author) ? author : string.Empty;

               if (!m_authorSortedItems.ContainsKey(author))
               {
                  m_authorSortedItems.Add(author, item);
               }
               else
               {
                  author = string.Format("{0}+author+{1}", author, ++tempoAuthorCount);
                  m_authorSortedItems.Add(author, item);
               }
            }
         }

         // Sort items by Author
         Sort(isAscending, m_sortedByAuthorAsc, m_sortedByAuthorDes, m_authorSortedItems, m_displayEntire);
      }

      /// <summary>
      /// Sorts the specified is ascending.
      /// </summary>
      /// <param name="isAscending">if set to <c>true</c> [is ascending].</param>
      /// <param name="ascendingContent">Content of the ascending.</param>
      /// <param name="descendingContent">Content of the descending.</param>
      /// <param name="sortedItems">The sorted items.</param>
      /// <param name="displayEntire">if set to <c>true</c> [display entire].</param>
      private void Sort(bool isAscending, StringBuilder ascendingContent, StringBuilder descendingContent, SortedDictionary<string, RSSItem> sortedItems, bool displayEntire)
      {
         RSSItem item;
         if (isAscending)
         {
            if (2 > ascendingContent.Length)
            {
               foreach (string key in sortedItems.Keys)
               {
                  item = sortedItems[key];
                  WriteFeedAsHtml(ref ascendingContent, item, m_itemsCategory[item.title], displayEntire);
               }
            }
         }
         else
         {
            if (2 > descendingContent.Length)
            {
               Stack<string> keyStack = new Stack<string>(sortedItems.Keys);
               while (0 < keyStack.Count)
               {
                  item = sortedItems[keyStack.Pop()];
                  WriteFeedAsHtml(ref descendingContent, item, m_itemsCategory[item.title], displayEntire);
               }
            }
         }
      }

      #endregion

      #region HTML Generate Method

      /// <summary>
      /// Writes the feed as HTML document.
      /// </summary>
      /// <param name="htmlBody">The HTML body.</param>
      /// <param name="item">The item.</param>
      /// <param name="categoryDisplayStr">The category display STR.</param>
      /// <param name="displayEntire">if set to <c>true</c> [display entire].</param>
      private void WriteFeedAsHtml(ref StringBuilder htmlBody, RSSItem item, string categoryDisplayStr, bool displayEntire)
      {
         WriteFeedAsHtmlWithTitleDescr(ref htmlBody, item, categoryDisplayStr, null, null, displayEntire);
      }

      /// <summary>
      /// Writes the feed as HTML with title descr.
      /// </summary>
      /// <param name="htmlBody">The HTML body.</param>
      /// <param name="item">The item.</param>
      /// <param name="categoryDisplayStr">The category display STR.</param>
      /// <param name="itemTitle">The item title.</param>
      /// <param name="itemDescription">The item description.</param>
      /// <param name="displayEntire">if set to <c>true</c> [display entire].</param>
      private void WriteFeedAsHtmlWithTitleDescr(ref StringBuilder htmlBody, RSSItem item, string categoryDisplayStr, string itemTitle, string itemDescription, bool displayEntire)
      {
         // Using News Icon as default value
         string categoryIconPath = m_categoryImages[CategoryCode.C2];

         if (!string.IsNullOrEmpty(categoryDisplayStr))
         {
            // use General category as default display
            if (categoryDisplayStr.Equals(RssFeedTool.GetCategoryDisplayString(CategoryCode.C0.ToString()), StringComparison.InvariantCultureIgnoreCase))
            {
               categoryIconPath = m_categoryImages[CategoryCode.C0];
            }
            else if (categoryDisplayStr.Equals(RssFeedTool.GetCategoryDisplayString(CategoryCode.C1.ToString()), StringComparison.InvariantCultureIgnoreCase))
            {
               categoryIconPath = m_categoryImages[CategoryCode.C1];
            }
            else if (categoryDisplayStr.Equals(RssFeedTool.GetCategoryDisplayString(CategoryCode.C3.ToString()), StringComparison.InvariantCultureIgnoreCase))
            {
               categoryIconPath = m_categoryImages[CategoryCode.C3];
            }
            else if (categoryDisplayStr.Equals(RssFeedTool.GetCategoryDisplayString(CategoryCode.C4.ToString()), StringComparison.InvariantCultureIgnoreCase))
            {
               categoryIconPath = m_categoryImages[CategoryCode.C4];
            }
            else
            {
               // We will apply News as Default category
               categoryIconPath = m_categoryImages[CategoryCode.C2];
            }
         }

         htmlBody.Append("<div class=\"article-container\">");
         htmlBody.AppendFormat("<div class=\"article-thumb\"><img src=\"{0}\" /></div>", categoryIconPath);
         htmlBody.AppendFormat("<div class=\"article-content\"><p class=\"article-title\"><a target=\"_blank\" href=\"{0}\">", item.link);

         if (!string.IsNullOrEmpty(itemTitle))
         {
            htmlBody.AppendFormat("{0}</a></p>", itemTitle);
         }
         else
         {
            htmlBody.AppendFormat("{0}</a></p>", item.title);
         }

         if (!string.IsNullOrEmpty(item.author))
         {
            htmlBody.AppendFormat("<p class=\"article-date\">{0} | {1}</p>", item.pubDateString, item.author);
         }
         else
         {
            htmlBody.AppendFormat("<p class=\"article-date\">{0}</p>", item.pubDateString);
         }

         if (!string.IsNullOrEmpty(itemDescription))
         {
            htmlBody.AppendFormat("<p>{0}</p>", itemDescription);
         }
         else if (displayEntire)
         {
            htmlBody.AppendFormat("<p>{0}</p>", item.description);
         }
         else
         {
            htmlBody.AppendFormat("<p>{0}</p>", item.simpleDescription);
         }

         htmlBody.Append("</div></div>");
      }

      /// <summary>
      /// Processes the link tag.
      /// </summary>
      /// <param name="rawString">The raw string.</param>
      /// <param name="domain">The domain.</param>
      /// <returns></returns>
      internal string ProcessLinkTag(string rawString, string domain)
      {
         // Replace relative image source
         string pattern = "(<img src=\")(/)";
         string replacement = "$1" + domain + "$2";
         string result = Regex.Replace(rawString, pattern, replacement, RegexOptions.IgnoreCase);

         // Replace anchor source
         pattern = "(<a )(target=\"_blank\" )?(href=\")(/)";
         replacement = "$1$2$3" + domain + "$4";
         result = Regex.Replace(result, pattern, replacement, RegexOptions.IgnoreCase);

         // Add `target="_blank" to all href pages
         pattern = "(<a )(href=\"[^#])";
         replacement = "$1target=\"_blank\" $2";
         result = Regex.Replace(result, pattern, replacement, RegexOptions.IgnoreCase);

         return result.Trim();
      }

      /// <summary>
      /// Function allows us to Select All and Copy the options from Right Click Menu event
      /// Copies the selections to the clipboard.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void CopyAllItem_Click(object sender, EventArgs e)
      {
         // Select All
         webBrowser1.Document.ExecCommand("SelectAll", false, null);

         // Copy
         webBrowser1.Document.ExecCommand("Copy", false, null);

         // Unselect
         webBrowser1.Document.ExecCommand("Unselect", false, null);
      }

      /// <summary>
      /// Handles the Click event of CopyItem control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void CopyItem_Click(object sender, EventArgs e)
      {
         // Copy
         webBrowser1.Document.ExecCommand("Copy", false, null);
      }

      /// <summary>
      /// Writes the dynamic HTML doc.
      /// </summary>
      /// <param name="body">The body.</param>
      /// <returns></returns>
      private string WriteDynamicHtmlDoc(string body)
      {
         return WriteDynamicHtmlDoc(body, string.Empty);
      }

      /// <summary>
      /// Writes the dynamic HTML doc.
      /// </summary>
      /// <param name="body">The body.</param>
      /// <param name="footer">The footer.</param>
      /// <returns></returns>
      private string WriteDynamicHtmlDoc(string body, string footer)
      {
         StringBuilder htmlDoc = new StringBuilder();

         htmlDoc.AppendFormat("<html><head>{0}</head><body ondragstart=\"return false\">{1}{2}</body></html>", this.CssStyle, footer, body);

         return htmlDoc.ToString();
      }

      /// <summary>
      /// Gets the CSS style.
      /// </summary>
      /// <value>The CSS style.</value>
      private string CssStyle
      {
         get
         {
            if (string.IsNullOrEmpty(m_cssStyle))
            {
               m_cssStyle = GetCssStyle();
            }

            return m_cssStyle;
         }
      }

      /// <summary>
      /// Gets the footer.
      /// </summary>
      /// <value>The footer.</value>
      private string Footer
      {
         get
         {
            if (string.IsNullOrEmpty(m_footer))
            {
               m_footer = GetFooter();
            }

            return m_footer;
         }
      }
      #endregion

      #region Web Browser Event Handling

      /// <summary>
      /// Webs the browser_ new window.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
      private void WebBrowser_NewWindow(object sender, CancelEventArgs e)
      {
         // Get the default browser path
         RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(@"http\shell\open\command\");
         string intPath = regKey.GetValue("").ToString();
         Regex regEx = new Regex("\"([^\"]+)\"");
         MatchCollection matches = regEx.Matches(intPath);

         string browserPath = "";
         if (matches.Count > 0)
         {
            browserPath = matches[0].Groups[1].Value;

            // Open the link with set browser
            Utilities.StartUrl(browserPath, (sender as WebBrowser).StatusText);

            // Cancel the event if the URL is accessible.
            e.Cancel = true;
         }
      }

      /// <summary>
      /// Webs the browser_ document completed.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.Windows.Forms.WebBrowserDocumentCompletedEventArgs"/> instance containing the event data.</param>
      private void WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
      {
         HtmlElement showAllButton = webBrowser1.Document.All[m_showAllBtnID];
         if (null != showAllButton)
         {
            showAllButton.Click += new HtmlElementEventHandler(ShowAllButton_Click);
         }
      }
      #endregion

      #region Text or Control Event Handling
      /// <summary>
      /// Shows the all button_ click.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.Windows.Forms.HtmlElementEventArgs"/> instance containing the event data.</param>
      private void ShowAllButton_Click(object sender, HtmlElementEventArgs e)
      {
         ResetFilterIndex();
         CleanSortIcons();
         SortByDate(false);
         webBrowser1.DocumentText = WriteDynamicHtmlDoc(m_sortedByDateDes.ToString());
         SetDisplayingText(m_rssItems.Count);
         SetFilterButtonImage(false);
      }

      /// <summary>
      /// Gets the CSS style.
      /// </summary>
      /// <returns></returns>
      private string GetCssStyle()
      {
         string cssStyle = @"<style>" +
         "body {font-family: Segoe UI, Segoe, Arial; font-size: 13px;}" +
         ".article-container {margin: 18px 12px 0 0; overflow: auto}" +
         ".article-thumb {float: left;m argin-left: 10px;}" +
         ".article-thumb img {padding-top: 2px;display: block}" +
         ".article-title {font-size: 14px;font-weight: bold;color:#008be1;margin: 0px;padding: 0px;}" +
         ".article-date {font-size: 11px; color:#3B4349;padding: 0px;margin: 0px;}" +
         ".article-content {margin-left: 50px}" +
         "a {text-decoration:none;color:#008be1;}" +
         "span.highlight {background:yellow; color:#00006b;}" +
         "div#footer {height:30px; width:100%; text-align:center;}" +
         "input.showall {background-color: #ffffff; border:0; color: #1155cc;cursor: pointer !important;}" +
         "</style>";

         return cssStyle;
      }

      /// <summary>
      /// Searchboxes the click.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void SearchBox_Click(object sender, EventArgs e)
      {
         searchBox.Text = "";
      }

      /// <summary>
      /// Handles the Click event of the SearchButton control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void SearchButton_Click(object sender, EventArgs e)
      {
         if (string.IsNullOrEmpty(searchBox.Text))
         {
            return;
         }

         string searchText = searchBox.Text.ToLower();

         StringBuilder htmlDoc = new StringBuilder();
         int resultCounter = 0;
         foreach (RSSItem rss in m_rssItems)
         {
            string title = "";
            string description = "";
            if (!string.IsNullOrEmpty(rss.title) && RssFeedReader.GetRestrictedString(rss.title, int.MaxValue).ToLower().Contains(searchText))
            {
               title = SetHighlightFoundText(searchBox.Text, rss.title, rss.title.Length + 100);
            }

            if (!string.IsNullOrEmpty(rss.description) && RssFeedReader.GetRestrictedString(rss.description, int.MaxValue).ToLower().Contains(searchText))
            {
               if (m_displayEntire)
               {
                  description = SetHighlightFoundText(searchBox.Text, rss.description, rss.description.Length + 100);
               }
               else
               {
                  description = SetHighlightFoundText(searchBox.Text, rss.simpleDescription, rss.simpleDescription.Length + 100);
               }
            }

            if (!string.IsNullOrEmpty(title) || !string.IsNullOrEmpty(description))
            {
               WriteFeedAsHtmlWithTitleDescr(ref htmlDoc, rss, m_itemsCategory.ContainsKey(rss.title) ? m_itemsCategory[rss.title] : null, title, description, m_displayEntire);
               resultCounter++;
            }
         }

         if (1 > htmlDoc.Length)
         {
            htmlDoc.Append(BentleyRSSResourceManager.GetLocalizedString("NoResultInfo"));
         }

         if (resultCounter < m_rssItems.Count)
         {
            webBrowser1.DocumentText = WriteDynamicHtmlDoc(htmlDoc.ToString(), Footer);
         }
         else
         {
            webBrowser1.DocumentText = WriteDynamicHtmlDoc(htmlDoc.ToString());
         }

         SetDisplayingText(resultCounter);
         ResetFilterIndex();
         CleanSortIcons();
         SetFilterButtonImage(false);
         searchBox.Text = "";
      }

      /// <summary>
      /// Gets the footer.
      /// </summary>
      /// <returns></returns>
      private string GetFooter()
      {
         string footer = string.Format("<div id= \"footer\"><input class =\"showall\" type=\"button\" id=\"{0}\" value =\"{1} >>\"/></div>", m_showAllBtnID, BentleyRSSResourceManager.GetLocalizedString("ShowAllText"));
         return footer;
      }

      /// <summary>
      /// Sets the highlight found text.
      /// </summary>
      /// <param name="foundText">The found text.</param>
      /// <param name="original">The original.</param>
      /// <param name="resultLength">Length of the result.</param>
      /// <returns></returns>
      private string SetHighlightFoundText(string foundText, string original, int resultLength)
      {
         string originalLower = original.ToLower();
         string searchLower = foundText.ToLower();
         int searchLength = foundText.Length;
         int nextUnprocessedCharacterIndex = 0;
         char htmlTagOpener = '<';
         char htmlTagCloser = '>';
         int htmlOpenIndex;
         int htmlCloseIndex;

         int nextIndex = originalLower.IndexOf(searchLower);
         System.Text.StringBuilder sb = new System.Text.StringBuilder(resultLength);

         while (nextIndex >= 0)
         {
            htmlOpenIndex = originalLower.IndexOf(htmlTagOpener, nextIndex);
            htmlCloseIndex = originalLower.IndexOf(htmlTagCloser, nextIndex);

            if (htmlCloseIndex < htmlOpenIndex)
            {
               //found text within html tags, so don't try to highlight
               sb.Append(original, nextUnprocessedCharacterIndex,
                   htmlOpenIndex - nextUnprocessedCharacterIndex);

               //the next unprocessed index is the beginning of the tag, which is where
               //we should continue processing the rest of the string
               nextUnprocessedCharacterIndex = htmlOpenIndex;
            }
            else
            {
               sb.Append(original, nextUnprocessedCharacterIndex,
                   nextIndex - nextUnprocessedCharacterIndex);
               sb.Append("<span class=\"highlight\">");
               sb.Append(original, nextIndex, searchLength);
               sb.Append("</span>");

               nextUnprocessedCharacterIndex = nextIndex + searchLength;
            }

            nextIndex = originalLower.IndexOf(searchLower, nextUnprocessedCharacterIndex);
         }

         //append remainder
         sb.Append(original, nextUnprocessedCharacterIndex,
             original.Length - nextUnprocessedCharacterIndex);

         return sb.ToString();
      }

      /// <summary>
      /// Searchboxes the key down.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
      private void SearchBox_KeyDown(object sender, KeyEventArgs e)
      {
         if (e.KeyValue == 13)
         {
            this.searchBtn.Checked = true;
            SearchButton_Click(sender, e);
            this.searchBtn.Checked = false;
         }
      }

      /// <summary>
      /// Filters the split button_ click.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void FilterSplitButton_Click(object sender, EventArgs e)
      {
         if (m_isFilterActive)
         {
            m_isFilterActive = false;
         }
         else
         {
            m_isFilterActive = true;
         }

         SetFilterButtonImage(m_isFilterActive);
      }

      /// <summary>
      /// Handles the DropDownItemClicked event of the FilterSplitBtn control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.Windows.Forms.ToolStripItemClickedEventArgs"/> instance containing the event data.</param>
      private void FilterSplitBtn_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
      {
         if (sortByDate != e.ClickedItem)
         {
            m_isFilterActive = true;
         }

         SetFilterButtonImage(true);
         ResetFilterIndex();
      }

      /// <summary>
      /// Sorts the by date_ click.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void SortByDate_Click(object sender, EventArgs e)
      {
         sortByTitle.Image = null;
         sortByAuthor.Image = null;
         m_sortByAuthorAscending = true;
         m_sortByTitleAscending = true;
         SortByDate(m_sortByDateAscending);

         if (m_sortByDateAscending)
         {
            webBrowser1.DocumentText = WriteDynamicHtmlDoc(m_sortedByDateAsc.ToString());
            sortByDate.Image = m_upImage;
            m_sortByDateAscending = false;
         }
         else
         {
            webBrowser1.DocumentText = WriteDynamicHtmlDoc(m_sortedByDateDes.ToString());
            sortByDate.Image = m_downImage;
            m_sortByDateAscending = true;
         }

         SetDisplayingText(m_rssItems.Count);
      }

      /// <summary>
      /// Sorts the by title_ click.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void SortByTitle_Click(object sender, EventArgs e)
      {
         sortByDate.Image = null;
         sortByAuthor.Image = null;
         m_sortByAuthorAscending = true;
         m_sortByDateAscending = false;
         SortByTitle(m_sortByTitleAscending);

         if (m_sortByTitleAscending)
         {
            webBrowser1.DocumentText = WriteDynamicHtmlDoc(m_sortedByTitleAsc.ToString());
            sortByTitle.Image = m_upImage;
            m_sortByTitleAscending = false;
         }
         else
         {
            webBrowser1.DocumentText = WriteDynamicHtmlDoc(m_sortedByTitleDes.ToString());
            sortByTitle.Image = m_downImage;
            m_sortByTitleAscending = true;
         }

         SetDisplayingText(m_rssItems.Count);
      }

      /// <summary>
      /// Sorts the by author_ click.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void SortByAuthor_Click(object sender, EventArgs e)
      {
         sortByDate.Image = null;
         sortByTitle.Image = null;
         m_sortByDateAscending = false;
         m_sortByTitleAscending = true;
         SortByAuthor(m_sortByAuthorAscending);

         if (m_sortByAuthorAscending)
         {
            webBrowser1.DocumentText = WriteDynamicHtmlDoc(m_sortedByAuthorAsc.ToString());
            sortByAuthor.Image = m_upImage;
            m_sortByAuthorAscending = false;
         }
         else
         {
            webBrowser1.DocumentText = WriteDynamicHtmlDoc(m_sortedByAuthorDes.ToString());
            sortByAuthor.Image = m_downImage;
            m_sortByAuthorAscending = true;
         }

         SetDisplayingText(m_rssItems.Count);
      }

      /// <summary>
      /// Regions the filter_ selected index changed.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void RegionFilterCombo_SelectedIndexChanged(object sender, EventArgs e)
      {
         CleanSortIcons();

         object selectedObj = (sender as ToolStripComboBox).SelectedItem;

         if (null == selectedObj)
         {
            return;
         }

         string selectedItem = selectedObj.ToString();

         string selectedText = selectedItem.Substring(0, selectedItem.LastIndexOf('('));
         selectedItem = selectedText.TrimEnd(new char[] { ' ' });
         if (m_regionRssItems.ContainsKey(selectedItem))
         {
            StringBuilder htmlDoc = new StringBuilder();
            foreach (RSSItem item in m_regionRssItems[selectedItem])
            {
               WriteFeedAsHtml(ref htmlDoc, item, m_itemsCategory.ContainsKey(item.title) ? m_itemsCategory[item.title] : null, m_displayEntire);
            }

            webBrowser1.DocumentText = WriteDynamicHtmlDoc(htmlDoc.ToString(), Footer);
            SetDisplayingText(m_regionRssItems[selectedItem].Count);
            SetFilterButtonImage(true);
         }

         // Reset categoryFilterCombo
         categoryFilterCombo.SelectedIndex = -1;
      }

      /// <summary>
      /// Categories the filter_ selected index changed.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void CategoryFilterCombo_SelectedIndexChanged(object sender, EventArgs e)
      {
         CleanSortIcons();

         object selectedObj = (sender as ToolStripComboBox).SelectedItem;

         if (null == selectedObj)
         {
            return;
         }

         string selectedItem = selectedObj.ToString();

         string selectedText = selectedItem.Substring(0, selectedItem.LastIndexOf('('));
         selectedItem = selectedText.TrimEnd(new char[] { ' ' });

         if (m_categoryRssItems.ContainsKey(selectedItem))
         {
            StringBuilder htmlDoc = new StringBuilder();
            foreach (RSSItem item in m_categoryRssItems[selectedItem])
            {
               WriteFeedAsHtml(ref htmlDoc, item, m_itemsCategory.ContainsKey(item.title) ? m_itemsCategory[item.title] : null, m_displayEntire);
            }

            webBrowser1.DocumentText = WriteDynamicHtmlDoc(htmlDoc.ToString(), Footer);
            SetDisplayingText(m_categoryRssItems[selectedItem].Count);
            SetFilterButtonImage(true);
         }

         // Reset regionFilterCombo
         regionFilterCombo.SelectedIndex = -1;
      }

      #endregion

      #region Search Button Click
      /// <summary>
      /// Settingses the button_ click.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      protected virtual void SettingsButton_Click(object sender, EventArgs e)
      {
         // Subclasses must override this handler
         throw new InvalidOperationException("You should use either RssReaderUserControl or the MicroStation-implemented subclass of this control.");
      }

      /// <summary>
      /// Handles the DoWork event of the BackgroundWorker control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
      private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
      {
         // sometimes to avoid Destory could not finish the job
         if (m_endUpdateThread || m_endAllThreads || this.Disposing || this.IsDisposed)
         {
            return;
         }

         BackgroundWorker bw = sender as BackgroundWorker;

         if (!bw.CancellationPending && !e.Cancel)
         {
            // @Reset the dictionary
            Reset();

            // @No network, display warning message
            if (!m_isOnline)
            {
               if (!(m_isOnline = Utilities.IsNetworkAvailable()))
               {
                  // We'll wait for 3 seconds and check again, Sometimes when laptop is back and reset the ip/dns, 
                  // due to other processes network availability is set to true again. Because of this fixes, 
                  // validate well and avoid false positive offline display.
                  System.Threading.Thread.Sleep(DELAY_TIME);
                  string htmlPageStr = BentleyRSSResourceManager.GetLocalizedString("NoConnectInfo");
                  this.BeginInvoke(new MethodInvoker(() => { webBrowser1.DocumentText = WriteDynamicHtmlDoc(htmlPageStr); }));
                  return;
               }
            }

            // @Get subscribed rss feeds
            SubscribedRSSFeeds outlines = Utilities.DeserializeSubscribedFeeds();
            if (null == outlines || null == outlines.Outlines || 1 > outlines.Outlines.Count)
            {
               return;
            }

            int iterator = 0;

            string outlineUrl;
            foreach (Outline outline in outlines.Outlines)
            {
               // If user logs off, return !
               if (!m_isOnline || m_endUpdateThread || m_endAllThreads || this.Disposing || this.IsDisposed)
               {
                  return;
               }

               outlineUrl = Utilities.GetOutlineUrl(outline);
               RssFeedReader.Instance.LoadRSSUrlDirectly(outlineUrl, outline.Category, outline.Region, m_regionRssItems, m_categoryRssItems, m_itemsCategory, m_rssItems);
               int progress = (++iterator * 100) / outlines.Outlines.Count;
               this.Invoke(new MethodInvoker(() => BackgroundWorker_ProgressChanged(bw, new ProgressChangedEventArgs(progress, null))));
            }
         }
      }

      /// <summary>
      /// Handles the ProgressChanged event of the BackgroundWorker control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.ComponentModel.ProgressChangedEventArgs"/> instance containing the event data.</param>
      private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
      {
         // If user logs off, return !
         if (!m_isOnline || m_endUpdateThread || m_endAllThreads || this.Disposing || this.IsDisposed)
         {
            return;
         }

         // @Title, Author
         ResetSortItems();

         // @Show RSS data
         ShowRssFeedsCrossThread();
      }

      /// <summary>
      /// Tools the strip_ paint.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.Windows.Forms.PaintEventArgs"/> instance containing the event data.</param>
      private void ToolStrip_Paint(object sender, PaintEventArgs e)
      {
         Rectangle rect = new Rectangle(
            0, 0,
            this.toolStrip1.Width - 1, this.toolStrip1.Height - 1);
         e.Graphics.SetClip(rect);
      }

      #endregion

      #region Override actions

      /// <summary>
      /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
      /// </summary>
      /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
      protected override void Dispose(bool disposing)
      {
         if (null != m_backgroundWorker)
         {
            m_backgroundWorker.CancelAsync();
         }

         // Clean work before close
         m_endAllThreads = true;

         // Stop waiting and terminate threads
         m_autoResetEvent.Set();
         if (null != m_threadPersistent)
         {
            m_threadPersistent.Join();
         }
         if (null != m_threadOnce)
         {
            m_threadOnce.Join();
         }

         if (disposing && (null != components))
         {
            components.Dispose();
         }

         base.Dispose(disposing);
      }

      #endregion

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RssReader));
         this.panel1 = new System.Windows.Forms.Panel();
         this.splitContainer1 = new System.Windows.Forms.SplitContainer();
         this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
         this.toolStrip1 = new Bentley.RSS.Common.Controls.ToolStripEx();
         this.searchBtn = new System.Windows.Forms.ToolStripButton();
         this.filterSplitBtn = new System.Windows.Forms.ToolStripSplitButton();
         this.displaying = new System.Windows.Forms.ToolStripTextBox();
         this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
         this.sortBy = new System.Windows.Forms.ToolStripTextBox();
         this.sortByDate = new System.Windows.Forms.ToolStripMenuItem();
         this.sortByTitle = new System.Windows.Forms.ToolStripMenuItem();
         this.sortByAuthor = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
         this.filterByRegion = new System.Windows.Forms.ToolStripTextBox();
         this.regionFilterCombo = new System.Windows.Forms.ToolStripComboBox();
         this.filterByCategory = new System.Windows.Forms.ToolStripTextBox();
         this.categoryFilterCombo = new System.Windows.Forms.ToolStripComboBox();
         this.settingsBtn = new System.Windows.Forms.ToolStripButton();
         this.searchBox = new Bentley.RSS.Common.Controls.TextBoxEx();
         this.webBrowser1 = new System.Windows.Forms.WebBrowser();
         this.panel1.SuspendLayout();
         this.splitContainer1.Panel1.SuspendLayout();
         this.splitContainer1.Panel2.SuspendLayout();
         this.splitContainer1.SuspendLayout();
         this.tableLayoutPanel1.SuspendLayout();
         this.toolStrip1.SuspendLayout();
         this.SuspendLayout();
         // 
         // panel1
         // 
         this.panel1.Controls.Add(this.splitContainer1);
         resources.ApplyResources(this.panel1, "panel1");
         this.panel1.Name = "panel1";
         this.panel1.TabStop = true;
         // 
         // splitContainer1
         // 
         resources.ApplyResources(this.splitContainer1, "splitContainer1");
         this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
         this.splitContainer1.Name = "splitContainer1";
         // 
         // splitContainer1.Panel1
         // 
         this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
         // 
         // splitContainer1.Panel2
         // 
         this.splitContainer1.Panel2.Controls.Add(this.webBrowser1);
         // 
         // tableLayoutPanel1
         // 
         resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
         this.tableLayoutPanel1.Controls.Add(this.toolStrip1, 1, 0);
         this.tableLayoutPanel1.Controls.Add(this.searchBox, 0, 0);
         this.tableLayoutPanel1.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
         this.tableLayoutPanel1.Name = "tableLayoutPanel1";
         this.tableLayoutPanel1.TabStop = true;
         // 
         // toolStrip1
         // 
         this.toolStrip1.BackColor = System.Drawing.SystemColors.Window;
         resources.ApplyResources(this.toolStrip1, "toolStrip1");
         this.toolStrip1.GripMargin = new System.Windows.Forms.Padding(0);
         this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.searchBtn,
            this.filterSplitBtn,
            this.settingsBtn});
         this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
         this.toolStrip1.Name = "toolStrip1";
         this.toolStrip1.Stretch = true;
         this.toolStrip1.TabStop = true;
         // 
         // searchBtn
         // 
         resources.ApplyResources(this.searchBtn, "searchBtn");
         this.searchBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.searchBtn.Margin = new System.Windows.Forms.Padding(1);
         this.searchBtn.Name = "searchBtn";
         this.searchBtn.Padding = new System.Windows.Forms.Padding(1);
         this.searchBtn.Tag = "";
         // 
         // filterSplitBtn
         // 
         resources.ApplyResources(this.filterSplitBtn, "filterSplitBtn");
         this.filterSplitBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.filterSplitBtn.DropDownButtonWidth = 10;
         this.filterSplitBtn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.displaying,
            this.toolStripSeparator1,
            this.sortBy,
            this.sortByDate,
            this.sortByTitle,
            this.sortByAuthor,
            this.toolStripSeparator2,
            this.filterByRegion,
            this.regionFilterCombo,
            this.filterByCategory,
            this.categoryFilterCombo});
         this.filterSplitBtn.Margin = new System.Windows.Forms.Padding(1);
         this.filterSplitBtn.Name = "filterSplitBtn";
         this.filterSplitBtn.Padding = new System.Windows.Forms.Padding(1);
         this.filterSplitBtn.Tag = "";
         this.filterSplitBtn.ButtonClick += new System.EventHandler(this.FilterSplitButton_Click);
         this.filterSplitBtn.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.FilterSplitBtn_DropDownItemClicked);
         // 
         // displaying
         // 
         this.displaying.BackColor = System.Drawing.SystemColors.Window;
         this.displaying.BorderStyle = System.Windows.Forms.BorderStyle.None;
         resources.ApplyResources(this.displaying, "displaying");
         this.displaying.Name = "displaying";
         this.displaying.ReadOnly = true;
         // 
         // toolStripSeparator1
         // 
         this.toolStripSeparator1.Name = "toolStripSeparator1";
         resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
         // 
         // sortBy
         // 
         this.sortBy.BackColor = System.Drawing.SystemColors.Window;
         this.sortBy.BorderStyle = System.Windows.Forms.BorderStyle.None;
         resources.ApplyResources(this.sortBy, "sortBy");
         this.sortBy.Name = "sortBy";
         this.sortBy.ReadOnly = true;
         // 
         // sortByDate
         // 
         this.sortByDate.Name = "sortByDate";
         resources.ApplyResources(this.sortByDate, "sortByDate");
         this.sortByDate.Click += new System.EventHandler(this.SortByDate_Click);
         // 
         // sortByTitle
         // 
         this.sortByTitle.Name = "sortByTitle";
         resources.ApplyResources(this.sortByTitle, "sortByTitle");
         this.sortByTitle.Click += new System.EventHandler(this.SortByTitle_Click);
         // 
         // sortByAuthor
         // 
         this.sortByAuthor.Name = "sortByAuthor";
         resources.ApplyResources(this.sortByAuthor, "sortByAuthor");
         this.sortByAuthor.Click += new System.EventHandler(this.SortByAuthor_Click);
         // 
         // toolStripSeparator2
         // 
         this.toolStripSeparator2.Name = "toolStripSeparator2";
         resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
         // 
         // filterByRegion
         // 
         this.filterByRegion.BorderStyle = System.Windows.Forms.BorderStyle.None;
         resources.ApplyResources(this.filterByRegion, "filterByRegion");
         this.filterByRegion.Name = "filterByRegion";
         // 
         // regionFilterCombo
         // 
         this.regionFilterCombo.AutoToolTip = true;
         this.regionFilterCombo.DropDownHeight = 60;
         this.regionFilterCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
         resources.ApplyResources(this.regionFilterCombo, "regionFilterCombo");
         this.regionFilterCombo.Name = "regionFilterCombo";
         this.regionFilterCombo.Sorted = true;
         this.regionFilterCombo.SelectedIndexChanged += new System.EventHandler(this.RegionFilterCombo_SelectedIndexChanged);
         // 
         // filterByCategory
         // 
         this.filterByCategory.BackColor = System.Drawing.SystemColors.Window;
         this.filterByCategory.BorderStyle = System.Windows.Forms.BorderStyle.None;
         resources.ApplyResources(this.filterByCategory, "filterByCategory");
         this.filterByCategory.Name = "filterByCategory";
         this.filterByCategory.ReadOnly = true;
         // 
         // categoryFilterCombo
         // 
         this.categoryFilterCombo.AutoToolTip = true;
         this.categoryFilterCombo.DropDownHeight = 60;
         this.categoryFilterCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
         resources.ApplyResources(this.categoryFilterCombo, "categoryFilterCombo");
         this.categoryFilterCombo.Name = "categoryFilterCombo";
         this.categoryFilterCombo.Sorted = true;
         this.categoryFilterCombo.SelectedIndexChanged += new System.EventHandler(this.CategoryFilterCombo_SelectedIndexChanged);
         // 
         // settingsBtn
         // 
         resources.ApplyResources(this.settingsBtn, "settingsBtn");
         this.settingsBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.settingsBtn.Margin = new System.Windows.Forms.Padding(1);
         this.settingsBtn.Name = "settingsBtn";
         this.settingsBtn.Padding = new System.Windows.Forms.Padding(1);
         this.settingsBtn.Tag = "";
         this.settingsBtn.Click += new System.EventHandler(SettingsButton_Click);
         // 
         // searchBox
         // 
         this.searchBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
         this.searchBox.BorderColor = System.Drawing.Color.LightGray;
         this.searchBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         resources.ApplyResources(this.searchBox, "searchBox");
         this.searchBox.ForeColor = System.Drawing.SystemColors.GrayText;
         this.searchBox.HotColor = System.Drawing.SystemColors.Highlight;
         this.searchBox.HotTrack = true;
         this.searchBox.Name = "searchBox";
         this.searchBox.Tag = "";
         this.searchBox.Click += new System.EventHandler(this.SearchBox_Click);
         this.searchBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SearchBox_KeyDown);
         // 
         // webBrowser1
         // 
         resources.ApplyResources(this.webBrowser1, "webBrowser1");
         this.webBrowser1.Name = "webBrowser1";
         this.webBrowser1.TabStop = false;
         // 
         // RssReader
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = System.Drawing.SystemColors.Window;
         this.Controls.Add(this.panel1);
         this.Name = "RssReader";
         this.panel1.ResumeLayout(false);
         this.splitContainer1.Panel1.ResumeLayout(false);
         this.splitContainer1.Panel2.ResumeLayout(false);
         this.splitContainer1.ResumeLayout(false);
         this.tableLayoutPanel1.ResumeLayout(false);
         this.tableLayoutPanel1.PerformLayout();
         this.toolStrip1.ResumeLayout(false);
         this.toolStrip1.PerformLayout();
         this.ResumeLayout(false);

      }
      #endregion

      private System.Windows.Forms.Panel panel1;
      private System.Windows.Forms.WebBrowser webBrowser1;
      private System.Windows.Forms.ToolStripButton settingsBtn;
      private System.Windows.Forms.ToolStripSplitButton filterSplitBtn;
      private System.Windows.Forms.ToolStripButton searchBtn;
      private TableLayoutPanel tableLayoutPanel1;
      private TextBoxEx searchBox;
      private ToolStripEx toolStrip1;
      private SplitContainer splitContainer1;
      private ToolStripSeparator toolStripSeparator1;
      private ToolStripTextBox sortBy;
      private ToolStripMenuItem sortByDate;
      private ToolStripMenuItem sortByTitle;
      private ToolStripMenuItem sortByAuthor;
      private ToolStripSeparator toolStripSeparator2;
      private ToolStripTextBox filterByCategory;
      private ToolStripComboBox categoryFilterCombo;
      private ToolStripTextBox displaying;
      private ToolStripTextBox filterByRegion;
      private ToolStripComboBox regionFilterCombo;
   }
}
