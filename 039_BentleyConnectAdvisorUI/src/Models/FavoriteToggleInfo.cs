/*
 * Bundles two Feature objects and a TabName into one object, with all three filled in by the
 * constructor in argument order. The properties keep public setters, so holders can replace any
 * value after construction.
 */
using Bentley.Connect.Advisor.Entity.Enums;

namespace Bentley.Connect.Advisor.UI.Models
{
    public class FavoriteToggleInfo
    {
        public Feature GeneralTabFeature
        {
            get;
            set;
        }

        public Feature PersonalLearnFeature
        {
            get;
            set;
        }

        public TabName PreviousSelectedTab
        {
            get;
            set;
        }

        public FavoriteToggleInfo(Feature generalTabFeature, Feature personalLearnFeature,TabName previousSelectedTab)
        {
            GeneralTabFeature = generalTabFeature;
            PersonalLearnFeature = personalLearnFeature;
            PreviousSelectedTab = previousSelectedTab;
        }
    }
}
