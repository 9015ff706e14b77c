    /*
     * Backs the What's New window, whose content is an HTML string in TextToRender. The
     * constructor shows a spinner document and a title that can carry the product name.
     * WindowLoaded then records the current What's New tags for the user, waits for or starts the
     * startup cache build, and renders the cached What's New items as a tile document or a
     * no-items document. HTML updates are posted to the application dispatcher so they are applied
     * on the UI thread.
     */
    using System;
    using Bentley.Connect.Advisor.Entity;
    using Bentley.Connect.Advisor.UI.Helpers;
    using Bentley.Connect.Advisor.UI.HtmlProviders;
    using Bentley.Connect.Advisor.UI.Common;
    using Bentley.Connect.Advisor.UI.Cache;
    using Bentley.Connect.Advisor.Business;
    using Bentley.Connect.Advisor.Business.Database;
    using Bentley.Connect.Advisor.Entity.Enums;
    using Bentley.Connect.Advisor.UI.Productivity;
    using Bentley.Connect.SmartAdvisor.UI.Properties;
    namespace Bentley.Connect.Advisor.UI.ViewModels{
    public class WhatsNewViewModel : ViewModelBase{
    private string m_title = string.Empty;
    private bool m_showOnStartup = true;

    public string TextToRender{get{ return textToRender; }set{textToRender = value;RaisePropertyChanged("TextToRender");}}
    public string Title{get{ return m_title;}set{m_title = value;RaisePropertyChanged("Title");}}
    /// <summary>
    /// Returns early for the same reference, so reassigning it raises no change notification.
    /// </summary>
    public object WhatsNewListScriptingObject{get{return m_whatsNewListScriptingObject;}set{if (m_whatsNewListScriptingObject == value){return;}m_whatsNewListScriptingObject = value;RaisePropertyChanged("WhatsNewListScriptingObject");}}
    public bool ShowOnStartup{get{return m_showOnStartup;}set{m_showOnStartup = value;RaisePropertyChanged("ShowOnStartup");}}
    /// <summary>
    /// A non-empty session ProductName is appended after " for ". The spinner is queued through
    /// BeginInvoke rather than set before the constructor returns.
    /// </summary>
    public WhatsNewViewModel(){WhatsNewListScriptingObject = new WhatsNewScriptingHelper();Title = Resources.WhatsNewWindowTitle;ShowOnStartup = Globals.CASessionInformation.SessionComData.ShowWhatsNewOnStartUp;if (!string.IsNullOrEmpty(Globals.CASessionInformation.ProductName)){Title = Title + " for " + Globals.CASessionInformation.ProductName;}System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)delegate{TextToRender = BaseHtmlProvider.GetSpinnerDocument(ResourceProvider.FileNameGeneralTabLoading);});}
    public void SubscribeEvents(){}
    public void UnsubscribeEvents(){}
    /// <summary>
    /// A cache build that has already started is joined, blocking until it ends, so
    /// LoadWhatsNewList reads a finished cache; otherwise caching is started here. Any exception is
    /// logged and the spinner stays in place.
    /// </summary>
    public void WindowLoaded(){try{UpdateWhatsNewDB();ShowOnStartup = Globals.CASessionInformation.SessionComData.ShowWhatsNewOnStartUp;if (StartupCachingWhatsNew.CacheBuilderThread == null){StartupCachingWhatsNew.StartCaching();}else{StartupCachingWhatsNew.CacheBuilderThread.Join();}LoadWhatsNewList();}catch (Exception ex){Logger.Error("Error in WhatsNewWindow_Loaded methos", ex);}}
    /// <summary>
    /// The record is keyed by user, product and release. It is written only when absent or when its
    /// last tag differs from the session tags ignoring case, and the id returned by SetWhatsNewTag
    /// is kept on the item.
    /// </summary>
    private void UpdateWhatsNewDB(){try{WhatsNewTagItem tagItem = WhatsNewDatabase.GetWhatsNewTagItem(Globals.CASessionInformation.UserGuid, Globals.CASessionInformation.ProductId.ToString(), Globals.CASessionInformation.ReleaseLabel);if ((tagItem != null) && (tagItem.LastUsedTag.Equals(Globals.CASessionInformation.WhatsNewTags, System.StringComparison.OrdinalIgnoreCase))){return;}if (tagItem == null){tagItem = new WhatsNewTagItem();tagItem.UserId = Globals.CASessionInformation.UserGuid;tagItem.ProductId = Globals.CASessionInformation.ProductId.ToString();tagItem.ReleaseLabel = Globals.CASessionInformation.ReleaseLabel;}tagItem.LastUsedTag = Globals.CASessionInformation.WhatsNewTags;tagItem.TagId = WhatsNewDatabase.SetWhatsNewTag(tagItem);}catch (Exception ex){Logger.Error("Exception in UpdateWhatsNewDB method of WhatsNewViewModel.", ex);}}
    /// <summary>
    /// Reads only from the cache. A null or empty list gets the no-items document instead of tiles,
    /// and in developer mode the generated HTML is also logged.
    /// </summary>
    private void LoadWhatsNewList(){string whatsNewHtml = string.Empty;try{System.Collections.Generic.List<CommonItem> commonItemList = Advisor.Business.CacheProviderWhatsNew.GetCommonItemsLists(DataSource.Cache)[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_WhatsNew];whatsNewHtml = string.Empty;if ((commonItemList != null) && (commonItemList.Count >= 1)){if ((commonItemList != null) && (commonItemList.Count >= 1)){whatsNewHtml = BaseHtmlProvider.GetWhatsNewTileDisplayDocument(commonItemList);}}else{whatsNewHtml = WhatsNewHtmlProvider.Instance.GetNoWhatsNewItemsDocument();}System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)delegate{TextToRender = whatsNewHtml;if (Globals.CASessionInformation.IsDeveloperMode){Logger.Info("WhatsNewList Html : " + whatsNewHtml);}});}catch (Exception ex){Logger.Error("Failed in LoadWhatsNewList method", ex);}}
    private string textToRender;
    private object m_whatsNewListScriptingObject;
    }}
