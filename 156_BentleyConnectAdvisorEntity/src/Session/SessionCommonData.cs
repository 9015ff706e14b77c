/*
 * Holds app-wide preferences: startup behavior, window options, auto refresh and one show flag per
 * content channel. Field initializers set the defaults an instance gets from its constructor.
 * After deserialization, OnDeserializedMethod sets UseClassicTabsUI to false and UseModernUI to
 * true, so stored values for those two are always replaced on load.
 */
using System;
using Bentley.Connect.Advisor.Entity.Enums;
using System.Runtime.Serialization;

namespace Bentley.Connect.Advisor.Entity.Session
{
    [Serializable]
    public class SessionCommonData
    {
        public bool LaunchCAOnStartup = true;
        public bool ShowOnboardingOnStartUp = false;
        /// <summary>
        /// Has no initializer, so it starts at 0; its unit is not fixed here.
        /// </summary>
        public Double AutoRefreshRate;
        public bool ShowWhatsNewOnStartUp = true;
        public bool UseCompactUI = false;
        public bool AutoRefresh = false;
        public bool AlwaysOnTop = false;
        public bool OpenInBrowser = false;
        public bool ShowLearnChannel = true;
        public bool ShowYoutubeChannel = true;
        public bool ShowCommunitiesChannel = true;
        public bool ShowEventsChannel = true;

        public bool ShowNewsChannel = true;
        public bool ShowSharepointChannel = true;
        public bool ShowYammerChannel = true;
        public bool ShowQuickStartsChannel = true;
        public bool ShowKnowledgeMapsChannel = true;
        public bool ShowLearningPathsChannel = true;
        public bool ShowMySuggestionsChannel = false;
        public bool ShowMyOngoingTrainingsChannel = true;
        public bool UseClassicTabsUI = false;

        public bool UseModernUI = true;

        public bool ShowFavoritesChannel = true;
        public bool ShowRecommendedToOthersChannel = true;
        public bool ShowContextualChannel = true;
        public bool ShowProjectsChannel = true;
        public bool ShowAssetsChannel = true;


        public bool ShowLPs = true;
        /// <summary>
        /// Invoked by serializers that honor OnDeserialized once the object has been filled in.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            UseClassicTabsUI = false;
            UseModernUI = true;
        }

    }
}
