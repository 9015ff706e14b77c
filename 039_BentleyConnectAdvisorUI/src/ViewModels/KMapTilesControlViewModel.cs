/*
 * A view model for the knowledge-map tile list shows tiles as HTML text in a WebBrowser element.
 * Both constructors choose a title and a no-data message for the feature, add the product name,
 * and then load the list. The scripting object is set only by the second constructor. Loading
 * reads the user-based suggestion cache by feature and builds tile HTML, or a short "no data"
 * block when the list is null or empty. The result is assigned on the UI dispatcher. If the cache
 * has no entry for the feature, nothing is assigned and the text stays empty.
 */
using Bentley.Connect.Advisor.UI.Common;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.Windows;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    class KMapTilesControlViewModel : ViewModelBase
    {
        private string m_noDataToDisplayText = string.Empty;
        private string m_textToRenderKnowledgeMapTileList = string.Empty;
        private string m_title = string.Empty;
        private object m_knowledgeMapListScriptingObject;

        #region CATOR Properties

        /// <summary>
        /// Gets or sets the Text (can be HTML) of Knowledge Map Tile List to Render in the WebBrowser element
        /// </summary>
        public string TextToRenderKnowledgeMapTileList
        {
            get
            {
                return m_textToRenderKnowledgeMapTileList;
            }
            set
            {
                if (m_textToRenderKnowledgeMapTileList == value)
                    return;
                m_textToRenderKnowledgeMapTileList = value;
                RaisePropertyChanged("TextToRenderKnowledgeMapTileList");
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
        public object KnowledgeMapListScriptingObject
        {
            get
            {
                return m_knowledgeMapListScriptingObject;
            }
            set
            {
                if (m_knowledgeMapListScriptingObject == value)
                    return;
                m_knowledgeMapListScriptingObject = value;
                RaisePropertyChanged("KnowledgeMapListScriptingObject");
            }
        }
        #endregion

        /// <summary>
        /// For a feature other than the two handled here, Title and the no-data text stay empty,
        /// and a product name "X" still turns Title into " for X".
        /// </summary>
        public KMapTilesControlViewModel(string feature)
        {
            // load knowledge map heading
            if (feature == Constants.Feature_KnowledgeMap)
            {
                Title = Resources.TextBlockKnowledgeMap;
                m_noDataToDisplayText = Resources.NoKnowledgeMapTooltip;
            }
            else if (feature == Constants.Feature_LearningPathKMap)
            {
                Title = Resources.TextBlockLearningPathKMap;
                m_noDataToDisplayText = Resources.NoLearningPathTooltip;
            }
            if (!string.IsNullOrEmpty(Entity.Globals.CASessionInformation.ProductName))
            {
                Title = Title + " for " + Entity.Globals.CASessionInformation.ProductName;
            }
            // This call must come after the no-data text is set, because LoadKnowledgeMapList
            // reads it.
            LoadKnowledgeMapList(feature);
        }

        /// <summary>
        /// Same as the other constructor, but it first stores the scripting object used for calls
        /// from the page's script.
        /// </summary>
        public KMapTilesControlViewModel(KMapScriptingHelper script, string feature)
        {
            KnowledgeMapListScriptingObject = script;

            // load knowledge map heading
            if (feature == Constants.Feature_KnowledgeMap)
            {
                Title = Resources.TextBlockKnowledgeMap;
                m_noDataToDisplayText = Resources.NoKnowledgeMapTooltip;
            }
            else if (feature == Constants.Feature_LearningPathKMap)
            {
                Title = Resources.TextBlockLearningPathKMap;
                m_noDataToDisplayText = Resources.NoLearningPathTooltip;
            }
            if (!string.IsNullOrEmpty(Entity.Globals.CASessionInformation.ProductName))
            {
                Title = Title + " for " + Entity.Globals.CASessionInformation.ProductName;
            }
            LoadKnowledgeMapList(feature);
        }


        private void LoadKnowledgeMapList(string feature)
        {
            string html = string.Empty;

            // A feature that is missing from the cache skips everything below, so
            // TextToRenderKnowledgeMapTileList keeps its earlier value.
            if (UserBasedSuggestion.CcDependentCache.ContainsKey(feature))
            {
                var kmaps = UserBasedSuggestion.CcDependentCache[feature];

                // Tiles are built only for a non-null list with at least one entry; a null or
                // empty list gets the no-data block.
                if (kmaps != null && kmaps.Count >= 1)
                {
                    // load knowledge map result data into html tiles
                    html = HtmlProviders.BaseHtmlProvider.GetKMTileDisplayDocument(kmaps);
                }
                else
                {
                    // The no-data message from the resources is inserted into the markup as it
                    // stands, inside a div with fixed margins.
                    html = "<div style = \"margin-top:10px;margin-left:20px\">";
                    html += m_noDataToDisplayText;
                    html += "</div>";
                }

                // The property is assigned through the dispatcher so the bound browser element is
                // updated on the UI thread.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    TextToRenderKnowledgeMapTileList = html;
                    if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                    {
                        Logger.Info("KnowledgeMapList Html : " + html); //To log the html
                    }
                }));
            }
        }
    }
}
