namespace Bentley.Licensing.LicenseTool.Views
{
    public partial class LogViewerView
    {
        public LogViewerView()
        {
            InitializeComponent();
        }
    }
}
