using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TreeView;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.ViewModels;
using System.Windows.Controls.Primitives;
using Bentley.Connect.Advisor.UI.Controls;

namespace Bentley.Connect.Advisor.UI.Views
{
    /// <summary>
    /// Interaction logic for CreateKnowledgeMap.xaml
    /// </summary>
    public partial class CreateKnowledgeMap : Window
    {
        /// <summary>
        /// View model of the knowledge map being created or updated
        /// </summary>
        private EditKnowledgeMapViewModel editKnowledgeMapViewModel;

        /// <summary>
        /// Construction holding references of current application instance
        /// </summary>
        private System.Windows.Application appInstance = System.Windows.Application.Current;

        /// <summary>
        /// Windows constructor assigned for creating new knowledge map or update
        /// </summary>
        public CreateKnowledgeMap(EditKnowledgeMapViewModel editKnowledgeMap, string WindowName = "Knowledge Map")
        {
            // Must run first so the XAML-named browser control exists before anything else touches
            // the window.
            InitializeComponent();

            // The key is added only once per application. ResourceDictionary.Add throws for an
            // existing key, so opening a second window would fail without this check.
            if (!appInstance.Resources.Contains("Telerik.Windows.Controls.Key"))
            {
                appInstance.Resources.Add("Telerik.Windows.Controls.Key", "Telerik RadControls for WPF Support. Bentley Systems, Incorporated.");
            }

            editKnowledgeMapViewModel = editKnowledgeMap;
            // The icon is loaded from a file path that ResourceProvider resolves.
            this.Icon = new BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectAdvisor)));
            this.Title = WindowName;
            // The XAML bindings resolve against the view model passed in by the caller. The window
            // does not create its own.
            this.DataContext = editKnowledgeMapViewModel;
        }
    }
}
