namespace Bentley.Licensing.LicenseTool.Views
{
    public partial class DefaultFeaturesView
    {
        public DefaultFeaturesView()
        {
            InitializeComponent();
        }
    }
}
