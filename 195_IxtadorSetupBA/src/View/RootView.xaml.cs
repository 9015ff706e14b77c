using System;
using System.Windows;
using System.Windows.Interop;

namespace Ixtador.Setup.BA.View
{
    /// <summary>
    /// The setup window. It shows the page that the root view model picks for its state, and
    /// ends the dispatcher loop of IxtadorBA.Run when it closes.
    /// </summary>
    public partial class RootView : Window
    {
        RootViewModel viewModel;

        public RootView(RootViewModel viewModel)
        {
            this.viewModel = viewModel;
            this.DataContext = viewModel;
            InitializeComponent();

            // The engine parents its own dialogs to this window during apply.
            this.SourceInitialized += (sender, e) => { viewModel.ViewWindowHandle = new WindowInteropHelper(this).EnsureHandle(); };
            this.Closed += (sender, e) => { this.Dispatcher.InvokeShutdown(); };
        }

        /// <summary>
        /// Shows the page of the current state; a state without a page keeps the one shown.
        /// </summary>
        public void UpdateInnerView()
        {
            var view = viewModel.GetCurrentView();
            if (view != null && view != presenter.CurrentView)
            {
                presenter.ShowView(view);
            }
        }

    }
}
