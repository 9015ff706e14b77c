using System.Windows.Controls;

namespace Bentley.Connect.Client.Views
{
    /// <summary>
    /// Interaction logic for UpdatesBreadCrumb.xaml
    /// </summary>
    public partial class UpdatesBreadCrumb : UserControl
    {
        /// <summary>
        /// Only loads the XAML; the control needs no other setup.
        /// </summary>
        public UpdatesBreadCrumb()
        {
            InitializeComponent();
        }
    }
}
