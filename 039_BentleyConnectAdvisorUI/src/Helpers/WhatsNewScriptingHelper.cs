using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.UI.ViewModels;
using Bentley.Connect.Advisor.UI.Views;
using Common.Logging;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Constants = Bentley.Connect.SmartAdvisor.UI.Properties.Constants;

namespace Bentley.Connect.Advisor.UI.Helpers
{
    /// <summary>
    /// The what's-new page's script object, written from its callers: the page's tiles call GetWhatsNewItem with the
    /// item's id (a learn course's id or an article's link) and type; a course plays in the video window, which the main
    /// window closes with it, and a link opens in the browser.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class WhatsNewScriptingHelper
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(WhatsNewScriptingHelper));

        public static VideoWindow videoWindow = null;

        public void GetWhatsNewItem(string id, string type)
        {
            try
            {
                CommonItem item = CacheProviderWhatsNew.GetCommonItemsLists(DataSource.Cache)[Constants.Feature_WhatsNew]
                    .FirstOrDefault(i => i.Type.ToString().Equals(type) && string.Equals(i.Id, id));
                if (item is LearnItem learnItem)
                {
                    videoWindow?.Close();
                    videoWindow = new VideoWindow();
                    videoWindow.InteropKeyboardFix();
                    videoWindow.ShowInTaskbar = true;
                    videoWindow.Owner = UIController.WhatsNewMainWindow;
                    videoWindow.Height = SystemParameters.WorkArea.Height * 0.7;
                    videoWindow.Width = videoWindow.Height * 1.3;
                    videoWindow.Show();
                    (videoWindow.DataContext as VideoWindowViewModel)?.LoadLearnVideo(learnItem);
                }
                else if (item != null && Validations.ValidateUrl(id))
                {
                    Process.Start(id);
                }
                else
                {
                    Logger.Debug("No what's-new item to open: " + type + " " + id);
                }
            }
            catch (Exception e)
            {
                Logger.Error("WhatsNewScriptingHelper GetWhatsNewItem", e);
            }
        }
    }
}
