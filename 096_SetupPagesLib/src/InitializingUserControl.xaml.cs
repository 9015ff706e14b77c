using WixInstallBA;

namespace SetupPagesLib
{
    /// <summary>The initializing page (one of the standard pages the setup's view loads).</summary>
    public partial class InitializingUserControl : UserControlBase
    {
        public InitializingUserControl()
        {
            InitializeComponent();
        }
    }
}
