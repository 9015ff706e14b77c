/*
 * Code-behind for an onboarding user control; the constructor only loads its markup, with no
 * further logic.
 */
using System.Windows.Controls;

namespace Bentley.Connect.Client.Views.Onboarding
{
    /// <summary>
    /// Interaction logic for OnboardingFileShare.xaml
    /// </summary>
    public partial class OnboardingFileShare : UserControl
    {
        public OnboardingFileShare()
        {
            InitializeComponent();
        }
    }
}
