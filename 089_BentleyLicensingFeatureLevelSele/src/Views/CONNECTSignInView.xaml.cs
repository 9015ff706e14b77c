using System.Windows;

namespace Bentley.Licensing.FeatureLevelSelector.Views
{
    /// <summary>The sign-in prompt; its data context is a CONNECTSignInViewModel.</summary>
    public partial class CONNECTSignInView : Window
    {
        public CONNECTSignInView()
        {
            InitializeComponent();
        }
    }
}
