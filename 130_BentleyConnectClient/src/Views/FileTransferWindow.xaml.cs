using System.Windows;

namespace Bentley.Connect.Client.Views
    {
    /// <summary>
    /// Interaction logic for FileTransferWindow.xaml
    /// </summary>
    public partial class FileTransferWindow : Window
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileTransferWindow"/> class.
        /// </summary>
        public FileTransferWindow ()
            {
            // Builds the tree from the XAML; the ItemsList and m_svList fields stay null until
            // this runs.
            InitializeComponent ();
            }
        }
    }
