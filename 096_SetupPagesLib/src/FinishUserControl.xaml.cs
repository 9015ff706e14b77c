using WixInstallBA;

namespace SetupPagesLib
{
    /// <summary>The finish page (one of the standard pages the setup's view loads).</summary>
    public partial class FinishUserControl : UserControlBase
    {
        public FinishUserControl()
        {
            InitializeComponent();
        }
    }
}
