using System.Windows;

namespace HealthCheck
{
    /// <summary>
    /// The health check's window over its view model.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
