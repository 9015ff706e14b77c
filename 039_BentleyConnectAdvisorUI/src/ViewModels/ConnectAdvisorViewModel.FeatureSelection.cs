/*
 * Feature selection for the main view model keeps the general and personal-learning feature
 * pickers in step with what the user chose, then sets whether refresh is allowed.
 * UpdateFeaturesComboBox finds the feature by its Tag, can rename the search-results entry and
 * select it, and then always calls UpdateRefreshButton. UpdateRefreshButton turns refresh off for
 * two specific features and for the personal-learning tab. Otherwise it turns refresh on only once
 * every required user-based suggestion cache is built. Failures in the picker updates are logged,
 * not rethrown.
 */
using Bentley.Connect.Advisor.UI.Common;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.Advisor.UI.Views;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    public partial class ConnectAdvisorViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// These four fields are static, so one value is shared by every instance of the view
        /// model.
        /// </summary>
        public static bool IsDisplaySuggestions = false;
        private static Task m_previousSearchReaquest = null;
        private static CancellationTokenSource m_ctSource = null;
        private static object m_searchStrHighlightLock = new object();

        #endregion Fields

        /// <summary>
        /// Sets the selection to appropriate feature on the basis of user selection in ribbon.
        /// </summary>
        /// <param name="feature">name of feature</param>
        private void UpdateLearnPersonalFeaturesComboBox(string feature)
        {
            try
            {
                // FirstOrDefault yields null when no Tag matches, which clears the selection; a
                // feature whose Tag is null makes the lambda throw, and the catch below logs that.
                LearnPersonalSelectedFeature = LearnPersonalFeatures.FirstOrDefault(f => f.Tag.Equals(feature));
            }
            catch(Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel UpdateLearnPersonalFeaturesComboBox", ex);
            }
        }

        /// <summary>
        /// Updates the feature combo box with selected feature or sets it to none.
        /// </summary>
        /// <param name="feature">name of feature combo box item which needs to be selected, if null then sets the selection to -1</param>
        private void UpdateFeaturesComboBox(string feature, string appendTitle = null, bool isSelected = true)
        {
            try
            {
                // feat is null when no Tag matches; the rename below is then skipped, but the
                // selection is still set to null when isSelected is true.
                Feature feat = GeneralFeatures.FirstOrDefault(f => f.Tag.Equals(feature));

                //Append search string to the search results tab.
                if (!string.IsNullOrEmpty(appendTitle) && feat != null && feature.Equals(Constants.Feature_SearchResults))
                {
                    // The name is reset to the base resource text before appending, so repeated
                    // searches replace the suffix rather than stack it: two calls with " - pipe"
                    // give base + " - pipe", not base + " - pipe - pipe".
                    feat.FeatureName = Resources.Feature_SearchResults;
                    feat.FeatureName += appendTitle;
                }

                // With isSelected false the current selection is left alone, and only the rename
                // and the refresh state are applied.
                if (isSelected)
                {
                    GeneralSelectedFeature = feat;
                }

                UpdateRefreshButton(feature);
            }
            catch(Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel UpdateFeaturesComboBox", ex);
            }
        }

        /// <summary>
        /// Decides IsEnabledRefreshButton from the active feature, the selected tab and the cache
        /// flags, in that order of priority.
        /// </summary>
        private void UpdateRefreshButton(string activeFeature)
        {
            Logger.Info("called UpdateRefreshButton");
            if(activeFeature.Equals(Constants.Feature_ProjectCollaboration) || activeFeature.Equals(Constants.Feature_ContextualAdvices))
            {
                IsEnabledRefreshButton = false;
            }
            else
            {
                string name = m_selectedTabItem.Name;
                if (name.Equals(Constants.LearnPersonal))
                {
                    IsEnabledRefreshButton = false;
                }
                else
                {
                    // Refresh is enabled only when all three cache flags are true; if any is
                    // false, no branch assigns the flag, so it keeps whatever value it had before.
                    if (UserBasedSuggestion.IsCCDependentCacheCreated && UserBasedSuggestion.IsCcDependentKnowlegeMapCacheCreated && UserBasedSuggestion.IsCcDependentLearningPathKMapCacheCreated)
                    {
                        // The SharePoint cache is required only when SharePoint is on, its channel
                        // is shown and the login succeeded; in any other case this condition is
                        // simply true.
                        if ((Entity.Globals.CASessionInformation.IsSharepoint && Entity.Globals.CASessionInformation.SessionComData.ShowSharepointChannel && Entity.Globals.CASessionInformation.IsSharePointLoginSuccessful)?UserBasedSuggestion.IsCCDependentSharePointCacheCreated:true)
                        {
                            IsEnabledRefreshButton = true;
                        }
                    }
                }
            }

            Logger.Info("UpdateRefreshButton finishes with IsEnabledRefreshButton=" + IsEnabledRefreshButton);
        }
    }
}
