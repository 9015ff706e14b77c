/*
 * Bindable model of a feature entry holding a name, a tag, a selectable flag and a WPF visibility.
 * Each setter returns early when the value is unchanged, so a notification fires only on a real
 * change.
 */
using Bentley.Connect.Advisor.UI.Common;
using Bentley.Connect.Advisor.Entity.Enums;
using System.Windows;

namespace Bentley.Connect.Advisor.UI.Models
{
    public class Feature : ViewModelBase
    {
        private string featureName;
        private string tag;
        /// <summary>
        /// Defaults to true, while the other fields start at null or their type's default.
        /// </summary>
        private bool isSelectable = true;
        /// <summary>
        /// The default Visibility value is Visible, so a new feature counts as shown even before
        /// this is set.
        /// </summary>
        private Visibility isVisible;

        public string FeatureName
        {
            get { return featureName; }
            set
            {
                // String == compares by value, so assigning an equal name raises nothing.
                if (featureName == value) return;

                featureName = value;
                RaisePropertyChanged("FeatureName");
            }
        }

        public string Tag
        {
            get
            {
                return tag; 
            }
            set
            {
                if (tag == value) return;

                tag = value;
                RaisePropertyChanged("Tag");
            }
        }

        public bool IsSelectable
        {
            get { return isSelectable; }
            set
            {
                if (isSelectable == value) return;

                isSelectable = value;
                RaisePropertyChanged("IsSelectable");
            }
        }

        public Visibility IsVisible
        {
            get { return isVisible; }
            set
            {
                if (isVisible == value) return;

                isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }
    }
}
