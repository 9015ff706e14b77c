using System.Windows.Controls;

namespace Bentley.Connect.Client.Views
{
   /// <summary>
   /// Interaction logic for FileTransferProgress.xaml
   /// </summary>
   public partial class FileTransferProgress : UserControl
    {
        /// <summary>
        /// Only loads the XAML, which holds the ProgressBar named ProgressBar.
        /// </summary>
        public FileTransferProgress()
        {
            InitializeComponent();
        }
    }
}
