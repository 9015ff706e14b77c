/*
 * Shows one of two features, the knowledge map or learning paths, in two HTML panes: a list pane
 * and a detail pane. The constructor's feature string picks the feature. Each constructor first
 * stores the feature, since SubscribeEvents branches on it. It then gives both panes the one
 * scripting helper, sets the title and loads the list. Loading reads a feature-keyed cache, builds
 * the list HTML and posts the pane updates to the UI dispatcher. Later click events from the
 * helper carry an id, and the matching handler rebuilds only the detail pane's HTML for that id.
 */
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.Controls;
using Bentley.Connect.Advisor.UI.EventArguments;
using Bentley.Connect.Advisor.UI.HtmlProviders;
using Bentley.Connect.Advisor.UI.ViewModels;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    /// <summary>
    /// Represents a view model for Knowledge Map window
    /// </summary>
    public class KnowledgeMapViewModel : Bentley.Collaboration.UI.Common.ViewModelBase
    {
        #region Private Members

        /// <summary>
        /// Member representing KnowledgeMapScriptingHelper
        /// </summary>
        private KnowledgeMapScriptingHelper m_kMapScriptingHelper = new KnowledgeMapScriptingHelper();
        /// <summary>
        /// current feature tab
        /// </summary>
        private string m_currentFeature;
        /// <summary>
        /// text viewership of loading bar which informs user about processing
        /// </summary>
        private string m_spinnerText;
        /// <summary>
        /// Backing field for LoadingBarVisibility; it starts collapsed, so the loading bar stays
        /// hidden until something sets it.
        /// </summary>
        private Visibility m_visibility = Visibility.Collapsed;
        /// <summary>
        /// html content of knowledge map list
        /// </summary>
        private string m_textToRenderKnwoledgeMapList;
        /// <summary>
        /// Menber representing the reference of knowledge map list viewer
        /// which is a ILearningAssetPlayer instance
        /// </summary>
        private object m_knwoledgeMapListScriptingObject;
        /// <summary>
        /// Menber representing the reference of knowledge map viewer
        /// which is a ILearningAssetPlayer instance
        /// </summary>
        private object m_knwoledgeMapScriptingObject;
        /// <summary>
        /// html content knowldge map
        /// </summary>
        private string m_textToRenderKnwoledgeMap;
        /// <summary>
        /// pane title
        /// </summary>
        private string m_title = string.Empty;
        /// <summary>
        /// Backing field for InformationWebBrowserVisibility; both constructors also set it
        /// collapsed explicitly.
        /// </summary>
        private Visibility m_InformationWebBrowserVisibility = Visibility.Collapsed;
        #endregion

        #region Constructors

        /// <summary>
        /// Always sets up the knowledge map feature; LoadKnowledgeMapList runs last, after the
        /// title and scripting objects are in place.
        /// </summary>
        public KnowledgeMapViewModel()
        {
            // Must be assigned before SubscribeEvents, which decides which static event to join
            // from this value.
            m_currentFeature = Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_KnowledgeMap;
            SubscribeEvents();
            // Both panes get the same helper instance, so clicks in either pane go through one
            // object.
            KnwoledgeMapListScriptingObject = m_kMapScriptingHelper;
            KnwoledgeMapScriptingObject = m_kMapScriptingHelper;
            Title = "Knowledge Map";
            
            // With product name "Foo" the title becomes "Knowledge Map for Foo"; a null or empty
            // name leaves "Knowledge Map".
            if(!string.IsNullOrEmpty(Globals.CASessionInformation.ProductName))
            {
                Title = Title + " for " + Globals.CASessionInformation.ProductName;
            }
            InformationWebBrowserVisibility = Visibility.Collapsed;
            LoadKnowledgeMapList();
        }
        /// <summary>
        /// Only the learning path constant selects learning paths; any other string gets the
        /// knowledge map title and list. SubscribeEvents joins no click event for a string that
        /// matches neither constant.
        /// </summary>
        public KnowledgeMapViewModel(string feature)
        {
            m_currentFeature = feature;
            SubscribeEvents();
            KnwoledgeMapListScriptingObject = m_kMapScriptingHelper;
            KnwoledgeMapScriptingObject = m_kMapScriptingHelper;
            if (feature == Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_LearningPathKMap)
            {
                Title = "Learning Paths";
                LoadLearningPathKMapList();
            }
            else
            {
                Title = "Knowledge Map";
                if (!string.IsNullOrEmpty(Globals.CASessionInformation.ProductName))
                {
                    Title = Title + " for " + Globals.CASessionInformation.ProductName;
                }
                LoadKnowledgeMapList();
            }
            // Set after loading, but loading posts its pane updates through BeginInvoke, so those
            // updates still run after this constructor returns.
            InformationWebBrowserVisibility = Visibility.Collapsed;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the visibility of loading processing bar.
        /// </summary>
        /// <value>
        /// The visibility.
        /// </value>
        public Visibility LoadingBarVisibility
        {
            get
            {
                return m_visibility;
            }
            set
            {
                // Returning early on an equal value keeps PropertyChanged from firing when nothing
                // changed; the other setters here follow the same guard.
                if (m_visibility == value)
                {
                    return;
                }

                m_visibility = value;
                RaisePropertyChanged("LoadingBarVisibility");
            }
        }

        /// <summary>
        /// Gets or sets the viewership of text which informs user about processing 
        /// </summary>
        public string SpinnerText
        {
            get
            {
                return m_spinnerText;
            }
            set
            {
                if (m_spinnerText == value)
                {
                    return;
                }

                m_spinnerText = value;
                RaisePropertyChanged("SpinnerText");
            }
        }
        /// <summary>
        /// Gets or sets the title of pane.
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
                {
                    return;
                }
                m_title = value;
                RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// Controls whether the information browser is shown; both constructors set it collapsed.
        /// </summary>
        public Visibility InformationWebBrowserVisibility
        {
            get
            {
                return m_InformationWebBrowserVisibility;
            }
            set
            {
                if (m_InformationWebBrowserVisibility == value)
                {
                    return;
                }

                m_InformationWebBrowserVisibility = value;
                RaisePropertyChanged("InformationWebBrowserVisibility");
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Get or Set the text of knowledge map list to render in webBrowserKmapContent.
        /// </summary>
        public string TextToRenderKnwoledgeMapList
        {
            get
            {
                return m_textToRenderKnwoledgeMapList;
            }
            set
            {
                if (m_textToRenderKnwoledgeMapList == value)
                {
                    return;
                }
                m_textToRenderKnwoledgeMapList = value;
                RaisePropertyChanged("TextToRenderKnwoledgeMapList");
            }
        }

        /// <summary>
        /// Gets or Sets the reference of knowledge map list viewer which is a ILearningAssetPlayer instance.
        /// </summary>
        public object KnwoledgeMapListScriptingObject
        {
            get
            {
                return m_knwoledgeMapListScriptingObject;
            }
            set
            {
                // For object values the comparison is by reference, so assigning the same helper
                // again raises no notification.
                if (m_knwoledgeMapListScriptingObject == value)
                {
                    return;
                }

                m_knwoledgeMapListScriptingObject = value;
                RaisePropertyChanged("KnwoledgeMapListScriptingObject");
            }

        }

        /// <summary>
        /// Gets or Sets the reference of knowledge map viewer which is a ILearningAssetPlayer instance.
        /// </summary>
        public object KnwoledgeMapScriptingObject
        {
            get
            {
                return m_knwoledgeMapScriptingObject;
            }
            set
            {
                if (m_knwoledgeMapScriptingObject == value)
                {
                    return;
                }

                m_knwoledgeMapScriptingObject = value;
                RaisePropertyChanged("KnwoledgeMapScriptingObject");
            }

        }


        /// <summary>
        /// Get or Set the text of knowledge map to render in webBrowserKmapContent.
        /// </summary>
        public string TextToRenderKnwoledgeMap
        {
            get
            {
                return m_textToRenderKnwoledgeMap;
            }
            set
            {
                if (m_textToRenderKnwoledgeMap == value)
                {
                    return;
                }
                m_textToRenderKnwoledgeMap = value;
                RaisePropertyChanged("TextToRenderKnwoledgeMap");
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the tree structure expanded with required modules.
        /// </summary>
        public static event EventHandler<EventArgs> ToggleModulesPlaylistChanged;

        #endregion
        #region Private Methods

        /// <summary>
        /// Load the list of knowlede map
        /// </summary>
        private void LoadKnowledgeMapList()
        {
            // When the cache has no entry for this key, nothing happens: the list text stays null
            // and ToggleModulesPlaylistChanged is not raised.
            if (UserBasedSuggestion.CcDependentCache.ContainsKey(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_KnowledgeMap))
            {
                string knowledgeMapListHtml = string.Empty;
                // The as cast yields null when the cached value is not a List of CommonItem, and
                // that case falls into the placeholder branch below.
                List<Bentley.Connect.Advisor.Entity.CommonItem> filteredlist = UserBasedSuggestion.CcDependentCache[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_KnowledgeMap] as List<Bentley.Connect.Advisor.Entity.CommonItem>;
                // A null or empty list gets a small padded div holding the NoKnowledgeMapTooltip
                // resource text instead of provider-built HTML.
                if (filteredlist != null && filteredlist.Count >= 1)
                {
                    knowledgeMapListHtml = KnowledgeMapHtmlProvider.Instance.GetKnowledgeMapListHtml(filteredlist, false);
                }
                else
                {
                    knowledgeMapListHtml = "<div style = \"margin-top:10px;margin-left:20px\">";
                    knowledgeMapListHtml += Resources.NoKnowledgeMapTooltip;
                    knowledgeMapListHtml += "</div>";
                }

                // BeginInvoke queues this work on the UI dispatcher and returns at once, so the
                // bound properties change later and bindings learn of it through PropertyChanged.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    TextToRenderKnwoledgeMapList = knowledgeMapListHtml;
                    // The full list HTML is written to the log only in developer mode.
                    if (Globals.CASessionInformation.IsDeveloperMode)
                    {
                        Logger.Info("KnwoledgeMapList Html : " + knowledgeMapListHtml);
                    }

                    // The detail pane gets the provider's select-knowledge-map document until a
                    // click supplies an id.
                    TextToRenderKnwoledgeMap = KnowledgeMapHtmlProvider.Instance.GetSelectKnowledgeMapDocument();
                    // Raised after both pane texts are set; because the event is static, every
                    // subscriber receives it, with this instance as sender.
                    ToggleModulesPlaylistChanged(this, new EventArgs());
                }));
            }
        }

        /// <summary>
        /// Load the list of learning paths
        /// </summary>
        private void LoadLearningPathKMapList()
        {
            // Same flow as LoadKnowledgeMapList, using the learning path cache key, provider and
            // tooltip resource.
            if (UserBasedSuggestion.CcDependentCache.ContainsKey(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_LearningPathKMap))
            {
                string learningPathListHtml = string.Empty;
                List<Bentley.Connect.Advisor.Entity.CommonItem> filteredlist = UserBasedSuggestion.CcDependentCache[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_LearningPathKMap] as List<Bentley.Connect.Advisor.Entity.CommonItem>;
                if (filteredlist != null && filteredlist.Count >= 1)
                {
                    learningPathListHtml = LearningPathKMapHtmlProvider.Instance.GetLearningPathListHtml(filteredlist, false);
                }
                else
                {
                    learningPathListHtml = "<div style = \"margin-top:10px;margin-left:20px\">";
                    learningPathListHtml += Resources.NoLearningPathTooltip;
                    learningPathListHtml += "</div>";
                }
                // Posted to the UI dispatcher for the same reason as the knowledge map load; the
                // event is again raised after both texts are set.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    TextToRenderKnwoledgeMapList = learningPathListHtml;
                    if (Globals.CASessionInformation.IsDeveloperMode)
                    {
                        Logger.Info("LearningPathKMapList Html : " + learningPathListHtml);
                    }

                    TextToRenderKnwoledgeMap = LearningPathKMapHtmlProvider.Instance.GetSelectLearningPathDocument();
                    ToggleModulesPlaylistChanged(this, new EventArgs());
                }));
            }
        }

        /// <summary>
        /// Subscribes the events.
        /// </summary>
        private void SubscribeEvents()
        {
            // Two independent checks: each constant joins only its own event, and a feature
            // matching neither joins none.
            if (m_currentFeature == Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_KnowledgeMap)
            {
                KnowledgeMapScriptingHelper.KnowledgeMapClicked += KnowledgeMapScriptingHelper_KnowledgeMapClicked;
            }

            if (m_currentFeature == Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_LearningPathKMap)
            {
                KnowledgeMapScriptingHelper.LearningPathClicked += KnowledgeMapScriptingHelper_LearningPathClicked;
            }
        }

        /// <summary>
        /// Removes the handler that SubscribeEvents added, using the same feature checks.
        /// m_currentFeature is assigned only in the constructors, so the checks pick the same
        /// event. A static event keeps this instance referenced until its handler is removed.
        /// </summary>
        private void UnSubscribeEvents()
        {
            if (m_currentFeature == Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_KnowledgeMap)
            {
                KnowledgeMapScriptingHelper.KnowledgeMapClicked -= KnowledgeMapScriptingHelper_KnowledgeMapClicked;
            }

            if (m_currentFeature == Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_LearningPathKMap)
            {
                KnowledgeMapScriptingHelper.LearningPathClicked -= KnowledgeMapScriptingHelper_LearningPathClicked;
            }
        }

        /// <summary>
        /// Handles the KnowledgeMapEvent event of the KnowledgeMapScriptingHelper control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KnowledgeMapEventArgs"/> instance containing the event data.</param>
        void KnowledgeMapScriptingHelper_KnowledgeMapClicked(object sender, KnowledgeMapEventArgs e)
        {
            // The update is posted to the UI dispatcher, so GenerateKnowledgeMapHtml for the
            // clicked id also runs there before the detail text is replaced.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                TextToRenderKnwoledgeMap = KnowledgeMapHtmlProvider.Instance.GenerateKnowledgeMapHtml(e.Id);
            }));
        }

        /// <summary>
        /// Handles the KnowledgeMapEvent event of the KnowledgeMapScriptingHelper control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KnowledgeMapEventArgs"/> instance containing the event data.</param>
        void KnowledgeMapScriptingHelper_LearningPathClicked(object sender, KnowledgeMapEventArgs e)
        {
            // Same as the knowledge map handler, but the detail HTML comes from the learning path
            // provider for the clicked id.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                TextToRenderKnwoledgeMap = LearningPathKMapHtmlProvider.Instance.GenerateLearningPathHtml(e.Id);
            }));
        }
      
        #endregion       
    }
}
