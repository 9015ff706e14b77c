/*
 * Code-behind for a progress user control with no logic of its own; the constructor only loads its
 * markup.
 */
using System.Windows.Controls;

namespace Bentley.Connect.Client.Views
{
   /// <summary>
   /// Interaction logic for FileTransferMainPageProgress.xaml
   /// </summary>
   public partial class FileTransferMainPageProgress : UserControl
    {
        public FileTransferMainPageProgress()
        {
            InitializeComponent();
        }
    }
}
