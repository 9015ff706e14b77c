using PluginContract;
using System.Collections.Generic;
using System.Windows;

namespace Bentley.Connect.Advisor.Business.Plugin
{
    /// <summary>
    /// load plugin & calls functions in the plugin interface
    /// </summary>
    public class PluginHostCA
    {
        private IPluginCA m_pluginCA = null;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="pluginCA"></param>
        public PluginHostCA(IPluginCA pluginCA)
        {
            m_pluginCA = pluginCA;
        }

        /// <summary>
        /// return plugin name
        /// </summary>
        public string PluginName { get { return m_pluginCA.Name; } }
        /// <summary>
        /// return plugin cookie
        /// </summary>
        public string PluginCookie { get { return m_pluginCA.PluginCookie; } }
        /// <summary>
        /// return org data
        /// </summary>
        public string OrgData { get { return m_pluginCA.OrgData; } }
        /// <summary>
        /// return org social channel
        /// </summary>
        public string OrgSocialChannel { get { return m_pluginCA.OrgSocialChannel; } }
        /// <summary>
        /// return yammer group name
        /// </summary>
        public string YammerGroupName { get { return m_pluginCA.YammerGroupName; } }

        /// <summary>
        /// return domain URL
        /// </summary>
        public string DomainUrl { get { return m_pluginCA.DomainUrl; } }

        /// <summary>
        /// initialize plugin
        /// </summary>
        /// <param name="pluginConfigurations"></param>
        public void Initialize(List<KeyValuePair<string, string>> pluginConfigurations)
        {
            m_pluginCA.Initialize(pluginConfigurations);
        }

        /// <summary>
        /// get all product library mapping
        /// </summary>
        /// <returns></returns>
        public List<ProductLibraryMapping> GetAllProductLibraryMapping()
        {
            return m_pluginCA.GetAllProductLibraryMapping();
        }

        /// <summary>
        /// return yammer group product mapping
        /// </summary>
        /// <param name="productID"></param>
        /// <returns></returns>
        public List<YammerGroupProductMapping> GetYammerGroupProductMapping(string productID)
        {
            return m_pluginCA.GetYammerGroupProductMapping(productID);
        }

        /// <summary>
        /// download share point icon
        /// </summary>
        /// <param name="iconPath">file path</param>
        /// <returns>result of the download</returns>
        public bool DownloadSharePointIcon(string iconPath)
        {
            return m_pluginCA.DownloadSharePointIcon(iconPath);
        }

        /// <summary>
        /// return list of root folders from library
        /// </summary>
        /// <param name="libraryName">list name</param>
        /// <param name="generation">generation</param>
        /// <param name="releaseLabel">release label</param>
        /// <returns>list of root folders</returns>
        public List<CAProperties> GetRootFolderList(string libraryName, string generation, string releaseLabel)
        {
            return m_pluginCA.GetRootFolderList(libraryName, generation, releaseLabel);
        }

        /// <summary>
        /// returns list of root folders in a library
        /// </summary>
        /// <param name="libraryName">list name</param>
        /// <returns>list of root folders in a library</returns>
        public List<CAProperties> GetRootFolderList(string libraryName)
        {
            return m_pluginCA.GetRootFolderList(libraryName);
        }

        /// <summary>
        /// get sharepoint suggestion from list for a tags
        /// </summary>
        /// <param name="libraryName">list name</param>
        /// <param name="generation">generation</param>
        /// <param name="releaseLabel">release label</param>
        /// <param name="tags">tags</param>
        /// <returns>list of sharepoint suggestion</returns>
        public List<CAProperties> GetSharepointSuggestionsBasedonTags(string libraryName, string generation, string releaseLabel, List<string> tags)
        {
            return m_pluginCA.GetSharepointSuggestionsBasedonTags(libraryName, generation, releaseLabel, tags);
        }

        /// <summary>
        /// get yammer data
        /// </summary>
        /// <returns>list of suggestion</returns>
        public List<CAProperties> getYammerData()
        {
            return m_pluginCA.getYammerData();
        }

        /// <summary>
        /// get folder information from the server
        /// </summary>
        /// <param name="ownerWindow">owner window</param>
        /// <param name="libraryName"></param>
        /// <param name="title"> folder title</param>
        /// <param name="url">folder url</param>
        /// <param name="uniqueId">folder guid</param>
        /// <returns>return list TreeItem</returns>
        public List<TreeItem> getFolderData(Window ownerWindow, string libraryName, string title, string url, string uniqueId)
        {
            return m_pluginCA.getFolderData(ownerWindow, libraryName, title, url, uniqueId);
        }

        /// <summary>
        /// return list of modules from sharepoint for given library name
        /// </summary>
        /// <param name="libraryName"> library name</param>
        /// <param name="serverRelativeUrl">server relative url</param>
        /// <param name="rootFolderId">root folder id</param>
        /// <returns></returns>
        public List<CAProperties> GetModulesList(string libraryName, string serverRelativeUrl, string rootFolderId)
        {
            return m_pluginCA.GetModulesList(libraryName, serverRelativeUrl, rootFolderId);
        }

