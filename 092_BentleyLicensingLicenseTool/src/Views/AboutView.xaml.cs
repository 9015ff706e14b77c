namespace Bentley.Licensing.LicenseTool.Views
{
    public partial class AboutView
    {
        public AboutView()
        {
            InitializeComponent();
        }
    }
}
