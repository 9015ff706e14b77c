using System.Windows.Controls;

namespace Bentley.Connect.Client.Views
{
	/// <summary>
	/// Interaction logic for MainViewBreadCrumb.xaml
	/// </summary>
	public partial class MainViewBreadCrumb : UserControl
	{
		/// <summary>
		/// Only loads the XAML; the control needs no other setup.
		/// </summary>
		public MainViewBreadCrumb()
		{
			this.InitializeComponent();
		}
	}
}