        #region Login

        /// <summary>
        /// Passing username and password to plugin for authentication.
        /// </summary>
        /// <param name="username">email id</param>
        /// <param name="password">password</param>
        public void Login(string username, string password)
        {
            m_pluginCA.Login(username, password);
        }

        /// <summary>
        /// Authenticate User.
        /// </summary>
        public bool Login()
        {
            return m_pluginCA.Login();
        }

        /// <summary>
        ///  Login for yammer
        /// </summary>
        public void LoginForYammer()
        {
            m_pluginCA.LoginForYammer();
        }

        #endregion Login

        /// <summary>
        /// set cookie container
        /// </summary>
        /// <returns></returns>
        public bool SetCookieContainer()
        {
            return m_pluginCA.SetCookieContainer();
        }

        /// <summary>
        /// test whether we have valid cookie or not
        /// </summary>
        /// <returns></returns>
        public bool TestPluginCookie()
        {
            return m_pluginCA.TestPluginCookie();
        }

        /// <summary>
        /// return list of search results from share point for given search keyword
        /// </summary>
        /// <param name="keyword">search keyword</param>
        /// <param name="libraryNames">library name</param>
        /// <returns>return list of generic propertries</returns>
        public List<CAProperties> GetSharePointSearchResults(string keyword, List<string> libraryNames)
        {
            return m_pluginCA.GetSharePointSearchResults(keyword, libraryNames);
        }

        /// <summary>
        /// return list of search results from share point for given search keyword and to be displayed in Libraries -> search tree view
        /// </summary>
        /// <param name="keyword">search keyword</param>
        /// <param name="libraryNames">library name</param>
        /// <returns>return list of generic propertries</returns>
        public List<CAProperties> GetSharePointSearchResultsForTreeView(string keyword, List<string> libraryNames)
        {
            return m_pluginCA.GetSharePointSearchResultsForTreeView(keyword, libraryNames);
        }

        /// <summary>
        /// Get Ongoing Trainings
        /// </summary>
        /// <param name="ongoingCourseLinks"></param>
        /// <returns></returns>
        public List<CAProperties> GetSharepointOngoingTrainings(List<string> ongoingCourseLinks)
        {
            return m_pluginCA.GetSharepointOngoingTrainings(ongoingCourseLinks);
        }

        /// <summary>
        /// To get FolderId & FileId by Id
        /// </summary>
        /// <param name="FolderId">Folder Unique Id</param>
        /// <param name="FileId">File Unique Id</param>
        /// <returns>itemProperties</returns>
        public List<CAProperties> getItemsByUniqueId(List<string> FolderId, List<string> FileId)
        {
            return m_pluginCA.getItemsByUniqueId(FolderId, FileId);
        }

        /// <summary>
        /// yammer search
        /// </summary>
        /// <param name="keyword">search string</param>
        /// <returns>list of yammer search results</returns>
        public List<CAProperties> getYammerSearchResults(string keyword)
        {
            return m_pluginCA.getYammerSearchResults(keyword);
        }

        /// <summary>
        /// get thread results for a complete post using its thread id
        /// </summary>
        /// <param name="messageId">message id</param>
        /// <returns>list of yammer post messages</returns>
        public List<CAProperties> GetCompletePost(string messageId)
        {
            return m_pluginCA.GetCompletePost(messageId);
        }

        /// <summary>
        /// check if a yammer access token is present or not
        /// </summary>
        /// <returns>true if access token is present, otherwise false</returns>
        public bool IsYammerAccessTokenPresent()
        {
            return m_pluginCA.IsYammerAccessTokenPresent();
        }

        /// <summary>
        /// get yammer access token
        /// </summary>
        /// <returns>access token</returns>
        public string GetYammerAccessToken()
        {
            return m_pluginCA.GetYammerAccessToken();
        }

        /// <summary>
        /// set yammer access token
        /// </summary>
        /// <param name="pluginConfigurations">list of key-value pair of plugin data</param>
        public void SetYammerAccessToken(List<KeyValuePair<string, string>> pluginConfigurations)
        {
            m_pluginCA.SetYammerAccessToken(pluginConfigurations);
        }

        /// <summary>
        /// like a yammer post
        /// </summary>
        /// <param name="messageId">message id</param>
        /// <returns>result message</returns>
        public string LikeYammerPost(string messageId)
        {
            return m_pluginCA.LikeYammerPost(messageId);
        }

        /// <summary>
        /// unlike a yammer post
        /// </summary>
        /// <param name="messageId">message id</param>
        /// <returns>result message</returns>
        public string UnlikeYammerPost(string messageId)
        {
            return m_pluginCA.UnlikeYammerPost(messageId);
        }

        /// <summary>
        /// reply a yammer post
        /// </summary>
        /// <param name="messageId">message id</param>
        /// <param name="body">rich text body of request</param>
        /// <returns>result message</returns>
        public string ReplyYammerPost(string messageId, string body)
        {
            return m_pluginCA.ReplyYammerPost(messageId, body);
        }

    }
}
