/*
 * A view model for the knowledge-map chart drives a WebBrowser through bindable properties that
 * only raise a change notice when the value really changes. The full constructor stores the
 * scripting object and builds a title from the feature and the product name. It then has the HTML
 * provider generate the chart page. The page is written to a temp file on the UI dispatcher, and
 * UriToRender is pointed at that file. If the main temp file can't be written, a second file name
 * is tried; if both fail, UriToRender is set to an empty string.
 */
using Bentley.Connect.Advisor.UI.Common;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.UI.EventArguments;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.Views;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.IO;
using System.Windows;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    public class KMapChartControlViewModel : ViewModelBase
    {
        private string m_textToRenderKnowledgeMap = string.Empty;
        private string m_UriToRender = string.Empty;
        private string m_title = string.Empty;
        private object m_knowledgeMapScriptingObject;

        #region CATOR Properties

        /// <summary>
        /// Gets or sets the Text (can be HTML) to Render in the WebBrowser element
        /// </summary>
        public string TextToRenderKnowledgeMap
        {
            get
            {
                return m_textToRenderKnowledgeMap;
            }
            set
            {
                // The equality guard stops the binding from being told about an unchanged value.
                if (m_textToRenderKnowledgeMap == value)
                    return;
                m_textToRenderKnowledgeMap = value;
                RaisePropertyChanged("TextToRenderKnowledgeMap");
            }
        }

        /// <summary>
        /// Gets or sets the Uri to Render in the WebBrowser element
        /// </summary>
        public string UriToRender
        {
            get
            {
                return m_UriToRender;
            }
            set
            {
                if (m_UriToRender == value)
                    return;
                m_UriToRender = value;
                RaisePropertyChanged("UriToRender");
            }
        }

        /// <summary>
        /// Gets or sets the Title (displayed in the tooltip over the element)
        /// </summary>
        public string Title
        {
            get
            {
                return m_title;
            }
            set
            {
                if (m_title == value)
                    return;
                m_title = value;
                RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// Gets or sets the object wich is used for communicating with javascript.
        /// </summary>
        public object KnowledgeMapScriptingObject
        {
            get
            {
                return m_knowledgeMapScriptingObject;
            }
            set
            {
                // Compares object references, so only a different instance raises the
                // notification.
                if (m_knowledgeMapScriptingObject == value)
                    return;
                m_knowledgeMapScriptingObject = value;
                RaisePropertyChanged("KnowledgeMapScriptingObject");
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// This constructor only sets the title; it loads no page and sets no scripting object.
        /// </summary>
        public KMapChartControlViewModel()
        {
            Title = "Knowledge Map";
            if (!string.IsNullOrEmpty(Entity.Globals.CASessionInformation.ProductName))
            {
                Title = Title + " for " + Entity.Globals.CASessionInformation.ProductName;
            }
        }

        public KMapChartControlViewModel(KMapScriptingHelper script, KnowledgeMapEventArgs e)
        {
            KnowledgeMapScriptingObject = script;
            // Only these two features get a title; any other feature leaves Title as the empty
            // string. With product name "X", the learning-path branch gives "Learning Paths for
            // X".
            if (e.Feature == Constants.Feature_KnowledgeMap)
            {
                Title = "Knowledge Map";
                if (!string.IsNullOrEmpty(Entity.Globals.CASessionInformation.ProductName))
                {
                    Title = Title + " for " + Entity.Globals.CASessionInformation.ProductName;
                }
            }
            else if (e.Feature == Constants.Feature_LearningPathKMap)
            {
                Title = "Learning Paths";
                if (!string.IsNullOrEmpty(Entity.Globals.CASessionInformation.ProductName))
                {
                    Title = Title + " for " + Entity.Globals.CASessionInformation.ProductName;
                }
            }

            LoadKnowledgeMapList(e);
        }
        #endregion

        private void LoadKnowledgeMapList(KnowledgeMapEventArgs e)
        {
            // load knowledge map chart html content
            var html = HtmlProviders.BaseHtmlProvider.GenerateKnowledgeMapChartHtml(e.Id, e.Feature);
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                UriToRender = GetFilePath(html);
                if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                {
                    Logger.Debug("KnowledgeMapList Html : " + html); //To log the html
                }
            }));
        }

        /// <summary>
        /// Get the file path for the passed in html 
        /// </summary>
        /// <param name="htmlString">Input html</param>
        /// <returns>Saved file location</returns>
        private string GetFilePath(string htmlString)
        {
            // Returns an empty string when both writes fail, and that empty value becomes
            // UriToRender.
            string url = string.Empty;
            try
            {
                string newpath = Path.Combine(ResourceProvider.GetResourcesPath, "KMapTempHtml.html");
                if (File.Exists(newpath))
                {
                    // The file name is fixed, so each new chart overwrites the page of the one
                    // before.
                    File.Delete(newpath);
                }
                File.WriteAllText(newpath, htmlString);
                // The name is joined by plain concatenation, so GetHtmlResourcesPath must already
                // end with a separator to form a usable URL.
                url = ResourceProvider.GetHtmlResourcesPath + "KMapTempHtml.html";
            }
            catch (Exception ex)
            {
                Logger.Error("getfile path of KMapTempHTML ", ex);
                // Any exception from the first write, for example a file still held open, switches
                // to a second fixed name and tries once more.
                try
                {
                    string newpath = Path.Combine(ResourceProvider.GetResourcesPath, "KMapTempHtml1.html");
                    if (File.Exists(newpath))
                    {
                        File.Delete(newpath);
                    }
                    File.WriteAllText(newpath, htmlString);
                    url = ResourceProvider.GetHtmlResourcesPath + "KMapTempHtml1.html"; 
                }
                catch(Exception ex2)
                {
                    Logger.Error("getfile path of KMapTempHTML1 ", ex2);
                }
            }
            return url;
        }
    }
}
