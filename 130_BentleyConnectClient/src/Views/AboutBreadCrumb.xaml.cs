using System.Windows.Controls;

namespace Bentley.Connect.Client.Views
{
	/// <summary>
	/// Interaction logic for AboutBreadCrumb.xaml
	/// </summary>
	public partial class AboutBreadCrumb : UserControl
	{
        /// <summary>
        /// Only loads the XAML; the control needs no other setup.
        /// </summary>
        public AboutBreadCrumb()
		{
			this.InitializeComponent();
		}
	}
}
