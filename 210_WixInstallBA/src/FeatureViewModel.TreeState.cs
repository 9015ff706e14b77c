using System.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace WixInstallBA
{
    /// <summary>How a feature stands in the feature tree: checked, unchecked but with a checked sub-feature, or neither.</summary>
    public enum FeatureTreeNodeState
    {
        NotSelected,
        Selected,
        SelectedParent
    }

    public partial class FeatureViewModel
    {
        /// <summary>True when detection found an older version of the feature's package that this setup upgrades.</summary>
        public bool IsPackageMajorUpgradeDetected
        {
            get { return PackageRelatedOperation == RelatedOperation.MajorUpgrade; }
        }

        /// <summary>The feature's state in the feature tree; setting Selected checks it, anything else unchecks it.</summary>
        public FeatureTreeNodeState IsCheckedInFeatureTree
        {
            get
            {
                if (IsChecked)
                    return FeatureTreeNodeState.Selected;
                return SubFeatures != null && SubFeatures.Any(sub => sub.IsCheckedInFeatureTree != FeatureTreeNodeState.NotSelected)
                    ? FeatureTreeNodeState.SelectedParent : FeatureTreeNodeState.NotSelected;
            }
            set { IsChecked = value == FeatureTreeNodeState.Selected; }
        }
    }
}
