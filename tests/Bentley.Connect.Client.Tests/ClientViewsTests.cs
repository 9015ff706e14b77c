using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Net;
using System.Reflection;
using Microsoft.Practices.ServiceLocation;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.ViewModel;
using Xunit;

namespace Bentley.Connect.Client.Tests
{
    /// <summary>
    /// What the client's windows are built on, without the windows (WPF does not run under Mono): the application's
    /// "Locator" gives the main window its view model, and the client exports the view creator that 182's
    /// ExternalViewManager composes from the entry assembly.
    /// </summary>
    public class ClientViewsTests
    {
        [Fact]
        public void LocatorGivesTheMainWindowItsViewModelAndSetsTheServiceLocator()
        {
            // The update check that the locator starts asks its directory service through a refused local port.
            WebRequest.DefaultWebProxy = new WebProxy("http://localhost:9");
            Manager.InitializeApplicationSettingsStorage();
            var locator = new ViewModelLocator();

            MainWindowViewModel main = locator.Main;
            Assert.Same(main, ServiceLocator.Current.GetInstance<MainWindowViewModel>());
            // What MainWindow's load runs (its navigation into the window's frame needs WPF).
            Assert.True(main.WindowLoadedCommand.CanExecute(null));
        }

        [Fact]
        public void EveryPageTheCodeNamesIsCompiledThere()
        {
            string[] pages = Wpf.Pages.Tests.CompiledPages.Of("Bentley.Connect.Client.exe");
            Assert.Contains("Views/MainWindow.xaml -> views/mainwindow.baml", pages);
            Assert.Contains("../Views/LoginControl.xaml -> views/logincontrol.baml", pages);
            Assert.Equal(new string[0], Array.FindAll(pages, p => p.EndsWith(" -> missing")));
            // The sign-in control makes its own view model its DataContext: its settings come from the page's.
            string login = Wpf.Pages.Tests.CompiledPages.Text("Bentley.Connect.Client.exe", "views/logincontrol.baml");
            foreach (string setting in new[] { "SSOControlVisibility", "ImsRoot", "ProductId" })
                Assert.Contains("DataContext." + setting, login);
        }

        [Fact]
        public void TheProjectChoosersSearchBoxRunsTheServerSearchAndTheListShowsItsResults()
        {
            string chooser = Wpf.Pages.Tests.CompiledPages.Text("Bentley.Connect.Client.exe", "views/projectchooserdialog.baml");
            // In the page's order: the box's text is SearchText and its Enter runs the server search; the list shows the
            // search's results while the view is SearchResults.
            Assert.Matches("(?s)txtUserEntry.*SearchText.*Enter.*ExecuteServerSearchCommand.*ProjListView", chooser);
            Assert.Matches("(?s)ProjListView.*ProjectListView.*SearchResults.*ProjectSearchListCollectionView", chooser);
        }

        [Fact]
        public void FrameworksViewManagerTakesTheClientsViewCreator()
        {
            // ExternalViewManager composes the entry assembly (here the test runner, which exports none); under Mono the
            // client's assembly can't be catalogued whole without WPF, so its export is handed to the same import.
            var type = typeof(Manager).Assembly.GetType("Bentley.Connect.Client.Framework.ExternalViewManager");
            object manager = Activator.CreateInstance(type, true);
            Assert.Null(type.GetProperty("ViewCreator", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager));

            new CompositionContainer(new TypeCatalog(typeof(ExternalViewCreate))).ComposeParts(manager);
            Assert.IsType<ExternalViewCreate>(type.GetProperty("ViewCreator", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager));
        }

        [Fact]
        public void ASearchPageTellsItsBoundViewOfANewSearchText()
        {
            var page = new Bentley.Connect.Client.ViewModel.Productivity.SearchViewModelBase();
            string changed = null;
            // A view binds through INotifyPropertyChanged.
            ((INotifyPropertyChanged)page).PropertyChanged += (s, e) => changed = e.PropertyName;
            page.TextSearched = "pump";
            Assert.Equal("TextSearched", changed);
        }
    }
}
