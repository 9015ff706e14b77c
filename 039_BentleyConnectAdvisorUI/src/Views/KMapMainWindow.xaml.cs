/*
 * Hosts a page-transition control that switches between a tiles page and a chart page for a
 * feature. A single scriptHelper is shared with every page the window creates, so events raised
 * from those pages come back to this window. A date-changed event records the event's feature and
 * slides in a chart page built from the event arguments. A go-back event or the next-page button
 * slides in a new tiles page for the recorded feature.
 */
using Bentley.Connect.Advisor.UI.Helpers;
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Diagnostics.CodeAnalysis;
using Bentley.Connect.Advisor.UI.EventArguments;
using Bentley.Connect.SmartAdvisor.UI.Properties;

namespace Bentley.Connect.Advisor.UI.Views
{
    /// <summary>
    /// Interaction logic for KMapMainWindow.xaml
    /// </summary>
    public partial class KMapMainWindow : Window
    {
        #region Private Data
        /// <summary>
        /// This one instance is handed to every tiles and chart page so their events reach this
        /// window's handlers.
        /// </summary>
        private KMapScriptingHelper scriptHelper = new KMapScriptingHelper();        
        /// <summary>
        /// Each KMapMainWindow has its own. The constructor sets it to the window's feature and
        /// scriptHelper_EventDateChanged updates it, so it holds the feature of the last chart shown.
        /// </summary>
        private string m_CurrentFeature = string.Empty;
        /// <summary>
        /// Static and shared by every instance; the code here only clears it, in Window_Closed.
        /// </summary>
        public static KMapMainWindow openWindow = null; 
        #endregion

        public KMapMainWindow(string feature)
        {
            InitializeComponent();
            m_CurrentFeature = feature;
            
            // If the feature matches neither constant, the title is left as set by
            // InitializeComponent; the product name is appended only when it is non-empty.
            if(feature == Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_KnowledgeMap)
            {
                Title = "Knowledge Map";

                if (!string.IsNullOrEmpty(Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ProductName))
                    Title += " for " + Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ProductName;
            }
            else if (feature == Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_LearningPathKMap)
            {
                Title = "Learning Paths";

                if (!string.IsNullOrEmpty(Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ProductName))
                    Title += " for " + Bentley.Connect.Advisor.Entity.Globals.CASessionInformation.ProductName;
            }

            Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectAdvisor)));
            
            // The parse ignores case and throws ArgumentException if PageTransitionType has no
            // member named Slide.
            pageTransitionControl.TransitionType = (PageTransitionType)Enum.Parse(typeof(PageTransitionType), "Slide", true);

            // Subscribed before the first page is created, so the tiles page can raise events that
            // are handled from the start.
            scriptHelper.EventDateChanged += scriptHelper_EventDateChanged;
            scriptHelper.GoBackEvent += ScriptHelper_GoBackEvent;

            KMapTilesControl kMapTilesControl = new KMapTilesControl(scriptHelper, feature);
            pageTransitionControl.ShowPage(kMapTilesControl);
        }

        private void ScriptHelper_GoBackEvent(object sender, EventArgs e)
        {
            // Builds a new tiles page each time rather than reusing an earlier one.
            KMapTilesControl kMapTilesControl = new KMapTilesControl(scriptHelper, m_CurrentFeature);
            pageTransitionControl.ShowPage(kMapTilesControl);
        }

        private void btnNextPage_Click(object sender, RoutedEventArgs e)
        {
            KMapTilesControl kMapTilesControl = new KMapTilesControl(scriptHelper, m_CurrentFeature);            
            pageTransitionControl.ShowPage(kMapTilesControl);
        }

        private void scriptHelper_EventDateChanged(object sender, KnowledgeMapEventArgs e)
        {
            // Null arguments are ignored, leaving both the feature and the shown page unchanged.
            if(e != null)
            {
                m_CurrentFeature = e.Feature;

                KMapChartControl kMapChartControl = new KMapChartControl(scriptHelper, e);

                pageTransitionControl.ShowPage(kMapChartControl);
                
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            openWindow = null;
            scriptHelper.EventDateChanged -= scriptHelper_EventDateChanged;
        }
    }
}
