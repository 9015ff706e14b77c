using System.Windows.Controls;

namespace Bentley.Connect.Client.Views
{
	/// <summary>
	/// Interaction logic for NotificationsBreadCrumb.xaml
	/// </summary>
	public partial class NotificationsBreadCrumb : UserControl
	{
		/// <summary>
		/// Only loads the XAML; the control needs no other setup.
		/// </summary>
		public NotificationsBreadCrumb()
		{
			this.InitializeComponent();
		}
	}
}
