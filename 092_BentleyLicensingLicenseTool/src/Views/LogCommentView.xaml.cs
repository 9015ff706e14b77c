namespace Bentley.Licensing.LicenseTool.Views
{
    public partial class LogCommentView
    {
        public LogCommentView()
        {
            InitializeComponent();
        }
    }
}
