// The advisor's plug-in contract, written from its callers (081 PluginHostCA, 039): what a content plug-in
// (SharePoint libraries, Yammer groups) offers the advisor.
using System.Collections.Generic;
using System.Windows;

namespace PluginContract
{
    public interface IPluginCA
    {
        string Name { get; }
        string PluginCookie { get; }
        string OrgData { get; }
        string OrgSocialChannel { get; }
        string YammerGroupName { get; }
        string DomainUrl { get; }

        void Initialize(List<KeyValuePair<string, string>> pluginConfigurations);
        List<ProductLibraryMapping> GetAllProductLibraryMapping();
        List<YammerGroupProductMapping> GetYammerGroupProductMapping(string productID);
        bool DownloadSharePointIcon(string iconPath);
        List<CAProperties> GetRootFolderList(string libraryName, string generation, string releaseLabel);
        List<CAProperties> GetRootFolderList(string libraryName);
        List<CAProperties> GetSharepointSuggestionsBasedonTags(string libraryName, string generation, string releaseLabel, List<string> tags);
        List<CAProperties> getYammerData();
        List<TreeItem> getFolderData(Window ownerWindow, string libraryName, string title, string url, string uniqueId);
        List<CAProperties> GetModulesList(string libraryName, string serverRelativeUrl, string rootFolderId);
        void Login(string username, string password);
        bool Login();
        void LoginForYammer();
        bool SetCookieContainer();
        bool TestPluginCookie();
        List<CAProperties> GetSharePointSearchResults(string keyword, List<string> libraryNames);
        List<CAProperties> GetSharePointSearchResultsForTreeView(string keyword, List<string> libraryNames);
        List<CAProperties> GetSharepointOngoingTrainings(List<string> ongoingCourseLinks);
        List<CAProperties> getItemsByUniqueId(List<string> FolderId, List<string> FileId);
        List<CAProperties> getYammerSearchResults(string keyword);
        List<CAProperties> GetCompletePost(string messageId);
        bool IsYammerAccessTokenPresent();
        string GetYammerAccessToken();
        void SetYammerAccessToken(List<KeyValuePair<string, string>> pluginConfigurations);
        string LikeYammerPost(string messageId);
        string UnlikeYammerPost(string messageId);
        string ReplyYammerPost(string messageId, string body);
    }
}
