using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Bentley.Licensing.LicenseTool.Messages;
using Bentley.Licensing.LicenseTool.ViewModels;
using Bentley.Licensing.LicenseTool.Views;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.ServiceLocation;

namespace Bentley.Licensing.LicenseTool
{
    /// <summary>
    /// The licence tool: registers the main view model with the service locator the view models ask, shows the main
    /// window, and opens and closes the windows that the view models ask for through the messenger.
    /// </summary>
    public partial class App : Application
    {
        private readonly Dictionary<object, Window> m_windows = new Dictionary<object, Window>();

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            SimpleIoc.Default.Register<MainWindowViewModel>();
            ServiceLocator.SetLocatorProvider(() => IocLocator.Instance);
            Messenger.Default.Register<OpenWindowMessage>(this, OnOpenWindow);
            Messenger.Default.Register<CloseWindowMessage>(this, OnCloseWindow);
            MainWindow = new MainWindow { DataContext = ServiceLocator.Current.GetInstance<MainWindowViewModel>() };
            MainWindow.Show();
        }

        private void OnOpenWindow(OpenWindowMessage msg)
        {
            var window = new Window { Content = msg.Content, Title = msg.WindowTitle, SizeToContent = SizeToContent.WidthAndHeight, Owner = MainWindow };
            m_windows[msg.Content] = window;
            window.Closed += (s, e) => m_windows.Remove(msg.Content);
            if (msg.IsModal)
                window.ShowDialog();
            else
                window.Show();
        }

        private void OnCloseWindow(CloseWindowMessage msg)
        {
            if (msg.Content != null && m_windows.TryGetValue(msg.Content, out Window window))
                window.Close();
        }

        /// <summary>SimpleIoc under the service locator's first interface.</summary>
        private sealed class IocLocator : ServiceLocatorImplBase
        {
            public static readonly IocLocator Instance = new IocLocator();

            protected override object DoGetInstance(Type serviceType, string key) => SimpleIoc.Default.GetInstance(serviceType, key);

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => SimpleIoc.Default.GetAllInstances(serviceType);
        }
    }
}
