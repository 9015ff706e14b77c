using System.Windows;
using Bentley.Licensing.FeatureLevelSelector.ViewModels;

namespace Bentley.Licensing.FeatureLevelSelector.Views
{
    /// <summary>
    /// The selector's window: loads the products when it is shown, and asks for a sign-in when nobody is signed in.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            var viewModel = new FeatureLevelSelectorViewModel();
            DataContext = viewModel;
            Loaded += (s, e) =>
            {
                viewModel.init();
                if (!viewModel.IsLoggedIn)
                {
                    var signIn = new CONNECTSignInView { Owner = this };
                    signIn.DataContext = new CONNECTSignInViewModel(viewModel.RefreshCommand, viewModel.CommandSignIn, viewModel.HelpCommand) { Window = signIn };
                    signIn.ShowDialog();
                    viewModel.CheckSignInState();
                    if (viewModel.IsLoggedIn)
                        viewModel.RefreshCommand.Execute(null);
                }
            };
        }
    }
}
